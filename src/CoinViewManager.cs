/*
 * Pushes coin and gem totals to every active CoinView in its two arrays. Start waits until
 * PlayerDataSaveManager reports all data loaded, then shows TankManager's totals. Inactive viewers
 * are skipped and keep their old text until an update arrives while they are active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 게임 내 코인, 다이아몬드 기능 총괄 매니저
public class CoinViewManager : MonoBehaviour
{
    /// <summary>
    /// Only the first instance is kept; later copies destroy themselves in Awake.
    /// </summary>
    private static CoinViewManager instance = null;

    [SerializeField] CoinView[] coinViewers;
    [SerializeField] CoinView[] diaViewers;

    public static CoinViewManager Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        if (instance)
        {
            DestroyImmediate(this.gameObject);
            return;
        }

        instance = this;
    }

    IEnumerator Start()
    {
        yield return new WaitUntil(() => PlayerDataSaveManager.Instance.IsLoadAll);

        UpdateCoinViews(TankManager.Instance.Coin);
        UpdateDiaViews(TankManager.Instance.Dia);
    }

    public void UpdateCoinViews(double coin)
    {
        if (coinViewers == null)
            return;

        for (int i = 0; i < coinViewers.Length; i++)
        {
            // Skipping hidden viewers keeps SetCoinView from starting a coroutine on an inactive
            // object, which Unity refuses.
            if (coinViewers[i].gameObject.activeInHierarchy)
                coinViewers[i].SetCoinView(coin, 19);
        }
    }

    public void UpdateDiaViews(double dia)
    {
        if (diaViewers == null)
            return;

        for (int i = 0; i < diaViewers.Length; i++)
        {
            if (diaViewers[i].gameObject.activeInHierarchy)
                diaViewers[i].SetCoinView(dia, 17);
        }
    }
}
