/*
 * Enemy that, on top of its base behaviour, checks every detectDelay seconds whether the player
 * tank is within detectRadius in 2D. If it is, the enemy plays the spit animation, stands still
 * for 0.3 s and spawns the attack at pool index 1 at its own position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InGameSpitEnemy : IngameEnemy {
    #region Parameters
    [SerializeField] float detectRadius = 5f;
    [SerializeField] float detectDelay = 1f;
    [SerializeField] AnimationHelper animationHelper;
    #endregion

    #region Main
    IEnumerator IeDectPlayerThenAttack() {
        var nowTime = 0f;
        var maxTime = detectDelay;
        while (gameObject.activeInHierarchy) {
            nowTime += Time.deltaTime;
            if (nowTime > maxTime) {
                nowTime = 0f;
                if (Vector2.Distance(transform.position, TankManager.Instance.transform.position) < detectRadius) {
                    animationHelper.PlayAnimationIndexThenPlayNextIndex(1, 0);
                    var spitDelay = .3f;
                    // Speed is forced to zero on each frame of the wind-up and then restored from
                    // firstMoveSpeed. The timer restarts afterwards, so the next check comes a
                    // full detectDelay later.
                    while (nowTime < spitDelay) {
                        move_speed = 0f;
                        nowTime += Time.deltaTime;
                        yield return null;
                    }
                    nowTime = 0f;
                    move_speed = firstMoveSpeed;
                    Attack();
                }
            }
            yield return null;
        }
    }

    void Attack() {
        var spit = ObjectPoolManager.Instance.GetIngameEnemyAttack(1).GetComponent<IngameEnemyAttack>();
        spit.transform.position = transform.position;
        spit.Init(MonsterSpawnManager.Instance.CurrentStageIndex);
    }

    public override void Init(int stage_index) {
        base.Init(stage_index);
        // StartCoroutine cannot run on an inactive object, so detection starts only if base.Init
        // left the enemy active.
        if (gameObject.activeInHierarchy)
            StartCoroutine(IeDectPlayerThenAttack());
    }
    #endregion
}
