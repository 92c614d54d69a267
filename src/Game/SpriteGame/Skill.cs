/*
 * Drives a tower's skill projectile: setState picks a Spine animation, decides whether a hit ends
 * the skill, and calls shoot. shoot launches the projectile by force or a DOTween jump or move
 * according to mModel.state and schedules disable by Invoke. Update moves the collider for state 9
 * and turns state 16 back at the left edge. disable can spawn follow-up skills through InitSkill
 * and writes level and positions back into the shared TowerModel before deactivating.
 * OnTriggerEnter2D applies damage to enemies, or to towers when the state is 100.
 */
using UnityEngine;
using DG.Tweening;
using Game.Controller;
using Game.Init;
using Game.Model;

namespace Game.SpriteGame
{
	public class Skill : MonoBehaviour
	{
		/// <summary>
		/// Held by reference: shoot and disable write level, posX and target positions into this
		/// model, so the caller's object sees those changes.
		/// </summary>
		public TowerModel mModel;

		/// <summary>
		/// Base scale of child 0, kept so the doubling for the "Super" animation can be undone in
		/// disable.
		/// </summary>
		Vector3 mShadowScale;
		/// <summary>
		/// True when the first enemy hit calls disable; false for states that pass through enemies.
		/// </summary>
		bool mIsDisable;

		/// <summary>
		/// Lane filter for hits: 0 hits enemies in any step.
		/// </summary>
		int mStep;

		/// <summary>
		/// For state 9, the slot whose bone position the collider follows in Update.
		/// </summary>
		Spine.Slot slotRock;

		bool mIsSuper;

		void Start ()
		{
			SkeletonAnimation skeletonAnim = gameObject.GetComponent<SkeletonAnimation> ();
			skeletonAnim.state.Event += HandleEvent;
		}
		
		void HandleEvent (Spine.AnimationState state, int trackIndex, Spine.Event e)
		{
			switch (e.Data.Name) {
			case "finish":
				disable ();
				break;
			}
		}

		void OnEnable(){
			if (transform.childCount > 0) {
				// disable restores this scale before deactivating, so the value captured on each
				// activation stays the base scale.
				mShadowScale = transform.GetChild (0).localScale;
			}
		}

		public void setEnemyState(TowerModel model, Vector2 pos, Vector2 pos2){
			// Clears a disable still pending from an earlier use, so it cannot cut this new flight
			// short.
			CancelInvoke ();
			transform.position = pos2;
			mModel = model;
			GetComponent<SkeletonAnimation> ().AnimationName = "Idie";
			// Starts at pos2 and makes one jump, 3 units high, to pos over 3 s; the disable timer
			// matches the tween's end.
			GetComponent<Rigidbody2D>().DOJump (pos, 3, 1, 3);
			Invoke ("disable", 3);
		}

		/// <summary>
		/// The animation must be set before the mIsDisable test, because state 10 reads
		/// AnimationName back. mModel and mIsSuper must also be set before shoot reads them.
		/// </summary>
		public void setState (int step, TowerModel model, bool isSuperSkill)
		{
			mIsSuper = isSuperSkill;
			mStep = step;
			mModel = model;
			if (isSuperSkill) {
				// For these states the super skill keeps "Idie" with no shadow change; every other
				// state plays "Super" with a doubled shadow.
				if (model.state == 7 || model.state == 14 || model.state == 15 || model.state == 16 || model.state == 18 || model.state == 2 || model.state == 11 || model.state == 26) {
					GetComponent<SkeletonAnimation> ().AnimationName = "Idie";
				} else {
					if (transform.childCount > 0) {
						transform.GetChild (0).localScale = mShadowScale * 2;
					}
					GetComponent<SkeletonAnimation> ().AnimationName = "Super";
				}
			} else {
				if (mModel.state == 10) {
					// Levels 100 and 101 are the values disable sets before spawning the two state
					// 10 follow-ups.
					if (mModel.level == 100 || mModel.level == 101) {
						GetComponent<SkeletonAnimation> ().AnimationName = "Idie2";
					}else{
						GetComponent<SkeletonAnimation> ().AnimationName = "Idie";
					}
				} else {
					GetComponent<SkeletonAnimation> ().AnimationName = "Idie";
				}
			}

			// Example: a normal state 10 skill at level 0 plays "Idie", so mIsDisable is true and
			// it ends on its first hit; at level 100 it plays "Idie2" and passes through.
			if (mModel.state == 31 || mModel.state == 17 || mModel.state == 29 || mModel.state == 26 ||
			    mModel.state == 8 || mModel.state == 9 ||
			    mModel.state == 13 || mModel.state == 12 || mModel.state == 22 || mModel.state == 16 || 
			    mModel.state == 14 || mModel.state == 15 || mModel.state == 26 ||
			    mModel.state == 28 || mModel.state == 24 || mModel.state == 25 || mModel.state == 27 || mModel.state == 32 || 
			    (mModel.state == 5 && isSuperSkill) ||
			    (mModel.state == 19 && isSuperSkill) ||
			    (mModel.state == 10 && (GetComponent<SkeletonAnimation> ().AnimationName.Equals ("Idie2")  || isSuperSkill))) {
				mIsDisable = false;
			} else {
				mIsDisable = true;
			}

			shoot (step, model);

			if (mModel.state == 9) {
				if (isSuperSkill) {
					slotRock = GetComponent<SkeletonAnimation> ().skeleton.FindSlot ("body");
				} else {
					slotRock = GetComponent<SkeletonAnimation> ().skeleton.FindSlot ("core");
				}
			}
		}
		
