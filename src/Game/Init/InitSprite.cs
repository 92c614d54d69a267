/*
 * Spawns pooled game objects (enemies, towers, coins, explosions, detached body-part sprites and
 * blood) and configures each one from the per-type tables in Global. Each spawn takes an object
 * from an ObjectPoolerManager pool, activates it, and builds an EnemyModel or TowerModel from
 * table entries indexed by the type number. It then passes that model to the object's own
 * component and places the object one unit above the lane height in Global.posY. The lane number
 * (step) also sets the render sorting order, so a higher lane draws above a lower one, and enemies
 * draw above towers in the same lane. Every tower spawn deducts its price from Global.totalPrice,
 * and ChangeColor is a coroutine helper that flashes a skeleton's tint.
 */
using UnityEngine;
using Game.Model;
using Game.SpriteGame;
using System.Collections;
using DG.Tweening;
using Spine;
using Game.Controller;

namespace Game.Init
{
    public class InitSprite : MonoBehaviour
    {
  
        /// <summary>
        /// Activates a pooled coin object and forwards the state number to its CoinAndPower
        /// component. The pooled object's position is left as it is.
        /// </summary>
        public static void initCoinOrPower(int state)
        {
            GameObject temp = ObjectPoolerManager.Instance.CoinPooler.GetPooledObject();
            temp.SetActive(true);
            temp.GetComponent<CoinAndPower>().setState(state);
        }


    
        /// <summary>
        /// Spawns an enemy of type state in lane step at x = posx. Types up to 4 share one pool,
        /// and types 5 to 13 each have their own. A state above 13 matches no branch, so temp stays
        /// null and the call at SetActive throws; callers must keep state within 0..13 and inside
        /// the Global enemy tables.
        /// </summary>
        public static void initEnemy(int step, int state, float posx)
        {
            // Runs with the enemy type before any of the pools below is read.
            ObjectPoolerManager.Instance.initEnemy(state);
            GameObject temp = null;
            if (state <= 4)
            {
                temp = ObjectPoolerManager.Instance.EnemyPooler.GetPooledObject();
            }
            else if (state == 5)
            {
                temp = ObjectPoolerManager.Instance.Enemy5Pooler.GetPooledObject();
            }
            else if (state == 6)
            {
                temp = ObjectPoolerManager.Instance.Enemy6Pooler.GetPooledObject();
            }
            else if (state == 7)
            {
                temp = ObjectPoolerManager.Instance.Enemy7Pooler.GetPooledObject();
            }
            else if (state == 8)
            {
                temp = ObjectPoolerManager.Instance.Enemy8Pooler.GetPooledObject();
            }
            else if (state == 9)
            {
                temp = ObjectPoolerManager.Instance.Enemy9Pooler.GetPooledObject();
            }
            else if (state == 10)
            {
                temp = ObjectPoolerManager.Instance.Enemy10Pooler.GetPooledObject();
            }
            else if (state == 11)
            {
                temp = ObjectPoolerManager.Instance.Enemy11Pooler.GetPooledObject();
            }
            else if (state == 12)
            {
                temp = ObjectPoolerManager.Instance.Enemy12Pooler.GetPooledObject();
            }
            else if (state == 13)
            {
                temp = ObjectPoolerManager.Instance.Enemy13Pooler.GetPooledObject();
            }

            temp.SetActive(true);
            EnemyModel enemy = new EnemyModel();
            // Contact damage defaults to 1. Types 9 and 10 deal 1000 and type 12 deals 4000, and
            // these values override the default.
            enemy.dame = 1;
            if (state == 9 || state == 10)
            {
                enemy.dame = 1000;
            }
            else if (state == 12)
            {
                enemy.dame = 4000;
            }
            enemy.step = step;
            enemy.speed = Global.enemySpeed[state];
            enemy.heath = Global.enemyHeath[state];
            if (Global.isSurvival)
            {
                // Survival scaling adds base × survivalMode / 20 in integer math. For example, a
                // base of 100 in mode 3 gives 100 + 300/20 = 115. A base of 10 in mode 1 gives
                // 10/20 = 0, so small bases gain nothing until the mode is high enough.
                enemy.heath += Global.enemyHeath[state] * Global.survivalMode / 20;
            }
            enemy.state = state;
            // Current health starts at the full value, which includes any survival bonus.
            enemy.curHeath = enemy.heath;
            // Using step + 3 keeps enemies above every tower in the same lane, because towers use
            // step + 2 or lower.
            temp.GetComponent<SkeletonAnimation>().GetComponent<Renderer>().sortingOrder = step + 3;
            temp.GetComponent<Enemy>().setState(enemy);
            temp.transform.position = new Vector2(posx, Global.posY[enemy.step] + 1);
            // Pooled enemies keep the animation, tint, skin and slot alpha from their last use, so
            // all of these are reset on every spawn.
            resetEnemy(temp, state);
            resetSlot(temp);
        }

