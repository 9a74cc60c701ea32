// Stand-in for Unity's Resources: loads text files and placeholder prefabs from a folder on disk.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        // Stub only: the folder the game's Resources were copied to.
        public static string RootPath = Path.Combine(System.AppContext.BaseDirectory, "Resources");
        internal static readonly Dictionary<string, Object> m_loaded = new Dictionary<string, Object>();

        // The file whose path without extension is path: text gives a TextAsset, a .prefab a
        // GameObject asset outside the scene; the same file gives the same asset.
        public static Object Load(string path)
        {
            string full = Path.Combine(RootPath, path.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(full);
            string name = Path.GetFileName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir, name + ".*"))
            {
                Object asset;
                if (Path.GetFileNameWithoutExtension(file) != name)
                {
                    continue;
                }
                if (!m_loaded.TryGetValue(file, out asset))
                {
                    string ext = Path.GetExtension(file).ToLowerInvariant();
                    if (ext == ".txt")
                    {
                        asset = new TextAsset(name, File.ReadAllText(file));
                    }
                    else if (ext == ".prefab")
                    {
                        asset = new GameObject(name, null, true);
                    }
                    else
                    {
                        continue;
                    }
                    m_loaded[file] = asset;
                }
                return asset;
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        private readonly string m_text;

        internal TextAsset(string name, string text)
        {
            m_name = name;
            m_text = text;
        }

        public string text
        {
            get { return m_text; }
        }
    }
}
