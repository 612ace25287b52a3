// Stand-in for the Unity engine: Resources.Load from the Resources folder beside the game.
// A TextAsset comes from <path>.json or <path>.txt; a GameObject from <path>.prefab, written one
// object a line as "Root/Child: Component, Component", optionally followed by "= text" for the
// object's Text.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string _text;

        internal TextAsset(string text)
        {
            _text = text;
        }

        public string text
        {
            get { return _text; }
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        /// <summary>
        /// The typed load goes through the untyped one, so when a .json or .txt file shares its
        /// path with a .prefab, Load&lt;GameObject&gt; gives null here; Unity returns the asset of
        /// the requested type.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        public static Object Load(string path)
        {
            Object asset;
            if (_assets.TryGetValue(path, out asset))
            {
                return asset;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".json"))
            {
                asset = new TextAsset(File.ReadAllText(file + ".json"));
            }
            else if (File.Exists(file + ".txt"))
            {
                asset = new TextAsset(File.ReadAllText(file + ".txt"));
            }
            else if (File.Exists(file + ".prefab"))
            {
                asset = LoadPrefab(File.ReadAllLines(file + ".prefab"));
            }
            else
            {
                return null;
            }
            asset.name = Path.GetFileName(path);
            _assets[path] = asset;
            return asset;
        }

        private static GameObject LoadPrefab(string[] lines)
        {
            GameObject root = null;
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                string text = null;
                int eq = line.IndexOf('=');
                if (eq >= 0)
                {
                    text = line.Substring(eq + 1).Trim();
                    line = line.Substring(0, eq).Trim();
                }
                int colon = line.IndexOf(':');
                string path = colon >= 0 ? line.Substring(0, colon).Trim() : line;
                string[] names = path.Split('/');
                if (root == null)
                {
                    root = new GameObject(names[0], false);
                }
                GameObject obj = root;
                for (int i = 1; i < names.Length; i++)
                {
                    Transform child = obj.transform.Find(names[i]);
                    if (child == null)
                    {
                        GameObject created = new GameObject(names[i], false);
                        created.transform._parent = obj.transform;
                        obj.transform._children.Add(created.transform);
                        child = created.transform;
                    }
                    obj = child.gameObject;
                }
                if (colon >= 0)
                {
                    foreach (string type_name in line.Substring(colon + 1).Split(','))
                    {
                        if (type_name.Trim().Length > 0)
                        {
                            obj.Attach((Component)Activator.CreateInstance(FindType(type_name.Trim()), true));
                        }
                    }
                }
                if (text != null)
                {
                    obj.GetComponent<UI.Text>().text = text;
                }
            }
            return root;
        }

        private static Type FindType(string name)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    if (type != null && type.Name == name && typeof(Component).IsAssignableFrom(type))
                    {
                        return type;
                    }
                }
            }
            throw new ArgumentException("Unknown component in prefab: " + name);
        }
    }
}
