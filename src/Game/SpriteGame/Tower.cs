/*
 * Runs one placed tower, with its numeric mTower.state choosing which behaviours apply. Start
 * reads that state, so the model must be set first. Start decides from it whether Update polls for
 * enemies, whether the super skill may start, and whether the shadow is rescaled. shoot only
 * switches the Spine clip; the clip's Attack and SuperSkill events then call attack, which spawns
 * the skill. disable resets the skeleton, frees the tile's flags and deactivates the object.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using DG.Tweening;
using Game.Init;
using Game.Controller;
using System.Collections.Generic;
using System.Linq;
using Game.Model;

namespace Game.SpriteGame
{
    public class Tower : MonoBehaviour
    {

        public GameObject TargetPre;

        /// <summary>
        /// Time.time of the last shot check that passed the cooldown. It is updated even when no
        /// enemy is found, so rows are scanned at most once per ShootWaitTime.
        /// </summary>
        float LastShootTime = 0;
        public Game.Model.TowerModel mTower;
        /// <summary>
        /// Set while an enemy stays in the trigger, and cleared on exit and after each attack;
        /// state 26 attacks only while it is set.
        /// </summary>
        private bool mIsEnemyOn = false;
        /// <summary>
        /// Aim marker of the state-13 drag, null when no drag is in progress; skill13BottomDown
        /// spawns one only while it is null.
        /// </summary>
        private GameObject targetGo;
        private Vector2 location;
        /// <summary>
        /// True while the super skill is active; in shoot, only states 12 and 23 keep attacking
        /// while it is set.
        /// </summary>
        public bool mIsSuperSkill;
        /// <summary>
        /// Child 0 scale saved in Start for double-shadow states, since the super skill sets it to
        /// 2 and the Idie event puts it back.
        /// </summary>
        private Vector3 shadowSize;
        private GameObject objPooler;
        private bool mIsAttack;
        public bool mIsSuperSkillAttack;
        public bool mIsDefense;
        private bool mIsDoubleShadow;
        /// <summary>
        /// Tile the tower stands on; disable checks it for null before clearing its flags.
        /// </summary>
        public GameObject mTile;
        /// <summary>
        /// Rebinds a pooled tower to a new model and tile, clearing the defense, enemy and super
        /// flags and the red tint left by a state-13 drag.
        /// </summary>
        public void setState(Game.Model.TowerModel tower, GameObject tile)
        {
            mTile = tile;
            mIsDefense = false;
            mTower = tower;
            GetComponent<SkeletonAnimation>().GetComponent<Renderer>().material.color = Color.white;
            mIsEnemyOn = false;
            mIsSuperSkill = false;
          
        }
        void Start()
        {
            objPooler = GameObject.Find("ObjectEnemyPooler");
            SkeletonAnimation skeleton = gameObject.GetComponent<SkeletonAnimation>();
            skeleton.state.Event += HandleEvent;
            // States in this list never poll in Update and act only through animation events,
            // triggers or their own logic. Example: state 2 gives mIsAttack false, state 3 gives
            // true.
            if (mTower.state != 2 && mTower.state != 11 && mTower.state != 12 && mTower.state != 13
                && mTower.state != 23 && mTower.state != 24 && mTower.state != 25 && mTower.state != 26
                && mTower.state != 27 && mTower.state != 28 && mTower.state != 29 && mTower.state != 30
                && mTower.state != 31 && mTower.state != 32 && mTower.state != 36 && mTower.state != 37)
            {
                mIsAttack = true;
            }
            else
            {
                mIsAttack = false;
            }
            // States in this list are refused by superSkillAttack.
            if (mTower.state != 24 && mTower.state != 25 && mTower.state != 27 && mTower.state != 28
                && mTower.state != 29 && mTower.state != 30 && mTower.state != 31 && mTower.state != 32
                && mTower.state != 36 && mTower.state != 37)
            {
                mIsSuperSkillAttack = true;
            }
            else
            {
                mIsSuperSkillAttack = false;
            }
            // For double-shadow states, the current child 0 scale is stored so the Idie event can
            // restore it after a super skill.
            if (mTower.state == 5 || mTower.state == 6 || mTower.state == 7 || mTower.state == 8 || mTower.state == 10
                || mTower.state == 13 || mTower.state == 14 || mTower.state == 15 || mTower.state == 16 
                || mTower.state == 17 || mTower.state == 18 || mTower.state == 19 || mTower.state == 20
                || mTower.state == 21 || mTower.state == 22 || mTower.state == 23)
            {
                mIsDoubleShadow = true;
                shadowSize = transform.GetChild(0).localScale;
            }
            else
            {
                mIsDoubleShadow = false;
            }
            if(Global.isSurvival)
            {
                updateSkin();
            }
        }

        void Update()
        {
            // Runs every frame for every state, but does nothing unless the state is 28 or 32.
            initTowerBomb();
            if (mIsAttack)
            {
                shoot(mTower.state);
            }
        }

        void initTowerBomb()
        {
            // States 28 and 32 fall at 10 units per second until they are within one unit above
            // Global.posY for their row, then attack once and disable. Example: posY 2 and a start
            // height of 8 give half a second of falling.
            if (mTower.state == 28 || mTower.state == 32)
            {
                if (transform.position.y > Global.posY[mTower.step] + 1)
                {
                    transform.Translate(Vector3.down * Time.deltaTime * 10);
                }
                else
                {
                    attack(false);
                    disable();
                }
            }
        }
        void HandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            switch (e.Data.Name)
            {
                case "Attack":
                    // These one-shot states hide themselves on the attack event; disable()
                    // already attacks for 25 and 27, so only 24 and 29 attack below.
                    if (mTower.state == 24 || mTower.state == 25 || mTower.state == 27
                        || mTower.state == 29)
                    {
                        disable();
                    }
                    // State 26 attacks only while an enemy is inside its trigger; every other
                    // state but 25 and 27 always attacks on this event.
                    if ((mTower.state != 26 && mTower.state != 25 && mTower.state != 27) || (mTower.state == 26 && mIsEnemyOn))
                    {
                        attack(false);
                    }
                    break;
                // The doubled shadow is restored here. State 12 stays in its Super clip while
                // super; every other case ends the super skill, and states 13 and 20 go back to
                // IdieRock after 45 seconds.
                case "Idie":
                    if (mIsDoubleShadow)
                    {
                        transform.GetChild(0).localScale = shadowSize;
                    }
                    if (mTower.state == 12 && mIsSuperSkill)
                    {
                        GetComponent<SkeletonAnimation>().AnimationName = "Super";
                    }
                    else
                    {
                        mIsSuperSkill = false;
                        GetComponent<SkeletonAnimation>().AnimationName = "Idie";
                        if (mTower.state == 13 || mTower.state == 20)
                        {
                            Invoke("backToRedyAttack", 45f);
                        }
                       
                    }
                    break;
                case "SuperSkill":
                    // State 13 fires a normal attack on this event, and state 26 with no enemy in
                    // its trigger fires nothing. Every other state fires with super damage.
                    if (mTower.state == 13)
                    {
                        attack(false);
                    }
                    else if (!(mTower.state == 26 && !mIsEnemyOn))
                    {
                        attack(true);
                    }
                    break;
            }
        }

       

        /// <summary>
        /// Damage is read from Global.towerSuperDame or Global.towerDame indexed by state, so both
        /// tables need an entry for each state used. Clearing mIsEnemyOn means state 26 needs a new
        /// OnTriggerStay2D before its next attack.
        /// </summary>
        void attack(bool isSuperSkill)
        {
            if (isSuperSkill == true)
            {
                mTower.dame = Global.towerSuperDame[mTower.state];
            }
            else
            {
                mTower.dame = Global.towerDame[mTower.state];
            }
            InitSkill.initSkill(mTower, isSuperSkill);
            mIsEnemyOn = false;
            AudioManager.Instance.PlayTowerInit(mTower.state, isSuperSkill);


        }

        /// <summary>
        /// Started from pointer input, and only for states allowed in Start; while already super,
        /// only states 12 and 23 may start it again.
        /// </summary>
        public void superSkillAttack()
        {
            if (mIsSuperSkillAttack)
            {

                if (mTower.state == 12 || mTower.state == 23 || mIsSuperSkill == false)
                {

                    // Cancels a pending backToRedyAttack so it cannot end the new super skill
                    // early.
                    CancelInvoke();
                    location = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // Any Tower-layer collider under the pointer lets the super skill start.
                    Collider2D col = Physics2D.OverlapPoint(location, 1 << LayerMask.NameToLayer("Tower"));
                    if (col != null)
                    {
                        mTower.level = 0;

                        if (mIsDoubleShadow)
                        {
                            transform.GetChild(0).localScale = Vector3.one * 2;
                        }

                        GetComponent<SkeletonAnimation>().AnimationName = "Super";
                        Game.Init.InitSprite.initExplosion(transform.position, mTower.state, 36, mTower.step - 2);
                        AudioManager.Instance.PlayTowerSuper(mTower.state);
                        AudioManager.Instance.PlayTowerSuper(mTower.state);
                        Camera.main.GetComponent<CameraShake>().shake();
                        mIsSuperSkill = true;
                        // States 1 and 18 pass the super skill to each tower of the same state
                        // from getListTower. This tower is skipped by autoSuperSkillAttack because
                        // its mIsSuperSkill is already true.
                        if (mTower.state == 1)
                        {
                            List<GameObject> list = ValriroUtil.getListTower(1);
                            for (int i = 0; i < list.Count; i++)
                            {
                                list[i].GetComponent<Tower>().autoSuperSkillAttack();
                            }
                        }
                        else if (mTower.state == 18)
                        {
                            List<GameObject> list = ValriroUtil.getListTower(18);
                            for (int i = 0; i < list.Count; i++)
                            {
                                list[i].GetComponent<Tower>().autoSuperSkillAttack();
                            }
                        }
                        else if (mTower.state == 12)
                        {
                            // States 12 and 23 switch to skin4 and get three times their base
                            // health, fully refilled. Example: base 100 gives heath and curHeath
                            // 300.
                            GetComponent<SkeletonAnimation>().skeleton.SetSkin("skin4");
                            mTower.heath = Global.towerHeath[mTower.state] * 3;
                            mTower.curHeath = mTower.heath;
                        }
                        else if (mTower.state == 13)
                        {
                            CancelInvoke();
                        }
                        else if (mTower.state == 23)
                        {
                            GetComponent<SkeletonAnimation>().skeleton.SetSkin("skin4");
                            mTower.heath = Global.towerHeath[mTower.state] * 3;
                            mTower.curHeath = mTower.heath;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Starts the super skill without the pointer check, sound or camera shake, as states 1 and
        /// 18 use to spread it; towers already super are left alone.
        /// </summary>
        public void autoSuperSkillAttack()
        {
            if (!mIsSuperSkill)
            {
                CancelInvoke();
                mTower.level = 0;
                if (mIsDoubleShadow)
                {
                    transform.GetChild(0).localScale = Vector3.one * 2;
                }
                GetComponent<SkeletonAnimation>().AnimationName = "Super";
                Game.Init.InitSprite.initExplosion(transform.position, mTower.state, 36, mTower.step - 2);
                mIsSuperSkill = true;
            }
        }
        public void skill13BottomDown()
        {
 
            // Aiming starts on press, only while this tower shows IdieRock and has no marker. A
            // state-13 tower must be under the pointer; the marker is then spawned there and this
            // tower is tinted red.
            if (mTower.state == 13 && GetComponent<SkeletonAnimation>().AnimationName.Equals("IdieRock") && targetGo == null)
            {
                location = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Collider2D col = Physics2D.OverlapPoint(location, 1 << LayerMask.NameToLayer("Tower"));
                if (col != null && col.GetComponent<Tower>().mTower.state == mTower.state)
                {
                    targetGo = Instantiate(TargetPre, location, Quaternion.identity) as GameObject;
                    GetComponent<SkeletonAnimation>().GetComponent<Renderer>().material.color = Color.red;
                }
            } 
        }

        public void skill13BottomMove()
        {
            if (mTower.state == 13 && GetComponent<SkeletonAnimation>().AnimationName.Equals("IdieRock") && targetGo != null)
            {
                location = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                targetGo.transform.position = location;
            }
            
        }

        public void skill13BottomUp()
        {
            // On release, the marker position becomes the model's target and the Attack clip
            // starts, so its Attack event fires the skill at that point.
            if (mTower.state == 13 && GetComponent<SkeletonAnimation>().AnimationName.Equals("IdieRock") && targetGo != null)
            {
                GetComponent<SkeletonAnimation>().AnimationName = "Attack";
                mTower.targetPosX = targetGo.transform.position.x;
                mTower.targetPosY = targetGo.transform.position.y;
                Destroy(targetGo);
                Vector3 mLocation = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // The tile under the release point is made transparent, clearing the highlight it
                // showed while the marker's Target collider was over it.
                Collider2D mCol = Physics2D.OverlapPoint(mLocation, 1 << LayerMask.NameToLayer("Tile"));
                if (mCol != null)
                {
                    mCol.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                }
                GetComponent<SkeletonAnimation>().GetComponent<Renderer>().material.color = Color.white;

            }
        }

        public void setSurvival(int heath)
        {
            float mHeath = mTower.heath;
            if (heath < mHeath)
            {
                float per = mTower.curHeath / mHeath;
                per = per * 6;
             
            }
        }

        void shoot(int state)
        {
                // The cooldown check is strictly greater-than. Example: ShootWaitTime 2 with the
                // last pass at 10.0, a call at 12.0 does nothing and one at 12.1 passes.
                if (Time.time - LastShootTime > mTower.ShootWaitTime)
                {
                    LastShootTime = Time.time;
                    if (state == 22)
                    {

                        // State 22 checks its own row and the rows above and below, 3 units to the
                        // right, and attacks only when not super.
                        if (ValriroUtil.isShootNear(mTower.step, transform.position.x + 3, -6)
                            || ValriroUtil.isShootNear(mTower.step + 1, transform.position.x + 3, -6)
                            || ValriroUtil.isShootNear(mTower.step - 1, transform.position.x + 3, -6))
                        {
                            if (!mIsSuperSkill)
                            {
                                GetComponent<SkeletonAnimation>().AnimationName = "Attack";
                            }
                        }
                    }
                    else if (
                        ValriroUtil.isShoot(objPooler, mTower.step, transform.position.x + 0.5f) ||
                        (state == 7 && (ValriroUtil.isShoot(objPooler, mTower.step + 1, transform.position.x + 0.5f)
                    || ValriroUtil.isShoot(objPooler, mTower.step - 1, transform.position.x + 0.5f)))
                        )
                    {
                        // Other states check their own row 0.5 to the right, and state 7 also
                        // checks the rows above and below. While super, only states 12 and 23
                        // carry on, using SuperAttack.
                        if (state == 23 || state == 12 || mIsSuperSkill == false)
                        {
                            switch (state)
                            {
                                case 12:
                                    if (mIsSuperSkill)
                                    {
                                        GetComponent<SkeletonAnimation>().AnimationName = "SuperAttack";
                                    }
                                    else
                                    {
                                        GetComponent<SkeletonAnimation>().AnimationName = "Attack";
                                    }
                                    break;
                                case 23:
                                    if (mIsSuperSkill)
                                    {
                                        GetComponent<SkeletonAnimation>().AnimationName = "SuperAttack";
                                    }
                                    else
                                    {
                                        GetComponent<SkeletonAnimation>().AnimationName = "Attack";
                                    }
                                    break;
                                case 21:
                                    if (ValriroUtil.isShootNear(mTower.step, transform.position.x, -3))
                                    {
                                        GetComponent<SkeletonAnimation>().AnimationName = "Attack";
                                    }
                                    break;
                                // State 20 attacks only from IdieRock, which it reaches through
                                // backToRedyAttack.
                                case 20:
                                    if (GetComponent<SkeletonAnimation>().AnimationName.Equals("IdieRock"))
                                    {
                                        if (ValriroUtil.isShootNear(mTower.step, transform.position.x, -3))
                                        {
                                            GetComponent<SkeletonAnimation>().AnimationName = "Attack";
                                        }
                                    }
                                    break;
                                default:
                                    GetComponent<SkeletonAnimation>().AnimationName = "Attack";
                                    break;
                            }

                        }
                    }
                }
             }

        public void initTower27()
        {

            // Two pooled suns are placed at y 6, half a unit left and right of the tower, each
            // recording the tower's height in mPosY.
            GameObject go = ObjectPoolerManager.Instance.SunPooler.GetPooledObject();
            go.SetActive(true);
            go.GetComponent<Sun>().mPosY = transform.position.y;
            Vector2 pos = new Vector2(transform.position.x - 0.5f, 6);
            go.transform.position = pos;

            go = ObjectPoolerManager.Instance.SunPooler.GetPooledObject();
            go.SetActive(true);
            go.GetComponent<Sun>().mPosY = transform.position.y;
            pos = new Vector2(transform.position.x + 0.5f, 6);
            go.transform.position = pos;

        }
        /// <summary>
        /// After one second, pushes go toward the nearest active enemy up to four times, half a
        /// second apart. It stops early if go goes inactive, its Skill model state stops being 5,
        /// or no enemy is active.
        /// </summary>
        IEnumerator targetEnemy(GameObject go)
        {
            yield return new WaitForSeconds(1f);
            var fEnemies = ValriroUtil.getListActive(ObjectPoolerManager.Instance.EnemyPooler.PooledObjects);
            int time = 0;
            while (time <= 3 && go.GetComponent<Skill>().mModel.state == 5 && go.activeSelf == true && fEnemies.Count > 0)
            {
                // Aggregate keeps the closer of each pair, giving the nearest enemy, and keeps the
                // later one on a tie; the Count check guards against an empty list.
                GameObject targetedEnemy = fEnemies
                    .Aggregate((current, next) => Vector2.Distance(current.transform.position, go.transform.position)
                    < Vector2.Distance(next.transform.position, go.transform.position) ? current : next);

                if (targetedEnemy.activeSelf)
                {
                    Vector2 direction = targetedEnemy.transform.position - go.transform.position;
                    // Outside a 1.5-unit box the old velocity is dropped so the push points
                    // straight at the enemy; inside it, the force adds to the current motion.
                    if (!(direction.x > -1.5 && direction.x < 1.5 && direction.y > -1.5 && direction.y < 1.5))
                    {
                        go.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    }

                    go.GetComponent<Rigidbody2D>().AddForce(direction * 50);
                }
                yield return new WaitForSeconds(0.5f);
                fEnemies = ValriroUtil.getListActive(ObjectPoolerManager.Instance.EnemyPooler.PooledObjects);
                time++;
            }
        }

        void OnTriggerStay2D(Collider2D col)
        {
            if (col.tag.Equals("Enemy"))
            {
                mIsEnemyOn = true;
                // States 12, 23 and 24 have mIsAttack false, so this trigger is how they shoot,
                // still under the cooldown.
                if (mTower.state == 12 || mTower.state == 23 || mTower.state == 24)
                {
                    shoot(mTower.state);
                }
            }
        }

        void OnTriggerExit2D(Collider2D col)
        {
            if (col.tag.Equals("Enemy"))
            {
                mIsEnemyOn = false;
                // State 23 returns to Idie as soon as any enemy leaves, even if others are still
                // inside.
                if (mTower.state == 23)
                {
                    GetComponent<SkeletonAnimation>().AnimationName = "Idie";
                }
            }
        }

        public void updateSkin()
        {

            // Picks a skin from current over max health. At most 0.33 gives skin3, or skin6 when
            // super; at most 0.66 gives skin2, or skin5; above that the skin is kept. Example: 50
            // of 150 is 0.333, so skin2.
            if (mTower.state == 12 || mTower.state == 23 || mTower.state == 30)
            {
                float mHeath = mTower.heath;
                float mPer = mTower.curHeath / mHeath;
                if (mPer <= 0.33f)
                {
                    if (mIsSuperSkill)
                    {
                        GetComponent<SkeletonAnimation>().skeleton.SetSkin("skin6");
                    }
                    else
                    {
                        GetComponent<SkeletonAnimation>().skeleton.SetSkin("skin3");
                    }
                }
                else if (mPer <= 0.66f)
                {
                    if (mIsSuperSkill)
                    {
                        GetComponent<SkeletonAnimation>().skeleton.SetSkin("skin5");
                    }
                    else
                    {
                        GetComponent<SkeletonAnimation>().skeleton.SetSkin("skin2");
                    }
                }
            }
        }

        public void disable()
        {
            // State 13 returns to IdieRock so it can be aimed again, other states to Idie, and the
            // pose reset clears leftover bone changes.
            if (mTower.state == 13)
            {
                CancelInvoke();
                GetComponent<SkeletonAnimation>().AnimationName = "IdieRock";
            }
            else
            {
                GetComponent<SkeletonAnimation>().AnimationName = "Idie";
            }
            GetComponent<SkeletonAnimation>().skeleton.SetToSetupPose();
            // States 25, 27 and 31 fire their attack as they are disabled.
            if (mTower.state == 25 || mTower.state == 27 || mTower.state == 31)
            {
                attack(false);
            }
            else if (mTower.state == 12 || mTower.state == 23 || mTower.state == 30)
            {
                // States 12 and 23 reset the shadow to scale 1, state 30 frees the tile's defense
                // flag instead of its tower flag, and all three go back to skin1.
                if (mTower.state != 30)
                {
                    transform.GetChild(0).localScale = Vector3.one;
                }
                else
                {
                    if (mTile != null)
                    {
                        mTile.GetComponent<Tile>().isHasDefense = false;
                    }
                }
                GetComponent<SkeletonAnimation>().skeleton.SetSkin("skin1");
            }
            if (mTower.state != 30)
            {
                if (mTile != null)
                {
                    mTile.GetComponent<Tile>().isHasTower = false;
                }
            }
            // With Global.newTower non-zero, the model is handed to InitSprite.waitInt on the
            // Script object first; the object is deactivated either way.
            if (Global.newTower != 0)
            {
                GameObject.Find("Script").GetComponent<InitSprite>().waitInt(mTower);
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Runs 45 seconds after an Idie event for states 13 and 20, ending the super skill and
        /// returning to the IdieRock clip that the drag and state-20 shooting need.
        /// </summary>
        void backToRedyAttack()
        {
            mIsSuperSkill = false;
            GetComponent<SkeletonAnimation>().AnimationName = "IdieRock";
        }
    }
}
