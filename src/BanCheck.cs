/*
 * Reacts to tampered values, such as a negative price reaching a spend: logs the reason code and,
 * when asked, shows the cheat popup, which stops the game.
 */
using UnityEngine;

public class BanCheck
{
    private static BanCheck instance;
    public static BanCheck Instance => instance ?? (instance = new BanCheck());

    public void Ban(int reasonCode, bool isShowPopup)
    {
        Debug.Log("BanCheck: invalid value detected, code " + reasonCode);
        if (isShowPopup)
            AlsaVo.CommonError.Instance.Show("INVALID DATA", "Memory modulation has been detacted. (" + reasonCode + ")");
    }
}
