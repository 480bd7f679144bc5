// Stand-in for the Unity engine, which can't be had here: only the members that the game's
// scripts call, run the way Unity runs them. Application.Frame, LoadLevel and Quit are the
// host's part (the player loop) that Unity keeps inside itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) { doomed.Add(obj); }

        public static void DontDestroyOnLoad(Object target) { ((target as Component)?.gameObject ?? (GameObject)target).kept = true; }

        public static Object FindObjectOfType(Type type) { return Live<Component>().FirstOrDefault(type.IsInstanceOfType); }

        // A destroyed object compares equal to null, as in Unity.
        static bool IsNull(Object obj) { return (object)obj == null || obj.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal static T[] Live<T>() { return scene.Where(g => g.activeSelf).SelectMany(g => g.comps).OfType<T>().ToArray(); }

        internal static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            obj.destroyed = true;
            if (obj is GameObject g)
            {
                foreach (Component c in g.comps.ToArray()) Kill(c);
                scene.Remove(g);
            }
            else if (obj is Component c)
            {
                c.gameObject.comps.Remove(c);
                if (c is MonoBehaviour b && b.awake) { b.routines.Clear(); MonoBehaviour.Call(b, "OnDestroy"); }
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool kept;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) { this.name = name; scene.Add(this); }

        // Awake runs at once on an active object, else when the object first becomes active.
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            comps.Add(c);
            if (activeSelf) Wake(c);
            return c;
        }

        public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
        public Component GetComponent(string type) { return comps.FirstOrDefault(c => c.GetType().Name == type); }

        /// <summary>
        /// Unlike Unity, which calls OnEnable and OnDisable when an object is switched on or off,
        /// this stub only runs Awake, once, on activation.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) comps.ToList().ForEach(Wake);
        }

        // Calls the method of that name on every script of the object, private ones too.
        public void SendMessage(string methodName, object value)
        {
            // A method that no script has passes silently here, whereas Unity's default
            // SendMessage logs an error for a message without a receiver.
            foreach (MonoBehaviour b in comps.OfType<MonoBehaviour>().ToArray()) MonoBehaviour.Call(b, methodName, value);
        }

        static void Wake(Component c)
        {
            if (c is MonoBehaviour b && !b.awake) { b.awake = true; MonoBehaviour.Call(b, "Awake"); }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(string methodName) { return Run((IEnumerator)Method(GetType(), methodName).Invoke(this, null), methodName); }
        public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }
        public void StopCoroutine(string methodName) { routines.ForEach(c => c.done |= c.name == methodName); }
        public void StopCoroutine(IEnumerator routine) { routines.ForEach(c => c.done |= c.routine == routine); }

        // A coroutine runs up to its first yield when it is started.
        Coroutine Run(IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { routine = routine, name = methodName };
            routines.Add(c);
            c.Step();
            return c;
        }

        internal void StepCoroutines()
        {
            foreach (Coroutine c in routines.ToArray()) if (!c.done && c.Ready) c.Step();
            routines.RemoveAll(c => c.done);
        }

        // Message methods are found by name, private ones and those of base classes too.
        internal static MethodInfo Method(Type type, string methodName)
        {
            for (; type != null; type = type.BaseType)
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == methodName) return m;
            return null;
        }

        // As in Unity, an exception in a script is logged and the player goes on.
        internal static void Call(MonoBehaviour b, string methodName, params object[] args)
        {
            MethodInfo m = Method(b.GetType(), methodName);
            try { m?.Invoke(b, args.Take(m.GetParameters().Length).ToArray()); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        object wait;
        int iFrame;
        float fUntil;

        // A plain value waits one frame, WaitForSeconds its game time, a Coroutine its end.
        internal bool Ready { get { return Application.frameCount > iFrame && (wait is Coroutine c ? c.done : Time.time >= fUntil); } }

        internal void Step()
        {
            try { if (!routine.MoveNext()) done = true; }
            catch (Exception e) { done = true; Console.Error.WriteLine(e); }
            wait = routine.Current;
            iFrame = Application.frameCount;
            fUntil = wait is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        internal static int frameCount;
        // Each program keeps its own data, as each Unity product does.
        internal static readonly string dataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "UnityPlayer", Assembly.GetEntryAssembly().GetName().Name)).FullName;
        public static string temporaryCachePath { get { return Directory.CreateDirectory(Path.Combine(dataPath, "Cache")).FullName; } }

        // The host: runs frames of 1/60 s game time, each lasting that long in real time.
        public static void Frame(int iCount = 1)
        {
            for (int i = 0; i < iCount; ++i)
            {
                Thread.Sleep(1000 / 60);
                frameCount++;
                Time.deltaTime = 1f / 60f;
                Time.time += Time.deltaTime;
                foreach (MonoBehaviour b in Object.Live<MonoBehaviour>())
                    if (!b.started) { b.started = true; MonoBehaviour.Call(b, "Start"); }
                // Coroutines resume here before Update, whereas Unity resumes yield null and
                // WaitForSeconds after all Update calls of the frame; FixedUpdate and LateUpdate
                // are never called by this stub.
                ForStarted(b => b.StepCoroutines());
                ForStarted(b => MonoBehaviour.Call(b, "Update"));
                // OnGUI runs once per frame here; Unity calls it at least once per GUI event, for
                // layout and for repaint.
                ForStarted(b => MonoBehaviour.Call(b, "OnGUI"));
                while (Object.doomed.Count > 0)
                {
                    Object.Kill(Object.doomed[0]);
                    Object.doomed.RemoveAt(0);
                }
            }
        }

        static void ForStarted(Action<MonoBehaviour> act)
        {
            foreach (MonoBehaviour b in Object.Live<MonoBehaviour>()) if (b.started && !b.destroyed) act(b);
        }

        // Every object not kept by DontDestroyOnLoad goes; the rest are told of the new level.
        public static void LoadLevel(int level)
        {
            foreach (GameObject g in Object.scene.ToArray()) if (!g.kept) Object.Kill(g);
            foreach (MonoBehaviour b in Object.Live<MonoBehaviour>()) MonoBehaviour.Call(b, "OnLevelWasLoaded", level);
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in Object.Live<MonoBehaviour>()) MonoBehaviour.Call(b, "OnApplicationQuit");
            foreach (GameObject g in Object.scene.ToArray()) Object.Kill(g);
            Object.doomed.Clear();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        /// <summary>
        /// The fullscreen argument is ignored, unlike Unity, which applies it.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class PlayerPrefs
    {
        static readonly string strFile = Path.Combine(Application.dataPath, "PlayerPrefs.txt");
        static readonly Dictionary<string, int> prefs = File.Exists(strFile)
            ? File.ReadAllLines(strFile).Select(l => l.Split('=')).ToDictionary(a => a[0], a => int.Parse(a[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) { return prefs.TryGetValue(key, out int value) ? value : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        /// <summary>
        /// Values reach the file only through Save here; Unity also saves PlayerPrefs when the
        /// application quits.
        /// </summary>
        public static void Save() { File.WriteAllLines(strFile, prefs.Select(p => p.Key + "=" + p.Value)); }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Reports the memory available to the .NET garbage collector, in megabytes, where Unity
        /// reports the device's system memory.
        /// </summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / 1024 / 1024); } }
    }

    public static class Profiler
    {
        public static long usedHeapSize { get { return GC.GetTotalMemory(false); } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Mathf
    {
        public static int Max(int a, int b) { return Math.Max(a, b); }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        float fPlayStart = -1f;

        public void Play() { fPlayStart = Time.time; }
        public void Stop() { fPlayStart = -1f; }
        public bool isPlaying { get { return clip != null && fPlayStart >= 0f && (loop || Time.time - fPlayStart < clip.length); } }
    }

    public static class Resources
    {
        // Loads from the Resources folder beside the running program; a .wav comes back as an AudioClip.
        public static Object Load(string path)
        {
            // Only .wav files are found, where Unity's Resources.Load returns any asset type; the
            // clip length is the data chunk's byte count divided by the byte rate at header offset
            // 28.
            string strFile = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
            if (!File.Exists(strFile)) return null;
            byte[] b = File.ReadAllBytes(strFile);
            int i = 12;
            while (Encoding.ASCII.GetString(b, i, 4) != "data") i += 8 + BitConverter.ToInt32(b, i + 4);
            return new AudioClip { name = path, length = (float)BitConverter.ToInt32(b, i + 4) / BitConverter.ToInt32(b, 28) };
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which unloads assets that are no longer referenced.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    // Starts the request at once: http(s) through HttpClient, file:// from the disk.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<byte[]> request;
        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            request = url.StartsWith("file://") ? Task.Run(() => File.ReadAllBytes(url.Substring(7))) : Get(url);
        }

        static async Task<byte[]> Get(string url)
        {
            HttpResponseMessage response = await client.GetAsync(url);
            if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
            return await response.Content.ReadAsByteArrayAsync();
        }

        public bool isDone { get { return request.IsCompleted; } }
        public string error { get { return request.IsFaulted ? request.Exception.InnerException.Message : null; } }
        public byte[] bytes { get { return request.IsCompletedSuccessfully ? request.Result : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
