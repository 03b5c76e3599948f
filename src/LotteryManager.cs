/*
 * Opens the lottery panel from the main screen and reports whether it is shown.
 */
using UnityEngine;

public class LotteryManager : MonoBehaviour
{
    private static LotteryManager instance;
    public static LotteryManager Instance => instance;

    public GameObject lotteryPanel;

    private void Awake()
    {
        instance = this;
    }

    public bool IsLotteryPanelOn => lotteryPanel.activeSelf;

    public void OnClickLotteryBtnFromMain()
    {
        lotteryPanel.SetActive(true);
    }
}
