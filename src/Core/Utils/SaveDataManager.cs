/*
 * Keeps every value in memory in three typed dictionaries and rewrites the whole JSON file on each
 * set. The static accessors reach the data through Instance, so the singleton must exist and have
 * run Init before any Get or Set. The same key can hold separate values in different buckets.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Core.Utils
{
    /// <summary>
    /// Local persistent data: string, int and bool values kept in savedata.json under
    /// Application.persistentDataPath. Loaded in Init; every Set writes the file.
    /// </summary>
    public class SaveDataManager : MonoSingleton<SaveDataManager>
    {
        private const string FILE_NAME = "savedata.json";

        /// <summary>
        /// The saved buckets, one dictionary per value type.
        /// </summary>
        protected class Buckets
        {
            public Dictionary<string, string> strings = new Dictionary<string, string>();
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        }

        /// <summary>
        /// Null until Init; a subclass can supply its own Buckets object through CreateBuckets.
        /// </summary>
        protected Buckets m_buckets;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, FILE_NAME); } }

        protected override void Init()
        {
            CreateBuckets();
            if (File.Exists(FilePath))
            {
                // PopulateObject fills the existing buckets, so keys absent from the file stay
                // unset and a bucket missing from the file stays an empty dictionary rather than
                // null.
                JsonConvert.PopulateObject(File.ReadAllText(FilePath), m_buckets);
            }
        }

        /// <summary>
        /// Called before the file is read, so the saved data lands in whatever object the override
        /// creates.
        /// </summary>
        protected virtual void CreateBuckets()
        {
            m_buckets = new Buckets();
        }

        /// <summary>
        /// Writes every value to the file (cloud is unused here).
        /// </summary>
        public void Save(bool cloud)
        {
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(m_buckets, Formatting.Indented));
        }

        private static Buckets Data { get { return Instance.m_buckets; } }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Data.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Data.strings[key] = value;
            Instance.Save(false);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Keyed by prefix + id, e.g. ("TIMES_WORD_USED_", "sun").
        /// </summary>
        public static int GetInt(string prefix, string id)
        {
            // ("TIMES_WORD_USED_", "sun") reads key "TIMES_WORD_USED_sun", giving 0 when unset.
            return GetInt(prefix + id, 0);
        }

        public static int GetInt(string prefix, string id, int defaultValue)
        {
            return GetInt(prefix + id, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            // Each set writes the whole file, so ten sets in a row mean ten full writes.
            Data.ints[key] = value;
            Instance.Save(false);
        }

        public static void SetInt(string prefix, string id, int value)
        {
            SetInt(prefix + id, value);
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            bool value;
            // A missing key returns defaultValue, which is false unless given.
            return Data.bools.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetBool(string key, bool value)
        {
            Data.bools[key] = value;
            Instance.Save(false);
        }
    }
}
