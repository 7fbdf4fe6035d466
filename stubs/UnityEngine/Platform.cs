// Stands in for the engine's platform services: PlayerPrefs, Application, Input, GUI and Handheld.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Key/value store kept in playerprefs.json under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> m_values;
        private static string m_file;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        /// <summary>Loads the file on first use, or again when the data folder changed.</summary>
        private static Dictionary<string, object> Values
        {
            get
            {
                if (m_values != null && m_file == FilePath) return m_values;
                m_file = FilePath;
                m_values = new Dictionary<string, object>();
                if (File.Exists(m_file))
                {
                    using var doc = JsonDocument.Parse(File.ReadAllText(m_file));
                    foreach (var p in doc.RootElement.EnumerateObject())
                        m_values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : p.Value.GetString();
                }
                return m_values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;

        public static void SetInt(string key, int value) { Values[key] = value; Save(); }

        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }

        /// <summary>Writes the file (every Set already does).</summary>
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));

        /// <summary>Host: drops the memory copy, so the next read loads the file as a restarted app would.</summary>
        public static void HostReload() { m_values = null; m_file = null; }
    }

    /// <summary>Network state as the phone reports it.</summary>
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    /// <summary>The phone's language, in the engine's order.</summary>
    public enum SystemLanguage
    {
        Chinese, Dutch, English, French, German, Indonesian, Italian, Japanese, Korean, Portuguese, Russian,
        Spanish, Thai, ChineseSimplified, ChineseTraditional
    }

    /// <summary>App environment; the host may set every value.</summary>
    public static class Application
    {
        private static string m_persistentDataPath;

        /// <summary>DRAWIT_DATA, else ~/.drawit; the folder is created on demand.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (m_persistentDataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("DRAWIT_DATA");
                    m_persistentDataPath = !string.IsNullOrEmpty(env) ? env
                        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".drawit");
                }
                Directory.CreateDirectory(m_persistentDataPath);
                return m_persistentDataPath;
            }
            set { m_persistentDataPath = value; }
        }

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    /// <summary>Keys the code checks.</summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    /// <summary>Mouse and keys, fed by the host between frames.</summary>
    public static class Input
    {
        private static bool m_held, m_down, m_up;
        private static readonly HashSet<KeyCode> m_keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && m_down;
        public static bool GetMouseButton(int button) => button == 0 && m_held;
        public static bool GetMouseButtonUp(int button) => button == 0 && m_up;
        public static bool GetKeyDown(KeyCode key) => m_keysDown.Contains(key);

        /// <summary>Host: the finger goes down at p (left button).</summary>
        public static void HostPress(Vector3 p) { mousePosition = p; m_held = true; m_down = true; }

        /// <summary>Host: the pointer moves to p.</summary>
        public static void HostMove(Vector3 p) { mousePosition = p; }

        /// <summary>Host: the finger lifts.</summary>
        public static void HostRelease() { m_held = false; m_up = true; }

        /// <summary>Host: a key goes down for the next frame.</summary>
        public static void HostKeyDown(KeyCode key) { m_keysDown.Add(key); }

        /// <summary>Clears the per-frame down/up flags (end of every frame).</summary>
        public static void EndFrame() { m_down = false; m_up = false; m_keysDown.Clear(); }

        /// <summary>Host: no button held, pointer at zero.</summary>
        public static void HostReset() { EndFrame(); m_held = false; mousePosition = Vector3.zero; }
    }

    /// <summary>Look of an immediate-mode control.</summary>
    public class GUIStyle
    {
        public int fontSize;

        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { fontSize = other?.fontSize ?? 0; }
    }

    /// <summary>The set of control styles.</summary>
    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
    }

    /// <summary>Immediate-mode controls: a button reports a click that the host queued for its label.</summary>
    public static class GUI
    {
        private static readonly List<string> m_clicks = new List<string>();

        public static GUISkin skin { get; } = new GUISkin();

        /// <summary>True once for each click queued under this label.</summary>
        public static bool Button(Rect position, string text, GUIStyle style) => m_clicks.Remove(text);

        /// <summary>Host: the next Button drawn with this label is clicked.</summary>
        public static void HostClick(string label) { m_clicks.Add(label); }

        /// <summary>Host: drops queued clicks.</summary>
        public static void HostReset() { m_clicks.Clear(); }
    }

    /// <summary>The phone's vibration motor.</summary>
    public static class Handheld
    {
        /// <summary>How many times Vibrate was called (host/tests may reset it).</summary>
        public static int VibrateCount;

        public static void Vibrate() { VibrateCount++; }
    }
}
