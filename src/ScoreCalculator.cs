/*
 * Keeps the round's score and the records. Each zombie killed adds the stage's zombie score and
 * each boss its boss score; the round's start clears the score. The best score and the best stage
 * reached are kept across starts in PlayerPrefs and only ever rise.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class ScoreCalculator : MonoBehaviour
{
    private static ScoreCalculator instance;
    public static ScoreCalculator Instance => instance;

    public Text scoreText;

    private const string bestScoreKey = "bestScoreKey";
    private const string bestStageIndexKey = "bestStageIndexKey";
    private double currentScore;

    /// <summary>
    /// Listens from Awake, ahead of the spawn manager's Start, so a boss kill is scored at the
    /// stage of that boss, before the spawn manager moves on to the next stage.
    /// </summary>
    private void Awake()
    {
        instance = this;
        EventManager.Instance.AddListener(ConstValue.EventInGameStart, new EventData(gameObject, (poster) => CurrentScore = 0));
        EventManager.Instance.AddListener(ConstValue.EventEnemyDestory, new EventData(gameObject, (poster) =>
            CurrentScore += MonsterSpawnManager.Instance.CurrentZombiePlusScore));
        EventManager.Instance.AddListener(ConstValue.EventBossDestory, new EventData(gameObject, (poster) =>
            CurrentScore += MonsterSpawnManager.Instance.CurrentBossPlusScore));
    }

    public double CurrentScore
    {
        get
        {
            return currentScore;
        }
        set
        {
            currentScore = value;
            if (currentScore > BestScore)
                BestScore = currentScore;
            scoreText.text = StringNumber.ToStringInt(currentScore);
        }
    }

    /// <summary>
    /// Stored as text, since PlayerPrefs has no double.
    /// </summary>
    public double BestScore
    {
        get
        {
            return double.Parse(PlayerPrefs.GetString(bestScoreKey, "0"), CultureInfo.InvariantCulture);
        }
        private set
        {
            PlayerPrefs.SetString(bestScoreKey, value.ToString("R", CultureInfo.InvariantCulture));
        }
    }

    public int BestStageIndex
    {
        get
        {
            return PlayerPrefs.GetInt(bestStageIndexKey, 0);
        }
        set
        {
            PlayerPrefs.SetInt(bestStageIndexKey, Mathf.Max(value, BestStageIndex));
        }
    }
}
