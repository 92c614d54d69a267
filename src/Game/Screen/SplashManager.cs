/*
 * Caps the frame rate at 60 and opens the Home scene half a second after the splash scene starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Screen
{
	public class SplashManager : MonoBehaviour {

		// Use this for initialization
		void Start () {
			Application.targetFrameRate=60;
			Invoke ("loadStart", 0.5f);
		}

		void loadStart()
		{
			SceneManager.LoadScene ("Home");
		}
	}
}
