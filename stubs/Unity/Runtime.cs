// Stands in for the Unity engine's runtime services: input, PlayerPrefs, the console, Random,
// Application, Screen, Resources, textures and WWW.
using System.Globalization;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) => EngineLoop.KeyUp(key);
    }

    /// <summary>
    /// Values live in memory, loaded at first use from a text file (PLAYERPREFS_FILE, else
    /// PlayerPrefs.txt in the working directory) and written back by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FileName => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FileName))
                    foreach (var fields in File.ReadAllLines(FileName).Select(l => l.Split('\t')))
                    {
                        string v = Regex.Unescape(fields[2]);
                        values[Regex.Unescape(fields[1])] = fields[0] == "i" ? int.Parse(v) : fields[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : v;
                    }
                return values;
            }
        }

        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() => Values.Clear();

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        public static void Save() => File.WriteAllLines(FileName, Values.Select(p =>
            (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Escape(p.Key) + "\t" + Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " (in " + e.TargetSite?.DeclaringType?.Name + "." + e.TargetSite?.Name + ")");
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        // The upper bound is left out.
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string loadedLevelName = "";
        public static string version = "";
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        // Scenes are not written: the level's name changes and the objects stay.
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            Debug.Log("[Engine] LoadLevel " + name);
        }

        public static void Quit()
        {
            Debug.Log("[Engine] Application.Quit");
            EngineLoop.quitting = true;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    public static class Screen
    {
        static int w = 1080, h = 1920;
        public static int width { get => Read(w); set => w = value; }
        public static int height { get => Read(h); set => h = value; }

        // As in Unity, a component's constructor or field initializer may not ask the screen size.
        static int Read(int size) => GameObject.constructing
            ? throw new InvalidOperationException("Screen size is not allowed to be read from a MonoBehaviour constructor or field initializer; read it in Awake or Start instead.")
            : size;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    // A blank placeholder: nothing is drawn here.
    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public static class Resources
    {
        // A text file in the Resources folder beside the program, by its name without extension.
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    /// <summary>
    /// A GET to an address on this machine, answered before the next frame (the frame loop runs
    /// faster than real time); any other host fails at once, as there is no network here.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        public string text { get; } = "";
        public string error { get; }
        public bool isDone => true;

        public WWW(string url)
        {
            try
            {
                var uri = new Uri(url);
                if (!uri.IsLoopback) throw new HttpRequestException("no network to " + uri.Host);
                var response = client.GetAsync(uri).GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            Debug.Log("[Engine] WWW " + url + ": " + (error ?? "OK"));
        }
    }
}
