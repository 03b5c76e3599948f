/*
 * Totals the damage each weapon dealt in the round. When the tank dies every equipped weapon hands
 * in its tally; copies of one weapon add up. The list, highest first, is written to a Text for the
 * game-over screen and is cleared at the next round's start.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class GunDamageCalculator : MonoBehaviour
{
    private static GunDamageCalculator instance;
    public static GunDamageCalculator Instance => instance;

    public Text gunDmgText;

    private readonly List<KeyValuePair<DataWeaponItem, double>> gunDmgList = new List<KeyValuePair<DataWeaponItem, double>>();

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        EventManager.Instance.AddListener(ConstValue.EventInGameStart, new EventData(gameObject, (poster) =>
        {
            gunDmgList.Clear();
            UpdateUI();
        }));
    }

    public void PushGunDmgList(DataWeaponItem item, double damage)
    {
        int index = gunDmgList.FindIndex(pair => pair.Key == item);
        if (index < 0)
            gunDmgList.Add(new KeyValuePair<DataWeaponItem, double>(item, damage));
        else
            gunDmgList[index] = new KeyValuePair<DataWeaponItem, double>(item, gunDmgList[index].Value + damage);

        gunDmgList.Sort((a, b) => b.Value.CompareTo(a.Value));
        UpdateUI();
    }

    void UpdateUI()
    {
        StringBuilder builder = new StringBuilder();
        foreach (var pair in gunDmgList)
            builder.AppendLine(pair.Key.itemName + " : " + StringNumber.ToStringInt(pair.Value));
        gunDmgText.text = builder.ToString();
    }
}
