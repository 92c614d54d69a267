/*
 * Plays a one-shot Spine explosion effect. setState picks the animation clip for a numeric state
 * and sets the draw order from step. When the clip fires its "finish" event, HandleEvent hides the
 * object.
 */
using UnityEngine;
using Game.Init;

namespace Game.SpriteGame
{
	public class Explosion : MonoBehaviour
	{
		/// <summary>
		/// Start runs only on the first activation, so re-enabling this object after
		/// disableExplosion keeps this single handler and adds no duplicates.
		/// </summary>
		void Start ()
		{
			SkeletonAnimation skeletonAnim = gameObject.GetComponent<SkeletonAnimation> ();
			skeletonAnim.state.Event += HandleEvent;
		}

		void HandleEvent (Spine.AnimationState state, int trackIndex, Spine.Event e)
		{
			// Only the "finish" event acts; any other Spine event name is ignored.
			switch (e.Data.Name) {
			case "finish":
				disableExplosion ();
				break;
			}
		}

		/// <summary>
		/// Several states share a clip: 20 and 32 both play "9_20_22_24_28_29_32". States 33, 34
		/// and 35 reuse the clips of 14, 5 and 6, and any unlisted state, such as 3 or 4, falls
		/// back to "1".
		/// </summary>
		public void setState (int towerState, int state, int step)
		{
			// The sorting order rises with step, so step 2 draws at order 5 and above step 1 at
			// order 4.
			GetComponent<SkeletonAnimation> ().gameObject.GetComponent<Renderer> ().sortingOrder = step + 3;
			switch (state) {
			case 1:
				GetComponent<SkeletonAnimation> ().AnimationName =  "1";
				break;
			case 2:
			case 11:
				GetComponent<SkeletonAnimation> ().AnimationName =  "2_11";
				break;
			case 5:
			case 15:
			case 27:
				GetComponent<SkeletonAnimation> ().AnimationName =  "5_15_27";
				break;
			case 6:
			case 13:
			case 26:
				GetComponent<SkeletonAnimation> ().AnimationName =  "6_13_26";
				break;
			case 7:
				GetComponent<SkeletonAnimation> ().AnimationName =  "7";
				break;
			case 8:
				GetComponent<SkeletonAnimation> ().AnimationName =  "8";
				break;
			case 9:
			case 20:
			case 22:
			case 24:
			case 28:
			case 29:
			case 32:
				GetComponent<SkeletonAnimation> ().AnimationName =  "9_20_22_24_28_29_32";
				break;
			case 10:
				GetComponent<SkeletonAnimation> ().AnimationName =  "10";
				break;
			case 12:
			case 21:
				GetComponent<SkeletonAnimation> ().AnimationName = "12_21";
				break;
			case 14:
				GetComponent<SkeletonAnimation> ().AnimationName =  "14";
				break;
			case 16:
			case 18:
				GetComponent<SkeletonAnimation> ().AnimationName =  "16_18";
				break;
			case 17:
				GetComponent<SkeletonAnimation> ().AnimationName =  "17";
				break;
			case 19:
				GetComponent<SkeletonAnimation> ().AnimationName =  "19";
				break;
			case 25:
				GetComponent<SkeletonAnimation> ().AnimationName =  "25";
				break;
			case 33:
				GetComponent<SkeletonAnimation> ().AnimationName =  "14";
				break;
			case 34:
				GetComponent<SkeletonAnimation> ().AnimationName =  "5_15_27";
				break;
			case 35:
				GetComponent<SkeletonAnimation> ().AnimationName =  "6_13_26";
				break;
			case 36:
				GetComponent<SkeletonAnimation> ().AnimationName =  "PowerUp";
				break;
			default:
				GetComponent<SkeletonAnimation> ().AnimationName =  "1";
				break;
			}
		}

		void changeColor(){
		}

		public void disableExplosion(){
			// Deactivation is the only teardown; the object stays in the scene, inactive, for
			// later reuse.
			gameObject.SetActive (false);
		}
	}
}
