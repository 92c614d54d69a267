// Small working replacement for DOTween (DG.Tweening): DOMove and DOJump on a Rigidbody2D, over
// scaled time, ticked each frame by a runner object kept across scenes.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        class Tween
        {
            public Rigidbody2D body;
            public Vector2 from;
            public Vector2 to;
            public float power;
            public int jumps;
            public float duration;
            public float elapsed;
        }

        class Runner : MonoBehaviour
        {
            void Update()
            {
                tick();
            }
        }

        static List<Tween> sTweens = new List<Tween>();
        static GameObject sRunner;

        internal static void add(Rigidbody2D body, Vector2 to, float power, int jumps, float duration)
        {
            if (sRunner == null)
            {
                sRunner = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(sRunner);
                sRunner.AddComponent<Runner>();
            }
            sTweens.Add(new Tween { body = body, from = body.transform.position, to = to, power = power, jumps = jumps, duration = duration });
        }

        /// <summary>
        /// Moves each body along its line, plus numJumps arcs of jumpPower height for a jump.
        /// </summary>
        static void tick()
        {
            foreach (Tween t in sTweens.ToArray())
            {
                t.elapsed += Time.deltaTime;
                float k = t.duration <= 0 ? 1 : System.Math.Min(1, t.elapsed / t.duration);
                if (t.body == null)
                {
                    sTweens.Remove(t);
                    continue;
                }
                Vector2 p = t.from + (t.to - t.from) * k;
                p.y += t.power * System.Math.Abs((float)System.Math.Sin(System.Math.PI * t.jumps * k));
                t.body.transform.position = new Vector3(p.x, p.y, t.body.transform.position.z);
                if (k >= 1)
                {
                    sTweens.Remove(t);
                }
            }
        }

        internal static void reset()
        {
            sTweens.Clear();
            sRunner = null;
        }
    }

    public static class ShortcutExtensions
    {
        public static void DOMove(this Rigidbody2D target, Vector2 endValue, float duration)
        {
            DOTween.add(target, endValue, 0, 0, duration);
        }

        public static void DOJump(this Rigidbody2D target, Vector2 endValue, float jumpPower, int numJumps, float duration)
        {
            DOTween.add(target, endValue, jumpPower, numJumps, duration);
        }
    }
}
