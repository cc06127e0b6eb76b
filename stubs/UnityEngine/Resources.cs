// Stand-in for Unity's Resources and TextAsset: text files from Assets/Resources, blank art placeholders, blank prefab assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] data = new byte[0];
        internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes ?? new byte[0]; }
        internal TextAsset(string name, string text) : this(name, Encoding.UTF8.GetBytes(text ?? "")) { }
        public string text { get { return Text.Decode(data); } }
        public override string ToString() { return text; }
    }

    static class Text
    {
        /// <summary>UTF-8 without a leading byte-order mark.</summary>
        public static string Decode(byte[] b)
        {
            if (b == null) return string.Empty;
            int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(b, skip, b.Length - skip);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] artExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".mat", ".wav", ".mp3", ".ogg", ".anim", ".fbx", ".shader" };
        static readonly string[] artFolders = { "image", "images", "texture", "textures", "material", "materials", "sound", "sounds", "audio", "music" };

        internal static void Reset() { cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>A text file under Assets/Resources → TextAsset; art → a blank placeholder; anything else → a blank prefab asset.</summary>
        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim('/');
            type = type ?? typeof(Object);
            string file = FindFile(path);
            bool artFile = file != null && artExtensions.Contains(Path.GetExtension(file).ToLowerInvariant());
            string key = path + "|" + (type == typeof(Object) ? "" : type.FullName);

            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null && !artFile))
                return file == null || artFile ? null : new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
            if (cache.TryGetValue(key, out var hit) && Object.Alive(hit)) return hit;

            Object result;
            Type artType = ArtType(path, type, file);
            if (artType != null) result = Placeholder(artType, Path.GetFileName(path));
            else
            {
                if (cache.TryGetValue(path + "|prefab", out var p) && Object.Alive(p)) result = p;
                else cache[path + "|prefab"] = result = GameObject.Create(Path.GetFileName(path), null, asset: true);
                var go = (GameObject)result;
                if (type != typeof(Object) && type != typeof(GameObject))
                    result = typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
            }
            if (result != null) cache[key] = result;
            return result;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Engine.AssetsPath, "Resources", path ?? "");
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta"))
                .Select(f => Load((path + "/" + Path.GetFileNameWithoutExtension(f)).Trim('/'), typeof(T))).OfType<T>().ToArray();
        }

        /// <summary>
        /// Nothing is unloaded in this stub and the operation comes back already done, while Unity
        /// frees the assets that nothing refers to.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { doneFlag = true }; }

        static string FindFile(string path)
        {
            string full = Path.Combine(Engine.AssetsPath, "Resources", path);
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            if (File.Exists(full)) return full;
            return Directory.GetFiles(dir, name + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
        }

        static Type ArtType(string path, Type requested, string file)
        {
            if (requested != typeof(Object) && requested != typeof(GameObject) && !typeof(Component).IsAssignableFrom(requested)) return requested;
            if (requested != typeof(Object)) return null;
            string ext = file != null ? Path.GetExtension(file).ToLowerInvariant() : "";
            var segs = path.ToLowerInvariant().Split('/');
            bool sound = ext == ".wav" || ext == ".mp3" || ext == ".ogg" || segs.Any(s => s == "sound" || s == "sounds" || s == "audio" || s == "music");
            if (sound) return typeof(AudioClip);
            if (ext == ".mat" || segs.Any(s => s == "material" || s == "materials")) return typeof(Material);
            if (ext == ".png" || ext == ".jpg" || ext == ".jpeg" || ext == ".tga" || ext == ".psd" || segs.Any(s => artFolders.Contains(s))) return typeof(Texture2D);
            return null;
        }

        internal static Object Placeholder(Type type, string name)
        {
            Object o;
            if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(4, 4);
            else if (type == typeof(Shader)) o = new Shader();
            else if (!type.IsAbstract && typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
                o = (Object)Activator.CreateInstance(type, true);
            else return null;
            o.name = name;
            return o;
        }
    }
}
