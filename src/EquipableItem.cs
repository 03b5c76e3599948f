/*
 * Drives a weapon equipped on a tank slot. It draws its sprites with sorting orders relative to
 * the slot, fires pooled bullets from shoot positions set in its data, sweeps or spins main guns,
 * and can be picked off its slot to be dragged. Game events start and stop the work: StartAttack
 * launches the attack and rotation coroutines and zeroes the damage tally, CallWhenDie stops them,
 * resets rotation and reports the tally, and FinishStage only stops them and resets rotation.
 * SetItemData must run first, because sprite setup, firing and rotation all read the weapon data
 * it stores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EquipableItem:Item
{
    /// <summary>
    /// Hides the inherited transform property with a field that Awake fills. Every use in this
    /// class goes through this field, so it is null until Awake has run.
    /// </summary>
    new Transform transform;

    [SerializeField] Transform shootPosTrs;
    /// <summary>
    /// Only the first GetCountOfSprites() renderers are used. The array must be at least as long as
    /// the data's sprite list, or the sprite loops index past its end.
    /// </summary>
    [SerializeField] SpriteRenderer[] spriteRenderes;

    [Space]
    [SerializeField] TankSlot linkedSlot;

    public bool IsHiddenWeapon = false;

    double totalDamageFromCurrentGame;
    public double TotalDamageFromCurrentGame { 
        get => totalDamageFromCurrentGame; 
        set
        {
            // Math.Min changes only an infinite sum: it caps positive infinity at double.MaxValue
            // so the tally stays finite.
            totalDamageFromCurrentGame = Math.Min(value, double.MaxValue);
        }
    }

    #region ItemRotate
    /// <summary>
    /// Degrees per second for main-gun rotation, multiplied by rotationDir when applied.
    /// </summary>
    float rotationSpeed = 60f;

    [Header("default = 1, none = 0, other dir = -1")]
    [SerializeField] float rotationDir =1f;
    /// <summary>
    /// Width of the sweep arc in degrees; 360 or more means continuous spinning. This value and
    /// rotationDir are overwritten from the linked slot each time rotation starts.
    /// </summary>
    [SerializeField] float rotaionAngle = 180f;
    #endregion


    /// <summary>
    /// Built once per IeStartAttack run from shootDelay and shootDelayBtwMultiBullet, then reused
    /// on every pass of the firing loop.
    /// </summary>
    WaitForSeconds waitForNextAttack;
    WaitForSeconds waitForNextBullet;

    /// <summary>
    /// Holds the bullets spawned once when shootDelay is zero or less; PushChildBullet returns them
    /// to the pool.
    /// </summary>
    List<BaseBullet> childBullets;
    #region Bullet
    const string bulletNameFormat = "bulletFrom_{0}";
    #endregion
    
    #region SimulationAttack
    /// <summary>
    /// Handle to the attack loop started by SetSimulationAttak, kept so a later call can stop it.
    /// </summary>
    Coroutine simulationAttackCor;
    #endregion
    public ItemType GetEquipableType()
    {
        return data.itemType;
    }


    /// <summary>
    /// Shows one renderer per data sprite and hides the rest. It then assigns the sprites and
    /// sorting orders and renames the object after the item.
    /// </summary>
    public void InitItem()
    {
        int loopCounter = spriteRenderes.Length;
        for (int i = 0; i < loopCounter; i++)
        {
            spriteRenderes[i].gameObject.SetActive(i < GetCountOfSprites());
        }

        InitSortingOrder(9);

        name = data.itemName;
    }

    /// <summary>
    /// Each sprite layer sits two orders above the previous one, main guns start three higher, and
    /// the linked slot's order is added on top. Example: rootOrder 9, a main gun, i = 1 and slot
    /// order 10 give 9 + 3 + 2 + 10 = 24; a non-main gun with no slot at i = 0 gets 9.
    /// </summary>
    public void InitSortingOrder(int rootOrder = 9)
    {
        int temp = 0;

        int loopCounter = GetCountOfSprites();
        for (int i = 0; i < loopCounter; i++)
        {
            spriteRenderes[i].sprite = GetItemSpriteByIndex(i);

            if(GetEquipableType().Equals(ItemType.MainGun))
            {
                temp = rootOrder + 3 + i * 2;
            }
            else
            {
                temp = rootOrder + i * 2;
            }

            if(linkedSlot != null)
            {
                temp += linkedSlot.sortingOrder;
            }

            spriteRenderes[i].sortingOrder = temp;
        }
    }

    void Awake()
    {
        transform = GetComponent<Transform>();
    }

    void Start()
    {
        // Clears running coroutines first, so a repeated start does not leave a second attack or
        // rotation loop running. It then puts each used sprite on sorting layer ID 0 and restarts
        // the damage tally.
        EventManager.Instance.AddListener(Define.EventName.StartAttack, new EventData(gameObject, (poster) =>
        {
            StopAllCoroutines();

            StartCoroutine(IeStartAttack());
            StartCoroutine(IeStartRotation());
            SetSrSortingLayerId(0);
            TotalDamageFromCurrentGame = 0;
        }));

        EventManager.Instance.AddListener(Define.EventName.CallWhenDie, new EventData(gameObject, (poster) =>
        {
            StopAllCoroutines();
            ResetRotation();
            // Hands the tally gathered since StartAttack to the damage calculator; the next
            // StartAttack zeroes it.
            GunDamageCalculator.Instance.PushGunDmgList(GetItemData(), TotalDamageFromCurrentGame);
        }));

        EventManager.Instance.AddListener(Define.EventName.FinishStage, new EventData(gameObject, (poster) =>
        {
            StopAllCoroutines();
            ResetRotation();
        }));
    }

    /// <summary>
    /// Changes only the alpha of each used renderer and keeps its RGB.
    /// </summary>
    public void SetSrAlpa(float alpa =0)
    {
        int i;
        for (i = 0; i < GetCountOfSprites(); i++)
        {
            Color tempC = spriteRenderes[i].color;
            tempC.a = alpa;
            spriteRenderes[i].color = tempC;
        }
    }
    public void SetSrSortingLayerId(int sortingID)
    {
        int i;
        for (i = 0; i < GetCountOfSprites(); i++)
        {
            spriteRenderes[i].sortingLayerID = sortingID;
        }
    }
    /// <summary>
    /// Parents the item under the slot and snaps it to the slot origin with no rotation. The slot
    /// must not be null, because its transform is read at once.
    /// </summary>
    public void SetLinkedSlot(TankSlot slot)
    {
        linkedSlot = slot;

        transform.SetParent(linkedSlot.transform);

        transform.localPosition = Vector2.zero;
        transform.localRotation = Quaternion.Euler(Vector2.zero);
    }

    void OnMouseDown()
    {
        UnequipItemProcess();
        
    }
    /// <summary>
    /// Does nothing while a game is running, while any of the listed panels is open, or when the
    /// item is not on a slot. PlanetManager's instance is checked for existence before its flag is
    /// read, unlike the other managers.
    /// </summary>
    public void UnequipItemProcess()
    {
        if (TankManager.Instance.IsPlayingGame)
        {
            return;
        }

        if (SettingManager.Instance.IsSettingPanelOn)
        {
            return;
        }

        if (SlotMachineManager.Instance.IsRoulettePageOn)
        {
            return;
        }
        
        if (ShopManager.Instance.IsShopActive)
        {
            return;
        }

        if (LotteryManager.Instance.IsLotteryPanelOn)
        {
            return;
        }
        if (RankGroupManager.Instance.IsRankPanelOn)
        {
            return;
        }

        if (PlanetManager.Instance && PlanetManager.Instance.IsPlanetPanelOn)
        {
            return;
        }

        if(linkedSlot == null)
        {
            return;
        }
        // Stops firing and rotation before the item leaves its slot.
        StopAllCoroutines();

        // StartDrag must run before UnequipItem, which clears linkedSlot; the drag needs the slot
        // reference that is still held here.
        StartDrag();
        UnequipItem();
    }

    void StartDrag()
    {
        // Pops a drag proxy from the pool and hands it the item data and the source slot.
        DraggingItem itemDrag = ObjectPoolManager.Instance.draggingItemPool.PopObject().GetComponent<DraggingItem>();


        itemDrag.StartDrag(data, linkedSlot);
    }

    void UnequipItem()
    {   
        // Tells the slot to unequip with true, then drops the link, so later unequip calls return
        // early.
        linkedSlot.UnEquipItem(true);

        linkedSlot = null;
    }

    /// <summary>
    /// Weapons with no bullet never fire. With shootDelay at zero or below, one bullet per shoot
    /// position is created once and kept in childBullets. Otherwise the loop waits shootDelay, then
    /// fires each shoot position in order and waits shootDelayBtwMultiBullet after each one,
    /// including the last. Example: shootDelay 1, three positions and 0.1 between bullets give a
    /// cycle of about 1.3 seconds.
    /// </summary>
    private IEnumerator IeStartAttack()
    {
        DataWeaponItem data = GetItemData();

        if (data.containBullet == null)
        {
            yield break;
        }

        if (!data.itemType.Equals(ItemType.Tank)&& data.containBullet.IsNeedSetParent)
        {
            if (childBullets == null)
            {
                childBullets = new List<BaseBullet>();
            }
            else
            {
                childBullets.Clear();
            }
        }
        
        if(GetItemData().shootDelay <= 0)
        {
            if (childBullets == null)
            {
                childBullets = new List<BaseBullet>();
            }
            else
            {
                childBullets.Clear();
            }

            for (int i = 0; i < GetItemData().shootPos.Length; i++)
            {
                childBullets.Add(CreateBullet(i));
            }

            yield break;
        }


        waitForNextAttack = new WaitForSeconds(data.shootDelay);
        waitForNextBullet = new WaitForSeconds(data.shootDelayBtwMultiBullet);

        // The loop ends once the object is inactive in the hierarchy.
        while (gameObject.activeInHierarchy)
        {
            yield return waitForNextAttack;

            for (int i = 0; i < data.shootPos.Length; i++)
            {
                CreateBullet(i);
                yield return waitForNextBullet;
            }
        }
    }

    #region SwordRotate
    void SetRotationDirection(float rotationDir = 1f, float rotaionAngle = 180f)
    {
        this.rotationDir = rotationDir;
        this.rotaionAngle = rotaionAngle;
    }

    /// <summary>
    /// Rotation settings are read from the slot on every start, so any flips made by an earlier
    /// sweep are discarded. Only main guns rotate, and a direction of 0 leaves them still.
    /// </summary>
    private IEnumerator IeStartRotation()
    {
        if (linkedSlot == null)
        {
            yield break;
        }
        
        SetRotationDirection(linkedSlot.linkedItemRotationDir,linkedSlot.linkedRotaionAngleAmount);
       
        if (!GetItemData().itemType.Equals(ItemType.MainGun))
        {
            yield break;
        }
        

        if (rotationDir == 0)
        {        
            yield break;
        }
        

        // The counter starts at half the arc, so the first sweep covers only the other half before
        // reversing, which centres the swing on the starting angle. Example: with an arc of 180
        // the gun turns about 90 degrees one way, flips, swings 180 degrees back to about -90, and
        // repeats.
        float rotateAmount = rotaionAngle * 0.5f;

        while (gameObject.activeInHierarchy)
        {
            yield return null;

            if (rotaionAngle >= 360f)
            {
                transform.Rotate(Vector3.forward * rotationSpeed * rotationDir * Time.deltaTime);
            }
            else
            {
                if (rotateAmount > rotaionAngle)
                {
                    // On the frame that reverses direction, no rotation is applied.
                    rotationDir = -rotationDir;

                    rotateAmount = 0;
                }
                else
                {
                    transform.Rotate(Vector3.forward * rotationSpeed * rotationDir * Time.deltaTime);
                    rotateAmount += rotationSpeed * Time.deltaTime;
                }
            }

        }
    }
    private void ResetRotation()
    {
        transform.localRotation = Quaternion.Euler(Vector3.zero);
    }
    #endregion

    #region Attack
    /// <summary>
    /// Pops a bullet from the pool chosen by the bullet data's bulletIndex. It moves the shared
    /// shoot-point transform to shootPos[index] and fires from there. Returns null when the weapon
    /// has no bullet.
    /// </summary>
    BaseBullet CreateBullet(int index)
    {
        DataWeaponItem weaponItem = GetItemData();

        if (weaponItem.containBullet == null)
        {
            return null;
        }

        DataBullet bulletData = weaponItem.containBullet.GetBulletData();

        var bullet = ObjectPoolManager.Instance.bulletGroup.pools[bulletData.bulletIndex].PopObject().GetComponent<BaseBullet>();
        bullet.linkedItem = this;

        shootPosTrs.localPosition = weaponItem.shootPos[index];
        // Per-position directions are used only when shootDir has exactly one entry per shoot
        // position; otherwise the bullet flies along the item's own up axis.
        if(weaponItem.shootDir.Length == weaponItem.shootPos.Length)
        {
            shootPosTrs.localRotation = Quaternion.Euler(weaponItem.shootDir[index]);
            bullet.ShootTo(shootPosTrs.up, shootPosTrs.position);
        }
        else
        {
            bullet.ShootTo(transform.up, shootPosTrs.position);
        }

        bullet.SetBulletScale(weaponItem.bulletScale);
        return bullet;
    }
    #endregion

    #region SimulationAttack
    /// <summary>
    /// Stops any earlier simulated attack first, so passing false only stops it.
    /// </summary>
    public void SetSimulationAttak(bool isSimulationAttack)
    {
        if(simulationAttackCor != null)
        {
            StopCoroutine(simulationAttackCor);
        }

        if (!isSimulationAttack)
        {
            return;
        }

        simulationAttackCor = StartCoroutine(IeStartAttack());
    }
    #endregion

    /// <summary>
    /// Re-runs sprite setup whenever new data arrives.
    /// </summary>
    public override void SetItemData(DataWeaponItem data)
    {
        base.SetItemData(data);
        InitItem();
    }


    /// <summary>
    /// Returns the persistent bullets that are still active to the pool with the Etc state;
    /// inactive ones are left alone.
    /// </summary>
    public void PushChildBullet()
    {   
        if(childBullets == null)
        {
            return;
        }

        if (childBullets.Count <0)
        {
            return;
        }

        for (int i = 0; i < childBullets.Count; i++)
        {
            if (childBullets[i].gameObject.activeInHierarchy)
            {
                childBullets[i].PushBullet(BaseBullet.EBulletState.Etc);
            }
        }
    }
}
