using System.Collections.Generic;

/// <summary>
/// Localized texts from the strings table "Cfg/Localization" (key=value lines).
/// </summary>
public static class UICommon
{
    private static Dictionary<string, string> m_strings;

    // Text of the key, or the key itself when the table lacks it.
    public static string GetString(string key)
    {
        if (m_strings == null)
        {
            Load();
        }
        string value;
        return m_strings.TryGetValue(key, out value) ? value : key;
    }

    public static string LocalizationStringFormat(string key, params object[] args)
    {
        return string.Format(GetString(key), args);
    }

    private static void Load()
    {
        m_strings = new Dictionary<string, string>();
        string text = (UnityEngine.Resources.Load("Cfg/Localization") as UnityEngine.TextAsset).text;
        foreach (string raw in text.Replace("\r", string.Empty).Split('\n'))
        {
            int eq = raw.IndexOf('=');
            if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#") || eq < 0)
            {
                continue;
            }
            m_strings[raw.Substring(0, eq).Trim()] = raw.Substring(eq + 1).Replace("\\n", "\n");
        }
    }
}
