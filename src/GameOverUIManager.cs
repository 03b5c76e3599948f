/*
 * The end-of-round panel: the round's coins, the luck multiplier and its coins, and the score with
 * the best score. Taking the coins, or watching an ad for the luck coins, closes the panel, fades
 * and zooms back to the lobby, sets the tank back in place, posts the lobby start and pays out.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverUIManager : MonoBehaviour
{
    private static GameOverUIManager instance;
    public static GameOverUIManager Instance => instance;

    public GameObject gameOverPanel;
    public Text coinText;
    public Text luckTimeText;
    public Text luckCoinText;
    public Text scoreText;
    public Text bestScoreText;
    public Button getCoinBtn;
    public Button luckBtn;

    private double coin;
    private double luckCoin;

    private void Awake()
    {
        instance = this;
        getCoinBtn.onClick.AddListener(OnClickGetCoinBtn);
        luckBtn.onClick.AddListener(OnClickLuckBtn);
    }

    public void UpdateCoinPanel(double coin, int luckTime, double luckCoin)
    {
        this.coin = coin;
        this.luckCoin = luckCoin;
        coinText.text = StringNumber.ToStringInt(coin);
        luckTimeText.text = string.Format(ConstValue.speedFormat, luckTime);
        luckCoinText.text = StringNumber.ToStringInt(luckCoin);
        scoreText.text = StringNumber.ToStringInt(ScoreCalculator.Instance.CurrentScore);
        bestScoreText.text = StringNumber.ToStringInt(ScoreCalculator.Instance.BestScore);
        gameOverPanel.SetActive(true);
    }

    public void OnClickGetCoinBtn()
    {
        EventManager.Instance.EventPost(EventType.Play_BasicBtnSfx);
        ReturnToLobby(coin);
    }

    public void OnClickLuckBtn()
    {
        EventManager.Instance.EventPost(EventType.Play_BasicBtnSfx);
        AlsavoMopubManager.Instance.RvShow(() => ReturnToLobby(luckCoin));
    }

    /// <summary>
    /// The panel closes first, so a second press cannot pay twice. DeadTank puts the tank back at
    /// its start, also after a cleared planet where the tank is still standing.
    /// </summary>
    void ReturnToLobby(double rewardCoin)
    {
        gameOverPanel.SetActive(false);
        FadeInOutManager.Instance.FadeFromTo(3, 2, () =>
        {
            CameraController.Instance.ZoomIn(() =>
            {
                TankManager.Instance.DeadTank();
                TankManager.Instance.SetTankActive(true);
                EventManager.Instance.EventPost(EventKey.LobbyStart, this);
                TankManager.Instance.AddCoin(rewardCoin);
            });
        }, 0);
    }
}
