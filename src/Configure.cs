/*
 * Parses section/key/cell text into two lookups, and repeated Load calls add to what is already
 * stored. Keys can be reached by position in first-appearance order (CountArray, GetKey,
 * GetArray), or by name with a row index (CountArray2, GetArray2). Lookups of an unknown section,
 * key or row throw, except the two count methods, which return 0.
 */
using System.Collections.Generic;

/// <summary>
/// Plain text table: "[Section]" opens a section, each "key=cell,cell,..." line adds one row to
/// that key. Cells are not trimmed; blank lines and '#' lines are skipped.
/// </summary>
public class Configure
{
    // Section -> keys in first-appearance order, and key -> rows of cells.
    private Dictionary<string, List<string>> m_keys = new Dictionary<string, List<string>>();
    private Dictionary<string, Dictionary<string, List<string[]>>> m_rows = new Dictionary<string, Dictionary<string, List<string[]>>>();

    public void Load(string text)
    {
        string section = string.Empty;
        foreach (string raw in text.Replace("\r", string.Empty).Split('\n'))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                // Naming a section that already exists reopens it, so later lines append to it.
                section = line.Substring(1, line.Length - 2).Trim();
                if (!m_rows.ContainsKey(section))
                {
                    m_keys[section] = new List<string>();
                    m_rows[section] = new Dictionary<string, List<string[]>>();
                }
                continue;
            }
            int eq = raw.IndexOf('=');
            // The current section starts as the empty string, which is never registered, so key
            // lines before the first header are dropped.
            if (eq < 0 || !m_rows.ContainsKey(section))
            {
                continue;
            }
            // The key and value come from the untrimmed line. For example, " a = 1, 2 " gives key
            // "a" and cells " 1" and " 2".
            string key = raw.Substring(0, eq).Trim();
            // A repeated key adds another row instead of replacing the first. For example, "k=1"
            // then "k=2,3" gives rows ["1"] and ["2","3"], and CountArray2 returns 2.
            if (!m_rows[section].ContainsKey(key))
            {
                m_keys[section].Add(key);
                m_rows[section][key] = new List<string[]>();
            }
            m_rows[section][key].Add(raw.Substring(eq + 1).Split(','));
        }
    }

    public int CountArray(string section)
    {
        return m_keys.ContainsKey(section) ? m_keys[section].Count : 0;
    }

    public string GetKey(string section, int i)
    {
        return m_keys[section][i];
    }

    public string GetArray(string section, int i, int col)
    {
        // Reads only the first row of the i-th key, even if that key has more rows.
        return m_rows[section][GetKey(section, i)][0][col];
    }

    public int CountArray2(string section, string key)
    {
        return m_rows.ContainsKey(section) && m_rows[section].ContainsKey(key) ? m_rows[section][key].Count : 0;
    }

    public int CountArray2(string section, string key, int row)
    {
        return m_rows[section][key][row].Length;
    }

    public string GetArray2(string section, string key, int row, int col)
    {
        return m_rows[section][key][row][col];
    }
}
