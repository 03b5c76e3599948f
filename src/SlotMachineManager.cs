/*
 * Opens the roulette page from the main screen and reports whether it is shown.
 */
using UnityEngine;

public class SlotMachineManager : MonoBehaviour
{
    private static SlotMachineManager instance;
    public static SlotMachineManager Instance => instance;

    public GameObject roulettePage;

    private void Awake()
    {
        instance = this;
    }

    public bool IsRoulettePageOn => roulettePage.activeSelf;

    public void OnClickRouletteBtnFromMain()
    {
        roulettePage.SetActive(true);
    }
}
