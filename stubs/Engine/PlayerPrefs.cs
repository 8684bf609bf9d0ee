// Stand-in for Unity's engine (UnityEngine): PlayerPrefs, the save data, kept in a plain key-value file.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    // File lines: key<TAB>i<TAB>value or key<TAB>s<TAB>value (\t \n \r \\ escaped).
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, KeyValuePair<char, string>> entries = new Dictionary<string, KeyValuePair<char, string>>();
        static string file;

        internal static string FileName
        {
            get { return file; }
        }

        // Takes the entries of that file (none when it is missing, or when there is no file).
        internal static void Open(string path)
        {
            file = path;
            entries.Clear();
            // With no file set, the prefs live only in memory and Save does nothing; Unity always
            // keeps them in a store of the platform.
            if (path == null || !File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 3)
                {
                    entries[Unescape(parts[0])] = new KeyValuePair<char, string>(parts[1][0], Unescape(parts[2]));
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            KeyValuePair<char, string> entry;
            return entries.TryGetValue(key, out entry) && entry.Key == 'i' ? int.Parse(entry.Value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            entries[key] = new KeyValuePair<char, string>('i', value.ToString());
        }

        public static string GetString(string key, string defaultValue = "")
        {
            KeyValuePair<char, string> entry;
            return entries.TryGetValue(key, out entry) && entry.Key == 's' ? entry.Value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            entries[key] = new KeyValuePair<char, string>('s', value);
        }

        public static bool HasKey(string key)
        {
            return entries.ContainsKey(key);
        }

        // Writes the file (nothing when there is none).
        public static void Save()
        {
            // Only this call writes the entries to disk; Unity also writes its prefs by itself
            // when the application quits.
            if (file == null)
            {
                return;
            }
            StringBuilder text = new StringBuilder();
            foreach (string key in Keys())
            {
                text.Append(Escape(key)).Append('\t').Append(entries[key].Key).Append('\t').Append(Escape(entries[key].Value)).Append('\n');
            }
            File.WriteAllText(file, text.ToString());
        }

        internal static List<string> Keys()
        {
            return entries.Keys.OrderBy(k => k, System.StringComparer.Ordinal).ToList();
        }

        internal static string Value(string key)
        {
            return entries[key].Value;
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                b.Append(c);
            }
            return b.ToString();
        }
    }
}
