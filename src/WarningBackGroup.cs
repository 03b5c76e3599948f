/*
 * The red warning strips along the screen edges shown when a boss comes. warningBacks holds one
 * object per EViewDir, in the enum's order (the spawn manager's edge order); ShowWarningBack
 * shows one for the given seconds.
 */
using System.Collections;
using UnityEngine;

public class WarningBackGroup : MonoBehaviour
{
    public enum EViewDir
    {
        TOP,
        BOTTOM,
        RIGHT,
        LEFT,
    }

    public GameObject[] warningBacks;

    public void ShowWarningBack(EViewDir viewDir, float duration)
    {
        StartCoroutine(IeShowWarningBack(warningBacks[(int)viewDir], duration));
    }

    IEnumerator IeShowWarningBack(GameObject warningBack, float duration)
    {
        warningBack.SetActive(true);
        yield return new WaitForSeconds(duration);
        warningBack.SetActive(false);
    }
}
