/*
 * Runs a detached body part or prop through a short cycle: it falls under gravity, freezes,
 * lingers, fades out and deactivates. setSprite maps a numeric code to a sprite, a fall duration,
 * an optional leftward push and a linger time, then schedules stopGravi by name. stopGravi stops
 * the motion and starts the disable coroutine, which waits `time` seconds before fading alpha to
 * zero. OnEnable must run before setSprite, because it resets `time` to 1, and setSprite may raise
 * it to 3.
 */
using UnityEngine;
using System.Collections;

namespace Game.SpriteGame
{
	public class RemoveSlot : MonoBehaviour
	{
		/// <summary>
		/// These sprites are assigned in the Inspector; codes are grouped by prefix, so 11–18 pick
		/// the E5 set, 61–64 the E6 set and so on up to 131–132 for E13.
		/// </summary>
		public Sprite sHandLeft;
		public Sprite sHandRight;
		public Sprite sArmRight;
		public Sprite sHead1;
		public Sprite sE2Hat;
		public Sprite sPan;
		public Sprite sE3Hat;
		public Sprite sE4Trash;

		public Sprite sE5HandLeft;
		public Sprite sE5HandRight;
		public Sprite sE5ArmLeft;
		public Sprite sE5Head1;
		public Sprite sE5Head2;
		public Sprite sE5Hat;
		public Sprite sE5Hat2;
		public Sprite sE5Hat3;

		public Sprite sE6HandLeft;
		public Sprite sE6HandRight;
		public Sprite sE6ArmLeft;
		public Sprite sE6Head;

		public Sprite sE7HandLeft;
		public Sprite sE7HandRight;
		public Sprite sE7ArmLeft;
		public Sprite sE7Head;

		public Sprite sE8HandLeft;
		public Sprite sE8HandRight;
		public Sprite sE8ArmLeft;
		public Sprite sE8Head;

		public Sprite sE9HandLeft;
		public Sprite sE9ShoulderLeft;
		public Sprite sE9ArmLeft;
		public Sprite sE9Head;

		public Sprite sE10HandLeft;
		public Sprite sE10HandRight;
		public Sprite sE10ArmLeft;
		public Sprite sE10Head;

		public Sprite sE11HandLeft;
		public Sprite sE11HandRight;
		public Sprite sE11ArmLeft;
		public Sprite sE11Head;

		public Sprite sE12HandLeft;
		public Sprite sE12ArmLeft;
		public Sprite sE12Head;

		public Sprite sE13HandLeft;
		public Sprite sE13ArmLeft;
		
		/// <summary>
		/// Seconds the piece lingers after freezing before it fades: 1 by default and 3 for most
		/// head codes. Only OnEnable lowers it again.
		/// </summary>
		float time;
		
		void OnEnable ()
		{
			// stopGravi set gravity to 0 and the fade left alpha at 0, so both are restored on
			// every activation.
			time = 1;
			GetComponent<Rigidbody2D> ().gravityScale = 1;
			GetComponent<SpriteRenderer> ().color = Color.white;
		}
		
