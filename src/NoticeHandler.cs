/*
 * Shows its notice object on request; Instance holds the latest one awoken.
 */
using UnityEngine;

public class NoticeHandler : MonoBehaviour
{
    public static NoticeHandler Instance;
    public GameObject notice;

    private void Awake()
    {
        Instance = this;
    }
    public void ShowNotice()
    {
        notice.SetActive(true);
    }
}
