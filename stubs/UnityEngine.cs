// Stand-in for the Unity engine, which can't run here: only the members that the project's
// scripts and the example call. Calls into Java are printed, since the game's Java side is not here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, Android }

    public static class Application
    {
        /// <summary>
        /// A settable field set to Android here; in Unity this is a read-only property that reports
        /// the real platform.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
    }

    public static class Debug
    {
        public static bool isDebugBuild = true;
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public class MonoBehaviour
    {
        public GameObject gameObject { get; internal set; }
        /// <summary>
        /// Does nothing here, whereas Unity keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(object target) { }
    }

    public class GameObject
    {
        static readonly List<GameObject> all = new List<GameObject>();
        readonly List<MonoBehaviour> components = new List<MonoBehaviour>();
        readonly List<MonoBehaviour> notAwake = new List<MonoBehaviour>();
        public string name;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
        }

        /// <summary>
        /// Returns the newest object with that name even when it is inactive, and objects are never
        /// removed from the list; Unity's Find returns only active objects.
        /// </summary>
        public static GameObject Find(string name) => all.FindLast(o => o.name == name);

        // As in Unity, Awake runs at once on an active object, else when it becomes active.
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            notAwake.Add(component);
            SetActive(activeSelf);
            return component;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (!value)
                return;
            // Only Awake is run here; Unity also calls OnEnable on activation and Start before the
            // first frame.
            foreach (MonoBehaviour component in notAwake.ToArray())
            {
                notAwake.Remove(component);
                component.GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            }
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour component in components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method == null)
                    continue;
                received = true;
                try
                {
                    method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                }
            }
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    // Kept in the JSON file that PLAYERPREFS_FILE names, by default in the user's home folder.
    public static class PlayerPrefs
    {
        static string FileName => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs.json");

        static Dictionary<string, string> Load() => File.Exists(FileName)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FileName))
            : new Dictionary<string, string>();

        static void Set(string key, string value)
        {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value;
            File.WriteAllText(FileName, JsonSerializer.Serialize(prefs));
        }

        public static int GetInt(string key, int defaultValue = 0) => Load().TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static string GetString(string key, string defaultValue = "") => Load().TryGetValue(key, out string value) ? value : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly string name;

        protected AndroidJavaObject(string name) => this.name = name;

        public void Call(string methodName, params object[] args) => Print(methodName, args);
        public void CallStatic(string methodName, params object[] args) => Print(methodName, args);

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            Console.WriteLine("Java get: " + name + "." + fieldName);
            return (T)new AndroidJavaObject(name + "." + fieldName);
        }

        public void Dispose() { }

        public override string ToString() => name;

        void Print(string methodName, object[] args)
        {
            string[] texts = Array.ConvertAll(args, a => a is string s ? "\"" + s + "\"" : a is bool b ? (b ? "true" : "false") : a?.ToString() ?? "null");
            Console.WriteLine("Java call: " + name + "." + methodName + "(" + string.Join(", ", texts) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
