/*
 * Totals the coins won in one round and picks the luck multiplier shown when the round ends. Start
 * subscribes to the in-game start, end and forced-end events. Start zeroes the tally and records
 * the best score. Either end event applies the doubling switch, the piggy-bank bonus and a
 * multiplier, then hands all three results to GameOverUIManager. RewardCoinFromGame has a public
 * setter, so the round's coins can be written into it between those two events.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CoinCalculator : MonoBehaviour
{

    private static CoinCalculator instance = null;

    //얻은 보상 코인을 저장하는 변수
    private double rewardCoinFromGame;

    private bool isCheckBestScoreChange = false;

    //코인 연출을 위한 변수들
    private double startCoin;
    private double endCoin;

    private double startBestScore;

    private int luckyCoinTime = 2;

    public static CoinCalculator Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        // Only the first instance is kept; a later copy destroys its whole GameObject.
        if (instance)
        {
            DestroyImmediate(this.gameObject);
            return;
        }

        instance = this;
    }


    private void Start()
    {
        EventManager.Instance.AddListener(ConstValue.EventInGameStart, new EventData(gameObject, (poster) => EventGameStart()));
        EventManager.Instance.AddListener(ConstValue.EventInGameEnd, new EventData(gameObject, (poster) => EventGameEnd()));
        // A forced end pays out exactly like a normal end.
        EventManager.Instance.AddListener(ConstValue.EventInGameForcedEnd, new EventData(gameObject, (poster) => EventGameEnd()));
    }

    public double RewardCoinFromGame
    {
        get
        {
            return rewardCoinFromGame;
        }

        set
        {
            value = Math.Min(value, double.MaxValue);
            // Clamps the tally to at least 0, so a negative write stores 0.
            value = Math.Max(value, 0);

            rewardCoinFromGame = value;
        }
    }

    private void EventGameStart()
    {
        RewardCoinFromGame = 0;
        startCoin = 0;
        // Recorded before play, so the end-of-round check compares against the record as it stood
        // when the round began.
        startBestScore = ScoreCalculator.Instance.BestScore;
    }

    private void EventGameEnd()
    {
        // 2배 스위치 체크하고 보상금
        if (PlayerDataSaveManager.Instance.PlayerData.IsCoinDouble)
        {
            RewardCoinFromGame *= 2;
        }

        //돼지저금통 체크
        float piggyBankAmount = 1;
        // Each equipped piggy bank adds its defaultValue as a percent; two with defaultValue 10
        // make the factor 1.2.
        for (int i = 0; i < TankManager.Instance.TankSlotList.Count; i++)
        {
            if (TankManager.Instance.TankSlotList[i].currentItem != null && TankManager.Instance.TankSlotList[i].currentItem.GetItemData().itemNameKey.Equals(ConstValue.piggybankKey))
            {
                piggyBankAmount += (TankManager.Instance.TankSlotList[i].currentItem.GetItemData().defaultValue * 0.01f);
            }
        }

        // Flooring drops the fraction: 155 coins × 1.2 gives 186.
        RewardCoinFromGame = Math.Floor(RewardCoinFromGame * piggyBankAmount);

        //코인 결과 계산
        endCoin = RewardCoinFromGame;

        if (startBestScore < ScoreCalculator.Instance.CurrentScore)
        {
            //신기록 x4 코인 
            luckyCoinTime = 4;
        }
        else
        {
            // The int overload of Range excludes 11, so the roll is 0–10: 0–3 gives ×2, 4–7 gives
            // ×3 and 8–10 gives ×4.
            int randomPercentage = UnityEngine.Random.Range(0, 11);

            if (randomPercentage < 4)
            {
                luckyCoinTime = 2;
            }
            else if (randomPercentage < 8)
            {
                luckyCoinTime = 3;
            }
            else if (randomPercentage <= 10)
            {
                luckyCoinTime = 4;
            }
        }

        GameOverUIManager.Instance.UpdateCoinPanel(GetCoinFromThisGame(), GetLuckCoinTime(), GetLuckCoin());
    }

    public int GetLuckCoinTime()
    {
        return luckyCoinTime;
    }

    //Get - 실시간 획득 코인
    public double GetCoinFromThisGame()
    {
        // startCoin is reset to 0 and never raised, so this equals endCoin.
        return endCoin - startCoin;
    }

    //Get - 획득할 행운 코인
    public double GetLuckCoin()
    {
        // For example, 186 coins at ×3 give 558.
        return luckyCoinTime * GetCoinFromThisGame();
    }
}
