/*
 * Drives the player's tank as a scene singleton and keeps most of its state in
 * PlayerDataSaveManager's player data: the current tank index, coins, gems and best planet.
 * Switching tanks shows the matching slot group, sprites and collider, then fits the saved weapons
 * back into their slots. Start subscribes to stage start, lobby and tank-destroy events, which
 * turn the round on and off. While the tank is alive, Update steers it from JoystickController
 * inside camera-derived limits. Several actions run as coroutines whose handles are kept, so a
 * repeat call stops the one still running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AlsaVo;
using System;

public class TankManager : MonoBehaviour
{
    /// <summary>
    /// The first instance to run Awake claims the static reference; any later instance destroys its
    /// own GameObject at once, so Instance keeps pointing at the first.
    /// </summary>
    private static TankManager instance;
    public static TankManager Instance => instance;
    private void Awake()
    {
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        else
        {
            instance = this;
        }
    }


    private const string playAnim = "Play";
    private const string idleAnim = "Idle";
    private const string deadAnim = "Dead";
    private const string damagedAnim = "TankDamaged";
    
    [Space]
    [SerializeField]
    private SpriteRenderer sr;
    [SerializeField]
    private SpriteRenderer shadowSr;
    [SerializeField]
    private GameObject[] tankChildObjs;

    /// <summary>
    /// TankData, the slot groups and the saved weapon lists are all looked up by this one saved
    /// index.
    /// </summary>
    public int currentUsedTankIndex => PlayerDataSaveManager.Instance.PlayerData.currentUsedTankIndex;
    public DataTankAsItem TankData
    {
        get { return PlayerDataSaveManager.Instance.tankAsItems[PlayerDataSaveManager.Instance.PlayerData.currentUsedTankIndex]; }
        // Assigning does not switch at once: until the coroutine runs on the next frame, the
        // getter still returns the previous tank.
        set
        {
            StartCoroutine(IeUpdateTankSlot(value));
        }
    }

    private IEnumerator IeUpdateTankSlot(DataTankAsItem value)
    {
        yield return null;


        // TankData still resolves to the old tank here, so this hides the old group before the
        // index changes.
        slotGroups[TankData.linkedSlotGroupIndex].SetActive(false);
        // The new index is taken from value.linkedSlotGroupIndex, so tank indices and slot group
        // indices share one numbering; from this line on, TankData returns the new tank.
        PlayerDataSaveManager.Instance.PlayerData.currentUsedTankIndex = value.linkedSlotGroupIndex;
        tankSlotParent = slotGroups[currentUsedTankIndex].gameObject;
        slotGroups[TankData.linkedSlotGroupIndex].SetActive(true);
        slotGroups[TankData.linkedSlotGroupIndex].InitSpriteIfNeed(TankData.promotionLevelCheckSimulation);
        tireAnimationController.SetCurrentTireByTankData(TankData);

        sr.sprite = TankData.ItemSprites[0];
        shadowSr.sprite = TankData.ItemSprites[0];
        tankBodyCol.offset = TankData.colOffset;
        ((BoxCollider2D)tankBodyCol).size = TankData.colSize;
        // Going through the property also hides the simulation tank and recomputes the bounds from
        // the main camera.
        IsSimulation = false;




        TankSlotGroup slotGroup = slotGroups[currentUsedTankIndex];

        ObtainSlotData[] slotDatas = TankData.slotDatas;
        // Slots that already hold an item are skipped, but a missing slot or a slot type mismatch
        // ends the whole refit, so later entries stay unfitted.
        for (int i = 0; i < slotDatas.Length; i++)
        {
            ObtainSlotData obtainSlotData = slotDatas[i];
            if (obtainSlotData.itemData == null)
                continue;

            TankSlot slot = slotGroup.GetTankSlotByIndex(obtainSlotData.slotIndex);
            if (slot == null)
            {
                yield break;
            }

            if (slot.item != null)
            {
                continue;
            }
            if(!slot.SlotType.Equals(obtainSlotData.slotType))
            {
                yield break;
            }

            if (obtainSlotData.itemData.IsEquipalbeRightNow)
            {
                slot.EquipItem(obtainSlotData.itemData, false);
            }
            else
            {
                // An item that cannot be equipped now has its saved weapon entry cleared to -1;
                // the entry is chosen by loop position i, not by slotIndex.
                PlayerDataSaveManager.Instance.PlayerData.slotDatas[currentUsedTankIndex].weaponIndex[i] = -1;
            }
        }

    }


    /// <summary>
    /// Only slots whose saved data has mountingWeaponIndex -1 are filled, each with an item of the
    /// slot's type that WeaponBtnManager picks from the items left over. As in the refit, a missing
    /// or mismatched slot stops the pass.
    /// </summary>
    public void AutoSetIntoEmptySlot()
    {
        TankSlotGroup slotGroup = slotGroups[currentUsedTankIndex];

        foreach (ObtainSlotData obtainSlotData in TankData.slotDatas)
        {
            if (obtainSlotData.mountingWeaponIndex != -1)
                continue;

            TankSlot slot = slotGroup.GetTankSlotByIndex(obtainSlotData.slotIndex);
            if (slot == null)
            {
                return;
            }

            if (slot.item != null)
            {
                continue;
            }
            if (!slot.SlotType.Equals(obtainSlotData.slotType))
            {
                return;
            }


            DataWeaponItem toEquipItem = GetBestWeaponItemFromLeftItemsByType(slot.SlotType);
            // A false result means nothing of that type is left, so the slot stays empty.
            if (toEquipItem)
            {
                slot.EquipItem(toEquipItem, false);
            }
        }
    }


    private DataWeaponItem GetBestWeaponItemFromLeftItemsByType(ItemType type)
    {
        
        return WeaponBtnManager.Instance.GetDataWeaponItemAmongRestOfItems(type);
    }


    /// <summary>
    /// A new call stops any pass still running, refills the slot it had emptied, and starts over
    /// with the new item.
    /// </summary>
    public void UpdateEquipedItem(DataWeaponItem updateItem, bool isSave = false)
    {
        
        if (updateItemCor != null)
        {
            StopCoroutine(updateItemCor);
            if (waitingSlot != null)
                waitingSlot.EquipItem(waitingItem);
            waitingSlot = null;
        }

        updateItemCor = StartCoroutine(IeUpdateEquipItem(updateItem, isSave));
    }

    private Coroutine updateItemCor;
    // The slot that the running pass has emptied and refills after its one-frame wait, and its item.
    private TankSlot waitingSlot;
    private DataWeaponItem waitingItem;
    /// <summary>
    /// Walks the slots up to the first null entry. Each slot whose item equals updateItem and has
    /// the same index and type is unequipped, waits one frame, then is equipped again with
    /// updateItem. The save happens only when isSave is set.
    /// </summary>
    private IEnumerator IeUpdateEquipItem(DataWeaponItem updateItem, bool isSave = false)
    {
        List<TankSlot> tankSlots = slotGroups[currentUsedTankIndex].tankSlots;
        for (int i = 0; i < tankSlots.Count; i++)
        {
            if (tankSlots[i] == null)
                break;

            if (tankSlots[i].item != null)
            {
                if (tankSlots[i].item.GetItemData().Equals( updateItem))
                {
                    DataWeaponItem itemData = tankSlots[i].item.GetItemData();
                    if (itemData.itemIndex == updateItem.itemIndex && itemData.itemType.Equals(updateItem.itemType))
                    {
                        tankSlots[i].UnEquipItem();
                        waitingSlot = tankSlots[i];
                        waitingItem = updateItem;

                        yield return null;
                        waitingSlot = null;
                        tankSlots[i].EquipItem(updateItem);
                    }
                }
            }
        }
        
        if(isSave)
        PlayerDataSaveManager.Instance.Save();
        updateItemCor = null;
    }

    /// <summary>
    /// Unequips every item in the current tank's slots, stopping at the first null entry in the
    /// list.
    /// </summary>
    public void TrashAllItemOnNowTank()
    {

        List<TankSlot> tankSlots = slotGroups[currentUsedTankIndex].tankSlots;

        for (int i = 0; i < tankSlots.Count; i++)
        {
            if (tankSlots[i] == null)
                break;

            if (tankSlots[i].item != null)
            {
                tankSlots[i].UnEquipItem();
            }
        }
    }

    
    public List<TankSlot> TankSlotList => slotGroups[currentUsedTankIndex].tankSlots;
    
    public double TankMaxHp => TankData.GetTankHp();

    public SimultaionTank simulationTank => SimultaionTank.Instance;
    public bool IsSimulation
    {
        get => isSimulation;

        // Besides storing the flag, this shows or hides the simulation tank and recomputes the
        // visible bounds from the matching camera.
        set
        {
            isSimulation = value;
            simulationTank.gameObject.SetActive(isSimulation);
            InitVisiableArea(isSimulation);
        }
    }
    private bool isSimulation;


    public bool IsTankAlive => isTankAlive;
    private bool isTankAlive;


    public bool IsPlayingGame { get => isPlayingGame;
        private set => isPlayingGame = value; }
    private bool isPlayingGame;

    public bool isOnGame;

    
    [SerializeField]
    private GameObject tankSlotParent;
    [SerializeField]
    private TankSlotGroup[] slotGroups;
    

    [SerializeField]
    private TireAnimationController tireAnimationController;
    public new Transform transform;
    public void PlayTankDamagedAnimation()
    {
        anim.Play(damagedAnim);
    }


    /// <summary>
    /// Reads and writes go straight to the saved player data. The setter stores negatives as 0, so
    /// setting -50 stores 0, and caps at double.MaxValue.
    /// </summary>
    public double Coin
    {
        get
        {
            return PlayerDataSaveManager.Instance.PlayerData.Coin;
        }

        set
        {
            if (value < 0)
            {
                value = 0;
            }

            else if (value >= double.MaxValue )
            {
                value = double.MaxValue;
            }
            PlayerDataSaveManager.Instance.PlayerData.Coin = value;
        }
    }

    /// <summary>
    /// Stored clamped to 0..100000, so 99,998 + 5 is stored as 100000.
    /// </summary>
    public int Dia
    {
        get
        {
            return PlayerDataSaveManager.Instance.PlayerData.Dia;
        }

        set
        {
            value = Mathf.Clamp(value, 0, 100000);
            PlayerDataSaveManager.Instance.PlayerData.Dia = value;
        }
    }

    public int AdsShowCount
    {
        get
        {
            return PlayerDataSaveManager.Instance.PlayerData.AdsShowCount;
        }
        set
        {
            PlayerDataSaveManager.Instance.PlayerData.AdsShowCount = value;
        }
    }


    private const string coingPrefab = "coinPrefab";
    private const string diaPrebs = "diaPref";
    

    private Coroutine addCoinCor;
    /// <summary>
    /// StartCoroutine runs the body up to its first yield right away. An interrupted call has
    /// therefore already added and saved its coins; only its delayed view refresh is dropped.
    /// </summary>
    public void AddCoin(double value)
    {
        if (addCoinCor != null)
        {
            StopCoroutine(addCoinCor);
        }

        addCoinCor = StartCoroutine(IeAddCoin(value));
    }
    WaitForSecondsRealtime waitForAddGoods = new WaitForSecondsRealtime(1f);
    private IEnumerator IeAddCoin(double value)
    {
        // The effect shows a tenth of the amount, truncated: 1,250 coins shows 125.
        GoodsEffectManager.Instance.StartEffect(GoodsEffectPos, 0, (int)(value * 0.1));
        Coin += value;
        PlayerDataSaveManager.Instance.Save();
        EventManager.Instance.EventPost(EventKey.GamePlayUIUpdate, this);
        // Waits one real second, unaffected by Time.timeScale, before refreshing the coin views.
        yield return waitForAddGoods;

        
        CoinViewManager.Instance.UpdateCoinViews(Coin);
        addCoinCor = null;
    }

    
    
    /// <summary>
    /// Worked out once, on first use, from viewport (0.5, 0.35) to screen pixels. Vector3.zero
    /// marks "not yet computed", so mainCamera must already be set by Start.
    /// </summary>
    private Vector3 GoodsEffectPos
    {
        get
        {
            if(goodsEffectPos.Equals(Vector3.zero))
            {
                Vector3 viewPos = new Vector3(0.5f, 0.35f, 0);

                goodsEffectPos = viewToScreenPos(viewPos);
            }
            return goodsEffectPos;
        }
        
    }

    private Vector3 goodsEffectPos = Vector3.zero;

    public int BestPlanetIndex
    {
        get
        {
            return PlayerDataSaveManager.Instance.PlayerData.BestPlanetIndex;
        }
        set
        {
            // Stored clamped to 0..200.
            PlayerDataSaveManager.Instance.PlayerData.BestPlanetIndex = Mathf.Clamp(value,0,200);
        }
    }


    /// <summary>
    /// Kept in PlayerPrefs rather than in the saved player data.
    /// </summary>
    public int CurrentPlanetIndex
    {
        get
        {
            return PlayerPrefs.GetInt("CurrentPlanetIndex", 0);
        }
        set
        {
            PlayerPrefs.SetInt("CurrentPlanetIndex", value);
        }
    }
    private Coroutine addDiaCor;
    public void AddDia(int value)
    {
        if (addDiaCor != null)
        {
            StopCoroutine(addDiaCor);
        }

        addDiaCor = StartCoroutine(IeAddDia(value));
    }
    /// <summary>
    /// Works like IeAddCoin, but the effect count is the full gem amount.
    /// </summary>
    private IEnumerator IeAddDia(int value)
    {
        GoodsEffectManager.Instance.StartEffect(GoodsEffectPos, 1, value);
        Dia += value;
        PlayerDataSaveManager.Instance.Save();
        EventManager.Instance.EventPost(EventKey.GamePlayUIUpdate, this);
        yield return waitForAddGoods;
        
        
        CoinViewManager.Instance.UpdateDiaViews(Dia);
        addDiaCor = null;
    }

    private Vector3 viewToScreenPos(Vector3 viewPos)
    {
        Vector3 vector3 = mainCamera.ViewportToScreenPoint(viewPos);
        return vector3;
    }

    /// <summary>
    /// A negative price calls BanCheck and returns false without spending. A price equal to the
    /// balance is allowed: spending 30 of 30 leaves 0. Otherwise the price is subtracted, the views
    /// and UI event are updated, and the game saves unless isNeedSave is false. A shortfall shows
    /// an alert and returns false.
    /// </summary>
    public bool SpendDia(int price, bool isNeedSave = true)
    {
        if(price <0)
        {
            BanCheck.Instance.Ban(20, true);
            return false;
        }


        if (price <= Dia)
        {
            Dia -= price;
            CoinViewManager.Instance.UpdateDiaViews(Dia);
            EventManager.Instance.EventPost(EventKey.GamePlayUIUpdate, this);
            if (isNeedSave)
            {
                PlayerDataSaveManager.Instance.Save();
            }
            
            return true;
        }
        else
        {
            string msg = string.Empty;
            msg = ConstValue.notEnoughDiaMsg;


            AlertManager.Instance.MsgAlert(msg);
            return false;
        }
    }

    /// <summary>
    /// Same flow as SpendDia, applied to coins and the coin views.
    /// </summary>
    public bool SpendCoin(double price,bool isNeedSave = true)
    {
        if(price <0)
        {
            BanCheck.Instance.Ban(21, true);
            return false;
        }


        if ( price <= Coin)
        {
            Coin -= price;
            CoinViewManager.Instance.UpdateCoinViews(Coin);
            EventManager.Instance.EventPost(EventKey.GamePlayUIUpdate, this);
            if (isNeedSave)
            {
                PlayerDataSaveManager.Instance.Save();
            }
            
            return true;
        }
        else
        {
            string msg = string.Empty;
            msg = ConstValue.notEnoughCoinMsg;


            AlertManager.Instance.MsgAlert(msg);
            return false;
        }
        
    }


    private void Start()
    {
		Application.targetFrameRate = 60;
        // Cached here, because the viewport conversions and the effect position depend on it.
        mainCamera = Camera.main;
        EventManager.Instance.AddListener(EventKey.StageStart,
            new EventData(gameObject, (poster) => {
                EventListenInGameStart();
            }));
        // Both lobby events end the round the same way.
        EventManager.Instance.AddListener(EventKey.LobbySetting,
            new EventData(gameObject, (poster) => {
                EventListenInGameEnd();
            }));
        EventManager.Instance.AddListener(EventKey.LobbyStart,
            new EventData(gameObject, (poster) => {
                EventListenInGameEnd();
            }));
        EventManager.Instance.AddListener(EventKey.TankDestroy,
new EventData(gameObject, (poster) => {
    anim.Play(deadAnim);
    tank.ShowEffect(10, 0, transform, 1f);
}));
    }

    /// <summary>
    /// Starts a round: alive and playing flags set, simulation off, extra speed reset, collider on.
    /// A kinematic Rigidbody2D is added to the tank each round, and EventListenInGameEnd destroys
    /// it.
    /// </summary>
    public void EventListenInGameStart()
    {
        AudioManager.Instance.PlayBgmByIndex(1);
        isOnGame = true;

        anim.Play(playAnim);

        isTankAlive = true;
        IsPlayingGame = true;
        IsSimulation = false;
        SetTankSpeed(1f);
        tank.GetComponent<Collider2D>().enabled = true;
        rigid = tank.gameObject.AddComponent<Rigidbody2D>();
        rigid.bodyType = RigidbodyType2D.Kinematic;
    }

    /// <summary>
    /// IsPlayingGame is left true here; it is cleared only by InitTank, which DeadTank calls.
    /// </summary>
    public void EventListenInGameEnd()
    {
        AudioManager.Instance.PlayBgmByIndex(0);
        Destroy(rigid);
        isTankAlive = false;


        isOnGame = false;
    }


    /// <summary>
    /// Restores normal time scale, hides the tank and puts it back at initPosTrs in the idle
    /// animation.
    /// </summary>
    public void DeadTank()
    {
        Time.timeScale = 1f;
        isTankAlive = false;
        SetTankActive(false);
        InitTank();
        anim.Play(idleAnim);
    }

    
    private void InitTank()
    {
        IsPlayingGame = false;
        // Position and scale go to this transform, but rotation goes to controllingObj.
        transform.position = initPosTrs.position;
        controllingObj.transform.rotation = initPosTrs.rotation;
        transform.localScale = initPosTrs.localScale;
        tank.GetComponent<Collider2D>().enabled = false;
        
    }


    /// <summary>
    /// Toggles the body sprite, the current slot group, the body collider and every child object in
    /// tankChildObjs together.
    /// </summary>
    public void SetTankActive(bool isActive)
    {
        sr.enabled = isActive;
        tankSlotParent.SetActive(isActive);
        tankBodyCol.enabled = isActive;

        for (int i = 0; i < tankChildObjs.Length; i++)
        {
            tankChildObjs[i].SetActive(isActive);
        }

    }


    /// <summary>
    /// Counts filled slots up to the first null entry in the list.
    /// </summary>
    public int GetEquipedTankSlotCount()
    {
        int count = 0;

        List<TankSlot> tankSlots = slotGroups[currentUsedTankIndex].tankSlots;

        for (int i = 0; i < tankSlots.Count; i++)
        {
            if (tankSlots[i] == null)
                break;

            if (tankSlots[i].item != null)
            {
                count++;
            }
        }
        return count;
    }

    public bool IsTankHasAnyWeapone()
    {
        return GetEquipedTankSlotCount() > 0;
    }

    public int GetHiddenSlotCount()
    {
        return slotGroups[currentUsedTankIndex].CountOfHiddenSlot;
    }

    /// <summary>
    /// Adds the slot group's hidden slot count to the filled visible slots.
    /// </summary>
    public int GetEquipedAllSlotCount()
    {
        return GetEquipedTankSlotCount() + GetHiddenSlotCount();
    }


    #region InVisiablePart
    [SerializeField]
    private Transform initPosTrs;
    [SerializeField]
    private IngameTank tank;
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private Collider2D tankBodyCol;
    [SerializeField]
    private GameObject controllingObj;
    [SerializeField]
    private Transform controllingTrs;
    [SerializeField]
    private Vector2 leftTopLimitForJoystick = Vector2.zero;
    [SerializeField]
    private Vector2 rightBotLimitForJoystick = Vector2.zero;
    [SerializeField]
    private Camera simulationCamera;
    private Rigidbody2D rigid;

    /// <summary>
    /// A margin in world units: the camera bounds are widened by 1.3 on every side before
    /// CheckVisiable tests against them.
    /// </summary>
    private float offset = 1.3f;
    public float moveSpeed = 1f;
    public float extraMoveSpeed = 1f;
    private float rotationSpeed = 40;
    [SerializeField]
    private Vector3 leftTopPos;
    [SerializeField]
    private Vector3 rightBotPos;
    
    private Vector3 leftTopOffsetPos;
    private Vector3 rightBotOffsetPos;
    public void SetTankSpeed(float speed = 1f)
    {
        extraMoveSpeed = speed;
    }

    /// <summary>
    /// Uses the viewport corners at depth 10 from the main or simulation camera, then pushes them
    /// outward by offset. For example, a top-left of (-3, 5) becomes (-4.3, 6.3).
    /// </summary>
    public void InitVisiableArea(bool isSimulation)
    {
        if(mainCamera == null)
        {
            mainCamera = Camera.main;
        }

        if (!isSimulation)
        {
             leftTopPos = mainCamera.ViewportToWorldPoint(new Vector3(0, 1, 10));
             rightBotPos = mainCamera.ViewportToWorldPoint(new Vector3(1, 0, 10));
        }
        else
        {
             leftTopPos = simulationCamera.ViewportToWorldPoint(new Vector3(0, 1, 10));
             rightBotPos = simulationCamera.ViewportToWorldPoint(new Vector3(1, 0, 10));
        }
        leftTopOffsetPos = leftTopPos + new Vector3(-offset, offset, 0);
        rightBotOffsetPos = rightBotPos + new Vector3(offset, -offset, 0);

        InitJoyStickArea();
    }

    /// <summary>
    /// The movement limits always come from the main camera, even in simulation, and cover 5%–95%
    /// of the width and 10%–90% of the height.
    /// </summary>
    public void InitJoyStickArea()
    {
        leftTopLimitForJoystick = mainCamera.ViewportToWorldPoint(new Vector2(0.05f, 0.9f));
        rightBotLimitForJoystick = mainCamera.ViewportToWorldPoint(new Vector2(0.95f, 0.1f));
    }

    /// <summary>
    /// Delayed variant. WaitForSeconds runs on scaled time, and a new call cancels any pending one.
    /// </summary>
    public void InitVisiableArea(bool isSimulation, float delay)
    {
        if(InitVisiableAreaCor != null)
        {
            StopCoroutine(InitVisiableAreaCor);
        }
        InitVisiableAreaCor = StartCoroutine(IeInitVisiableArea(isSimulation,delay));
    }

    Coroutine InitVisiableAreaCor;
    IEnumerator IeInitVisiableArea(bool isSiumultaion, float delay)
    {
        yield return new WaitForSeconds(delay);
        InitVisiableArea(isSiumultaion);

        InitVisiableAreaCor = null;
    }

    /// <summary>
    /// The comparisons are strict, so a point exactly on the widened edge counts as not visible.
    /// </summary>
    public bool CheckVisiable(Vector3 currentPos)
    {
        return currentPos.x >leftTopOffsetPos.x 
            && currentPos.x < rightBotOffsetPos.x 
            && currentPos.y < leftTopOffsetPos.y 
            && currentPos.y > rightBotOffsetPos.y;
    }

    Camera mainCamera;
    Vector2 lastJoystickLimit = Vector2.zero;
    /// <summary>
    /// Does nothing unless the tank is alive. tireAnimIndex 0 means idle and 1 means moving, and
    /// the tire animation is restarted only when that state changes.
    /// </summary>
    private void Update()
    {
        if(!IsTankAlive)
        {
            return;
        }

        if(JoystickController.vector.Equals(Vector2.zero))
        {
            if(tireAnimIndex != 0)
            {
                tireAnimIndex = 0;
                tireAnimationController.PlayIdleAnim();
            }
            return;
        }

        if (JoystickController.vector.Equals(Vector2.zero))
        {
            if (tireAnimIndex != 0)
            {
                tireAnimIndex = 0;
                tireAnimationController.PlayIdleAnim();
            }
            return;
        }
       
        if (tireAnimIndex != 1)
        {
            tireAnimIndex = 1;
            tireAnimationController.PlayMoveAnim();
        }

        joystickMoveSpeed = JoystickController.moveSpeed;
        joystickDir = JoystickController.vector.normalized;

        // Past a limit, an outward component is replaced with a small inward one, so the tank
        // turns back rather than stopping. For example, right of the limit, (0.8, 0.6) becomes
        // (-0.1, 0.6).
        if (rightBotLimitForJoystick.x < transform.position.x)
        {
            if(joystickDir.x>0)
            {
                joystickDir.x = -0.1f;
            }
            
        }
        if (leftTopLimitForJoystick.x > transform.position.x)
        {
            if (joystickDir.x < 0)
            {
                joystickDir.x = 0.1f;
            }
        }

        if (leftTopLimitForJoystick.y < transform.position.y)
        {
            if (joystickDir.y > 0)
            {
                joystickDir.y = -0.1f;
            }
        }
        if (rightBotLimitForJoystick.y > transform.position.y)
        {
            if (joystickDir.y < 0)
            {
                joystickDir.y = 0.1f;
            }
        }


        if (joystickDir.Equals(Vector2.zero))
        {
            joystickMoveSpeed = 0f;
           
        }
        
        lastPos = transform.position;
        // Moves along the current facing (controllingTrs.up) in world space, not along the
        // joystick direction, scaled by joystick strength, frame time, the base, slow and extra
        // speeds, and the tank's own tankSpeed.
        transform.Translate(controllingTrs.up * joystickMoveSpeed * Time.deltaTime * moveSpeed * slowRate * extraMoveSpeed * TankData.tankSpeed, Space.World);

        // Eases the facing toward the joystick direction: at 60 fps, 40 × 0.0167 covers about two
        // thirds of the remaining angle each frame.
        controllingTrs.up = Vector3.Lerp(controllingTrs.up, joystickDir, rotationSpeed * Time.deltaTime);
    }
    float joystickMoveSpeed;
    Vector2 joystickDir;
    Vector3 lastPos;


    Vector3 viewPos;

    int tireAnimIndex;
    
    void SwitchTank(DataTankAsItem tankData)
    {
        sr.sprite = tankData.ItemSprites[0];
        shadowSr.sprite = TankData.ItemSprites[0];
    }

    float slowRate = 1;
    Coroutine slowCor;
    /// <summary>
    /// A new call restarts the 0.8 s timer with the new rate and shows the slow text at the tank.
    /// </summary>
    public void Slow(float slowRate)
    {
        if (slowCor != null)
        {
            StopCoroutine(slowCor);
        }
        slowCor = StartCoroutine(IeSlowCuz(slowRate));
        DamageUiManager.Instance.ShowTextUI(ConstValue.slowMsg, transform.position);
    }
    WaitForSeconds waitForSlowFree = new WaitForSeconds(0.8f);
    /// <summary>
    /// slowRate holds the multiplier used in Update's movement until the wait ends and it returns
    /// to 1.
    /// </summary>
    IEnumerator IeSlowCuz(float slowRate)
    {
        this.slowRate = slowRate;
        yield return waitForSlowFree;
        this.slowRate = 1;
        slowCor = null;
    }

    Coroutine dmgCuzCor;
    /// <summary>
    /// A new call cancels the remaining ticks of the previous one.
    /// </summary>
    public void DamageCuz(int dmgCuzPower)
    {
        if (dmgCuzCor != null)
        {
            StopCoroutine(dmgCuzCor);
        }

        dmgCuzCor = StartCoroutine(IeDamageCuz(dmgCuzPower));
    }

    /// <summary>
    /// Deals five hits to IngameTank, one each time more than 0.5 s of scaled time has built up, so
    /// about 2.5 s in all.
    /// </summary>
    private IEnumerator IeDamageCuz(int dmgCuzPower)
    {
        float nowTime = 0f;
        float maxTime = 0.5f;
        int currentDmgCount = 0;
        int cuzDmgCount = 5;
        while(currentDmgCount<cuzDmgCount)
        {
            nowTime += Time.deltaTime;
            if(nowTime >maxTime)
            {
                nowTime = 0f;
                IngameTank.Instance.Damaged(dmgCuzPower);
                currentDmgCount++;
            }
            yield return null;
        }
    }
    #endregion
}
