// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement, Social):
// only the members that src/ and the example call. A frame loop (Engine) sends the engine's
// messages, runs coroutines and invokes, and defers Destroy to the end of the frame; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Nothing receives OnDisable or OnDestroy when the object goes, unlike in Unity, which
        /// sends both.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o) Engine.toDestroy.Add(o);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            ((o as Component)?.gameObject ?? (GameObject)o).kept = true;
        }

        /// <summary>Copies the object, its children and its components' fields.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            GameObject copy = Copy(original, parent);
            copy.name = original.name + "(Clone)";
            if (copy.activeInHierarchy) Engine.Activate(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { active = original.active };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.SetParent(parent);
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                // A shallow copy: fields that point at objects inside the original's hierarchy
                // still point at the original, whereas Unity redirects them to the matching
                // objects in the copy.
                var clone = (Component)c.MemberwiseClone();
                if (clone is MonoBehaviour m) m.awoken = m.started = false;
                copy.Attach(clone);
            }
            foreach (Transform child in original.transform) Copy(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, kept;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Deactivating sends no message here, whereas Unity sends OnDisable to the scripts it
        /// reaches.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Activate(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            if (activeInHierarchy && c is MonoBehaviour m) Engine.Wake(m);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>Searches this object and its active children, as Unity does by default.</summary>
        public T GetComponentInChildren<T>() where T : class
        {
            if (!activeInHierarchy) return null;
            T found = GetComponent<T>();
            foreach (Transform child in transform) found = found ?? child.gameObject.GetComponentInChildren<T>();
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// Sums local positions only; Unity also applies each parent's rotation and scale.
        /// </summary>
        public Vector3 position => parent is null ? localPosition : parent.position + localPosition;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        /// <summary>
        /// Keeps localPosition unchanged, so the world position shifts with the new parent; Unity's
        /// SetParent(parent) keeps the world position by default and adjusts localPosition instead.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            bool was = gameObject.activeInHierarchy;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            if (!was && gameObject.activeInHierarchy) Engine.Activate(gameObject);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, steps = routine });
        public void Invoke(string methodName, float time) =>
            Engine.routines.Add(new Engine.Routine { owner = this, method = methodName, at = Engine.time + time });
        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>
    /// The host's frame loop: loads scenes, sends Awake, OnEnable, Start, Update and
    /// OnApplicationQuit, steps coroutines and invokes, and destroys at the end of each frame.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public string method;
            public double at;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static List<Routine> routines = new List<Routine>();
        internal static double time;
        static bool building;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs frames until that much game time has passed (one frame at least).</summary>
        public static void Run(float seconds)
        {
            for (int i = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime)); i > 0; i--) Frame();
        }

        /// <summary>Sends OnApplicationQuit to every active script.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour m in Live()) Send(m, "OnApplicationQuit");
        }

        static void Frame()
        {
            time += Time.deltaTime;
            SceneManager.LoadPending();
            foreach (MonoBehaviour m in Live().Where(m => !m.started))
                if (Alive(m))
                {
                    m.started = true;
                    Send(m, "Start");
                }
            foreach (MonoBehaviour m in Live()) if (Alive(m)) Send(m, "Update");
            foreach (Routine r in routines.ToList())
            {
                if (!Alive(r.owner)) routines.Remove(r);
                else if (time + 1e-6 >= r.at)
                {
                    routines.Remove(r);
                    if (r.method != null) Send(r.owner, r.method);
                    else Step(r);
                }
            }
            DestroyPending();
        }

        internal static void Step(Routine r)
        {
            try
            {
                if (!r.steps.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return;
            }
            r.at = r.steps.Current is WaitForSeconds wait ? time + wait.seconds : time;
            routines.Add(r);
        }

        internal static void LoadScene(Action build)
        {
            foreach (GameObject root in objects.Where(o => o.transform.parent is null && !o.kept).ToList()) Remove(root);
            building = true;
            build();
            building = false;
            foreach (GameObject root in objects.Where(o => o.transform.parent is null && !o.kept).ToList()) Activate(root);
            DestroyPending();
        }

        static bool Alive(MonoBehaviour m) => m && m.gameObject.activeInHierarchy;
        static List<MonoBehaviour> Live() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();

        /// <summary>Awake (the first time) and OnEnable for every script that an activation reaches.</summary>
        internal static void Activate(GameObject o)
        {
            if (building || !o.activeInHierarchy) return;
            foreach (MonoBehaviour m in o.GetComponents<MonoBehaviour>()) Wake(m);
            foreach (Transform child in o.transform) Activate(child.gameObject);
        }

        internal static void Wake(MonoBehaviour m)
        {
            if (building) return;
            if (!m.awoken)
            {
                m.awoken = true;
                Send(m, "Awake");
            }
            if (Alive(m)) Send(m, "OnEnable");
        }

        static void Send(MonoBehaviour m, string message)
        {
            if (!methods.TryGetValue((m.GetType(), message), out MethodInfo method))
                methods[(m.GetType(), message)] = method = m.GetType().GetMethod(message,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(m, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        static void DestroyPending()
        {
            foreach (Object o in toDestroy.ToList())
            {
                if (o is GameObject g) Remove(g);
                else if (o is Component c)
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
            toDestroy.Clear();
        }

        static void Remove(GameObject o)
        {
            o.transform.parent?.children.Remove(o.transform);
            foreach (Transform child in o.transform) Remove(child.gameObject);
            foreach (Component c in o.components) c.destroyed = true;
            o.destroyed = true;
            objects.Remove(o);
        }
    }

    public class ParticleSystem : Component
    {
        double playedAt = double.MinValue;

        public void Play()
        {
            playedAt = Engine.time;
            Debug.Log(gameObject.name + ": particles play");
        }

        /// <summary>Alive for one second after Play.</summary>
        public bool IsAlive() => Engine.time - playedAt < 1;
    }

    public class AudioClip : Object { }
    public class Canvas : Component { }

    public class AudioSource : Component
    {
        public float volume = 1;
        public AudioClip clip;
        public void Play() => Debug.Log(gameObject.name + ": play " + clip?.name);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
    }

    public struct Quaternion
    {
        /// <summary>
        /// Ignores its angles, unlike Unity, which builds the rotation from them.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// Prints r,g,b,a with up to two decimals, for example 1,1,1,1 for white, and Program's
        /// white check relies on that form; Unity prints RGBA(1.000, 1.000, 1.000, 1.000).
        /// </summary>
        public override string ToString() => $"{r:0.##},{g:0.##},{b:0.##},{a:0.##}";
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// Does the GET at once with HttpClient, which honours http_proxy. The answer is released there,
    /// so Dispose has nothing left to free.
    /// </summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string error;

        /// <summary>
        /// Blocks until the answer arrives or the ten-second timeout passes; Unity's WWW starts the
        /// download and returns at once, leaving isDone and error to be read later.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                using HttpResponseMessage answer = client.GetAsync(url).Result;
                if (!answer.IsSuccessStatusCode) error = answer.StatusCode.ToString();
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public void Dispose() { }
    }

    /// <summary>Kept in playerprefs.txt in the working folder, one key=value a line.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(line => line.Split('=')).ToDictionary(kv => kv[0], kv => int.Parse(kv[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        /// <summary>
        /// Writes the file on every call; Unity keeps changes in memory until PlayerPrefs.Save or
        /// quitting.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(FileName, values.Select(kv => kv.Key + "=" + kv.Value));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 0.02 s a frame, so 50 frames make one second; in Unity it is the measured length
        /// of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Application
    {
        public static void OpenURL(string url) => Debug.Log("Open URL " + url);
    }

    public static class Social
    {
        /// <summary>Answers false until a platform is activated.</summary>
        public static ISocialPlatform Active { get; set; }
        public static LocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (Active == null) callback(false);
            else Active.ReportScore(score, board, callback);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        void Authenticate(Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
    }

    public class LocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            if (Social.Active == null) callback(false);
            else Social.Active.Authenticate(callback);
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>Only so that its using compiles.</summary>
    public class GameCenterPlatform { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        /// <summary>
        /// Returns every parentless object, including ones kept by DontDestroyOnLoad such as the
        /// tween runner; Unity moves those to a separate scene, so they are not roots of the active
        /// one.
        /// </summary>
        public GameObject[] GetRootGameObjects() => Engine.objects.Where(o => o.transform.parent is null).ToArray();
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string active, pending;

        /// <summary>For the host: what building the scene would create.</summary>
        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>Takes effect at the start of the next frame.</summary>
        public static void LoadScene(string name) => pending = name;
        public static Scene GetActiveScene() => new Scene { name = active };

        internal static void LoadPending()
        {
            if (pending == null) return;
            active = pending;
            pending = null;
            Engine.LoadScene(scenes[active]);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Component
    {
        public float fillAmount = 1;
    }

    public struct ColorBlock
    {
        public Color disabledColor;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f) };
    }
}
