/*
 * A pooled shot fired by an EquipableItem. ShootTo places it at the shoot point facing its
 * direction (its right axis, along which IngameBullet casts); each frame it flies on at speed,
 * unless IsNeedSetParent keeps it on the gun, and lifeTime seconds later it goes back to the
 * pool (0 or less: until pushed or the round ends). Hits come from its IngameBullet or triggers.
 */
using UnityEngine;

public class BaseBullet : PoolableObject
{
    public enum EBulletState
    {
        Dead,
        LifeTimeOver,
        Etc,
    }

    [SerializeField] protected DataBullet bulletData;
    [SerializeField] protected float speed = 10f;
    [SerializeField] protected float lifeTime = 2f;
    [SerializeField] bool isNeedSetParent;
    public int bulletEffectIndex = 0;

    [HideInInspector] public EquipableItem linkedItem;

    protected Vector3 moveDir;
    float currentLifeTime;
    Vector3 originScale;
    bool isOriginScaleSaved;

    public bool IsNeedSetParent => isNeedSetParent;

    public double AttackPowerOnGame => linkedItem.GetItemData().GetCurrentPower();

    public DataBullet GetBulletData()
    {
        return bulletData;
    }

    protected virtual void Start()
    {
        // Bullets still out (or kept on their gun) return to the pool when the round ends.
        EventData endListener = new EventData(gameObject, (poster) => PushBullet(EBulletState.Etc));
        EventManager.Instance.AddListener(GameEvent.GameEnd, endListener);
        EventManager.Instance.AddListener(GameEvent.GameReset, endListener);
    }

    public void ShootTo(Vector3 dir, Vector3 pos)
    {
        InitBullet(pos, dir);
    }

    protected virtual void InitBullet(Vector3 startPos, Vector3 dir)
    {
        currentLifeTime = 0;
        moveDir = dir.normalized;
        transform.SetParent(isNeedSetParent ? linkedItem.transform : null);
        transform.position = startPos;
        transform.right = moveDir;
    }

    public void SetBulletScale(float scale)
    {
        if (!isOriginScaleSaved)
        {
            originScale = transform.localScale;
            isOriginScaleSaved = true;
        }
        transform.localScale = originScale * scale;
    }

    protected virtual void Update()
    {
        if (!isNeedSetParent)
        {
            transform.position += moveDir * speed * Time.deltaTime;
        }

        if (lifeTime > 0)
        {
            currentLifeTime += Time.deltaTime;
            if (currentLifeTime >= lifeTime)
            {
                PushBullet(EBulletState.LifeTimeOver);
            }
        }
    }

    /// <summary>
    /// Called by the linked IngameBullet on each contact it counts: the shot's power goes to the
    /// gun's damage tally for this round.
    /// </summary>
    public void TriggerCol()
    {
        linkedItem.TotalDamageFromCurrentGame += AttackPowerOnGame;
    }

    public virtual void PushBullet(EBulletState state)
    {
        if (gameObject.activeSelf)
        {
            Push();
        }
    }
}
