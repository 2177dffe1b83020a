// Stand-in for the Unity engine: Resources (registered objects, files under the Resources folder, placeholders) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// Null for a path registered as missing; a registered object of that type; else a file at that path with any
        /// extension under AppContext.BaseDirectory/Resources (a TextAsset, or a decoded Texture2D when one is asked for);
        /// else a blank Texture2D/AudioClip/AnimationClip when that type is asked for; else null.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object registered;
            if (s_Registered.TryGetValue(path, out registered) && (object)registered == null)
            {
                return null;
            }
            if (registered != null && systemTypeInstance.IsInstanceOfType(registered))
            {
                return registered;
            }
            string name = Path.GetFileName(path);
            string file = FindFile(path);
            if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                TextAsset asset = new TextAsset(File.ReadAllBytes(file));
                asset.name = name;
                return asset;
            }
            if (systemTypeInstance == typeof(Texture2D))
            {
                Texture2D texture = Texture2D.Placeholder(name);
                if (file != null)
                {
                    texture.LoadImage(File.ReadAllBytes(file));
                }
                return texture;
            }
            if (systemTypeInstance == typeof(AudioClip))
            {
                return AudioClip.Placeholder(name);
            }
            if (systemTypeInstance == typeof(AnimationClip))
            {
                return AnimationClip.Placeholder(name);
            }
            return null;
        }

        /// <summary>Stand-in only: Load(path) gives this object from now until EngineLoop.Reset; null marks the asset missing (no placeholder).</summary>
        public static void Add(string path, Object asset)
        {
            s_Registered[path] = asset;
        }

        internal static void Clear()
        {
            s_Registered.Clear();
        }

        private static string FindFile(string path)
        {
            string directory = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(directory))
            {
                return null;
            }
            string[] files = Directory.GetFiles(directory, Path.GetFileName(path) + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            return files.Length > 0 ? files[0] : null;
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text))
        {
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        /// <summary>The bytes decoded as UTF-8 (a byte order mark is dropped).</summary>
        public string text
        {
            get
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
