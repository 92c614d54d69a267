/*
 * Drives one enemy sprite whose Spine animation events call HandleEvent, which starts short
 * physics pushes, hops, bites on towers and the final disable. Towers hurt it through subEnemy,
 * which lowers curHeath and lets updatteHeathPos advance mSlotState through per-type stages that
 * knock skeleton parts off. Stage 3 schedules changeToDead, which sets stage 4, and both values
 * stop eating and collision handling. Touching a tower with the same step picks an eating
 * animation whose Eat event damages the stored mTowerGo. setState must run before events or hits
 * arrive, because nearly every path reads mModel, and some tower hits freeze the enemy at half
 * animation speed until Update thaws it ten seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine;
using Game.Model;
using Game.Init;
using Game.Controller;

namespace Game.SpriteGame
{
    public class Enemy : MonoBehaviour
    {
        /// <summary>
        /// Set by setState: state selects the enemy type used by every switch below, step must
        /// equal a tower's step for contact to count, heath is the full health used for most
        /// thresholds, and curHeath, speed and dame are the live values.
        /// </summary>
        public EnemyModel mModel;
        /// <summary>
        /// Reset to false by setState and passed on to ChangeColor; subEnemy only reacts to a hit
        /// while it is false.
        /// </summary>
        bool isAttack;
        /// <summary>
        /// 敌人颜色
        /// </summary>
        Color mColor;
        /// <summary>
        /// 敌人是否冰冻
        /// </summary>
        bool isFrozen;
        /// <summary>
        /// 敌人冰冻时间
        /// </summary>
        float mFrozenTime;
        /// <summary>
        /// 部件状态
        /// </summary>
        public int mSlotState;
        /// <summary>
        /// 塔对象
        /// </summary>
        private GameObject mTowerGo;

        /// <summary>
        /// Unity calls Start only once per object, so the Spine event handler is subscribed exactly
        /// once; mFrozenTime only matters after isFrozen is set, when subEnemy overwrites it with
        /// the hit time.
        /// </summary>
        private void Start()
        {
            mFrozenTime = 10.0f;
            SkeletonAnimation skeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();
            skeletonAnimation.state.Event += HandleEvent;
        }

        /// <summary>
        /// 设置敌人状态
        /// </summary>
        /// <param name="model">敌人</param>
        public void setState(EnemyModel model)
        {
            // Clears the attack flag, freeze, tint and animation slow-down before adopting the new
            // model, so each call fully resets the runtime state this class keeps.
            isAttack = false;
            mSlotState = 0;
            mModel = model;
            isFrozen = false;
            mColor = Color.white;
            GetComponent<SkeletonAnimation>().timeScale = 1.0f;
            // Picks the starting stage: type 2 starts at -2 and types 3, 4 and 5 at -4, so their
            // extra negative stages (hat, skins) must count up before the shared limb stages from
            // 0 apply; every other type starts at 0.
            switch (mModel.state)
            {
                case 2:
                    mSlotState = -2;
                    break;
                case 3:
                    mSlotState = -4;
                    break;
                case 4:
                    mSlotState = -4;
                    break;
                case 5:
                    mSlotState = -4;
                    break;
                default:
                    mSlotState = 0;
                    break;
            }
        }

        private void HandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            // Once Global.isGameOver is set every animation event is ignored, so enemies stop
            // moving, biting and dying through events.
            if (Global.isGameOver)
            {
                return;
            }
            // Walk and Run start coroutines that give one push and later stop it, so movement
            // comes in steps timed by the animation rather than continuous velocity.
            switch (e.Data.Name)
            {
                case "Walk":
                    StartCoroutine(Walk());
                    break;
                case "Run":
                    StartCoroutine(Run());
                    break;
                case "Eat":
                    // Type 13 throws at a tower instead of biting; for other types Eat itself
                    // skips dying or dead enemies.
                    if (mModel.state != 13)
                    {
                        Eat();
                    }
                    else if (mSlotState != 3 && mSlotState != 4)
                    {
                        // Like Eat, a dead or dying type 13 (stages 3 and 4) throws nothing.
                        Eat13();
                    }
                    break;
                case "Jump1":
                    // Jump1 to Jump3 finish the hop that OnTriggerEnter2D starts with E1Jump: zero
                    // velocity and push forward, push down to land, then stop, reset the shadow
                    // and resume E1Walk.
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    GetComponent<Rigidbody2D>().AddForce(Vector3.right * 40);
                    break;
                case "Jump2":
                    GetComponent<Rigidbody2D>().AddForce(Vector3.down * 100);
                    break;
                case "Jump3":
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    transform.GetChild(0).GetComponent<UpdateShadow>().setPos(false);
                    this.GetComponent<SkeletonAnimation>().AnimationName = "E1Walk";
                    break;
                case "ReLive":
                    // Stage 0 is where the second chain of updatteHeathPos5 begins after its
                    // first, still-alive death at 8/12 health; speed is also halved.
                    mSlotState = 0;//重新计算状态
                    mModel.speed /= 2;
                    this.GetComponent<SkeletonAnimation>().AnimationName = "E2Walk";
                    break;
                case "Explosion":
                    // Types 6, 12 and 13 explode without the blood effect, while the death sound
                    // plays for every type, keyed by type.
                    if (mModel.state != 6 && mModel.state != 12 && mModel.state != 13)
                    {
                        InitSprite.intBlood(transform.position, Vector3.zero, -2, 100);
                    }
                    AudioManager.Instance.PlayGEDeath(mModel.state);
                    break;
                case "Death":
                    // The Death event is the only event path that deactivates the enemy.
                    disable();
                    break;
            }
        }

        /// <summary>
        /// 走路
        /// </summary>
        /// <returns></returns>
        private IEnumerator Walk()
        {
            // Velocity is zeroed first so each Walk event gives the same single push instead of
            // adding to leftover motion.
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            // Type 11 walks left; every other type walks right, and a frozen type 12 gets half the
            // push.
            if (mModel.state != 11)
            {
                if (mModel.state == 12 && isFrozen)
                {
                    GetComponent<Rigidbody2D>().AddForce(Vector3.right * mModel.speed / 2);
                }
                else
                {
                    GetComponent<Rigidbody2D>().AddForce(Vector3.right * mModel.speed);
                }
            }
            else
            {
                GetComponent<Rigidbody2D>().AddForce(Vector3.left * mModel.speed);
            }
            // How long the push lasts depends on type: 6, 8, 9 and 11 stop after 0.5 s, most
            // others after 0.8 s, while 12 and 13 keep their velocity until the next Walk zeroes
            // it.
            if (mModel.state == 8 || mModel.state == 6 || mModel.state == 9 || mModel.state == 11)
            {
                yield return new WaitForSeconds(0.5f);
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            }
            else if (mModel.state == 12 || mModel.state == 13)
            {
                // Type 13 waits one frame and, once its x has reached -5.5, switches to E1Eat,
                // whose Eat event sends it to Eat13.
                yield return 0;
                if (mModel.state == 13)
                {
                    if (transform.position.x >= -5.5f)
                    {
                        this.GetComponent<SkeletonAnimation>().AnimationName = "E1Eat";
                    }
                }
            }
            else
            {
                yield return new WaitForSeconds(0.8f);
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            }
        }

        /// <summary>
        /// 跑步
        /// </summary>
        /// <returns></returns>
        private IEnumerator Run()
        {
            // Types other than 7 get a 0.5 s push, like Walk.
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            if (mModel.state != 7)
            {
                GetComponent<Rigidbody2D>().AddForce(Vector3.right * mModel.speed);
                yield return new WaitForSeconds(0.5f);
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            }
            else
            {
                // Type 7 gets half push while frozen and, after 1.2 s, is stopped only if it has
                // switched to E1Death meanwhile; otherwise it keeps moving until the next event
                // zeroes velocity.
                if (isFrozen)
                {
                    GetComponent<Rigidbody2D>().AddForce(Vector3.right * mModel.speed / 2);
                }
                else
                {
                    GetComponent<Rigidbody2D>().AddForce(Vector3.right * mModel.speed);
                }
                yield return new WaitForSeconds(1.2f);
                if (GetComponent<SkeletonAnimation>().AnimationName == "E1Death")
                {
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                }
            }
        }

        /// <summary>
        /// 更新血量点
        /// </summary>
        private void updatteHeathPos()
        {
            // Each stage method moves mSlotState forward only when curHeath has dropped to its
            // threshold, and its ifs run in sequence, so one big hit can pass several stages in a
            // single call. Types 2, 3 and 4 chain into updatteHeathPos2 and then updatteHeathPos1;
            // unknown types use the type 1 stages.
            switch (mModel.state)
            {
                case 1:
                    updatteHeathPos1();
                    break;
                case 2://n2
                    // Example: type 2 with heath 90 drops its hat at curHeath 60 and its pelvis
                    // part at 30 before the limb stages.
                    updatteHeathPos2(mModel.heath * 2 / 3, mModel.heath * 1 / 3, kw.e2_hat);
                    break;
                case 3://n1
                    // Integer division sets the skin thresholds: heath 90 gives 90*7/9 = 70 and
                    // 90*5/9 = 50.
                    updatteHeathPos3(mModel.heath * 7 / 9, mModel.heath * 5 / 9);
                    break;
                case 4://n4
                    updatteHeathPos4(mModel.heath * 7 / 9, mModel.heath * 5 / 9);
                    break;
                case 5://n5
                    updatteHeathPos5();
                    break;
                case 6://n6
                    updatteHeathPos6();
                    break;
                case 7://n7
                    updatteHeathPos7();
                    break;
                case 8://n8
                    updatteHeathPos8();
                    break;
                case 9://n9
                    updatteHeathPos9();
                    break;
                case 10://n10
                    updatteHeathPos10();
                    break;
                case 11://n11                   
                    updatteHeathPos11();
                    break;
                case 12://n12                   
                    updatteHeathPos12();
                    break;
                case 13://n13                   
                    updatteHeathPos13();
                    break;
                default:
                    updatteHeathPos1();
                    break;
            }
        }

        /// <summary>
        /// 更新血量点(7)
        /// </summary>
        private void updatteHeathPos7()
        {
            // Three-stage pattern shared by most types: at two thirds of heath one part falls, at
            // one third two more, at zero the head, and stage 3 then waits 3 s before
            // changeToDead. Example heath 100: integer division gives 66 and 33, and a single hit
            // from 100 to 0 runs all three stages at once.
            if (mSlotState == 0 && mModel.curHeath <= mModel.heath * 2 / 3)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.l_hand, mModel.step + 3, 71, true);
            }
            if (mSlotState == 1 && mModel.curHeath <= mModel.heath / 3)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.l_arm, mModel.step + 3, 72, true);
                InitSprite.initRemoveSlot(gameObject, kw.r_hand, mModel.step + 2, 73, true);
            }
            if (mSlotState == 2 && mModel.curHeath <= 0)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.head, mModel.step + 3, 74, true);
                Invoke("changeToDead", 3f);
            }
        }

        /// <summary>
        /// 更新血量点（6）
        /// </summary>
        private void updatteHeathPos6()
        {
            // Same stages and thresholds as type 7, but every removed part is passed false as the
            // last argument.
            if (mSlotState == 0 && mModel.curHeath <= mModel.heath * 2 / 3)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.l_hand, mModel.step + 3, 61, false);
            }
            if (mSlotState == 1 && mModel.curHeath <= mModel.heath / 3)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.l_arm, mModel.step + 3, 62, false);
                InitSprite.initRemoveSlot(gameObject, kw.r_hand, mModel.step + 2, 63, false);
            }
            if (mSlotState == 2 && mModel.curHeath <= 0)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.head, mModel.step + 3, 64, false);
                Invoke("changeToDead", 3f);
            }
        }

        /// <summary>
        /// 更新血量点(8)
        /// </summary>
        private void updatteHeathPos8()
        {
            // Same limb stages as type 7; the middle stage also spawns type 6 enemies.
            if (mSlotState == 0 && mModel.curHeath <= mModel.heath * 2 / 3)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.l_hand, mModel.step + 3, 81, true);
            }
            if (mSlotState == 1 && mModel.curHeath <= mModel.heath / 3)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.l_arm, mModel.step + 3, 82, true);
                InitSprite.initRemoveSlot(gameObject, kw.r_hand, mModel.step + 2, 83, true);
                // Two type 6 enemies appear 1.5 units either side in this step, plus one in the
                // step below unless step is 1 and one in the step above unless step is 5.
                InitSprite.initEnemy(mModel.step, 6, transform.position.x + 1.5f);
                InitSprite.initEnemy(mModel.step, 6, transform.position.x - 1.5f);
                if (mModel.step != 1)
                {
                    InitSprite.initEnemy(mModel.step - 1, 6, transform.position.x - 0.5f);
                }
                if (mModel.step != 5)
                {
                    InitSprite.initEnemy(mModel.step + 1, 6, transform.position.x - 0.5f);
                }
            }
            if (mSlotState == 2 && mModel.curHeath <= 0)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.head, mModel.step + 3, 84, true);
                Invoke("changeToDead", 3f);
            }
        }

        /// <summary>
        /// 更新血量点（9）
        /// </summary>
        private void updatteHeathPos9()
        {
            // Type 9 loses right-side parts instead of the left hand and arm; thresholds are
            // unchanged.
            if (mSlotState == 0 && mModel.curHeath <= mModel.heath * 2 / 3)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.r_hand, mModel.step + 2, 91, true);
            }
            if (mSlotState == 1 && mModel.curHeath <= mModel.heath / 3)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.r_arm, mModel.step + 2, 92, true);
                InitSprite.initRemoveSlot(gameObject, kw.r_shoulder, mModel.step + 2, 93, true);
            }
            if (mSlotState == 2 && mModel.curHeath <= 0)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.head, mModel.step + 3, 94, true);
                Invoke("changeToDead", 3f);
            }
        }

        /// <summary>
        /// 更新血量点(10)
        /// </summary>
        private void updatteHeathPos10()
        {
            // Same pattern and thresholds as type 7, with its own part numbers.
            if (mSlotState == 0 && mModel.curHeath <= mModel.heath * 2 / 3)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.l_hand, mModel.step + 3, 101, true);
            }
            if (mSlotState == 1 && mModel.curHeath <= mModel.heath / 3)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.l_arm, mModel.step + 3, 102, true);
                InitSprite.initRemoveSlot(gameObject, kw.r_hand, mModel.step + 2, 103, true);
            }
            if (mSlotState == 2 && mModel.curHeath <= 0)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.head, mModel.step + 3, 104, true);
                Invoke("changeToDead", 3f);
            }
        }

        /// <summary>
        /// 更新血量点(11)
        /// </summary>
        private void updatteHeathPos11()
        {
            // Same pattern and thresholds as type 7, with its own part numbers.
            if (mSlotState == 0 && mModel.curHeath <= mModel.heath * 2 / 3)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.l_hand, mModel.step + 3, 111, true);
            }
            if (mSlotState == 1 && mModel.curHeath <= mModel.heath / 3)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.l_arm, mModel.step + 3, 112, true);
                InitSprite.initRemoveSlot(gameObject, kw.r_hand, mModel.step + 2, 113, true);
            }
            if (mSlotState == 2 && mModel.curHeath <= 0)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.head, mModel.step + 3, 114, true);
                Invoke("changeToDead", 3f);
            }
        }

        /// <summary>
        /// 更新血量点(12)
        /// </summary>
        private void updatteHeathPos12()
        {
            // Type 12 loses the rear body at two thirds, the head at one third and e12_cycle at
            // zero.
            if (mSlotState == 0 && mModel.curHeath <= mModel.heath * 2 / 3)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.e12_body_behind, mModel.step + 2, 122, false);
            }
            if (mSlotState == 1 && mModel.curHeath <= mModel.heath / 3)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.e12_head, mModel.step + 2, 123, true);
            }
            if (mSlotState == 2 && mModel.curHeath <= 0)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.e12_cycle, mModel.step + 3, 121, false);
                Invoke("changeToDead", 3f);
            }
        }

        /// <summary>
        /// 更新血量点(13)
        /// </summary>
        private void updatteHeathPos13()
        {
            // Type 13 drops two parts; at zero nothing more is removed before changeToDead is
            // scheduled.
            if (mSlotState == 0 && mModel.curHeath <= mModel.heath * 2 / 3)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.e13_circle2, mModel.step + 3, 131, false);
            }
            if (mSlotState == 1 && mModel.curHeath <= mModel.heath / 3)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.e13_body_front, mModel.step + 3, 132, false);
            }
            if (mSlotState == 2 && mModel.curHeath <= 0)
            {
                mSlotState++;
                Invoke("changeToDead", 3f);
            }
        }

        /// <summary>
        /// 更新血量点(5)
        /// </summary>
        private void updatteHeathPos5()
        {
            // Type 5 runs two chains. From -4 it loses hat, hand, arm and head at 11/12, 10/12,
            // 9/12 and 8/12 of heath, then is sent to a first death while alive; after ReLive
            // resets the stage to 0 it loses parts at 6/12, 4/12, 3/12, 2/12 and zero. Example
            // heath 120: 110, 100, 90, 80, then 60, 40, 30, 20, 0.
            if (mSlotState == -4 && mModel.curHeath <= mModel.heath * 11 / 12)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.e2_hat, mModel.step + 3, 16, false);
            }
            if (mSlotState == -3 && mModel.curHeath <= mModel.heath * 10 / 12)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.l_hand, mModel.step + 3, 11, true);
            }
            if (mSlotState == -2 && mModel.curHeath <= mModel.heath * 9 / 12)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.l_arm, mModel.step + 3, 12, true);
                InitSprite.initRemoveSlot(gameObject, kw.r_hand, mModel.step + 2, 13, true);
            }
            if (mSlotState == -1 && mModel.curHeath <= mModel.heath * 8 / 12)
            {
                // Stage 3 here blocks contact and eating, and changeToDead, seeing curHeath above
                // 0, resets the slots and plays E1Death instead of the final death.
                mSlotState = 3;
                InitSprite.initRemoveSlot(gameObject, kw.head, mModel.step + 3, 14, true);
                Invoke("changeToDead", 3f);
            }
            if (mSlotState == 0 && mModel.curHeath <= mModel.heath * 6 / 12)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.e6_hat2, mModel.step + 2, 17, true);
            }
            if (mSlotState == 1 && mModel.curHeath <= mModel.heath * 4 / 12)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.e2_hat, mModel.step + 3, 18, true);
            }
            if (mSlotState == 2 && mModel.curHeath <= mModel.heath * 3 / 12)
            {
                // Jumps from 2 to 5 to skip 3 and 4, which mean dying and dead throughout this
                // class.
                mSlotState = 5;
                InitSprite.initRemoveSlot(gameObject, kw.l_hand, mModel.step + 3, 11, true);
            }
            if (mSlotState == 5 && mModel.curHeath <= mModel.heath * 2 / 12)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.l_arm, mModel.step + 3, 12, true);
                InitSprite.initRemoveSlot(gameObject, kw.r_hand, mModel.step + 2, 13, true);
            }
            if (mSlotState == 6 && mModel.curHeath <= 0)
            {
                // Only this final step, with curHeath at or below 0, makes changeToDead choose
                // E2Death.
                mSlotState = 3;
                InitSprite.initRemoveSlot(gameObject, kw.head, mModel.step + 3, 15, true);
                Invoke("changeToDead", 3f);
            }
        }

        /// <summary>
        /// 更新血量点（4）
        /// </summary>
        private void updatteHeathPos4(int heath1, int heath2)
        {
            // Swaps skins at this enemy's own thresholds, then hands over to the type 2 stages,
            // which use Global.enemyHeath[2] instead of mModel.heath, so later thresholds are the
            // same for every type 3 and 4.
            if (mSlotState == -4 && mModel.curHeath <= heath1)
            {
                mSlotState = -3;
                GetComponent<SkeletonAnimation>().skeleton.SetSkin("e4_2");
            }
            if (mSlotState == -3 && mModel.curHeath <= heath2)
            {
                mSlotState = -2;
                GetComponent<SkeletonAnimation>().skeleton.SetSkin("e4_3");
            }
            // Type 4 drops e4-trash1 where types 2 and 3 drop the hat slot.
            updatteHeathPos2(Global.enemyHeath[2] * 2 / 3, Global.enemyHeath[2] * 1 / 3, "e4-trash1");
        }

        /// <summary>
        /// 更新血量点(3)
        /// </summary>
        private void updatteHeathPos3(int heath1, int heath2)
        {
            // Same flow as type 4, with e3 skins and the hat slot.
            if (mSlotState == -4 && mModel.curHeath <= heath1)
            {
                mSlotState = -3;
                GetComponent<SkeletonAnimation>().skeleton.SetSkin("e3_2");
            }
            if (mSlotState == -3 && mModel.curHeath <= heath2)
            {
                mSlotState = -2;
                GetComponent<SkeletonAnimation>().skeleton.SetSkin("e3_3");
            }
            updatteHeathPos2(Global.enemyHeath[2] * 2 / 3, Global.enemyHeath[2] * 1 / 3, kw.e2_hat);
        }

        /// <summary>
        /// 更新血量点(2)
        /// </summary>
        private void updatteHeathPos2(int heath1, int heath2, string slotS)
        {
            // Stage -2 drops the given slot with a number chosen by type (8 for type 4, 7 for type
            // 3, 5 otherwise); stage -1 drops the pelvis part and switches to skin e1, after which
            // updatteHeathPos1 handles the limbs.
            if (mSlotState == -2 && mModel.curHeath <= heath1)
            {
                mSlotState++;
                if (mModel.state == 4)
                {
                    InitSprite.initRemoveSlot(gameObject, slotS, mModel.step + 3, 8, false);
                }
                else if (mModel.state == 3)
                {
                    InitSprite.initRemoveSlot(gameObject, slotS, mModel.step + 3, 7, false);
                }
                else
                {
                    InitSprite.initRemoveSlot(gameObject, slotS, mModel.step + 3, 5, false);
                }
            }
            if (mSlotState == -1 && mModel.curHeath <= heath2)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.pelvis, mModel.step + 3, 6, false);
                GetComponent<SkeletonAnimation>().skeleton.SetSkin("e1");
            }
            updatteHeathPos1();
        }

        /// <summary>
        /// 更新血量点(1)
        /// </summary>
        private void updatteHeathPos1()
        {
            // Thresholds come from Global.enemyHeath[1] rather than mModel.heath, so limb stages
            // fire at the same absolute health for every type that ends here; negative stages
            // match nothing, so this waits until the caller reaches 0.
            if (mSlotState == 0 && mModel.curHeath <= Global.enemyHeath[1] * 2 / 3)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.right_hand, mModel.step + 3, 1, true);
            }
            if (mSlotState == 1 && mModel.curHeath <= Global.enemyHeath[1] / 3)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.right_arm, mModel.step + 3, 2, true);
                InitSprite.initRemoveSlot(gameObject, kw.left_hand, mModel.step + 2, 3, true);
            }
            if (mSlotState == 2 && mModel.curHeath <= 0)
            {
                mSlotState++;
                InitSprite.initRemoveSlot(gameObject, kw.head, mModel.step + 3, 4, true);
                Invoke("changeToDead", 3f);
            }
        }

        private void changeToDead()
        {
            // CancelInvoke drops any other pending changeToDead or backToMove, and animation speed
            // is restored in case the enemy was frozen.
            this.CancelInvoke();
            GetComponent<SkeletonAnimation>().timeScale = 1.0f;
            mSlotState = 4;
            // Every type except 5 plays E1Death; type 5 plays E2Death only at zero health,
            // otherwise resets its slots and plays E1Death for its first death.
            if (mModel.state != 5)
            {
                this.GetComponent<SkeletonAnimation>().AnimationName = "E1Death";
            }
            else
            {
                if (mModel.curHeath <= 0)
                {
                    this.GetComponent<SkeletonAnimation>().AnimationName = "E2Death";
                }
                else
                {
                    InitSprite.resetSlot(gameObject);
                    this.GetComponent<SkeletonAnimation>().AnimationName = "E1Death";
                }
            }
        }

        private void Update()
        {
            if (isFrozen)
            {
                // Thaws ten seconds after the latest freezing hit; each new freezing hit moves
                // mFrozenTime and extends the freeze.
                if (Time.time - mFrozenTime > 10f)//解冻
                {
                    isFrozen = false;
                    mFrozenTime = Time.time;
                    mColor = Color.white;
                    GetComponent<SkeletonAnimation>().GetComponent<Renderer>().material.color = Color.white;
                    GetComponent<SkeletonAnimation>().timeScale = 1.0f;
                }
            }
        }

        /// <summary>
        /// 吃塔
        /// </summary>
        private void Eat()
        {
            // Relies on mTowerGo having been set by OnTriggerEnter2D; dying and dead enemies do
            // nothing.
            if (mSlotState != 3 && mSlotState != 4)
            {
                // If the tower is already gone, backToMove is scheduled 1 s later to resume
                // walking.
                if (mTowerGo.activeSelf)
                {
                    GameObject mTile = mTowerGo.GetComponent<Tower>().mTile;
                    TowerModel mTowerModel = mTowerGo.GetComponent<Tower>().mTower;
                    // Bites when the tower is type 30, has no tile, or sits on a tile without
                    // defense.
                    if (mTowerModel.state == 30 || (mTile != null && !mTile.GetComponent<Tile>().isHasDefense || mTile == null))
                    {
                        AudioManager.Instance.PlayGEat();
                        // A tower using its super skill takes no damage, except tower types 23, 12
                        // and 26, which are always damaged.
                        if (!mTowerGo.GetComponent<Tower>().mIsSuperSkill || mTowerModel.state == 23 || mTowerModel.state == 12 || mTowerModel.state == 26)
                        {
                            mTowerModel.curHeath -= mModel.dame;
                            mTowerGo.GetComponent<Tower>().updateSkin();//更新皮肤
                            // A destroyed tower is disabled, with blood and a death sound for
                            // every tower type except 31; a surviving tower shows blood 0.75 units
                            // above its position.
                            if (mTowerModel.curHeath <= 0)
                            {
                                if (mTowerModel.state != 31)
                                {
                                    AudioManager.Instance.PlayGDeath();
                                    InitSprite.intBlood(mTowerGo.transform.position, Vector3.zero, mModel.step + 1, 100);
                                }
                                mTowerGo.GetComponent<Tower>().disable();
                            }
                            else
                            {
                                Vector2 pos = mTowerGo.transform.position;
                                pos.y += 0.75f;
                                InitSprite.intBlood(pos, Vector3.zero, mModel.step + 3, mModel.state);
                            }
                            // Flashes the tower back to white over 0.5 s after each damaging bite.
                            StartCoroutine(InitSprite.ChangeColor(0.5f, mTowerGo.gameObject, Color.white, false));
                        }
                    }
                }
                else
                {
                    Invoke("backToMove", 1f);
                }
            }
        }

        /// <summary>
        /// 攻击碰撞
        /// </summary>
        private void OnTriggerEnter2D(Collider2D col)
        {
            // Dying and dead enemies ignore all triggers, including the screen edges.
            if (mSlotState != 4 && mSlotState != 3)//死亡状态除外
            {
                if (col.tag.Equals("Tower"))
                {
                    // Remembered for any Tower contact, even one in another step, so a later Eat
                    // bites the most recently touched tower.
                    mTowerGo = col.gameObject;
                    TowerModel mTowerModel = mTowerGo.GetComponent<Tower>().mTower;
                    if (mTowerModel.step == mModel.step)
                    {
                        // These tower types are ignored on contact; type 26 is ignored except by
                        // enemy types 10 and 12, and type 37 also sets Global.statePlayer.
                        if ((mTowerModel.state == 26 && mModel.state != 10 && mModel.state != 12) || mTowerModel.state == 29 || mTowerModel.state == 32 || mTowerModel.state == 28 || mTowerModel.state == 36 || mTowerModel.state == 37)
                        {//雷达塔对敌人无影响
                            if (mTowerModel.state == 37)
                            {
                                Global.statePlayer = 1;//人质引导
                            }
                            return;
                        }
                        // Type 7 hops over the tower while walking instead of biting.
                        if (mModel.state == 7)
                        {
                            if (this.GetComponent<SkeletonAnimation>().AnimationName.Equals("E1Walk"))
                            {
                                GetComponent<Rigidbody2D>().AddForce(Vector3.up * 100);
                                GetComponent<Rigidbody2D>().AddForce(Vector3.right * 40);
                                this.GetComponent<SkeletonAnimation>().AnimationName = "E1Jump";
                                transform.GetChild(0).GetComponent<UpdateShadow>().setPos(true);
                            }
                        }
                        else if (mModel.state == 4 && mModel.curHeath > Global.enemyHeath[2] * 2 / 3)
                        {
                            this.GetComponent<SkeletonAnimation>().AnimationName = "E4Eat";
                        }
                        else if (mModel.state == 5 && mModel.curHeath <= mModel.heath * 8 / 12)
                        {
                            this.GetComponent<SkeletonAnimation>().AnimationName = "E2Eat";
                        }
                        else if (mModel.state == 9)
                        {
                            // Type 9 bites once on contact and dies at once: stage 3 blocks
                            // further hits and changeToDead sets stage 4.
                            Eat();
                            mSlotState = 3;
                            changeToDead();
                        }
                        else if (mModel.state == 12)
                        {
                            // Type 12 bites directly on contact without an eating animation.
                            Eat();
                        }
                        else
                        {
                            this.GetComponent<SkeletonAnimation>().AnimationName = "E1Eat";
                        }
                    }
                }
                else if (col.tag.Equals("LineRight"))//超出屏幕删除
                {
                    // Leaving through the right edge also sets Global.statePlayer; the left edge
                    // only disables.
                    disable();
                    Global.statePlayer = 1;//人质引导
                }
                else if (col.tag.Equals("LineLeft"))
                {
                    disable();
                }
            }
        }


        /// <summary>
        /// 吃炸弹塔
        /// </summary>
        private void Eat13()
        {
            // Stops, picks a target tower through ValriroUtil.shootTower and, if it is active,
            // fires an enemy skill of type 100 with 1 damage from the e13_rock slot toward that
            // tower's position, in that tower's step.
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            mTowerGo = ValriroUtil.shootTower(GameObject.Find("ObjectTowerPooler"));
            if (mTowerGo != null && mTowerGo.activeSelf)
            {
                TowerModel towerModel = new TowerModel();
                towerModel.dame = 1;
                towerModel.state = 100;
                towerModel.step = mTowerGo.GetComponent<Tower>().mTower.step;
                towerModel.posX = mTowerGo.GetComponent<Tower>().mTower.posX;
                //找到skeleton的插槽，虽然是相对于skeleton的坐标，但还是要把它转到世界坐标上才可以
                Slot slot = GetComponent<SkeletonAnimation>().skeleton.FindSlot("e13_rock");
                Vector3 pos = transform.TransformPoint(new Vector3(slot.bone.worldX, slot.bone.worldY, 0.0f));
                AudioManager.Instance.PlayTowerInit(towerModel.state, false);
                ObjectPoolerManager.Instance.initSkill(towerModel.state);
                GameObject go = ObjectPoolerManager.Instance.SkillEnemyPooler.GetPooledObject();
                go.GetComponent<Skill>().setEnemyState(towerModel, mTowerGo.transform.position, pos);
                go.SetActive(true);
            }
        }



        /// <summary>
        /// 减敌人血量
        /// </summary>
        /// <param name="model"></param>
        /// <param name="pos"></param>
        public void subEnemy(TowerModel model, Vector3 pos)
        {
            // Damage is applied before the stage update, so updatteHeathPos sees the new health.
            mModel.curHeath -= model.dame;
            updatteHeathPos();
            if (mModel.curHeath > 0 && !isAttack)
            {
                // Tower types 5, 34 and 27 freeze the enemy, except a type 4 still above the
                // shared two-thirds threshold; a freeze halves animation speed and tints the
                // renderer.
                if (mModel.state != 4 || (mModel.state == 4 && mModel.curHeath <= Global.enemyHeath[2] * 2 / 3))
                {
                    if (model.state == 5 || model.state == 34 || model.state == 27)
                    {
                        isFrozen = true;
                        mFrozenTime = Time.time;
                        mColor = Global.blue;
                        GetComponent<SkeletonAnimation>().timeScale = 0.5f;
                        GetComponent<SkeletonAnimation>().GetComponent<Renderer>().material.color = mColor;  
                    }
                }
                // Flashes every surviving hit, toward blue if frozen and white otherwise.
                StartCoroutine(InitSprite.ChangeColor(0.5f, this.gameObject, mColor, isAttack));
            }
        }

        /// <summary>
        /// 禁用
        /// </summary>
        public void disable()
        {
            // Pending changeToDead or backToMove calls are cancelled so they cannot fire on an
            // inactive object.
            this.CancelInvoke();
            
            // When Global.newTower is non-zero, every type except 6 and 11 spawns a copy of its
            // own type in the same step at x -7.5.
            if (Global.newTower != 0 && mModel.state != 6 && mModel.state != 11)
            {
                InitSprite.initEnemy(mModel.step, mModel.state, -7.5f);//分裂出质变体，用末尾的格子
            }
            // Types 6, 10, 12 and 13 leave no death effect; others get one from the pool at this
            // position, ordered by step.
            if (mModel.state != 6 && mModel.state != 10 && mModel.state != 12 && mModel.state != 13)
            {
                GameObject obj = ObjectPoolerManager.Instance.DeathPooler.GetPooledObject();
                obj.SetActive(true);
                obj.transform.position = transform.position;
                obj.GetComponent<SkeletonAnimation>().GetComponent<Renderer>().sortingOrder = mModel.step + 3;
            }
            // Type 10 becomes a type 11 at x 4, which walks left; type 7 moves its first child
            // back onto its position before deactivation.
            if (mModel.state == 10)
            {
                InitSprite.initEnemy(mModel.step, 11, 4f);
            }
            else if (mModel.state == 7)
            {
                transform.GetChild(0).position = transform.position;
            }
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 回到移动中
        /// </summary>
        private void backToMove()
        {
            // Resumes walking only if the tower is still gone, choosing the walk animation by type
            // and, for type 5, by which chain it is in.
            if (!mTowerGo.activeSelf)
            {
                if (mModel.state == 5 && mModel.curHeath <= mModel.heath * 8 / 12)
                {
                    this.GetComponent<SkeletonAnimation>().AnimationName = "E2Walk";
                }
                else if (mModel.state == 4)
                {
                    this.GetComponent<SkeletonAnimation>().AnimationName = "E4Walk";
                }
                else
                {
                    this.GetComponent<SkeletonAnimation>().AnimationName = "E1Walk";
                }
            }
        }
    }
}
