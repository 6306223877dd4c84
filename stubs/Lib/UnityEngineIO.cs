// Stand-in for the Unity engine: PlayerPrefs kept in a JSON file, Resources.Load reading JSON assets,
// WWW fetching over HTTP for real (env CP_ORIGIN maps the control panel origin), and SceneManager
// calling the scene builders that the host registers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using LitJson;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string file;
        internal static Dictionary<string, object> prefs;

        /// <summary>Stand-in only: the file the prefs live in (env PLAYERPREFS_FILE, else PlayerPrefs.json).</summary>
        public static string path
        {
            get { return file ?? Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.json"; }
            set { file = value; prefs = null; }
        }

        static Dictionary<string, object> Prefs()
        {
            if (prefs != null) return prefs;
            prefs = new Dictionary<string, object>();
            if (File.Exists(path))
            {
                JsonData d = JsonMapper.ToObject(File.ReadAllText(path));
                foreach (string k in d.Keys) prefs[k] = d[k].IsInt ? (object)(int)d[k] : (string)d[k];
            }
            return prefs;
        }

        static void Set(string key, object value)
        {
            Prefs()[key] = value;
            // Every SetInt and SetString writes the whole file at once here, whereas Unity keeps
            // changes in memory until Save or application quit.
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Prefs().TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
        public static string GetString(string key, string defaultValue = "") { return Prefs().TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Prefs().ContainsKey(key); }
        public static void Save() { File.WriteAllText(path, JsonMapper.ToJson(Prefs())); }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>Reads Resources/path.json beside the program; "m_Script" names the ScriptableObject class.</summary>
        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out var o)) return o;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            JsonData d = JsonMapper.ToObject(File.ReadAllText(file));
            Type type = FindType((string)d["m_Script"]);
            var so = ScriptableObject.CreateInstance(type);
            so.name = Path.GetFileName(path);
            foreach (string k in d.Keys)
            {
                FieldInfo f = type.GetField(k, BindingFlags.Instance | BindingFlags.Public);
                if (f != null) f.SetValue(so, Value(d[k], f.FieldType));
            }
            return cache[path] = so;
        }

        static object Value(JsonData v, Type t)
        {
            if (v == null || v.IsString) return (string)v;
            if (v.IsBoolean) return (bool)v;
            if (v.IsInt || v.IsLong || v.IsDouble) return Convert.ChangeType(v.IsDouble ? (double)v : v.IsLong ? (long)v : (int)v, t);
            return JsonMapper.ToObject(v.ToJson(), t);
        }

        static Type FindType(string name)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.IsDynamic ? null : Array.Find(a.GetExportedTypes(), x => x.Name == name && typeof(ScriptableObject).IsAssignableFrom(x));
                if (t != null) return t;
            }
            throw new TypeLoadException("no ScriptableObject class " + name);
        }
    }

    public class WWW
    {
        public const string origin = "https://cp.elveren.example";
        static readonly HttpClient http = new HttpClient();
        volatile bool done;

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public string text { get; private set; } = "";
        public string error { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            string cp = Environment.GetEnvironmentVariable("CP_ORIGIN");
            string real = !string.IsNullOrEmpty(cp) && url.StartsWith(origin) ? cp.TrimEnd('/') + url.Substring(origin.Length) : url;
            Task.Run(async () =>
            {
                try
                {
                    var r = await http.GetAsync(real);
                    text = await r.Content.ReadAsStringAsync();
                    if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                done = true;
            });
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>Stand-in only: scene name to the builder of its root object, filled by the host.</summary>
        public static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();
        internal static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // The mode is ignored, so Single does not unload the other loaded scenes as it does in
            // Unity. Loading a name again replaces its entry without destroying the earlier root.
            loaded[sceneName] = builders.TryGetValue(sceneName, out var b) ? b() : new GameObject(sceneName);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            // The root is handed to Destroy at once and the returned operation already reports
            // done, unlike Unity's unload, which completes over later frames.
            if (loaded.TryGetValue(sceneName, out var root)) Object.Destroy(root);
            loaded.Remove(sceneName);
            return new AsyncOperation();
        }
    }
}
