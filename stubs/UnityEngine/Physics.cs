// Stand-in for the Unity engine's 2D physics (Rigidbody2D, BoxCollider2D, CircleCollider2D,
// Physics2D, LayerMask): bodies move by velocity and gravity, and every collider acts as a
// trigger. No solid contacts are solved.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;

        /// <summary>
        /// One default physics step (0.02 s) of the force.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            // The velocity changes at once here, while Unity adds the force to the body and
            // applies it at the next physics step.
            velocity = velocity + force * (0.02f / mass);
        }
    }

    public class Collider2D : Component
    {
        public Vector2 offset;

        internal Vector2 center
        {
            get { return (Vector2)transform.position + offset; }
        }

        internal virtual bool contains(Vector2 p)
        {
            return false;
        }

        /// <summary>
        /// Box-box, circle-circle and box-circle overlap; a circle is taken as its square against a
        /// box.
        /// </summary>
        internal bool overlaps(Collider2D other)
        {
            Vector2 h1 = halfSize, h2 = other.halfSize;
            Vector2 d = center - other.center;
            if (this is CircleCollider2D c1 && other is CircleCollider2D c2)
            {
                return Vector2.Distance(center, other.center) < c1.radius + c2.radius;
            }
            return Math.Abs(d.x) < h1.x + h2.x && Math.Abs(d.y) < h1.y + h2.y;
        }

        internal virtual Vector2 halfSize
        {
            get { return Vector2.zero; }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 halfSize
        {
            get { return size * 0.5f; }
        }

        internal override bool contains(Vector2 p)
        {
            Vector2 d = p - center;
            return Math.Abs(d.x) <= size.x / 2 && Math.Abs(d.y) <= size.y / 2;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 halfSize
        {
            get { return new Vector2(radius, radius); }
        }

        internal override bool contains(Vector2 p)
        {
            return Vector2.Distance(p, center) <= radius;
        }
    }

    public static class LayerMask
    {
        static Dictionary<string, int> sLayers = new Dictionary<string, int>();

        /// <summary>
        /// Each name gets its own layer, from 8 up, as the project's user layers do.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            // A name not seen before is given the next free layer here, so the first name asked
            // for gets 8 and the second 9; Unity instead returns -1 for a name the project does
            // not define.
            if (!sLayers.TryGetValue(layerName, out int layer))
            {
                layer = 8 + sLayers.Count;
                sLayers[layerName] = layer;
            }
            return layer;
        }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> sContacts = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(int, int)> sIgnored = new HashSet<(int, int)>();

        /// <summary>
        /// The project's layer collision matrix: colliders on these two layers never meet.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            // Unity's IgnoreLayerCollision also takes an optional flag that, when false, lets two
            // layers meet again; this stub can only add ignored pairs.
            sIgnored.Add((layer1, layer2));
            sIgnored.Add((layer2, layer1));
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            return colliders().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.contains(point));
        }

        static List<Collider2D> colliders()
        {
            return Engine.all().Where(go => go.activeInHierarchy).SelectMany(go => go.mComponents.OfType<Collider2D>()).ToList();
        }

        /// <summary>
        /// Moves the bodies, then sends the trigger messages of the pairs that met, stay or parted.
        /// </summary>
        internal static void step()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody2D body in Engine.all().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
            {
                body.velocity.y -= 9.81f * body.gravityScale * dt;
                body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
            }
            List<Collider2D> all = colliders();
            List<Collider2D> moving = all.Where(c => c.GetComponent<Rigidbody2D>() != null).ToList();
            var rank = new Dictionary<Collider2D, int>();
            for (int i = 0; i < moving.Count; i++)
            {
                rank[moving[i]] = i;
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < moving.Count; i++)
            {
                Collider2D a = moving[i];
                foreach (Collider2D b in all)
                {
                    if ((!rank.TryGetValue(b, out int j) || j > i) && a.gameObject != b.gameObject
                        && !sIgnored.Contains((a.gameObject.layer, b.gameObject.layer)) && a.overlaps(b))
                    {
                        now.Add(sContacts.Contains((b, a)) ? (b, a) : (a, b));
                    }
                }
            }
            foreach (var pair in now)
            {
                string message = sContacts.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                trigger(pair.Item1, pair.Item2, message);
                trigger(pair.Item2, pair.Item1, message);
            }
            foreach (var pair in sContacts.Where(p => !now.Contains(p)).ToList())
            {
                trigger(pair.Item1, pair.Item2, "OnTriggerExit2D");
                trigger(pair.Item2, pair.Item1, "OnTriggerExit2D");
            }
            sContacts = now;
        }

        static void trigger(Collider2D self, Collider2D other, string message)
        {
            if (self.gameObject.activeInHierarchy && !self.mDestroyed)
            {
                foreach (MonoBehaviour b in self.gameObject.mComponents.OfType<MonoBehaviour>().ToList())
                {
                    Engine.send(b, message, other);
                }
            }
        }

        internal static void reset()
        {
            sContacts.Clear();
        }
    }
}
