// Stand-in for Unity's PlayerPrefs: ints, floats and strings in a text file whose place the
// setting PLAYERPREFS_FILE (or PlayerPrefs.FilePath) names. Not Unity's code; see README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's PlayerPrefs, this stub has no SetString, HasKey, DeleteKey or DeleteAll.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Path.GetTempPath(), "unity-standin-playerprefs.txt");

        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        private static bool loaded;

        /// <summary>Drops what is in memory; the next read loads the file again.</summary>
        internal static void Reload()
        {
            values.Clear();
            loaded = false;
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (!loaded)
                {
                    loaded = true;
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                                values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                }
                return values;
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0); }

        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }

        public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }

        /// <summary>
        /// Values reach the file only through Save, unlike Unity, which also writes them when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            var lines = new List<string>();
            foreach (var pair in Values)
                lines.Add(pair.Key + "\t" + pair.Value);
            string folder = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(folder);
            File.WriteAllLines(FilePath, lines);
        }
    }
}
