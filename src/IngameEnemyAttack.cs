/*
 * Base for short-lived enemy attacks that take no damage, deal a tenth of their stored power and
 * vanish after lifeTime seconds. Init enables the collider and starts the lifetime coroutine,
 * which calls DoByLifeTime every frame for subclasses and ends with DestroySelf(false). Each hit
 * runs CollisionEffect and then turns the collider off for one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IngameEnemyAttack : IngameEnemy {
    #region Parameters
    [SerializeField] protected float lifeTime = 5f;
    public bool isLookAtTargetAutomatically = true;
    #endregion

    #region Properties
    public override double Current_Hp {
        get {
            return base.Current_Hp;
        }
        // Writes are ignored, so damage never lowers HP.
        set {
        }
    }

    public override double Power {
        get {
            // A stored power of 50 deals 5.
            return base.Power * 0.1f;
        }
        set {
            base.Power = value;
        }
    }
    #endregion

    #region Main
    Coroutine colloiderCor;
    public override void ColliderTrigger(BaseUnit unit) {
        if (!gameObject.activeInHierarchy)
            return;
        
        // colloiderCor stops cooldowns from stacking; the coroutine clears it when it finishes.
        if (colloiderCor == null)
            colloiderCor = StartCoroutine(IeColliderOffForMoment());
        CollisionEffect(unit);
        base.ColliderTrigger(unit);
    }

    protected virtual void CollisionEffect(BaseUnit unit) {
        // Only the player tank is slowed; other units pass through to the base handling alone.
        if (unit.Equals(IngameTank.Instance))
            TankManager.Instance.Slow(0.5f);
    }

    public override void Init(int stage_index) {
        colliderItsef.enabled = true;
        PushItInSec();
        base.Init(stage_index);
    }

    public override void MoveByTrs(Transform targetTrs) {
        if (isLookAtTargetAutomatically)
            base.MoveByTrs(targetTrs);
    }

    IEnumerator IeColliderOffForMoment() {
        colliderItsef.enabled = false;
        var nowTime = 0f;
        var maxTime = 1f;
        while (nowTime < maxTime) {
            nowTime += Time.deltaTime;
            yield return null;
        }
        colliderItsef.enabled = true;
        colloiderCor = null;
    }
    #endregion

    #region Behaviour
    protected virtual void PushItInSec() {
        StartCoroutine(IePushItInSec());
    }

    IEnumerator IePushItInSec() {
        // A negative lifeTime keeps the attack alive until something else destroys it. A lifeTime
        // of 0 skips the loop, and since StartCoroutine runs up to the first yield at once,
        // DestroySelf(false) then runs inside Init before base.Init.
        if (lifeTime < 0)
            yield break;
        var nowTime = 0f;
        var maxTime = lifeTime;
        while (nowTime < maxTime) {
            nowTime += Time.deltaTime;
            DoByLifeTime();
            yield return null;
        }
        DestroySelf(false);
    }

    protected virtual void DoByLifeTime() {
    }
    #endregion
}
