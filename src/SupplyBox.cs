/*
 * Runs a destructible crate unit that, once Init places it at 1000 HP, adds 2000 to
 * CoinCalculator's in-game reward about once a second while its HP stays above zero. A BaseUnit
 * entering its trigger is notified of the crate, plays the hit animation and, unless it is a boss,
 * is destroyed through IngameEnemy.DestroySelf. The HP bar scales on x with the remaining
 * fraction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SupplyBox : BaseUnit
{
    [SerializeField]
    private SpriteRenderer boxSr;
    [SerializeField]
    private Transform hpTrs;
    [SerializeField]
    private Animator anim;
    public override double Current_Hp 
    { 
        get => base.Current_Hp;
        // The first drop to zero or below sets the Dead animator flag and stores 0. The bar
        // becomes (hp/max, 1, 1), so 250 of 1000 gives (0.25, 1, 1).
        set
        {
            if(value <=0 && !isDeadAlready)
            {
                anim.SetBool(deadKey, true);
                value = 0;
            }

            value = System.Math.Min(value, double.MaxValue);
            base.Current_Hp = value;
            hpTrs.localScale = Vector3.right * (float)(base.Current_Hp / Max_Hp) + hpBaseV;
        }
    }
    Vector3 hpBaseV = new Vector3(0, 1, 1);
    Vector3 controlHp = Vector3.right;
    public void Init(Vector3 pos)
    {
        anim.SetBool(deadKey, false);
        // The chained assignment sets Max_Hp first, so the bar is computed against the new
        // maximum.
        Current_Hp = Max_Hp = 1000;

        isDeadAlready = false;
        transform.position = pos;
        StartCoroutine(IeAddCoin());
    }

    private const string hitKey = "SupplyBoxHit";
    private const string deadKey = "Dead";
    private const string createCoinKey = "Coin";

    Collider2D lastCol;
    private const string uiOrder = "UI";
    private const string defaultOrder = "Default";
    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        var tempUnit = collision.GetComponent<BaseUnit>();
        if (tempUnit != null)
        {
            tempUnit.ColliderTrigger(this);
            anim.Play(hitKey);
            ColliderTrigger(tempUnit);
        }
        lastCol = collision;
    }

    public override void ColliderTrigger(BaseUnit unit)
    {
        if (!(unit is IngameBoss))
        {
            (unit as IngameEnemy).DestroySelf(false);
        }
    }


    /// <summary>
    /// Removes the crate from SupplierManager before destroying it.
    /// </summary>
    public void SetActiveFalse()
    {
        SupplierManager.Instance.Remove(this);
        Destroy(gameObject);
    }



    void SetUIOrder()
    {
        boxSr.sortingLayerName = uiOrder;
    }
    void SetDefaultOrder()
    {
        boxSr.sortingLayerName = defaultOrder;
    }


    /// <summary>
    /// The reward loop stops once HP reaches 0. Each payout needs more than one second of scaled
    /// time.
    /// </summary>
    IEnumerator IeAddCoin()
    {
        float nowTime = 0;
        float maxTime = 1;

        while (Current_Hp >0)
        {
            if (nowTime > maxTime)
            {
                CoinCalculator.Instance.RewardCoinFromGame += 2000;
                anim.SetTrigger(createCoinKey);
                nowTime = 0;
            }
            nowTime += Time.deltaTime;
            yield return null;
        }
    }
}
