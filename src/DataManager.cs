/*
 * Loads per-stage balance data once at startup from a tab-separated text asset, one StageData per
 * line. The asset comes from the asset bundle when the bundle manager exists, or from Resources
 * otherwise. Lookups are by list position. ValidCheck runs each stage's range check, which raises
 * an error popup when any key stat is below its floor.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    static DataManager instance;
    List<StageData> stage_datas;

    #region 프로퍼티

    public static DataManager Instance => instance;

    #endregion

    #region 라이프사이클

    private void Awake()
    {
        // When an instance is already set, this duplicate destroys itself and returns without
        // loading data or taking its place.
        if (instance)
        {
            Destroy(this);
            return;
        }
        instance = this;

        stage_datas = new List<StageData>();

        TextAsset ta = null;

        if (AssetBundleManager.Instance)
        {
            ta = AssetBundleManager.Instance.GetResourceByName<TextAsset>("stagedata.txt", "text");
        }
        else
        {
            ta = Resources.Load<TextAsset>("text/stagedata");
        }

        // Blank lines, such as the one after a trailing newline, are skipped; every other line
        // becomes an entry.
        string[] lines = ta.text.Split('\n', System.StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < lines.Length; i++)
        {
            stage_datas.Add(new StageData(lines[i].Split('\t')));
        }
    }

    #endregion

    public StageData GetStageData(int index)
    {
        // The index is the list position, which matches StageData.index only if the file is
        // ordered from 0.
        return stage_datas[index];
    }

    public int GetStageCount()
    {
        return stage_datas.Count;
    }

    public void ValidCheck()
    {
        for(int i = 0; i < stage_datas.Count; i++)
        {
            stage_datas[i].ValidCheck();
        }
    }
}

[System.Serializable]
public class StageData
{
    public int index;

    public int base_hp;
    public int base_power;
    public int base_rewardCoin;
    public int base_rewardScore;
    public int boss_Index;

    public int boss_Hp;
    public int boss_Dmg;
    public int boss_RewardScore;
    public int boss_RewardCoin;

    public StageData(string[] words)
    {
        // Short-circuiting stops at the first bad field, leaving it and all later fields at 0. A
        // row whose fields all parse but has fewer than ten throws on the missing one.
        bool success = int.TryParse(words[0], out index);
        success = success && int.TryParse(words[1], out base_hp);
        success = success && int.TryParse(words[2], out base_power);
        success = success && int.TryParse(words[3], out base_rewardCoin);
        success = success && int.TryParse(words[4], out base_rewardScore);
        success = success && int.TryParse(words[5], out boss_Index);
        success = success && int.TryParse(words[6], out boss_Hp);
        success = success && int.TryParse(words[7], out boss_Dmg);
        success = success && int.TryParse(words[8], out boss_RewardScore);
        success = success && int.TryParse(words[9], out boss_RewardCoin);

        if (!success)
        {
            Debug.LogError("Parsing Error");
        }
    }

    public void ValidCheck()
    {
        // Base HP or power below 10, boss HP below 1000, or boss damage below 100 triggers the
        // popup.
        if(base_hp < 10 || base_power < 10 || boss_Hp < 1000 || boss_Dmg < 100)
        {
            //open Cheat alert
            AlsaVo.CommonError.Instance.Show("INVALID DATA", "Memory modulation has been detacted.");
        }
    }
}
