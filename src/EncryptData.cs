using System;
using System.Numerics;

/// <summary>
/// Keeps an int or a float scrambled in memory: the value's bits XOR a random key of this
/// instance. Reads and writes go through the casts to and from T.
/// </summary>
public struct EncryptData<T> where T : struct, INumber<T>
{
    private static readonly Random KeySource = new Random();

    private int key;
    private int hidden;

    public EncryptData(T value)
    {
        key = KeySource.Next();
        hidden = ToBits(value) ^ key;
    }

    public T Value
    {
        get { return FromBits(hidden ^ key); }
    }

    public static implicit operator EncryptData<T>(T value)
    {
        return new EncryptData<T>(value);
    }

    public static implicit operator T(EncryptData<T> data)
    {
        return data.Value;
    }

    public static EncryptData<T> operator ++(EncryptData<T> data)
    {
        return new EncryptData<T>(data.Value + T.One);
    }

    public static EncryptData<T> operator --(EncryptData<T> data)
    {
        return new EncryptData<T>(data.Value - T.One);
    }

    public override string ToString()
    {
        return Value.ToString();
    }

    private static int ToBits(T value)
    {
        if (typeof(T) == typeof(float))
        {
            return BitConverter.SingleToInt32Bits((float)(object)value);
        }
        return (int)(object)value;
    }

    private static T FromBits(int bits)
    {
        if (typeof(T) == typeof(float))
        {
            return (T)(object)BitConverter.Int32BitsToSingle(bits);
        }
        return (T)(object)bits;
    }
}
