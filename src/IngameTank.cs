/*
 * Holds the player's craft as a static instance whose health decides game over. StartIngame runs
 * on the round-start message, resets the death flags and takes the maximum health from
 * TankManager. Damaged and Heal then change Current_Hp, whose setter clamps the value, updates the
 * UI and posts the healing, game-over and craft-dead messages. Enemies that touch the craft are
 * removed without a coin reward, except bosses and dog enemies.
 */
using UnityEngine;
using BulletDataDefine;

public class IngameTank : BaseUnit
{
    private static IngameTank instance;
    public static IngameTank Instance => instance;
    private bool isAlreadySplit;
    private Collider2D lastCol;

    public override double Current_Hp
    {
        get
        {
            return base.Current_Hp;
        }
        set
        {
            // Health is held between zero and the maximum: with a maximum of 100, setting 130
            // stores 100 and setting -5 stores 0.
            base.Current_Hp = System.Math.Min(value, Max_Hp);
            base.Current_Hp = System.Math.Max(base.Current_Hp, 0);

            NewInGameUIManager.Instance.CurrentHp = Current_Hp;

            // The healing message goes out only while the craft is hurt, alive and in a round.
            if (Current_Hp < Max_Hp && TankManager.Instance.isOnGame && !isDeadAlready)
            {
                EventManager.Instance.EventPost(MessageCode.BULLET_HEALING, this);
            }

            if (Current_Hp <= 0)
            {
                // Setting this flag makes Damaged and Heal ignore later calls until StartIngame
                // clears it.
                isDeadAlready = true;
                EventManager.Instance.EventPost(MessageCode.BULLET_GAMEOVER, this);
                EventManager.Instance.EventPost(MessageCode.BULLET_TANK_DEAD, this);
            }
        }
    }

    public void SetFullHp()
    {
        Current_Hp = Max_Hp;
    }

    private void Awake()
    {
        if (instance)
        {
            Destroy(this);
            return;
        }

        instance = this;
        Power = 0;
    }

    public override void GameEnd()
    {
        TankManager.Instance.DeadTank();
    }

    protected override void Start()
    {
        EventManager.Instance.AddListener(MessageCode.BULLET_INGAME_START, new EventData(gameObject, delegate (Component arg0) { StartIngame(); }));
    }

    public void StartIngame()
    {
        isDeadAlready = false;
        isAlreadySplit = false;
        Max_Hp = TankManager.Instance.TankMaxHp;
        NewInGameUIManager.Instance.InitUI(Max_Hp);
    }

    public override void Damaged(double damage)
    {
        if (!isDeadAlready)
        {
            if (NewInGameUIManager.Instance)
            {
                NewInGameUIManager.Instance.TankDamagedEffect();
            }
            TankManager.Instance.PlayTankDamagedAnimation();

            AudioManager.Instance.PlaySfxByIndex((int)SfxIndex.SFX_RocketDamage);
            base.Damaged(damage);
        }
    }

    public override void Heal(double healAmount)
    {
        // Heals are dropped once the craft is dead and during simulation runs.
        if (isDeadAlready || TankManager.Instance.IsSimulation)
            return;

        base.Heal(healAmount);
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        var unit = collision.GetComponent<BaseUnit>();
        if (unit != null)
        {
            // Both sides are notified: the other unit reacts to the craft, and the craft removes
            // that unit.
            unit.ColliderTrigger(this);
            ColliderTrigger(unit);
        }
        lastCol = collision;
    }

    public override void ColliderTrigger(BaseUnit unit)
    {
        if (!(unit is IngameBoss) && !(unit is InGameDogEnemy))
            (unit as IngameEnemy).DestroySelf(false);
    }
}
