/*
 * Checks game rules by calling the game's code directly rather than through the bar: map parsing,
 * how each enemy type takes damage and changes, which lanes skills pick, the ValriroUtil enemy and
 * tower queries, the object pools, sounds, ads and timed effects. Enemies are placed with spawn
 * and damaged with hit, which hands subEnemy a new TowerModel, so only damage and tower state
 * decide the outcome; time still moves through Player.wait. World y goes down 1.2 per step, from
 * 2.4 at step 1 to 0 at step 3.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using Game.Controller;
using Game.Init;
using Game.Model;
using Game.SpriteGame;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules of play: map data, enemy stages, skills, the queries and the pools.
    /// </summary>
    public class RuleTests : GameTest
    {
        /// <summary>
        /// initEnemy takes step before state, the reverse of this helper; of the listed enemies
        /// with that state and step, the last one is returned.
        /// </summary>
        static Enemy spawn(int state, int step, float x)
        {
            InitSprite.initEnemy(step, state, x);
            return ValriroUtil.getListEnemy().Select(go => go.GetComponent<Enemy>()).Last(e => e.mModel.state == state && e.mModel.step == step);
        }

        /// <summary>
        /// Deals dame as if from a tower of towerState, at the enemy's own position; state 5
        /// freezes, as the freezing test shows.
        /// </summary>
        static void hit(Enemy enemy, int dame, int towerState = 1)
        {
            enemy.subEnemy(new TowerModel { dame = dame, state = towerState }, enemy.transform.position);
        }

        /// <summary>
        /// Alpha of one skeleton slot: 0 once that part is knocked off.
        /// </summary>
        static float alpha(Enemy enemy, string slot)
        {
            return enemy.GetComponent<SkeletonAnimation>().skeleton.FindSlot(slot).a;
        }

        [Fact]
        public void everyMapParsesIntoWavesAndFourteenPreviewStates()
        {
            for (int map = 1; map <= 48; map++)
            {
                Global.map = map;
                List<WaveModel> waves = InitMap.loadMap();
                Assert.NotEmpty(waves);
                Assert.Equal(14, Global.initEnemy.Length);
                Assert.All(Global.initEnemy, s => Assert.InRange(s, 1, 13));
                Assert.All(waves.SelectMany(w => w.enemy), e =>
                {
                    Assert.InRange(e.state, 1, 13);
                    Assert.NotEqual(11, e.state);
                    Assert.InRange(e.step, 1, 5);
                });
            }
            // Map 0 falls back to map 1, with four waves, and Global.map is set to 1.
            Global.map = 0;
            Assert.Equal(4, InitMap.loadMap().Count);
            Assert.Equal(1, Global.map);
        }

        [Fact]
        public void aPlainEnemyLosesHandArmAndHeadThenDies()
        {
            play(1);
            Enemy enemy = spawn(1, 2, -3);
            // Three hits adding up to 100 move mSlotState up one at a time: right hand, left hand,
            // then head.
            hit(enemy, 34);
            Assert.Equal(1, enemy.mSlotState);
            Assert.Equal(0, alpha(enemy, kw.right_hand));
            // A lost part also takes a blood effect and a removed-part effect from the pools.
            Assert.Contains(ObjectPoolerManager.Instance.BloodPooler.PooledObjects, go => go.activeSelf);
            Assert.Contains(ObjectPoolerManager.Instance.RemoveSplotPooler.PooledObjects, go => go.activeSelf);
            hit(enemy, 33);
            Assert.Equal(2, enemy.mSlotState);
            Assert.Equal(0, alpha(enemy, kw.left_hand));
            hit(enemy, 33);
            Assert.Equal(3, enemy.mSlotState);
            Assert.Equal(0, alpha(enemy, kw.head));
            // A headless enemy lasts about 3 s before slot state 4 and its death animation, and is
            // gone a second later.
            Player.wait(3.1f);
            Assert.Equal(4, enemy.mSlotState);
            Assert.Equal("E1Death", enemy.GetComponent<SkeletonAnimation>().AnimationName);
            Player.wait(1);
            Assert.False(enemy.gameObject.activeSelf);
            noErrors();
        }

        [Fact]
        public void armouredEnemiesChangeSkinThenDropHatAndPelvis()
        {
            load("Main");
            Enemy enemy = spawn(3, 1, -3);
            // Armoured types start below zero, -4 here, and climb stage by stage.
            Assert.Equal(-4, enemy.mSlotState);
            hit(enemy, 70);
            Assert.Equal("e3_2", enemy.GetComponent<SkeletonAnimation>().skeleton.Skin);
            hit(enemy, 70);
            Assert.Equal("e3_3", enemy.GetComponent<SkeletonAnimation>().skeleton.Skin);
            // 140 damage uses up both armour skins; 30 more, 170 in all, takes the hat off at -1.
            hit(enemy, 30);
            Assert.Equal(-1, enemy.mSlotState);
            Assert.Equal(0, alpha(enemy, kw.e2_hat));
            // 70 more, 240 in all, gives the plain e1 skin with the pelvis shown and slot state 1.
            hit(enemy, 70);
            Assert.Equal("e1", enemy.GetComponent<SkeletonAnimation>().skeleton.Skin);
            Assert.Equal(1, alpha(enemy, kw.pelvis));
            Assert.Equal(1, enemy.mSlotState);
        }

        [Fact]
        public void typeFiveFakesItsDeathAndGetsUpAtHalfSpeed()
        {
            play(1);
            Enemy enemy = spawn(5, 3, -8);
            // 201 damage brings it straight to slot state 3.
            hit(enemy, 201);
            Assert.Equal(3, enemy.mSlotState);
            Player.wait(3.1f);
            Assert.Equal("E1Death", enemy.GetComponent<SkeletonAnimation>().AnimationName);
            // About 1.6 s into its death animation it rises at slot state 0, walking as the second
            // form at half of Global.enemySpeed[5].
            Player.wait(1.6f);
            Assert.Equal(0, enemy.mSlotState);
            Assert.Equal("E2Walk", enemy.GetComponent<SkeletonAnimation>().AnimationName);
            Assert.Equal(Global.enemySpeed[5] / 2, enemy.mModel.speed);
            hit(enemy, 400);
            Player.wait(3.1f);
            Assert.Equal("E2Death", enemy.GetComponent<SkeletonAnimation>().AnimationName);
        }

        [Fact]
        public void typeEightSplitsIntoItsLaneAndTheNeighbours()
        {
            load("Main");
            // The preview enemies are hidden so that only the split ones count.
            foreach (GameObject go in ValriroUtil.getListEnemy())
            {
                go.SetActive(false);
            }
            Enemy enemy = spawn(8, 1, -3);
            // Step 1 has no lane above, so of the three state-6 enemies two land in step 1 and one
            // in step 2.
            hit(enemy, 340);
            List<Enemy> small = ValriroUtil.getListEnemy().Select(go => go.GetComponent<Enemy>()).Where(e => e.mModel.state == 6).ToList();
            Assert.Equal(new[] { 1, 1, 2 }, small.Select(e => e.mModel.step).OrderBy(s => s));
        }

        [Fact]
        public void typeTenReleasesAWalkerThatGoesLeft()
        {
            play(1);
            Enemy enemy = spawn(10, 4, -3);
            // With the type-10 enemy disabled, a type-11 walker placed at x 4 moves to smaller x
            // within 2 s.
            enemy.disable();
            Enemy walker = spawn(11, 4, 4);
            Assert.Equal(4, walker.transform.position.x, 1);
            Player.wait(2);
            Assert.True(walker.transform.position.x < 4);
        }

        [Fact]
        public void enemiesEatTowersJumpOverThemAndThrowAtThem()
        {
            play(1);
            InitSprite.initTower(2, tile(1, 0));
            InitSprite.initTower(2, tile(2, 0));
            InitSprite.initTower(2, tile(5, 0));
            // Each enemy starts left of a state-2 tower in its own step: step 1 eats, step 2 jumps
            // past x -4, step 5 throws.
            Enemy eater = spawn(1, 1, -5f);
            Enemy jumper = spawn(7, 2, -5.6f);
            Enemy thrower = spawn(13, 5, -6.5f);
            Player.wait(2);
            Assert.Equal("E1Eat", eater.GetComponent<SkeletonAnimation>().AnimationName);
            Assert.True(jumper.transform.position.x > -4);
            Player.wait(10);
            // Within 12 s the step-1 tower is eaten and its tile freed.
            Tower eaten = ValriroUtil.getAllTower().Select(go => go.GetComponent<Tower>()).FirstOrDefault(t => t.mTower.step == 1 && t.mTower.state == 2);
            Assert.Null(eaten);
            Assert.False(tile(1, 0).GetComponent<Tile>().isHasTower);
            // The thrower plays E1Eat while its throws, skills of state 100, fly.
            Assert.Equal("E1Eat", thrower.GetComponent<SkeletonAnimation>().AnimationName);
            Assert.Contains(Engine.all(), go => go.activeInHierarchy && go.GetComponent<Skill>() != null && go.GetComponent<Skill>().mModel.state == 100);
            noErrors();
        }

        [Fact]
        public void freezingSlowsTheEnemyAndItThawsTenSecondsLater()
        {
            play(1);
            Enemy enemy = spawn(2, 1, -3);
            // A state-5 hit halves the animation speed and tints the body Global.blue; both return
            // between 9 s and 10.1 s later.
            hit(enemy, 10, 5);
            Assert.Equal(0.5f, enemy.GetComponent<SkeletonAnimation>().timeScale);
            Assert.Equal(Global.blue, enemy.GetComponent<Renderer>().material.color);
            Player.wait(9);
            Assert.Equal(0.5f, enemy.GetComponent<SkeletonAnimation>().timeScale);
            Player.wait(1.1f);
            Assert.Equal(1, enemy.GetComponent<SkeletonAnimation>().timeScale);
            Assert.Equal(Color.white, enemy.GetComponent<Renderer>().material.color);
        }

        /// <summary>
        /// Active skills of one state, from whatever fired them.
        /// </summary>
        static List<Skill> skills(int state)
        {
            return Engine.all().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Skill>())
                .Where(s => s != null && s.mModel.state == state).ToList();
        }

        [Fact]
        public void skillsPickTheirLanes()
        {
            load("Main");
            TowerModel triple = new TowerModel { state = 7, step = 3, posX = 0 };
            InitSkill.initSkill(triple, false);
            // In lane 1 the shot and the super's first sweep find no lane above.
            TowerModel top = new TowerModel { state = 7, step = 1, posX = 0 };
            InitSkill.initSkill(top, false);
            InitSkill.initSkill(top, true);
            // Each shot stands 1 above its lane, hence the subtraction; the step-3 triple covers
            // -1.2, 0 and 1.2, and the step-1 shots add 1.2 and 2.4.
            Assert.Equal(new[] { -1.2f, 0, 1.2f, 1.2f, 2.4f }, skills(7).Select(s => s.transform.position.y - 1).OrderBy(y => y).Select(y => (float)System.Math.Round(y, 1)));
            TowerModel fan = new TowerModel { state = 6, step = 1, posX = 0 };
            // Each super of state 6 fires one shot and counts fan.level up by one.
            InitSkill.initSkill(fan, true);
            InitSkill.initSkill(fan, true);
            Assert.Equal(2, skills(6).Count);
            Assert.Equal(2, fan.level);
            TowerModel star = new TowerModel { state = 19, step = 2, posX = 0 };
            InitSkill.initSkill(star, false);
            Assert.Equal(8, skills(19).Count);
            Assert.Equal(0, star.level);
            // A mine fires once as it goes off.
            InitSprite.initTower(25, tile(3, 2));
            Player.wait(1.55f);
            Assert.Single(skills(25));
        }

        [Fact]
        public void catapultFiresWhereItIsDraggedAndReloads()
        {
            play(1);
            InitSprite.initTower(13, tile(3, 6));
            Enemy enemy = spawn(2, 3, -2);
            // Dragging from the catapult's tile at (2, 0) aims it: the release x, -2, becomes
            // targetPosX.
            Player.drag(2, 0, -2, 0.5f);
            Tower catapult = ValriroUtil.getListTower(13).Single().GetComponent<Tower>();
            Assert.Equal(-2, catapult.mTower.targetPosX, 1);
            // Within 3 s the rock lands on the enemy and the catapult idles with no Target shown;
            // IdieRock within 45 s more means it is loaded again.
            Player.wait(3);
            Assert.True(enemy.mModel.curHeath < 200);
            Assert.Equal("Idie", catapult.GetComponent<SkeletonAnimation>().AnimationName);
            Assert.DoesNotContain(Engine.all(), go => go.GetComponent<Target>() != null && go.activeInHierarchy);
            Player.wait(45);
            Assert.Equal("IdieRock", catapult.GetComponent<SkeletonAnimation>().AnimationName);
            noErrors();
        }

        [Fact]
        public void queriesFindLivingEnemiesByLaneAndRange()
        {
            load("Main");
            foreach (GameObject go in ValriroUtil.getListEnemy())
            {
                go.SetActive(false);
            }
            GameObject holder = find("ObjectEnemyPooler");
            // With no enemy active, getFistEnemy is null and isShoot is false.
            Assert.Null(ValriroUtil.getFistEnemy());
            Assert.False(ValriroUtil.isShoot(holder, 2, 5));
            Enemy near = spawn(1, 2, -2);
            Enemy far = spawn(1, 2, -6);
            // isShoot is true from x 0, where both lane-2 enemies lie to the left, and false from
            // -7, where none does.
            Assert.True(ValriroUtil.isShoot(holder, 2, 0));
            Assert.False(ValriroUtil.isShoot(holder, 2, -7));
            Assert.False(ValriroUtil.isShoot(holder, 3, 0));
            // From x 0 with -3, isShootNear finds the enemy at -2; from x 3 it finds none.
            Assert.True(ValriroUtil.isShootNear(2, 0, -3));
            Assert.False(ValriroUtil.isShootNear(2, 3, -3));
            Assert.Same(near.gameObject, ValriroUtil.getNearEnemy(2, new Vector2(0, 0)));
            Assert.Null(ValriroUtil.getEnemyPos(2));
            // Slot state 4, dying, drops the enemy from the near query.
            near.mSlotState = 4;
            Assert.False(ValriroUtil.isShootNear(2, 0, -3));
            InitSprite.initTower(1, tile(2, 3));
            // getTowerWithPos matches only the tower's own tile, not the next one.
            Assert.NotNull(ValriroUtil.getTowerWithPos(tile(2, 3).transform.position, 1));
            Assert.Null(ValriroUtil.getTowerWithPos(tile(2, 4).transform.position, 1));
            Assert.Same(ValriroUtil.getAllTower().Single(), ValriroUtil.shootTower(find("ObjectTowerPooler")));
        }

        [Fact]
        public void poolsReuseInactiveCopiesAndGrowWhenAllAreInUse()
        {
            load("Main");
            ObjectPooler pool = ObjectPoolerManager.Instance.BloodPooler;
            Assert.Equal(3, pool.PooledObjects.Count);
            GameObject first = pool.GetPooledObject();
            // GetPooledObject hands out an inactive copy without activating it, so two calls give
            // the same object.
            Assert.Same(first, pool.GetPooledObject());
            foreach (GameObject go in pool.PooledObjects.ToList())
            {
                go.SetActive(true);
            }
            // With all three active, a fourth is made, left inactive and put under Effects.
            GameObject extra = pool.GetPooledObject();
            Assert.Equal(4, pool.PooledObjects.Count);
            Assert.False(extra.activeSelf);
            Assert.Same(find("Effects").transform, extra.transform.parent);
        }

        [Fact]
        public void soundsPlayOnPooledObjectsUnlessSoundIsOff()
        {
            load("Main");
            int playing() => ObjectPoolerManager.Instance.AudioPooler.PooledObjects.Count(go => go.activeSelf);
            Player.wait(0.6f);
            Assert.Equal(0, playing());
            // A click sound takes a pooled audio object for under 0.6 s; with MusicSound 1 none is
            // taken.
            AudioManager.Instance.PlayGClick();
            Assert.Equal(1, playing());
            Player.wait(0.6f);
            Assert.Equal(0, playing());
            PlayerPrefs.SetInt("MusicSound", 1);
            AudioManager.Instance.PlayGClick();
            Assert.Equal(0, playing());
        }

        [Fact]
        public void adsFallbackShowsUntilABannerLoadsAndInterstitialsCountCalls()
        {
            load("Home");
            Assert.True(find("AdsOff").activeSelf);
            Assert.True(Ads.bannerView.isShown);
            // showFullScreen counts calls in the Ads pref and starts over on the third: 1, 2, then
            // 0.
            Ads.showFullScreen(3);
            Ads.showFullScreen(3);
            Assert.Equal(2, PlayerPrefs.GetInt("Ads"));
            Ads.showFullScreen(3);
            Assert.Equal(0, PlayerPrefs.GetInt("Ads"));
            // In Main neither AdsOff nor the banner shows.
            load("Main");
            Assert.False(find("AdsOff").activeSelf);
            Assert.False(Ads.bannerView.isShown);
        }

        [Fact]
        public void superSkillShakesTheCameraAndDisableHidesLater()
        {
            play(1);
            InitSprite.initTower(1, tile(3, 4));
            Vector3 origin = Camera.main.transform.position;
            // The mouse is put on the screen point of world (0, 0), the tower's tile, before the
            // super skill fires; a tenth of a second later the camera has moved.
            Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(0, 0, 0));
            ValriroUtil.getListTower(1).Single().GetComponent<Tower>().superSkillAttack();
            Player.wait(0.1f);
            Assert.NotEqual(origin, Camera.main.transform.position);
            Disable blood = ObjectPoolerManager.Instance.BloodPooler.GetPooledObject().GetComponent<Disable>();
            blood.gameObject.SetActive(true);
            // setTime(1) hides the object after 1 s: still shown at 0.9 s, hidden by 1.1 s.
            blood.setTime(1);
            Player.wait(0.9f);
            Assert.True(blood.gameObject.activeSelf);
            Player.wait(0.2f);
            Assert.False(blood.gameObject.activeSelf);
        }
    }
}
