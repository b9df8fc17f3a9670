// Stand-in for Unity's object model (UnityEngine): Object with its fake null, GameObject,
// Component, Transform, RectTransform and MonoBehaviour. Lifecycle messages are found by
// reflection and run by Engine (UnityEngine.Engine.cs). Only what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class HideInInspector : Attribute { }

    public class Object
    {
        internal bool m_bDestroyed;
        string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }

        internal virtual bool IsAlive { get { return !m_bDestroyed; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || !a.IsAlive;
            bool bNull = (object)b == null || !b.IsAlive;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        /// <summary>
        /// Equals compares references only, so a destroyed object does not equal null through
        /// Equals here, unlike Unity, whose Equals applies the same destroyed-counts-as-null test
        /// as ==.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public static implicit operator bool(Object o) { return (object)o != null && o.IsAlive; }

        public static void Destroy(Object obj)
        {
            if (obj) Engine.s_destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            Engine.s_keep.Add(go);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            Engine.s_iSuspend++;
            GameObject copy;
            try { copy = Engine.Clone(src, parent, src.name + "(Clone)"); }
            finally { Engine.s_iSuspend--; }
            Engine.Wake(copy, true);
            if (original is GameObject) return (T)(Object)copy;
            return (T)(Object)copy.GetComponent(original.GetType());
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (go is T) list.Add((T)(Object)go);
                list.AddRange(go.GetComponents<T>());
            }
            return list.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal Transform m_tf;
        internal List<Component> m_comps = new List<Component>();
        internal bool m_bActive = true;
        internal bool m_bAsset;
        public int layer;

        public GameObject(string name) : this(name, false, false) { }

        internal GameObject(string name, bool bRect, bool bAsset)
        {
            this.name = name;
            m_bAsset = bAsset;
            m_tf = bRect ? new RectTransform() : new Transform();
            m_tf.m_go = this;
            m_comps.Add(m_tf);
            if (!bAsset) Engine.s_roots.Add(this);
        }

        public Transform transform { get { return m_tf; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_bActive; } }

        internal bool activeInHierarchy
        {
            get { return m_bActive && (m_tf.m_parent == null || m_tf.m_parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_bActive == value) return;
            bool bWas = activeInHierarchy;
            m_bActive = value;
            if (m_bAsset || Engine.s_iSuspend > 0) return;
            if (!bWas && activeInHierarchy) Engine.Wake(this, false);
            else if (bWas && !activeInHierarchy) Engine.Sleep(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_comps) if (c is T) return (T)(object)c;
            return default(T);
        }

        internal List<T> GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_comps) if (c is T) list.Add((T)(object)c);
            return list;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in m_comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            CollectInChildren(this, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, List<T> list)
        {
            if (!go.m_bActive) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.m_tf.m_children) CollectInChildren(child.gameObject, list);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !m_bAsset && Engine.s_iSuspend == 0 && activeInHierarchy)
            {
                Engine.Enable(mb);
                Engine.s_starts.Add(mb);
            }
            return c;
        }

        internal void Attach(Component c)
        {
            c.m_go = this;
            m_comps.Add(c);
            if (c is MonoBehaviour && !m_bAsset) Engine.s_behaviours.Add((MonoBehaviour)c);
        }

        /// <summary>
        /// Active objects only. A plain name is looked for anywhere; "A/B/C" is a path of names
        /// whose first name may stand at any depth.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in Engine.AllObjects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy) continue;
                Transform tf = Transform.FindPath(go.m_tf, parts, 1, true);
                if (tf != null) return tf.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_go;

        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return m_go.m_tf; } }
        public override string name { get { return m_go.name; } set { m_go.name = value; } }
        internal override bool IsAlive { get { return !m_bDestroyed && m_go != null && !m_go.m_bDestroyed; } }

        public T GetComponent<T>() { return m_go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(); }

        /// <summary>
        /// Instantiate's copy: a script keeps its public string and value fields; a stand-in
        /// component keeps all of its own state of those kinds.
        /// </summary>
        internal virtual void CopyFrom(Component src)
        {
            bool bStub = GetType().Namespace != null && GetType().Namespace.StartsWith("UnityEngine");
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool bKind = f.FieldType.IsValueType || f.FieldType == typeof(string) || (bStub && f.FieldType == typeof(Sprite));
                    // Only value-type and string fields are copied; a script's arrays, lists and
                    // references to other objects stay at their new defaults, unlike Unity's
                    // Instantiate, which copies every serialized field, references included.
                    if (bKind && (bStub || f.IsPublic)) f.SetValue(this, f.GetValue(src));
                }
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get { return m_parent; } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }

        public Vector3 lossyScale
        {
            get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
        }

        /// <summary>
        /// Parent's position plus parent's scale times the local position; rotation is not applied.
        /// </summary>
        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition); }
            set { localPosition = m_parent == null ? value : Unscale(value - m_parent.position, m_parent.lossyScale); }
        }

        static Vector3 Unscale(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        /// <summary>
        /// Only the world position is restored after reparenting; localScale and localEulerAngles
        /// are left unchanged, unlike Unity's SetParent, which by default also keeps the world
        /// rotation and scale.
        /// </summary>
        public void SetParent(Transform p)
        {
            Vector3 world = position;
            SetParentLocal(p);
            position = world;
        }

        internal void SetParentLocal(Transform p)
        {
            if (m_parent != null) m_parent.m_children.Remove(this);
            else Engine.s_roots.Remove(gameObject);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            else if (!gameObject.m_bAsset) Engine.s_roots.Add(gameObject);
        }

        /// <summary>
        /// A relative path; inactive children count, and every child of a matching name is tried.
        /// </summary>
        public Transform Find(string n)
        {
            return FindPath(this, n.Split('/'), 0, false);
        }

        internal static Transform FindPath(Transform tf, string[] parts, int i, bool bActiveOnly)
        {
            if (i == parts.Length) return tf;
            foreach (Transform child in tf.m_children)
            {
                if (child.name != parts[i] || (bActiveOnly && !child.gameObject.m_bActive)) continue;
                Transform found = FindPath(child, parts, i + 1, bActiveOnly);
                if (found != null) return found;
            }
            return null;
        }

        public void LookAt(Vector3 target)
        {
            Vector3 d = target - position;
            float yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
            float pitch = (float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI);
            // The angles are written as local angles with roll always 0, and any parent's angles
            // are ignored, unlike Unity's LookAt, which sets the world rotation.
            localEulerAngles = new Vector3(pitch, yaw, 0);
        }

        public IEnumerator GetEnumerator() { return new List<Transform>(m_children).GetEnumerator(); }

        internal override void CopyFrom(Component src)
        {
            base.CopyFrom(src);
            m_parent = null;
            m_children = new List<Transform>();
        }
    }

    public class RectTransform : Transform
    {
        internal Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// Built from sizeDelta and pivot alone, as if both anchors met at one point: with
        /// sizeDelta 100x100 and pivot (0.5, 0.5) it gives x -50, y -50, width 100, height 100.
        /// Unity also adds the parent's span between the anchors to the size.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so switching it runs no OnEnable or OnDisable, unlike Unity's enabled
        /// property, which does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_bAwoken;
        internal bool m_bOnEnabled;
        internal bool m_bStarted;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartCoroutine(this, Engine.Call(this, methodName) as IEnumerator);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.s_invokes.Add(new Engine.Invocation(this, methodName, Engine.FramesOf(time), 0));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.s_invokes.Add(new Engine.Invocation(this, methodName, Engine.FramesOf(time), Math.Max(1, Engine.FramesOf(repeatRate))));
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal int m_iFrame;
    }

    /// <summary>
    /// Yielded by a coroutine: its next step waits until that many seconds of frames have run.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal int m_iDue;

        public WaitForSeconds(float seconds)
        {
            m_iDue = Engine.s_iFrame + Engine.FramesOf(seconds);
        }
    }
}
