/*
 * Plays levels of the Main scene to check waves and combat, sun and pickup income, win and loss
 * results with the progress they save, survival runs and the tutorial's steps. Setting
 * Global.statePlayer by hand and waiting 0.1 s ends a level without playing it (2 for a win, 1 for
 * a loss), and results are read from globals, PlayerPrefs, labels and the active scene.
 */
using System.Linq;
using Example;
using Game.Controller;
using Game.Init;
using Game.SpriteGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Waves and combat, the economy, the result and the tutorial.
    /// </summary>
    public class PlayTests : GameTest
    {
        /// <summary>
        /// The first active sun not yet disabled, or null; each caller waits first so that one has
        /// dropped.
        /// </summary>
        static GameObject sun()
        {
            return Engine.all().FirstOrDefault(go => go.activeInHierarchy && go.GetComponent<Sun>() != null && !go.GetComponent<Sun>().isDisable);
        }

        [Fact]
        public void wavesComeTowersShootAndEnemiesDie()
        {
            play(1);
            Player.click("Script", "clickGenerateTower", 1);
            Player.drag(2, 0, 2, 0);
            Player.wait(11.5f);
            // By 11.5 s an enemy is on the field in step 3, the step a tower built at y 0 gets,
            // and the tower's state-1 shots are flying.
            Enemy enemy = ValriroUtil.getFistEnemy().GetComponent<Enemy>();
            Assert.Equal(3, enemy.mModel.step);
            Assert.True(enemy.transform.position.x > -8);
            Assert.Contains(Engine.all(), go => go.activeInHierarchy && go.GetComponent<Skill>() != null && go.GetComponent<Skill>().mModel.state == 1);
            Player.wait(12);
            Assert.True(enemy.mModel.curHeath <= 0);
            Assert.False(enemy.gameObject.activeSelf);
            noErrors();
        }

        [Fact]
        public void lastWaveIsAnnouncedAndAClearedFieldWins()
        {
            play(1);
            InitSprite.initTower(1, tile(3, 8));
            // Map 1 announces its last wave before 56 s and is won within 60 s more.
            Player.wait(56);
            Assert.Equal("FINAL WAVE", text("txtAlert"));
            Player.wait(60);
            // statePlayer 3 is the won result.
            Assert.Equal(3, Global.statePlayer);
            Assert.Equal("WIN", text("txtStatus"));
            Assert.Equal(Color.white, component<Image>("Star3").color);
            // A first win raises MaxLevel from 1 to 2 and saves 3 as Map1, matching the third star
            // shown white.
            Assert.Equal(2, PlayerPrefs.GetInt("MaxLevel"));
            Assert.Equal(3, PlayerPrefs.GetInt("Map1"));
            // clickNext then opens NewTower with Global.map already at 2.
            Player.click("Script", "clickNext");
            Player.wait(0.1f);
            Assert.Equal("NewTower", Engine.sceneName);
            Assert.Equal(2, Global.map);
            noErrors();
        }

        [Fact]
        public void aSecondWinDoesNotRaiseMaxLevel()
        {
            PlayerPrefs.SetInt("Map1", 3);
            play(1, 5);
            // statePlayer 2 ends the level as won; Map1 already holds 3, so MaxLevel stays at 5.
            Global.statePlayer = 2;
            Player.wait(0.1f);
            Assert.Equal(5, PlayerPrefs.GetInt("MaxLevel"));
            Player.click("Script", "clickQuit");
            Assert.Equal("Menu", Engine.sceneName);
        }

        [Fact]
        public void sunsDropAndATapCollectsFive()
        {
            play(1);
            Player.wait(10.5f);
            GameObject go = sun();
            Assert.NotNull(go);
            Player.wait(1);
            Player.tap(go.transform.position.x, go.transform.position.y);
            Player.wait(1.1f);
            // A tap adds 5 once the sun has flown off, about a second later: 50 → 55.
            Assert.Equal(55, Global.totalPrice);
            Assert.False(go.activeSelf);
            // At 2000 the budget takes no more sun.
            Global.totalPrice = 2000;
            Player.wait(5);
            go = sun();
            go.GetComponent<Sun>().collectSun(go.transform.position);
            Player.wait(1.1f);
            Assert.Equal(2000, Global.totalPrice);
            noErrors();
        }

        [Fact]
        public void sunMakersMakeSunsAndAutoCollectTakesThem()
        {
            play(1);
            Global.isMargetPoo = true;
            InitSprite.initTower(2, tile(2, 0));
            Player.wait(10.5f);
            // Exactly one active sun is a state-2, level-0 skill: the one tower 2 made.
            Assert.Single(Engine.all(), go => go.activeInHierarchy && go.GetComponent<Sun>() != null
                && go.GetComponent<Skill>().mModel.state == 2 && go.GetComponent<Skill>().mModel.level == 0);
            Player.wait(3.1f);
            // With isMargetPoo set it is collected untapped and ends inactive at Global.sunPos.
            Assert.True(Global.totalPrice >= 50);
            Assert.Equal(Global.sunPos, (Vector2)Engine.all().First(go => go.GetComponent<Sun>() != null && !go.activeSelf && go.name.StartsWith("Skill2")).transform.position);
        }

        [Fact]
        public void pickupsAddACoinOrAPowerWhenTappedAndHideWhenLeft()
        {
            play(1);
            Player.wait(10);
            CoinAndPower[] pickups = Engine.all().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<CoinAndPower>()).Where(c => c != null).ToArray();
            Assert.Equal(2, pickups.Length);
            CoinAndPower coin = pickups.First(p => p.state == 0);
            // Tapping the state-0 pickup leaves 1 coin saved and totalPower at 1; the untapped
            // state-1 one hides within 8 s.
            Player.tap(coin.transform.position.x, coin.transform.position.y);
            Assert.Equal(1, PlayerPrefs.GetInt(kw.coin));
            Assert.Equal(1, Global.totalPower);
            Player.wait(8);
            Assert.False(pickups.First(p => p.state == 1).gameObject.activeSelf);
        }

        [Fact]
        public void anEnemyReachingTheEndLosesAndSaveMeRevives()
        {
            PlayerPrefs.SetInt(kw.coin, 20);
            play(1);
            // With the five state-31 towers off, nothing stops an enemy at the end of its lane.
            foreach (GameObject mower in ValriroUtil.getListTower(31))
            {
                mower.SetActive(false);
            }
            Player.wait(60);
            // statePlayer 4 is the lost result.
            Assert.Equal(4, Global.statePlayer);
            Assert.Equal("LOSE", text("txtStatus"));
            // Save Me costs 15 coins (20 → 5), resumes play with statePlayer 0, gives at least 250
            // sun and leaves every enemy at slot state 3 or more.
            Player.click("Script", "clickSaveMe");
            Assert.Equal(0, Global.statePlayer);
            Assert.Equal(5, PlayerPrefs.GetInt(kw.coin));
            Assert.True(Global.totalPrice >= 250);
            Assert.DoesNotContain(ValriroUtil.getListEnemy(), e => e.GetComponent<Enemy>().mSlotState < 3);
            Assert.False(find("pnResult").activeSelf);
            // statePlayer 1 turns into a loss again; with only 5 coins left, Save Me now does
            // nothing.
            Global.statePlayer = 1;
            Player.wait(0.1f);
            Player.click("Script", "clickSaveMe");
            Assert.Equal(4, Global.statePlayer);
            Assert.Equal(5, PlayerPrefs.GetInt(kw.coin));
            Player.click("Script", "clickRestart");
            Assert.Equal("Main", Engine.sceneName);
            noErrors();
        }

        [Fact]
        public void survivalWinSavesTowersSunAndLevelAndRestartRollsBack()
        {
            PlayerPrefs.SetInt(kw.endlessLevel, 3);
            PlayerPrefs.SetInt(kw.sun, 40);
            // The saved tower string comes back as one state-1 tower with health 7 at (-4, 2.4),
            // step 1, and kw.sun gives a starting budget of 40.
            PlayerPrefs.SetString(kw.tower, "1_-4_2.4_7");
            PlayerPrefs.SetInt("MaxLevel", 2);
            Global.isSurvival = true;
            Global.map = 3;
            load("Main");
            Assert.Equal(40, Global.totalPrice);
            Tower tower = ValriroUtil.getListTower(1).Single().GetComponent<Tower>();
            Assert.Equal(7, tower.mTower.curHeath);
            Assert.Equal(1, tower.mTower.step);
            Global.statePlayer = 2;
            Player.wait(0.1f);
            // A survival win counts kw.endlessLevel up, 3 → 4, and keeps the tower string.
            Assert.Equal(4, PlayerPrefs.GetInt(kw.endlessLevel));
            Assert.Equal("1_-4_2.4_7", PlayerPrefs.GetString(kw.tower));
            // Line breaks in the label become spaces before comparing, hence the double space.
            Assert.Equal("3 waves  completed", text("txtPlusStar").Replace("\n", " "));
            // Restart keeps the saved towers and sun as they were at load.
            Player.click("Script", "clickRestart");
            Assert.Equal("1_-4_2.4_7", PlayerPrefs.GetString(kw.tower));
            Assert.Equal(40, PlayerPrefs.GetInt(kw.sun));
            Global.statePlayer = 2;
            Player.wait(0.1f);
            // Next from survival map 3 goes to map 5.
            Player.click("Script", "clickNext");
            Player.wait(0.1f);
            Assert.Equal(5, Global.map);
        }

        [Fact]
        public void quittingAfterASurvivalLossResetsTheRun()
        {
            PlayerPrefs.SetInt(kw.endlessLevel, 7);
            PlayerPrefs.SetString(kw.towerState, "1*2");
            Global.isSurvival = true;
            load("Main");
            // statePlayer 1 makes it a survival loss; quitting then goes Home and resets the run:
            // endless level 1, 10 sun and no saved loadout.
            Global.statePlayer = 1;
            Player.wait(0.1f);
            Player.click("Script", "clickQuit");
            Assert.Equal("Home", Engine.sceneName);
            Assert.Equal(1, PlayerPrefs.GetInt(kw.endlessLevel));
            Assert.Equal(10, PlayerPrefs.GetInt(kw.sun));
            Assert.Equal(string.Empty, PlayerPrefs.GetString(kw.towerState));
        }

        [Fact]
        public void tutorialAdvancesThroughItsSteps()
        {
            PlayerPrefs.SetInt(kw.coin, 105);
            play(1);
            // Each step waits for the hinted action in order: build, pick up a sun, slot 6 on the
            // tower, buy slot 5, then the shovel; the 105 coins pay for slots 6 and 5.
            Guild guild = component<Guild>("Script");
            Assert.Equal(2, guild.state);
            Player.click("Script", "clickGenerateTower", 1);
            Player.drag(0, 0, 0, 0);
            Assert.Equal(3, guild.state);
            Player.wait(10.5f);
            GameObject go = sun();
            Player.tap(go.transform.position.x, go.transform.position.y);
            Player.wait(1.1f);
            Assert.Equal(4, guild.state);
            Player.click("Script", "clickBottom", 6);
            Player.drag(0, 0, 0, 0);
            Assert.Equal(5, guild.state);
            Player.click("Script", "clickBottom", 5);
            Assert.Equal(6, guild.state);
            Assert.Equal("Drag the shovel onto a tower to sell it", text("txtGuild"));
            Player.click("Script", "clickBottom", 1);
            Player.drag(0, 0, 0, 0);
            // After the shovel step, state 7, the hint label is hidden.
            Assert.Equal(7, guild.state);
            Assert.False(find("txtGuild").activeSelf);
            noErrors();
        }
    }
}
