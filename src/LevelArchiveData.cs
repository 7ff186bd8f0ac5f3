/*
 * Stores a level number and its star count, each saved under its enum member name.
 */
using UnityEngine;
using System;

public class LevelArchiveData : SerializeAble
{
    protected enum SerializeType
    {
        Level,
        /// <summary>
        /// The key saved for Stars is this member's name, Starts, so renaming it changes the key
        /// written and looked up.
        /// </summary>
        Starts
    }
    protected static readonly String[] SerializeKeys = Enum.GetNames(typeof(SerializeType));
    public int Level;
    public int Stars;
    public override string[] Keys
    {
        get { return SerializeKeys; }
    }

    public override void SetParam(string key, object value, int version)
    {
        if (key == SerializeKeys[(int)SerializeType.Level])
        {
            Level = (int)value;
        }
        else if (key == SerializeKeys[(int)SerializeType.Starts])
        {
            Stars = (int)value;
        }
        else throw new NotImplementedException("the serialize key can not be found " + key);
    }

    protected override object GetParam(string key)
    {
        if (key == SerializeKeys[(int)SerializeType.Level])
        {
            return Level;
        }
        else if (key == SerializeKeys[(int)SerializeType.Starts])
        {
            return Stars;
        }
        throw new NotImplementedException("the serialize key can not be found " + key);
    }
}