		void shoot (int step, TowerModel model)
		{
			// Jump and move targets are offsets from the current position; every branch schedules
			// disable, with timers from 0.5 s to 30 s.
			Vector2 fTarget = transform.position;
			switch (mModel.state) {
			case 10:
				if(!mIsSuper){
					// A normal state 10 shot moves up at level 100, down at 101, and left
					// otherwise. A super shot gets no force.
					if(model.level == 100){
						GetComponent<Rigidbody2D> ().AddForce (Vector3.up * Global.skillSpeed);
					}else if(model.level == 101){
						GetComponent<Rigidbody2D> ().AddForce (Vector3.down * Global.skillSpeed);
					}else{
						GetComponent<Rigidbody2D> ().AddForce (Vector3.left * Global.skillSpeed);
					}
				}
				Invoke ("disable", 10);
				break;
			case 28:
			case 22:
			case 9:
				Invoke ("disable", 10);
				break;
			case 17:
			case 26:
			case 29:
			case 32:
				Invoke("disable", 10);
				break;
			case 27:
			case 25:
			case 24:
				Invoke("disable", 0.5f);
				break;
			case 21:
			case 20:
				GetComponent<Rigidbody2D> ().AddForce (Vector3.left * Global.skillSpeed);
				Invoke ("disable", 0.75f);
				break;
			case 12:
				Invoke ("disable", 1);
				break;
			case 7:
				if (mIsSuper) {
					GetComponent<Rigidbody2D> ().AddForce (Vector3.left * Global.skillSpeed * 2);
				} else {
					GetComponent<Rigidbody2D> ().AddForce (Vector3.left * Global.skillSpeed);
				}
				Invoke ("disable", 10);
				break;
			case 8:
				if (mIsSuper) {
					GetComponent<Rigidbody2D> ().AddForce (Vector3.left * Global.skillSpeed * 2);
					// level works as a 0/1 toggle: level 0 jumps with height 5 and becomes 1, then
					// the next shot jumps with height −5 and wraps back to 0.
					if (model.level == 0) {
						GetComponent<Rigidbody2D>().DOJump (fTarget, 5, 5, 6);
					} else {
						GetComponent<Rigidbody2D>().DOJump (fTarget, -5, 5, 6);
					}
					model.level ++;
					if(model.level == 2){
						model.level = 0;
					}
				} else {
					// The normal shot aims 20 units left and hops 10 times over 8 s.
					fTarget.x -= 20;
					GetComponent<Rigidbody2D>().DOJump (fTarget, 2, 10, 8);
				}
				// Child 0 must carry UpdateShadow, or this line throws.
				transform.GetChild(0).GetComponent<UpdateShadow>().setPos(true);
				Invoke ("disable", 10);
				break;
			case 2:
				Invoke ("disable", 30);
				// At level 100 the shot hops to targetPosX with a y between −1 and 1. Otherwise it
				// hops 1.5–2.5 units left; disable resets level to 0 for state 2.
				if (model.level == 100) {
					fTarget.x = model.targetPosX;
					fTarget.y = 0;
					fTarget.y += Random.Range (-1f, 1f);
					GetComponent<Rigidbody2D>().DOJump (fTarget, 0.5f, 1, 0.5f);
				} else {
					fTarget.x -= Random.Range (1.5f, 2.5f);
					fTarget.y += Random.Range (-.5f, .5f);
					GetComponent<Rigidbody2D>().DOJump (fTarget, 2, 1, 1);
				}
				break;
			case 11:
				Invoke ("disable", 30);
				fTarget.x -= Random.Range (1.5f, 2.5f);
				fTarget.y += Random.Range (-.5f, .5f);
				GetComponent<Rigidbody2D>().DOJump (fTarget, 2, 1, 1);
				break;
			case 13:
				if (!mIsSuper) {
					// The normal shot rises to y = 7 in 1 s. The super shot moves to the stored
					// target and drops its shadow to the target's height.
					fTarget.y = 7;
					GetComponent<Rigidbody2D>().DOMove (fTarget, 1);
				} else {
					fTarget.x = model.targetPosX;
					fTarget.y = model.targetPosY;
					GetComponent<Rigidbody2D>().DOMove (fTarget, 1);
					transform.GetChild (0).position = new Vector2 (transform.position.x, fTarget.y);
				}
				Invoke ("disable", 1);
				transform.GetChild(0).GetComponent<UpdateShadow>().setPos(true);
				break;
			case 19:
				// level selects one of eight directions; diagonals use 0.75 per axis, so their
				// force is about 1.06 times skillSpeed. Levels outside 0–7 get no force but still
				// time out after 10 s.
				if (mModel.level == 0) {
					GetComponent<Rigidbody2D> ().AddForce (Vector3.left * Global.skillSpeed);
				} else if (mModel.level == 1) {
					GetComponent<Rigidbody2D> ().AddForce (Vector3.right * Global.skillSpeed);
				} else if (mModel.level == 2) {
					GetComponent<Rigidbody2D> ().AddForce (Vector3.up * Global.skillSpeed);
				} else if (mModel.level == 3) {
					GetComponent<Rigidbody2D> ().AddForce (Vector3.down * Global.skillSpeed);
				} else if (mModel.level == 4) {
					GetComponent<Rigidbody2D> ().AddForce (new Vector2 (-0.75f, -0.75f) * Global.skillSpeed);
				} else if (mModel.level == 5) {
					GetComponent<Rigidbody2D> ().AddForce (new Vector2 (-0.75f, 0.75f) * Global.skillSpeed);
				} else if (mModel.level == 6) {
					GetComponent<Rigidbody2D> ().AddForce (new Vector2 (0.75f, -0.75f) * Global.skillSpeed);
				} else if (mModel.level == 7) {
					GetComponent<Rigidbody2D> ().AddForce (new Vector2 (0.75f, 0.75f) * Global.skillSpeed);
				}
				Invoke ("disable", 10);
				break;
			case 14:
				fTarget.x = mModel.targetPosX;
				fTarget.y = mModel.targetPosY;
				if (mIsSuper) {
					GetComponent<Rigidbody2D>().DOJump (fTarget, 3, 1, 2);
				} else {
					GetComponent<Rigidbody2D>().DOJump (fTarget, 3, 1, 2);
				}
				Invoke ("disable", 2);
				transform.GetChild(0).GetComponent<UpdateShadow>().setPos(true);
				break;
			case 15:
				fTarget.x = mModel.targetPosX;
				fTarget.y = mModel.targetPosY;
				if (mIsSuper) {
					GetComponent<Rigidbody2D>().DOJump (fTarget, 3, 1, 2);
				} else {
					GetComponent<Rigidbody2D>().DOJump (fTarget, 3, 1, 2);
				}
				Invoke ("disable", 2);
				transform.GetChild(0).GetComponent<UpdateShadow>().setPos(true);
				break;
			case 16:
				if (mIsSuper) {
					GetComponent<Rigidbody2D> ().AddForce (Vector3.left * Global.skillSpeed * 3);
				} else {
					GetComponent<Rigidbody2D> ().AddForce (Vector3.left * Global.skillSpeed);
				}
				Invoke ("disable", 10);
				break;
			default:
				Invoke ("disable", 10);
				GetComponent<Rigidbody2D> ().AddForce (Vector3.left * Global.skillSpeed);
				break;
			}
		}

