/*
 * Runs the enemy flow of a round. On the round-start message it starts two coroutines. One spawns
 * an enemy at a rotating screen edge every EnemyMakeDelay seconds. The other waits for the kill
 * counter, fed by coin messages, to reach 100 and then spawns the stage's boss with warnings. A
 * boss kill raises the stage index and starts the next wave. Round end or game over stores the
 * stage as the best stage and resets the index, the count and the wave display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MonsterSpawnManager : MonoBehaviour
{
    private static MonsterSpawnManager instance;
    public static MonsterSpawnManager Instance { get { return instance; } }
    private void Awake()
    {
        if (instance)
        {
            DestroyImmediate(this);
            return;
        }

        instance = this;
        mainCamera = Camera.main;
    }

    private Camera mainCamera;
    public virtual Transform GetNearTargetTrs(Transform from)
    {
        // Every enemy targets the craft's transform, whatever position it is asked from.
        return TankManager.Instance.transform;
    }

    private int current_destroy_number;
    public int CurrentDestroyNumber
    {
        get
        {
            return current_destroy_number;
        }
        set
        {
            // The count is kept between 0 and 100; the boss appears at 100.
            current_destroy_number = Mathf.Clamp(value, 0, 100);
        }
    }

    public double CurrentPlusCoin
    {
        get
        {
            return PlayerDataSaveManager.Instance.GetStage(CurrentStageIndex).base_rewardCoin;
        }
    }

    public double CurrentZombiePlusScore
    {
        get
        {
            return PlayerDataSaveManager.Instance.GetStage(CurrentStageIndex).base_rewardScore;
        }
    }
    public double CurrentBossPlusScore
    {
        get
        {
            return PlayerDataSaveManager.Instance.GetStage(CurrentStageIndex).boss_RewardScore;
        }
    }

    private int MaxStageIndex = 100;
    protected int current_stage_index;

    private IngameBoss currentBoss;

    public IngameBoss CurrentBoss
    {
        get
        {
            if (currentBoss == null)
                return null;

            // A pooled boss that has been deactivated reads as no boss.
            if (!currentBoss.gameObject.activeInHierarchy)
                return null;

            return currentBoss;
        }
        set
        {
            currentBoss = value;
        }
    }

    public GameObject lastBossAnimationParentObj;
    public List<Component> ingameEnemies;
    private const float defaultEnemySpawnDelay = 0.2f;
    private float enemyMakeDelay = 0.2f;
    private EventData enemyDestoryEvent;

    protected int maxZombieCount = 200;

    protected int madZombieShowRate = 10;
    protected int madZombieMinStageIndex = 5;

    private const string waveTextForm = "{0} / {1}";

    protected virtual void Start()
    {
        SetFirstStageIndex(0);
        EnemyMakeDelay = defaultEnemySpawnDelay;

        MaxStageIndex = PlayerDataSaveManager.Instance.stageData.GetStageCount();
        enemyDestoryEvent = new EventData(gameObject, delegate (Component poster) { EnemyDestroy(poster); });
        EventManager.Instance.AddListener(MessageCode.BULLET_GETCOIN, enemyDestoryEvent);
        EventManager.Instance.AddListener(MessageCode.BULLET_ARROW_CLEAR, enemyDestoryEvent);
        EventManager.Instance.AddListener(MessageCode.BULLET_BOSS_KILL, new EventData(gameObject, delegate (Component poster) { EventListenBossDestory(); }));
        EventManager.Instance.AddListener(MessageCode.BULLET_INGAME_START, new EventData(gameObject, delegate (Component poster) { StartIngame(); }));
        EventManager.Instance.AddListener(MessageCode.BULLET_INGAME_END, new EventData(gameObject, delegate (Component poster) { EndIngame(); }));
        EventManager.Instance.AddListener(MessageCode.BULLET_GAMEOVER, new EventData(gameObject, delegate (Component poster) { EndIngame(); }));
    }

    public int FirstStartStageIndex;

    protected void SetFirstStageIndex(int firstIndex = 0)
    {
        FirstStartStageIndex = firstIndex;
    }

    public void EventListenBossDestory()
    {
        StartWave();
        AudioManager.Instance.PlaySfxByIndex((int)SfxIndex.SFX_BossDead);
    }

    public int CurrentStageIndex
    {
        get
        {
            return current_stage_index;
        }
        set
        {
            // Example: with 30 stages, setting 35 stores 29. Reaching the best stage so far sets
            // the spawn delay back to the default 0.2 seconds (multiplier 1).
            current_stage_index = Mathf.Clamp(value, 0, MaxStageIndex - 1);

            if (current_stage_index >= ScoreCalculator.Instance.BestStageIndex)
            {
                SetEnemyMakeDelay(1);
            }
        }
    }

    public float EnemyMakeDelay
    {
        get
        {
            return enemyMakeDelay;
        }
        set
        {
            enemyMakeDelay = value;
        }
    }

    public void SetEnemyMakeDelay(int multiTime)
    {
        // The delay is the default divided by multiTime, so 2 gives 0.1 seconds. Zero gives an
        // infinite delay, and then no enemy spawns.
        EnemyMakeDelay = defaultEnemySpawnDelay / multiTime;
    }

    public virtual void StartIngame()
    {
        NewInGameUIManager.Instance.firstStartStageIndex = FirstStartStageIndex;
        // Stopping earlier coroutines first keeps a restarted round from running two spawn loops.
        StopAllCoroutines();
        lastStartWaveTime = Time.time;
        StartCoroutine(IeStartWave());
        StartCoroutine(IeMakeEnemy());
        UpdateEnemyViewUI();
    }

    protected virtual void EndIngame()
    {
        // This is recorded before the reset below, which returns the stage index to 0.
        ScoreCalculator.Instance.BestStageIndex = CurrentStageIndex;
        StopAllCoroutines();

        StartCoroutine(IeResetAllData());
    }

    IEnumerator IeResetAllData()
    {
        resetData();
        UpdateEnemyViewUI();
        yield break;
    }

    protected virtual void resetData()
    {
        CurrentStageIndex = 0;
        current_destroy_number = 0;
        NewInGameUIManager.Instance.CurrentWave = 0;
    }

    private void StartWave()
    {
        // Runs on a boss kill: it moves to the next stage and starts a new wait for 100 kills.
        CurrentStageIndex++;
        NewInGameUIManager.Instance.CurrentWave = CurrentStageIndex;
        StartCoroutine(IeStartWave());
        UpdateEnemyViewUI();
    }

    private void EnemyDestroy(Component poster = null)
    {
        // Messages that carry an enemy remove it from the tracked list. Those without one count as
        // a kill, as when an enemy's health runs out and it posts the coin message without itself.
        if (poster != null)
        {
            if (ingameEnemies.Contains(poster))
            {
                ingameEnemies.Remove(poster);
            }
        }
        else
        {
            current_destroy_number = Mathf.Clamp(current_destroy_number + 1, 0, 100);
        }


        // At 100, the counter display is left as it is.
        if (current_destroy_number < 100)
            UpdateEnemyViewUI();
    }

    private void UpdateEnemyViewUI()
    {
        if (current_destroy_number == 0)
            NewInGameUIManager.Instance.PlayBossTextAnim(false);

        NewInGameUIManager.Instance.CurrentClearCount = current_destroy_number;
    }

    IEnumerator IeMakeEnemy()
    {
        float nowTime = 0;
        while (true)
        {
            // With the default 0.2 s delay at 60 frames per second, an enemy appears roughly every
            // 13 frames.
            if (nowTime > EnemyMakeDelay)
            {
                MakeEnemy();
                nowTime = 0;
            }
            nowTime += Time.deltaTime;
            yield return null;
        }
    }

    IEnumerator IeStartWave()
    {
        // The count is reset here, so kills made while the previous boss was alive do not count
        // toward the next wave.
        current_destroy_number = 0;
        while (current_destroy_number < 100)
        {
            yield return null;
        }
        AudioManager.Instance.PlaySfxByIndex((int)SfxIndex.SFX_BossAlert);
        MakeBoss();
    }

    protected virtual int GetRandomZombieIndex()
    {
        var zombieIndex = 0;
        // Past stage 5, roughly one spawn in ten uses enemy type 1 instead of type 0.
        if (CurrentStageIndex > madZombieMinStageIndex)
        {
            zombieIndex = Random.Range(0, madZombieShowRate) == 0 ? 1 : 0;
        }
        return zombieIndex;
    }

    public void MakeEnemy()
    {
        // The check is strictly greater than, so up to 201 entries can be tracked.
        if (ingameEnemies.Count > maxZombieCount)
            return;

        int enemyIndex = GetRandomZombieIndex();
        var enemy = ResourceManager.Instance.GetEnemyFromPool(enemyIndex);
        enemy.transform.position = GetRandomPosV();
        // Advancing the counter after the position is taken cycles spawns through the top, bottom,
        // right and left edges. The setter may also start a line wave.
        RandPosType++;
        enemy.Init(CurrentStageIndex);
        ingameEnemies.Add(enemy);
    }

    public virtual void MakeBoss()
    {
        var boss = ResourceManager.Instance.GetBossFromPool(CurrentStageIndex);
        Vector3 bossPos = Vector3.zero;
        boss.transform.position = bossPos = GetTopPos();
        boss.Init(CurrentStageIndex);
        ingameEnemies.Add(boss);
        // The boss is swapped to index 0 and the former first entry moves to the end, so the boss
        // stays first in the list. If the list was empty, the boss is both first and last.
        var RemembBossInfo = ingameEnemies[0];
        ingameEnemies[ingameEnemies.Count - 1] = RemembBossInfo;
        ingameEnemies[0] = boss;
        CurrentBoss = boss as IngameBoss;

        // This is the direction from the world origin to the boss, used to orient the warning
        // arrow.
        var warningMarkDir = (bossPos - Vector3.zero).normalized;
        NewInGameUIManager.Instance.warningBackGroup.ShowWarningBack(WarningBackGroup.EViewDir.LEFT, 2.5f);
        NewInGameUIManager.Instance.warningBackGroup.ShowWarningBack(WarningBackGroup.EViewDir.TOP, 2.5f);
        ShowWarningMark(bossPos, warningMarkDir, Color.red);
    }

    float lastStartWaveTime;
    float currentStartWaveTime;

    int randPosType;

    private int RandPosType
    {
        get
        {
            return randPosType;
        }
        set
        {
            randPosType = value;
            // Example: at stage 20 the interval is 50 − 10 = 40, so every 40th spawn adds a line
            // wave. From stage 80 on, the interval stays at 10.
            int lineWaveMinRand = Mathf.Clamp(50 - (int)(CurrentStageIndex * 0.5f), 10, 50);
            if (randPosType % lineWaveMinRand == 0)
            {
                MakeLineWave();
            }
        }
    }


    public Vector3 GetRandomPosV()
    {
        return GetPosVectorByIndex(randPosType % 4);
    }

    public Vector3 GetPosVectorByIndex(int index = 0)
    {
        Vector3 spawnPos;
        switch (index)
        {
            case 0:

                // Viewport coordinates run from 0 to 1: y = 1 is the top edge, y = 0 the bottom, x
                // = 1 the right and x = 0 the left.
                spawnPos = new Vector3(Random.Range(0, 1.00f), 1, 0);
                break;
            case 1:
                spawnPos = new Vector3(Random.Range(0, 1.00f), 0, 0);
                break;
            case 2:
                spawnPos = new Vector3(1, Random.Range(0, 1.00f), 0);
                break;
            case 3:
                spawnPos = new Vector3(0, Random.Range(0, 1.00f), 0);
                break;
            default:
                spawnPos = new Vector3(Random.Range(0, 1.00f), 1, 0);
                break;
        }

        spawnPos = mainCamera.ViewportToWorldPoint(spawnPos);
        // A viewport z of 0 puts the converted point at the camera's depth, so z is reset to 0.
        spawnPos.z = 0;

        return spawnPos;
    }

    public Vector3 GetTopPos()
    {
        // Viewport (0, 1) is the top-left corner, so bosses appear there.
        var spawnPos = mainCamera.ViewportToWorldPoint(Vector3.up);
        spawnPos.z = 0;
        return spawnPos;
    }

    private void MakeBigWave(int enemyAmount = 20)
    {
        for (int i = 0; i < enemyAmount; i++)
            MakeEnemy();
    }

    public EnemyPatternSpawner enemyPatternSpawner;

    protected virtual void MakeLineWave()
    {
        // The first count ranges from 4 to 11; the second is 1 + stage, held between 3 and 10.
        enemyPatternSpawner.MakeRadomDirWave(CurrentStageIndex, Random.Range(4, 12), Mathf.Clamp(1 + CurrentStageIndex, 3, 10));
    }

    public void MakeLineWave(int dirType, int colCnt, int rowCnt)
    {
        enemyPatternSpawner.MakeWave(CurrentStageIndex, colCnt, rowCnt, dirType);
    }

    void MakeTornadoWave()
    {
        enemyPatternSpawner.MakeTornadoWave(CurrentStageIndex, 20 + CurrentStageIndex, 5 + CurrentStageIndex, 0.1f);
    }

    /// <summary>
    /// Always uses enemy type 0 and skips both the spawn cap and the edge cycle.
    /// </summary>
    private void MakeEnemy(Vector3 specificPos)
    {
        var enemy = ResourceManager.Instance.GetEnemyFromPool(0);
        enemy.transform.position = specificPos;
        enemy.Init(CurrentStageIndex);
        ingameEnemies.Add(enemy);
    }

    public void ShowWarningMark(Vector3 showPos, Vector3 dir, Color color)
    {
        var warningMark = ObjectPoolManager.Instance.PopArrowWarning();
        warningMark.InitWarning(showPos, dir, 2.5f, color);
    }
}
