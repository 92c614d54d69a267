/*
 * Sets up a level scene and drives its wave loop. Awake resets the shared Global counters and
 * places the camera. Start loads the waves, places preview enemies and any fixed towers for the
 * map, or rebuilds saved towers in survival mode. GoStart then slides the camera and runs initMap,
 * which after a five-second countdown removes the preview enemies and starts two coroutines.
 * initEnemy spawns each wave after its delay and advances the progress bar. intSun drops a skill
 * every five seconds and, once no enemy is left, either ends the level or hurries the next wave.
 * OnGUI mirrors the Global totals into the labels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using System.Text;
using Game.Controller;

namespace Game.Init
{
    public class Init : MonoBehaviour
    {
        public UnityEngine.UI.Text txtPrice;
        public UnityEngine.UI.Text txtCoin;
        public UnityEngine.UI.Text txtPower;
        public UnityEngine.UI.Text txtGuild;
        public GameObject tiles;
        public GameObject imgWaveOn;
        public GameObject imgDog;
        public GameObject pnWave;
        public GameObject enemiesInit;

        /// <summary>
        /// Camera x during the intro slide: it starts at posX and moveCamera steps it up to posX2.
        /// </summary>
        float posX;
        float posX2;
     
        /// <summary>
        /// Waves from InitMap.loadMap, filled in initBG; initEnemy reads it only when it runs.
        /// </summary>
        private List<Game.Model.WaveModel> fWaves;
        /// <summary>
        /// Set once the last wave has spawned; intSun ends the level only when this is true and no
        /// enemy remains.
        /// </summary>
        bool isFinal;

        List<Transform> tilesChild;
        public AudioSource bgSound;

        /// <summary>
        /// Index of the wave in progress; initEnemy begins its loop from it and finish resets it to
        /// 0.
        /// </summary>
        int mWave;
        /// <summary>
        /// Per-wave steps for the progress bar width, bar position and marker position, each
        /// derived from the wave count in initBG.
        /// </summary>
        float waveScale;
        float posScale;
        float dogScale;
        public GameObject mtile;

        void Awake()
        {
            mWave = 0;
            Application.targetFrameRate = 60;
            isFinal = false;
            Global.statePlayer = 0;
            // The starting price pool is 50 on map 1 and 10 on any other map; survival mode later
            // replaces it with the saved value.
            if (Global.map == 1)
            {
                Global.totalPrice = 50;
            }
            else
            {
                Global.totalPrice = 10;
            }
            Global.totalPower = 1;
            Global.totalCoin = PlayerPrefs.GetInt(kw.coin);
            // CamPos holds the camera's half-height and half-width in world units, taken from the
            // orthographic size and the aspect ratio.
            Global.CamPos.y = Camera.main.GetComponent<Camera>().orthographicSize;
            Global.CamPos.x = Global.CamPos.y * Camera.main.GetComponent<Camera>().aspect;
            Global.isMargetPoo = false;
            Global.isGameOver = true;
            Global.isPause = false;
            // The camera starts 12 units left of CamPos.x and moveCamera slides it to 6.5 units
            // left, a distance of 5.5.
            posX=Global.CamPos.x - 12;
            posX2 = Global.CamPos.x - 6.5f;
            Camera.main.transform.position = new Vector3(posX, 0, -10);
        }
        // Use this for initialization
        void Start()
        {
            // This only creates the iterator; its body does not run until initMap starts it, by
            // which time initBG has filled fWaves.
            mInitEnemy = initEnemy();
            initBG();
            // Music plays only when the stored setting is 0, which is also what GetInt returns
            // when nothing is stored.
            if (PlayerPrefs.GetInt("MusicMusic") == 0) 
            {
                bgSound.Play();
            }          
			if (Global.isSurvival) {
				// Tiles are gathered first because initSurvival looks up each saved tower's tile
				// by position among them.
				tilesChild = new List<Transform> ();
				for (int i = 0; i < tiles.transform.childCount; i++) {
					tilesChild.Add (tiles.transform.GetChild (i));
				}
				initSurvival ();
			}

            // Custom map
            if (!Global.isSurvival)
            {
                // Non-survival maps 34, 35, 37, 39 and 42 to 44 get fixed towers on set children
                // of mtile; within a group, higher map numbers add more, e.g. map 37 places five
                // and map 44 places ten.
                if (Global.map == 34 || Global.map == 35 || Global.map == 37)
                {
                    InitSprite.initTower(36, mtile.transform.GetChild(4).gameObject);
                    InitSprite.initTower(36, mtile.transform.GetChild(22).gameObject);
                    InitSprite.initTower(36, mtile.transform.GetChild(40).gameObject);
                    if (Global.map == 37)
                    {
                        InitSprite.initTower(36, mtile.transform.GetChild(30).gameObject);
                        InitSprite.initTower(36, mtile.transform.GetChild(12).gameObject);
                    }
                }
                else if (Global.map == 39)
                {
                    InitSprite.initTower(36, mtile.transform.GetChild(7).gameObject);
                    InitSprite.initTower(36, mtile.transform.GetChild(25).gameObject);
                    InitSprite.initTower(36, mtile.transform.GetChild(43).gameObject);
                    InitSprite.initTower(36, mtile.transform.GetChild(34).gameObject);
                    InitSprite.initTower(36, mtile.transform.GetChild(16).gameObject);
                    InitSprite.initTower(37, mtile.transform.GetChild(23).gameObject);
                    txtGuild.gameObject.SetActive(true);
                    txtGuild.text = " Don't let the memes walk on the bugs";
                }
                else if (Global.map == 42 || Global.map == 43 || Global.map == 44)
                {
                    InitSprite.initTower(37, mtile.transform.GetChild(5).gameObject);
                    InitSprite.initTower(37, mtile.transform.GetChild(23).gameObject);
                    InitSprite.initTower(37, mtile.transform.GetChild(32).gameObject);
                    if (Global.map == 43 || Global.map == 44)
                    {
                        InitSprite.initTower(37, mtile.transform.GetChild(14).gameObject);
                        InitSprite.initTower(37, mtile.transform.GetChild(41).gameObject);
                        if (Global.map == 44)
                        {
                            InitSprite.initTower(37, mtile.transform.GetChild(6).gameObject);
                            InitSprite.initTower(37, mtile.transform.GetChild(15).gameObject);
                            InitSprite.initTower(37, mtile.transform.GetChild(24).gameObject);
                            InitSprite.initTower(37, mtile.transform.GetChild(33).gameObject);
                            InitSprite.initTower(37, mtile.transform.GetChild(42).gameObject);
                        }
                    }
                }
            }
            
        }
        void initSurvival()
        {
            Global.totalPrice = PlayerPrefs.GetInt(kw.sun);
            // A stored value of 0, or no stored value, falls back to 10.
            if (Global.totalPrice == 0)
            {
                Global.totalPrice = 10;
            }
            string toInit = PlayerPrefs.GetString(kw.tower);
            if (!toInit.Equals(string.Empty))
            {
                // The saved string holds towers separated by '*', each as state_x_y_level; for
                // example '2_1.5_-0.5_3' rebuilds a state-2 tower of level 3 on the tile
                // getObjWithPos finds for (1.5, -0.5).
                string[] toInits = toInit.Split(new char[] { '*' });
                for (int i = 0; i < toInits.Length; i++)
                {
                    string[] fields = toInits[i].Split(new char[] { '_' });
                    int state = int.Parse(fields[0]);
                    float posX = float.Parse(fields[1]);
                    float posY = float.Parse(fields[2]);
                    int level = int.Parse(fields[3]);
                    GameObject fTile = ValriroUtil.getObjWithPos(tilesChild, new Vector2(posX, posY));
                    // A saved position with no matching tile is skipped.
                    if (fTile != null)
                    {
                        InitSprite.initTowerSurvival(state, fTile, level);
                    }
                }
            }
        }
        void initBG()
        {
            fWaves = InitMap.loadMap();
            // With 10 waves the bar grows by 27.5 per wave, its centre moves by 14 and the marker
            // by 27, all offset from -140; after the first wave the bar is 27.5 wide at x -126.
            waveScale = 275.00f / fWaves.Count;
            posScale = 140.00f / fWaves.Count;
            dogScale = 270.00f / fWaves.Count;
            // Places one preview enemy at the x of each child of enemiesInit, so that object needs
            // at least as many children as Global.initEnemy has entries.
            for (int i = 0; i < Global.initEnemy.Length; i++)
            {
                InitSprite.initEnemy(UnityEngine.Random.Range(1, 6), Global.initEnemy[i], enemiesInit.transform.GetChild(i).position.x);
            }
        }

        IEnumerator moveCamera()
        {
            // Moves 0.03 per frame, so the 5.5-unit slide takes about 184 frames, roughly three
            // seconds at the 60 fps set in Awake.
            while (posX <=posX2)
            {
                posX += 0.03f;
                Camera.main.transform.position = new Vector3(posX, 0, -10);
                yield return 0;
            }
            // Runs only after the slide ends, so updateSunPos sees the final camera position.
            this.GetComponent<Game.Controller.DrapAndDrop>().updateSunPos();
        }
        public void GoStart()
        {
            StartCoroutine(moveCamera());
            StartCoroutine(initMap());
            // Hides the preview enemies at once; initMap destroys their parent five seconds later.
            List<GameObject> obj = ValriroUtil.getListEnemy();
            for (int i = 0; i < obj.Count; i++)
            {
                obj[i].SetActive(false);
            }
        }
        IEnumerator initMap()
        {
            this.GetComponent<AlertText>().setActive("READY", true);
            InitSprite.initTower31(6.5f);
            // Countdown between READY and GO!; waves and skill drops start only after it.
            yield return new WaitForSeconds(5f);
            pnWave.SetActive(true);
            this.GetComponent<AlertText>().setActive("GO!", false);
            AudioManager.Instance.PlayGWarning();
            Destroy(enemiesInit);
            StartCoroutine(mInitEnemy);
            StartCoroutine(intSun());
        }
        IEnumerator mInitEnemy;
        IEnumerator initEnemy(){
           
            // Random.Range with ints returns 0 to n-1, so each wave drops a power with chance
            // 1/powerRate; with fewer than 7 waves powerRate is 0 and Range(0, 0) returns 0, so
            // every wave drops one.
            int powerRate = fWaves.Count / 7;
            // For example, 20 waves on map 3 give 20/5 = 4, a one-in-four coin chance per wave;
            // survival uses half the wave count and maps 8 and above use a tenth.
            int coinRate = fWaves.Count / (2 + Global.map);
            if (Global.isSurvival)
            {
                coinRate = fWaves.Count / 2;
            }
            else if (Global.map >= 8)
            {
                coinRate = fWaves.Count / 10;
            }
             
            for (
                int i = mWave; i < fWaves.Count; i++)
            {
                mWave = i;
                Game.Model.WaveModel tmpWave = fWaves[i];
                // The wave's time is a delay before it spawns; intSun can cut this wait short by
                // stopping and restarting the same iterator, which resumes past the pending yield.
                yield return new WaitForSeconds(tmpWave.time);
                for (int j = 0; j < tmpWave.enemy.Count; j++)
                {
                    Game.Model.EnemyModel tmpEnemy = tmpWave.enemy[j];
                    // Each enemy enters at a random x between -8 and -7.25.
                    InitSprite.initEnemy(tmpEnemy.step, tmpEnemy.state, UnityEngine.Random.Range(-8.0f, -7.25f));
                }

                imgWaveOn.GetComponent<RectTransform>().sizeDelta = new Vector2(waveScale * (i + 1), 20);
                imgWaveOn.GetComponent<RectTransform>().localPosition = new Vector3(posScale * (i + 1) - 140, 0, 0);
                imgDog.GetComponent<RectTransform>().localPosition = new Vector3(dogScale * (i + 1) - 140, 0, 0);
                if (i == fWaves.Count - 1)
                {
                    AudioManager.Instance.PlayGWarning();
                    this.GetComponent<Game.Controller.AlertText>().setActive("FINAL WAVE", false);
                    isFinal = true;
                }
                if (UnityEngine.Random.Range(0, powerRate) == 0)
                {
                    InitSprite.initCoinOrPower(1);
                }
                if (UnityEngine.Random.Range(0, coinRate) == 0)
                {
                    InitSprite.initCoinOrPower(0);
                }
            }
        }
        /// <summary>
        /// Runs on every GUI event, so the labels always show the current Global totals.
        /// </summary>
        void OnGUI()
        {
            txtPrice.text = Global.totalPrice+"";
            txtCoin.text = Global.totalCoin + "";
            txtPower.text = Global.totalPower + "";
        }
        public IEnumerator intSun()
        {
            // Loops only while the game is running and statePlayer is still 0; finish sets it to
            // 2, which ends this loop at its next check.
            while (!Global.isGameOver && Global.statePlayer == 0)
            {
                yield return new WaitForSeconds(5f);
                Vector2 fPos = new Vector2(UnityEngine.Random.Range(-5.0f, 5.0f), 1.0f);
                Game.Model.TowerModel toInit = new Game.Model.TowerModel();
                toInit.targetPosX = fPos.x;
                toInit.targetPosY = fPos.y;
                toInit.level = 100;
                toInit.state = 2;
                InitSkill.initSkill(toInit, false);
                // With no enemy on the field the level ends after the final wave; otherwise
                // restarting mInitEnemy abandons its pending WaitForSeconds, so the next wave
                // spawns now.
                if (ValriroUtil.getFistEnemy() == null)
                {
                    if (isFinal)
                    {
                        finish();
                    }
                    else
                    {
                        StopCoroutine(mInitEnemy);
                        StartCoroutine(mInitEnemy);
                    }
                }
            }
        }
        /// <summary>
        /// Marks the level as won by setting statePlayer to 2 and resetting mWave, but only when no
        /// enemy remains and the final wave has spawned.
        /// </summary>
        void finish()
        {
            CancelInvoke();
            if (ValriroUtil.getFistEnemy() == null && isFinal)
            {
                mWave = 0;
                Global.statePlayer = 2;
                return;
            }
        }
      
    }
}
