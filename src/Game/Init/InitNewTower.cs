/*
 * Runs the scene that introduces the tower unlocked by the current campaign map, or skips straight
 * to the Main scene when the map unlocks none. Start maps Global.map to a tower id through
 * getTower. A player whose MaxLevel is already past this map, or a map that unlocks nothing, goes
 * to Main with Global.newTower cleared. Otherwise the scene shows the tower name, places the tower
 * on three tiles, spawns two timed groups of enemies and slides the camera five units right.
 * Escape returns to Home, and clickPlay continues to Main.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Model;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game.Init {

    public class InitNewTower : MonoBehaviour
    {
        /// <summary>
        /// Current and target camera x for the pan that moveCamera runs.
        /// </summary>
        private float posX, posX2;
        public GameObject tile;
        private int[] mOptions;
        public Text txtStatus;
        public int tower;

        private void Awake()
        {
        }

        private void Start()
        {
            // Campaign mode is forced before anything in this scene reads Global.isSurvival.
            Global.isSurvival = false;
            Global.newTower = getTower(Global.map);
            // newTower is reset on this path because getTower may have stored an id that a
            // replayed map has already unlocked.
            if (PlayerPrefs.GetInt("MaxLevel") > Global.map || Global.newTower == 0)
            {
                Global.isGameOver = true;
                Global.newTower = 0;
                SceneManager.LoadScene("Main");
            }
            else
            {
                Ads.showBanner();
                Global.isGameOver = false;
                // Global.towerName is indexed by tower id, so it needs an entry for every non-zero
                // id that getTower can return.
                txtStatus.text = Global.towerName[Global.newTower];
                // The camera's half-height, then its half-width from the aspect ratio. With
                // orthographicSize 5 and aspect 1.6, CamPos is (8, 5), so the camera starts at x =
                // -4 and pans to x = 1.
                Global.CamPos.y = Camera.main.GetComponent<Camera>().orthographicSize;
                Global.CamPos.x = Global.CamPos.y * Camera.main.GetComponent<Camera>().aspect;
                posX = Global.CamPos.x - 12;
                posX2 = Global.CamPos.x - 7;
                Camera.main.transform.position = new Vector3(posX, 0, -10);
                GoStart();
                StartCoroutine(enemy());
                intTower();
            }
        }

        void intTower()
        {
            // The new tower is placed on children 4, 22 and 40 of tile, so tile needs at least 41
            // children.
            InitSprite.initTower(Global.newTower, tile.transform.GetChild(4).gameObject);
            InitSprite.initTower(Global.newTower, tile.transform.GetChild(22).gameObject);
            InitSprite.initTower(Global.newTower, tile.transform.GetChild(40).gameObject);
            // Map 30 yields tower id 30 (mOptions[25]). For that id, tower 18 is also placed on
            // child 22 after the new tower.
            if (Global.newTower == 30)
            {
                InitSprite.initTower(18, tile.transform.GetChild(22).gameObject);
            }
        }
        /// <summary>
        /// Calls InitSprite.initEnemy with first arguments 1 through 5 and second argument 1, waits
        /// five seconds, then repeats with second argument 2. Each call's third argument is a
        /// random float between -7.75 and -7.25.
        /// </summary>
        IEnumerator enemy()
        {
            InitSprite.initEnemy(1, 1, UnityEngine.Random.Range(-7.75f, -7.25f));
            InitSprite.initEnemy(2, 1, UnityEngine.Random.Range(-7.75f, -7.25f));
            InitSprite.initEnemy(3, 1, UnityEngine.Random.Range(-7.75f, -7.25f));
            InitSprite.initEnemy(4, 1, UnityEngine.Random.Range(-7.75f, -7.25f));
            InitSprite.initEnemy(5, 1, UnityEngine.Random.Range(-7.75f, -7.25f));
            yield return new WaitForSeconds(5);
            InitSprite.initEnemy(1, 2, UnityEngine.Random.Range(-7.75f, -7.25f));
            InitSprite.initEnemy(2, 2, UnityEngine.Random.Range(-7.75f, -7.25f));
            InitSprite.initEnemy(3, 2, UnityEngine.Random.Range(-7.75f, -7.25f));
            InitSprite.initEnemy(4, 2, UnityEngine.Random.Range(-7.75f, -7.25f));
            InitSprite.initEnemy(5, 2, UnityEngine.Random.Range(-7.75f, -7.25f));
        }

        /// <summary>
        /// Maps a campaign map number to the tower id it introduces, with 0 meaning no new tower.
        /// Maps 2 to 20 index mOptions directly; for example, map 5 gives mOptions[5] = 9. From 21
        /// to 38, odd maps give 0 and each even map 2k gives mOptions[k + 10]; for example, map 24
        /// gives mOptions[22] = 19. Map 1 and every map from 39 up give 0.
        /// </summary>
        int getTower(int map)
        {
            mOptions = new int[] { 1, 2, 24, 5, 20, 9, 12, 3, 7, 28, 26, 6, 16, 25, 8, 18, 27, 10, 23, 14, 11, 21, 19, 29, 15, 30, 22, 4, 17, 13, 32 };
            switch (map)
            {
                case 01:
                    return 0;
                case 21:
                    return 0;
                case 22:
                    return mOptions[21];
                case 23:
                    return 0;
                case 24:
                    return mOptions[22];
                case 25:
                    return 0;
                case 26:
                    return mOptions[23];
                case 27:
                    return 0;
                case 28:
                    return mOptions[24];
                case 29:
                    return 0;
                case 30:
                    return mOptions[25];
                case 31:
                    return 0;
                case 32:
                    return mOptions[26];
                case 33:
                    return 0;
                case 34:
                    return mOptions[27];
                case 35:
                    return 0;
                case 36:
                    return mOptions[28];
                case 37:
                    return 0;
                case 38:
                    return mOptions[29];
                default:
                    if (map >= 39)
                    {
                        return 0;
                    }
                    else
                    {
                        return mOptions[map];
                    }
            }
        }

        /// <summary>
        /// Moves the camera 0.03 units right each frame until posX passes posX2. The 5-unit gap
        /// takes about 167 frames, so the pan's duration depends on frame rate.
        /// </summary>
        IEnumerator moveCamera()
        {
            while (posX <= posX2)
            {
                posX += 0.03f;
                Camera.main.transform.position = new Vector3(posX, 0, -10);
                yield return 0;
            }
        }

        public void GoStart()
        {
            StartCoroutine(moveCamera());
        }

        public void clickPlay()
        {
            // Clears the introduced tower id before Main loads, just as the skip path in Start
            // does.
            Global.newTower = 0;
            SceneManager.LoadScene("Main");
        }

        void Update()
        {
            // Unity also reports the Android back button as Escape, so that button returns to Home
            // as well.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SceneManager.LoadScene("Home");
            }
        }
    }

}
