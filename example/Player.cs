// The player's hands and eyes: frames, button clicks, taps, drags and keys given as the engine's
// input would give them, and a printout of what the scene shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Game.SpriteGame;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// click, tap, drag and escape set the input and then run frames, so the scripts have reacted
    /// before the next command is read.
    /// </summary>
    public static class Player
    {
        public static void wait(float seconds)
        {
            // Seconds become frames at 60 per second, rounded by Math.Round's to-even rule: 0.5
            // gives 30 frames, 0.025 gives 1.5 and rounds to 2, and anything under about 0.0084
            // seconds gives none.
            for (int i = 0; i < Math.Round(seconds * 60); i++)
            {
                Engine.frame();
            }
        }

        /// <summary>
        /// A button press: calls the public method on a component of the named object at the start
        /// of a frame whose mouse button is released, as the engine's UI does.
        /// </summary>
        public static void click(string objectName, string method, int? arg = null)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null)
            {
                throw new ArgumentException("No active object named " + objectName);
            }
            // With an argument only one-parameter methods can match, and without one only
            // parameterless methods can match.
            int count = arg.HasValue ? 1 : 0;
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            {
                // The parameter type is not checked, and the first component in GetComponents
                // order that has a match wins.
                MethodInfo m = b.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == count);
                if (m != null)
                {
                    // The pointer stays where it was, so this only changes the button state for
                    // the frame that follows.
                    Input.release(Input.mousePosition);
                    try
                    {
                        // A null argument array is what MethodInfo.Invoke expects for a
                        // parameterless method.
                        m.Invoke(b, arg.HasValue ? new object[] { arg.Value } : null);
                    }
                    catch (TargetInvocationException e)
                    {
                        // logged as the engine logs a script's exception; the frame still runs
                        Engine.errors.Add(e.InnerException);
                        Console.Error.WriteLine(e.InnerException);
                    }
                    Engine.frame();
                    // Returning here keeps a same-named method on a later component from also
                    // running.
                    return;
                }
            }
            // Also reached when the object has no scripts at all.
            throw new ArgumentException("No public method " + method + " on " + objectName);
        }

        /// <summary>
        /// Pointer at a world point: pressed for a frame, then released for a frame.
        /// </summary>
        public static void tap(float x, float y)
        {
            // DrapAndDrop reads button-down, held and button-up in an else-if chain, so the press
            // and the release each need their own frame to be seen.
            Input.press(screen(x, y));
            Engine.frame();
            Input.release(screen(x, y));
            Engine.frame();
        }

        public static void drag(float x1, float y1, float x2, float y2)
        {
            // The scripts see one down frame at the start, one held frame already at the end
            // point, and one up frame, with no points in between.
            Input.press(screen(x1, y1));
            Engine.frame();
            Input.move(screen(x2, y2));
            Engine.frame();
            Input.release(screen(x2, y2));
            Engine.frame();
        }

        public static void escape()
        {
            // run sends every "key" command here, whatever word follows it.
            Input.key(KeyCode.Escape);
            Engine.frame();
        }

        static Vector3 screen(float x, float y)
        {
            // Projects a point on the z = 0 plane through the camera tagged MainCamera, which each
            // scene builds in Scenes.camera.
            return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        }

        /// <summary>
        /// The scene, the counters, every active text, and each active tower, enemy, sun and pickup.
        /// </summary>
        public static string look()
        {
            var s = new StringBuilder();
            s.AppendLine(string.Format("scene {0}: sun {1}, coins {2}, power {3}, statePlayer {4}, map {5}",
                Engine.sceneName, Global.totalPrice, Global.totalCoin, Global.totalPower, Global.statePlayer, Global.map));
            // activeInHierarchy also drops objects whose parent is hidden, such as the slots
            // inside an inactive panel.
            foreach (GameObject go in Engine.all().Where(go => go.activeInHierarchy))
            {
                Text text = go.GetComponent<Text>();
                Tower tower = go.GetComponent<Tower>();
                Enemy enemy = go.GetComponent<Enemy>();
                CoinAndPower pickup = go.GetComponent<CoinAndPower>();
                // Null when there is no skeleton; string.Format prints null as nothing.
                string animation = go.GetComponent<SkeletonAnimation>()?.AnimationName;
                // A non-empty Text is listed ahead of any other component on the same object, and
                // a Text with no content falls through to the checks below.
                if (text != null && text.text != string.Empty)
                {
                    s.AppendLine(string.Format("  text {0}: {1}", go.name, text.text.Replace("\n", " ")));
                }
                else if (tower != null)
                {
                    s.AppendLine(string.Format("  tower {0} lane {1} at {2} health {3} {4}", tower.mTower.state, tower.mTower.step,
                        (Vector2)go.transform.position, tower.mTower.curHeath, animation));
                }
                else if (enemy != null)
                {
                    s.AppendLine(string.Format("  enemy {0} lane {1} at {2} health {3}/{4} {5}", enemy.mModel.state, enemy.mModel.step,
                        (Vector2)go.transform.position, enemy.mModel.curHeath, enemy.mModel.heath, animation));
                }
                else if (go.GetComponent<Sun>() != null)
                {
                    s.AppendLine(string.Format("  sun at {0}", (Vector2)go.transform.position));
                }
                else if (pickup != null)
                {
                    // A pickup with state 0 is listed as a coin and any other value as power.
                    s.AppendLine(string.Format("  {0} at {1}", pickup.state == 0 ? "coin" : "power", (Vector2)go.transform.position));
                }
            }
            return s.ToString();
        }

        /// <summary>
        /// Runs one typed command; false when the player quits.
        /// </summary>
        public static bool run(string line)
        {
            // Dropping empty entries lets repeated spaces through, and a blank line gives an empty
            // array, which the "" case ignores.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The invariant culture makes "1.5" parse the same on any locale. A missing word
            // throws IndexOutOfRangeException and a bad number FormatException, and Program.Main
            // catches both.
            Func<int, float> num = i => float.Parse(w[i], CultureInfo.InvariantCulture);
            switch (w.Length == 0 ? "" : w[0])
            {
                case "wait":
                    wait(num(1));
                    break;
                case "click":
                    // The optional integer is parsed with the current culture.
                    click(w[1], w[2], w.Length > 3 ? (int?)int.Parse(w[3]) : null);
                    break;
                case "tap":
                    tap(num(1), num(2));
                    break;
                case "drag":
                    drag(num(1), num(2), num(3), num(4));
                    break;
                case "key":
                    escape();
                    break;
                case "look":
                    Console.Write(look());
                    break;
                case "quit":
                    return false;
                case "":
                    break;
                default:
                    Console.WriteLine("commands: wait S | click OBJECT METHOD [INT] | tap X Y | drag X1 Y1 X2 Y2 | key escape | look | quit");
                    break;
            }
            // Once the application reports it is quitting, this returns false and Program.Main
            // stops reading, just as it does for the quit command.
            return !Application.isQuitting;
        }
    }
}
