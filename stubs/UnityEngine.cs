// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement,
// UnityEngine.SocialPlatforms) and its host loop. Unity is not on these machines and is not
// rebuilt: this is a plain replacement with the members the game's scripts and example/ call,
// written from those callers. There is no renderer, sound device or physics engine; Host runs
// scenes, messages, sphere triggers and simple rigidbodies in fixed steps of 0.02 s.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        // As in Unity, equality is approximate.
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 ClampMagnitude(Vector3 v, float max) => v.magnitude > max ? v.normalized * max : v;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            double h = degrees * Math.PI / 360;
            float s = (float)Math.Sin(h);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(h));
        }

        // Unity's order: Z first, then X, then Y.
        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

        public Vector3 eulerAngles
        {
            get
            {
                float r12 = 2 * (y * z - w * x), r02 = 2 * (x * z + w * y), r22 = 1 - 2 * (x * x + y * y);
                float r10 = 2 * (x * y + w * z), r11 = 1 - 2 * (x * x + z * z);
                double ex = Math.Asin(Math.Clamp(-r12, -1f, 1f));
                double ey = Math.Atan2(r02, r22), ez = Math.Atan2(r10, r11);
                return new Vector3(Deg(ex), Deg(ey), Deg(ez));
            }
        }

        static float Deg(double radians) { float d = (float)(radians * 180 / Math.PI) % 360; return d < 0 ? d + 360 : d; }

        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.magnitude < 1e-5f) return identity;
            Vector3 f = forward.normalized;
            float yaw = (float)(Math.Atan2(f.x, f.z) * 180 / Math.PI);
            float pitch = (float)(-Math.Asin(Math.Clamp(f.y, -1f, 1f)) * 180 / Math.PI);
            return Euler(pitch, yaw, 0);
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); dot = -dot; }
            double wa = 1 - t, wb = t;
            if (dot < 0.9995)
            {
                double theta = Math.Acos(dot), s = Math.Sin(theta);
                wa = Math.Sin((1 - t) * theta) / s; wb = Math.Sin(t * theta) / s;
            }
            var q = new Quaternion((float)(a.x * wa + b.x * wb), (float)(a.y * wa + b.y * wb), (float)(a.z * wa + b.z * wb), (float)(a.w * wa + b.w * wb));
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Mathf
    {
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Round(float f) => (float)Math.Round(f, MidpointRounding.ToEven);
        public static float Clamp01(float f) => Math.Clamp(f, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float LerpAngle(float a, float b, float t)
        {
            float delta = ((b - a) % 360 + 540) % 360 - 180;
            return a + delta * Clamp01(t);
        }
    }

    public static class Time
    {
        // Every frame is one fixed step, so this is also the step inside FixedUpdate.
        public static float deltaTime => Host.Step;
        internal static float time;
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so each run draws the same numbers unless InitState is called, unlike
        /// Unity, which seeds itself from a varying value at startup.
        /// </summary>
        static System.Random rng = new System.Random(0);
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        // The float overload includes its maximum.
        public static float Range(float min, float max) => min + (float)(rng.Next() / (double)(int.MaxValue - 1)) * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public static class Application
    {
        /// <summary>
        /// The value is only stored here, and frames keep their own pace, unlike Unity, where it
        /// sets the frame rate the player aims for.
        /// </summary>
        public static int targetFrameRate { get; set; }
        public static void Quit() { Host.QuitRequested = true; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        /// <summary>
        /// This returns the last value set at once, with no smoothing, unlike Unity's keyboard
        /// axes, which ramp toward the pressed value.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        // Host side: what the keyboard feeds.
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void SetKey(string name, bool isHeld) { if (isHeld) held.Add(name); else held.Remove(name); }
        public static void PressKey(KeyCode key) { down.Add(key); }
        internal static void EndFrame() { down.Clear(); }
        internal static void Clear() { axes.Clear(); held.Clear(); down.Clear(); }
    }

    public static class PlayerPrefs
    {
        // The value's type is kept per key, as in Unity.
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

        public static void Save()
        {
            if (Host.PrefsFile == null) return;
            File.WriteAllLines(Host.PrefsFile, values.Select(p =>
                (p.Value is int ? "i\t" : "f\t") + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }

        internal static void Load()
        {
            values.Clear();
            if (Host.PrefsFile == null || !File.Exists(Host.PrefsFile)) return;
            foreach (string line in File.ReadAllLines(Host.PrefsFile))
            {
                string[] part = line.Split('\t');
                if (part.Length != 3) continue;
                if (part[0] == "i") values[part[1]] = int.Parse(part[2], CultureInfo.InvariantCulture);
                else values[part[1]] = float.Parse(part[2], CultureInfo.InvariantCulture);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) && Dead(b) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.CopyTree(null, map);
            // Only fields holding an Object directly are pointed at the copies; arrays and lists
            // of objects keep pointing at the original tree, unlike Unity, which remaps those too.
            foreach (var pair in map.ToList())
                if (pair.Value is Component && !(pair.Value is Transform))
                    foreach (FieldInfo field in Host.Fields(pair.Value.GetType()))
                        if (field.GetValue(pair.Value) is Object target && map.TryGetValue(target, out Object mapped))
                            field.SetValue(pair.Value, mapped);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeSelf) Host.Activated(copy);
            return (T)map[original];
        }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        /// <summary>
        /// No OnDisable or OnDestroy message is sent for a destroyed object here, unlike Unity,
        /// which sends both.
        /// </summary>
        public static void Destroy(Object obj, float t) { if (obj) Host.Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Any object marks its root as kept here, unlike Unity, which keeps only root objects
            // and warns when given a child.
            go.transform.root.gameObject.persistent = true;
        }

        internal Object Clone() => (Object)MemberwiseClone();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent, prefab;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !destroyed && !transform.root.gameObject.prefab;

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            // Only activation sends messages; deactivating sends no OnDisable, unlike Unity.
            if (value && !was && activeInHierarchy) Host.Activated(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is Behaviour b && InScene && activeInHierarchy) Host.Wake(b);
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A tag that is not defined gives null here, as any unmatched tag does, unlike Unity,
        /// which throws for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Host.SceneObjects().FirstOrDefault(o => o.tag == tag);

        internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components.Skip(1))
            {
                Component clone = (Component)c.Clone();
                clone.gameObject = copy;
                if (clone is Behaviour b) { b.awoken = false; b.started = false; }
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in transform.children) child.gameObject.CopyTree(copy.transform, map);
            return copy;
        }
    }

    public class Transform : Component
    {
        Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentField;
            set
            {
                parentField?.children.Remove(this);
                parentField = value;
                value?.children.Add(this);
            }
        }

        public Transform root => parentField == null ? this : parentField.root;

        /// <summary>
        /// Only direct children are searched, by exact name, so a path such as "a/b" finds nothing
        /// here, unlike Unity, which follows it.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName && !c.destroyed);

        Vector3 lossyScale => parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);
        internal float LargestScale { get { Vector3 s = lossyScale; return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }

        public Vector3 position
        {
            get => parentField == null ? localPosition : parentField.position + parentField.rotation * Vector3.Scale(parentField.lossyScale, localPosition);
            set
            {
                if (parentField == null) { localPosition = value; return; }
                Vector3 p = Quaternion.Inverse(parentField.rotation) * (value - parentField.position), s = parentField.lossyScale;
                localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parentField == null ? localRotation : parentField.rotation * localRotation;
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
        public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
        public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
        public void Rotate(Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z); }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// No sound plays, and isPlaying stays true until Pause, unlike Unity, where it turns false
        /// when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
    }

    // Every collider is a trigger sphere of this radius times the object's largest world scale.
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    /// <summary>
    /// There is no gravity, drag or collision: each frame the position only moves by velocity times
    /// the step, unlike Unity, where useGravity is on by default.
    /// </summary>
    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        public void AddForce(Vector3 force) { velocity += force * Host.Step / mass; }
    }

    public class CharacterController : Component
    {
        float fallSpeed, leftAtY = float.NaN;

        // As the engine's, applies gravity and ignores vertical speed: the fall speed grows by 9.81
        // a second each second, and starts from zero once something holds or lifts the body, that
        // is, once it is not where the last call left it.
        public bool SimpleMove(Vector3 speed)
        {
            if (transform.position.y != leftAtY) fallSpeed = 0;
            fallSpeed += 9.81f * Time.deltaTime;
            transform.position += new Vector3(speed.x, -fallSpeed, speed.z) * Time.deltaTime;
            leftAtY = transform.position.y;
            // This is always true, whether or not anything is underneath, unlike Unity, which
            // returns whether the controller is grounded.
            return true;
        }
    }

    public static class Physics
    {
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new NoSocialPlatform();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }

        // The backend before any is activated: nobody can sign in and nothing is reported.
        class NoSocialPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser => this;
            public bool authenticated => false;
            public void Authenticate(Action<bool> callback) { callback(false); }
            public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
            public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
            public void ShowAchievementsUI() { }
            public void ShowLeaderboardUI() { }
        }
    }

    /// <summary>
    /// The host loop: what the Unity player does around the scripts. example/ and tests/ drive it.
    /// </summary>
    public static class Host
    {
        public const float Step = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly List<(GameObject obj, Object target, float at)> timedDestroys = new List<(GameObject, Object, float)>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Action> later = new List<Action>();
        static List<Behaviour> toWake;
        static int pendingScene = -1;

        /// <summary>PlayerPrefs' file: read by Reset, written by PlayerPrefs.Save and Shutdown.</summary>
        public static string PrefsFile;
        public static bool QuitRequested;
        /// <summary>Exceptions thrown by scripts; as in Unity they are logged and the loop goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void AddScene(int buildIndex, Action builder) { builders[buildIndex] = builder; }

        /// <summary>Clears the scene, time, input and keys, and reads PlayerPrefs from the file.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear(); later.Clear(); timedDestroys.Clear(); touching.Clear(); Errors.Clear(); Physics.ignored.Clear();
            Input.Clear();
            PlayerPrefs.Load();
            Time.time = 0;
            QuitRequested = false;
            pendingScene = -1;
            SceneManager.active = new Scene(-1);
        }

        /// <summary>Keeps an object out of the scene, to be copied by Instantiate.</summary>
        public static GameObject Prefab(GameObject go) { go.prefab = true; return go; }

        /// <summary>Live, active objects of the scene.</summary>
        public static List<GameObject> SceneObjects() => objects.Where(o => o.InScene && o.activeInHierarchy).ToList();

        public static void Shutdown() { PlayerPrefs.Save(); }

        internal static void LoadScene(int buildIndex) { pendingScene = buildIndex; }

        /// <summary>Runs an action at the start of the next frame, as a service's answer arrives later.</summary>
        internal static void Later(Action action) { later.Add(action); }

        /// <summary>Runs one frame of one fixed step.</summary>
        public static void Frame()
        {
            List<Action> due = later.ToList();
            later.Clear();
            foreach (Action action in due) action();
            List<Behaviour> live = LiveBehaviours();
            foreach (Behaviour b in live) if (!b.started && Alive(b)) { b.started = true; Send(b, "Start"); }
            // Exactly one FixedUpdate runs per frame, unlike Unity, which runs none or several
            // depending on the time elapsed.
            foreach (Behaviour b in live) if (b.started && Alive(b)) Send(b, "FixedUpdate");
            foreach (Rigidbody body in Live<Rigidbody>()) body.transform.position += body.velocity * Step;
            Triggers();
            foreach (Behaviour b in live) if (b.started && Alive(b)) Send(b, "Update");
            foreach (Behaviour b in live) if (b.started && Alive(b)) Send(b, "LateUpdate");
            Time.time += Step;
            foreach (var d in timedDestroys.Where(d => d.at <= Time.time + Step / 2).ToList())
            {
                timedDestroys.Remove(d);
                d.target.destroyed = true;
                if (d.target is Component c) c.gameObject.components.Remove(c);
                else Remove(d.obj);
            }
            Input.EndFrame();
            if (pendingScene >= 0) SwitchScene();
        }

        static void SwitchScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.persistent).ToList()) Remove(o);
            touching.Clear();
            toWake = new List<Behaviour>();
            builders[index]();
            SceneManager.active = new Scene(index);
            List<Behaviour> woken = toWake;
            toWake = null;
            foreach (Behaviour b in woken) if (b.gameObject.InScene && b.gameObject.activeInHierarchy) Wake(b);
        }

        static bool Alive(Behaviour b) => !b.destroyed && b.gameObject.InScene && b.gameObject.activeInHierarchy;

        static List<Behaviour> LiveBehaviours() => Live<Behaviour>().Where(b => b.awoken).ToList();

        static List<T> Live<T>() where T : Component =>
            SceneObjects().SelectMany(o => o.components.OfType<T>()).ToList();

        internal static void Destroy(Object obj, float t)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            timedDestroys.Add((go, obj, Time.time + t));
        }

        static void Remove(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList()) Remove(child.gameObject);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            go.transform.parent = null;
            objects.Remove(go);
        }

        // Awake then OnEnable on first activation, OnEnable again on later ones.
        internal static void Activated(GameObject go)
        {
            if (!go.InScene) return;
            foreach (Behaviour b in go.components.OfType<Behaviour>()) Wake(b);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Activated(child.gameObject);
        }

        internal static void Wake(Behaviour b)
        {
            if (toWake != null) { if (!toWake.Contains(b)) toWake.Add(b); return; }
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            Send(b, "OnEnable");
        }

        static void Triggers()
        {
            // Trigger messages go to any overlapping pair, with or without a Rigidbody, unlike
            // Unity, which needs a Rigidbody on at least one side.
            List<Collider> colliders = Live<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || Physics.ignored.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    float reach = a.radius * a.transform.LargestScale + b.radius * b.transform.LargestScale;
                    if (Vector3.Distance(a.transform.position, b.transform.position) <= reach) now.Add((a, b));
                }
            foreach (var pair in now)
            {
                if (!touching.Contains(pair)) Touch(pair, "OnTriggerEnter");
                Touch(pair, "OnTriggerStay");
            }
            foreach (var pair in touching)
                if (!now.Contains(pair) && !pair.Item1.destroyed && !pair.Item2.destroyed) Touch(pair, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Touch((Collider a, Collider b) pair, string message)
        {
            foreach (Behaviour x in pair.a.gameObject.components.OfType<Behaviour>().ToList())
                if (x.awoken && Alive(x)) Send(x, message, pair.b);
            foreach (Behaviour x in pair.b.gameObject.components.OfType<Behaviour>().ToList())
                if (x.awoken && Alive(x)) Send(x, message, pair.a);
        }

        static void Send(Behaviour b, string message, params object[] args)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[(type, message)] = method;
            }
            if (method == null) return;
            try { method.Invoke(b, method.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != null && type != typeof(Object); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Object).IsAssignableFrom(f.FieldType)) yield return f;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color;
    }

    public class Image : Behaviour
    {
        public Color color;
        public float fillAmount = 1;
    }

    public class Slider : Behaviour
    {
        public float value;
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; }
        internal Scene(int index) { buildIndex = index; handle = ++loads; }
        static int loads;
        readonly int handle;
        // Two scenes are equal when they are the same load, as Unity compares scene handles.
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        internal static Scene active = new Scene(-1);
        public static Scene GetActiveScene() => active;
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { Host.LoadScene(sceneBuildIndex); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}
