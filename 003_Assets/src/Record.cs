using System.Collections.Generic;
using System.IO;

/// <summary>
/// Key-value record of one role, kept as "key=value" lines in the file at GameSettings.GetFullPath(name).
/// </summary>
public class Record
{
    Dictionary<string, string> values = new Dictionary<string, string>();
    string path;

    /// <summary>
    /// Binds the record to the name's file and reads it; false when the file does not exist yet.
    /// </summary>
    public bool Load(string _name)
    {
        path = new GameSettings().GetFullPath(_name);
        values.Clear();
        if (!File.Exists(path))
        {
            return false;
        }
        foreach (string line in File.ReadAllLines(path))
        {
            int split = line.IndexOf('=');
            if (split > 0)
            {
                values[line.Substring(0, split)] = line.Substring(split + 1);
            }
        }
        return true;
    }

    public string GetString(string _key, string _default)
    {
        string value;
        return values.TryGetValue(_key, out value) ? value : _default;
    }

    public void SetString(string _key, string _value)
    {
        values[_key] = _value;
    }

    public int GetInt(string _key, int _default)
    {
        string value;
        return values.TryGetValue(_key, out value) ? int.Parse(value) : _default;
    }

    public void SetInt(string _key, int _value)
    {
        values[_key] = _value.ToString();
    }

    public bool Contains(string _key)
    {
        return values.ContainsKey(_key);
    }

    public void Save()
    {
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, string> pair in values)
        {
            lines.Add(pair.Key + "=" + pair.Value);
        }
        File.WriteAllLines(path, lines.ToArray());
    }
}
