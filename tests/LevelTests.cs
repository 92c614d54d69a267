/*
 * Drives the Main scene through simulated input and time to check level start, loadout picking,
 * building and selling, the bottom slots and the pause, speed, sound and page controls. Each test
 * first seeds PlayerPrefs and Global fields, which the scene reads as it loads, then clicks, drags
 * and waits, and asserts on globals, PlayerPrefs and scene objects; load, play, find, tile and the
 * other helpers are inherited from GameTest.
 */
using System.Linq;
using Example;
using Game.Controller;
using Game.SpriteGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Level start, the loadout, building, the bottom skills and the in-level controls.
    /// </summary>
    public class LevelTests : GameTest
    {
        [Fact]
        public void levelStartsWithBudgetPreviewReadyGoAndMowers()
        {
            // MaxLevel 1 gives a fixed loadout with no picker, so the level runs on without any
            // click.
            PlayerPrefs.SetInt("MaxLevel", 1);
            load("Main");
            Assert.Equal(50, Global.totalPrice);
            // The 14 enemies present at load are the preview line; by 3.2 s they are cleared.
            Assert.Equal(14, ValriroUtil.getListEnemy().Count);
            Assert.True(component<AudioSource>("BGSound").isPlaying);
            Player.wait(3.2f);
            Assert.False(Global.isGameOver);
            Assert.Equal("READY", text("txtAlert"));
            Assert.Empty(ValriroUtil.getListEnemy());
            Assert.Equal(5, ValriroUtil.getListTower(31).Count);
            Player.wait(5);
            Assert.Equal("GO!", text("txtAlert"));
            Assert.True(find("pnWave").activeSelf);
            // Precision 1 makes xUnit compare both values rounded to one decimal place.
            Assert.Equal(Global.CamPos.x - 6.5f, Camera.main.transform.position.x, 1);
            noErrors();
        }

        [Theory]
        [InlineData(34, 36, 3)]
        [InlineData(37, 36, 5)]
        [InlineData(39, 37, 1)]
        [InlineData(44, 37, 10)]
        public void presetMapsPlaceTheirTowers(int map, int tower, int count)
        {
            // Each row gives a map, the tower state it places by itself and how many: map 44
            // starts with ten state-37 towers.
            PlayerPrefs.SetInt("MaxLevel", map);
            Global.map = map;
            load("Main");
            Assert.Equal(10, Global.totalPrice);
            Assert.Equal(count, ValriroUtil.getListTower(tower).Count);
        }

        [Fact]
        public void backgroundFollowsTheMapAndMusicTheSetting()
        {
            // MusicMusic 1 keeps the background music off from the start.
            PlayerPrefs.SetInt("MusicMusic", 1);
            Global.map = 13;
            load("Main");
            Assert.Equal("bg2_1", component<SpriteRenderer>("bg1").sprite.name);
            Assert.False(component<AudioSource>("BGSound").isPlaying);
        }

        [Theory]
        [InlineData(1, 2)]
        [InlineData(4, 5)]
        [InlineData(21, 7)]
        [InlineData(41, 8)]
        public void fixedLoadoutsStartByThemselves(int maxLevel, int towers)
        {
            PlayerPrefs.SetInt("MaxLevel", maxLevel);
            load("Main");
            Assert.False(find("pnOption").activeSelf);
            // Counts the first ten slots whose child 1 is shown, giving the loadout size: 2 at
            // level 1 up to 8 at level 41.
            Assert.Equal(towers, Enumerable.Range(0, 10).Count(i => find("pnTower").transform.GetChild(i).GetChild(1).gameObject.activeSelf));
            // Without the picker, isGameOver clears by itself between 2.9 s and 3.1 s.
            Player.wait(2.9f);
            Assert.True(Global.isGameOver);
            Player.wait(0.2f);
            Assert.False(Global.isGameOver);
        }

        [Fact]
        public void pickerOffersMaxLevelPlusOneAndTakesAtMostTen()
        {
            PlayerPrefs.SetInt("MaxLevel", 12);
            load("Main");
            Transform options = find("pnOption").transform;
            Assert.Equal(13, Enumerable.Range(0, 31).Count(i => options.GetChild(i).gameObject.activeSelf));
            // MaxLevel 12 offers 13 options; of eleven picks only ten are taken, so option 10
            // stays shown.
            for (int i = 0; i < 11; i++)
            {
                Player.click("Script", "clickOption", i);
            }
            Assert.True(options.GetChild(10).gameObject.activeSelf);
            // Clicking a filled slot while picking hands its tower back, so option 0 shows again.
            Player.click("Script", "clickGenerateTower", 1);
            Assert.True(options.GetChild(0).gameObject.activeSelf);
            Assert.Equal("10", find("pnTower").transform.GetChild(0).GetChild(2).GetComponent<Text>().text);
            // A picked loadout holds isGameOver past 4 s, until clickPlay.
            Player.wait(4);
            Assert.True(Global.isGameOver);
            Player.click("Script", "clickPlay");
            Assert.False(Global.isGameOver);
            // Only nine slots are filled now, so either the bar or its tenth slot is hidden.
            Assert.False(find("pnTower").activeSelf && find("pnTower").transform.GetChild(9).gameObject.activeSelf);
            noErrors();
        }

        [Theory]
        [InlineData(24, 23)]
        [InlineData(37, 29)]
        [InlineData(45, 30)]
        public void pickerSizeStepsPastLevel21AndStopsAt30(int maxLevel, int options)
        {
            PlayerPrefs.SetInt("MaxLevel", maxLevel);
            load("Main");
            // The count falls behind MaxLevel + 1 higher up: 24 gives 23, 37 gives 29, and 45
            // stops at 30 of the 31 buttons.
            Assert.Equal(options, Enumerable.Range(0, 31).Count(i => find("pnOption").transform.GetChild(i).gameObject.activeSelf));
        }

        [Fact]
        public void survivalReusesAndSavesTheLoadout()
        {
            PlayerPrefs.SetInt("MaxLevel", 12);
            // A saved survival loadout, numbers joined by *, is restored on load, so option 2
            // starts hidden.
            PlayerPrefs.SetString(kw.towerState, "2*24");
            Global.isSurvival = true;
            load("Main");
            Assert.False(find("pnOption").transform.GetChild(2).gameObject.activeSelf);
            Player.click("Script", "clickOption", 0);
            Player.click("Script", "clickPlay");
            // clickPlay saves the loadout with the new pick appended after the restored ones.
            Assert.Equal("2*24*1", PlayerPrefs.GetString(kw.towerState));
            Assert.Equal("SURVIVAL ENDLESS: 0", text("txtSurvival"));
        }

        [Fact]
        public void buildingPaysForTheTowerAndStartsTheSlotCooldown()
        {
            play(1);
            Player.click("Script", "clickGenerateTower", 1);
            // A drag from and to world (0, 0) drops the tower on tile(3, 4), and the tower gets
            // step 3.
            Player.drag(0, 0, 0, 0);
            Tower tower = ValriroUtil.getListTower(1).Single().GetComponent<Tower>();
            // Tower 1 costs 20: 50 → 30.
            Assert.Equal(30, Global.totalPrice);
            Assert.Equal(3, tower.mTower.step);
            Assert.True(tile(3, 4).GetComponent<Tile>().isHasTower);
            GameObject wating = find("pnTower").transform.GetChild(0).GetChild(3).gameObject;
            Assert.True(wating.activeSelf);
            // While slot 1's waiting overlay is up, a second build places nothing, even on a free
            // tile.
            Player.click("Script", "clickGenerateTower", 1);
            Player.drag(1, 0, 1, 0);
            Assert.Single(ValriroUtil.getListTower(1));
            Player.wait(5);
            Assert.False(wating.activeSelf);
            noErrors();
        }

        [Fact]
        public void buildingIsRefusedWithoutSunAndOnAnOccupiedTile()
        {
            play(1);
            // Slot 2's tower takes the tile first for 10, so the state-1 build then finds it taken
            // and costs nothing.
            Player.click("Script", "clickGenerateTower", 2);
            Player.drag(0, 0, 0, 0);
            Player.click("Script", "clickGenerateTower", 1);
            Player.drag(0, 0, 0, 0);
            Assert.Empty(ValriroUtil.getListTower(1));
            Assert.Equal(40, Global.totalPrice);
            // 15 is below tower 1's price of 20, so this build is refused and the budget is left
            // alone.
            Global.totalPrice = 15;
            Player.click("Script", "clickGenerateTower", 1);
            Player.drag(1, 0, 1, 0);
            Assert.Empty(ValriroUtil.getListTower(1));
            Assert.Equal(15, Global.totalPrice);
        }

        [Fact]
        public void shieldTowerGoesOverATowerAndAnotherShieldReplacesIt()
        {
            PlayerPrefs.SetInt("MaxLevel", 26);
            // The restored loadout puts tower 1 in slot 1 and tower 30 in slot 2.
            PlayerPrefs.SetString(kw.towerState, "1*30");
            Global.isSurvival = true;
            load("Main");
            Player.click("Script", "clickPlay");
            Global.totalPrice = 100;
            Player.click("Script", "clickGenerateTower", 1);
            Player.drag(0, 0, 0, 0);
            Player.click("Script", "clickGenerateTower", 2);
            // Tower 30 goes over tower 1 on the same tile and sets isHasDefense instead of being
            // refused; both are paid, 100 - 40 = 60.
            Player.drag(0, 0, 0, 0);
            Assert.True(tile(3, 4).GetComponent<Tile>().isHasDefense);
            Assert.Single(ValriroUtil.getListTower(30));
            Assert.Single(ValriroUtil.getListTower(1));
            Assert.Equal(60, Global.totalPrice);
        }

        [Fact]
        public void shovelSellsForTwoThirdsButNotThePresetTowers()
        {
            PlayerPrefs.SetInt("MaxLevel", 34);
            Global.map = 34;
            load("Main");
            Player.wait(3.2f);
            Player.click("Script", "clickPlay");
            Global.totalPrice = 100;
            Game.Init.InitSprite.initTower(1, tile(1, 0));
            Assert.Equal(80, Global.totalPrice);
            Player.click("Script", "clickBottom", 1);
            // Bottom slot 1 is the shovel; (-4, 2.4) lies on tile(1, 0).
            Player.drag(-4, 2.4f, -4, 2.4f);
            Assert.Empty(ValriroUtil.getListTower(1));
            Assert.False(tile(1, 0).GetComponent<Tile>().isHasTower);
            // The refund is two thirds of 20, 13.33, taken as 13: 80 → 93.
            Assert.Equal(93, Global.totalPrice);
            Player.click("Script", "clickBottom", 1);
            // Dropped at (0, 2.4) the shovel leaves all three of the map's state-36 towers
            // standing.
            Player.drag(0, 2.4f, 0, 2.4f);
            Assert.Equal(3, ValriroUtil.getListTower(36).Count);
        }

        [Fact]
        public void bottomSlotsDropTowersBuyAutoCollectAndFireSuperSkills()
        {
            PlayerPrefs.SetInt(kw.coin, 105);
            play(1);
            // Slot 3 costs coins, not sun (105 → 95 while the budget stays 50), and its state-28
            // tower is gone within a second.
            Player.click("Script", "clickBottom", 3);
            Player.drag(0, 0, 0, 0);
            Assert.Equal(95, Global.totalCoin);
            Assert.Equal(50, Global.totalPrice);
            Assert.Single(ValriroUtil.getListTower(28));
            Player.wait(1);
            Assert.Empty(ValriroUtil.getListTower(28));
            // Slot 5 turns auto collect on for 20 coins, saved at once (95 → 75), and hides its
            // own button.
            Player.click("Script", "clickBottom", 5);
            Assert.True(Global.isMargetPoo);
            Assert.Equal(75, PlayerPrefs.GetInt(kw.coin));
            Assert.False(find("Bottom5").activeSelf);
            Player.click("Script", "clickGenerateTower", 1);
            Player.drag(1, 0, 1, 0);
            // Slot 6 dropped on the state-1 tower starts its super skill for 5 more coins, 75 →
            // 70.
            Player.click("Script", "clickBottom", 6);
            Player.drag(1, 0, 1, 0);
            Assert.Equal(70, Global.totalCoin);
            Tower tower = ValriroUtil.getListTower(1).Single().GetComponent<Tower>();
            Assert.True(tower.mIsSuperSkill);
            Assert.Equal("Super", tower.GetComponent<SkeletonAnimation>().AnimationName);
            // Slot 7 dropped on the same spot uses up all of Global.totalPower.
            Player.click("Script", "clickBottom", 7);
            Player.drag(1, 0, 1, 0);
            Assert.Equal(0, Global.totalPower);
            noErrors();
        }

        [Fact]
        public void bottomSlotsAreRefusedWithoutCoinsOrPower()
        {
            play(1);
            Global.totalCoin = 4;
            Global.totalPower = 0;
            // With 4 coins and no power neither slot acts: Bottom2's child 2 stays hidden, no
            // state-32 tower appears and no coin is spent.
            Player.click("Script", "clickBottom", 2);
            Player.click("Script", "clickBottom", 7);
            Player.drag(0, 0, 0, 0);
            Assert.Empty(ValriroUtil.getListTower(32));
            Assert.False(find("Bottom2").transform.GetChild(2).gameObject.activeSelf);
            Assert.Equal(4, Global.totalCoin);
        }

        [Fact]
        public void pauseSlowsTimeAndControlsChangeSpeedSoundAndPage()
        {
            play(1);
            Player.click("Script", "clickForward");
            Assert.Equal(2, Time.timeScale);
            // Escape pauses: time slows to 0.1 rather than stopping, and the menu and AdsOff show.
            Player.escape();
            Assert.True(Global.isPause);
            Assert.Equal(0.1f, Time.timeScale);
            Assert.True(find("pnMenu").activeSelf);
            Assert.True(find("AdsOff").activeSelf);
            // Speed-up does nothing while paused, and resuming sets the time scale to 1, not the
            // earlier 2.
            Player.click("Script", "clickForward");
            Assert.Equal(0.1f, Time.timeScale);
            Player.click("Script", "clickPause");
            Assert.Equal(1, Time.timeScale);
            Assert.False(find("pnMenu").activeSelf);
            Player.click("Script", "clickMusic");
            Assert.False(component<AudioSource>("BGSound").isPlaying);
            // MusicSound 1 means sound effects off, the same value the pooled-sound test uses.
            Player.click("Script", "clickSound");
            Assert.Equal(1, PlayerPrefs.GetInt("MusicSound"));
            Player.click("Script", "clickPause");
            // Leaving for Menu from the paused menu leaves time at 1.
            Player.click("Script", "clickChangePage", 2);
            Assert.Equal("Menu", Engine.sceneName);
            Assert.Equal(1, Time.timeScale);
            noErrors();
        }
    }
}