		public void setSkill13(GameObject skill){
		}

		void Update ()
		{
			// TransformPoint turns the bone's skeleton-space position into world space;
			// subtracting the object's position gives the collider offset.
			if (mModel.state == 9) {
				Vector3 fPos = transform.TransformPoint (new Vector3 (slotRock.bone.worldX, slotRock.bone.worldY, 0));
				fPos.y -= transform.position.y;
				fPos.x -= transform.position.x;
				GetComponent<BoxCollider2D>().offset = fPos; 
			} else if (mModel.state == 16) {
				// While x stays below −5, velocity is zeroed and a rightward force is applied
				// every frame. Once the skill returns past posX + 0.25, it disables.
				if (transform.position.x < -5) {
					GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
					GetComponent<Rigidbody2D> ().AddForce (Vector3.right * Global.skillSpeed);
				} else if (transform.position.x > mModel.posX + 0.25f) {
					disable ();
				}
			}
		}
		public void disable ()
		{
			// Cancels every pending Invoke first, so a timer cannot call disable again after an
			// event, a hit or Update has already called it.
			CancelInvoke ();
			if (transform.childCount > 0) {
				transform.GetChild (0).localScale = mShadowScale;
			}
			if (mModel.state == 2) {
				mModel.level = 0;
			} else if (mModel.state == 10 && GetComponent<SkeletonAnimation>().AnimationName.Equals("Idie")) {
				// Spawns two follow-ups one unit left of here, with level 100 and then 101. It
				// then restores level 0 and the saved posX, because the model is shared.
				float fPosX = mModel.posX;
				mModel.level = 100;
				mModel.posX = transform.position.x - 1;
				InitSkill.initSkill (mModel, false);
				mModel.level = 101;
				InitSkill.initSkill (mModel, false);
				mModel.level = 0;
				mModel.posX = fPosX;
			}else if(mModel.state == 13){
				if (GetComponent<SkeletonAnimation>().AnimationName.Equals("Idie")) {
					// A (0,0) target counts as unset. ValriroUtil.getEnemyPos is queried with
					// level, which cycles through 0–9, and a super follow-up is spawned only if it
					// returns an object. The target is cleared afterwards.
					if (mModel.targetPosX == 0 && mModel.targetPosY == 0) {
						GameObject fObj = ValriroUtil.getEnemyPos (mModel.level);
						if (fObj != null) {
							mModel.targetPosX = fObj.transform.position.x;
							mModel.targetPosY = fObj.transform.position.y;
							InitSkill.initSkill (mModel, true);
						}
						mModel.level ++;
						if (mModel.level == 10) {
							mModel.level = 0;
						}
					} else {
						InitSkill.initSkill (mModel, true);
					}
					mModel.targetPosX = 0;
					mModel.targetPosY = 0;
				}else{
					// The non-"Idie" animation of state 13 spawns an initSkill2 with code 35 at
					// this position instead.
					InitSkill.initSkill2 (transform.position, 35, mIsSuper);
				}
			}else if(mModel.state == 14 || mModel.state == 15){
				if(mModel.state == 14){
					// States 14 and 15 spawn codes 33 and 34 here, which is why OnTriggerEnter2D
					// skips initExplosion for them.
					InitSkill.initSkill2 (transform.position, 33, mIsSuper);
				}else if(mModel.state == 15){
					InitSkill.initSkill2 (transform.position, 34, mIsSuper);
				}
			}
			
			if(mModel.state == 14 || mModel.state == 15 || mModel.state == 13 || mModel.state == 2 || mModel.state == 11){
				// Puts the shadow 1.1 units below the object before hiding it, for the states that
				// moved their shadow during a jump.
				Vector2 fShadowPos = transform.position;
				fShadowPos.y -= 1.1f;
				transform.GetChild(0).position = fShadowPos;
			}
			gameObject.SetActive (false);
		}

