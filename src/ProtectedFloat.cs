using System;
using Random = UnityEngine.Random;

/// <summary>
/// A float whose bits are kept masked with a random key, so the value is never stored as itself.
/// </summary>
public struct ProtectedFloat
{
    int key;
    int masked;

    public ProtectedFloat(float value) : this()
    {
        set(value);
    }
    public float get()
    {
        return BitConverter.Int32BitsToSingle(masked ^ key);
    }
    public void set(float value)
    {
        key = Random.Range(1, int.MaxValue);
        masked = BitConverter.SingleToInt32Bits(value) ^ key;
    }
    public void add(float value)
    {
        set(get() + value);
    }
}
