// Stand-in for the Unity engine: PlayerPrefs, kept in a JSON file under Application.persistentDataPath. Only the members the scripts call.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    // Every change is written through to the file at once, so nothing is lost if the player is killed.
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static readonly object s_Lock = new object();
        private static Store s_Store;
        private static string s_File;

        private static string FilePath
        {
            // Unity keeps PlayerPrefs in a platform store, such as the registry on Windows or a
            // file under ~/.config/unity3d on Linux, and not in persistentDataPath; this stub
            // keeps one JSON file there instead.
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        // Loads the file on first use, or again when the player moved persistentDataPath.
        private static Store Current
        {
            get
            {
                string file = FilePath;
                if (s_Store == null || s_File != file)
                {
                    s_File = file;
                    s_Store = null;
                    if (File.Exists(file))
                    {
                        try
                        {
                            s_Store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(file));
                        }
                        catch (JsonException e)
                        {
                            Debug.LogWarning("PlayerPrefs: " + file + " unreadable, starting empty: " + e.Message);
                        }
                    }
                    if (s_Store == null)
                    {
                        s_Store = new Store();
                    }
                }
                return s_Store;
            }
        }

        private static void Write()
        {
            File.WriteAllText(s_File, JsonConvert.SerializeObject(s_Store, Formatting.Indented));
        }

        public static bool HasKey(string key)
        {
            lock (s_Lock)
            {
                Store s = Current;
                return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                Store s = Current;
                s.ints.Remove(key);
                s.floats.Remove(key);
                s.strings.Remove(key);
                Write();
            }
        }

        // A key holds one value of one type; setting it under another type replaces it.
        private static void Remove(Store s, string key)
        {
            s.ints.Remove(key);
            s.floats.Remove(key);
            s.strings.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            lock (s_Lock)
            {
                Store s = Current;
                Remove(s, key);
                s.ints[key] = value;
                Write();
            }
        }

        public static void SetString(string key, string value)
        {
            lock (s_Lock)
            {
                Store s = Current;
                Remove(s, key);
                s.strings[key] = value;
                Write();
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            lock (s_Lock)
            {
                int v;
                return Current.ints.TryGetValue(key, out v) ? v : defaultValue;
            }
        }
    }
}