        /// <summary>
        /// SetSlotsToSetupPose puts back every slot's setup attachment and color. This is what
        /// restores the slots that initRemoveSlot hid by setting their alpha to 0.
        /// </summary>
        public static void resetSlot(GameObject go)
        {
            go.GetComponent<SkeletonAnimation>().skeleton.SetSlotsToSetupPose();
        }

        /// <summary>
        /// Restarts the looping walk animation and resets the tint to white, which clears any
        /// colour left by ChangeColor. Only types 1 to 4 get a skin here; types 3 and 4 use their
        /// "_1" skins and type 4 uses its own walk animation. Other types keep whatever skin the
        /// pooled object already had. The spawn sound is played for every type.
        /// </summary>
        static void resetEnemy(GameObject go, int state)
        {
            go.GetComponent<SkeletonAnimation>().loop = true;
            go.GetComponent<SkeletonAnimation>().AnimationName = "E1Walk";
            go.GetComponent<SkeletonAnimation>().GetComponent<Renderer>().material.color = Color.white;
            
            switch (state)
            {
                case 1:
                        go.GetComponent<SkeletonAnimation>().skeleton.SetSkin("e1");
                    break;
                case 2:
                        go.GetComponent<SkeletonAnimation>().skeleton.SetSkin("e2");
                    break;
                case 3:
                    go.GetComponent<SkeletonAnimation>().skeleton.SetSkin("e3_1");
                    break;
                case 4:
                        go.GetComponent<SkeletonAnimation>().skeleton.SetSkin("e4_1");
                    go.GetComponent<SkeletonAnimation>().AnimationName = "E4Walk";
                    break;
            }
            AudioManager.Instance.PlayEnemyInit(state);
        }

        /// <summary>
        /// This is an instance method because StartCoroutine needs a MonoBehaviour, while the other
        /// spawners are static.
        /// </summary>
        public void waitInt(TowerModel tower)
        {
            StartCoroutine(waitInt2(tower));
        }

        /// <summary>
        /// Refills the tower's health at once, waits 4 seconds, and then respawns the same model
        /// with a null tile. Because the respawn goes through initTower, the tower's price is taken
        /// from Global.totalPrice again.
        /// </summary>
        public IEnumerator waitInt2(TowerModel tower)
        {
            tower.curHeath = tower.heath;
            yield return new WaitForSeconds(4f);
            initTower(tower,null);
        }



        /// <summary>
        /// Builds a tower model for type state from the Global tower tables and takes the lane and
        /// x position from the tile. Type 30 marks the tile with isHasDefense and leaves isHasTower
        /// unchanged. Type 37 sets isHasTower to false, and every other type sets it to true.
        /// </summary>
        public static void initTower(int state, GameObject tile)
        {

            TowerModel tower = new TowerModel();
            tower.heath = Global.towerHeath[state];
            tower.ShootWaitTime = Global.towerWating[state];
            tower.dame = Global.towerDame[state];
            tower.curHeath = tower.heath;
            tower.step = tile.GetComponent<Tile>().step;
            tower.posX = tile.transform.position.x;
            tower.state = state;

            if (state == 30)
            {
                tile.GetComponent<Tile>().isHasDefense = true;
            }
            else if(state==37)
            {
                tile.GetComponent<Tile>().isHasTower = false;
            }
            else
            {
                tile.GetComponent<Tile>().isHasTower = true;
            }
            initTower(tower, tile);
        }
        /// <summary>
        /// Works like initTower(int, GameObject) but restores a saved current health instead of a
        /// full one. It adds the price to Global.totalPrice before initTower subtracts it, so the
        /// net cost is zero. For example, a price of 50 gives +50 then −50.
        /// </summary>
        public static void initTowerSurvival(int state, GameObject tile,int heath)
        {

            TowerModel tower = new TowerModel();
            tower.heath = Global.towerHeath[state];
            tower.ShootWaitTime = Global.towerWating[state];
            tower.dame = Global.towerDame[state];
            tower.curHeath = heath;
            tower.step = tile.GetComponent<Tile>().step;
            tower.posX = tile.transform.position.x;
            tower.state = state;

            if (state == 30)
            {
                tile.GetComponent<Tile>().isHasDefense = true;
            }
            else if (state == 37)
            {
                tile.GetComponent<Tile>().isHasTower = false;
            }
            else
            {
                tile.GetComponent<Tile>().isHasTower = true;
            }

            Global.totalPrice += Global.towerPrice[state];


            initTower(tower, tile);
        }

      

