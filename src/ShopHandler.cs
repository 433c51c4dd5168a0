using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles the coin display of the shop.
/// </summary>
public class ShopHandler : MonoBehaviour
{
    public static ShopHandler Instance;

    public Text txtCoin;
    public Text MoveAdsText;
    public Transform coinPos;

    private void Awake()
    {
        Instance = this;
    }
    public void HideShop()
    {
        gameObject.SetActive(false);
    }
    public void UpdateUICoin(int coin)
    {
        txtCoin.text = coin.ToString();
    }
    public void MoveCoinTextShop(Text txtMove, Action a)
    {
        txtMove.transform.SetParent(coinPos);
        txtMove.transform.DOLocalMove(new Vector3(0f, 0f, 0f), 1f).OnComplete(() => {
            txtMove.gameObject.SetActive(false);
            a?.Invoke();
        });
    }
    /// <summary>
    /// Counts the shop's coin text up by one a frame from `from` to `to`, then runs `a`.
    /// </summary>
    public IEnumerator AddCoin(int from, int to, Action a)
    {
        while (from < to)
        {
            from++;
            UpdateUICoin(from);
            yield return null;
        }
        a?.Invoke();
    }
}
