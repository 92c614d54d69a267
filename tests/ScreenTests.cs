/*
 * Drives the Home, Menu and NewTower scenes through the shared GameTest helpers. Each test seeds
 * PlayerPrefs or Global before load, because the scene reads them when it starts. It then
 * simulates input with Player.click, Player.escape and Player.wait, and checks Engine.sceneName,
 * Global fields and PlayerPrefs. Scene changes after play buttons are delayed, so tests wait 0.6
 * seconds before checking them.
 */
using Example;
using Game.SpriteGame;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Home, Menu and the NewTower preview.
    /// </summary>
    public class ScreenTests : GameTest
    {
        [Fact]
        public void homeFirstRunGivesCoinsAndPlayOpensMaxLevel()
        {
            load("Home");
            // No prefs are set before loading, so these values are expected from Home's own
            // first-run setup.
            Assert.Equal(105, PlayerPrefs.GetInt(kw.coin));
            Assert.Equal(1, PlayerPrefs.GetInt("MaxLevel"));
            Player.click("Home", "clickSound");
            Assert.Equal(1, PlayerPrefs.GetInt("MusicSound"));
            Assert.Equal(Color.black, component<Image>("btnSound").color);
            Player.click("Home", "clickMusic");
            Assert.Equal(1, PlayerPrefs.GetInt("MusicMusic"));
            Player.click("Home", "clickPlay");
            Player.wait(0.6f);
            Assert.Equal("Main", Engine.sceneName);
            Assert.Equal(1, Global.map);
            noErrors();
        }

        [Fact]
        public void homeButtonsOpenTheirScenesAndRankIsRefused()
        {
            load("Home");
            var output = new System.IO.StringWriter();
            // clickRate's link is checked as printed console text; stdout is then replaced with a
            // fresh auto-flushing writer so later output is not left in the StringWriter.
            System.Console.SetOut(output);
            Player.click("Home", "clickRate");
            System.Console.SetOut(new System.IO.StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
            Assert.Contains("market://details?id=", output.ToString());
            Player.click("Home", "clickRank");
            Assert.IsType<PlayGamesPlatform>(Social.Active);
            Player.click("Home", "clickMap");
            Player.wait(0.6f);
            Assert.Equal("Menu", Engine.sceneName);
            // The Menu scene replaced Home, so Home is reloaded before each further button.
            load("Home");
            Player.click("Home", "clickStore");
            Assert.Equal("Store", Engine.sceneName);
            load("Home");
            Player.escape();
            Assert.True(Application.isQuitting);
            noErrors();
        }

        /// <summary>
        /// Example: endless level 49 plays map 44, 53 plays 48 and 54 wraps back to 44, a cycle of
        /// five maps; mode is 0 at level 10, 1 at 49 and 2 from 53.
        /// </summary>
        [Theory]
        [InlineData(10, 10, 0)]
        [InlineData(49, 44, 1)]
        [InlineData(53, 48, 2)]
        [InlineData(54, 44, 2)]
        public void survivalLevelsPast48CycleMaps44To48(int endless, int map, int mode)
        {
            load("Home");
            PlayerPrefs.SetInt(kw.endlessLevel, endless);
            Player.click("Home", "clickSurvival");
            Player.wait(0.6f);
            Assert.Equal("Main", Engine.sceneName);
            Assert.True(Global.isSurvival);
            Assert.Equal(map, Global.map);
            Assert.Equal(mode, Global.survivalMode);
        }

        [Fact]
        public void menuOpensOnMaxLevelPageAndPlaysOnlyUnlockedMaps()
        {
            // MaxLevel 14 makes Menu open on the page whose first slot shows 13, and Map13 set to
            // 3 turns on that slot's third child.
            PlayerPrefs.SetInt("MaxLevel", 14);
            PlayerPrefs.SetInt("Map13", 3);
            load("Menu");
            Transform map13 = find("pnMap").transform.GetChild(0);
            Assert.Equal("13", map13.GetChild(3).GetComponent<Text>().text);
            Assert.True(map13.GetChild(2).gameObject.activeSelf);
            // The third slot (map 15) lies past MaxLevel and is drawn gray.
            Assert.Equal(Color.gray, find("pnMap").transform.GetChild(2).GetComponent<Image>().color);
            // clickPlay counts slots from 1 on the page: 3 is map 15, which is locked, so the
            // scene stays on Menu.
            Player.click("Menu", "clickPlay", 3);
            Player.wait(0.6f);
            Assert.Equal("Menu", Engine.sceneName);
            Player.click("Menu", "clickPre");
            Player.click("Menu", "clickPre");
            // Two steps back from the page starting at 13 land on the page starting at 37, so
            // paging wraps around.
            Assert.Equal("37", find("pnMap").transform.GetChild(0).GetChild(3).GetComponent<Text>().text);
            Player.click("Menu", "clickNext");
            Player.click("Menu", "clickNext");
            // Slot 2 is map 14, which is unlocked and opens NewTower rather than Main.
            Player.click("Menu", "clickPlay", 2);
            Player.wait(0.6f);
            Assert.Equal("NewTower", Engine.sceneName);
            Assert.Equal(14, Global.map);
            load("Menu");
            Player.escape();
            Assert.Equal("Home", Engine.sceneName);
            noErrors();
        }

        [Fact]
        public void newTowerPreviewsTheUnlockedTowerAndPlayGoesToMain()
        {
            // Map 2 at MaxLevel 2 unlocks tower 24, so the preview shows three of those towers and
            // an enemy group that grows from 5 to 10 within 5 seconds.
            PlayerPrefs.SetInt("MaxLevel", 2);
            Global.map = 2;
            load("NewTower");
            Player.wait(0.1f);
            Assert.Equal("NewTower", Engine.sceneName);
            Assert.Equal(24, Global.newTower);
            Assert.Equal(3, ValriroUtil.getListTower(24).Count);
            Assert.Equal("Cherry", text("txtStatus"));
            Assert.Equal(5, ValriroUtil.getListEnemy().Count);
            Player.wait(5);
            Assert.Equal(10, ValriroUtil.getListEnemy().Count);
            Player.click("Script", "clickPlay");
            Assert.Equal("Main", Engine.sceneName);
            // Leaving the preview resets Global.newTower to 0.
            Assert.Equal(0, Global.newTower);
            load("NewTower");
            Player.escape();
            Assert.Equal("Home", Engine.sceneName);
            noErrors();
        }

        [Theory]
        [InlineData(1, 1)]
        [InlineData(21, 21)]
        [InlineData(39, 39)]
        [InlineData(5, 6)]
        public void newTowerSkipsMapsThatUnlockNothingOrAreCleared(int map, int maxLevel)
        {
            // Maps 1, 21 and 39 unlock nothing, and map 5 below MaxLevel 6 is already cleared, so
            // NewTower goes straight to Main.
            PlayerPrefs.SetInt("MaxLevel", maxLevel);
            Global.map = map;
            load("NewTower");
            Player.wait(0.1f);
            Assert.Equal("Main", Engine.sceneName);
            Assert.Equal(0, Global.newTower);
        }

        [Theory]
        [InlineData(3, 5)]
        [InlineData(22, 21)]
        [InlineData(38, 13)]
        public void newTowerMapsEvenMapsPast21ToLaterTowers(int map, int tower)
        {
            PlayerPrefs.SetInt("MaxLevel", map);
            Global.map = map;
            load("NewTower");
            // Global.newTower is checked right after load, with no wait.
            Assert.Equal(tower, Global.newTower);
        }

        [Fact]
        public void newTowerPreviewRespawnsKilledEnemiesAndTowers()
        {
            PlayerPrefs.SetInt("MaxLevel", 2);
            Global.map = 2;
            load("NewTower");
            Player.wait(0.1f);
            GameObject enemy = ValriroUtil.getFistEnemy();
            enemy.GetComponent<Enemy>().disable();
            // The count still reads 5 right after one enemy is disabled.
            Assert.Equal(5, ValriroUtil.getListEnemy().Count);
            ValriroUtil.getListTower(24)[0].GetComponent<Tower>().disable();
            Assert.Equal(2, ValriroUtil.getListTower(24).Count);
            // Within 4.1 seconds the disabled tower is back, restoring the count to 3.
            Player.wait(4.1f);
            Assert.Equal(3, ValriroUtil.getListTower(24).Count);
        }
    }
}