        /// <summary>
        /// Takes the pool matching tower.state. Types 1 to 32, 36 and 37 have pools; any other type
        /// leaves temp null, and SetActive then throws. Every path through this method charges the
        /// tower's price.
        /// </summary>
        static void initTower(TowerModel tower, GameObject tile)
        {
            ObjectPoolerManager.Instance.initTower(tower.state);
            GameObject temp = null;
            switch (tower.state)
            {
                case 1:
                    temp = ObjectPoolerManager.Instance.TowerPooler1.GetPooledObject();
                    break;
                case 2:
                    temp = ObjectPoolerManager.Instance.TowerPooler2.GetPooledObject();
                    break;
                case 3:
                    temp = ObjectPoolerManager.Instance.TowerPooler3.GetPooledObject();
                    break;
                case 4:
                    temp = ObjectPoolerManager.Instance.TowerPooler4.GetPooledObject();
                    break;
                case 5:
                    temp = ObjectPoolerManager.Instance.TowerPooler5.GetPooledObject();
                    break;
                case 6:
                    temp = ObjectPoolerManager.Instance.TowerPooler6.GetPooledObject();
                    break;
                case 7:
                    temp = ObjectPoolerManager.Instance.TowerPooler7.GetPooledObject();
                    break;
                case 8:
                    temp = ObjectPoolerManager.Instance.TowerPooler8.GetPooledObject();
                    break;
                case 9:
                    temp = ObjectPoolerManager.Instance.TowerPooler9.GetPooledObject();
                    break;
                case 10:
                    temp = ObjectPoolerManager.Instance.TowerPooler10.GetPooledObject();
                    break;
                case 11:
                    temp = ObjectPoolerManager.Instance.TowerPooler11.GetPooledObject();
                    break;
                case 12:
                    temp = ObjectPoolerManager.Instance.TowerPooler12.GetPooledObject();
                    break;
                case 13:
                    temp = ObjectPoolerManager.Instance.TowerPooler13.GetPooledObject();
                    break;
                case 14:
                    temp = ObjectPoolerManager.Instance.TowerPooler14.GetPooledObject();
                    break;
                case 15:
                    temp = ObjectPoolerManager.Instance.TowerPooler15.GetPooledObject();
                    break;
                case 16:
                    temp = ObjectPoolerManager.Instance.TowerPooler16.GetPooledObject();
                    break;
                case 17:
                    temp = ObjectPoolerManager.Instance.TowerPooler17.GetPooledObject();
                    break;
                case 18:
                    temp = ObjectPoolerManager.Instance.TowerPooler18.GetPooledObject();
                    break;
                case 19:
                    temp = ObjectPoolerManager.Instance.TowerPooler19.GetPooledObject();
                    break;
                case 20:
                    temp = ObjectPoolerManager.Instance.TowerPooler20.GetPooledObject();
                    break;
                case 21:
                    temp = ObjectPoolerManager.Instance.TowerPooler21.GetPooledObject();
                    break;
                case 22:
                    temp = ObjectPoolerManager.Instance.TowerPooler22.GetPooledObject();
                    break;
                case 23:
                    temp = ObjectPoolerManager.Instance.TowerPooler23.GetPooledObject();
                    break;
                case 24:
                    temp = ObjectPoolerManager.Instance.TowerPooler24.GetPooledObject();
                    break;
                case 25:
                    temp = ObjectPoolerManager.Instance.TowerPooler25.GetPooledObject();
                    break;
                case 26:
                    temp = ObjectPoolerManager.Instance.TowerPooler26.GetPooledObject();
                    break;
                case 27:
                    temp = ObjectPoolerManager.Instance.TowerPooler27.GetPooledObject();
                    break;
                case 28:
                    temp = ObjectPoolerManager.Instance.TowerPooler28.GetPooledObject();
                    break;
                case 29:
                    temp = ObjectPoolerManager.Instance.TowerPooler29.GetPooledObject();
                    break;
                case 30:
                    temp = ObjectPoolerManager.Instance.TowerPooler30.GetPooledObject();
                    break;
                case 31:
                    temp = ObjectPoolerManager.Instance.TowerPooler31.GetPooledObject();
                    break;
                case 32:
                    temp = ObjectPoolerManager.Instance.TowerPooler32.GetPooledObject();
                    break;
                case 36:
                    temp = ObjectPoolerManager.Instance.TowerPooler36.GetPooledObject();
                    break;
                case 37:
                    temp = ObjectPoolerManager.Instance.TowerPooler37.GetPooledObject();
                    break;
            }

            temp.SetActive(true);
            Global.totalPrice -= Global.towerPrice[tower.state];
            // Towers normally draw at step + 2. Type 30 draws at step + 1, and types 36 and 37
            // draw at step, so they sit under other towers in the lane.
            temp.GetComponent<Renderer>().sortingOrder = tower.step + 2;
            if (tower.state == 30)
            {
                temp.GetComponent<Renderer>().sortingOrder = tower.step + 1;
            }
            else if (tower.state == 36 || tower.state == 37)
            {
                temp.GetComponent<Renderer>().sortingOrder = tower.step ;
            }
           
            Vector2 pos = new Vector2(tower.posX, Global.posY[tower.step] + 1);
            // Types 36 and 37 are never tied to their tile, even when a tile was passed in.
            if (tower.state == 36 || tower.state == 37)
            {
                temp.GetComponent<Tower>().setState(tower,null) ;
            }
            else
            {
                temp.GetComponent<Tower>().setState(tower, tile);
            }
           
            temp.transform.position = pos;
            // Types 28 and 32 place the body high at y = 6, while child 0 stays at lane height.
            // That child's UpdateShadow is switched on with setPos(true).
            if (tower.state == 28 || tower.state == 32)
            {
                pos.y = 6f;
                temp.transform.position = pos;
                temp.transform.GetChild(0).position = new Vector2(pos.x, Global.posY[tower.step] + 1);
                temp.transform.GetChild(0).GetComponent<UpdateShadow>().setPos(true);
            }
        }

