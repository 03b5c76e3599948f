/*
 * Drives a swarm enemy from spawn to removal. Init runs on each pooled spawn: it resets colour,
 * speed and flags, loads health, power and coin reward from stage data, and starts a coroutine
 * that steers toward the target every frame while the craft lives. Bullets lower Current_Hp; the
 * first drop to zero posts the coin message and calls DestroySelf(true). That call adds the coin
 * reward once and removes the enemy after a random few frames. Listeners registered in Start end,
 * kill or enrage the enemy, and knockback and slow run as separate coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class IngameEnemy : BaseUnit
{
    public float move_speed;

    [SerializeField] protected float firstMoveSpeed;

    public int hp_eff;
    public int power_eff;
    protected double rewardCoin;
    public bool isSemiBoss;
    [SerializeField] protected SpriteRenderer sr;
    [SerializeField] protected float madSpeedMul = 1.5f;
    protected float madSpeed = 1;

    protected bool isMad;
    private Coroutine knockBackCor;
    private int randomPushFrame;
    protected bool IsAlreadyStartDestroy;
    private Color firstColor;
    protected Coroutine moveToCor;
    private Coroutine slowCor;

    protected virtual double RewardCoin { get { return rewardCoin; } }

    /// <summary>
    /// isDeadAlready makes the kill count only once, even if more damage lands before removal.
    /// </summary>
    public override double Current_Hp
    {
        get
        {
            return base.Current_Hp;
        }
        set
        {
            base.Current_Hp = value;
            if (!isDeadAlready && current_hp <= 0)
            {
                isDeadAlready = true;
                EventManager.Instance.EventPost(MessageCode.BULLET_GETCOIN);
                DestroySelf(true);
            }
        }
    }

    protected override void OnValidate()
    {
        base.OnValidate();
        if (sr == null)
            sr = GetComponent<SpriteRenderer>();
    }

    public virtual void KnockBack(Vector3 forceFrom, float knockBackForce)
    {
        if (!gameObject.activeInHierarchy)
            return;
        if (knockBackCor != null)
            StopCoroutine(knockBackCor);
        knockBackCor = StartCoroutine(IeKnockBack((transform.position - forceFrom).normalized, knockBackForce));
    }

    IEnumerator IeKnockBack(Vector3 knockBackDir, float knockBackForce)
    {
        float nowTime = 0;
        float knockBackTime = 0.6f;
        if (isSemiBoss)
        {
            knockBackForce *= 0.5f;
        }
        // Example: force 2 and a starting move speed of 1 give 2 × min(0.5, 1) = 1 unit of travel;
        // a semi-boss moves half that.
        var knockBackPos = transform.position + knockBackDir * knockBackForce * Mathf.Min(firstMoveSpeed * 0.5f, 1);
        while (nowTime < knockBackTime)
        {
            // Lerping from the current position by a growing fraction makes the push fast at first
            // and slower toward the end. The assignment after the loop lands the enemy exactly on
            // the target point.
            transform.position = Vector3.Lerp(transform.position, knockBackPos, nowTime / knockBackTime);
            nowTime += Time.deltaTime;
            yield return null;
        }
        transform.position = knockBackPos;
        knockBackCor = null;
    }

    /// <summary>
    /// An enemy enrages only once per spawn: the speed multiplier rises by madSpeedMul (1.5 by
    /// default) and the sprite turns red until Init resets both.
    /// </summary>
    protected void Mad()
    {
        if (!isMad)
        {
            isMad = true;
            madSpeed *= madSpeedMul;
            sr.color = Color.red;
        }
    }

    public override void GameEnd()
    {
        DestroySelf(false);
    }

    protected virtual void Awake()
    {
        if (sr != null)
            firstColor = sr.color;
    }

    protected override void Start()
    {
        // The integer Random.Range excludes its upper bound, so this is 0 to 4.
        randomPushFrame = Random.Range(0, 5);

        base.Start();

        // The speed set in the inspector is captured here so that every Init can restore it.
        firstMoveSpeed = move_speed;
        EventData moveListner = new EventData(gameObject, delegate (Component poster) { GameEnd(); });
        EventManager.Instance.AddListener(MessageCode.BULLET_GAMEOVER, moveListner);
        EventManager.Instance.AddListener(MessageCode.BULLET_INGAME_END, moveListner);
        EventManager.Instance.AddListener(MessageCode.BULLET_BOSS_KILL, new EventData(gameObject, delegate (Component poster)
        {
            BossDestroy();
        }));
        // Bosses are left out of the mad message, so only ordinary enemies and semi-bosses enrage.
        if (!(this is IngameBoss))
            EventManager.Instance.AddListener(MessageCode.BULLET_B_MADDEAD, new EventData(gameObject, delegate (Component arg0) { Mad(); }));
    }

    public void BossDestroy()
    {
        DestroySelf(true);
    }

    /// <summary>
    /// Plays a larger death effect for semi-bosses. Then it posts the clear message with this
    /// enemy, so the spawn manager drops it from its list.
    /// </summary>
    protected override void DestroySelf()
    {
        if (gameObject.activeInHierarchy)
        {
            if (isSemiBoss)
                ShowEffect((int)SpecialEffectType.EnemyDeadSpecialEffect01, 0, transform, 1);
            else
            {
                ShowEffect((int)SpecialEffectType.EnemyDeadEffect01, 0, transform, 0.5f);
            }
        }

        AudioManager.Instance.PlaySfxByIndex((int)SfxIndex.SFX_MonsterDead);

        EventManager.Instance.EventPost(MessageCode.BULLET_ARROW_CLEAR, this);

        base.DestroySelf();
    }

    public virtual void DestroySelf(bool IsDestroyByHit)
    {
        // The flag makes repeated calls in the same life do nothing, so the coin reward cannot be
        // paid twice. Init clears it for the next spawn.
        if (IsAlreadyStartDestroy)
            return;
        IsAlreadyStartDestroy = true;
        if (IsDestroyByHit)
            CoinCalculator.Instance.RewardCoinFromGame += RewardCoin;
        StartCoroutine(IeDestroySefInRandomFrame());
    }

    /// <summary>
    /// Waiting 0 to 4 frames spreads the removal of enemies killed together across several frames.
    /// </summary>
    IEnumerator IeDestroySefInRandomFrame()
    {
        for (int i = 0; i < randomPushFrame; i++)
        {
            yield return null;
        }
        DestroySelf();
    }

    public virtual void Init(int stage_index)
    {
        if (!TankManager.Instance.isOnGame)
        {
            DestroySelf();
        }

        if (sr != null)
            sr.color = firstColor;

        isMad = false;
        madSpeed = 1;
        IsAlreadyStartDestroy = false;
        move_speed = firstMoveSpeed;

        StageData data = PlayerDataSaveManager.Instance.GetStage(stage_index);

        // Semi-bosses get ten times the stage's health and coin reward but the same power; for
        // base health 50, that is 500.
        if (isSemiBoss)
        {
            Max_Hp = data.base_hp * 10;
            Power = data.base_power;
            rewardCoin = data.base_rewardCoin * 10;
        }
        else
        {
            Max_Hp = data.base_hp;
            Power = data.base_power;
            rewardCoin = data.base_rewardCoin;
        }

        MoveByTrs(MonsterSpawnManager.Instance.GetNearTargetTrs(transform));
    }

    public virtual void MoveByTrs(Transform targetTrs)
    {
        if (!gameObject.activeInHierarchy)
            return;

        if (moveToCor != null)
            StopCoroutine(moveToCor);

        moveToCor = StartCoroutine(IeMoveByTrs(targetTrs));
    }

    protected virtual IEnumerator IeMoveByTrs(Transform targetTrs)
    {
        var targetObj = targetTrs.gameObject;
        while (TankManager.Instance.IsTankAlive)
        {
            // Unity's null check catches a destroyed target and the active check catches a pooled
            // one. In either case the nearest target is looked up again.
            if (targetTrs == null)
            {
                targetTrs = MonsterSpawnManager.Instance.GetNearTargetTrs(transform);
                targetObj = targetTrs.gameObject;
            }
            if (!targetObj.activeInHierarchy)
            {
                targetTrs = MonsterSpawnManager.Instance.GetNearTargetTrs(transform);
                targetObj = targetTrs.gameObject;
            }

            MoveByPos(targetTrs.position);
            yield return null;
        }
    }

    protected virtual void MoveByPos(Vector3 moveTo)
    {
        if (!TankManager.Instance.isOnGame)
        {
            DestroySelf();
        }

        Vector3 dir = moveTo - transform.position;
        SetDir(dir);
        // Within 0.1 units of the target the enemy only turns. Otherwise it moves along its new up
        // axis at madSpeed × move_speed per second: for example, 1.5 × 2 × 0.02 s = 0.06 units in
        // one frame.
        if (Vector2.Distance(transform.position, moveTo) > 0.1f)
            transform.Translate(transform.up * madSpeed * move_speed * Time.deltaTime, Space.World);
    }

    protected virtual void SetDir(Vector3 dir)
    {
        transform.up = dir;
    }

    public override void Damaged(double damage)
    {
        base.Damaged(damage);
    }

    public virtual void SetMoveDirection(Vector3 _moveDirection)
    {
    }

    /// <summary>
    /// Only one slow runs at a time; calls made while one is active are ignored.
    /// </summary>
    public virtual void Slow(float slowRate, float duration)
    {
        if (!gameObject.activeInHierarchy)
            return;

        if (slowCor == null)
            slowCor = StartCoroutine(IeSlow(slowRate, duration));
    }

    private IEnumerator IeSlow(float slowRate, float duration)
    {
        var nowTime = 0f;
        var maxTime = duration;
        var firstMoveSpeed = move_speed;
        while (nowTime < maxTime && gameObject.activeInHierarchy)
        {
            move_speed = firstMoveSpeed * slowRate;
            nowTime += Time.deltaTime;
            yield return null;
        }
        // The speed captured when the slow began is restored when the duration ends.
        move_speed = firstMoveSpeed;
        slowCor = null;
    }

    private void OnDisable()
    {
        // Deactivation stops the slow's coroutine, so its handle is cleared for the next spawn;
        // Init restores the speed.
        slowCor = null;
    }
}
