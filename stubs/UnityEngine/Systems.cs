// Stand-in for the Unity engine: Time, Debug, Application, Screen, Cursor, Resources, AssetBundle, SceneManager. Only the members the scripts call.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        private static readonly Stopwatch s_Clock = Stopwatch.StartNew();

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float realtimeSinceStartup
        {
            get { return (float)s_Clock.Elapsed.TotalSeconds; }
        }

        // One frame of dt seconds (called by Engine.Frame before the behaviours run).
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            unscaledTime += dt;
            time += deltaTime;
            frameCount++;
        }
    }

    // Everything goes to standard output, one line a message, from any thread.
    public static class Debug
    {
        private static readonly object s_Lock = new object();

        private static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (s_Lock)
            {
                Console.WriteLine(prefix + text);
            }
        }

        public static void Log(object message)
        {
            Write("", message);
        }

        public static void Log(object message, Object context)
        {
            Write("", message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write("", string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write("Warning: ", message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write("Warning: ", string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        public static void LogError(object message, Object context)
        {
            Write("Error: ", message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write("Error: ", string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Write("Exception: ", exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            Write("Exception: ", exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
            DrawLine(start, end, Color.white, 0f, true);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
            DrawLine(start, end, color, 0f, true);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
            DrawLine(start, end, color, duration, true);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
        {
            Write("DrawLine: ", start + " -> " + end + " " + color);
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }

    public static class Application
    {
        private static string s_StreamingAssetsPath;
        private static string s_PersistentDataPath;

        // The player may point the scripts at another data folder before the scene starts.
        public static void SetStreamingAssetsPath(string path)
        {
            s_StreamingAssetsPath = Path.GetFullPath(path).TrimEnd('/', '\\');
        }

        public static void SetPersistentDataPath(string path)
        {
            s_PersistentDataPath = Path.GetFullPath(path).TrimEnd('/', '\\');
        }

        public static string dataPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); }
        }

        // StreamingAssets beside the entry assembly unless the player set another folder.
        public static string streamingAssetsPath
        {
            get
            {
                if (s_StreamingAssetsPath == null)
                {
                    s_StreamingAssetsPath = Path.Combine(dataPath, "StreamingAssets");
                }
                return s_StreamingAssetsPath;
            }
        }

        // A folder under the user's home (~/.local/share/radarviewer), created on first use.
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(home))
                    {
                        home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share");
                    }
                    s_PersistentDataPath = Path.Combine(home, "radarviewer");
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static string productName
        {
            get { return "RadarViewer"; }
        }

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        // Set by Quit(); the player ends its loop when it sees it.
        public static bool QuitRequested { get; private set; }

        public static void Quit()
        {
            QuitRequested = true;
        }

        public static void Quit(int exitCode)
        {
            QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString()
        {
            return width + " x " + height + " @ " + refreshRate + "Hz";
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        // The monitor the player pretends to run on.
        public static Resolution currentResolution
        {
            get { return new Resolution { width = 1920, height = 1080, refreshRate = 60 }; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation operation = new AsyncOperation();
            operation.SetDone();
            return operation;
        }
    }

    // A bundle holds no real assets here: each asset asked for is a blank object named after it.
    public class AssetBundle : Object
    {
        internal string m_Path;

        internal AssetBundle(string path)
        {
            m_Path = path;
            name = Path.GetFileName(path);
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            Debug.Log("AssetBundle " + this.name + ": LoadAsset<" + typeof(T).Name + ">(\"" + name + "\")");
            if (typeof(T) == typeof(GameObject))
            {
                GameObject go = new GameObject(name);
                Engine.MakePrefab(go);
                return go as T;
            }
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = name;
            return asset;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return true; } }
    }

    // One scene, built by the player; loading another only prints.
    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = "Main", buildIndex = 0 };
        }

        public static void LoadScene(string sceneName)
        {
            Debug.Log("SceneManager.LoadScene: " + sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Debug.Log("SceneManager.LoadScene: " + sceneBuildIndex);
        }
    }
}
