// Stand-in for the Unity engine's runtime services (Time, PlayerPrefs, Application, Handheld,
// Debug, Gizmos, LayerMask, audio, materials and sprites): no audio or rendering; what would be
// shown or played on a device is printed as a line. See README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    /// <summary>Kept in memory for the run; 0 for a missing key.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key) => values.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Unknown }
    public enum RuntimePlatform { Android }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int loadedLevel => SceneManagement.SceneManager.GetActiveScene().buildIndex;
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.quit = true;
        }

        /// <summary>The machine's language setting, LANG.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("zh") ? SystemLanguage.Chinese : lang.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        /// <summary>The player this code is built for.</summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>
        /// Any available network reads as ReachableViaLocalAreaNetwork. Unity also reports
        /// ReachableViaCarrierDataNetwork for mobile data, which this stub never gives.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkInterface.GetIsNetworkAvailable()
            ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
    }

    public enum AndroidActivityIndicatorStyle { InversedSmall }

    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) => Console.WriteLine("Handheld activity indicator style " + style);
        public static void StartActivityIndicator() => Console.WriteLine("Handheld activity indicator on");
        public static void StopActivityIndicator() => Console.WriteLine("Handheld activity indicator off");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) => Console.WriteLine($"Gizmos line {from} {to}");
    }

    /// <summary>Unity's layers, read from the project's ProjectSettings/TagManager.asset.</summary>
    public static class LayerMask
    {
        static List<string> layers;
        public static int NameToLayer(string layerName)
        {
            if (layers == null)
            {
                var dir = new DirectoryInfo(AppContext.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "ProjectSettings", "TagManager.asset"))) dir = dir.Parent;
                layers = File.ReadAllLines(Path.Combine(dir.FullName, "ProjectSettings", "TagManager.asset"))
                    .SkipWhile(l => l.Trim() != "layers:").Skip(1).TakeWhile(l => l.StartsWith("  - "))
                    .Select(l => l.Substring(4).Trim()).ToList();
            }
            return layerName == "" ? -1 : layers.IndexOf(layerName);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public class Animator : Behaviour { }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
        public Material() { }
        public Material(Material source)
        {
            // The copy keeps the source's name unchanged, unlike Unity, whose instanced renderer
            // material gets " (Instance)" added to its name.
            name = source.name;
            mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        bool instanced;

        /// <summary>Gives this object its own copy of its first material on first use.</summary>
        public Material material
        {
            get
            {
                if (!instanced && shared.Length > 0) shared[0] = new Material(shared[0]);
                instanced = true;
                return shared.FirstOrDefault();
            }
            set
            {
                if (shared.Length == 0) shared = new Material[1];
                shared[0] = value;
                instanced = true;
            }
        }

        /// <summary>A copy of the array; setting it replaces the materials.</summary>
        public Material[] materials
        {
            get => (Material[])shared.Clone();
            set => shared = (Material[])value.Clone();
        }

        /// <summary>As materials: this stand-in copies no material on a read of either.</summary>
        public Material[] sharedMaterials { get => materials; set => materials = value; }
    }

    public class MeshRenderer : Renderer { }
}
