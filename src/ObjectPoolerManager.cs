/*
 * Builds and holds object pools for a Unity scene. For each pool it creates a GameObject, adds an
 * ObjectPooler to it, hands it a prefab through PooledObject, then calls Initialize with a parent
 * transform. Awake publishes the component through Instance and at once builds seven general pools
 * with initData, using the Inspector-set parent. Enemy, tower and skill pools are built lazily by
 * initEnemy, initTower and initSkill. Each maps an integer state to a pooler/prefab field pair,
 * skips creation when the field already holds a pooler, and finds a scene object by name to pass
 * to Initialize. A pooler field is usable only after its matching init call or an Inspector
 * assignment.
 */
using UnityEngine;

/// <summary>
/// initData and initEnemy parent their holder objects under this component's own GameObject, so the
/// component has to sit on a scene object. Like any MonoBehaviour, it cannot be created with new.
/// </summary>
public class ObjectPoolerManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake to the component that awoke most recently. If two managers exist in a scene,
    /// the later Awake overwrites the earlier value without any check. The setter is private, so
    /// only this class assigns it.
    /// </summary>
    public static ObjectPoolerManager Instance {
        get;
        private set;
    }

    /// <summary>
    /// Unity calls Awake once when the object first becomes active, before any Start in the same
    /// scene load. Other components that read Instance from their own Awake depend on script
    /// execution order and may see null.
    /// </summary>
    private void Awake() {
        // Assigned before initData runs, so Instance is already set while the seven general pools
        // are being built.
        ObjectPoolerManager.Instance = this;
        // Only the seven general pools are built here. Enemy, tower and skill pools wait for their
        // own init methods.
        initData();
    }

    /// <summary>
    /// Passed to Initialize only by initData; the enemy, tower and skill pools use transforms found
    /// by name instead. It is read during Awake, so it has to be assigned before the object awakes.
    /// </summary>
    public Transform parent;

    // Enemy
    public ObjectPooler EnemyPooler;
    /// <summary>
    /// EnemyPooler on the line above pairs with this prefab and is the fallback pool for any state
    /// that initEnemy does not list. The numbered pairs 5 to 13 match initEnemy cases one to one,
    /// and there are no enemy pairs numbered 1 to 4.
    /// </summary>
    public GameObject EnemyPrefab;
    public ObjectPooler Enemy5Pooler;
    public GameObject Enemy5Prefab;
    public ObjectPooler Enemy6Pooler;
    public GameObject Enemy6Prefab;
    public ObjectPooler Enemy7Pooler;
    public GameObject Enemy7Prefab;
    public ObjectPooler Enemy8Pooler;
    public GameObject Enemy8Prefab;
    public ObjectPooler Enemy9Pooler;
    public GameObject Enemy9Prefab;
    public ObjectPooler Enemy10Pooler;
    public GameObject Enemy10Prefab;
    public ObjectPooler Enemy11Pooler;
    public GameObject Enemy11Prefab;
    public ObjectPooler Enemy12Pooler;
    public GameObject Enemy12Prefab;
    public ObjectPooler Enemy13Pooler;
    public GameObject Enemy13Prefab;

    // General
    public ObjectPooler ExplosionPooler;
    /// <summary>
    /// initData replaces ExplosionPooler and CoinPooler unconditionally in Awake, so any Inspector
    /// value in these pooler fields is overwritten. Only the prefab fields need to be set.
    /// </summary>
    public GameObject ExplosionPrefab;
    public ObjectPooler CoinPooler;
    public GameObject CoinPrefab;


    // Tower
    public ObjectPooler TowerPooler1;
    /// <summary>
    /// Each TowerPoolerN is paired with TowerPrefabN by initTower and stays null until initTower(N)
    /// runs. If one is assigned in the Inspector, initTower keeps it and builds nothing for that
    /// state.
    /// </summary>
    public ObjectPooler TowerPooler2;
    public ObjectPooler TowerPooler3;
    public ObjectPooler TowerPooler4;
    public ObjectPooler TowerPooler5;
    public ObjectPooler TowerPooler6;
    public ObjectPooler TowerPooler7;
    public ObjectPooler TowerPooler8;
    public ObjectPooler TowerPooler9;
    public ObjectPooler TowerPooler10;
    public ObjectPooler TowerPooler11;
    public ObjectPooler TowerPooler12;
    public ObjectPooler TowerPooler13;
    public ObjectPooler TowerPooler14;
    public ObjectPooler TowerPooler15;
    public ObjectPooler TowerPooler16;
    public ObjectPooler TowerPooler17;
    public ObjectPooler TowerPooler18;
    public ObjectPooler TowerPooler19;
    public ObjectPooler TowerPooler20;
    public ObjectPooler TowerPooler21;
    public ObjectPooler TowerPooler22;
    public ObjectPooler TowerPooler23;
    public ObjectPooler TowerPooler24;
    public ObjectPooler TowerPooler25;
    public ObjectPooler TowerPooler26;
    public ObjectPooler TowerPooler27;
    public ObjectPooler TowerPooler28;
    public ObjectPooler TowerPooler29;
    public ObjectPooler TowerPooler30;
    public ObjectPooler TowerPooler31;
    public ObjectPooler TowerPooler32;
    /// <summary>
    /// Numbering jumps from 32 to 36, and initTower has no case for 33 to 35, so those states get
    /// no pool.
    /// </summary>
    public ObjectPooler TowerPooler36;
    public ObjectPooler TowerPooler37;

    /// <summary>
    /// A prefab must be assigned before the matching initTower call, because its reference is
    /// stored in PooledObject only when the pooler is created. Changing a prefab field afterwards
    /// does not change an existing pool.
    /// </summary>
    public GameObject TowerPrefab1;
    public GameObject TowerPrefab2;
    public GameObject TowerPrefab3;
    public GameObject TowerPrefab4;
    public GameObject TowerPrefab5;
    public GameObject TowerPrefab6;
    public GameObject TowerPrefab7;
    public GameObject TowerPrefab8;
    public GameObject TowerPrefab9;
    public GameObject TowerPrefab10;
    public GameObject TowerPrefab11;
    public GameObject TowerPrefab12;
    public GameObject TowerPrefab13;
    public GameObject TowerPrefab14;
    public GameObject TowerPrefab15;
    public GameObject TowerPrefab16;
    public GameObject TowerPrefab17;
    public GameObject TowerPrefab18;
    public GameObject TowerPrefab19;
    public GameObject TowerPrefab20;
    public GameObject TowerPrefab21;
    public GameObject TowerPrefab22;
    public GameObject TowerPrefab23;
    public GameObject TowerPrefab24;
    public GameObject TowerPrefab25;
    public GameObject TowerPrefab26;
    public GameObject TowerPrefab27;
    public GameObject TowerPrefab28;
    public GameObject TowerPrefab29;
    public GameObject TowerPrefab30;
    public GameObject TowerPrefab31;
    public GameObject TowerPrefab32;
    public GameObject TowerPrefab36;
    public GameObject TowerPrefab37;

    // Skill 
    public ObjectPooler SkillPooler1;
    /// <summary>
    /// Skill pooler numbers are not a one-to-one map of initSkill states. States 3 and 4 reuse
    /// SkillPooler1, 11 reuses SkillPooler2, and 28 and 32 reuse SkillPooler22, and those numbers
    /// have no field of their own.
    /// </summary>
    public ObjectPooler SkillPooler2;
    public ObjectPooler SkillPooler5;
    public ObjectPooler SkillPooler6;
    public ObjectPooler SkillPooler7;
    public ObjectPooler SkillPooler8;
    public ObjectPooler SkillPooler9;
    public ObjectPooler SkillPooler10;
    public ObjectPooler SkillPooler13;
    public ObjectPooler SkillPooler14;
    public ObjectPooler SkillPooler15;
    public ObjectPooler SkillPooler16;
    public ObjectPooler SkillPooler17;
    public ObjectPooler SkillPooler18;
    public ObjectPooler SkillPooler19;
    public ObjectPooler SkillPooler22;
    public ObjectPooler SkillPooler26;
    public ObjectPooler SkillPooler29;
    public ObjectPooler SkillPooler31;
    public ObjectPooler SkillPooler33;
    public ObjectPooler SkillPooler34;
    public ObjectPooler SkillPooler35;
    /// <summary>
    /// Pool used only by initSkill state 100.
    /// </summary>
    public ObjectPooler SkillEnemyPooler;
    /// <summary>
    /// Pool for every initSkill state that has no case of its own, such as 12, 20 or 0.
    /// </summary>
    public ObjectPooler SkillGeneralPooler;


    // Skill Tower


    public GameObject SkillPrefab1;
    /// <summary>
    /// Each skill prefab pairs with the pooler of the same number. SkillPrefab31 is declared
    /// further down but is used the same way, by initSkill state 31.
    /// </summary>
    public GameObject SkillPrefab2;
    public GameObject SkillPrefab5;
    public GameObject SkillPrefab6;
    public GameObject SkillPrefab7;
    public GameObject SkillPrefab8;
    public GameObject SkillPrefab9;
    public GameObject SkillPrefab10;
    public GameObject SkillPrefab13;
    public GameObject SkillPrefab14;
    public GameObject SkillPrefab15;
    public GameObject SkillPrefab16;
    public GameObject SkillPrefab17;
    public GameObject SkillPrefab18;
    public GameObject SkillPrefab19;
    public GameObject SkillPrefab22;
    public GameObject SkillPrefab26;
    public GameObject SkillPrefab29;
    public GameObject SkillPrefab33;
    public GameObject SkillPrefab34;
    public GameObject SkillPrefab35;



    public GameObject SkillPrefab31;
    /// <summary>
    /// Used by initSkill for state 100 only. SkillGeneralPrefab below serves the default branch.
    /// </summary>
    public GameObject SkillEnemyPrefab;
    public GameObject SkillGeneralPrefab;

    // Effect
    public ObjectPooler SunPooler;
    /// <summary>
    /// initData rebuilds the Sun, Death, Audio, RemoveSplot and Blood poolers in Awake, so only
    /// their prefabs come from the Inspector.
    /// </summary>
    public GameObject SunPrefab;
    public ObjectPooler DeathPooler;
    public GameObject DeathPrefab;
    public ObjectPooler AudioPooler;
    public GameObject AudioPrefab;
    public ObjectPooler RemoveSplotPooler;
    public GameObject RemoveSplotPrefab;
    public ObjectPooler BloodPooler;
    public GameObject BloodPrefab;



    /// <summary>
    /// Builds the seven general pools in a fixed order: Blood, Coin, RemoveSplot, Explosion, Sun,
    /// Death, Audio. There is no null check here. A second call makes seven more holder objects and
    /// replaces the pooler fields, leaving the earlier poolers in the scene with no reference from
    /// this class.
    /// </summary>
    public void initData() {
        // Each pool gets its own GameObject, named after its field, to carry the ObjectPooler
        // component. temp is reused for each pool in turn.
        GameObject temp = new GameObject("BloodPooler");
        BloodPooler = temp.AddComponent<ObjectPooler>();
        // PooledObject is assigned before Initialize, so Initialize already sees the prefab.
        // Swapping the two lines would call Initialize while PooledObject still held its default.
        BloodPooler.PooledObject = BloodPrefab;
        // Holder objects go under this manager's transform, while the parent field is what
        // Initialize receives, so the two can be different objects.
        temp.transform.parent = this.gameObject.transform;
        // If parent was never assigned, null is passed here. Whether that is accepted depends on
        // ObjectPooler.
        BloodPooler.Initialize(parent);

        // Coin, RemoveSplot, Explosion, Sun, Death and Audio repeat the Blood steps exactly, each
        // with its own pooler and prefab field.
        temp = new GameObject("CoinPooler");
        CoinPooler = temp.AddComponent<ObjectPooler>();
        CoinPooler.PooledObject = CoinPrefab;
        temp.transform.parent = this.gameObject.transform;
        CoinPooler.Initialize(parent);

        temp = new GameObject("RemoveSplotPooler");
        RemoveSplotPooler = temp.AddComponent<ObjectPooler>();
        RemoveSplotPooler.PooledObject = RemoveSplotPrefab;
        temp.transform.parent = this.gameObject.transform;
        RemoveSplotPooler.Initialize(parent);

        temp = new GameObject("ExplosionPooler");
        ExplosionPooler = temp.AddComponent<ObjectPooler>();
        ExplosionPooler.PooledObject = ExplosionPrefab;
        temp.transform.parent = this.gameObject.transform;
        ExplosionPooler.Initialize(parent);

        temp = new GameObject("SunPooler");
        SunPooler = temp.AddComponent<ObjectPooler>();
        SunPooler.PooledObject = SunPrefab;
        temp.transform.parent = this.gameObject.transform;
        SunPooler.Initialize(parent);

        temp = new GameObject("DeathPooler");
        DeathPooler = temp.AddComponent<ObjectPooler>();
        DeathPooler.PooledObject = DeathPrefab;
        temp.transform.parent = this.gameObject.transform;
        DeathPooler.Initialize(parent);

        // Audio is built last. None of the seven blocks reads anything set by another, so their
        // order carries no dependency.
        temp = new GameObject("AudioPooler");
        AudioPooler = temp.AddComponent<ObjectPooler>();
        AudioPooler.PooledObject = AudioPrefab;
        temp.transform.parent = this.gameObject.transform;
        AudioPooler.Initialize(parent);
    }

    /// <summary>
    /// Lazily creates the enemy pool for state. Values 5 to 13 select Enemy5Pooler through
    /// Enemy13Pooler with their prefabs; any other value, including 1 to 4, 0 or negatives, selects
    /// EnemyPooler with EnemyPrefab. A pool is built only when its field is null, so repeat calls
    /// are no-ops and an Inspector-assigned pooler is kept. Example: initEnemy(7) twice builds
    /// Enemy7Pooler once, and initEnemy(3) then initEnemy(40) both land on EnemyPooler and build it
    /// once.
    /// </summary>
    public void initEnemy(int state) {
        // temp only carries the new holder inside a case and stays null when no pool is built.
        GameObject temp = null;
        switch (state) {
            case 5:
                // Unity's overloaded == treats a destroyed ObjectPooler as null, so a pool whose
                // component was destroyed is rebuilt here.
                if (Enemy5Pooler == null) {
                    temp = new GameObject("Enemy5Pooler");
                    Enemy5Pooler = temp.AddComponent<ObjectPooler>();
                    Enemy5Pooler.PooledObject = Enemy5Prefab;
                    // Enemy holders are parented under this manager; tower and skill holders are
                    // not.
                    temp.transform.parent = this.gameObject.transform;
                    // The Initialize parent is found by name on each creation. GameObject.Find
                    // only sees active objects, so ObjectEnemyPooler must exist and be active, or
                    // .transform throws. By then the field is already set, so a later call with
                    // the same state skips creation.
                    Enemy5Pooler.Initialize(GameObject.Find("ObjectEnemyPooler").transform);
                }
                break;
            case 6:
                if (Enemy6Pooler == null) {
                    temp = new GameObject("Enemy6Pooler");
                    Enemy6Pooler = temp.AddComponent<ObjectPooler>();
                    Enemy6Pooler.PooledObject = Enemy6Prefab;
                    temp.transform.parent = this.gameObject.transform;
                    Enemy6Pooler.Initialize(GameObject.Find("ObjectEnemyPooler").transform);
                }
                break;
            case 7:
                if (Enemy7Pooler == null) {
                    temp = new GameObject("Enemy7Pooler");
                    Enemy7Pooler = temp.AddComponent<ObjectPooler>();
                    Enemy7Pooler.PooledObject = Enemy7Prefab;
                    temp.transform.parent = this.gameObject.transform;
                    Enemy7Pooler.Initialize(GameObject.Find("ObjectEnemyPooler").transform);
                }
                break;
            case 8:
                if (Enemy8Pooler == null) {
                    temp = new GameObject("Enemy8Pooler");
                    Enemy8Pooler = temp.AddComponent<ObjectPooler>();
                    Enemy8Pooler.PooledObject = Enemy8Prefab;
                    temp.transform.parent = this.gameObject.transform;
                    Enemy8Pooler.Initialize(GameObject.Find("ObjectEnemyPooler").transform);
                }
                break;
            case 9:
                if (Enemy9Pooler == null) {
                    temp = new GameObject("Enemy9Pooler");
                    Enemy9Pooler = temp.AddComponent<ObjectPooler>();
                    Enemy9Pooler.PooledObject = Enemy9Prefab;
                    temp.transform.parent = this.gameObject.transform;
                    Enemy9Pooler.Initialize(GameObject.Find("ObjectEnemyPooler").transform);
                }
                break;
            case 10:
                if (Enemy10Pooler == null) {
                    temp = new GameObject("Enemy10Pooler");
                    Enemy10Pooler = temp.AddComponent<ObjectPooler>();
                    Enemy10Pooler.PooledObject = Enemy10Prefab;
                    temp.transform.parent = this.gameObject.transform;
                    Enemy10Pooler.Initialize(GameObject.Find("ObjectEnemyPooler").transform);
                }
                break;
            case 11:
                if (Enemy11Pooler == null) {
                    temp = new GameObject("Enemy11Pooler");
                    Enemy11Pooler = temp.AddComponent<ObjectPooler>();
                    Enemy11Pooler.PooledObject = Enemy11Prefab;
                    temp.transform.parent = this.gameObject.transform;
                    Enemy11Pooler.Initialize(GameObject.Find("ObjectEnemyPooler").transform);
                }
                break;
            case 12:
                if (Enemy12Pooler == null) {
                    temp = new GameObject("Enemy12Pooler");
                    Enemy12Pooler = temp.AddComponent<ObjectPooler>();
                    Enemy12Pooler.PooledObject = Enemy12Prefab;
                    temp.transform.parent = this.gameObject.transform;
                    Enemy12Pooler.Initialize(GameObject.Find("ObjectEnemyPooler").transform);
                }
                break;
            case 13:
                if (Enemy13Pooler == null) {
                    temp = new GameObject("Enemy13Pooler");
                    Enemy13Pooler = temp.AddComponent<ObjectPooler>();
                    Enemy13Pooler.PooledObject = Enemy13Prefab;
                    temp.transform.parent = this.gameObject.transform;
                    Enemy13Pooler.Initialize(GameObject.Find("ObjectEnemyPooler").transform);
                }
                break;
            // Catches every state not listed above, so all unlisted values share the single
            // EnemyPooler.
            default:
                if (EnemyPooler == null) {
                    temp = new GameObject("EnemyPooler");
                    EnemyPooler = temp.AddComponent<ObjectPooler>();
                    EnemyPooler.PooledObject = EnemyPrefab;
                    temp.transform.parent = this.gameObject.transform;
                    EnemyPooler.Initialize(GameObject.Find("ObjectEnemyPooler").transform);
                }
                break;
        }
    }
    /// <summary>
    /// Lazily creates the tower pool for states 1 to 32, 36 or 37, pairing TowerPoolerN with
    /// TowerPrefabN. The first switch only reads the current field into temp, and the second builds
    /// a pool when temp is null. A new tower number must be added to both switches. A case present
    /// only in the second would see temp null on every call and rebuild the pool each time,
    /// replacing the field.
    /// </summary>
    public void initTower(int state) {
        // Stays null both for a listed state whose pool is not yet built and for a state with no
        // case, such as 33 or 0.
        ObjectPooler temp = null;
        switch (state) {
            case 1: temp = TowerPooler1; break;
            case 2: temp = TowerPooler2; break;
            case 3: temp = TowerPooler3; break;
            case 4: temp = TowerPooler4; break;
            case 5: temp = TowerPooler5; break;
            case 6: temp = TowerPooler6; break;
            case 7: temp = TowerPooler7; break;
            case 8: temp = TowerPooler8; break;
            case 9: temp = TowerPooler9; break;
            case 10: temp = TowerPooler10; break;
            case 11: temp = TowerPooler11; break;
            case 12: temp = TowerPooler12; break;
            case 13: temp = TowerPooler13; break;
            case 14: temp = TowerPooler14; break;
            case 15: temp = TowerPooler15; break;
            case 16: temp = TowerPooler16; break;
            case 17: temp = TowerPooler17; break;
            case 18: temp = TowerPooler18; break;
            case 19: temp = TowerPooler19; break;
            case 20: temp = TowerPooler20; break;
            case 21: temp = TowerPooler21; break;
            case 22: temp = TowerPooler22; break;
            case 23: temp = TowerPooler23; break;
            case 24: temp = TowerPooler24; break;
            case 25: temp = TowerPooler25; break;
            case 26: temp = TowerPooler26; break;
            case 27: temp = TowerPooler27; break;
            case 28: temp = TowerPooler28; break;
            case 29: temp = TowerPooler29; break;
            case 30: temp = TowerPooler30; break;
            case 31: temp = TowerPooler31; break;
            case 32: temp = TowerPooler32; break;
            // The jump from 32 to 36 matches the declared fields, so states 33 to 35 leave temp
            // null.
            case 36: temp = TowerPooler36; break;
            case 37: temp = TowerPooler37; break;
        }

        if (temp == null) {
            // The holder is created before the second switch picks a case. A state with no case,
            // such as 34, still leaves an empty TowerPooler object and assigns no field. All tower
            // holders share this name and are not parented under the manager, so they sit at the
            // scene root.
            GameObject holder = new GameObject("TowerPooler");

            // Mirrors the first switch case for case. After a call for a listed state, the field
            // read there is non-null, so later calls skip this whole block.
            switch (state) {

                case 1:
                    TowerPooler1 = holder.AddComponent<ObjectPooler>();
                    TowerPooler1.PooledObject = TowerPrefab1;
                    // Requires an active object named ObjectTowerPooler. If none exists,
                    // GameObject.Find returns null and .transform throws NullReferenceException.
                    // By then the component has already been added to holder, but the field keeps
                    // that component only because the assignment came first.
                    TowerPooler1.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 2:
                    TowerPooler2 = holder.AddComponent<ObjectPooler>();
                    TowerPooler2.PooledObject = TowerPrefab2;
                    // Same lookup by name as case 1: every tower case needs an active
                    // ObjectTowerPooler in the scene.
                    TowerPooler2.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 3:
                    TowerPooler3 = holder.AddComponent<ObjectPooler>();
                    TowerPooler3.PooledObject = TowerPrefab3;
                    TowerPooler3.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 4:
                    TowerPooler4 = holder.AddComponent<ObjectPooler>();
                    TowerPooler4.PooledObject = TowerPrefab4;
                    TowerPooler4.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 5:
                    TowerPooler5 = holder.AddComponent<ObjectPooler>();
                    TowerPooler5.PooledObject = TowerPrefab5;
                    TowerPooler5.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 6:
                    TowerPooler6 = holder.AddComponent<ObjectPooler>();
                    TowerPooler6.PooledObject = TowerPrefab6;
                    TowerPooler6.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 7:
                    TowerPooler7 = holder.AddComponent<ObjectPooler>();
                    TowerPooler7.PooledObject = TowerPrefab7;
                    TowerPooler7.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 8:
                    TowerPooler8 = holder.AddComponent<ObjectPooler>();
                    TowerPooler8.PooledObject = TowerPrefab8;
                    TowerPooler8.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 9:
                    TowerPooler9 = holder.AddComponent<ObjectPooler>();
                    TowerPooler9.PooledObject = TowerPrefab9;
                    TowerPooler9.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 10:
                    TowerPooler10 = holder.AddComponent<ObjectPooler>();
                    TowerPooler10.PooledObject = TowerPrefab10;
                    TowerPooler10.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 11:
                    TowerPooler11 = holder.AddComponent<ObjectPooler>();
                    TowerPooler11.PooledObject = TowerPrefab11;
                    TowerPooler11.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 12:
                    TowerPooler12 = holder.AddComponent<ObjectPooler>();
                    TowerPooler12.PooledObject = TowerPrefab12;
                    TowerPooler12.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 13:
                    TowerPooler13 = holder.AddComponent<ObjectPooler>();
                    TowerPooler13.PooledObject = TowerPrefab13;
                    TowerPooler13.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 14:
                    TowerPooler14 = holder.AddComponent<ObjectPooler>();
                    TowerPooler14.PooledObject = TowerPrefab14;
                    TowerPooler14.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 15:
                    TowerPooler15 = holder.AddComponent<ObjectPooler>();
                    TowerPooler15.PooledObject = TowerPrefab15;
                    TowerPooler15.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 16:
                    TowerPooler16 = holder.AddComponent<ObjectPooler>();
                    TowerPooler16.PooledObject = TowerPrefab16;
                    TowerPooler16.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 17:
                    TowerPooler17 = holder.AddComponent<ObjectPooler>();
                    TowerPooler17.PooledObject = TowerPrefab17;
                    TowerPooler17.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 18:
                    TowerPooler18 = holder.AddComponent<ObjectPooler>();
                    TowerPooler18.PooledObject = TowerPrefab18;
                    TowerPooler18.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 19:
                    TowerPooler19 = holder.AddComponent<ObjectPooler>();
                    TowerPooler19.PooledObject = TowerPrefab19;
                    TowerPooler19.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 20:
                    TowerPooler20 = holder.AddComponent<ObjectPooler>();
                    TowerPooler20.PooledObject = TowerPrefab20;
                    TowerPooler20.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 21:
                    TowerPooler21 = holder.AddComponent<ObjectPooler>();
                    TowerPooler21.PooledObject = TowerPrefab21;
                    TowerPooler21.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 22:
                    TowerPooler22 = holder.AddComponent<ObjectPooler>();
                    TowerPooler22.PooledObject = TowerPrefab22;
                    TowerPooler22.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 23:
                    TowerPooler23 = holder.AddComponent<ObjectPooler>();
                    TowerPooler23.PooledObject = TowerPrefab23;
                    TowerPooler23.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 24:
                    TowerPooler24 = holder.AddComponent<ObjectPooler>();
                    TowerPooler24.PooledObject = TowerPrefab24;
                    TowerPooler24.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 25:
                    TowerPooler25 = holder.AddComponent<ObjectPooler>();
                    TowerPooler25.PooledObject = TowerPrefab25;
                    TowerPooler25.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 26:
                    TowerPooler26 = holder.AddComponent<ObjectPooler>();
                    TowerPooler26.PooledObject = TowerPrefab26;
                    TowerPooler26.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 27:
                    TowerPooler27 = holder.AddComponent<ObjectPooler>();
                    TowerPooler27.PooledObject = TowerPrefab27;
                    TowerPooler27.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 28:
                    TowerPooler28 = holder.AddComponent<ObjectPooler>();
                    TowerPooler28.PooledObject = TowerPrefab28;
                    TowerPooler28.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 29:
                    TowerPooler29 = holder.AddComponent<ObjectPooler>();
                    TowerPooler29.PooledObject = TowerPrefab29;
                    TowerPooler29.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 30:
                    TowerPooler30 = holder.AddComponent<ObjectPooler>();
                    TowerPooler30.PooledObject = TowerPrefab30;
                    TowerPooler30.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 31:
                    TowerPooler31 = holder.AddComponent<ObjectPooler>();
                    TowerPooler31.PooledObject = TowerPrefab31;
                    TowerPooler31.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 32:
                    TowerPooler32 = holder.AddComponent<ObjectPooler>();
                    TowerPooler32.PooledObject = TowerPrefab32;
                    TowerPooler32.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                // Cases 36 and 37 use TowerPrefab36 and TowerPrefab37, which are declared right
                // after TowerPrefab32.
                case 36:
                    TowerPooler36 = holder.AddComponent<ObjectPooler>();
                    TowerPooler36.PooledObject = TowerPrefab36;
                    TowerPooler36.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
                case 37:
                    TowerPooler37 = holder.AddComponent<ObjectPooler>();
                    TowerPooler37.PooledObject = TowerPrefab37;
                    TowerPooler37.Initialize(GameObject.Find("ObjectTowerPooler").transform);
                    break;
            }

        }

    }
    /// <summary>
    /// Lazily creates the pool for a skill state, and several states share one pool. States 1, 3
    /// and 4 use SkillPooler1 with SkillPrefab1; 2 and 11 use SkillPooler2; 22, 28 and 32 use
    /// SkillPooler22; 100 uses SkillEnemyPooler; every unlisted state uses SkillGeneralPooler.
    /// Because both switches send a shared state to the same field, the first call for any member
    /// of a group builds the pool. Example: initSkill(3) builds SkillPooler1 from SkillPrefab1, and
    /// initSkill(1) afterwards finds it non-null and does nothing.
    /// </summary>
    public void initSkill(int state) {
        // Because of the default branch, temp is read from some field for every state. Unlike
        // initTower, every state therefore ends with a pool.
        ObjectPooler temp = null;
        switch (state) {
            case 1: temp = SkillPooler1; break;
            case 2: temp = SkillPooler2; break;
            case 3: temp = SkillPooler1; break;
            case 4: temp = SkillPooler1; break;
            case 5: temp = SkillPooler5; break;
            case 6: temp = SkillPooler6; break;
            case 7: temp = SkillPooler7; break;
            case 8: temp = SkillPooler8; break;
            case 9: temp = SkillPooler9; break;
            case 10: temp = SkillPooler10; break;
            case 11: temp = SkillPooler2; break;
            case 13: temp = SkillPooler13; break;
            case 14: temp = SkillPooler14; break;
            case 15: temp = SkillPooler15; break;
            case 16: temp = SkillPooler16; break;
            case 17: temp = SkillPooler17; break;
            case 18: temp = SkillPooler18; break;
            case 19: temp = SkillPooler19; break;
            case 22: temp = SkillPooler22; break;
            // Case order does not matter here: 32 and 28 are listed out of numeric order but match
            // by value.
            case 32: temp = SkillPooler22; break;
            case 26: temp = SkillPooler26; break;
            case 29: temp = SkillPooler29; break;
            case 28: temp = SkillPooler22; break;
            case 31: temp = SkillPooler31; break;
            case 33: temp = SkillPooler33; break;
            case 34: temp = SkillPooler34; break;
            case 35: temp = SkillPooler35; break;
            case 100: temp = SkillEnemyPooler; break;
            // Any state without a case, for example 12, 20 or 0, reads SkillGeneralPooler, so all
            // such states share one pool built from SkillGeneralPrefab.
            default: temp = SkillGeneralPooler; break;
        }

        // When adding a shared state, both switches must name the same field. If the second switch
        // built a different field than the first reads, this check would stay true and a new pool
        // would be built on every call.
        if (temp == null) {
            // All skill holders share this name and, like tower holders, are created at the scene
            // root rather than under the manager.
            GameObject holder = new GameObject("SkillPooler");
            switch (state) {
                case 1:
                    SkillPooler1 = holder.AddComponent<ObjectPooler>();
                    SkillPooler1.PooledObject = SkillPrefab1;
                    // Requires an active object named ObjectSkillPooler. GameObject.Find returns
                    // null otherwise, and .transform throws after the field has already been set.
                    SkillPooler1.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 2:
                    SkillPooler2 = holder.AddComponent<ObjectPooler>();
                    SkillPooler2.PooledObject = SkillPrefab2;
                    SkillPooler2.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                // Case 3 builds exactly what case 1 builds, so whichever of 1, 3 or 4 comes first
                // creates SkillPooler1.
                case 3:
                    SkillPooler1 = holder.AddComponent<ObjectPooler>();
                    SkillPooler1.PooledObject = SkillPrefab1;
                    SkillPooler1.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 4:
                    SkillPooler1 = holder.AddComponent<ObjectPooler>();
                    SkillPooler1.PooledObject = SkillPrefab1;
                    SkillPooler1.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 5:
                    SkillPooler5 = holder.AddComponent<ObjectPooler>();
                    SkillPooler5.PooledObject = SkillPrefab5;
                    SkillPooler5.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 6:
                    SkillPooler6 = holder.AddComponent<ObjectPooler>();
                    SkillPooler6.PooledObject = SkillPrefab6;
                    SkillPooler6.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 7:
                    SkillPooler7 = holder.AddComponent<ObjectPooler>();
                    SkillPooler7.PooledObject = SkillPrefab7;
                    SkillPooler7.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 8:
                    SkillPooler8 = holder.AddComponent<ObjectPooler>();
                    SkillPooler8.PooledObject = SkillPrefab8;
                    SkillPooler8.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 9:
                    SkillPooler9 = holder.AddComponent<ObjectPooler>();
                    SkillPooler9.PooledObject = SkillPrefab9;
                    SkillPooler9.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 10:
                    SkillPooler10 = holder.AddComponent<ObjectPooler>();
                    SkillPooler10.PooledObject = SkillPrefab10;
                    SkillPooler10.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                // Case 11 builds SkillPooler2 from SkillPrefab2, the same pool as state 2.
                case 11:
                    SkillPooler2 = holder.AddComponent<ObjectPooler>();
                    SkillPooler2.PooledObject = SkillPrefab2;
                    SkillPooler2.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 13:
                    SkillPooler13 = holder.AddComponent<ObjectPooler>();
                    SkillPooler13.PooledObject = SkillPrefab13;
                    SkillPooler13.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 14:
                    SkillPooler14 = holder.AddComponent<ObjectPooler>();
                    SkillPooler14.PooledObject = SkillPrefab14;
                    SkillPooler14.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 15:
                    SkillPooler15 = holder.AddComponent<ObjectPooler>();
                    SkillPooler15.PooledObject = SkillPrefab15;
                    SkillPooler15.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 16:
                    SkillPooler16 = holder.AddComponent<ObjectPooler>();
                    SkillPooler16.PooledObject = SkillPrefab16;
                    SkillPooler16.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 17:
                    SkillPooler17 = holder.AddComponent<ObjectPooler>();
                    SkillPooler17.PooledObject = SkillPrefab17;
                    SkillPooler17.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 18:
                    SkillPooler18 = holder.AddComponent<ObjectPooler>();
                    SkillPooler18.PooledObject = SkillPrefab18;
                    SkillPooler18.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 19:
                    SkillPooler19 = holder.AddComponent<ObjectPooler>();
                    SkillPooler19.PooledObject = SkillPrefab19;
                    SkillPooler19.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 22:
                    SkillPooler22 = holder.AddComponent<ObjectPooler>();
                    SkillPooler22.PooledObject = SkillPrefab22;
                    SkillPooler22.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                // States 32 and 28 both build SkillPooler22 from SkillPrefab22, so the first of
                // 22, 28 or 32 to arrive creates the shared pool.
                case 32:
                    SkillPooler22 = holder.AddComponent<ObjectPooler>();
                    SkillPooler22.PooledObject = SkillPrefab22;
                    SkillPooler22.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 26:
                    SkillPooler26 = holder.AddComponent<ObjectPooler>();
                    SkillPooler26.PooledObject = SkillPrefab26;
                    SkillPooler26.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 28:
                    SkillPooler22 = holder.AddComponent<ObjectPooler>();
                    SkillPooler22.PooledObject = SkillPrefab22;
                    SkillPooler22.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 29:
                    SkillPooler29 = holder.AddComponent<ObjectPooler>();
                    SkillPooler29.PooledObject = SkillPrefab29;
                    SkillPooler29.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 31:
                    SkillPooler31 = holder.AddComponent<ObjectPooler>();
                    SkillPooler31.PooledObject = SkillPrefab31;
                    SkillPooler31.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 33:
                    SkillPooler33 = holder.AddComponent<ObjectPooler>();
                    SkillPooler33.PooledObject = SkillPrefab33;
                    SkillPooler33.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 34:
                    SkillPooler34 = holder.AddComponent<ObjectPooler>();
                    SkillPooler34.PooledObject = SkillPrefab34;
                    SkillPooler34.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                case 35:
                    SkillPooler35 = holder.AddComponent<ObjectPooler>();
                    SkillPooler35.PooledObject = SkillPrefab35;
                    SkillPooler35.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                // State 100 has its own field and prefab and shares with no numbered skill.
                case 100:
                    SkillEnemyPooler = holder.AddComponent<ObjectPooler>();
                    SkillEnemyPooler.PooledObject = SkillEnemyPrefab;
                    SkillEnemyPooler.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
                // Reached for the same unlisted states as the first switch's default, which keeps
                // both switches in step for SkillGeneralPooler.
                default:
                    SkillGeneralPooler = holder.AddComponent<ObjectPooler>();
                    SkillGeneralPooler.PooledObject = SkillGeneralPrefab;
                    SkillGeneralPooler.Initialize(GameObject.Find("ObjectSkillPooler").transform);
                    break;
            }
        }

    }
}
