/*
 * Runs the level-select screen. Levels are grouped into four pages of 12, and each child of pnMap
 * is one level button. The starting page is the one that holds the saved MaxLevel. Changing the
 * page swaps the background sprite, refreshes the numbers and stars on each button from the
 * PlayerPrefs key "Map" plus the level number, and replays the pop-in animation. A level opens
 * only if it already has stars or is the current MaxLevel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Game.Screen
{

	public class Menu : MonoBehaviour {
	public Text txtStar;
	public GameObject pnMap;
	public GameObject bg;
		public Sprite sCampagn1,sCampagn2,sCampagn3,sCampagn4;
		int mMapState=0;
		IEnumerator mAniMap;
		public AudioSource click;
		public AudioSource touch;

	// Use this for initialization
		void Awake()
		{
			Global.CamPos.y = Camera.main.GetComponent<Camera>().orthographicSize;
			Global.CamPos.x = Global.CamPos.y * Camera.main.GetComponent<Camera>().aspect;
		}

	void Start () {
		
		txtStar.text = PlayerPrefs.GetInt(kw.coin)+string.Empty;

			// Gives the page that holds the highest unlocked level. For example, MaxLevel 13 gives
			// (12)/12 = page 1. MaxLevel 0 gives −1/12, which truncates to page 0.
			mMapState= (PlayerPrefs.GetInt("MaxLevel")-1) / 12;

			changeCampagn ();

			Ads.showBanner ();
	}

	public void clickPlay(int level)
	{
			
			// The button argument counts from 1 within the page, so the global level is level +
			// page × 12. For example, page 2, button 5 is level 29.
			int star=PlayerPrefs.GetInt("Map"+(level + mMapState * 12));

			click.Play ();

			if (star != 0 || PlayerPrefs.GetInt("MaxLevel") == level + mMapState * 12) {
				Global.map =level + mMapState * 12;
				Invoke ("changeToMain", 0.5f);


			}
		

	}

	void changeToMain()
	{
		SceneManager.LoadScene("NewTower");
	}

	public void clickBack()
	{
			click.Play ();
		SceneManager.LoadScene("Home");
	}

	public void clickStore()
	{
			click.Play ();
		SceneManager.LoadScene("Store");
		}

		public void clickPre()
		{

			click.Play ();
			// Previous and next wrap around pages 0 to 3.
			mMapState--;
			if (mMapState < 0) {
				mMapState = 3;
			}
			changeCampagn ();
		}

		public void clickNext()
		{
			click.Play ();
			mMapState++;
			if (mMapState > 3) {
				mMapState = 0;
			}
			changeCampagn ();
		}

		void changeCampagn()
		{
			Sprite temp = null;
			switch (mMapState) {
			case 0:
				temp = sCampagn1;
				break;
			case 1:
				temp = sCampagn2;
				break;
			case 2:
				temp = sCampagn3;
				break;
			case 3:
				temp = sCampagn4;
				break;
			}

			bg.GetComponent<SpriteRenderer> ().sprite = temp;

			setStar ();

			// A page change stops the pop-in of the page before, so only one runs at a time.
			if (mAniMap != null) {
				StopCoroutine (mAniMap);
			}
			mAniMap = aniMap ();
			StartCoroutine(mAniMap);
		}
		/// <summary>
		/// Shrinks every button to zero first, then grows them one at a time from 0 to 1 at 15
		/// units per second, about 0.07 s each. Each button plays the touch sound when it finishes.
		/// Its scale is then set to exactly one, because t overshoots 1 on the last frame.
		/// </summary>
		IEnumerator aniMap(){
			for (int i = 0; i < pnMap.transform.childCount; i++) {
				pnMap.transform.GetChild (i).localScale = Vector3.zero;
			}
			float rate = 15;
			float t=0;
			Vector3 v = Vector3.zero;
			for (int i = 0; i < pnMap.transform.childCount; i++) {
				t = 0;
				while (t < 1) {
					t += Time.deltaTime * rate;
					v = pnMap.transform.GetChild (i).localScale;
					v.x = t;
					v.y = t;
					pnMap.transform.GetChild (i).localScale = v;
					yield return 0;
				}
				touch.Play ();
				pnMap.transform.GetChild (i).localScale = Vector3.one;
			}
		}

		/// <summary>
		/// On each button, child 3 is the level-number label and children 0 to 2 are the three star
		/// icons. A level with no stars is white if it is the current MaxLevel and gray if not, and
		/// its star icons are hidden. A level with stars shows all three icons and colours the
		/// first n of them yellow.
		/// </summary>
		void setStar()
		{
			int maxLevel = PlayerPrefs.GetInt ("MaxLevel");
			for (int i=0; i < pnMap.transform.childCount; i++) {
				Transform button =pnMap.transform.GetChild (i);
				button.GetChild (3).GetComponent<Text> ().text = (i + 1+mMapState*12)+string.Empty;
				int star =PlayerPrefs.GetInt ("Map" + (i+ 1+mMapState*12));

				if (star == 0) {
					if (maxLevel == i + 1+mMapState*12) {
						button.GetComponent<Image> ().color = Color.white;
					} else {
						button.GetComponent<Image> ().color = Color.gray;
					}
					button.GetChild (0).gameObject.SetActive (false);
					button.GetChild (1).gameObject.SetActive (false);
					button.GetChild (2).gameObject.SetActive (false);
				} else {
					button.GetComponent<Image> ().color = Color.white;
						button.GetChild (0).gameObject.SetActive (true);
						button.GetChild (1).gameObject.SetActive (true);
						button.GetChild (2).gameObject.SetActive (true);
					if (star > 0) {
						button.GetChild (0).GetComponent<Image> ().color = Color.yellow;
						if (star > 1) {
							button.GetChild (1).GetComponent<Image> ().color = Color.yellow;
						}
						if (star > 2) {
							button.GetChild (2).GetComponent<Image> ().color = Color.yellow;
						}
					}
				}

			}
		}

		void Update () {
			// Escape goes back to the Home scene.
			if (Input.GetKeyDown (KeyCode.Escape)) {
				SceneManager.LoadScene("Home");
			}
		}


}
}
