/*
 * Final-stage boss base that grows angrier the longer it lives. A per-frame coroutine maps elapsed
 * time to Idle, AlmostMad or Mad, or to Dead once the unit is dead. The BossState setter then runs
 * the matching hook and tints the sprite. Subclasses override the hooks to retune attacks and call
 * base to keep the color and status panel. Init sets Idle, restarts the timer and then runs the
 * base setup. A last boss killed by a hit raises the best planet index and posts stage-clear,
 * reset and pause events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LastIngameBoss : IngameBoss
{
    /// <summary>
    /// With 30 s: under 30 s Idle, 30–60 s AlmostMad, and 60 s on Mad.
    /// </summary>
    [SerializeField] float timeToBecomeMad = 30f;
    /// <summary>
    /// Indices 1 and 2 are read for AlmostMad and Mad, so at least three entries are needed.
    /// </summary>
    [SerializeField] Color[] stateColors;
    Color madColor = Color.white;
    bool isLastBoss = true;

    protected EBossState bossState = EBossState.Null;
    protected Coroutine lifeTimeCheckCor;
    protected Coroutine colorWarningCor;
    protected float currentLifeTime;

    public EBossState BossState
    {
        get
        {
            return bossState;
        }
        set
        {
            // The timer assigns a state every frame; this check makes the hooks and the recolor
            // run only when the state actually changes.
            if (bossState == value)
            {
                return;
            }
            bossState = value;

            switch (bossState)
            {
                case EBossState.Idle:
                    IdleState();
                    break;

                case EBossState.AlmostMad:
                    AlmostMadState();
                    break;

                case EBossState.Mad:
                    MadState();
                    break;

                case EBossState.Dead:
                    DeadState();
                    break;
            }
            ExcuteState();
        }
    }

    protected virtual void IdleState()
    {
        madColor = Color.white;
    }

    public override void KnockBack(Vector3 forceFrom, float knockBackForce)
    {
        // Combined with the 0.1 factor in IngameBoss.KnockBack, a push of 100 ends up as 0.5.
        knockBackForce *= 0.05f;
        base.KnockBack(forceFrom, knockBackForce);
    }

    protected virtual void AlmostMadState()
    {
        madColor = stateColors[1];
        NewInGameUIManager.Instance.lastBossStatus.Set(madColor, ConstValue.bossAlmostMadStateMsg);
    }

    protected virtual void MadState()
    {
        madColor = stateColors[2];
        NewInGameUIManager.Instance.lastBossStatus.Set(madColor, ConstValue.bossMadStateMsg);
    }

    protected virtual void DeadState()
    {
        madColor = Color.white;
    }

    protected virtual void ExcuteState()
    {
        sr.color = madColor;
    }

    public override void Init(int stage_index)
    {
        // Set before the timer restarts, so a boss reused from the pool in another state returns
        // to white. If it is already Idle, the setter does nothing.
        BossState = EBossState.Idle;

        if (lifeTimeCheckCor != null)
            StopCoroutine(lifeTimeCheckCor);
        lifeTimeCheckCor = StartCoroutine(IeLifeTimeCheck());

        base.Init(stage_index);
    }

    public void SetAsLastBoss(bool isLastBoss)
    {
        this.isLastBoss = isLastBoss;
    }

    protected void StartColorWarning(float runDelay)
    {
        if (colorWarningCor != null)
            StopCoroutine(colorWarningCor);
        colorWarningCor = StartCoroutine(IeColorWarning(runDelay));
    }

    /// <summary>
    /// Four black-then-madColor pulses, each taking a quarter of seconds, so the whole flash lasts
    /// seconds. With 4 s, each pulse is 0.4 s to black and 0.6 s back.
    /// </summary>
    IEnumerator IeColorWarning(float seconds)
    {
        yield return StartCoroutine(IeColorTo(Color.black, seconds * 0.1f));
        yield return StartCoroutine(IeColorTo(madColor, seconds * 0.15f));
        yield return StartCoroutine(IeColorTo(Color.black, seconds * 0.1f));
        yield return StartCoroutine(IeColorTo(madColor, seconds * 0.15f));
        yield return StartCoroutine(IeColorTo(Color.black, seconds * 0.1f));
        yield return StartCoroutine(IeColorTo(madColor, seconds * 0.15f));
        yield return StartCoroutine(IeColorTo(Color.black, seconds * 0.1f));
        yield return StartCoroutine(IeColorTo(madColor, seconds * 0.15f));
        colorWarningCor = null;
    }

    IEnumerator IeColorTo(Color colorTo, float duration)
    {
        float nowTime = 0;
        float maxTime = duration;
        while (nowTime < maxTime)
        {
            nowTime += Time.deltaTime;
            // Lerps from the current color with a growing factor, so the change speeds up. The
            // final assignment snaps to the exact target.
            sr.color = Color.Lerp(sr.color, colorTo, nowTime / maxTime);
            yield return null;
        }
        sr.color = colorTo;
    }

    IEnumerator IeLifeTimeCheck()
    {
        // Resets on each start, so reinitialising the boss restarts its rage from Idle.
        currentLifeTime = 0;
        while (gameObject.activeInHierarchy)
        {
            if (!isDeadAlready)
            {
                if (currentLifeTime < timeToBecomeMad)
                {
                    BossState = EBossState.Idle;
                }
                else if (currentLifeTime < timeToBecomeMad * 2)
                {
                    BossState = EBossState.AlmostMad;
                }
                else
                {
                    BossState = EBossState.Mad;
                }
            }
            else
            {
                BossState = EBossState.Dead;
            }

            // Time keeps accumulating after death; only the dead flag decides the Dead state.
            currentLifeTime += Time.deltaTime;
            yield return null;
        }
        lifeTimeCheckCor = null;
    }

    public override void DestroySelf(bool IsDestroyByHit)
    {
        if (IsDestroyByHit && isLastBoss)
        {
            // Raises the best index by one only when the current planet is at or beyond it, so
            // replaying an earlier planet changes nothing.
            if (TankManager.Instance.BestPlanetIndex <= TankManager.Instance.CurrentPlanetIndex)
            {
                TankManager.Instance.BestPlanetIndex++;
            }
            //StageEnd
            EventManager.Instance.EventPost(GameEvent.StageClear, this);
            EventManager.Instance.EventPost(GameEvent.GameReset, this);
            EventManager.Instance.EventPost(GameEvent.GamePause, this);
        }

        // Effect 9 is shown for every removal of this boss, hit or not, but only while it is
        // active.
        if (gameObject.activeInHierarchy)
            ShowEffect(9, 0, transform, 1);

        base.DestroySelf(IsDestroyByHit);
    }

    /// <summary>
    /// Empty override, so bosses of this kind ignore slows, including the 0.8 floor in IngameBoss.
    /// </summary>
    public override void Slow(float slowRate, float duration)
    {
        //보스는 slow 작동 안함.
    }
}
