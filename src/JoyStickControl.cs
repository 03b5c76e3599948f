/*
 * Toggles a stored joystick-fix flag and shows one of two objects to match it. The flag is kept in
 * PlayerPrefs as 1 or 0, defaults to not fixed, and is static so it can be read without an
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoyStickControl : MonoBehaviour
{
    [SerializeField] GameObject soundOnObj;
    [SerializeField] GameObject soundOffObj;

    const string joystickFixKey = "joystickFixKey";

    void OnEnable()
    {
        UpdateUI();
    }

    public static bool IsFix
    {
        get
        {
            return PlayerPrefs.GetInt(joystickFixKey, 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(joystickFixKey, value ? 1 : 0);
        }
    }

    public void UpdateUI()
    {
        // soundOnObj is shown while the joystick is not fixed and soundOffObj while it is.
        soundOnObj.SetActive(!IsFix);
        soundOffObj.SetActive(IsFix);
    }

    public void OnClickBtn()
    {
        IsFix = !IsFix;

        UpdateUI();

    }
}
