/*
 * Spawns tower skill objects from object pools and places them by lane. initSkill routes a
 * TowerModel by its state to a helper; each helper picks one or more lane steps and hands them to
 * initGeneralSkill. initGeneralSkill takes a pooled object, sets its sort order, collider and
 * position, activates it and passes step, model and super flag to its Skill component. Several
 * helpers keep a rotating counter in tower.level between calls, so the same model must be passed
 * on every fire for the pattern to advance. initSkill2 is a separate path for states 33 to 35 that
 * uses Skill2 and takes damage from Global tables.
 */
using Game.Model;
using Game.SpriteGame;
using UnityEngine;
namespace Game.Init {
    public class InitSkill : MonoBehaviour {
        /// <summary>
        /// Spawns a Skill2 object for states 33, 34 or 35 at pos. Damage comes from
        /// Global.towerDame, or Global.towerSuperDame for the super form, both indexed by state. A
        /// fresh TowerModel carries state and damage to Skill2.setState.
        /// </summary>
        public static void initSkill2(Vector2 pos, int state, bool isSuper)
        {
            ObjectPoolerManager.Instance.initSkill(state);
            GameObject obj = null;
            TowerModel tower = new TowerModel();
            tower.state = state;
            if (!isSuper)
            {
                tower.dame = Global.towerDame[state];
            }
            else
            {
                tower.dame = Global.towerSuperDame[state];
            }
            switch (state)
            {
                case 33:
                    obj = ObjectPoolerManager.Instance.SkillPooler33.GetPooledObject();
                    break;
                case 34:
                    obj = ObjectPoolerManager.Instance.SkillPooler34.GetPooledObject();
                    break;
                case 35:
                    obj = ObjectPoolerManager.Instance.SkillPooler35.GetPooledObject();
                    break;
            }
            obj.SetActive(true);
            obj.transform.position = pos;
            obj.GetComponent<Skill2>().setState(tower);
        }
        /// <summary>
        /// Dispatches by tower.state. States 8, 10, 13, 22 and 28 fire with step 0, which
        /// initGeneralSkill places on the tower's own lane. States 20 and 21 share initSkill21, and
        /// 14 and 15 share initSkill14_15. Any other state without a helper fires on tower.step.
        /// </summary>
        public static void initSkill(TowerModel tower, bool isSuper)
        {
            switch (tower.state)
            {
                case 6:
                    initSkill6(tower, isSuper);
                    break;
                case 7:
                    initSkill7(tower, isSuper);
                    break;
                case 8:
                    initGeneralSkill(0, tower, isSuper);
                    break;
                case 10:
                    initGeneralSkill(0, tower, isSuper);
                    break;
                case 13:
                    initSkill13(tower, isSuper);
                    break;
                case 14:
                    initSkill14_15(tower, isSuper);
                    break;
                case 15:
                    initSkill14_15(tower, isSuper);
                    break;
                case 19:
                    initSkill19(tower, isSuper);
                    break;
                case 21:
                    initSkill21(tower, isSuper);
                    break;
                case 20:
                    initSkill21(tower, isSuper);
                    break;
                case 22:
                    initGeneralSkill(0, tower, isSuper);
                    break;
                case 32:
                    // State 32 passes true whatever isSuper is, so Skill.setState always receives
                    // the super flag for it.
                    initGeneralSkill(0, tower, true);
                    break;
                case 28:
                    initGeneralSkill(0, tower, isSuper);
                    break;
                default:
                    initGeneralSkill(tower.step, tower, isSuper);
                    break;
            }
        }
        /// <summary>
        /// Normal fire lands on the tower's own lane. Super fire uses tower.level as a rotating
        /// index from 0 to 9 into ValriroUtil.getEnemyPos and aims at the returned object's
        /// position with step 0. The index advances even when nothing is returned, so level 9 tries
        /// index 9 and then wraps to 0.
        /// </summary>
        static void initSkill21(TowerModel tower, bool isSuper)
        {
            if (!isSuper)
            {
                initGeneralSkill(tower.step, tower, isSuper);
            }
            else
            {
                GameObject enemyPos = ValriroUtil.getEnemyPos(tower.level);
                if (enemyPos != null)
                {
                    // initGeneralSkill moves super shots of states 20 and 21 to targetPosX and
                    // targetPosY, so both must be set before the call.
                    tower.targetPosX = enemyPos.transform.position.x;
                    tower.targetPosY = enemyPos.transform.position.y;
                    initGeneralSkill(0, tower, isSuper);
                }
                tower.level++;
                if (tower.level == 10)
                {
                    tower.level = 0;
                }
            }
        }
        /// <summary>
        /// Fires eight shots on the tower's own lane, setting tower.level to 0 through 7 before
        /// each call, and leaves level at 0 for later fires.
        /// </summary>
        private static void initSkill19(TowerModel tower, bool isSuper)
        {
            for (int i = 0; i < 8; i++)
            {
                tower.level = i;
                initGeneralSkill(0, tower, isSuper);
            }
            tower.level = 0;
        }

