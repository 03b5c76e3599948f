/*
 * A boss that chases the tank, heals while close to it, cycles the colour of its liquid layer, and
 * from time to time performs a sweeping laser attack or an aimed spit. IeMoveByTrs runs the chase
 * and, on a successful roll, waits on IePatternAttack, which stops the colour cycle; the chase
 * restarts it afterwards. The state methods set the roll odds, check interval, seeking and attack
 * durations and turn smoothing. Attacks take their colour from CurrentLiquidColorIndex, so the
 * colour showing at the time of firing carries into the laser tint and the spit.
 */
using System.Collections;

using UnityEngine;

public class LastBoss3 : LastIngameBoss
{
    #region State
    protected override void IdleState()
    {
        patternAttackRate = 2;
        checkTimeForPatternAttack = 5f;
        seekingTime = 1f;
        attackTime = 2f;

        rotateTime = 1f;

        // Entering idle resets pattern layer 1 to white.
        GetPatternAnimByIndex(1).color = Color.white;

        base.IdleState();
    }

    protected override void AlmostMadState()
    {
        patternAttackRate = 2;
        checkTimeForPatternAttack = 2f;
        seekingTime = 1f;
        attackTime = 2f;

        rotateTime = 0.8f;

        base.AlmostMadState();
    }

    protected override void MadState()
    {
        patternAttackRate = 1;
        checkTimeForPatternAttack = 2f;
        seekingTime = 0.5f;
        attackTime = 1f;

        rotateTime = 0.5f;

        base.MadState();
    }

    protected override void DeadState()
    {
        patternAttackRate = 0;
        checkTimeForPatternAttack = 10f;
        seekingTime = 10f;
        attackTime = 10f;

        rotateTime = 5f;

        base.DeadState();
    }
    #endregion

    /// <summary>
    /// Palette cycled by the liquid layer and passed to spit attacks. It must not be empty, because
    /// indexing and wrapping read its length.
    /// </summary>
    [SerializeField] Color[] liquidColors;
    int currentLiquidColorIndex = 0;

    /// <summary>
    /// Pattern layers by index: 0 plays together with 1, 1 is the liquid layer, 2 shows while
    /// seeking, 3 while healing, 4 with the laser, and 5 copies 4's colour.
    /// </summary>
    [SerializeField] AnimationHelper[] animationHelpers;

    [SerializeField] int patternAttackRate = 5;
    [SerializeField] float checkTimeForPatternAttack = 2f;

    [SerializeField] IngameEnemyAttack layser;

    [SerializeField] Transform orderTrs;
    [SerializeField] Transform shootTrs;

    IngameEnemy dog;

    float seekingTime = 1f;
    float attackTime = 2f;

    [SerializeField] float shootRotateSpeed = 100;
    double healAmount = 10_000;

    Coroutine colorChangeCor;
    Coroutine animColorToCor;

    /// <summary>
    /// Velocity state that SmoothDamp keeps between SetDir calls; every turn shares it.
    /// </summary>
    Vector3 refV = Vector3.zero;
    [SerializeField] float rotateTime = 1f;

    public override void Init(int stage_index)
    {
        base.Init(stage_index);

        // Heal per second while close is 5% of max HP; for example, 200000 max HP heals 10000 per
        // second.
        healAmount = Max_Hp * 0.05;
    }
    public int CurrentLiquidColorIndex
    {
        get => currentLiquidColorIndex;
        set
        {
            // Wraps out-of-range values: past the end becomes 0 and below 0 becomes the last
            // index. Example: with 4 colours, 4 becomes 0 and -1 becomes 3.
            if (value >= liquidColors.Length)
            {
                value = 0;
            }
            else if (value < 0)
            {
                value = liquidColors.Length - 1;
            }

            currentLiquidColorIndex = value;
        }
    }

    protected override IEnumerator IeMoveByTrs(Transform targetTrs)
    {
        float currentCheckTime = 0f;

        // Index 0 also plays layer 1, so both layers start on animation 0.
        PlayPatterAnimByIndexWithAnimIndex(0, 0);

        StartRoutineChangeLiquidColor();
        while (gameObject.activeInHierarchy)
        {
            MoveByPos(TankManager.Instance.transform.position);

            currentCheckTime += Time.deltaTime;

            // Each check carries a 1 in patternAttackRate chance: 1 in 2 every 5 s when idle, 1 in
            // 2 every 2 s when almost mad, and a sure attack every 2 s when mad.
            if (currentCheckTime > checkTimeForPatternAttack)
            {
                if (UnityEngine.Random.Range(0, patternAttackRate) == 0)
                {
                    yield return StartCoroutine(IePatternAttack());
                    StartRoutineChangeLiquidColor();
                }

                currentCheckTime = 0;
            }

            yield return null;
        }
    }

