/*
 * Drives the home screen. It sets up first-run PlayerPrefs values and stores the camera's
 * half-extents in Global. It toggles the sound and music preferences between 0 and 1 and shows
 * each state as a white or black button. It submits a score to Google Play Games and opens the
 * leaderboard. Play, map and survival buttons load their scenes through Invoke 0.5 s after the
 * click sound starts, and survival first turns the endless level into a map and difficulty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

using UnityEngine.SocialPlatforms;
using GooglePlayGames;

namespace Game.Screen
{
public class Home : MonoBehaviour 
{
		public AudioSource click;
	public GameObject btnSound;
	public GameObject btnMusic;
		private string leaderboardID = "YOUR_SURVIVAL_LEADERBOARD_ID";


		void Awake()
	{
			// A first launch stores 105 coins and sets the isFirst flag, so this runs only once.
			if (PlayerPrefs.GetInt(kw.isFirst) == 0) {
				PlayerPrefs.SetInt (kw.coin, 105);
				PlayerPrefs.SetInt (kw.isFirst, 1);

		}
			// A MaxLevel of 0 means no saved progress, so both the campaign and endless levels
			// start at 1.
			if (PlayerPrefs.GetInt("MaxLevel") == 0) {
				PlayerPrefs.SetInt (kw.endlessLevel, 1);
				PlayerPrefs.SetInt ("MaxLevel", 1);
			}
		Global.isSurvival = false;
		// These are the half-height and half-width of the orthographic view in world units. For
		// example, size 5 with a 16:9 aspect gives x ≈ 8.89.
		Global.CamPos.y = Camera.main.GetComponent<Camera>().orthographicSize;
		Global.CamPos.x = Global.CamPos.y * Camera.main.GetComponent<Camera>().aspect;
		
	}
	// Use this for initialization
	void Start () 
	{
			Ads.showBanner ();
			// A value of 0 shows the button white and 1 shows it black. Any other value leaves the
			// colour set in the scene.
			if (PlayerPrefs.GetInt ("MusicSound") == 0) {
				btnSound.GetComponent<Image> ().color = Color.white;
			} else if (PlayerPrefs.GetInt ("MusicSound") == 1) {
				btnSound.GetComponent<Image> ().color = Color.black;
			}

			if (PlayerPrefs.GetInt ("MusicMusic") == 0) {
				btnMusic.GetComponent<Image> ().color = Color.white;
			} else if (PlayerPrefs.GetInt ("MusicMusic") == 1) {
				btnMusic.GetComponent<Image> ().color = Color.black;
			}

	}
	
		public void clickPlay()
	{
			Invoke ("changeToMain", 0.5f);
			click.Play ();
		}

		public void clickMap()
		{
			Invoke ("changeToMap", 0.5f);
			click.Play ();
		}

		public void clickRate () {
			click.Play ();
			Application.OpenURL ("market://details?id=com.valriro.memevsanimal"); 
		}

		public void clickRank () {
			click.Play ();


			GooglePlayGames.PlayGamesPlatform.Activate();
			Social.localUser.Authenticate((bool success) =>
				{

					if (success)
					{
						// The score is the sum of the endless level and the campaign MaxLevel. For
						// example, 12 + 20 gives 32.
						int score=PlayerPrefs.GetInt(kw.endlessLevel)+PlayerPrefs.GetInt("MaxLevel");


						Social.ReportScore(score, "YOUR_LEADERBOARD_ID", (bool success2) =>
							{
								((PlayGamesPlatform)(Social.Active)).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
							});

					}
				});
		}

		/// <summary>
		/// Reports the same combined score to the leaderboardID board and opens the leaderboard UI
		/// only if the report succeeded.
		/// </summary>
		private void ProcessAuthentication(bool success)
		{
			if (success) 
			{
				int score=PlayerPrefs.GetInt(kw.endlessLevel)+PlayerPrefs.GetInt("MaxLevel");

				Social.ReportScore(score, leaderboardID, (bool success3) =>
					{
						if (success3)
						{
							Social.ShowLeaderboardUI();
						}
					});
			} 
			else 
			{
				Debug.Log("Reported score to leaderboard successfully Failed to report score");
			}
		}

		public void clickSound () {
			click.Play ();

			// Flips the stored value between 0 and 1 and updates the button colour to match.
			if (PlayerPrefs.GetInt ("MusicSound") == 0) {
				PlayerPrefs.SetInt ("MusicSound", 1);
				btnSound.GetComponent<Image> ().color = Color.black;
			} else if (PlayerPrefs.GetInt ("MusicSound") == 1) {
				PlayerPrefs.SetInt ("MusicSound", 0);
				btnSound.GetComponent<Image> ().color = Color.white;
			}
		}

		public void clickMusic () {
			
			if (PlayerPrefs.GetInt ("MusicMusic") == 0) {
				PlayerPrefs.SetInt ("MusicMusic", 1);
				btnMusic.GetComponent<Image> ().color = Color.black;
			} else if (PlayerPrefs.GetInt ("MusicMusic") == 1) {
				PlayerPrefs.SetInt ("MusicMusic", 0);
				btnMusic.GetComponent<Image> ().color = Color.white;
			}
			click.Play ();
		}

		void changeToMain()
		{
			
			// Campaign play starts at the highest unlocked level.
			Global.map = PlayerPrefs.GetInt ("MaxLevel");

			SceneManager.LoadScene("NewTower");
		}

	
public void clickSurvival()
		{
			Invoke ("changeToSurvival", 0.5f);
			click.Play ();
		}

		/// <summary>
		/// Endless levels 1 to 48 are played directly in survival mode 0. Above 48, the game cycles
		/// through maps 44 to 48 and survivalMode rises. For example, 49 gives map 44 in mode 1, 53
		/// gives map 48 in mode 2, and 58 gives map 48 in mode 3. The mode therefore goes up when
		/// map 48 is reached, not when 44 is. initEnemy uses survivalMode to raise enemy health by
		/// 5% per mode.
		/// </summary>
		void changeToSurvival()
		{
			Global.survivalMode = 0;
			Global.isSurvival = true;
			Global.map = PlayerPrefs.GetInt (kw.endlessLevel);
			if (Global.map > 48) {
				Global.map -= 48;
				Global.survivalMode = 1;
				Global.survivalMode += Global.map / 5;
				int temp = Global.map % 5;
				if (temp == 0) {
					temp = 5;
				}
				Global.map = temp + 43;

			}

			SceneManager.LoadScene("Main");
		}

		void changeToMap()
		{
			
			SceneManager.LoadScene("Menu");
		}

		public void clickStore()
		{
			SceneManager.LoadScene("Store");
		}

		void Update () {
			// Escape, which is the Android back button, quits the app from this screen.
			if (Input.GetKeyDown (KeyCode.Escape)) {
				Application.Quit();
			}
		}
	
	
}
}
