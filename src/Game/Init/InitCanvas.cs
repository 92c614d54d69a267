/*
 * Runs the in-game canvas of a tower-placing scene: it builds the round's tower roster, shows it
 * on up to ten tower buttons, and handles pause, speed, audio toggles and scene changes. On Start,
 * intOption reads the stored "MaxLevel" value. It then either fills mTowerState itself and
 * schedules clickPlay after three seconds, or opens pnOption so the player adds towers with
 * clickOption and removes them with clickGenerateTower. Once play starts, clickGenerateTower or
 * clickBottom arms a selection in towerGenerateState or bottomState. Update turns the next press,
 * drag and release into a preview on mGenerateGo and then a placement, sale or skill use on the
 * tile under the cursor. mTowerState is the shared list of tower ids, in the same order as the
 * tower button slots.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using Game.Controller;
using Game.SpriteGame;
using UnityEngine.SceneManagement;

namespace Game.Init{
	public class InitCanvas : MonoBehaviour {

		/// <summary>
		/// Layout the code relies on: each pnTower child is a slot whose child 0 is the target
		/// marker, child 1 the icon, child 2 the price text and child 3 the TowerWating cooldown
		/// object. pnBottom child 2 of each button is its highlight, and pnOption child j shows
		/// mOptions[j].
		/// </summary>
		public GameObject pnTower;
		public GameObject pnBottom;
		public GameObject pnOption;
		public GameObject pnMenu;
		public GameObject mGenerateGoPre;
		public Button btnForWard;
		public Button btnPause;
		public Button btnMusic;
		public Button btnSound;

		/// <summary>
		/// Single preview instance made from mGenerateGoPre in Start, reused for every drag and
		/// hidden on each release.
		/// </summary>
		GameObject mGenerateGo;

		/// <summary>
		/// spriteTower looks these up by tower id; there is no tw31, so id 31 falls back to tw1.
		/// </summary>
		public Sprite tw1,
						tw2,
						tw3,
						tw4,
						tw5,
						tw6,
						tw7,
						tw8,
						tw9,
						tw10,
						tw11,
						tw12,
						tw13,
						tw14,
						tw15,
						tw16,
						tw17,
						tw18,
						tw19,
						tw20,
						tw21,
						tw22,
						tw23,
						tw24,
						tw25,
						tw26,
						tw27,
						tw28,
						tw29,
						tw30,tw32,
						target,
						unTarget,
						shovel,
						marget,
						forOn,forOff,icPlay,icPause;

		/// <summary>
		/// Tower ids chosen for the round; entry i is drawn on pnTower child i, and clickOption
		/// caps the list at 10.
		/// </summary>
		List<int> mTowerState;

		/// <summary>
		/// 1-based pnTower slot of the armed tower, 0 when none; Update checks it before
		/// bottomState.
		/// </summary>
		int towerGenerateState;
		/// <summary>
		/// 1-based pnBottom button that is armed, 0 when none.
		/// </summary>
		int bottomState;
		/// <summary>
		/// Set when a button is armed. While true, Update ignores press and drag, and the next
		/// release only clears the flag and hides the preview, so the placement comes on the
		/// following press-drag-release.
		/// </summary>
		bool isSelect,isBottomSelect;

		/// <summary>
		/// Display order of tower ids in pnOption, so a child index and an id differ: child 2
		/// offers id 24 and child 9 offers id 28.
		/// </summary>
		int[] mOptions;


		/// <summary>
		/// The list and mOptions must exist before intOption runs, because it indexes mOptions and
		/// may call initTowerButton.
		/// </summary>
		void Start () {
			towerGenerateState=0;
			bottomState=0;
			mTowerState=new List<int>();
			isSelect=false;
			isBottomSelect=false;

			mOptions=new int[]{1,2,24,5,20,9,12,3,7,28,26,6,16,25,8,18,27,10,23,14,11,21,19,29,15,30,22,4,17,13,32};
			intOption();
			mGenerateGo=Instantiate(mGenerateGoPre,Vector3.zero,Quaternion.identity) as GameObject;
			mGenerateGo.SetActive(false);

			// A stored value of 0 shows a white icon and 1 a black one; any other value leaves the
			// icon colour as authored.
			if(PlayerPrefs.GetInt("MusicSound")==0){
				btnSound.transform.GetChild(0).GetComponent<Image>().color=Color.white;
			}else if(PlayerPrefs.GetInt("MusicSound")==1){
				btnSound.transform.GetChild(0).GetComponent<Image>().color=Color.black;
			}

			if(PlayerPrefs.GetInt("MusicMusic")==0){
				btnMusic.transform.GetChild(0).GetComponent<Image>().color=Color.white;
			}else if(PlayerPrefs.GetInt("MusicMusic")==1){
				btnMusic.transform.GetChild(0).GetComponent<Image>().color=Color.black;
			}
		}

		/// <summary>
		/// Three paths depending on the stored value. Below 10, a fixed roster starts on its own.
		/// At 10 or more outside survival, the listed values get a preset roster that also starts
		/// on its own. Every other case opens the option panel, and in survival the last roster is
		/// restored.
		/// </summary>
		void intOption(){
			int state = PlayerPrefs.GetInt("MaxLevel");
			if (state >= 10) {
				if (!Global.isSurvival) {
					// Each case adds mOptions entries by index. For example, 29 adds indices 2,
					// 16, 18, 19 and 20, which are ids 24, 27, 23, 14 and 11.
					if (state == 21 || state == 23 || state == 25 || state == 27 || state == 29 || state == 33 || state == 35 || state == 38 || state == 40 || state == 41) {
						switch (state) {
						case 21:
							mTowerState.Add (mOptions [1]);
							mTowerState.Add (mOptions [2]);
							mTowerState.Add (mOptions [4]);
							mTowerState.Add (mOptions [6]);
							mTowerState.Add (mOptions [7]);
							mTowerState.Add (mOptions [9]);
							mTowerState.Add (mOptions [15]);

							break;
						case 23:
							mTowerState.Add (mOptions [1]);
							mTowerState.Add (mOptions [2]);
							mTowerState.Add (mOptions [6]);
							mTowerState.Add (mOptions [3]);
							mTowerState.Add (mOptions [11]);
							mTowerState.Add (mOptions [15]);
							mTowerState.Add (mOptions [21]);

							break;
						case 25:
							mTowerState.Add (mOptions [1]);
							mTowerState.Add (mOptions [2]);
							mTowerState.Add (mOptions [6]);
							mTowerState.Add (mOptions [5]);
							mTowerState.Add (mOptions [8]);
							mTowerState.Add (mOptions [15]);
							mTowerState.Add (mOptions [16]);
							mTowerState.Add (mOptions [10]);

							break;
						case 27:
							mTowerState.Add (mOptions [20]);
							mTowerState.Add (mOptions [2]);
							mTowerState.Add (mOptions [12]);
							mTowerState.Add (mOptions [14]);
							mTowerState.Add (mOptions [16]);
							mTowerState.Add (mOptions [22]);
							mTowerState.Add (mOptions [13]);
							mTowerState.Add (mOptions [18]);

							break;
						case 29:
							mTowerState.Add (mOptions [2]);
							mTowerState.Add (mOptions [16]);
							mTowerState.Add (mOptions [18]);
							mTowerState.Add (mOptions [19]);
							mTowerState.Add (mOptions [20]);

							break;
						case 33:
							mTowerState.Add (mOptions [2]);
							mTowerState.Add (mOptions [9]);
							mTowerState.Add (mOptions [13]);
							mTowerState.Add (mOptions [15]);
							mTowerState.Add (mOptions [17]);
							mTowerState.Add (mOptions [20]);
							mTowerState.Add (mOptions [25]);
							mTowerState.Add (mOptions [26]);

							break;
						case 35:
							mTowerState.Add (mOptions [2]);
							mTowerState.Add (mOptions [9]);
							mTowerState.Add (mOptions [13]);
							mTowerState.Add (mOptions [6]);
							mTowerState.Add (mOptions [18]);
							mTowerState.Add (mOptions [20]);
							mTowerState.Add (mOptions [25]);
							mTowerState.Add (mOptions [10]);
							break;
						case 38:
							mTowerState.Add (mOptions [1]);
							mTowerState.Add (mOptions [2]);
							mTowerState.Add (mOptions [9]);
							mTowerState.Add (mOptions [13]);
							mTowerState.Add (mOptions [16]);
							mTowerState.Add (mOptions [20]);
							mTowerState.Add (mOptions [23]);

							break;
						case 40:
							mTowerState.Add (mOptions [1]);
							mTowerState.Add (mOptions [2]);
							mTowerState.Add (mOptions [9]);
							mTowerState.Add (mOptions [13]);
							mTowerState.Add (mOptions [16]);
							mTowerState.Add (mOptions [20]);
							mTowerState.Add (mOptions [23]);

							break;
						case 41:
							mTowerState.Add (mOptions [1]);
							mTowerState.Add (mOptions [2]);
							mTowerState.Add (mOptions [9]);
							mTowerState.Add (mOptions [13]);
							mTowerState.Add (mOptions [16]);
							mTowerState.Add (mOptions [20]);
							mTowerState.Add (mOptions [23]);
							mTowerState.Add (mOptions [27]);

							break;
						}

						initTowerButton ();
						// Invoke finds the method by its name string, so renaming clickPlay would
						// silently stop the auto-start.
						Invoke ("clickPlay", 3f);
						return;
					}
				}

				// Time.timeScale is static and survives scene loads, so it is reset before the
				// panel is used.
				Time.timeScale = 1f;
				pnOption.SetActive (true);
				// maxOption is how many leading option children stay visible: state+1 by default,
				// so 15 shows 16. From 22 the count grows more slowly, so 30 and 31 both give 26,
				// and the cap below limits values such as 39 to 30.
				int maxOption = state + 1;
				switch (state) {
				case 22:
					maxOption = 22;
					break;
				case 24:
					maxOption = 23;
					break;
				case 26:
					maxOption = 24;
					break;
				case 28:
					maxOption = 25;
					break;
				case 30:
				case 31:
					maxOption = 26;
					break;
				case 32:
				case 33:
					maxOption = 27;
					break;
				case 34:
				case 35:
					maxOption = 28;
					break;
				case 36:
				case 37:
					maxOption = 29;
					break;
				case 38:
					maxOption = 30;
					break;
				default:
					maxOption = state + 1;
					break;
				}

				// The last pnOption child is left out of both loops; every other child i gets the
				// icon and price of mOptions[i].
				for (int i = 0; i < pnOption.transform.childCount - 1; i++) {
					GameObject go = pnOption.transform.GetChild (i).gameObject;
					go.transform.GetChild (0).GetComponent<Image> ().sprite=spriteTower(mOptions[i]);
					go.transform.GetChild (1).GetComponent<Text> ().text=string.Empty+Global.towerPrice[mOptions[i]];
				}
				if (maxOption > 30) {
					maxOption = 30;
				}
				for (int i = maxOption;i<pnOption.transform.childCount-1;i++){
					GameObject go=pnOption.transform.GetChild (i).gameObject;
					go.SetActive (false);
				}
				// clickPlay saves the roster as '*'-joined ids, so "1*24*5" restores [1, 24, 5].
				// The matching option children are hidden so an id can't be added twice. An empty
				// string leaves the roster empty and the panel open.
				if (Global.isSurvival) {
					string t = PlayerPrefs.GetString (kw.towerState);
					if (!t.Equals (string.Empty)) {
						string[] ts = t.Split (new char[]{ '*' });
						for (int i = 0; i < ts.Length; i++) {
							int ti = int.Parse (ts [i]);
							mTowerState.Add (ti);
							for (int j = 0; j < mOptions.Length; j++) {
								if (ti == mOptions [j]) {
									pnOption.transform.GetChild (j).gameObject.SetActive (false);
									break;
								}
							}
						}
						initTowerButton ();
					}
				}

			} else {
				// mOptions[0] and [1] are always included, then index i for each i from 2 to 9 not
				// above state. State 4 gives ids 1, 2, 24, 5 and 20.
				mTowerState.Add (mOptions [0]);
				mTowerState.Add (mOptions [1]);
				for (int i = 2; i <= 9; i++) {
					if (state >= i) {
						mTowerState.Add (mOptions [i]);
					}
				}
				initTowerButton ();
				Invoke ("clickPlay", 3f);
			}
		}
		/// <summary>
		/// 0 loads Main, 1 Store and 2 Menu; any other value only plays the click and resets the
		/// time scale.
		/// </summary>
		public void clickChangePage(int state){
			AudioManager.Instance.PlayGClick ();
			Time.timeScale=1f;
			switch (state) {
			case 1:
				SceneManager.LoadScene ("Store");
				break;
			case 2:
				SceneManager.LoadScene ("Menu");
				break;
			case 0:
				SceneManager.LoadScene ("Main");
				break;
			}
		}

		/// <summary>
		/// Same steps as the resume branch of clickPause, but without the game-over check.
		/// </summary>
		public void clickCloseMenu(){
			AudioManager.Instance.PlayGClick ();
			Global.isPause = false;
			btnPause.GetComponent<Image> ().sprite = icPause;
			pnMenu.SetActive (false);
			Ads.hideBanner ();
			Time.timeScale = 1;	
		}
		/// <summary>
		/// Does nothing once Global.isGameOver is set. Pausing slows time to 0.1 instead of
		/// stopping it, and resuming sets it to 1, so a pause drops fast-forward; that is why the
		/// forward icon is reset here. Update also calls this on Escape.
		/// </summary>
		public void clickPause(){
			AudioManager.Instance.PlayGClick ();
			if (!Global.isGameOver) {
				if (Global.isPause) {
					Ads.hideBanner ();
					Global.isPause = false;
					btnPause.GetComponent<Image> ().sprite = icPause;
					pnMenu.SetActive (false);
					Time.timeScale = 1;	
				} else {
					Ads.showBanner ();
					Global.isPause = true;
					btnForWard.GetComponent<Image> ().sprite = forOff;
					btnPause.GetComponent<Image> ().sprite = icPlay;

					pnMenu.SetActive (true);
					Time.timeScale = 0.1f;	
				}	
			}
		}
		/// <summary>
		/// Switches between 1 and 2. Any scale other than exactly 1 goes back to 1. Ignored while
		/// paused or after game over.
		/// </summary>
		public void clickForward(){
			AudioManager.Instance.PlayGClick ();
			if (!Global.isGameOver&&!Global.isPause) {
				if (Time.timeScale == 1f) {
					btnForWard.GetComponent<Image> ().sprite = forOn;
					Time.timeScale = 2;
				} else {
					btnForWard.GetComponent<Image> ().sprite = forOff;
					Time.timeScale = 1f;
				}
			}
		}

		/// <summary>
		/// Slots below mTowerState.Count show their tower's icon and price. Slots from Count up to
		/// 9 turn transparent and hide icon and price, which assumes pnTower has at least 10
		/// children.
		/// </summary>
		void initTowerButton(){
			for (int i = 0; i < mTowerState.Count; i++) {
				GameObject go = pnTower.transform.GetChild (i).gameObject;
				go.transform.GetComponent<Image> ().color = Color.white;
				go.transform.GetChild (1).gameObject.SetActive (true);
				go.transform.GetChild (2).gameObject.SetActive (true);
				go.transform.GetChild (1).GetComponent<Image> ().sprite=spriteTower(mTowerState[i]);
				go.transform.GetChild (2).GetComponent<Text> ().text=string.Empty+Global.towerPrice[mTowerState[i]];
			}
			for (int i = mTowerState.Count; i < 10; i++) {
				GameObject go = pnTower.transform.GetChild (i).gameObject;
				go.transform.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
				go.transform.GetChild (1).gameObject.SetActive (false);
				go.transform.GetChild (2).gameObject.SetActive (false);
			}
		}
		/// <summary>
		/// Tower id to sprite; ids without a case, such as 0 or 31, return tw1.
		/// </summary>
		Sprite spriteTower(int state){
			switch (state) {
			case 1:
				return tw1;
			case 2:
				return tw2;
			case 3:
				return tw3;
			case 4:
				return tw4;
			case 5:
				return tw5;
			case 6:
				return tw6;
			case 7:
				return tw7;
			case 8:
				return tw8;
			case 9:
				return tw9;
			case 10:
				return tw10;
			case 11:
				return tw11;
			case 12:
				return tw12;
			case 13:
				return tw13;
			case 14:
				return tw14;
			case 15:
				return tw15;
			case 16:
				return tw16;
			case 17:
				return tw17;
			case 18:
				return tw18;
			case 19:
				return tw19;
			case 20:
				return tw20;
			case 21:
				return tw21;
			case 22:
				return tw22;
			case 23:
				return tw23;
			case 24:
				return tw24;
			case 25:
				return tw25;
			case 26:
				return tw26;
			case 27:
				return tw27;
			case 28:
				return tw28;
			case 29:
				return tw29;
			case 30:
				return tw30;
			case 32:
				return tw32;
			}
			return tw1;
		}
		/// <summary>
		/// Bottom button to preview sprite. Buttons 2, 3 and 4 show the towers selectBottomMouseUp
		/// builds for them (32, 28, 11), and 6 and 7 share marget. Button 5 and unknown values get
		/// tw1.
		/// </summary>
		Sprite spriteBottom(int state){
			switch (state) {
			case 1:
				return shovel;
			case 2:
				return tw32;
			case 3:
				return tw28;
			case 4:
				return tw11;
			case 6:
				return marget;
			case 7:
				return marget;
			}
			return tw1;
		}

		/// <summary>
		/// state is a 1-based slot. Nothing happens while the slot's cooldown object (child 3) is
		/// active.
		/// </summary>
		public void clickGenerateTower(int state){
			AudioManager.Instance.PlayGClick ();
			if (!pnTower.transform.GetChild (state - 1).GetChild (3).gameObject.activeSelf) {
				// While Global.isGameOver is true, which lasts until clickPlay, a click removes
				// the slot's tower and shows its option again; later slots shift left through
				// initTowerButton.
				if (Global.isGameOver) {
					if (pnOption.activeSelf && mTowerState.Count >= state && mTowerState.Contains (mTowerState [state - 1])) {
						// IndexOf maps the id back to its option child, e.g. id 24 to child 2.
						pnOption.transform.GetChild (System.Array.IndexOf(mOptions,mTowerState[state-1])).gameObject.SetActive (true);
						mTowerState.RemoveAt (state - 1);
						initTowerButton ();
					}
				} else {
					// Clears the previous slot's marker so only one slot shows as targeted.
					if (towerGenerateState != 0) {
						pnTower.transform.GetChild (towerGenerateState - 1).GetChild (0).GetComponent<Image> ().sprite = unTarget;
					}

					// The price is only checked here; this method doesn't subtract it.
					if (Global.totalPrice >= Global.towerPrice [mTowerState [state - 1]]) {
						towerGenerateState = state;
						pnTower.transform.GetChild (towerGenerateState - 1).GetChild (0).GetComponent<Image> ().sprite = target;
						isSelect = true;
					} else {
						AudioManager.Instance.PlayGError ();
					}
				}
			}
		}

		/// <summary>
		/// state is an index into mOptions, not a tower id. The 10 limit matches the number of
		/// pnTower slots. When the panel is hidden the click does nothing, with no sound.
		/// </summary>
		public void clickOption(int state){
			if (mTowerState.Count < 10) {
				if (pnOption.activeSelf) {
					pnOption.transform.GetChild (state).gameObject.SetActive (false);
					mTowerState.Add (mOptions [state]);
					initTowerButton ();
					AudioManager.Instance.PlayGClick ();
				}
			} else {
				AudioManager.Instance.PlayGError ();
			}
		}

		/// <summary>
		/// Ends the setup phase, so the roster must be final. Unused slots are fully hidden, the
		/// pool is prepared for each chosen id, and only then is Init.GoStart called.
		/// </summary>
		public void clickPlay(){
			Time.timeScale=1f;
			AudioManager.Instance.PlayGClick ();
			pnOption.gameObject.SetActive (false);
			pnBottom.SetActive (true);
			Global.isGameOver=false;
			// Starts at 1 and stops before the last two children, so button 0 and those two get no
			// price text. Child i shows skillPrice[i].
			for (int i = 1; i < pnBottom.transform.childCount-2; i++) {
				GameObject go = pnBottom.transform.GetChild (i).gameObject;
				go.transform.GetChild (1).GetComponent<Text> ().text=string.Empty+Global.skillPrice[i];
			}
			for (int i = mTowerState.Count; i < 10; i++) {
				pnTower.transform.GetChild (i).gameObject.SetActive (false);
			}
			for (int i = 0; i < mTowerState.Count; i++) {
				ObjectPoolerManager.Instance.initTower (mTowerState [i]);
			}

			GetComponent<Init>().GoStart();
			// The roster is saved so a later survival round restores it through intOption; [1, 24,
			// 5] is stored as "1*24*5".
			if (Global.isSurvival) {
				pnBottom.transform.GetChild (7).gameObject.SetActive (true);
				pnBottom.transform.GetChild (7).GetComponent<Text> ().text = "SURVIVAL ENDLESS: " + PlayerPrefs.GetInt (kw.endlessLevel);
				string s=string.Empty;
				for (int i = 0; i < mTowerState.Count; i++) {
					s+=mTowerState[i];
					if (i != mTowerState.Count - 1) {
						s+="*";
					}
				}
				PlayerPrefs.SetString (kw.towerState,s);
			}
		}

		/// <summary>
		/// state is a 1-based pnBottom button, and the previous highlight is cleared first. Button
		/// 7 arms only while Global.totalPower is above 0; otherwise it falls through and plays the
		/// error sound. Buttons 2 to 6 need enough coins, and 1 arms for free.
		/// </summary>
		public void clickBottom(int state){
			AudioManager.Instance.PlayGClick ();
			if (bottomState != 0) {
				pnBottom.transform.GetChild (bottomState - 1).GetChild (2).gameObject.SetActive (false);
			}
			if (state == 7 && Global.totalPower > 0) {
				bottomState = state;
				pnBottom.transform.GetChild (bottomState - 1).GetChild (2).gameObject.SetActive (true);
				isBottomSelect =true;
			} else {
				if (state == 2 || state == 3 || state == 4 || state == 5 || state == 6) {
					if (Global.totalCoin >= Global.skillPrice [state - 1]) {
						// Button 5 is a one-time purchase: it is paid for and saved at once, hides
						// itself and never arms a drag. Buttons 2, 3, 4 and 6 are charged only
						// when released on a valid target.
						if (state == 5) {
							if (!Global.isMargetPoo) {
								Global.isMargetPoo = true;
								pnBottom.transform.GetChild (state - 1).gameObject.SetActive (false);
								Global.totalCoin -= Global.skillPrice [state - 1];
								PlayerPrefs.SetInt (kw.coin, Global.totalCoin);
								// Guild.updateState calls in this class are each gated on
								// Global.map == 1 and one Guild.state: 2 after a build, 4 after a
								// super skill, 5 after this purchase and 6 after a sale.
								if (Global.map == 1 && GetComponent<Guild> ().state == 5) {
									GetComponent<Guild> ().updateState ();
								}
							}
						} else {
							bottomState = state;
							pnBottom.transform.GetChild (bottomState - 1).GetChild (2).gameObject.SetActive (true);
							isBottomSelect =true;						
						}
					} else {
						AudioManager.Instance.PlayGError ();
					}
				} else if (state == 1) {
					bottomState = state;
					pnBottom.transform.GetChild (bottomState - 1).GetChild (2).gameObject.SetActive (true);
					isBottomSelect =true;
				} else {
					AudioManager.Instance.PlayGError ();
				}
			}
		}

		/// <summary>
		/// z is set to 0 so the preview sits on the 2D plane. Only id 28 marks the preview as
		/// defense.
		/// </summary>
		void selectTowerMouseDown(){
			Vector3 _pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			_pos.z = 0;
			mGenerateGo.SetActive (true);
			mGenerateGo.transform.position = _pos;
			mGenerateGo.GetComponent<SpriteRenderer> ().sprite = spriteTower (mTowerState [towerGenerateState - 1]);
			if (mTowerState [towerGenerateState - 1] == 28) {
				mGenerateGo.GetComponent<Target> ().isDefense = true;
			} else {
				mGenerateGo.GetComponent<Target> ().isDefense = false;
			}
		}
		/// <summary>
		/// Shared by both drag modes; Update also calls it while a bottom button is armed.
		/// </summary>
		public void selectTowerMouseMove(){
			Vector3 _pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			_pos.z = 0;
			mGenerateGo.transform.position = _pos;
		}

		/// <summary>
		/// OverlapPoint takes a Vector2, so the camera z is dropped without being zeroed. The slot
		/// is disarmed at the end even when the release misses every tile.
		/// </summary>
		public void selectTowerMouseUp(){
			Vector3 _pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			Collider2D col = Physics2D.OverlapPoint (_pos,1<< LayerMask.NameToLayer("Tile"));
			if (col != null) {
				// Clears the tile's tint by setting alpha to 0 before checking whether it can be
				// built on.
				col.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0);
				// A tile holding a tower accepts only id 30. When the tile has isHasDefense, the
				// id-30 tower found there by ValriroUtil.getTowerWithPos is disabled first.
				if (!col.GetComponent<Tile> ().isHasTower || mTowerState [towerGenerateState - 1] == 30) {
					if (mTowerState [towerGenerateState - 1] == 30 && col.GetComponent<Tile>().isHasDefense) {
						GameObject d=ValriroUtil.getTowerWithPos (col.transform.position,30);
						if (d != null) {
							d.GetComponent<Tower> ().disable ();
						}
					}

					InitSprite.initTower (mTowerState [towerGenerateState - 1],col.gameObject);
					pnTower.transform.GetChild (towerGenerateState - 1).GetChild (3).gameObject.SetActive (true);
					// Starts the slot's cooldown from Global.towerWatingBuild for that id; while
					// it is active, clickGenerateTower ignores the slot.
					pnTower.transform.GetChild (towerGenerateState - 1).GetChild (3).GetComponent<TowerWating> ().setState (Global.towerWatingBuild [mTowerState [towerGenerateState - 1]]);
					AudioManager.Instance.PlayGBuildSuccess ();
					if (Global.map == 1 && GetComponent<Guild> ().state == 2) {
						GetComponent<Guild> ().updateState ();
					}
				}
			}
			pnTower.transform.GetChild (towerGenerateState - 1).GetChild (0).GetComponent<Image> ().sprite = unTarget;
			towerGenerateState = 0;
		}

		/// <summary>
		/// Bottom-mode previews are never marked as defense.
		/// </summary>
		void selectBottomMouseDown(){
			Vector3 _pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			_pos.z = 0;
			mGenerateGo.SetActive (true);
			mGenerateGo.transform.position = _pos;
			mGenerateGo.GetComponent<SpriteRenderer> ().sprite = spriteBottom(bottomState);
			mGenerateGo.GetComponent<Target> ().isDefense = false;
		}

		/// <summary>
		/// On a tile with a tower: button 1 sells it and buttons 6 and 7 fire its super skill. On
		/// an empty tile: buttons 2, 3 and 4 build towers 32, 28 and 11. Whatever happens, the
		/// highlight and bottomState are cleared at the end.
		/// </summary>
		public void selectBottomMouseUp()
		{
			Vector3 _pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Collider2D col = Physics2D.OverlapPoint(_pos,1 << LayerMask.NameToLayer("Tile"));

			if(col != null )
			{
				col.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
				if(col.GetComponent<Tile>().isHasTower)
				{
					if(bottomState == 1)
					{
						// The Tower layer is queried again because the Tile collider doesn't carry
						// the Tower component.
						col = Physics2D.OverlapPoint (_pos,1<< LayerMask.NameToLayer("Tower"));

						// Towers in state 36 or 37 can't be sold.
						if(col != null && col.GetComponent<Tower>().mTower.state!=36&&col.GetComponent<Tower>().mTower.state!=37)
						{
							AudioManager.Instance.PlayGBuildSuccess ();
							col.GetComponent<Tower>().disable();
							// Multiplying before dividing keeps the two-thirds refund; with
							// integer prices, 100 refunds 66.
							Global.totalPrice += Global.towerPrice[col.GetComponent<Tower>().mTower.state] * 2 / 3;
							if (Global.map == 1 && GetComponent<Guild> ().state == 6) {
								GetComponent<Guild> ().updateState ();
							}
						}
					}
					else if(bottomState == 6||bottomState == 7)
					{
						col = Physics2D.OverlapPoint (_pos,1<< LayerMask.NameToLayer("Tower"));
						if(col != null && col.GetComponent<Tower>().mIsSuperSkillAttack)
						{
							// Button 6 costs skill coins and is saved right away; button 7 uses
							// one unit of Global.totalPower, which clickBottom required to be
							// above 0.
							if (bottomState == 6) {
								Global.totalCoin -= Global.skillPrice [bottomState - 1];
								PlayerPrefs.SetInt (kw.coin, Global.totalCoin);
							} else {
								Global.totalPower--;
							}
							col.GetComponent<Tower>().superSkillAttack();
							if (Global.map == 1 && GetComponent<Guild> ().state == 4) {
								GetComponent<Guild> ().updateState ();
							}
						}else{
							AudioManager.Instance.PlayGError ();
						}
					}
				}
				else
				{
					if(bottomState == 2)
					{
						// The coin check was made when the button was armed. Each build also adds
						// that tower's price to Global.totalPrice.
						Global.totalCoin -= Global.skillPrice [bottomState - 1];
						InitSprite.initTower(32, col.gameObject);
						Global.totalPrice += Global.towerPrice [32];
						PlayerPrefs.SetInt (kw.coin, Global.totalCoin);
					}
					else if(bottomState == 3)
					{
						Global.totalCoin -= Global.skillPrice [bottomState - 1];
						InitSprite.initTower(28, col.gameObject);
						Global.totalPrice += Global.towerPrice [28];
						PlayerPrefs.SetInt (kw.coin, Global.totalCoin);
					}
					else if(bottomState == 4)
					{
						Global.totalCoin -= Global.skillPrice [bottomState - 1];
						InitSprite.initTower(11, col.gameObject);
						Global.totalPrice += Global.towerPrice [11];
						PlayerPrefs.SetInt (kw.coin, Global.totalCoin);
					}
				}
			}

			pnBottom.transform.GetChild (bottomState - 1).GetChild (2).gameObject.SetActive (false);
			bottomState = 0;
		}

		/// <summary>
		/// Tower mode takes precedence when both states are set, and Escape toggles pause in either
		/// mode.
		/// </summary>
		void Update () {
			if (towerGenerateState != 0) {
				if (Input.GetMouseButtonDown (0)&&!isSelect) {
					selectTowerMouseDown ();
				} else if (Input.GetMouseButton (0)&&!isSelect) {
					selectTowerMouseMove ();
				} else if (Input.GetMouseButtonUp (0)) {
					if (!isSelect) {
						selectTowerMouseUp ();
					}
					mGenerateGo.SetActive (false);
					isSelect=false;
				}
			} else if(bottomState != 0){
				if (Input.GetMouseButtonDown (0)&&!isBottomSelect) {
					selectBottomMouseDown ();
				} else if (Input.GetMouseButton (0)&&!isBottomSelect) {
					selectTowerMouseMove ();
				} else if (Input.GetMouseButtonUp (0)) {
					if (!isBottomSelect) {
						selectBottomMouseUp ();
					}
					mGenerateGo.SetActive (false);
					isBottomSelect=false;
				}
			}

			if (Input.GetKeyDown (KeyCode.Escape)) {
				clickPause ();
			}
		}

		/// <summary>
		/// Flips the stored flag between 0 and 1; any other stored value only plays the click.
		/// </summary>
		public void clickSound(){
			AudioManager.Instance.PlayGClick ();
			if(PlayerPrefs.GetInt("MusicSound")==0){
				PlayerPrefs.SetInt("MusicSound",1);
				btnSound.transform.GetChild(0).GetComponent<Image>().color=Color.black;
			}else if(PlayerPrefs.GetInt("MusicSound")==1){
				PlayerPrefs.SetInt("MusicSound",0);
				btnSound.transform.GetChild(0).GetComponent<Image>().color=Color.white;
			}
		}

		/// <summary>
		/// Like clickSound, but also stops or restarts the AudioSource on the object named
		/// "BGSound", which must exist in the scene.
		/// </summary>
		public void clickMusic(){
			AudioManager.Instance.PlayGClick ();
			if(PlayerPrefs.GetInt("MusicMusic")==0){
				PlayerPrefs.SetInt("MusicMusic",1);
				btnMusic.transform.GetChild(0).GetComponent<Image>().color=Color.black;
				GameObject.Find("BGSound").GetComponent<AudioSource>().Stop();
			}else if(PlayerPrefs.GetInt("MusicMusic")==1){
				PlayerPrefs.SetInt("MusicMusic",0);
				btnMusic.transform.GetChild(0).GetComponent<Image>().color=Color.white;
				GameObject.Find("BGSound").GetComponent<AudioSource>().Play();
			}
		}
	}
}
