/*
 * A main-screen button with an alert sign. UpdateAlertUI, run when the player's goods change,
 * shows the sign while any weapon of alertItemTypes can be bought or upgraded with the coins and
 * gems at hand. A button with no types never shows it; one with no sign has nothing to show.
 */
using UnityEngine;

public class BtnInMain : MonoBehaviour
{
    [SerializeField] GameObject alertSignObj;
    [SerializeField] ItemType[] alertItemTypes = new ItemType[0];

    public void UpdateAlertUI()
    {
        if (alertSignObj == null)
        {
            return;
        }
        alertSignObj.SetActive(HasAlert());
    }

    bool HasAlert()
    {
        DataWeaponItem[] allWeaponDatas = PlayerDataSaveManager.Instance.allWeaponDatas;
        for (int i = 0; i < allWeaponDatas.Length; i++)
        {
            DataWeaponItem data = allWeaponDatas[i];
            if (System.Array.IndexOf(alertItemTypes, data.itemType) < 0)
            {
                continue;
            }
            if ((!data.IsSoldOut && data.CanBuy()) || (data.isHave && !data.IsMaxLevel && data.CanUpgrade()))
            {
                return true;
            }
        }
        return false;
    }
}