        /// <summary>
        /// Super fire tries ValriroUtil.getEnemyPos for indices 0 to 9 and fires once for each
        /// object returned, storing its position as the target. Normal fire asks
        /// ValriroUtil.getNearEnemy for tower.step from the point (posX, Global.posY[step]), and
        /// fires nothing when null comes back.
        /// </summary>
        static void initSkill14_15(TowerModel tower, bool isSuper)
        {
            if (isSuper)
            {
                for (int i = 0; i < 10; i++)
                {
                    GameObject enemyPos = ValriroUtil.getEnemyPos(i);
                    if (enemyPos != null)
                    {
                        tower.targetPosX = enemyPos.transform.position.x;
                        tower.targetPosY = enemyPos.transform.position.y;
                        // The enemy's own step is passed, so a super shot lands on that enemy's
                        // lane, provided the step is between 0 and 5.
                        initGeneralSkill(enemyPos.GetComponent<Enemy>().mModel.step, tower, isSuper);
                    }
                }
            }
            else
            {
                GameObject enemyPos = ValriroUtil.getNearEnemy(tower.step, new Vector2(tower.posX, Global.posY[tower.step]));
                if (enemyPos != null)
                {
                    tower.targetPosX = enemyPos.transform.position.x;
                    tower.targetPosY = enemyPos.transform.position.y;
                    initGeneralSkill(tower.step, tower, isSuper);
                }
            }
        }
        static void initSkill13(TowerModel tower, bool isSuper)
        {
            initGeneralSkill(0, tower, isSuper);
        }

        /// <summary>
        /// Super fire uses tower.level as a six-step cycle of one lane up, own lane, one down, one
        /// down, own lane, one up. For tower.step 3, levels 0 to 5 give lanes 2, 3, 4, 4, 3, 2.
        /// Normal fire hits the tower's lane and both neighbours at once. A step + 1 of 6 falls
        /// outside 0 to 5, so initGeneralSkill ignores it.
        /// </summary>
        static void initSkill7(TowerModel tower, bool isSuper)
        {
            if (isSuper)
            {
                int step = 0;
                if (tower.level == 0 || tower.level == 5)
                {
                    step = tower.step - 1;
                }
                else if (tower.level == 1 || tower.level == 4)
                {
                    step = tower.step;
                }
                else if (tower.level == 2 || tower.level == 3)
                {
                    step = tower.step + 1;
                }
                // As in initSkill6, a computed step of 0 is shifted to -1, which spawns nothing.
                if (step == 0)
                {
                    step = -1;
                }
                initGeneralSkill(step, tower, isSuper);
                tower.level++;
                if (tower.level == 6)
                {
                    tower.level = 0;
                }
            }
            else
            {
                initGeneralSkill(tower.step, tower, isSuper);
                initGeneralSkill(tower.step + 1, tower, isSuper);
                // Lane 1 has no lane above it; step 0 would mean the own lane again.
                if (tower.step > 1)
                {
                    initGeneralSkill(tower.step - 1, tower, isSuper);
                }
            }
        }

