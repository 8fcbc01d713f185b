// Stand-in for the Unity engine's runtime services: Time, Debug (prints to standard output),
// Application (LoadLevel builds a registered scene; OpenURL and Quit print what they would do),
// Screen, Input, SystemInfo and PlayerPrefs (kept in a file under Application.persistentDataPath).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        // What was logged, for a test to read.
        public static readonly List<string> logged = new List<string>();

        public static void Log(object message)
        {
            lock (logged)
            {
                logged.Add(Convert.ToString(message));
                Console.WriteLine(message);
            }
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        IPhonePlayer,
        Android,
        LinuxPlayer
    }

    public static class Application
    {
        // The folder of the saved data; a setting, so that a test keeps its own.
        public static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "save");

        public static RuntimePlatform platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                    return RuntimePlatform.WindowsPlayer;
                return RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        public static void LoadLevel(string name)
        {
            Engine.LoadLevel(name);
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL(" + url + ")");
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit()");
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static bool fullScreen;
        public static int sleepTimeout;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Environment.MachineName; }
        }
    }

    public static class PlayerPrefs
    {
        public static string GetString(string key, string defaultValue)
        {
            return SaveFile.Get("playerprefs.json", key) ?? defaultValue;
        }

        public static void SetString(string key, string value)
        {
            SaveFile.Set("playerprefs.json", key, value);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value = SaveFile.Get("playerprefs.json", key);
            return value == null ? defaultValue : int.Parse(value);
        }

        public static void SetInt(string key, int value)
        {
            SaveFile.Set("playerprefs.json", key, value.ToString());
        }
    }

    // Keys and values in a JSON file under Application.persistentDataPath, so that a later start
    // reads what an earlier one saved.
    internal static class SaveFile
    {
        static Dictionary<string, string> Read(string file)
        {
            string path = Path.Combine(Application.persistentDataPath, file);
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
        }

        internal static string Get(string file, string key)
        {
            string value;
            return Read(file).TryGetValue(key, out value) ? value : null;
        }

        internal static void Set(string file, string key, string value)
        {
            Dictionary<string, string> values = Read(file);
            values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, file), JsonSerializer.Serialize(values));
        }
    }
}
