/*
 * A boss that chases the tank, drops an enemy attack each time it has travelled one unit, and now
 * and then stops to aim and charge. The state methods tune the charge: lower madRunRate and
 * checkTimeToMad make charges likelier and more frequent, a smaller madRunDelay shortens the
 * aiming phase, and madSpeedRate speeds up the run. IeMoveByTrs drives movement and waits on
 * IeMoveToForward for the whole charge, so regular chasing pauses during it.
 */
using System.Collections;
using UnityEngine;

public class LastBoss0 : LastIngameBoss
{
    int madRunRate = 10;

    float checkTimeToMad = 2f;

    [SerializeField] AnimationHelper animationHelper;
    [SerializeField] AnimationHelper pukerAnimationHelper;
    [SerializeField] AnimationHelper patternAnimationHelper;

    [SerializeField] Transform cuzMakePosTrs;

    [SerializeField] float madRunDelay = 2f;
    [SerializeField] float madRunTime = 1f;

    [SerializeField] float madSpeedRate = 1f;

    [SerializeField] float rotaionSpeed = 5f;

    float cuzDistance = 1f;
    /// <summary>
    /// Distance since the last drop. When it passes cuzDistance the setter spawns one drop and
    /// keeps the remainder. Example: 0.9 plus 0.3 gives 1.2, one drop, and 0.2 kept; a single step
    /// of more than two units still spawns only one drop.
    /// </summary>
    float walkedDistance;
    float WalkDistance
    {
        get => walkedDistance; 
        set
        {
            walkedDistance = value;

            if(walkedDistance> cuzDistance)
            {
                walkedDistance -= cuzDistance;
                makeCuz();
            }
        }
    }

    public override void Init(int stage_index)
    {
        base.Init(stage_index);

        patternAnimationHelper.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays animation 1 on the puker and then returns it to 0. Spawns pooled enemy attack 0 at
    /// cuzMakePosTrs, set up for the current stage.
    /// </summary>
    void makeCuz()
    {
        pukerAnimationHelper.PlayAnimationIndexThenPlayNextIndex(1, 0);

        var cuz = ObjectPoolManager.Instance.GetIngameEnemyAttack(0);
        cuz.transform.position = cuzMakePosTrs.position;
        cuz.Init(MonsterSpawnManager.Instance.CurrentStageIndex);
    }

    #region State
    protected override void IdleState()
    {
        // These values overwrite the serialized ones whenever the state changes.
        madRunRate = 10;
        madSpeedRate = 1f;
        checkTimeToMad = 2f;

        madRunDelay = 2.5f;

        base.IdleState();
    }

    protected override void AlmostMadState()
    {
        madRunRate = 5;
        madSpeedRate = 1.2f;
        checkTimeToMad = 1f;

        madRunDelay = 1.8f;

        base.AlmostMadState();
    }

    protected override void MadState()
    {
        madRunRate = 1;
        madSpeedRate = 1.8f;
        checkTimeToMad = 0.5f;

        madRunDelay = 1f;
        
        base.MadState();
    }

    protected override void DeadState()
    {
        madRunRate = 0;
        madSpeedRate = 0f;

        base.DeadState();
    }
    #endregion

    /// <summary>
    /// In the aiming phase, for madRunDelay seconds, the boss eases its facing toward the target
    /// while a colour warning and the pattern animation play. In the running phase, for runningTime
    /// seconds, it moves forward at 6 times move_speed scaled by madSpeedRate while
    /// TankManager.CheckVisiable accepts its position. Otherwise it turns five times faster toward
    /// the target at half move_speed. Both kinds of movement add to WalkDistance.
    /// </summary>
    IEnumerator IeMoveToForward(Transform targetTrs, float runningTime)
    {
        patternAnimationHelper.gameObject.SetActive(false);
        animationHelper.PlayAnimationByIndex(2);

        StartColorWarning(madRunDelay);

        float nowTime = 0f;
        float maxTime = madRunDelay;

        patternAnimationHelper.gameObject.SetActive(true);
        patternAnimationHelper.PlayAnimationByIndex(0);
        while (nowTime < maxTime)
        {
            Vector3 dir = targetTrs.position - transform.position; 
            transform.up = Vector3.Lerp(transform.up, dir, Time.deltaTime * rotaionSpeed);

            nowTime += Time.deltaTime;
            yield return null;
        }

        patternAnimationHelper.gameObject.SetActive(false);
        animationHelper.PlayAnimationByIndex(1);

        nowTime = 0;
        maxTime = runningTime;
        while (nowTime < maxTime && gameObject.activeInHierarchy)
        {
            nowTime += Time.deltaTime;

            if (TankManager.Instance.CheckVisiable(transform.position))
            {
                transform.Translate(transform.up * madSpeedRate * move_speed * 6f * Time.deltaTime, Space.World);

                WalkDistance += move_speed * madSpeedRate * 6f * Time.deltaTime;
            }
            else
            {
                Vector3 dir = targetTrs.position - transform.position;
                transform.up = Vector3.Lerp(transform.up, dir, Time.deltaTime * rotaionSpeed * 5f);

                transform.Translate(transform.up * move_speed* 0.5f * Time.deltaTime, Space.World);

                WalkDistance += move_speed * 0.5f * Time.deltaTime;
            }
            yield return null;
        }
    }

    protected override IEnumerator IeMoveByTrs(Transform targetTrs)
    {
        animationHelper.PlayAnimationByIndex(0);

        float currentCheckTime = 0f;

        while (gameObject.activeInHierarchy)
        {
            MoveByPos(TankManager.Instance.transform.position);

            currentCheckTime += Time.deltaTime;

            // A roll every checkTimeToMad seconds starts a charge with a 1 in madRunRate chance.
            // That is 1 in 10 every 2 s when idle, 1 in 5 every 1 s when almost mad, and a sure
            // charge every 0.5 s when mad. The timer restarts after a charge ends.
            if (currentCheckTime > checkTimeToMad)
            {
                if (UnityEngine.Random.Range(0, madRunRate) == 0)
                {
                    yield return StartCoroutine(IeMoveToForward(TankManager.Instance.transform,madRunTime));
                }

                currentCheckTime = 0;
            }

            yield return null;
        }
    }

    protected override void MoveByPos(Vector3 moveTo)
    {
        base.MoveByPos(moveTo);

        // Regular chasing adds to the drop distance at plain move_speed per second.
        WalkDistance += move_speed * Time.deltaTime;
    }
}