        /// <summary>
        /// Places one type-31 tower in each lane from 1 to 5, all at the same x. No tile is
        /// involved and no price is deducted. Global.posY therefore needs entries up to index 5.
        /// </summary>
        public static void initTower31(float posX)
        {
            for (int i = 1; i <= 5; i++)
            {
                ObjectPoolerManager.Instance.initTower(31);
                GameObject temp = ObjectPoolerManager.Instance.TowerPooler31.GetPooledObject();
                temp.SetActive(true);
                TowerModel tower = new TowerModel();
                tower.heath = Global.towerHeath[31];
                tower.ShootWaitTime = Global.towerWating[31];
                tower.dame = Global.towerDame[31];
                tower.curHeath = tower.heath;
                tower.step = i;
                tower.posX = posX;
                tower.state = 31;
                temp.GetComponent<Renderer>().sortingOrder = tower.step + 2;
                Vector2 pos = new Vector2(posX, Global.posY[tower.step] + 1);
                temp.GetComponent<Tower>().setState(tower,null);
                temp.transform.position = pos;

            }

        }
        /// <summary>
        /// Toggles the skeleton's tint between color and Global.gray every 0.1 s until time runs
        /// out or the object is deactivated, and then leaves it at color. For example, time 0.35
        /// runs four steps (color, gray, color, gray) before the final color.
        /// </summary>
        public static IEnumerator ChangeColor(float time, GameObject go, Color color, bool isAttack)
        {
            bool isBlack = false;
            isAttack = true;
            while (time > 0 && go.activeSelf)
            {
                if (!isBlack)
                {
                    isBlack = true;
                    go.GetComponent<SkeletonAnimation>().GetComponent<Renderer>().material.color = color;
                }
                else
                {
                    isBlack = false;
                    go.GetComponent<SkeletonAnimation>().GetComponent<Renderer>().material.color = Global.gray;
                }
                time -= 0.1f;
                yield return new WaitForSeconds(0.1f);
            }
            go.GetComponent<SkeletonAnimation>().GetComponent<Renderer>().material.color = color;
            isAttack = false;
        }
        /// <summary>
        /// Takes a pooled explosion and raises its position by an offset chosen by state. Types 2,
        /// 5, 11, 15, 26, 27 and 34 get no offset, type 17 gets +0.65, and types 9, 20, 22, 24, 28,
        /// 29 and 32 get +0.5. Type 36 plays the power-up sound, ends up +1.25 higher and is scaled
        /// by 2.5. Every other type gets +1.
        /// </summary>
        public static void initExplosion(Vector3 pos, int towerState, int state,int step)
        {
            GameObject temp = ObjectPoolerManager.Instance.ExplosionPooler.GetPooledObject();
            temp.SetActive(true);

            switch (state)
            {
                case 5:
                    break;
                case 2:
                    break;
                case 11:
                    break;
                case 15:
                    break;
                case 34:
                    break;
                case 27:
                    break;
                case 26:
                    break;
                case 17:
                    pos.y += 0.65f;
                    break;
                case 9:
                    pos.y += 0.5f;
                    break;
                case 20:
                    pos.y += 0.5f;
                    break;
                case 22:
                    pos.y += 0.5f;
                    break;
                case 24:
                    pos.y += 0.5f;
                    break;
                case 28:
                    pos.y += 0.5f;
                    break;
                case 29:
                    pos.y += 0.5f;
                    break;
                case 32:
                    pos.y += 0.5f;
                    break;
                case 36:
                    AudioManager.Instance.PlayGPowerUp();
                    pos.y += 1.75f;
                    pos.y -= 0.5f;
                    temp.transform.localScale =Vector3.one*2.5f;
                    break;
                default:
                    pos.y += 1f;
                    break;


            }
            // A pooled explosion may still carry the 2.5 scale from an earlier type-36 use, so
            // every other type resets its scale to one.
            if (state != 36)
            {
                temp.transform.localScale = Vector3.one;
            }
            temp.transform.position = pos;
            temp.GetComponent<Explosion>().setState(towerState, state,step);
        }
        
