/*
 * The tank's tires: shows the current tank's tire sprite on every tire renderer below it and
 * switches its Animator between the "Idle" and "Move" states as the tank stops and drives.
 */
using UnityEngine;

public class TireAnimationController : MonoBehaviour
{
    [SerializeField] Animator anim;
    [SerializeField] SpriteRenderer[] tireSrs;

    const string idleAnim = "Idle";
    const string moveAnim = "Move";

    Animator Anim => anim != null ? anim : (anim = GetComponent<Animator>());

    public void SetCurrentTireByTankData(DataTankAsItem tankData)
    {
        if (tireSrs == null || tireSrs.Length == 0)
        {
            tireSrs = GetComponentsInChildren<SpriteRenderer>(true);
        }
        foreach (SpriteRenderer tireSr in tireSrs)
        {
            tireSr.sprite = tankData.tireSprite;
        }
    }

    public void PlayIdleAnim()
    {
        Anim.Play(idleAnim);
    }

    public void PlayMoveAnim()
    {
        Anim.Play(moveAnim);
    }
}
