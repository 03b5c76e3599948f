/*
 * Opens and closes the shop panel. IsShopActive shows or hides shopPanel and reports whether it is
 * shown; opening it refreshes the item rows of shopList. UpdateAlertInBtnUI refreshes the alert sign
 * on the main screen's shop button.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    private static ShopManager instance;
    public static ShopManager Instance => instance;

    public GameObject shopPanel;
    [SerializeField] InfoListGroup shopList;

    private void Awake()
    {
        instance = this;
    }

    public bool IsShopActive
    {
        get => shopPanel.activeSelf;
        set
        {
            shopPanel.SetActive(value);
            if (value)
                shopList.UpdateUI();
        }
    }

    public void UpdateAlertInBtnUI()
    {
        OtherButtonManager.Instance.shopBtn.UpdateAlertUI();
    }
}
