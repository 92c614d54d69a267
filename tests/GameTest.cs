using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts from a reset engine, empty prefs and the example's scene layouts.
    /// </summary>
    public abstract class GameTest
    {
        protected GameTest()
        {
            Engine.reset();
            Scenes.register();
            Global.map = 1;
            Global.isSurvival = false;
            Global.survivalMode = 0;
            Global.newTower = 0;
        }

        /// <summary>
        /// Loads a scene and runs the frame in which its scripts start.
        /// </summary>
        protected static void load(string scene)
        {
            SceneManager.LoadScene(scene);
            Engine.frame();
            Engine.frame();
        }

        /// <summary>
        /// Main on a map, with the loadout started and play under way.
        /// </summary>
        protected static void play(int map, int maxLevel = 1)
        {
            PlayerPrefs.SetInt("MaxLevel", maxLevel);
            Global.map = map;
            load("Main");
            Player.wait(3.2f);
        }

        /// <summary>
        /// The first object of the scene with that name, active or not.
        /// </summary>
        protected static GameObject find(string name)
        {
            return Engine.all().FirstOrDefault(go => go.name == name);
        }

        protected static T component<T>(string name) where T : class
        {
            return find(name).GetComponent<T>();
        }

        protected static GameObject tile(int step, int col)
        {
            return find("Tiles").transform.GetChild((step - 1) * 9 + col).gameObject;
        }

        protected static string text(string name)
        {
            return component<UnityEngine.UI.Text>(name).text;
        }

        protected static void noErrors()
        {
            Assert.Empty(Engine.errors.Select(e => e.ToString()));
        }
    }
}
