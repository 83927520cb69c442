// Stand-in for Unity's static services (not Unity's code): Time, Debug, Application, PlayerPrefs (a file in the data
// folder), Input (keys the host presses), Random (seeded xorshift), LayerMask (a fixed name table), inspector attributes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)Engine.s_Time;
        public static float deltaTime => Engine.s_Dt;
        public static int frameCount => Engine.s_Frame;
        public static float timeScale
        {
            get { return Engine.s_TimeScale; }
            set { Engine.s_TimeScale = Math.Max(0f, value); }
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        [ThreadStatic] static bool t_InHandler;

        static void Write(LogType type, string msg, string trace, string where = "")
        {
            Console.Error.WriteLine("[" + type + "] " + (msg + where).Replace("\r", "").Replace("\n", " | "));
            if (t_InHandler) { return; }
            t_InHandler = true;
            try { Application.Raise(msg, trace, type); }
            catch (Exception e) { Console.Error.WriteLine("[Exception] in logMessageReceived: " + e.Message); }
            finally { t_InHandler = false; }
        }
        static string Text(object o) => o == null ? "Null" : o.ToString();

        public static void Log(object message) { Write(LogType.Log, Text(message), ""); }
        public static void LogWarning(object message) { Write(LogType.Warning, Text(message), ""); }
        public static void LogError(object message) { Write(LogType.Error, Text(message), new StackTrace(1, true).ToString()); }
        public static void LogException(Exception exception) { LogException(exception, null); }
        public static void LogException(Exception exception, Object context)
        {
            string where = exception.StackTrace == null ? "" : " " + exception.StackTrace.Trim().Split('\n')[0].Trim();
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", where);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Raise(string condition, string trace, LogType type) { logMessageReceived?.Invoke(condition, trace, type); }

        /// <summary>
        /// Unity closes the player; this stub only sets Engine.QuitRequested and returns.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
            public Dictionary<string, float> Floats = new Dictionary<string, float>();
        }
        static Store s_Store;
        static string FilePath => Path.Combine(Engine.s_DataPath, "PlayerPrefs.json");
        static Store Data
        {
            get
            {
                if (s_Store == null)
                {
                    s_Store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
                }
                return s_Store;
            }
        }
        internal static void Reload() { s_Store = null; }

        public static void Save()
        {
            Directory.CreateDirectory(Engine.s_DataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented));
        }
        static void Remove(string key) { Data.Ints.Remove(key); Data.Floats.Remove(key); }

        /// <summary>
        /// Each set writes the whole file straight away in this stub; Unity keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); Data.Ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); Data.Floats[key] = value; Save(); }
        public static int GetInt(string key, int defaultValue = 0) => Data.Ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.Floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static bool HasKey(string key) => Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key);
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.s_Keys.Contains(key);
    }

    // Unity's Random: xorshift128, seeded as Unity seeds it.
    public static class Random
    {
        static uint s0, s1, s2, s3;
        static Random() { InitState(Environment.TickCount); }
        public static void InitState(int seed)
        {
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }
        static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1; s1 = s2; s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }
        public static float value => (Next() & 0x7FFFFF) / 8388607f;
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max)
        {
            if (min == max) { return min; }
            if (max < min) { return min - (int)(Next() % (uint)(min - max)); }
            return min + (int)(Next() % (uint)(max - min));
        }
    }

    public struct LayerMask
    {
        static readonly List<string> s_Names = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "TransparentObj", "Player", "Obj", "Hole"
        };
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : s_Names.IndexOf(layerName);
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames)
            {
                int i = NameToLayer(n);
                if (i >= 0) { m |= 1 << i; }
            }
            return m;
        }
        // A layer name that a prefab or scene file gives and the table lacks gets the next free index.
        internal static int Ensure(string layerName)
        {
            int i = NameToLayer(layerName);
            if (i < 0 && s_Names.Count < 32) { s_Names.Add(layerName); i = s_Names.Count - 1; }
            return i;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
