// Stand-in for Unity's engine (UnityEngine): Resources (files under Assets/Resources), TextAsset and AudioClip.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// Only files with these extensions are found, tried in this order; Unity also loads other
        /// imported assets, such as textures, and audio in formats such as .ogg or .mp3.
        /// </summary>
        static readonly string[] extensions = { ".prefab", ".csv", ".txt", ".wav" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        // <path>.prefab → a template GameObject, .csv/.txt → TextAsset, .wav → AudioClip; absent → null. Case is ignored.
        public static Object Load(string path)
        {
            Object asset;
            if (cache.TryGetValue(path, out asset))
            {
                return asset;
            }
            string file = Locate(path);
            if (file == null)
            {
                return null;
            }
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab":
                    asset = Prefab.Load(file);
                    break;
                case ".wav":
                    // The clip holds only its name and length; Unity's AudioClip also holds the
                    // decoded sample data.
                    asset = new AudioClip(name, AudioClip.WavLength(file));
                    break;
                default:
                    asset = new TextAsset(name, File.ReadAllText(file));
                    break;
            }
            cache[path] = asset;
            return asset;
        }

        // Nothing is held that could be freed.
        public static void UnloadUnusedAssets()
        {
        }

        internal static void Clear()
        {
            cache.Clear();
        }

        static string Locate(string path)
        {
            string dir = Host.ResourcesRoot;
            if (dir == null)
            {
                return null;
            }
            string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length - 1; i++)
            {
                dir = Array.Find(Sorted(Directory.GetDirectories(dir)), d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
                if (dir == null)
                {
                    return null;
                }
            }
            string[] files = Sorted(Directory.GetFiles(dir));
            foreach (string extension in extensions)
            {
                string file = Array.Find(files, f => string.Equals(Path.GetFileName(f), parts[parts.Length - 1] + extension, StringComparison.OrdinalIgnoreCase));
                if (file != null)
                {
                    return file;
                }
            }
            return null;
        }

        static string[] Sorted(string[] paths)
        {
            Array.Sort(paths, StringComparer.Ordinal);
            return paths;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        internal TextAsset(string name, string text)
        {
            this.name = name;
            this.text = text;
        }
    }

    public class AudioClip : Object
    {
        // Seconds.
        public float length { get; }

        internal AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        // The data chunk's size over the format chunk's bytes a second.
        internal static float WavLength(string file)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
            {
                reader.ReadBytes(12);
                int byteRate = 0;
                long dataSize = 0;
                while (reader.BaseStream.Length - reader.BaseStream.Position >= 8)
                {
                    string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    uint size = reader.ReadUInt32();
                    long next = reader.BaseStream.Position + size + (size & 1);
                    if (id == "fmt ")
                    {
                        reader.ReadBytes(8);
                        byteRate = reader.ReadInt32();
                    }
                    else if (id == "data")
                    {
                        dataSize = size;
                    }
                    reader.BaseStream.Position = next;
                }
                return byteRate > 0 ? (float)dataSize / byteRate : 0f;
            }
        }
    }
}
