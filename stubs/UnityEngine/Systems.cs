// Stand-in for the Unity engine: Time, Debug, Application, Screen, Cursor, Resources, AssetBundle, SceneManager. Only the members the scripts call.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        // One frame of dt seconds (called by Engine.Frame before the behaviours run).
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            // Unity caps deltaTime at Time.maximumDeltaTime; here a long frame passes in full into
            // deltaTime and time.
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

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        public static void LogException(Exception exception)
        {
            Write("Exception: ", exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
            DrawLine(start, end, color, duration, true);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
        {
            // This prints the line instead of drawing it in the Scene view, and it ignores
            // duration and depthTest.
            Write("DrawLine: ", start + " -> " + end + " " + color);
        }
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

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void OpenURL(string url)
        {
            // This only logs the URL; Unity opens it, for example in the default browser.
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
            // The new size takes effect at once here; Unity applies a resolution change only when
            // the current frame has finished.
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
            // Nothing is unloaded here, and the operation is handed back already done; Unity's
            // operation finishes later.
            AsyncOperation operation = new AsyncOperation();
            operation.SetDone();
            return operation;
        }
    }

    // A bundle holds no real assets here: each asset asked for is a blank object named after it.
    public class AssetBundle : Object
    {
        internal AssetBundle(string path)
        {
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
    }
}

namespace UnityEngine.SceneManagement
{
    // No members: the scripts only import the namespace (using UnityEngine.SceneManagement).
    public static class SceneManager
    {
    }
}
