/*
 * Last boss that chases the tank with its own damped turning. At intervals it runs one of two
 * patterns: a sweeping burst of bullets from shootTrs, or calling in an extra dog enemy from a
 * random position. One dog is also spawned at orderTrs on each Init. State hooks retune pattern
 * frequency, durations and turning lag before calling base for color and status. While a pattern
 * runs the movement coroutine waits, so the boss stops chasing.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 스테이지의 가장 마지막 보스
/// 일반 모함선과 공격 방법이 다름
/// </summary>
public class LastBoss2 : LastIngameBoss
{
    [SerializeField] AnimationHelper animationHelper;
    [SerializeField] AnimationHelper patternAnimationHelper;
    [SerializeField] Transform orderTrs, shootTrs;
    /// <summary>
    /// Holds only the most recently spawned dog.
    /// </summary>
    IngameEnemy dog;

    [SerializeField] float checkTimeForPatternAttack = 2f;
    [SerializeField] int patternAttackRate = 5;

    float seekingTime = 1;
    float attackTime = 2;
    /// <summary>
    /// Degrees per second for the firing sweep.
    /// </summary>
    [SerializeField] float shootRotateSpeed = 100;
    /// <summary>
    /// Damping velocity shared by every SetDir call, so turning stays smooth across frames and
    /// patterns.
    /// </summary>
    Vector3 refV = Vector3.zero;
    /// <summary>
    /// SmoothDamp lag when turning; the state hooks overwrite the inspector value.
    /// </summary>
    [SerializeField] float rotateTime = 1f;

    protected override void IdleState()
    {
        patternAttackRate = 2;
        checkTimeForPatternAttack = 5;
        seekingTime = 1;
        attackTime = 2;
        rotateTime = 1f;

        base.IdleState();
    }

    protected override void AlmostMadState()
    {
        patternAttackRate = 2;
        checkTimeForPatternAttack = 2;
        seekingTime = 1;
        attackTime = 2;
        rotateTime = 0.8f;

        base.AlmostMadState();
    }
    protected override void MadState()
    {
        // Rate 1 makes every 2 s check start a pattern.
        patternAttackRate = 1;
        checkTimeForPatternAttack = 2;
        seekingTime = 0.5f;
        attackTime = 1;
        rotateTime = 0.5f;

        base.MadState();
    }
    protected override void DeadState()
    {
        patternAttackRate = 0;
        checkTimeForPatternAttack = 10;
        seekingTime = 10;
        attackTime = 10;
        rotateTime = 5f;

        base.DeadState();
    }

    public override void Init(int stage_index)
    {
        base.Init(stage_index);
        // Each Init spawns one dog at orderTrs.
        MakeDog();
    }

    protected override IEnumerator IeMoveByTrs(Transform targetTrs)
    {
        animationHelper.PlayAnimationByIndex(0);
        float currentCheckTime = 0;
        animationHelper.PlayAnimationByIndex(0);
        while (gameObject.activeInHierarchy)
        {
            MoveByPos(TankManager.Instance.transform.position);

            currentCheckTime += Time.deltaTime;
            // The interval timer resets after a pattern only once it has finished, because the
            // wait comes before the reset.
            if (currentCheckTime > checkTimeForPatternAttack)
            {
                if (Random.Range(0, patternAttackRate) == 0)
                {
                    yield return StartCoroutine(IePatternAttack());
                }
                currentCheckTime = 0;
            }
            yield return null;
        }
    }

    IEnumerator IePatternAttack()
    {
        float nowTime = 0, maxTime = seekingTime;
        Vector3 refV = Vector3.zero;

        //패턴 발동 알림 애니 한번
        patternAnimationHelper.gameObject.SetActive(true);
        patternAnimationHelper.PlayAnimationByIndex(0);

        // Wind-up: the notice effect plays while the boss turns toward the tank for seekingTime.
        while (nowTime < maxTime) //준비시간
        {
            SetDir(TankManager.Instance.transform.position - transform.position);

            nowTime += Time.deltaTime;
            yield return null;
        }

        //패턴 반복
        int randomPatternIndex = Random.Range(0, 2);
        patternAnimationHelper.gameObject.SetActive(false);

        if (randomPatternIndex == 0)
        {
            nowTime = 0;
            maxTime = 0.5f;
            while (nowTime < maxTime)
            {
                // Turns 45 degrees per second for 0.5 s, about 22.5 degrees, before sweeping the
                // other way.
                transform.Rotate(Vector3.forward * 45 * Time.deltaTime);
                nowTime += Time.deltaTime;
                yield return null;
            }

            nowTime = 0;
            maxTime = attackTime;
            var burstAmount = 10;
            // Ten shots spread over attackTime: 2 s gives one every 0.2 s. Each shot cuts the
            // window by 0.2 s, so firing stops when the window is down to about one interval.
            float eachTime = (maxTime / burstAmount);
            while (nowTime < maxTime)
            {
                // Sweeps opposite to the wind-up turn at shootRotateSpeed degrees per second,
                // spraying bullets across an arc.
                transform.Rotate(Vector3.back * Time.deltaTime * shootRotateSpeed);
                if (nowTime > eachTime)
                {
                    nowTime = 0;
                    maxTime -= eachTime;
                    //연사 준비모션
                    animationHelper.PlayAnimationByIndex(1);
                    PatternAttackByIndex(randomPatternIndex);
                }
                nowTime += Time.deltaTime;
                yield return null;
            }
        }
        else
        {
            nowTime = 0;
            maxTime = attackTime;
            // One dog per pattern; the boss then just tracks the tank for attackTime.
            animationHelper.PlayAnimationByIndex(2);
            PatternAttackByIndex(randomPatternIndex);
            while (nowTime < maxTime)
            {
                SetDir(TankManager.Instance.transform.position - transform.position);
                nowTime += Time.deltaTime;
                yield return null;
            }
        }
        animationHelper.PlayAnimationByIndex(0);
    }

    private void PatternAttackByIndex(int index)
    {
        if (index == 0)
        {
            ShootTo();
        }
        else
        {
            MakeDog(true);
        }
    }

    private void MakeDog(bool isNeedFromOutOfScreen = false)
    {
        AudioManager.Instance.PlaySfxByIndex(29);
        // Enemy pool 5 supplies the dog, which is initialised at the spawn manager's current
        // stage.
        dog = ResourceManager.Instance.GetEnemyFromPool(5);

        dog.Init(MonsterSpawnManager.Instance.CurrentStageIndex);

        if (isNeedFromOutOfScreen)
        {
            // Pattern spawns use a random position from the spawn manager; the Init spawn uses
            // orderTrs.
            dog.transform.position = MonsterSpawnManager.Instance.GetRandomPosV();
        }
        else
        {
            dog.transform.position = orderTrs.position;
        }
    }

    private void ShootTo()
    {
        AudioManager.Instance.PlaySfxByIndex(28);
        // Enemy attack pool 2, cast to ZombieBullet. It is fired along shootTrs.up, so the sweep
        // rotation aims it.
        ZombieBullet bullet = ObjectPoolManager.Instance.GetIngameEnemyAttack(2) as ZombieBullet;

        bullet.Init(MonsterSpawnManager.Instance.CurrentStageIndex);
        bullet.SetPos(shootTrs.position);
        bullet.SetShootDir(shootTrs.up);
    }

    protected override void SetDir(Vector3 dir)
    {
        // Eases the facing toward dir over rotateTime, so Mad's 0.5 s turns faster than Idle's 1
        // s.
        transform.up = Vector3.SmoothDamp(transform.up, dir, ref refV, rotateTime);
    }
}
