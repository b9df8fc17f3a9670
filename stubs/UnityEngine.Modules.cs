// Stand-in for Unity's engine modules (UnityEngine): time, input, screen, files, resources,
// cameras, blank materials and renderers, box colliders, a falling rigidbody, particle hits,
// animator flags, sound and vibration. Headless and plain: every mesh is a unit cube and nothing
// is drawn or heard; effects are printed.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return 1f / Engine.FPS; } }
    }

    public static class Application
    {
        /// <summary>
        /// The folder named by PERSISTENT_DATA_PATH, else "save" in the current folder.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.GetFullPath("save");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            Engine.Print("quit");
            Engine.s_bQuit = true;
        }
    }

    public static class Handheld
    {
        public static void Vibrate() { Engine.Print("vibrate"); }
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.s_keys.Contains(key); }
    }

    public static class Resources
    {
        /// <summary>
        /// Prefabs come from the prefab stand-ins (else null); any other asset is blank and named
        /// after the path's last segment.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject) || typeof(T) == typeof(Transform))
            {
                GameObject go = Scenes.Prefab(path);
                if (go == null) return null;
                return typeof(T) == typeof(GameObject) ? (T)(Object)go : (T)(Object)go.transform;
            }
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            return asset;
        }
    }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class AudioClip : Object { }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        internal Dictionary<string, float> m_floats = new Dictionary<string, float>();
        internal Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        public Texture mainTexture { get; set; }
        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public float GetFloat(string name) { float f; return m_floats.TryGetValue(name, out f) ? f : 0; }
        public void SetFloat(string name, float value) { m_floats[name] = value; }
        public Color GetColor(string name) { Color c; return m_colors.TryGetValue(name, out c) ? c : new Color(1, 1, 1); }
        public void SetColor(string name, Color value) { m_colors[name] = value; }

        internal Material Copy()
        {
            Material m = new Material { name = name, mainTexture = mainTexture, shader = shader };
            m.m_floats = new Dictionary<string, float>(m_floats);
            m.m_colors = new Dictionary<string, Color>(m_colors);
            return m;
        }
    }

    public class Renderer : Component, IShown
    {
        Material m_material;
        public bool enabled = true;
        public int sortingOrder;

        public Material material
        {
            get { return m_material ?? (m_material = new Material { name = gameObject.name }); }
            set { m_material = value; }
        }

        public Bounds bounds { get { return Physics.BoundsOf(transform); } }

        internal override void CopyFrom(Component src)
        {
            base.CopyFrom(src);
            Material m = ((Renderer)src).m_material;
            m_material = m == null ? null : m.Copy();
        }

        public string Describe()
        {
            string s = "color=" + material.color;
            foreach (KeyValuePair<string, float> kv in material.m_floats) s += " " + kv.Key + "=" + Engine.Num(kv.Value);
            return enabled ? s : s + " (hidden)";
        }
    }

    public class MeshRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled = true;
        internal Bounds bounds { get { return Physics.BoundsOf(transform); } }
    }

    public class MeshCollider : Collider
    {
        public bool convex;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        internal Collider m_contact;
    }

    public class Collision
    {
        Transform m_tf;
        internal Collision(Transform tf) { m_tf = tf; }
        public Transform transform { get { return m_tf; } }
    }

    public struct LayerMask
    {
        static readonly string[] s_names = { "Default", "", "", "", "", "UI", "", "", "Liquid", "Ground" };

        public static int NameToLayer(string layerName) { return Array.IndexOf(s_names, layerName); }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) if (NameToLayer(n) >= 0) mask |= 1 << NameToLayer(n);
            return mask;
        }
    }

    public enum ParticleSystemTriggerEventType { Enter }
    public enum ParticleSystemOverlapAction { Ignore, Kill, Callback }

    public class ParticleSystem : Component
    {
        MinMaxGradient m_startColor = new Color(1, 1, 1);
        bool m_bEmission = true;
        bool m_bCollision;
        int m_collidesWith = -1;
        internal bool m_bHit;
        internal Vector3 m_hitPoint;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public CollisionModule collision { get { return new CollisionModule(this); } }
        public TriggerModule trigger { get { return new TriggerModule(); } }
        internal bool Emits { get { return m_bEmission && m_bCollision; } }
        internal int Mask { get { return m_collidesWith; } }

        /// <summary>
        /// One particle at this frame's hit point, if the system hit a collider this frame.
        /// </summary>
        public int GetTriggerParticles(ParticleSystemTriggerEventType type, List<Particle> particles)
        {
            particles.Clear();
            if (m_bHit) particles.Add(new Particle { position = m_hitPoint });
            return particles.Count;
        }

        public struct Particle
        {
            public Vector3 position;
        }

        public struct MinMaxGradient
        {
            public Color color;
            public static implicit operator MinMaxGradient(Color c) { return new MinMaxGradient { color = c }; }
        }

        public struct MainModule
        {
            ParticleSystem m_ps;
            internal MainModule(ParticleSystem ps) { m_ps = ps; }
            public MinMaxGradient startColor { get { return m_ps.m_startColor; } set { m_ps.m_startColor = value; } }
            // Lifetime and speed are not modelled: a particle hits within its frame.
            public float startLifetime { set { } }
            public float simulationSpeed { set { } }
        }

        public struct EmissionModule
        {
            ParticleSystem m_ps;
            internal EmissionModule(ParticleSystem ps) { m_ps = ps; }
            public bool enabled { get { return m_ps.m_bEmission; } set { m_ps.m_bEmission = value; } }
        }

        public struct CollisionModule
        {
            ParticleSystem m_ps;
            internal CollisionModule(ParticleSystem ps) { m_ps = ps; }
            public bool enabled { get { return m_ps.m_bCollision; } set { m_ps.m_bCollision = value; } }
            public int collidesWith { get { return m_ps.m_collidesWith; } set { m_ps.m_collidesWith = value; } }
        }

        /// <summary>
        /// Not modelled: hits reach Main_Liquid through the collision module's OnParticleCollision.
        /// </summary>
        public struct TriggerModule
        {
            public bool enabled { set { } }
            public float radiusScale { set { } }
            public ParticleSystemOverlapAction inside { set { } }
            public ParticleSystemOverlapAction enter { set { } }
            public void SetCollider(int index, Component collider) { }
        }
    }

    /// <summary>
    /// Gravity for rigidbodies and particle hits, on the blank unit-cube meshes.
    /// </summary>
    internal static class Physics
    {
        const float Gravity = -9.81f;

        internal static Bounds BoundsOf(Transform tf)
        {
            Vector3 s = tf.lossyScale;
            return new Bounds(tf.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
        }

        static bool Live(Collider c)
        {
            return c.enabled && c.gameObject.activeInHierarchy;
        }

        static bool Contains(Bounds b, float x, float z)
        {
            return x >= b.min.x && x <= b.max.x && z >= b.min.z && z <= b.max.z;
        }

        static bool IsUnder(Transform tf, Transform root)
        {
            for (Transform t = tf; t != null; t = t.parent) if (t == root) return true;
            return false;
        }

        internal static void Step()
        {
            List<Collider> colliders = new List<Collider>();
            List<Rigidbody> bodies = new List<Rigidbody>();
            List<ParticleSystem> systems = new List<ParticleSystem>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_comps)
                {
                    if (c is Collider && Live((Collider)c)) colliders.Add((Collider)c);
                    if (c is Rigidbody && !((Rigidbody)c).isKinematic) bodies.Add((Rigidbody)c);
                    if (c is ParticleSystem) systems.Add((ParticleSystem)c);
                }
            }
            foreach (Rigidbody rb in bodies) Fall(rb, colliders);
            foreach (ParticleSystem ps in systems) Hit(ps, colliders);
        }

        /// <summary>
        /// Falls under gravity plus its velocity, and stops on top of the first enabled collider
        /// under it that is not its own child.
        /// </summary>
        static void Fall(Rigidbody rb, List<Collider> colliders)
        {
            float dt = Time.deltaTime;
            Transform tf = rb.transform;
            Collider own = rb.GetComponent<Collider>();
            rb.velocity += new Vector3(0, Gravity * dt, 0);
            Vector3 next = tf.position + rb.velocity * dt;
            if (own == null || !Live(own))
            {
                tf.position = next;
                return;
            }
            Bounds b = own.bounds;
            float half = b.size.y / 2;
            Collider landing = null;
            float top = float.MinValue;
            foreach (Collider c in colliders)
            {
                if (IsUnder(c.transform, tf)) continue;
                Bounds cb = c.bounds;
                bool bOverlap = cb.max.x >= b.min.x && cb.min.x <= b.max.x && cb.max.z >= b.min.z && cb.min.z <= b.max.z;
                if (bOverlap && cb.max.y <= b.min.y + 1e-3f && cb.max.y >= next.y - half - 1e-3f && cb.max.y > top)
                {
                    landing = c;
                    top = cb.max.y;
                }
            }
            if (landing == null)
            {
                rb.m_contact = null;
                tf.position = next;
                return;
            }
            tf.position = new Vector3(next.x, top + half, next.z);
            rb.velocity = Vector3.zero;
            if (rb.m_contact != landing)
            {
                rb.m_contact = landing;
                Engine.Send(rb.gameObject, "OnCollisionEnter", new Collision(landing.transform));
            }
        }

        /// <summary>
        /// An emitting system with its collision module on hits the highest enabled collider below
        /// it, on a layer it collides with, whose bounds hold its x and z.
        /// </summary>
        static void Hit(ParticleSystem ps, List<Collider> colliders)
        {
            ps.m_bHit = false;
            if (!ps.Emits) return;
            Vector3 p = ps.transform.position;
            Collider target = null;
            foreach (Collider c in colliders)
            {
                Bounds cb = c.bounds;
                if ((ps.Mask & (1 << c.gameObject.layer)) == 0 || !Contains(cb, p.x, p.z) || cb.center.y > p.y) continue;
                if (target == null || cb.max.y > target.bounds.max.y) target = c;
            }
            if (target == null) return;
            ps.m_bHit = true;
            ps.m_hitPoint = new Vector3(p.x, target.bounds.max.y, p.z);
            Engine.Send(target.gameObject, "OnParticleCollision", ps.gameObject);
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.AllObjects())
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && go.activeInHierarchy) return cam;
                }
                return null;
            }
        }

        /// <summary>
        /// Plain arithmetic: one world unit is 100 pixels from the screen's centre.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(Screen.width / 2f + position.x * 100, Screen.height / 2f + position.y * 100, position.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = new Vector2(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f);
            return true;
        }
    }

    public class Animator : Behaviour, IShown
    {
        SortedDictionary<string, bool> m_bools = new SortedDictionary<string, bool>();

        public void SetBool(string name, bool value) { m_bools[name] = value; }

        public string Describe()
        {
            string s = "";
            foreach (KeyValuePair<string, bool> kv in m_bools) s += (s == "" ? "" : " ") + kv.Key + "=" + kv.Value;
            return s;
        }
    }

    public class AudioSource : Behaviour
    {
        bool m_bPlaying;
        public AudioClip clip;

        public void Play()
        {
            m_bPlaying = true;
            Engine.Print("sound: " + (clip == null ? "" : clip.name));
        }

        public void Stop()
        {
            if (m_bPlaying) Engine.Print("sound stop: " + (clip == null ? "" : clip.name));
            m_bPlaying = false;
        }
    }

    public class AsyncOperation
    {
        internal string m_scene;
        internal bool m_bDone;

        public bool allowSceneActivation { get; set; }
        public float progress { get { return m_bDone ? 1 : Engine.s_asyncOps.IndexOf(this) == 0 ? 0.9f : 0; } }
        public bool isDone { get { return m_bDone; } }
    }
}
