/*
 * The enemy bar of the in-game screen: a fill image tinted with the given colour and a
 * "current / max" label. It shows the kills toward the boss, then the boss's health.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyView : MonoBehaviour
{
    public Image fillImage;
    public Text valueText;

    public void UpdateUI(double current, double max, Color color)
    {
        current = System.Math.Max(current, 0);
        fillImage.fillAmount = max > 0 ? (float)(current / max) : 0;
        fillImage.color = color;
        valueText.text = string.Format("{0} / {1}", StringNumber.ToStringInt(current), StringNumber.ToStringInt(max));
    }
}
