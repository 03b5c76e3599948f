/*
 * Resets the static iPhone X flag to false when the scene starts.
 */
using UnityEngine;

public class DeviceManager : MonoBehaviour {

    public static bool deviceIsIphoneX = false;

    private void Start()
    {
        deviceIsIphoneX = false;
    }
}
