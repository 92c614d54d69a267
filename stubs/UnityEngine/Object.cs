// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// MonoBehaviour, Transform): only what the game's scripts call. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool mDestroyed;

        /// <summary>
        /// A destroyed object compares equal to null, as in the engine.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.mDestroyed;
            bool bNull = (object)b == null || b.mDestroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Deep-copies a GameObject with its children and components; references inside the copy
        /// point at the copies.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            // Only a GameObject can be copied here; any other Object, including a component, fails
            // this cast, whereas Unity also clones a component together with its object.
            GameObject copy = ((GameObject)original).copyTree(map, null);
            foreach (object o in map.Values)
            {
                if (o is Component c)
                {
                    c.remap(map);
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.addRoot(copy);
            if (copy.activeInHierarchy)
            {
                Engine.activate(copy);
            }
            return copy;
        }

        /// <summary>
        /// Destruction happens at once here, while Unity waits until the end of the frame; only a
        /// GameObject is accepted, so passing a component fails the cast.
        /// </summary>
        public static void Destroy(Object obj)
        {
            ((GameObject)obj).destroy();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Engine.keep((GameObject)target);
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> mComponents = new List<Component>();
        internal bool mAsset;
        internal bool mRoot;
        bool mActive = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            mComponents.Add(transform);
            Engine.addRoot(this);
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t))
                {
                    AddComponent(t);
                }
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return mActive; }
        }

        public bool activeInHierarchy
        {
            get { return mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// In the scene: not destroyed and not part of a prefab kept out of the scene.
        /// </summary>
        internal bool isLive
        {
            get
            {
                Transform t = transform;
                while (t.parent != null)
                {
                    t = t.parent;
                }
                return !mDestroyed && !t.gameObject.mAsset && t.gameObject.mRoot;
            }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            mActive = value;
            bool now = activeInHierarchy;
            if (was != now && isLive)
            {
                if (now)
                {
                    Engine.activate(this);
                }
                else
                {
                    Engine.deactivate(this);
                }
            }
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in mComponents)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            return mComponents.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            mComponents.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy && isLive)
            {
                Engine.wake(b);
            }
            return c;
        }

        /// <summary>
        /// Finds an active object in the scene by name.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.all().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        internal GameObject copyTree(Dictionary<object, object> map, Transform parent)
        {
            var copy = (GameObject)MemberwiseClone();
            map[this] = copy;
            copy.mAsset = false;
            copy.mComponents = new List<Component>();
            foreach (Component c in mComponents)
            {
                Component cc = c.copy();
                cc.gameObject = copy;
                copy.mComponents.Add(cc);
                map[c] = cc;
            }
            copy.transform = (Transform)map[transform];
            copy.transform.mParent = parent;
            copy.transform.mChildren = new List<Transform>();
            foreach (Transform child in transform.mChildren)
            {
                copy.transform.mChildren.Add(child.gameObject.copyTree(map, copy.transform).transform);
            }
            return copy;
        }

        internal void destroy()
        {
            if (mDestroyed)
            {
                return;
            }
            if (activeInHierarchy && isLive)
            {
                Engine.deactivate(this);
            }
            Engine.changed();
            foreach (GameObject go in Engine.tree(this).ToList())
            {
                go.mDestroyed = true;
                foreach (Component c in go.mComponents)
                {
                    c.mDestroyed = true;
                }
            }
            transform.parent = null;
            Engine.removeRoot(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component copy()
        {
            return (Component)MemberwiseClone();
        }

        /// <summary>
        /// Points fields that refer into the copied hierarchy at the copies.
        /// </summary>
        internal void remap(Dictionary<object, object> map)
        {
            // Only fields that hold a mapped object directly are redirected; a list or array in a
            // copied component is shared with the original by MemberwiseClone and still points at
            // the originals, unlike Unity, which also remaps references inside serialized lists.
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(this);
                    if (v != null && map.TryGetValue(v, out object nv))
                    {
                        f.SetValue(this, nv);
                    }
                }
            }
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mOnEnabled;
        internal bool mStarted;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.startCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.stopCoroutine(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invoke(this, methodName, time);
        }

        public void CancelInvoke()
        {
            Engine.cancelInvoke(this);
        }

        internal override Component copy()
        {
            var c = (MonoBehaviour)base.copy();
            c.mAwoken = c.mOnEnabled = c.mStarted = false;
            return c;
        }
    }

    public class Transform : Component
    {
        internal Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // A child's world position is its parent's position plus localPosition; the parent's
            // rotation and scale are not applied as they are in Unity.
            get { return mParent == null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent == null ? value : value - mParent.position; }
        }

        /// <summary>
        /// Only the z angle is kept, the one 2D objects turn by.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, 2 * (float)Math.Atan2(rotation.z, rotation.w) * 180 / (float)Math.PI); }
            set
            {
                double half = value.z * Math.PI / 360;
                rotation = new Quaternion(0, 0, (float)Math.Sin(half), (float)Math.Cos(half));
            }
        }

        /// <summary>
        /// Setting the parent keeps the world position, as the engine does.
        /// </summary>
        public Transform parent
        {
            get { return mParent; }
            set
            {
                Vector3 world = position;
                if (mParent != null)
                {
                    mParent.mChildren.Remove(this);
                }
                else
                {
                    Engine.removeRoot(gameObject);
                }
                mParent = value;
                if (value != null)
                {
                    value.mChildren.Add(this);
                    Engine.changed();
                }
                else if (!gameObject.mDestroyed)
                {
                    Engine.addRoot(gameObject);
                }
                position = world;
            }
        }

        public int childCount
        {
            get { return mChildren.Count; }
        }

        public Transform GetChild(int index)
        {
            return mChildren[index];
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            // Adds the point to the world position without applying this transform's rotation or
            // scale, which Unity applies.
            return position + point;
        }

        public void Translate(Vector3 translation)
        {
            // Moves in world space, while Unity's default Translate moves along the object's own
            // axes.
            position = position + translation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