        /// <summary>
        /// Normal fire hits the tower's lane. Super fire cycles tower.level through 0 to 4. Levels
        /// 0 and 2 hit the own lane, levels 1 and 3 hit one lane below and one above, and level 4
        /// hits two below and two above; the second shot of each pair goes through the final call.
        /// For tower.step 3, levels 0 to 4 give 3; 4 and 2; 3; 4 and 2; 5 and 1.
        /// </summary>
        static void initSkill6(TowerModel tower, bool isSuper)
        {
            int step = tower.step;
            if (isSuper)
            {
                if (tower.level == 1 || tower.level == 3)
                {
                    step = tower.step + 1;
                    initGeneralSkill(step, tower, isSuper);
                    step = tower.step - 1;
                }
                else if (tower.level == 4)
                {
                    step = tower.step + 2;
                    initGeneralSkill(step, tower, isSuper);
                    step = tower.step - 2;
                }
                tower.level++;
                if (tower.level == 5)
                {
                    tower.level = 0;
                }
            }
            // initGeneralSkill reads step 0 as the tower's own lane. A computed lane 0, such as
            // tower.step 2 minus 2, is therefore turned into -1 and dropped rather than firing on
            // the own lane.
            if (step == 0)
            {
                step = -1;
            }
            initGeneralSkill(step, tower, isSuper);
        }