		public void setSprite (int spriteState)
		{
			// Seconds of falling before the freeze: 0.4 by default, 0.6 for hats, 0.3 for the pan
			// and the trash, and 0.5 to 0.7 for the E10 set.
			float timeGravity = 0.4f;
			Sprite fSprite = null;
			// A code with no case, such as 9 or 19, leaves fSprite null, so nothing is drawn, but
			// the fall, freeze and fade cycle still runs.
			switch (spriteState) {
			case 1:
				fSprite = sHandRight;
				break;
			case 2:
				fSprite = sArmRight;
				break;
			case 3:
				fSprite = sHandLeft;
				break;
			case 4:
				fSprite = sHead1;
				time = 3;
				// Head codes push left with force 100 and linger 3 s. Code 104 also pushes but
				// keeps the 1 s linger and falls for 0.7 s instead.
				GetComponent<Rigidbody2D> ().AddForce (Vector3.left * 100);
				break;
			case 5:
				fSprite = sE2Hat;
				GetComponent<Rigidbody2D> ().AddForce (Vector3.left * 50);
				timeGravity = 0.6f;
				break;
			case 6:
				fSprite = sPan;
				timeGravity = 0.3f;
				break;
			case 7:
				fSprite = sE3Hat;
				GetComponent<Rigidbody2D> ().AddForce (Vector3.left * 50);
				timeGravity = 0.6f;
				break;
			case 8:
				fSprite = sE4Trash;
				timeGravity = 0.3f;
				break;
			case 11:
				fSprite = sE5HandLeft;
				break;
			case 12:
				fSprite = sE5ArmLeft;
				break;
			case 13:
				fSprite = sE5HandRight;
				break;
			case 14:
				fSprite = sE5Head1;
				time = 3;
				GetComponent<Rigidbody2D> ().AddForce (Vector3.left * 100);
				break;
			case 15:
				fSprite = sE5Head2;
				time = 3;
				GetComponent<Rigidbody2D> ().AddForce (Vector3.left * 100);
				break;
			case 16:
				fSprite = sE5Hat;
				GetComponent<Rigidbody2D> ().AddForce (Vector3.left * 50);
				timeGravity = 0.6f;
				break;
			case 17:
				fSprite = sE5Hat2;
				GetComponent<Rigidbody2D> ().AddForce (Vector3.left * 50);
				timeGravity = 0.6f;
				break;
			case 18:
				fSprite = sE5Hat3;
				GetComponent<Rigidbody2D> ().AddForce (Vector3.left * 50);
				timeGravity = 0.6f;
				break;
				
			case 61:
				fSprite = sE6HandLeft;
				break;
			case 62:
				fSprite = sE6ArmLeft;
				break;
			case 63:
				fSprite = sE6HandRight;
				break;
			case 64:
				fSprite = sE6Head;
				time = 3;
				GetComponent<Rigidbody2D> ().AddForce (Vector3.left * 100);
				break;
				
			case 71:
				fSprite = sE7HandLeft;
				break;
			case 72:
				fSprite = sE7ArmLeft;
				break;
			case 73:
				fSprite = sE7HandRight;
				break;
			case 74:
				fSprite = sE7Head;
				time = 3;
				GetComponent<Rigidbody2D> ().AddForce (Vector3.left * 100);
				break;
				
			case 81:
				fSprite = sE8HandLeft;
				break;
			case 82:
				fSprite = sE8ArmLeft;
				break;
			case 83:
				fSprite = sE8HandRight;
				break;
			case 84:
				fSprite = sE8Head;
				time = 3;
				GetComponent<Rigidbody2D> ().AddForce (Vector3.left * 100);
				break;
				
			case 91:
				fSprite = sE9HandLeft;
				break;
			case 92:
				fSprite = sE9ArmLeft;
				break;
			case 93:
				fSprite = sE9ShoulderLeft;
				break;
			case 94:
				fSprite = sE9Head;
				time = 3;
				GetComponent<Rigidbody2D> ().AddForce (Vector3.left * 100);
				break;

			case 101:
				fSprite = sE10HandLeft;
				timeGravity = 0.5f;
				break;
			case 102:
				fSprite = sE10ArmLeft;
				timeGravity = 0.5f;
				break;
			case 103:
				fSprite = sE10HandRight;
				timeGravity = 0.5f;
				break;
			case 104:
				fSprite = sE10Head;
				timeGravity = 0.7f;
				GetComponent<Rigidbody2D> ().AddForce (Vector3.left * 100);
				break;

			case 111:
				fSprite = sE11HandLeft;
				break;
			case 112:
				fSprite = sE11ArmLeft;
				break;
			case 113:
				fSprite = sE11HandRight;
				break;
			case 114:
				fSprite = sE11Head;
				time = 3;
				GetComponent<Rigidbody2D> ().AddForce (Vector3.left * 100);
				break;

			case 121:
				fSprite = sE12HandLeft;
				break;
			case 122:
				fSprite = sE12ArmLeft;
				break;
			case 123:
				fSprite = sE12Head;
				time = 3;
				GetComponent<Rigidbody2D> ().AddForce (Vector3.left * 100);
				break;

			case 131:
				fSprite = sE13HandLeft;
				break;
			case 132:
				fSprite = sE13ArmLeft;
				break;
			}
			GetComponent<SpriteRenderer> ().sprite = fSprite;
			// Invoke by string fires stopGravi once, after timeGravity seconds, e.g. 0.6 s for a
			// hat.
			Invoke ("stopGravi", timeGravity);
		}


		void stopGravi(){
			// Zeroing both the velocity and the gravity freezes the piece where it fell, so it
			// stays still while it fades.
			GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			GetComponent<Rigidbody2D> ().gravityScale = 0;
			StartCoroutine (disable ());
		}
		
		IEnumerator disable ()
		{
			// After the wait, alpha drops by 0.01 each frame, so the fade takes about 100 frames
			// and its length in seconds depends on frame rate.
			yield return new WaitForSeconds (time);
			float color = 1;
			while(color > 0){
				color -= 0.01f;
				Color fCo = GetComponent<SpriteRenderer> ().color;
				fCo.a = color;
				GetComponent<SpriteRenderer> ().color = fCo;
				yield return 0;
			}
			// Leaving the object inactive lets the next OnEnable restore gravity and color.
			gameObject.SetActive (false);
		}
		
		void Update ()
		{
		

		}
	}
}
