/*
 * Opens and closes the settings panel and reports whether it is shown.
 */
using UnityEngine;

public class SettingManager : MonoBehaviour
{
    private static SettingManager instance;
    public static SettingManager Instance => instance;

    public GameObject settingPanel;

    private void Awake()
    {
        instance = this;
    }

    public bool IsSettingPanelOn => settingPanel.activeSelf;

    public void SetActiveSettingPanel(bool isActive)
    {
        settingPanel.SetActive(isActive);
    }
}
