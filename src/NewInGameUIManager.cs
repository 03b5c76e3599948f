/*
 * The in-game screen: the wave, the tank's health, the kill count toward the boss (shown on the
 * enemy bar, which a boss takes over for its health), the boss and start banners, the damage
 * flash, the warning edges and the last boss's status label. Each figure is written to its Text.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NewInGameUIManager : MonoBehaviour
{
    private static NewInGameUIManager instance;
    public static NewInGameUIManager Instance => instance;

    public Text waveText;
    public Text hpText;
    public Image hpFillImage;
    [SerializeField] EnemyView enemyView;
    public EnemyView EnemyView => enemyView;
    public Color bossColor = Color.red;
    public Color clearCountColor = Color.white;
    public GameObject bossTextObj;
    public GameObject startAnimObj;
    public GameObject damagedEffectObj;
    public WarningBackGroup warningBackGroup;
    public LastBossStatus lastBossStatus;

    [SerializeField] float startAnimTime = 2f;
    [SerializeField] float damagedEffectTime = 0.2f;
    private const int clearCountForBoss = 100;

    private int firstStage;
    private int currentWave;
    private double maxHp;
    private Coroutine startAnimCor;
    private Coroutine damagedCor;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Stage indices count from the round's first stage, so the first wave reads 1; 0 (the reset) also reads 1.
    /// </summary>
    public int CurrentWave
    {
        set
        {
            currentWave = value;
            int waveCount = PlayerDataSaveManager.Instance.stageData.GetStageCount() - firstStage;
            waveText.text = string.Format(ConstValue.waveFormat, Mathf.Max(currentWave - firstStage, 0) + 1, waveCount);
        }
    }

    /// <summary>
    /// The spawn manager sets it at the round's start, after its reset has shown the wave, so the wave is redrawn.
    /// </summary>
    public int firstStartStageIndex
    {
        set
        {
            firstStage = value;
            CurrentWave = currentWave;
        }
    }

    /// <summary>
    /// The tank passes its health unclamped, so the shown value is held between 0 and the maximum.
    /// </summary>
    public double CurrentHp
    {
        set
        {
            value = Math.Max(0, Math.Min(value, maxHp));
            hpText.text = StringNumber.ToStringInt(value);
            hpFillImage.fillAmount = maxHp > 0 ? (float)(value / maxHp) : 0;
        }
    }

    public int CurrentClearCount
    {
        set
        {
            enemyView.UpdateUI(value, clearCountForBoss, clearCountColor);
        }
    }

    public void InitUI(double maxHp)
    {
        this.maxHp = maxHp;
        CurrentHp = maxHp;
    }

    public void PlayBossTextAnim(bool isBoss)
    {
        bossTextObj.SetActive(isBoss);
    }

    public void SetActiveStartAnim(bool isActive)
    {
        if (startAnimCor != null)
            StopCoroutine(startAnimCor);
        startAnimObj.SetActive(isActive);
        if (isActive)
            startAnimCor = StartCoroutine(IeHideAfter(startAnimObj, startAnimTime));
    }

    public void TankDamagedEffect()
    {
        if (damagedCor != null)
            StopCoroutine(damagedCor);
        damagedEffectObj.SetActive(true);
        damagedCor = StartCoroutine(IeHideAfter(damagedEffectObj, damagedEffectTime));
    }

    IEnumerator IeHideAfter(GameObject obj, float delay)
    {
        yield return new WaitForSeconds(delay);
        obj.SetActive(false);
    }
}