    protected override void MoveByPos(Vector3 moveTo)
    {
        if (!TankManager.Instance.isOnGame)
        {
            DestroySelf();
        }
        Vector3 dir = (moveTo - transform.position);

        SetDir(dir);

        // Beyond 1.5 units the boss advances and hides the heal layer; within that range it stops
        // and heals healAmount per second.
        if( Vector2.Distance(transform.position, moveTo)>1.5f)
        {
            SetActivePatternAnimByIndex(3, false);
            transform.Translate(transform.up * madSpeed * move_speed * Time.deltaTime, Space.World);
        }
        else
        {
            SetActivePatternAnimByIndex(3, true);
            Heal(healAmount * Time.deltaTime);
        }
    }

    void SetActivePatternAnimByIndex(int index, bool isActive)
    {
        animationHelpers[index].gameObject.SetActive(isActive);
    }

    AnimationHelper GetPatternAnimByIndex(int index)
    {
        return animationHelpers[index];
    }
    void PlayPatterAnimByIndexWithAnimIndex(int index, int animIndex)
    {
        GetPatternAnimByIndex(index).PlayAnimationByIndex(animIndex);

        // Index 0 cascades to index 1 with the same animation index.
        if (index == 0)
        {
            PlayPatterAnimByIndexWithAnimIndex(1, animIndex);
        }
    }
    void PlayPatternAnimAndSetNextByIndexWithAnimIndex(int index, int animIndex, int nextIndex) 
    {
        GetPatternAnimByIndex(index).PlayAnimationIndexThenPlayNextIndex(animIndex, nextIndex);
    }

    void StartRoutineChangeLiquidColor()
    {
        StopRoutineChangeLiquidColor();

        colorChangeCor = StartCoroutine(IeLiquidColorChange());
    }

    void StopRoutineChangeLiquidColor()
    {
        if (colorChangeCor != null)
        {
            StopCoroutine(colorChangeCor);
        }
    }

    /// <summary>
    /// About once per second, advances the liquid colour. The first change targets colour 0 and
    /// each later one the current index plus one, wrapped by the property. Each change is a 0.95 s
    /// fade through SetAnimColorByIndex.
    /// </summary>
    IEnumerator IeLiquidColorChange()
    {
        float nowTime = 0f;

        const float changeDelay = 1f;

        int nextIndex = 0;
        while (gameObject.activeInHierarchy)
        {
            if(nowTime > changeDelay)
            {
                SetAnimColor(1, nextIndex);
                nextIndex = CurrentLiquidColorIndex + 1;

                nowTime = 0f;
            }
            nowTime += Time.deltaTime;
            yield return null;
        }

        colorChangeCor = null;
    }

    void SetAnimColorByIndex(int index, Color color)
    {
        // Layer 1 is never set directly: it fades over 0.95 s to CurrentLiquidColorIndex and
        // ignores the color argument. Layer 4's colour is copied to layer 5.
        if (index == 1)
        {
            SetAnimColor(index, CurrentLiquidColorIndex, 0.95f);
            return;
        }

        GetPatternAnimByIndex(index).color = color;

        if (index == 4)
        {
            SetAnimColorByIndex(5, color);
        }
    }


    void SetAnimColor(int index, int colorIndex)
    {
        // Stores the colour index first, so the wrap applies before liquidColors is read.
        CurrentLiquidColorIndex = colorIndex;

        SetAnimColorByIndex(index, liquidColors[CurrentLiquidColorIndex]);
    }

    void SetAnimColor(int index, int colorIndex, float duration)
    {
        if(animColorToCor != null)
        {
            StopCoroutine(animColorToCor);
        }

        StartCoroutine(IeAnimColorTo(index, colorIndex, duration));
    }

