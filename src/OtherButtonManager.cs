/*
 * Runs the main screen's buttons. Each click handler posts the shared button-sound event and then
 * acts, mostly by handing off to another manager; roulette and lottery also need network
 * reachability and a Play Games sign-in. Start collects the eleven main buttons into one list and
 * subscribes to alert-sign changes, which refresh every button's alert after a short debounce. The
 * battle button may first offer an ad-watched enemy-spawn boost, driven by a saved flag and a
 * per-session skip counter, before StartGame runs the fade, camera zoom, start event and save.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Collections.Generic;
using UnityEngine.Events;

public class OtherButtonManager : MonoBehaviour
{
    /// <summary>
    /// Singleton reference; Awake keeps the first instance and immediately destroys any later
    /// copy's GameObject.
    /// </summary>
    private static OtherButtonManager instance;
    public static OtherButtonManager Instance { get { return instance; } }
   
    // ---------------------------------------------------
    /// <summary>
    /// Value Field and Property
    /// </summary>
    // ---------------------------------------------------
    public BtnInMain shopBtn;
    public BtnInMain battleBtn;
    public BtnInMain rulletBtn;
    public BtnInMain lotteryBtn;
    public BtnInMain trashBtn;
    public BtnInMain settingBtn;
    public BtnInMain leaderBoardBtn;
    public BtnInMain achievementsBtn;
    public BtnInMain helpBtn;
    public BtnInMain planetBtn;
    public BtnInMain rankBtn;
    [SerializeField]
    public AutoActiveWithSocialLogin autoActiveWithSocialLogin;

    [SerializeField]
    public GameObject planetGrouopObj;

    // ===================================================
    #region  Initialize Methods.
    // ===================================================
    private void Awake()
    {

        if (instance)
            DestroyImmediate(gameObject);
        else
            instance = this;
    }
    /// <summary>
    /// Filled once in Start in a fixed order; the alert refresh walks it, so a button left out here
    /// never updates its alert.
    /// </summary>
    List<BtnInMain> mainBtns = new List<BtnInMain>();
    private IEnumerator Start()
    {
        mainBtns.Add(shopBtn);
        mainBtns.Add(battleBtn);
        mainBtns.Add(rulletBtn);
        mainBtns.Add(lotteryBtn);
        mainBtns.Add(trashBtn);
        mainBtns.Add(settingBtn);
        mainBtns.Add(leaderBoardBtn);
        mainBtns.Add(achievementsBtn);
        mainBtns.Add(helpBtn);
        mainBtns.Add(planetBtn);
        mainBtns.Add(rankBtn);
        // The poster argument is ignored; any Change_AlertSign post just restarts the debounced
        // refresh.
        EventManager.Instance.AddListener(EventType.Change_AlertSign, new EventData(gameObject, (EventPoster) => {
            EventListenCoinChange();
            }));

        yield return new WaitUntil(() => { return PlayerDataSaveManager.Instance.IsLoadAll; });
        
    }

    void EventListenCoinChange()
    {
        // Debounce: each new event cancels the pending wait, so a burst of posts within 0.1 s
        // yields a single refresh of all buttons.
        if (updateCor != null)
            StopCoroutine(updateCor);

        updateCor = StartCoroutine(IeEventListenAfterDelay());
    }

    Coroutine updateCor;
    /// <summary>
    /// Cached so each restart allocates nothing; it counts real time, so a paused Time.timeScale
    /// does not stall the refresh.
    /// </summary>
    WaitForSecondsRealtime waitForChangeAlert = new WaitForSecondsRealtime(0.1f);
    IEnumerator IeEventListenAfterDelay()
    {
        yield return waitForChangeAlert;
        for(int i = 0; i < mainBtns.Count; i++)
        {
            mainBtns[i].UpdateAlertUI();
        }
        // Cleared after finishing so the next event does not try to stop a coroutine that has
        // already ended.
        updateCor = null;
    }

    #endregion
    // ===================================================
    #region Button Click Methods.
    // ===================================================
    private void PostOnClick() { EventManager.Instance.EventPost(EventType.Play_BasicBtnSfx); }
    public void OnClickCafeBtn()
    {

        PostOnClick();
        Application.OpenURL("https://cafe.naver.com/normelix");
    }

    public void OnClickPlanetBtn()
    {
        PostOnClick();
        PlanetManager.Instance.SetActiveCanvas(true);
    }

    public void OnClickHelpBtn()
    {
        PostOnClick();

        TutorialManager.Instance.StartTutorialFromFirst();
        

    }

    public void OnClickSetting()
    {

        PostOnClick();
        SettingManager.Instance.SetActiveSettingPanel(true);
    }

    public void OnClickLeaderBoardBtn()
    {
        PostOnClick();
        AlsaVo.User.ShowLeaderboard();
    }

    public void OnClickAchievementBtn()
    {
        PostOnClick();
        AlsaVo.User.ShowAchievements();
    }

    public void OnClickTrashBtn()
    {
        PostOnClick();
        TankManager.Instance.TrashAllItemOnNowTank();
    }

    public void OnClickAutoSetBtn()
    {

        PostOnClick();
        TankManager.Instance.AutoSetIntoEmptySlot();
    }

    public void OnClickShopBtn()
    {
        PostOnClick();
        ShopManager.Instance.UpdateAlertInBtnUI();
        ShopManager.Instance.IsShopActive = true;
    }


    public void OnClickRulletBtn()
    {
        PostOnClick();
        if(IsConnectedInternet)
            SlotMachineManager.Instance.OnClickRouletteBtnFromMain();
        else
            AlertManager.Instance.MsgAlert(ConstValue.NeedInternetWithSocialConnection);
    }

    public void OnClickLotteryBtn()
    {
        PostOnClick();
        if (IsConnectedInternet)
            LotteryManager.Instance.OnClickLotteryBtnFromMain();
        else
            AlertManager.Instance.MsgAlert(ConstValue.NeedInternetWithSocialConnection);
    }

    bool IsLogin => PlayGamesPlatform.Instance.IsAuthenticated();
    /// <summary>
    /// True only when a network is reachable and Play Games reports the user as authenticated;
    /// either one alone is not enough.
    /// </summary>
    public bool IsConnectedInternet => Application.internetReachability != NetworkReachability.NotReachable && IsLogin;


    public void OnClickBattleBtn()
    {
        PostOnClick();

        // Ignores the press while a game is already running, so StartGame cannot run twice.
        if (TankManager.Instance.isOnGame ) return;

        if(!TankManager.Instance.IsTankHasAnyWeapone())
        {
            AlertManager.Instance.MsgAlert(ConstValue.alertAtLeastOneWeaponMsg);
            return;
        }

        // The boost prompt is only considered once the best stage index is above 2.
        int needAlertMinium = 2;
        if (ScoreCalculator.Instance.BestStageIndex > needAlertMinium) {
            // After a decline the flag is false and the count is 0; the next two presses start
            // directly and raise the count to 1 and then 2, and the third press (2 > 1) prompts
            // again. After an accepted boost the flag stays true, so every later eligible press
            // prompts.
            if (IsBoostedLastTime || ignoreAlertCount > nextShowAlert)
            {
                AlertManager.Instance.CallbackAlert(
                    ConstValue.speedBoostWithAdsMsg
                    , ConstValue.watchAdsMsg, () => {
                        AlsavoMopubManager.Instance.RvShow(() => {
                            SetEnemySpawnBoost(2);
                            StartGame();
                            IsBoostedLastTime = true;
                            ignoreAlertCount = 0;
                        });
                    }
                    , ConstValue.ingnoreAdsMsg, () => {
                        IsBoostedLastTime = false;
                        ignoreAlertCount = 0;
                        StartGame();
                    });
                return;
            }
        }
        // The count rises only on this direct-start path; both prompt answers reset it to 0
        // instead.
        StartGame();
        ignoreAlertCount++;

    }
    private const string isBoosKey = "startBoostKey";
    private const int nextShowAlert = 1;
 
    /// <summary>
    /// Not saved, so it starts from 0 whenever this component is created again.
    /// </summary>
    private int ignoreAlertCount = 0;

    /// <summary>
    /// Stored as 1 or 0 in PlayerPrefs; an absent key reads as 1, so the first eligible battle ever
    /// always shows the prompt.
    /// </summary>
    bool IsBoostedLastTime { get { return PlayerPrefs.GetInt(isBoosKey, 1) == 1; } set { PlayerPrefs.SetInt(isBoosKey, value ? 1 : 0); } }

    void SetEnemySpawnBoost(int multiTime = 1)
    {
        MonsterSpawnManager.Instance.SetEnemyMakeDelay(multiTime);
    }

    void StartGame()
    {
        
        AudioManager.Instance.PlaySfxByIndex(12);
        System.GC.Collect();
        // The camera zoom-out, the hiding of the tank area, the tutorial step, the On_Start post
        // and the save all wait for the fade callback and then the zoom callback.
        FadeInOutManager.Instance.FadeFromTo(2, 3, () =>
        {
            CameraController.Instance.ZoomOut(() =>
            {
                TankManager.Instance.InitVisiableArea(false);

                TutorialManager.Instance.StopAndMoveNextIndex();
                
                EventManager.Instance.EventPost(EventType.On_Start, this);

                PlayerDataSaveManager.Instance.Save(); 



            });
        }, 0);
       

        // These two run right after the fade is requested, so they happen before the zoom-out and
        // the On_Start post.
        DataManager.Instance.ValidCheck();


        NewInGameUIManager.Instance.SetActiveStartAnim(true);
    }

    #endregion


    public void OnClickSocialLoginBtn()
    {
        PostOnClick();
        // The sync result is ignored; the login-dependent objects refresh their state whether the
        // sync succeeded or failed.
        AlsaVo.User.SyncGooglePlayGame((bool arg0) =>
        {
            autoActiveWithSocialLogin.UpdateLoginState();
        });
    }
}
