/*
 * Exposes its combo count through Instance, set to the latest one awoken.
 */
using UnityEngine;

public class ComboController : MonoBehaviour
{
    public static ComboController Instance;
    public int comboCount;

    private void Awake()
    {
        Instance = this;
    }
}
