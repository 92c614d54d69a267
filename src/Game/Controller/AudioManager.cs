/*
 * Plays the game's sound effects through pooled objects. Scripts reach it through the static
 * Instance that Awake sets and call a Play method, which goes through play. play takes an object
 * from ObjectPoolerManager's audio pool, starts the clip on its AudioSource and passes the clip
 * length to its Disable component. The pref "MusicSound" set to 1 silences every Play method.
 */
using UnityEngine;

namespace Game.Controller
{
    /// <summary>
    /// Plays each game sound on a pooled audio object that hides itself after the clip. Nothing
    /// plays while the sound setting "MusicSound" is 1.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        /// <summary>
        /// Awake sets this, so it points at the most recently woken AudioManager and is null before
        /// any has woken.
        /// </summary>
        public static AudioManager Instance
        {
            get;
            private set;
        }

        public AudioClip eBlood, enemyInit, gBuildSuccess, gClick, gDeath, gEDeath, gEat, gError,
            gGameOver, gPowerUp, gSun, gVictory, gWarning, towerInit, towerSuper;

        void Awake()
        {
            AudioManager.Instance = this;
        }

        void play(AudioClip clip)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so sound is on until something
            // stores 1.
            if (PlayerPrefs.GetInt("MusicSound") == 1)
            {
                return;
            }
            GameObject go = ObjectPoolerManager.Instance.AudioPooler.GetPooledObject();
            go.SetActive(true);
            go.GetComponent<AudioSource>().clip = clip;
            go.GetComponent<AudioSource>().Play();
            // With the half-second blank clips from Scenes, the pooled object is timed for 0.5
            // seconds.
            go.GetComponent<Disable>().setTime(clip.length);
        }

        public void PlayEBlood() { play(eBlood); }
        /// <summary>
        /// The int and bool arguments in these methods are ignored, so every enemy, tower and super
        /// skill shares one clip.
        /// </summary>
        public void PlayEnemyInit(int state) { play(enemyInit); }
        public void PlayGBuildSuccess() { play(gBuildSuccess); }
        public void PlayGClick() { play(gClick); }
        public void PlayGDeath() { play(gDeath); }
        public void PlayGEDeath(int state) { play(gEDeath); }
        public void PlayGEat() { play(gEat); }
        public void PlayGError() { play(gError); }
        public void PlayGGameOver() { play(gGameOver); }
        public void PlayGPowerUp() { play(gPowerUp); }
        public void PlayGSun() { play(gSun); }
        public void PlayGVictory() { play(gVictory); }
        public void PlayGWarning() { play(gWarning); }
        public void PlayTowerInit(int state, bool isSuperSkill) { play(towerInit); }
        public void PlayTowerSuper(int state) { play(towerSuper); }
    }
}
