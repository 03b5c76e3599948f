/*
 * Shows a status label: Set restarts the animator, writes the text and colour, and enables
 * animation; Finish disables the animator again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LastBossStatus : MonoBehaviour
{
    [SerializeField] Animator anim;
    [SerializeField] Text text;

    public void Set(Color statusColor, string statusText)
    {
        anim.Play(0);
        text.text = statusText;
        text.color = statusColor;

        anim.enabled = true;
    }

    void Finish()
    {
        anim.enabled = false;
    }
}
