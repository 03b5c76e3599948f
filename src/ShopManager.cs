/*
 * Opens and closes the shop panel. IsShopActive shows or hides shopPanel and reports whether it is
 * shown; UpdateAlertInBtnUI refreshes the alert sign on the main screen's shop button.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    private static ShopManager instance;
    public static ShopManager Instance => instance;

    public GameObject shopPanel;

    private void Awake()
    {
        instance = this;
    }

    public bool IsShopActive
    {
        get => shopPanel.activeSelf;
        set => shopPanel.SetActive(value);
    }

    public void UpdateAlertInBtnUI()
    {
        OtherButtonManager.Instance.shopBtn.UpdateAlertUI();
    }
}
