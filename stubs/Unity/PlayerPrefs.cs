// Stand-in for Unity's PlayerPrefs: a key/value store kept in a JSON file.
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static string m_filePath = "PlayerPrefs.json";
        private static Store m_store;

        // Stub only: the file; setting it drops what was read, so the new file is read on next use.
        public static string FilePath
        {
            get { return m_filePath; }
            set
            {
                m_filePath = value;
                m_store = null;
            }
        }

        private static Store Data
        {
            get
            {
                if (m_store == null)
                {
                    m_store = File.Exists(m_filePath) ? JsonMapper.ToObject<Store>(File.ReadAllText(m_filePath)) : new Store();
                }
                return m_store;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Data.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Data.ints.Remove(key);
            Data.strings[key] = value;
        }

        public static void SetInt(string key, int value)
        {
            Data.strings.Remove(key);
            Data.ints[key] = value;
        }

        /// <summary>
        /// Only this call writes the file, while Unity also saves its prefs by itself when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllText(m_filePath, JsonMapper.ToJson(Data));
        }
    }
}