        /// <summary>
        /// Spawns one skill object for a step from 0 to 5; any other step, such as the -1 that
        /// callers produce, spawns nothing. The base position is the tower's x and the lane's y
        /// plus 1, with step 0 using the tower's own lane. Three switches on tower.state then
        /// choose the pool, the sort order and the per-state offsets or collider shapes, after
        /// which the object is activated, placed and given its state.
        /// </summary>
        static void initGeneralSkill(int step, TowerModel tower, bool isSuper)
		{
            if (step >= 0 && step <= 5)
            {
                // Example: posX 3 and lane y -1 give the base (3, 0), and the default case below
                // shifts it to (2.5, 1).
                Vector2 pos = new Vector2(tower.posX, Global.posY[step] + 1);
                if (step == 0)
                {
                    pos = new Vector2(tower.posX, Global.posY[tower.step] + 1);
                }
                ObjectPoolerManager.Instance.initSkill(tower.state);
                GameObject obj = null;
                // States 3 and 4 share state 1's pool, state 11 shares state 2's, and states 28
                // and 32 share state 22's. Unlisted states such as 12 or 24 use the general pool.
                switch (tower.state)
                {
                    case 1:
                        obj = ObjectPoolerManager.Instance.SkillPooler1.GetPooledObject();
                        break;
                    case 2:
                        obj = ObjectPoolerManager.Instance.SkillPooler2.GetPooledObject();
                        break;
                    case 3:
                        obj = ObjectPoolerManager.Instance.SkillPooler1.GetPooledObject();
                        break;
                    case 4:
                        obj = ObjectPoolerManager.Instance.SkillPooler1.GetPooledObject();
                        break;
                    case 5:
                        obj = ObjectPoolerManager.Instance.SkillPooler5.GetPooledObject();
                        break;
                    case 6:
                        obj = ObjectPoolerManager.Instance.SkillPooler6.GetPooledObject();
                        break;
                    case 7:
                        obj = ObjectPoolerManager.Instance.SkillPooler7.GetPooledObject();
                        break;
                    case 8:
                        obj = ObjectPoolerManager.Instance.SkillPooler8.GetPooledObject();
                        break;
                    case 9:
                        obj = ObjectPoolerManager.Instance.SkillPooler9.GetPooledObject();
                        break;
                    case 10:
                        obj = ObjectPoolerManager.Instance.SkillPooler10.GetPooledObject();
                        break;
                    case 11:
                        obj = ObjectPoolerManager.Instance.SkillPooler2.GetPooledObject();
                        break;
                    case 13:
                        obj = ObjectPoolerManager.Instance.SkillPooler13.GetPooledObject();
                        break;
                    case 14:
                        obj = ObjectPoolerManager.Instance.SkillPooler14.GetPooledObject();
                        break;
                    case 15:
                        obj = ObjectPoolerManager.Instance.SkillPooler15.GetPooledObject();
                        break;
                    case 16:
                        obj = ObjectPoolerManager.Instance.SkillPooler16.GetPooledObject();
                        break;
                    case 17:
                        obj = ObjectPoolerManager.Instance.SkillPooler17.GetPooledObject();
                        break;
                    case 18:
                        obj = ObjectPoolerManager.Instance.SkillPooler18.GetPooledObject();
                        break;
                    case 19:
                        obj = ObjectPoolerManager.Instance.SkillPooler19.GetPooledObject();
                        break;
                    case 22:
                        obj = ObjectPoolerManager.Instance.SkillPooler22.GetPooledObject();
                        break;
                    case 32:
                        obj = ObjectPoolerManager.Instance.SkillPooler22.GetPooledObject();
                        break;
                    case 26:
                        obj = ObjectPoolerManager.Instance.SkillPooler26.GetPooledObject();
                        break;
                    case 28:
                        obj = ObjectPoolerManager.Instance.SkillPooler22.GetPooledObject();
                        break;
                    case 29:
                        obj = ObjectPoolerManager.Instance.SkillPooler29.GetPooledObject();
                        break;
                    case 31:
                        obj = ObjectPoolerManager.Instance.SkillPooler31.GetPooledObject();
                        break;
                    case 100: // enemy
                        obj = ObjectPoolerManager.Instance.SkillEnemyPooler.GetPooledObject();
                        break;
                    default:
                        obj = ObjectPoolerManager.Instance.SkillGeneralPooler.GetPooledObject();
                        break;
                }
                // States 2 and 11, and super state 10, get sort order 50. States 9, 22, 26, 28, 29
                // and 32 get tower.step + 1, normal state 10 gets tower.step - 3, and all others
                // get tower.step + 3. For tower.step 2 these give 3, -1 and 5.
                switch (tower.state)
                {
                    case 2:
                        obj.GetComponent<SkeletonAnimation>().GetComponent<Renderer>().sortingOrder = 50;
                        break;
                    case 11:
                        obj.GetComponent<SkeletonAnimation>().GetComponent<Renderer>().sortingOrder = 50;
                        break;
                    case 9:
                        obj.GetComponent<SkeletonAnimation>().GetComponent<Renderer>().sortingOrder = tower.step + 1;
                        break;
                    case 10:
                        if (!isSuper)
                        {
                            obj.GetComponent<SkeletonAnimation>().GetComponent<Renderer>().sortingOrder = tower.step - 3;
                        }
                        else
                        {
                            obj.GetComponent<SkeletonAnimation>().GetComponent<Renderer>().sortingOrder = 50;
                        }
                        break;
                    case 22:
                        obj.GetComponent<SkeletonAnimation>().GetComponent<Renderer>().sortingOrder = tower.step + 1;
                        break;
                    case 32:
                        obj.GetComponent<SkeletonAnimation>().GetComponent<Renderer>().sortingOrder = tower.step + 1;
                        break;
                    case 28:
                        obj.GetComponent<SkeletonAnimation>().GetComponent<Renderer>().sortingOrder = tower.step + 1;
                        break;
                    case 26:
                        obj.GetComponent<SkeletonAnimation>().GetComponent<Renderer>().sortingOrder = tower.step + 1;
                        break;
                    case 29:
                        obj.GetComponent<SkeletonAnimation>().GetComponent<Renderer>().sortingOrder = tower.step + 1;
                        break;
                    default:
                        obj.GetComponent<SkeletonAnimation>().GetComponent<Renderer>().sortingOrder = tower.step + 3;
                        break;
                }
                switch (tower.state)
                {
                    case 2:
                        // For state 2, level 100 replaces the lane position with the stored
                        // target.
                        if (tower.level == 100)
                        {
                            pos.x = tower.targetPosX;
                            pos.y = tower.targetPosY;
                        }
                        break;
                    case 9:
                        pos.x = pos.x - 0.5f;
                        if (isSuper)
                        {
                            pos.y += Random.Range(-0.5f, 0.5f);
                        }
                        break;
                    case 8:
                        // Super widens the square hit box from 0.7 to 1.35 and moves its centre x
                        // from -0.65 to -0.35. In both forms the object sits one unit higher and
                        // half a unit to the left.
                        if (isSuper)
                        {
                            obj.GetComponent<BoxCollider2D>().size = new Vector2(1.35f, 1.35f);
                            obj.GetComponent<BoxCollider2D>().offset = new Vector2(-0.35f, 0);
                        }
                        else
                        {
                            obj.GetComponent<BoxCollider2D>().size = new Vector2(0.7f, 0.7f);
                            obj.GetComponent<BoxCollider2D>().offset = new Vector2(-0.65f, 0);
                        }
                        pos.y = pos.y + 1;
                        pos.x = pos.x - 0.5f;
                        break;
                    case 10:
                        // Super state 10 ignores the lane and moves to the object that
                        // ValriroUtil.getFistEnemy returns, taking that enemy's step for setState.
                        // When null is returned, the method exits before activation or placement,
                        // so nothing fires.
                        if (isSuper)
                        {
                            obj.GetComponent<BoxCollider2D>().size = new Vector2(1.0f, 2);
                            GameObject enemy = ValriroUtil.getFistEnemy();
                            if (enemy != null)
                            {
                                step = enemy.GetComponent<Enemy>().mModel.step;
                                pos = enemy.transform.position;
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            // Levels 100 and 101 give a tall, narrow hit box; any other level
                            // gives a wide, flat one.
                            if(tower.level == 100 || tower.level == 101) {
                                obj.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 1.2f);
                            } else {
                                obj.GetComponent<BoxCollider2D>().size = new Vector2(1.74f, 0.2f);
                            }
                        }
                        break;
                    case 13:
                        if (isSuper)
                        {
                            // Super state 13 starts eight units above the base instead of one.
                            pos.y += 8;
                        }
                        else
                        {
                            pos.y = pos.y + 1;
                        }
                        break;
                    case 14:
                        pos.y = pos.y + Random.Range(-0.5f, 0.5f) + 1;
                        pos.x = pos.x - 0.5f;
                        break;
                    case 15:
                        pos.y = pos.y + Random.Range(-0.5f, 0.5f) + 1;
                        pos.x = pos.x - 0.5f;
                        break;
                    case 17:
                        pos.y = pos.y + 0.7f;
                        if (!isSuper)
                        {
                            pos.x = pos.x - 0.7f;
                        }
                        else
                        {
                            pos.x = pos.x - 0.3f;
                        }
                        break;
                    case 18:
                        if (!isSuper)
                        {
                            pos.y = pos.y + 0.75f;
                        }
                        else
                        {
                            pos.y = pos.y + 0.75f + Random.Range(-0.5f, 0.5f);
                        }
                        pos.x = pos.x - 0.6f;
                        break;
                    case 19:
                        pos.y = pos.y + 1;
                        break;
                    case 21:
                        // For states 20 and 21, only super shots replace the lane position with
                        // the target stored by initSkill21.
                        if (isSuper)
                        {
                            pos.y = tower.targetPosY;
                            pos.x = tower.targetPosX;
                        }
                        break;
                    case 20:
                        if (isSuper)
                        {
                            pos.y = tower.targetPosY;
                            pos.x = tower.targetPosX;
                        }
                        break;
                    case 22:
                        // State 22 uses collider radius 8 when super and 2 otherwise, while state
                        // 32 always uses 8 and state 28 always uses 2.
                        if (isSuper)
                        {
                            obj.GetComponent<CircleCollider2D>().radius = 8;
                        }
                        else
                        {
                            obj.GetComponent<CircleCollider2D>().radius = 2;
                        }
                        break;
                    case 32:
                        obj.GetComponent<CircleCollider2D>().radius = 8;
                        break;
                    case 28:
                        obj.GetComponent<CircleCollider2D>().radius = 2;
                        break;
                    // States 24, 25, 27 and 29 keep the base position and skip the default shift.
                    case 24:
                        break;
                    case 25:
                        break;
                    case 26:
                        pos.y = pos.y + 0.2f;
                        pos.x = pos.x + 0.2f;
                        break;
                    case 27:
                        break;
                    case 29:
                        break;
                    case 31:
                        pos.y = pos.y + 0.5f;
                        break;
                    default:
                        pos.y = pos.y + 1;
                        pos.x = pos.x - 0.5f;
                        break;
                }
                obj.SetActive(true);
                obj.transform.position = pos;
                // setState receives the step exactly as passed, so step 0 stays 0 even though the
                // position used tower.step. Only super state 10 replaces the step, using the
                // target enemy's step.
                obj.GetComponent<Skill>().setState(step, tower, isSuper);
            }
        }
    }
}
