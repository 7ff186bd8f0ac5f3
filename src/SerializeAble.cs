using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Base of the save records. A record names its Keys; each key's value (int, long, bool or string)
/// is kept in PlayerPrefs as a tagged string under prefix + key and given back through SetParam.
/// </summary>
public abstract class SerializeAble
{
    public abstract string[] Keys { get; }

    public abstract void SetParam(string key, object value, int version);

    protected abstract object GetParam(string key);

    public void Save(string prefix)
    {
        foreach (string key in Keys)
        {
            PlayerPrefs.SetString(prefix + key, Encode(GetParam(key)));
        }
    }

    /// <summary>
    /// Keys missing from the prefs keep their current values. False when no key was found.
    /// </summary>
    public bool Load(string prefix)
    {
        bool found = false;
        foreach (string key in Keys)
        {
            if (PlayerPrefs.HasKey(prefix + key))
            {
                SetParam(key, Decode(PlayerPrefs.GetString(prefix + key)), StaticData.Version);
                found = true;
            }
        }
        return found;
    }

    /// <summary>
    /// "i:5", "l:634", "b:True" or "s:text".
    /// </summary>
    private static string Encode(object value)
    {
        if (value is int)
        {
            return "i:" + ((int)value).ToString(CultureInfo.InvariantCulture);
        }
        if (value is long)
        {
            return "l:" + ((long)value).ToString(CultureInfo.InvariantCulture);
        }
        if (value is bool)
        {
            return "b:" + value;
        }
        if (value is string)
        {
            return "s:" + value;
        }
        throw new Exception("the value type can not be saved " + value);
    }

    private static object Decode(string text)
    {
        string body = text.Substring(2);
        switch (text[0])
        {
            case 'i': return int.Parse(body, CultureInfo.InvariantCulture);
            case 'l': return long.Parse(body, CultureInfo.InvariantCulture);
            case 'b': return bool.Parse(body);
            default: return body;
        }
    }
}
