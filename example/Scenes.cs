// The scene layouts that the engine's editor would hold: every object, name, tag, layer, child and
// component field that the scripts look up, with blank placeholder art (named empty sprites,
// silent clips, skeleton data holding only animation lengths and events).
using System.Linq;
using System.Reflection;
using Game.Controller;
using Game.Init;
using Game.Screen;
using Game.SpriteGame;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The engine builds each scene by running the builder registered under its name, so the
    /// objects exist before their scripts start.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Must run before the first SceneManager.LoadScene, as Program.Main does.
        /// </summary>
        public static void register()
        {
            // Suns, sun-like skills and coins on the Sun layer pass through enemies instead of
            // colliding with them.
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Sun"), LayerMask.NameToLayer("Enemy"));
            Engine.registerScene("Splash", () =>
            {
                camera();
                obj("Splash").AddComponent<SplashManager>();
            });
            Engine.registerScene("Home", home);
            Engine.registerScene("Menu", menu);
            Engine.registerScene("NewTower", newTower);
            Engine.registerScene("Main", main);
            // Store is registered with nothing in it, so loading it gives an empty scene.
            Engine.registerScene("Store", () => { });
        }

        static void home()
        {
            // Each scene builds its camera first so Camera.main exists for the scripts.
            camera();
            GameObject go = obj("Home");
            Home home = go.AddComponent<Home>();
            home.click = audio("Click");
            // Buttons here are bare Image objects, and the scripts call their methods through
            // Player.click.
            home.btnSound = button("btnSound");
            home.btnMusic = button("btnMusic");
            adsOff(go);
        }

        static void menu()
        {
            camera();
            GameObject go = obj("Menu");
            Menu menu = go.AddComponent<Menu>();
            menu.txtStar = text("txtStar", null);
            menu.pnMap = obj("pnMap");
            // Twelve map entries, Map1 to Map12, each with Star1 to Star3 images and a Level text,
            // under the names the menu script looks up.
            for (int i = 1; i <= 12; i++)
            {
                GameObject map = obj("Map" + i, menu.pnMap);
                map.AddComponent<Image>();
                for (int s = 1; s <= 3; s++)
                {
                    obj("Star" + s, map).AddComponent<Image>();
                }
                text("Level", map);
            }
            menu.bg = obj("bg");
            menu.bg.AddComponent<SpriteRenderer>();
            menu.click = audio("Click");
            menu.touch = audio("Touch");
            fill(menu);
            adsOff(go);
        }

        static void newTower()
        {
            camera();
            GameObject script = obj("Script");
            InitNewTower preview = script.AddComponent<InitNewTower>();
            script.AddComponent<InitSprite>();
            adsOff(script);
            // field also puts AudioManager on Script and returns the Tiles parent.
            preview.tile = field(script);
            preview.txtStatus = text("txtStatus", null);
        }

        static void main()
        {
            camera().AddComponent<CameraShake>();
            // The components share one object so they can reach each other with GetComponent, as
            // DrapAndDrop does to read Init's txtPrice.
            GameObject script = obj("Script");
            Init init = script.AddComponent<Init>();
            InitCanvas canvas = script.AddComponent<InitCanvas>();
            InitResult result = script.AddComponent<InitResult>();
            script.AddComponent<InitSprite>();
            InitBackground background = script.AddComponent<InitBackground>();
            AlertText alert = script.AddComponent<AlertText>();
            script.AddComponent<DrapAndDrop>();
            Guild guild = script.AddComponent<Guild>();
            adsOff(script);
            // Both fields hold the same Tiles parent.
            init.tiles = init.mtile = field(script);

            init.txtPrice = text("txtPrice", null);
            // DrapAndDrop.updateSunPos passes this position through ScreenToWorldPoint as the spot
            // collected suns fly to, so at zero they would head for the screen's bottom-left
            // corner.
            init.txtPrice.transform.position = new Vector3(80, 690, 0);
            init.txtCoin = text("txtCoin", null);
            init.txtPower = text("txtPower", null);
            // One Text is shared by Init and Guild; it stays hidden unless Guild's Start shows a
            // hint on map 1.
            init.txtGuild = guild.txtGuild = text("txtGuild", null);
            init.txtGuild.gameObject.SetActive(false);
            init.pnWave = obj("pnWave");
            init.pnWave.SetActive(false);
            // These are parented directly rather than built through obj, so their local positions
            // are not reset to zero.
            init.imgWaveOn = new GameObject("imgWaveOn", typeof(RectTransform));
            init.imgWaveOn.transform.parent = init.pnWave.transform;
            init.imgDog = new GameObject("imgDog", typeof(RectTransform));
            init.imgDog.transform.parent = init.pnWave.transform;
            init.enemiesInit = obj("enemiesInit");
            // x is -11 + (i % 7) * 0.5, so i = 0 and i = 7 both sit at -11 and i = 6 and i = 13
            // both sit at -8. That gives seven spawn points used twice each, all at y 0.
            for (int i = 0; i < 14; i++)
            {
                obj("EnemyInit" + i, init.enemiesInit, -11 + (i % 7) * 0.5f, 0);
            }
            init.bgSound = audio("BGSound");

            canvas.pnTower = obj("pnTower");
            // Ten tower slots, Slot1 to Slot10, each with Target, Icon and Price children and a
            // hidden Wating child holding a Seconds text.
            for (int i = 1; i <= 10; i++)
            {
                GameObject slot = obj("Slot" + i, canvas.pnTower);
                slot.AddComponent<Image>();
                obj("Target", slot).AddComponent<Image>();
                obj("Icon", slot).AddComponent<Image>();
                text("Price", slot);
                GameObject wating = obj("Wating", slot);
                wating.AddComponent<TowerWating>();
                text("Seconds", wating);
                wating.SetActive(false);
            }
            canvas.pnBottom = obj("pnBottom");
            for (int i = 1; i <= 7; i++)
            {
                GameObject slot = obj("Bottom" + i, canvas.pnBottom);
                obj("Icon", slot).AddComponent<Image>();
                text("Price", slot);
                obj("Selected", slot).SetActive(false);
            }
            text("txtSurvival", canvas.pnBottom).gameObject.SetActive(false);
            canvas.pnBottom.SetActive(false);
            canvas.pnOption = obj("pnOption");
            // Thirty-one options, Option0 to Option30, numbered from zero, unlike the slots.
            for (int i = 0; i < 31; i++)
            {
                GameObject option = obj("Option" + i, canvas.pnOption);
                obj("Icon", option).AddComponent<Image>();
                text("Price", option);
            }
            obj("btnPlay", canvas.pnOption);
            canvas.pnOption.SetActive(false);
            canvas.pnMenu = obj("pnMenu");
            canvas.pnMenu.SetActive(false);
            // target() registers a new asset on each call, so this is a separate prefab from the
            // towers' target.
            canvas.mGenerateGoPre = target();
            // button returns a GameObject, so a Button is added to fill InitCanvas's Button
            // fields.
            canvas.btnForWard = button("btnForWard").AddComponent<Button>();
            canvas.btnPause = button("btnPause").AddComponent<Button>();
            canvas.btnMusic = button("btnMusic").AddComponent<Button>();
            obj("Icon", canvas.btnMusic.gameObject).AddComponent<Image>();
            canvas.btnSound = button("btnSound").AddComponent<Button>();
            obj("Icon", canvas.btnSound.gameObject).AddComponent<Image>();
            fill(canvas);

            result.pnResult = obj("pnResult");
            result.txtStatus = text("txtStatus", result.pnResult);
            result.txtPlusStar = text("txtPlusStar", result.pnResult);
            result.Star1 = obj("Star1", result.pnResult).AddComponent<Image>();
            result.Star2 = obj("Star2", result.pnResult).AddComponent<Image>();
            result.Star3 = obj("Star3", result.pnResult).AddComponent<Image>();
            result.pnResult.SetActive(false);

            background.bg1 = obj("bg1");
            background.bg2 = obj("bg2");
            background.bg3 = obj("bg3");
            foreach (GameObject bg in new[] { background.bg1, background.bg2, background.bg3 })
            {
                // Sprite names follow the object names: bg1_1, bg2_1 and bg3_1.
                bg.AddComponent<SpriteRenderer>().sprite = sprite(bg.name + "_1");
            }
            fill(background);
            alert.txtAlert = text("txtAlert", null);
            alert.txtAlert.gameObject.SetActive(false);
        }

        /// <summary>
        /// The play field shared by NewTower and Main: pools with their prefabs, the lane ends and
        /// the 5 x 9 tile grid, which it returns.
        /// </summary>
        static GameObject field(GameObject script)
        {
            // Gives AudioManager a blank half-second clip for each clip field.
            fill(script.AddComponent<AudioManager>());
            ObjectPoolerManager manager = obj("ObjectPoolerManager").AddComponent<ObjectPoolerManager>();
            manager.parent = obj("Effects").transform;
            // Every tower prefab receives this one target prefab.
            GameObject targetPre = target();
            foreach (FieldInfo f in typeof(ObjectPoolerManager).GetFields())
            {
                // The number is every digit in the field name joined together, so TowerPrefab12
                // gives 12 and a name with no digits gives 0.
                string digits = new string(f.Name.Where(char.IsDigit).ToArray());
                int i = digits.Length > 0 ? int.Parse(digits) : 0;
                if (f.Name.StartsWith("TowerPrefab"))
                {
                    f.SetValue(manager, towerPrefab(i, targetPre));
                }
                else if (f.Name.StartsWith("SkillPrefab"))
                {
                    // Skill2 becomes a sun-like prefab, 33 and above use Skill2 components, 22
                    // gets a circle collider, and the rest get a small box.
                    f.SetValue(manager, i == 2 ? sunPrefab("Skill2") : i >= 33 ? skill2Prefab(i) : skillPrefab("Skill" + i, i == 22));
                }
                else if (f.Name.StartsWith("Enemy") && f.Name.EndsWith("Prefab"))
                {
                    // A field named EnemyPrefab, with no digit, is built as enemy type 1.
                    f.SetValue(manager, enemyPrefab(i == 0 ? 1 : i));
                }
            }
            manager.SkillEnemyPrefab = skillPrefab("SkillEnemy", false);
            manager.SkillGeneralPrefab = skillPrefab("SkillGeneral", false);
            // Resized after creation because skillPrefab always makes a 0.5 by 0.5 box.
            manager.SkillGeneralPrefab.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
            manager.SunPrefab = sunPrefab("Sun");
            // The first name is the animation the effect starts with; each name becomes a
            // half-second animation with a finish event.
            manager.ExplosionPrefab = effect("Explosion", "1", "2_11", "5_15_27", "6_13_26", "7", "8", "9_20_22_24_28_29_32", "10", "12_21", "14", "16_18", "17", "19", "25", "PowerUp");
            manager.DeathPrefab = effect("Death", "Death");
            GameObject coin = obj("Coin");
            // The Sun layer is the layer DrapAndDrop's OverlapPoint searches, so coins and power
            // can be tapped to collect them.
            coin.layer = LayerMask.NameToLayer("Sun");
            coin.AddComponent<SpriteRenderer>();
            box(coin, 0.8f, 0.8f);
            fill(coin.AddComponent<CoinAndPower>());
            manager.CoinPrefab = Engine.asset(coin);
            // AudioManager.play needs both the AudioSource and the Disable on each pooled audio
            // object.
            manager.AudioPrefab = Engine.asset(new GameObject("Audio", typeof(AudioSource), typeof(Disable)));
            manager.BloodPrefab = Engine.asset(new GameObject("Blood", typeof(SpriteRenderer), typeof(Disable)));
            manager.RemoveSplotPrefab = Engine.asset(new GameObject("RemoveSlot", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(RemoveSlot)));
            fill(manager.RemoveSplotPrefab.GetComponent<RemoveSlot>());

            obj("ObjectEnemyPooler");
            obj("ObjectTowerPooler");
            obj("ObjectSkillPooler");
            // Lane ends sit at x = -13 and x = 7.5, 0.5 wide and 12 tall, and scripts find them by
            // tag.
            box(obj("LineLeft", null, -13, 0), 0.5f, 12).gameObject.tag = "LineLeft";
            box(obj("LineRight", null, 7.5f, 0), 0.5f, 12).gameObject.tag = "LineRight";
            GameObject tiles = obj("Tiles");
            // Five lanes of nine tiles give 45 tiles: lane 3, column 2 sits at x = -2, y =
            // Global.posY[3] + 1. Lanes are numbered 1 to 5, so posY needs an index 5.
            for (int step = 1; step <= 5; step++)
            {
                for (int col = 0; col < 9; col++)
                {
                    GameObject tile = obj("Tile", tiles, -4 + col, Global.posY[step] + 1);
                    tile.layer = LayerMask.NameToLayer("Tile");
                    // Fully transparent, so tiles take pointer hits without drawing anything.
                    tile.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                    box(tile, 1, 1.2f);
                    tile.AddComponent<Tile>().step = step;
                }
            }
            return tiles;
        }

        static GameObject enemyPrefab(int state)
        {
            // Each add gives an animation name, its length in seconds, and timed events as (time,
            // name) pairs.
            SkeletonDataAsset data = new SkeletonDataAsset()
                .add("E1Walk", 1, (0, "Walk")).add("E2Walk", 1, (0, "Walk")).add("E4Walk", 1, (0, "Walk"))
                .add("E1Eat", 1, (0.5f, "Eat")).add("E2Eat", 1, (0.5f, "Eat")).add("E4Eat", 1, (0.5f, "Eat"))
                .add("E1Death", 1, (0.3f, "Explosion"), (1, "Death"));
            if (state == 5)
            {
                // The first death of type 5 is faked: it gets up again.
                data.add("E1Death", 1.5f, (1.5f, "ReLive")).add("E2Death", 1, (0.3f, "Explosion"), (1, "Death"));
            }
            else if (state == 7)
            {
                // Type 7 walks with a 1.2-second animation that raises Run at its start and has a
                // one-second jump with three events.
                data.add("E1Walk", 1.2f, (0, "Run")).add("E1Jump", 1, (0.4f, "Jump1"), (0.6f, "Jump2"), (1, "Jump3"));
            }
            else if (state == 13)
            {
                // Type 13 eats on a 3-second cycle, with its Eat event at 1 second.
                data.add("E1Eat", 3, (1, "Eat"));
            }
            GameObject go = obj("Enemy" + state);
            go.tag = "Enemy";
            go.layer = LayerMask.NameToLayer("Enemy");
            skeleton(go, "E1Walk", data);
            body(go);
            // The offset lifts the 2-high box so it spans from 0.5 below the origin to 1.5 above
            // it.
            box(go, 0.8f, 2).offset = new Vector2(0, 0.5f);
            go.AddComponent<Enemy>();
            shadow(go);
            return Engine.asset(go);
        }

        /// <summary>
        /// Towers 2, 11, 25, 26, 27 and 29 act from their idle animation; 13 and 20 start ready
        /// to fire.
        /// </summary>
        static GameObject towerPrefab(int state, GameObject targetPre)
        {
            SkeletonDataAsset data = new SkeletonDataAsset()
                .add("Attack", 0.5f, (0.25f, "Attack"), (0.5f, "Idie"))
                .add("SuperAttack", 0.5f, (0.25f, "Attack"), (0.5f, "Idie"))
                .add("Super", 2, (0.4f, "SuperSkill"), (0.8f, "SuperSkill"), (1.2f, "SuperSkill"), (1.6f, "SuperSkill"), (2, "Idie"));
            if (state == 2 || state == 11 || state == 25 || state == 26 || state == 27 || state == 29)
            {
                // Towers 2 and 11 idle for 10 seconds and the others here for 1.5, with the Attack
                // event at the end of the idle animation.
                float idle = state == 2 || state == 11 ? 10 : 1.5f;
                data.add("Idie", idle, (idle, "Attack"));
            }
            GameObject go = obj("Tower" + state);
            go.tag = "Tower";
            go.layer = LayerMask.NameToLayer("Tower");
            skeleton(go, state == 13 || state == 20 ? "IdieRock" : "Idie", data);
            // Tower 26 is 3 wide, 24 is 1.6 wide and all others 0.8 wide, each 1 high.
            box(go, state == 26 ? 3 : state == 24 ? 1.6f : 0.8f, 1);
            go.AddComponent<Tower>().TargetPre = targetPre;
            shadow(go);
            return Engine.asset(go);
        }

        static GameObject skillPrefab(string name, bool isCircle)
        {
            GameObject go = obj(name);
            skeleton(go, "Idie", new SkeletonDataAsset());
            body(go);
            // The circle collider is left at its default size.
            if (isCircle)
            {
                go.AddComponent<CircleCollider2D>();
            }
            else
            {
                box(go, 0.5f, 0.5f);
            }
            go.AddComponent<Skill>();
            shadow(go);
            return Engine.asset(go);
        }

        static GameObject sunPrefab(string name)
        {
            GameObject go = skillPrefab(name, false);
            go.layer = LayerMask.NameToLayer("Sun");
            // Replaces skillPrefab's 0.5 box with a 1 by 1 box for tapping.
            go.GetComponent<BoxCollider2D>().size = new Vector2(1, 1);
            go.AddComponent<Sun>();
            return go;
        }

        static GameObject skill2Prefab(int state)
        {
            GameObject go = obj("Skill" + state);
            // The finish event fires at the end of the half-second idle.
            skeleton(go, "Idie", new SkeletonDataAsset().add("Idie", 0.5f, (0.5f, "finish")));
            body(go);
            box(go, 1.5f, 1.5f);
            go.AddComponent<Skill2>();
            return Engine.asset(go);
        }

        /// <summary>
        /// An effect that hides itself when its animation finishes.
        /// </summary>
        static GameObject effect(string name, params string[] animations)
        {
            var data = new SkeletonDataAsset();
            foreach (string animation in animations)
            {
                data.add(animation, 0.5f, (0.5f, "finish"));
            }
            GameObject go = obj(name);
            // Needs at least one animation name, since the first one is the starting animation.
            skeleton(go, animations[0], data);
            go.AddComponent<Explosion>();
            return Engine.asset(go);
        }

        static GameObject target()
        {
            GameObject go = obj("Target");
            go.tag = "Target";
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Target>();
            box(go, 0.3f, 0.3f);
            body(go);
            return Engine.asset(go);
        }

        static GameObject camera()
        {
            GameObject go = obj("Main Camera", null, 0, 0);
            go.tag = "MainCamera";
            go.AddComponent<Camera>();
            // obj places the camera at z = 0, so it is moved back to view the z = 0 plane that
            // Player.screen projects from.
            go.transform.position = new Vector3(0, 0, -10);
            return go;
        }

        /// <summary>
        /// With a parent, x and y are offsets from that parent; without one they are world
        /// coordinates.
        /// </summary>
        static GameObject obj(string name, GameObject parent = null, float x = 0, float y = 0)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.parent = parent.transform;
            }
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        static Text text(string name, GameObject parent)
        {
            return obj(name, parent).AddComponent<Text>();
        }

        static GameObject button(string name)
        {
            GameObject go = obj(name);
            go.AddComponent<Image>();
            return go;
        }

        static AudioSource audio(string name)
        {
            AudioSource source = obj(name).AddComponent<AudioSource>();
            source.clip = clip(name);
            return source;
        }

        static void adsOff(GameObject script)
        {
            // MethodUtils gets a hidden AdsOff object.
            script.AddComponent<MethodUtils>().adsOff = obj("AdsOff");
            script.GetComponent<MethodUtils>().adsOff.SetActive(false);
        }

        static void skeleton(GameObject go, string animation, SkeletonDataAsset data)
        {
            go.AddComponent<Renderer>();
            SkeletonAnimation skeleton = go.AddComponent<SkeletonAnimation>();
            skeleton.skeletonDataAsset = data;
            skeleton.AnimationName = animation;
        }

        static void body(GameObject go)
        {
            // Zero gravity keeps the bodies from falling.
            go.AddComponent<Rigidbody2D>().gravityScale = 0;
        }

        static BoxCollider2D box(GameObject go, float width, float height)
        {
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            return box;
        }

        static void shadow(GameObject go)
        {
            GameObject shadow = obj("Shadow", go);
            shadow.AddComponent<SpriteRenderer>();
            shadow.AddComponent<UpdateShadow>();
        }

        static Sprite sprite(string name)
        {
            return new Sprite { name = name };
        }

        static AudioClip clip(string name)
        {
            // 22050 mono samples at 44100 Hz make a 0.5-second clip.
            return AudioClip.Create(name, 22050, 1, 44100, false);
        }

        /// <summary>
        /// Gives every empty sprite and clip field a blank one named after the field.
        /// </summary>
        static void fill(object component)
        {
            // GetFields covers only public instance fields, and any field of exactly type Sprite
            // or AudioClip is overwritten, whatever it held.
            foreach (FieldInfo f in component.GetType().GetFields())
            {
                if (f.FieldType == typeof(Sprite))
                {
                    f.SetValue(component, sprite(f.Name));
                }
                else if (f.FieldType == typeof(AudioClip))
                {
                    f.SetValue(component, clip(f.Name));
                }
            }
        }
    }
}
