// Stand-in for UnityEngine (Unity engine): Resources.Load from the Resources folder beside the binaries, TextAsset, Sprite.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset(string text)
        {
            data = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public string text => new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd();
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public class Sprite : Object
    {
        public Rect rect { get; internal set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<(string, string), Object> cache = new Dictionary<(string, string), Object>();
        private static readonly string[] textExtensions = { ".txt", ".json", ".csv", ".bytes", ".xml" };
        private static readonly string[] audioExtensions = { ".wav", ".mp3", ".ogg" };

        public static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            if (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type))
            {
                var go = (GameObject)Cached(path, ".prefab", "prefab", file => PrefabLoader.Load(File.ReadAllText(file), path));
                if (go != null || type != typeof(Object))
                {
                    return go == null || type.IsInstanceOfType(go) ? go : go.GetComponent(type);
                }
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                Object text = Cached(path, textExtensions, "text", file => new TextAsset(File.ReadAllBytes(file)));
                if (text != null)
                {
                    return text;
                }
            }
            // An untyped Load never returns a texture here, so a .png with no type asked for comes
            // back as a Sprite; in Unity the main asset of an imported image is its Texture2D.
            if (type != typeof(Object) && type.IsAssignableFrom(typeof(Texture2D)))
            {
                return Cached(path, ".png", "texture", file =>
                {
                    var (w, h) = PngSize(file);
                    return new Texture2D(w, h);
                });
            }
            if (type.IsAssignableFrom(typeof(Sprite)))
            {
                Object sprite = Cached(path, ".png", "sprite", file =>
                {
                    var (w, h) = PngSize(file);
                    return new Sprite { rect = new Rect(0, 0, w, h) };
                });
                if (sprite != null)
                {
                    return sprite;
                }
            }
            if (type.IsAssignableFrom(typeof(AudioClip)))
            {
                return Cached(path, audioExtensions, "audio", file => new AudioClip());
            }
            return null;
        }

        internal static void ClearCache() => cache.Clear();

        private static Object Cached(string path, string extension, string kind, Func<string, Object> load) =>
            Cached(path, new[] { extension }, kind, load);

        private static Object Cached(string path, string[] extensions, string kind, Func<string, Object> load)
        {
            if (cache.TryGetValue((path, kind), out Object asset))
            {
                return asset;
            }
            foreach (string extension in extensions)
            {
                string file = FindFile(path + extension);
                if (file != null)
                {
                    asset = load(file);
                    asset.name = Path.GetFileName(path);
                    return cache[(path, kind)] = asset;
                }
            }
            return null;
        }

        // Exact path first, then a case-insensitive match, as Unity's asset lookup ignores case.
        private static string FindFile(string relative)
        {
            string dir = Folder;
            if (File.Exists(Path.Combine(dir, relative)))
            {
                return Path.Combine(dir, relative);
            }
            foreach (string part in relative.Split('/'))
            {
                if (!Directory.Exists(dir))
                {
                    return null;
                }
                string next = null;
                foreach (string entry in Directory.EnumerateFileSystemEntries(dir))
                {
                    if (string.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase))
                    {
                        next = entry;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                dir = next;
            }
            return File.Exists(dir) ? dir : null;
        }

        /// <summary>
        /// Reads only the width and height from the PNG header (big-endian, bytes 16 to 23) and
        /// loads no pixel data, unlike Unity, whose textures carry their image.
        /// </summary>
        private static (int, int) PngSize(string file)
        {
            var header = new byte[24];
            using (FileStream s = File.OpenRead(file))
            {
                if (s.Read(header, 0, 24) < 24)
                {
                    return (0, 0);
                }
            }
            return ((header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19],
                (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23]);
        }
    }
}
