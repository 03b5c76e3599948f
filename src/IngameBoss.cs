/*
 * Boss layer over the enemy. Its stats come from the stage's saved data, and health changes
 * refresh the boss bar. The first drop to zero posts BossDead and destroys the boss as killed by a
 * hit. Knockback is cut to a tenth, slows are floored at 0.8, and removal adds an effect, camera
 * shake and sound.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 게임 내의 보스 관련 오브젝트
/// </summary>
public class IngameBoss : IngameEnemy
{
    public int rewardDia;

    [HideInInspector] public Image hpFillImage; //보스전 알림판의 체력바 채우기 이미지
    [HideInInspector] public NewInGameUIManager uiManager;

    #region 프로퍼티

    public override double Current_Hp
    {
        get => base.Current_Hp;
        set
        {
            current_hp = System.Math.Min(value, Max_Hp);
            // Any positive health clears the dead flag, so a pooled boss revives when Max_Hp
            // refills it.
            if (current_hp > 0)
            {
                isDeadAlready = false;
            }

            if (uiManager != null)
            {
                uiManager.EnemyView.UpdateUI(current_hp, Max_Hp, uiManager.bossColor);
            }

            // The flag makes this fire once; further hits below zero post nothing.
            if (current_hp <= 0 && !isDeadAlready)
            {
                isDeadAlready = true;
                EventManager.Instance.EventPost(GameEvent.BossDead, this);
                DestroySelf(true);
            }
        }
    }

    #endregion

    public override void ColliderTrigger(BaseUnit unit)
    {
        if (isDeadAlready)
            return;

        AudioManager.Instance.PlaySfxByIndex(4);
        base.ColliderTrigger(unit);
    }

    public override void Init(int stage_index)
    {
        // Runs first so uiManager is set when Max_Hp refills health, and the bar draws full.
        ShowHpView();
        
        IsAlreadyStartDestroy = false;

        move_speed = firstMoveSpeed;

        StageData stageData = PlayerDataSaveManager.Instance.GetStage(stage_index);

        Max_Hp = stageData.boss_Hp;
        Power = stageData.boss_Dmg;
        rewardCoin = stageData.boss_RewardCoin;

        // Starts moving toward the nearest target the spawn manager finds for this position.
        MoveByTrs(MonsterSpawnManager.Instance.GetNearTargetTrs(transform));
    }

    public override void KnockBack(Vector3 forceFrom, float knockBackForce)
    {
        //보스는 뒤로 밀리지 않음
        knockBackForce *= .1f;
        base.KnockBack(forceFrom, knockBackForce);
    }

    private void ShowHpView()
    {
        uiManager = NewInGameUIManager.Instance;

        uiManager.PlayBossTextAnim(true);
    }

    protected override void DestroySelf()
    {
        if (gameObject.activeInHierarchy)
            ShowEffect(4, 0, transform, 1);
        CameraController.Instance.ShakeEffect(1.5f);
        AudioManager.Instance.PlaySfxByIndex(3);
        base.DestroySelf();
    }

    public override void Slow(float slowRate, float duration)
    {
        // Any slowRate below 0.8 is raised to 0.8.
        slowRate = Mathf.Max(slowRate, 0.8f);
        base.Slow(slowRate, duration);
    }
}
