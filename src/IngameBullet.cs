/*
 * Turns a fired bullet's hits into damage on enemies. Each physics step it casts a short ray along
 * its right axis, or a box around itself, and passes the first enemy found to ColliderTrigger.
 * ColliderTrigger notifies the linked BaseBullet, applies the hit and then blocks further triggers
 * until LateUpdate has counted off the trigger delay. The linked bullet supplies the attack power,
 * the effect index and whether the shot passes through. Shots that do not pass through are sent to
 * the Dead state on their first hit.
 */
using UnityEngine;
using BulletDataDefine;

public class IngameBullet : BaseUnit
{
    [SerializeField] protected bool isBox;
    private IngameEnemy hitUnit;
    private Collider2D lasthitCol;
    private float maxDelay = 0.1f;

    /// <summary>
    /// When health reaches zero, the shot is retired through its linked bullet, unless that bullet
    /// is marked as passing through.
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
            if (Current_Hp <= 0 && !linkedBullet.GetBulletData().isThroughable)
            {
                linkedBullet.PushBullet(BaseBullet.EBulletState.Dead);
            }
        }
    }

    protected virtual void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// This runs on every enable, so a bullet taken from a pool starts again with one health point
    /// and the ability to trigger.
    /// </summary>
    private void Init()
    {
        Max_Hp = 1;
        Power = 10;
        isAbleToTrig = true;
    }

    /// <summary>
    /// Reads always come from the linked bullet's in-game attack power; a value assigned here is
    /// stored in the base but this getter does not return it.
    /// </summary>
    public override double Power
    {
        get
        {
            return linkedBullet.AttackPowerOnGame;
        }
        set
        {
            base.Power = value;
        }
    }

    public override void ColliderTrigger(BaseUnit unit)
    {
        if (isAbleToTrig == false)
            return;

        // The linked bullet is told about the contact before the null and active checks, so it
        // hears of contacts even with units that are then ignored.
        linkedBullet.TriggerCol();

        if (unit == null)
            return;

        if (!unit.isActiveAndEnabled)
            return;

        if (!unit.isDeadAlready)
            BulletGetHit(unit);
        base.ColliderTrigger(unit);

        // Further hits are blocked until LateUpdate has waited maxDelay seconds.
        isAbleToTrig = false;
    }

    public void SetMaxTriggerDelay(float delay = 0.1f)
    {
        maxDelay = delay;
    }

    /// <summary>
    /// With the default 0.1 s delay at 60 frames per second, a bullet can hit again about seven
    /// frames after its last hit. The timer resets whenever triggering is already allowed.
    /// </summary>
    protected virtual void LateUpdate()
    {
        if (isAbleToTrig == false)
        {
            if (currentDelay < maxDelay)
            {
                currentDelay += Time.deltaTime;
            }
            else
            {
                isAbleToTrig = true;
                currentDelay = 0;
            }
        }
        else
        {
            currentDelay = 0;
        }
    }

    protected override void ShowDmgProcess(BaseUnit unit)
    {
        if (!unit.isNeedToShowDmg)
            return;

        // Damage text appears midway between the bullet and the target, or on the target itself
        // when the linked bullet asks for a parent position.
        var showDmgPos = (transform.position + unit.transform.position) / 2;
        var showDmgParent = showDmgPos - showDmgPos;
        showDmgParent = showDmgPos;
        if (linkedBullet.IsNeedSetParent)
        {
            showDmgParent = unit.transform.position;
        }
        unit.ShowDamageUI(Power, showDmgParent);
    }

    [SerializeField] private float rayLength = 1;

    private float originScale = 0.04f;
    /// <summary>
    /// Example: with a local x scale of 2 and rayLength 1, the cast is 0.04 × 2 × 1 = 0.08 units
    /// long.
    /// </summary>
    private float RayLength => originScale * transform.localScale.x * rayLength;

    /// <summary>
    /// The ray starts 0.04 units behind the bullet along its facing, so an enemy overlapping the
    /// bullet's centre is still caught.
    /// </summary>
    private Vector3 RayhitPos => transform.position - transform.right * originScale;
    public bool isNeedRayCast = true;
    private Vector3 rayCastOffset = Vector3.zero;

    protected virtual void FixedUpdate()
    {
        if (!isNeedRayCast)
            return;

        if (!isBox)
        {
            var hit = Physics2D.Raycast(RayhitPos, transform.right, RayLength, layerMask);
            if (hit.collider != null)
            {
                // Repeated contact with the same collider reuses the cached enemy without another
                // GetComponent; the trigger delay decides whether the contact counts again.
                if (hit.collider.Equals(lasthitCol))
                {
                    ColliderTrigger(hitUnit);
                    return;
                }
                lasthitCol = hit.collider;
                hitUnit = hit.collider.GetComponent<IngameEnemy>();
                if (hitUnit != null)
                {
                    ColliderTrigger(hitUnit);
                    lasthitCol = hit.collider;
                    return;
                }
            }
        }
        else
        {
            // A zero direction makes this a box overlap centred on the bullet, with side length
            // RayLength. Unlike the ray, it uses no layer mask.
            var boxhit = Physics2D.BoxCast(transform.position, Vector2.one * RayLength, 0, Vector2.zero);
            if (boxhit.collider != null)
            {
                if (boxhit.collider.Equals(lasthitCol))
                {
                    ColliderTrigger(hitUnit);
                    return;
                }

                hitUnit = boxhit.collider.GetComponent<IngameEnemy>();
                if (hitUnit != null)
                {
                    ColliderTrigger(hitUnit);
                    lasthitCol = boxhit.collider;
                }
            }
        }
    }

    [SerializeField] private BaseBullet linkedBullet = null;
    private float currentDelay = 0;

    public virtual void BulletGetHit(BaseUnit targetUnit)
    {
        // An effect index of -1 means no hit effect. Otherwise the effect plays at the target
        // while that target is active, or at the bullet if it is not.
        if (linkedBullet.bulletEffectIndex != -1)
        {
            if (targetUnit != null && targetUnit.isActiveAndEnabled)
                ShowEffect(linkedBullet.bulletEffectIndex, linkedBullet.linkedItem.GetItemData().promotionLevelCheckSimulation, targetUnit.transform.position, transform.up);
            else
                ShowEffect(linkedBullet.bulletEffectIndex, linkedBullet.linkedItem.GetItemData().promotionLevelCheckSimulation, transform);
        }

        if (!linkedBullet.GetBulletData().isThroughable)
        {
            linkedBullet.PushBullet(BaseBullet.EBulletState.Dead);
        }
    }

    /// <summary>
    /// Restores the player's craft by this bullet's power.
    /// </summary>
    public void Heal()
    {
        IngameTank.Instance.Heal(Power);
    }
}
