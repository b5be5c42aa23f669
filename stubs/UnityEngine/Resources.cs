// Stands in for UnityEngine.Resources: data files and prefab files from the Resources folder, blank placeholders for art, sound and other prefabs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// Only these extensions are read as TextAssets here; Unity also accepts others such as
        /// .html, .htm, .yaml and .fnt.
        /// </summary>
        static readonly string[] extensions = { ".xml", ".txt", ".bytes", ".json", ".csv" };
        static readonly string[] prefabExtensions = { ".prefab" };
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // Stand-in only: the folder the data files are read from (the program's Resources folder).
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        // A data file gives a TextAsset. Without one: a GameObject, texture or other asset type
        // asked for by type gets a blank placeholder; an untyped request gets a texture under
        // Texture/, nothing under config/ or at the top level (those are data), else a prefab.
        // A prefab with a path.prefab file is the object tree that file describes (PrefabAsset).
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            Type type = systemTypeInstance ?? typeof(Object);
            string lower = path.Replace('\\', '/').ToLowerInvariant();
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                TextAsset asset = Cached(lower, typeof(TextAsset)) as TextAsset;
                if (asset != null)
                {
                    return asset;
                }
                string file = FindFile(path, extensions);
                if (file != null)
                {
                    asset = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
                    loaded[lower + "|" + typeof(TextAsset).Name] = asset;
                    return asset;
                }
                if (type == typeof(TextAsset))
                {
                    return null;
                }
                if (lower.StartsWith("texture/") || lower.StartsWith("textures/"))
                {
                    type = typeof(Texture2D);
                }
                else if (lower.StartsWith("config/") || !lower.Contains("/"))
                {
                    return null;
                }
                else
                {
                    type = typeof(GameObject);
                }
            }
            Object placeholder = Cached(lower, type);
            if (placeholder != null)
            {
                return placeholder;
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject))
            {
                string prefabFile = FindFile(path, prefabExtensions);
                if (prefabFile != null)
                {
                    name = Path.GetFileNameWithoutExtension(prefabFile);
                    placeholder = PrefabAsset.Build(prefabFile);
                }
                else
                {
                    placeholder = new GameObject(name, false);
                }
            }
            else if (type == typeof(Texture) || type == typeof(Texture2D))
            {
                placeholder = new Texture2D(64, 64);
            }
            else if (type == typeof(Material))
            {
                placeholder = new Material((Shader)null);
            }
            else if (!type.IsAbstract && typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type))
            {
                try
                {
                    placeholder = (Object)Activator.CreateInstance(type, true);
                }
                catch (Exception)
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
            placeholder.name = name;
            loaded[lower + "|" + type.Name] = placeholder;
            return placeholder;
        }

        static Object Cached(string lower, Type type)
        {
            Object asset;
            return loaded.TryGetValue(lower + "|" + type.Name, out asset) && asset != null ? asset : null;
        }

        // Finds root/path.ext for one of the extensions, matching folder and file names without
        // regard to case as Unity does.
        static string FindFile(string path, string[] extensions)
        {
            string[] parts = path.Replace('\\', '/').Split('/');
            string folder = root;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (!Directory.Exists(folder))
                {
                    return null;
                }
                string next = Path.Combine(folder, parts[i]);
                if (!Directory.Exists(next))
                {
                    next = null;
                    foreach (string dir in Directory.GetDirectories(folder))
                    {
                        if (string.Equals(Path.GetFileName(dir), parts[i], StringComparison.OrdinalIgnoreCase))
                        {
                            next = dir;
                            break;
                        }
                    }
                    if (next == null)
                    {
                        return null;
                    }
                }
                folder = next;
            }
            if (!Directory.Exists(folder))
            {
                return null;
            }
            string fileName = parts[parts.Length - 1];
            foreach (string extension in extensions)
            {
                string exact = Path.Combine(folder, fileName + extension);
                if (File.Exists(exact))
                {
                    return exact;
                }
            }
            foreach (string extension in extensions)
            {
                foreach (string file in Directory.GetFiles(folder))
                {
                    if (string.Equals(Path.GetFileName(file), fileName + extension, StringComparison.OrdinalIgnoreCase))
                    {
                        return file;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns an operation already marked done and frees nothing; Unity unloads unused assets
        /// over the following frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation done = new AsyncOperation();
            done.done = true;
            return done;
        }

        /// <summary>
        /// Does nothing here, and the asset stays in the cache; Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        internal static void ResetState()
        {
            loaded.Clear();
        }
    }
}
