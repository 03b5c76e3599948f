/*
 * Runs the waves for this stage set. It starts at stage index 60, and it resets counters and the
 * wave display before each run. It spawns line waves from random directions, picks zombie kinds by
 * a weighted roll, and places the stage boss at the top with warnings. Shared state such as
 * CurrentStageIndex and ingameEnemies lives in the base manager. resetData must run before
 * base.StartIngame so the base starts from the reset values.
 */
using UnityEngine;

/// <summary>
/// 스테이지의 웨이브를 컨트롤하는 매니저
/// </summary>
public class HellspitalSpawnManager : MonsterSpawnManager
{
    protected override void Start()
    {
        base.Start();
        // Called after base.Start, so the base setup is done before the first stage index is set
        // to 60.
        SetFirstStageIndex(60);
    }

    /// <summary>
    /// 게임 종료시 초기화
    /// </summary>
    protected override void resetData()
    {
        CurrentStageIndex = FirstStartStageIndex;
        CurrentDestroyNumber = 0;
        madZombieMinStageIndex = 0;
        madZombieShowRate = 0;
        maxZombieCount = 300;

        NewInGameUIManager.Instance.CurrentWave = 0;
    }

    /// <summary>
    /// 게임 시
    /// </summary>
    public override void StartIngame()
    {
        // Reset comes first so the base start reads the stage index and counters set above.
        resetData();
        base.StartIngame();
    }

    protected override void MakeLineWave()
    {
        // Random.Range with ints excludes the upper bound, so each wave gets 3 or 4 as its second
        // argument.
        enemyPatternSpawner.MakeRadomDirWave(CurrentStageIndex, Random.Range(3, 5), 6);
    }

    protected override int GetRandomZombieIndex()
    {
        // Rolls 0..200, which is 201 values. 0–99 give kind 0, 100–169 kind 1, 170–187 kind 3,
        // 188–197 kind 4 and 198 kind 5. 199–200 give one of 6, 7 or 8. Kind 2 is never returned
        // here.
        int randomValue = Random.Range(0, 200 + 1);
        if (randomValue < 100)
        {
            return 0;
        }
        else if (randomValue < 170)
        {
            return 1;
        }
        else if (randomValue < 188)
        {
            return 3;
        }
        else if (randomValue < 198)
        {
            return 4;
        }
        else if (randomValue < 199)
        {
            return 5;
        }
        else
        {
            return Random.Range(6, 9);
        }
    }

    public override void MakeBoss()
    {
        IngameEnemy newBoss = ResourceManager.Instance.GetBossFromPool(CurrentStageIndex);
        var spawnPos = Vector3.zero;
        newBoss.transform.position = spawnPos = GetTopPos();
        newBoss.Init(CurrentStageIndex);
        ((LastIngameBoss)newBoss).SetAsLastBoss(PlayerDataSaveManager.Instance.GetStage(CurrentStageIndex).boss_Index == 3);

        //새로만들어진 보스를 제일 앞으로 옮김
        ingameEnemies.Add(newBoss);
        // The boss was appended at the end; these swaps move it to slot 0 and the old first enemy
        // to the end. If the list was empty, both reads see the boss itself, so it simply stays at
        // 0.
        var lastEnemy = ingameEnemies[0];
        ingameEnemies[ingameEnemies.Count - 1] = lastEnemy;
        ingameEnemies[0] = newBoss;
        CurrentBoss = newBoss as IngameBoss;
        // Direction from the screen centre to the spawn point, used to aim the warning mark.
        var moveDir = (spawnPos - Vector3.zero).normalized;

        NewInGameUIManager.Instance.warningBackGroup.ShowWarningBack(WarningBackGroup.EViewDir.LEFT,2.5f);
        NewInGameUIManager.Instance.warningBackGroup.ShowWarningBack(WarningBackGroup.EViewDir.TOP,2.5f);
        ShowWarningMark(spawnPos, moveDir, Color.red);
    }
}