        /// <summary>
        /// Finds the named Spine slot and converts its bone position from skeleton space to world
        /// space with TransformPoint. It hides the slot by setting alpha 0, except for the pelvis,
        /// and puts a RemoveSlot sprite at that spot with the given sorting order. The name must
        /// match a slot, because FindSlot returns null otherwise and slot.bone then throws.
        /// </summary>
        public static void initRemoveSlot(GameObject go, string name,int order,int state,bool isBlood)
        {

            Slot slot = go.GetComponent<SkeletonAnimation>().skeleton.FindSlot(name);
            Vector3 position = go.transform.TransformPoint(new Vector3(slot.bone.worldX, slot.bone.worldY, 0f));
            Vector3 rotation = new Vector3(0f, 0f, slot.bone.rotation);
            if (!name.Equals(kw.pelvis))
            {
                slot.a = 0;
            }

            
            GameObject temp = ObjectPoolerManager.Instance.RemoveSplotPooler.GetPooledObject();
            temp.transform.position = position;
            temp.transform.eulerAngles = rotation;
            temp.GetComponent<SpriteRenderer>().sortingOrder = order;
            temp.SetActive(true);
            temp.GetComponent<RemoveSlot>().setSprite(state);

            if (isBlood)
            {
                // The blood splash reuses the same position, rotation and sorting order as the
                // detached part.
                intBlood(position, rotation, order, state);
            }
        }

        /// <summary>
        /// Shows a pooled blood splash that its Disable component hides again.
        /// </summary>
        public static void intBlood(Vector3 pos,Vector3 rot,int order,int state)
        {
            GameObject temp = ObjectPoolerManager.Instance.BloodPooler.GetPooledObject();
            temp.transform.position = pos;
            temp.transform.eulerAngles = rot;
            temp.GetComponent<SpriteRenderer>().sortingOrder = order;
            temp.SetActive(true);
            // The splash stays visible for 0.5 s.
            temp.GetComponent<Disable>().setTime(0.5f);
        }

    }


}
