using UnityEngine;

/// <summary>
/// An int kept masked with a random key, so the value is never stored as itself.
/// </summary>
public struct ProtectedInteger
{
    int key;
    int masked;

    public int get()
    {
        return masked ^ key;
    }
    public void set(int value)
    {
        key = Random.Range(1, int.MaxValue);
        masked = value ^ key;
    }
    public void add(int value)
    {
        set(get() + value);
    }
    public void increment()
    {
        add(1);
    }
}
