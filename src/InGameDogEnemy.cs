/*
 * Drives a melee enemy that chases the nearest target and then charges at it, over and over. Init
 * sets its stats from the stage data and starts the chase through MoveByTrs. IeMoveByTrs steers
 * each frame toward whatever target MonsterSpawnManager reports as nearest. After madRunDelay
 * seconds of chasing, it hands control to IeMoveToForward, which first aims with a warning
 * animation and then dashes. All turning goes through SetDir, whose smoothing velocity refV
 * carries over between frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InGameDogEnemy : IngameEnemy {
    #region Parameters
    [SerializeField] AnimationHelper animationHelper;
    [SerializeField] AnimationHelper patternAnimationHelper;
    /// <summary>
    /// SmoothDamp velocity kept between SetDir calls; as a field it lets the rotation ease across
    /// frames instead of starting over on every call.
    /// </summary>
    Vector3 refV = Vector3.zero;
    [SerializeField] float rotateTime = 1.5f;
    [SerializeField] float madRunDelay = 4f;
    [SerializeField] float madSpeedRate = 1.5f;
    [SerializeField] float madRunTime = 1f;
    #endregion

    #region Main
    public override void Init(int stage_index) {
        patternAnimationHelper.gameObject.SetActive(false);
        IsAlreadyStartDestroy = false;
        move_speed = firstMoveSpeed;
        StageData data = PlayerDataSaveManager.Instance.GetStage(stage_index);
        // HP is twice the stage base, truncated to int: base_hp 40 gives 80.
        Max_Hp = (int)(data.base_hp * 2d);
        Power = data.base_power;
        rewardCoin = data.base_rewardCoin;
        MoveByTrs(MonsterSpawnManager.Instance.GetNearTargetTrs(transform));
    }

    protected override void MoveByPos(Vector3 moveTo) {
        if (!TankManager.Instance.isOnGame)
            DestroySelf();
        var distance = Vector2.Distance(transform.position, moveTo);
        // Vector2.Distance ignores z, and within 0.01 units the enemy stops turning and moving.
        // Movement follows transform.up, the smoothed facing, so the path curves toward the target
        // instead of snapping to it.
        if (distance > 0.01f) {
            var dir = moveTo - transform.position;
            SetDir(dir);
            transform.Translate(transform.up * move_speed * Time.deltaTime, Space.World);
        }
    }

    protected override void SetDir(Vector3 dir) {
        transform.up = Vector3.SmoothDamp(transform.up, dir, ref refV, rotateTime);
    }

    /// <summary>
    /// targetTrs is not used; the nearest target is looked up again every frame, so the dog
    /// switches targets as they move. The chase timer only runs while chasing, because the yield
    /// below waits for the whole charge. With the defaults one cycle is 4 s chase, 4 s aim and 1 s
    /// dash.
    /// </summary>
    protected override IEnumerator IeMoveByTrs(Transform targetTrs) {
        animationHelper.PlayAnimationByIndex(0);
        var currentCheckTime = 0f;
        while (gameObject.activeInHierarchy) {
            MoveByPos(MonsterSpawnManager.Instance.GetNearTargetTrs(transform).position);
            currentCheckTime += Time.deltaTime;
            if (currentCheckTime > madRunDelay) {
                yield return StartCoroutine(IeMoveToForward(MonsterSpawnManager.Instance.GetNearTargetTrs(transform), madRunTime));
                animationHelper.PlayAnimationByIndex(0);
                currentCheckTime = 0f;
            }
            yield return null;
        }
    }

    IEnumerator IeMoveToForward(Transform targetTrs, float runningTime) {
        animationHelper.PlayAnimationByIndex(0);
        var nowTime = 0f;
        var maxTime = madRunDelay;
        patternAnimationHelper.gameObject.SetActive(true);
        patternAnimationHelper.PlayAnimationByIndex(0);
        // The aim phase lasts madRunDelay, not runningTime. The enemy turns toward the target but
        // does not move while the pattern animation shows.
        while (nowTime < maxTime) {
            var dir = targetTrs.position - transform.position;
            SetDir(dir);
            nowTime += Time.deltaTime;
            yield return null;
        }
        patternAnimationHelper.gameObject.SetActive(false);

        animationHelper.PlayAnimationByIndex(1);
        nowTime = 0f;
        maxTime = runningTime;
        // The dash direction is sampled once here. During the dash the body keeps turning toward
        // the target while movement stays on this fixed line.
        var targetDir = (targetTrs.position - transform.position).normalized;
        while (nowTime < maxTime && gameObject.activeInHierarchy) {
            nowTime += Time.deltaTime;
            // On screen the dash runs at madSpeedRate times move_speed (1.5x by default); off
            // screen it moves along its facing at half speed.
            if (TankManager.Instance.CheckVisiable(transform.position)) {
                var dir = targetTrs.position - transform.position;
                SetDir(dir);
                transform.Translate(targetDir * madSpeedRate * move_speed * Time.deltaTime, Space.World);
            }
            else {
                var dir = targetTrs.position - transform.position;
                SetDir(dir);
                transform.Translate(transform.up * move_speed * 0.5f * Time.deltaTime, Space.World);
            }
            yield return null;
        }
    }

    protected override void DestroySelf() {
        // The effect and sound play only while the object is still active in the hierarchy.
        if (gameObject.activeInHierarchy) {
            ShowEffect(9, 0, transform);
            AudioManager.Instance.PlaySfxByIndex(30);
        }
        base.DestroySelf();
    }
    #endregion
}