		void OnTriggerEnter2D (Collider2D col)
		{
			// The tower must be in state 30 or stand on a tile without defense. It must also share
			// this skill's step and have exactly the same posX. At zero health or below, the tower
			// is disabled.
			if (mModel.state == 100 && col.tag.Equals ("Tower")) {
				GameObject fTile = col.GetComponent<Tower> ().mTile;
				Game.Model.TowerModel fModel = col.GetComponent<Tower> ().mTower;
				if (fModel.state == 30 || (fTile != null && !fTile.GetComponent<Tile>().isHasDefense)) {
					if (mModel.step == fModel.step && mModel.posX == fModel.posX) {
						AudioManager.Instance.PlayGEat ();
						fModel.curHeath -= mModel.dame;
						if (fModel.curHeath <= 0) {
							AudioManager.Instance.PlayGDeath ();
							col.GetComponent<Tower> ().disable ();
						}
						InitSprite.intBlood(col.transform.position, Vector3.zero, mModel.step + 3, 1);
						StartCoroutine (InitSprite.ChangeColor (0.5f, col.gameObject, Color.white, false));
						col.GetComponent<Tower> ().updateSkin ();
					}
				}
			} else if (col.tag.Equals ("Enemy")) {
				Enemy fEne = col.GetComponent<Enemy> ();
				// Enemies with mSlotState 3 or 4 are skipped. fEP is read before subEnemy and
				// disable, and initExplosion still runs after disable deactivates this object.
				if (mStep == 0 || mStep == fEne.mModel.step) {
					if (fEne.mSlotState != 4 && fEne.mSlotState != 3 && mModel.state != 100) {
						Vector3 fEP = col.transform.position;
						AudioManager.Instance.PlayEBlood ();
						fEne.subEnemy (mModel, col.transform.position);
						if (mIsDisable) {
							disable ();
						}
						if(mModel.state != 14 && mModel.state != 15){
							InitSprite.initExplosion (fEP, mModel.state, mModel.state, fEne.mModel.step);
						}
					}
				}
			}
		}
	}
}