    IEnumerator IeAnimColorTo(int index, int colorIndex, float duration)
    {
        Color startingColor = GetPatternAnimByIndex(index).color;
        Color endColor = liquidColors[colorIndex];

        Color currentColor = startingColor;

        float nowTime = 0;
        
        while (nowTime <= duration)
        {
            // Each frame lerps from the previous frame's colour rather than the start, with t =
            // nowTime / (0.9 × duration). The fade therefore eases out and reaches the target
            // before duration ends, and the assignment after the loop snaps exactly to endColor.
            currentColor = Color.Lerp(currentColor, endColor, nowTime / (duration*0.9f));

            GetPatternAnimByIndex(index).color = currentColor;

            nowTime += Time.deltaTime;

            yield return null;
        }

        GetPatternAnimByIndex(index).color = endColor;

        animColorToCor = null;
    }

    /// <summary>
    /// Seeks the tank for seekingTime with layer 2 shown, stops the colour cycle and picks a
    /// pattern. It then tilts for half a second at 45 degrees per second, fires through attackTime,
    /// and finally restores layer 0's animation.
    /// </summary>
    IEnumerator IePatternAttack()
    {
        float nowTime = 0;
        float maxTime = seekingTime;

        SetActivePatternAnimByIndex(2, true);
        PlayPatterAnimByIndexWithAnimIndex(2, 0);
        while (nowTime<maxTime)
        {
            SetDir(TankManager.Instance.transform.position - transform.position);

            nowTime += Time.deltaTime;

            yield return null;
        }

        StopRoutineChangeLiquidColor();

        // Integer Random.Range excludes the maximum, so the result is 0 (laser) or 1 (spit).
        int randomPatternIndex = UnityEngine.Random.Range(0, 2);

        SetActivePatternAnimByIndex(2, false);

        nowTime = 0;
        maxTime = 0.5f;

        // 총구 올리기
        while (nowTime < maxTime)
        {
            transform.Rotate(Vector3.forward * 45 * Time.deltaTime);

            nowTime += Time.deltaTime;

            yield return null;
        }

        nowTime = 0;
        maxTime = attackTime;

        // A shot fires each time the timer passes eachTime; the timer then resets and maxTime
        // shrinks by eachTime. The loop therefore ends once the remaining time falls to about one
        // slice. Example: attackTime 2 gives eachTime 0.2 and roughly nine shots.
        int cutShootCount = 10;
        float eachTime = maxTime / cutShootCount;

        while (nowTime < maxTime) // 발사시간
        {
            // The laser pattern sweeps clockwise at shootRotateSpeed degrees per second, while the
            // spit pattern keeps aiming at the tank.
            if (randomPatternIndex == 0)
            {
                transform.Rotate(Vector3.back * Time.deltaTime* shootRotateSpeed);
            }
            else
            {
                SetDir(TankManager.Instance.transform.position - transform.position);
            }

            if (nowTime > eachTime)
            {
                nowTime = 0f;
                maxTime -= eachTime;

                PatternAttackByIndex(randomPatternIndex);
            }

            nowTime += Time.deltaTime;

            yield return null;
        }

        // Only the laser pattern shows layer 4, so only it needs hiding.
        if(randomPatternIndex == 0)
        {
            SetActivePatternAnimByIndex(4, false);
        }

        PlayPatterAnimByIndexWithAnimIndex(0, 0);
    }

    void PatternAttackByIndex(int index)
    {
        // The laser plays animation 2 on layers 0 and 1, shows layer 4, reinitialises the laser
        // and tints layers 4 and 5 with the current liquid colour. The spit plays animation 1 and
        // launches a spit.
        if (index == 0)
        {
            PlayPatterAnimByIndexWithAnimIndex(0, 2);
            SetActivePatternAnimByIndex(4, true);
            layser.Init(MonsterSpawnManager.Instance.CurrentStageIndex);
            SetAnimColor(4, CurrentLiquidColorIndex);
        }
        else
        {
            PlayPatterAnimByIndexWithAnimIndex(0, 1);
            SpitAttack();
        }
    }

    protected override void SetDir(Vector3 dir)
    {
        // Turns by smoothing the up vector toward dir over rotateTime seconds rather than
        // snapping, so a smaller rotateTime turns faster.
        transform.up = Vector3.SmoothDamp(transform.up, dir, ref refV, rotateTime);
    }

    void SpitAttack()
    {
        // Pooled enemy attack 4 spawns at the boss and takes the current colour index and colour.
        var spit = ObjectPoolManager.Instance.GetIngameEnemyAttack(4).GetComponent<BossSpit>();

        spit.transform.position = transform.position;
        spit.Init(MonsterSpawnManager.Instance.CurrentStageIndex);
        spit.SetColorIndex(CurrentLiquidColorIndex,liquidColors[CurrentLiquidColorIndex]);
    }
}
