/*
 * Last boss that chases the tank and, at intervals, stops to aim and run one of two patterns. One
 * pattern spawns a line wave and the other posts DestroyTopView. The state hooks retune how often
 * patterns fire and how fast they run, then call base for color and status. The movement coroutine
 * waits on the pattern coroutine, so the boss stops chasing while a pattern plays.
 * patternAnimationHelper needs at least three entries: 0 and 1 match the two patterns, and 2 is
 * the wind-up effect.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 스테이지의 가장 마지막 보스
/// 일반 모함선과 공격 방법이 다름
/// </summary>
public class LastBoss1 : LastIngameBoss
{
    [SerializeField] AnimationHelper animationHelper;
    [SerializeField] AnimationHelper[] patternAnimationHelper;

    [SerializeField] float checkTimeForPatternAttack = 2f;
    [SerializeField] int patternAttackRate = 5;

    float seekingTime = 1;
    float attackTime = 2;
    float attackAmount = 5;

    protected override void IdleState()
    {
        // The odds are 1 in patternAttackRate per check, so Idle rolls every 4 s with a 1 in 2
        // chance.
        patternAttackRate = 2;
        checkTimeForPatternAttack = 4;
        seekingTime = 1;
        attackTime = 2;
        attackAmount = 5;

        base.IdleState();
    }

    protected override void AlmostMadState()
    {
        patternAttackRate = 2;
        checkTimeForPatternAttack = 2;
        seekingTime = 1;
        attackTime = 2;
        attackAmount = 6;

        base.AlmostMadState();
    }
    protected override void MadState()
    {
        // Rate 1 makes every check fire, once every 2 s.
        patternAttackRate = 1;
        checkTimeForPatternAttack = 2;
        seekingTime = 0.5f;
        attackTime = 1;
        attackAmount = 7;

        base.MadState();
    }
    protected override void DeadState()
    {
        patternAttackRate = 0;
        checkTimeForPatternAttack = 10;
        seekingTime = 10;
        attackTime = 10;
        attackAmount = 1;

        base.DeadState();
    }

    public override void Init(int stage_index)
    {
        base.Init(stage_index);

        // Hides all pattern effects, including the wind-up, so a pooled boss doesn't start with a
        // leftover effect.
        for (int i = 0; i < patternAnimationHelper.Length; i++)
        {
            patternAnimationHelper[i].gameObject.SetActive(false);
        }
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
            // Each interval gets one roll. The timer resets whether or not a pattern fires, and
            // after a pattern it resets only once the pattern has finished.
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
        // Wind-up: the boss turns toward the tank for seekingTime seconds.
        float nowTime = 0, maxTime = seekingTime;
        Vector3 refV = Vector3.zero;

        //이펙트 준비 애니 한번
        patternAnimationHelper[2].gameObject.SetActive(true);
        patternAnimationHelper[2].PlayAnimationByIndex(0);

        while (nowTime < maxTime) //준비시간
        {
            transform.up = Vector3.SmoothDamp(transform.up, TankManager.Instance.transform.position - transform.position, ref refV, seekingTime);

            nowTime += Time.deltaTime;
            yield return null;
        }

        animationHelper.PlayAnimationByIndex(1); //변신

        //패턴 반복
        int randomPatternIndex = Random.Range(0, 2);
        patternAnimationHelper[randomPatternIndex].gameObject.SetActive(true);
        patternAnimationHelper[2].gameObject.SetActive(false);

        nowTime = 0;
        maxTime = attackTime;
        // Fires once per interval while the window shrinks. Idle's 2 s over 5 gives shots 0.4 s
        // apart, with maxTime going 2, 1.6, 1.2, 0.8, 0.4, so firing stops once the remaining
        // window is down to about one interval.
        float eachTime = (maxTime / attackAmount);
        while (nowTime < maxTime)
        {
            transform.up = Vector3.SmoothDamp(transform.up, TankManager.Instance.transform.position - transform.position, ref refV, seekingTime);
            if (nowTime > eachTime)
            {
                nowTime = 0;
                maxTime -= eachTime;
                PatternAttackByIndex(randomPatternIndex);
            }
            nowTime += Time.deltaTime;
            yield return null;
        }

        // Hides the chosen effect and returns to the base animation.
        patternAnimationHelper[randomPatternIndex].gameObject.SetActive(false);
        animationHelper.PlayAnimationByIndex(0);
        //변신 해제
    }

    private void PatternAttackByIndex(int index)
    {
        if (index == 0)
        {
            // The direction argument is one of 0–3.
            MonsterSpawnManager.Instance.MakeLineWave(Random.Range(0, 4), 2, 5); //일반적인 몬스터 출열
        }
        else
        {
            EventManager.Instance.EventPost(GameEvent.DestroyTopView, this);
        }
    }
}
