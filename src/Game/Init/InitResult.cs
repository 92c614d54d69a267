/*
 * Drives the end-of-level result panel by polling Global.statePlayer every frame. A value of 2
 * shows the win panel and becomes 3, and a value of 1 shows the loss panel and becomes 4, so each
 * outcome is handled on one frame only. A campaign win stores three stars for the map and unlocks
 * the next map the first time it is cleared. A survival win saves sun, the endless wave counter
 * and every tower to PlayerPrefs. The button handlers then quit, restart, move to the next level
 * or, after a loss, spend 15 coins to revive; a survival restart puts back the sun and towers
 * saved in Start.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Game.SpriteGame;
using Game.Controller;

namespace Game.Init
{
    public class InitResult : MonoBehaviour
    {

        public GameObject pnResult;
        public Text txtStatus;
        public Text txtPlusStar;

        public Image Star1;
        public Image Star2;
        public Image Star3;
        private int preSun;
        private string preTower;

        void Start()
        {
            // Stars start dark, and only a campaign win lights them.
            Star1.color = Color.black;
            Star2.color = Color.black;
            Star3.color = Color.black;
            // The snapshot is taken when the level scene starts, before a win runs saveTower, so
            // clickRestart can undo that save.
            if (Global.isSurvival)
            {
                preSun = PlayerPrefs.GetInt(kw.sun);
                preTower = PlayerPrefs.GetString(kw.tower);
            }
            Ads.hideBanner();
        }

        void Update()
        {
            if (Global.statePlayer == 2)
            {
                // finish sets statePlayer to 3, so the victory sound plays only on the frame the
                // win is detected.
                finish();
                AudioManager.Instance.PlayGVictory();
            }
            else if (Global.statePlayer == 1)
            {
                Global.isGameOver = true;
                // State 4 stops this branch from repeating and marks the loss that clickSaveMe and
                // clickQuit check for.
                Global.statePlayer = 4;
                pnResult.SetActive(true);
                txtStatus.text = "LOSE";
                // The label shows "Save Me!" over "(-15)", which matches the coin cost in
                // clickSaveMe.
                txtPlusStar.text = "Save Me!\n" + "(-" + 15 + ")";
                AudioManager.Instance.PlayGGameOver();
                Ads.showBanner();
                Ads.showFullScreen(1);
            }
        }

        void finish()
        {
            pnResult.SetActive(true);
            txtStatus.text = "WIN";
            Global.statePlayer = 3;
            Global.isGameOver = true;
            if (Global.isSurvival)
            {
                // The counter is read before saveTower increments it, so the label shows the
                // number of the wave just cleared.
                txtPlusStar.text = PlayerPrefs.GetInt(kw.endlessLevel) + " waves\n completed";
                saveTower();
            }
            else
            {
                // Stars are stored under "Map" plus the map number, for example "Map7", and 0
                // means the map has never been cleared.
                int preStar = PlayerPrefs.GetInt("Map" + Global.map);
                int curStar = 3;
                Star1.color = Color.white;
                // Only a first clear raises MaxLevel to the next map, and clearing map 48 does not
                // raise it.
                if (preStar == 0 && Global.map != 48)
                {
                    PlayerPrefs.SetInt("MaxLevel", Global.map + 1);
                }
                Star1.color = Color.white;
                Star2.color = Color.white;
                Star3.color = Color.white;
                txtPlusStar.text = "";
                // curStar is always 3, so any map that had fewer than 3 stars is recorded with 3.
                if (preStar < curStar)
                {
                    PlayerPrefs.SetInt("Map" + Global.map, curStar);
                }
            }
            Ads.showBanner();
            Ads.showFullScreen(1);
        }

        /// <summary>
        /// Stores Global.totalPrice as sun and advances the endless wave counter. It then
        /// serializes each tower as state_x_y_health, with towers joined by "*"; two towers give,
        /// for example, "3_1.5_2_100*7_4_-1_80". The position comes from the tower's tile when
        /// mTile is set, and from the tower's own transform otherwise.
        /// </summary>
        void saveTower()
        {
            PlayerPrefs.SetInt(kw.sun, Global.totalPrice);
            PlayerPrefs.SetInt(kw.endlessLevel, PlayerPrefs.GetInt(kw.endlessLevel) + 1);

            string data = string.Empty;
            List<GameObject> list = ValriroUtil.getAllTower();
            for (int j = 0; j < list.Count; j++)
            {
                data += list[j].GetComponent<Tower>().mTower.state + "_";
                if (list[j].GetComponent<Tower>().mTile == null)
                {
                    data += list[j].transform.position.x + "_";
                    data += list[j].transform.position.y + "_";
                }
                else
                {
                    data += list[j].GetComponent<Tower>().mTile.transform.position.x + "_";
                    data += list[j].GetComponent<Tower>().mTile.transform.position.y + "_";
                }
                data += list[j].GetComponent<Tower>().mTower.curHeath;
                if (j != list.Count - 1)
                {
                    data += "*";
                }
            }
            PlayerPrefs.SetString(kw.tower, data);
        }

        public void clickQuit()
        {
            AudioManager.Instance.PlayGClick();
            // Time.timeScale persists across scene loads in Unity, so each button resets it to 1
            // before leaving.
            Time.timeScale = 1;
            if (Global.isSurvival)
            {
                // After a survival loss, the whole run is reset to 10 sun, no towers, wave 1 and
                // an empty tower state.
                if (Global.statePlayer == 4)
                {
                    PlayerPrefs.SetInt(kw.sun, 10);
                    PlayerPrefs.SetString(kw.tower, string.Empty);
                    PlayerPrefs.SetInt(kw.endlessLevel, 1);
                    PlayerPrefs.SetString(kw.towerState, string.Empty);
                }
                SceneManager.LoadScene("Home");
            }
            else
            {
                SceneManager.LoadScene("Menu");
            }
        }

        public void clickRestart()
        {
            AudioManager.Instance.PlayGClick();
            Time.timeScale = 1;
            if (Global.isSurvival)
            {
                // Restores the values captured in Start, which undoes any save that saveTower made
                // for this wave.
                PlayerPrefs.SetInt(kw.sun, preSun);
                PlayerPrefs.SetString(kw.tower, preTower);
            }
            SceneManager.LoadScene("Main");
        }

        public void clickNext()
        {
            Time.timeScale = 1;
            AudioManager.Instance.PlayGClick();
            if (Global.isSurvival)
            {
                Global.survivalMode = 0;
                Global.isSurvival = true;
                // A stored counter of 0 is treated as wave 1.
                if (PlayerPrefs.GetInt(kw.endlessLevel) == 0)
                {
                    PlayerPrefs.SetInt(kw.endlessLevel, 1);
                }
                Global.map = PlayerPrefs.GetInt(kw.endlessLevel);
                // Past wave 48, survival cycles through maps 44 to 48, and survivalMode rises by
                // one every five waves. Counter 55 leaves 7 after subtracting 48, which gives
                // survivalMode 1 + 7/5 = 2 and map 7 % 5 + 43 = 45. Counter 53 leaves remainder 0,
                // which is taken as 5, so the map is 48.
                if (Global.map > 48)
                {
                    Global.map = Global.map - 48;
                    Global.survivalMode = 1;
                    Global.survivalMode = Global.survivalMode + Global.map / 5;
                    int temp = Global.map % 5;
                    if (temp == 0)
                    {
                        temp = 5;
                    }
                    Global.map = temp + 43;
                }
                SceneManager.LoadScene("Main");
            }
            else
            {
                // Campaign play continues at the highest unlocked map through the NewTower scene,
                // which goes on to Main when that map introduces no tower.
                Global.map = PlayerPrefs.GetInt("MaxLevel");
                SceneManager.LoadScene("NewTower");
            }
        }

        public void clickSaveMe()
        {
            AudioManager.Instance.PlayGClick();
            // Reviving is possible only after a loss (state 4).
            if (Global.statePlayer == 4)
            {
                // The balance is reread from PlayerPrefs, and the 15-coin cost is written back
                // there.
                Global.totalCoin = PlayerPrefs.GetInt(kw.coin);
                if (Global.totalCoin >= 15)
                {
                    Time.timeScale = 1;
                    Ads.hideBanner();
                    Global.totalCoin -= 15;
                    pnResult.SetActive(false);
                    // State 0 with isGameOver false resumes play. The revive also restarts
                    // Init.intSun on this object, adds 200 to totalPrice and disables every enemy
                    // returned by ValriroUtil.getListEnemy.
                    Global.statePlayer = 0;
                    Global.isGameOver = false;
                    StartCoroutine(GetComponent<Init>().intSun());
                    PlayerPrefs.SetInt(kw.coin, Global.totalCoin);
                    Global.totalPrice += 200;
                    List<GameObject> listEnemy = ValriroUtil.getListEnemy();
                    for (int i = 0; i < listEnemy.Count; i++)
                    {
                        listEnemy[i].GetComponent<Enemy>().disable();
                    }
                }
                else
                {
                    AudioManager.Instance.PlayGError();
                }
            }
        }
    }

}
