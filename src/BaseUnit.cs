/*
 * Base for pooled units with health and contact damage. The Max_Hp setter refills health, and the
 * Current_Hp setter clamps to it and can only clear, not set, the dead flag. A collision passes
 * this unit's Power to the other unit's Damaged and shows a number between them when that unit
 * asks for it. Every unit sends itself back to its pool on the GameEnd event. Effect spawning
 * takes pooled effects, clamps the index and doubles the scale.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 모함, 우주선, 
/// </summary>
public class BaseUnit : PoolableObject
{
    /// <summary>
    /// Kept private so changes go through Max_Hp, which also refills current health.
    /// </summary>
    double max_hp;

    [HideInInspector]
    public bool isDeadAlready = false;

    protected double current_hp;
    protected double power;

    public bool isNeedToShowDmg = false;

    [SerializeField] protected Collider2D colliderItsef;
    [SerializeField] protected LayerMask layerMask;//플레이어와 충돌 레이어
    /// <summary>
    /// Hides the inherited transform property; OnValidate fills it with the object's own Transform.
    /// </summary>
    public Transform transform;

    #region 프로퍼티

    protected double Max_Hp //최대 체력을 설정하면 현재도 풀로 채워짐
    {
        get => max_hp;
        set
        {
            max_hp = value;
            Current_Hp = max_hp;
        }
    }

    public virtual double Current_Hp
    {
        get => current_hp;
        set
        {
            current_hp = System.Math.Min(value, Max_Hp);
            // &= can only clear the flag. Healing above 0 revives the unit, but dropping to 0 or
            // below leaves the flag as it was, and health has no lower bound here.
            isDeadAlready &= current_hp <= 0;
        }
    }

    public virtual double Power
    {
        get => power;
        set
        {
            power = value;
        }
    }

    #endregion

    Vector3 detectPos = Vector3.zero;

    protected float baseEffectScale = 2;
    [SerializeField] protected bool isAbleToTrig = true;

    #region 라이프사이클

    protected virtual void Start()
    {
        // On GameEnd every unit routes to its own DestroySelf, so overrides run too.
        EventManager.Instance.AddListener(GameEvent.GameEnd, new EventData(gameObject,
            (EventMessage) =>
            {
                GameEnd();
            }
        ));
    }

    /// <summary>
    /// 게임 종료 시 작동하도록 하는 함수
    /// 이벤트매니저에서 발동할 예정 
    /// </summary>
    public virtual void GameEnd()
    {
        DestroySelf();
    }

    protected virtual void DestroySelf()//유닛 종료 함수
    {
        // Units that are inactive or have no pool are left alone.
        if (gameObject.activeInHierarchy && Pool != null)
        {
            Push();
        }
    }

    #endregion

    public virtual void Damaged(double damage)//데미지 입는 함수
    {
        // Goes through Current_Hp, so overrides such as the boss death check run on every hit.
        Current_Hp -= damage;
    }

    public virtual void Heal(double healAmount) // 체력 증강
    {
        // Capped at Max_Hp by the setter.
        Current_Hp += healAmount;
    }

    protected virtual void OnValidate()
    {
        if (colliderItsef == null)
        {
            colliderItsef = GetComponent<Collider2D>();
        }
        if (transform == null)
        {
            transform = GetComponent<Transform>();
        }
    }

    public void SetTrigger(bool isAbleToTrig)
    {
        this.isAbleToTrig = isAbleToTrig;
    }

    public bool GetIsAbleTrigger()
    {
        return isAbleToTrig;
    }

    public virtual void ColliderTrigger(BaseUnit unit)
    {
        BaseUnit hitTarget = unit;

        if (hitTarget == null)//충돌체가 없을 시
        {
            return;
        }

        // Units with zero power deal nothing, and targets already dead take no more damage.
        if (Power > 0 && !hitTarget.isDeadAlready)
        {
            hitTarget.Damaged(Power);
            ShowDmgProcess(unit);
        }
    }

    protected virtual void ShowDmgProcess(BaseUnit unit)
    {
        if (unit.isNeedToShowDmg)
        {
            // The number is shown midway between the two units.
            var pos = (transform.position + unit.transform.position) / 2;
            unit.ShowDamageUI(Power, pos);
        }
    }

    public virtual void ShowDamageUI(double damage, Vector3 pos)
    {
        // Values at or above int.MaxValue are not shown.
        if(damage < int.MaxValue)
            DamageUiManager.Instance.ShowDamageUI(damage, pos);
    }

    public virtual void ShowEffect(int index, int promotionLv, Transform posTrs, float scale = 1)
    {
        if(!DamageUiManager.Instance.IsNeedToShowDamageEffect)
        {
            return;
        }

        var effects = ObjectPoolManager.Instance.effectGroup;
        // Out-of-range indices are clamped: 9 with five pools uses the last one (4), and negatives
        // use 0.
        int effectIndex = Mathf.Clamp(index, 0, effects.pools.Length - 1);

        if (posTrs == null)
        {
            // A null position falls back to this unit's own transform.
            posTrs = transform;
        }
        var newEffect = effects.pools[effectIndex].PopObject().GetComponent<EffectController>();
        newEffect.SetSpriteIndex(promotionLv);
        newEffect.SetPosition(posTrs.transform.position);
        // baseEffectScale doubles the size, so scale 1 gives 2.
        newEffect.SetScale(Vector3.one * scale * baseEffectScale);
        newEffect.LookAt(posTrs.up);
    }

    public virtual void ShowEffect(int index, int promotionLv, Vector3 pos, Vector3 dir, float scale = 1)
    {
        if (!DamageUiManager.Instance.IsNeedToShowDamageEffect)
        {
            return;
        }

        var effects = ObjectPoolManager.Instance.effectGroup;
        int effectIndex = Mathf.Clamp(index, 0, effects.pools.Length - 1);

        var newEffect = effects.pools[effectIndex].PopObject().GetComponent<EffectController>();
        newEffect.SetSpriteIndex(promotionLv);
        newEffect.SetPosition(pos);
        newEffect.SetScale(Vector3.one * scale * baseEffectScale);
        newEffect.LookAt(dir);
    }
}
