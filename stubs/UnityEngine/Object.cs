// Stand-in for Unity's Object, GameObject, Component, Behaviour, MonoBehaviour and Transform:
// plain objects that the frame loop in Player.cs runs. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool m_Destroyed;

        // Like Unity, a destroyed object compares equal to null and is false as a bool.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.m_Destroyed;
            bool bNull = (object)b == null || b.m_Destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object o) { return ReferenceEquals(this, o); }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Takes effect at once: the object compares equal to null straight away, whereas Unity
        /// destroys it at the end of the current frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject go)
            {
                go.transform.parent = null;
                go.MarkDestroyed();
            }
            else if (o is Component c)
            {
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
            }
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            foreach (GameObject go in Player.s_Objects)
            {
                if (go.activeInHierarchy && go.GetComponent<T>() is T found)
                    return found;
            }
            return null;
        }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? ((Component)o).gameObject;
            // Marks the root persistent even when given a child. Unity only honours this for root
            // objects and warns otherwise.
            go.Root().m_Persistent = true;
        }

        // Copies the object with its children, components and field values; references to objects
        // inside the original point at the copy's own ones.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.Clone(null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    Player.CopyFields(c, (Component)pair.Value, map);
                }
            }
            // The rotation argument is ignored here, whereas Unity applies it.
            copy.transform.position = position;
            Player.AwakeTree(copy);
            return (T)map[original];
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_Persistent, m_Prefab;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            m_Components.Add(transform);
            Player.Register(this);
        }

        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get { return m_Active && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            m_Active = value;
            Player.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            m_Components.Add(c);
            Player.AwakeTree(this);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in m_Components)
            {
                if (c is T t)
                    return t;
            }
            return null;
        }

        public void SendMessage(string methodName) { Send(methodName, new object[0]); }

        public void SendMessage(string methodName, object value) { Send(methodName, new[] { value }); }

        void Send(string methodName, object[] args)
        {
            if (!Receive(methodName, args))
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Calls the method on each component that has it; false when none has.
        internal bool Receive(string methodName, object[] args)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                received |= Player.Call(c, methodName, args);
            }
            return received;
        }

        /// <summary>
        /// Any unmatched tag gives null here. Unity also gives null for a defined but unused tag,
        /// but throws when the tag is not defined at all.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Player.s_Objects)
            {
                if (go.tag == tag && go.activeInHierarchy)
                    return go;
            }
            return null;
        }

        internal GameObject Root()
        {
            return transform.parent == null ? this : transform.parent.gameObject.Root();
        }

        internal void MarkDestroyed()
        {
            m_Destroyed = true;
            foreach (Component c in m_Components)
                c.m_Destroyed = true;
            foreach (Transform child in transform.m_Children)
                child.gameObject.MarkDestroyed();
        }

        internal GameObject Clone(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, m_Active = m_Active };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.parent = parent;
            foreach (Component c in m_Components)
            {
                if (c is Transform)
                    continue;
                var n = (Component)System.Activator.CreateInstance(c.GetType());
                n.gameObject = copy;
                copy.m_Components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in transform.m_Children)
                child.gameObject.Clone(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool m_Awoken, m_Started;

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the coroutine's first step at once, the rest from the frame loop.
        public void StartCoroutine(string methodName)
        {
            Player.StartCoroutine(this, (System.Collections.IEnumerator)Player.Find(GetType(), methodName).Invoke(this, null));
        }
    }

    public class Transform : Component
    {
        Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return m_Parent; }
            // Keeps localPosition, so the world position moves with the new parent. Unity's parent
            // setter keeps the world position instead.
            set
            {
                m_Parent?.m_Children.Remove(this);
                m_Parent = value;
                value?.m_Children.Add(this);
            }
        }

        /// <summary>
        /// Parent rotation and scale play no part here, whereas Unity applies both.
        /// </summary>
        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public void Translate(Vector3 translation) { localPosition += translation; }

        public Transform GetChild(int index) { return m_Children[index]; }
    }
}
