/*
 * Shows one labelled value row. Iint sets the title, value and icon once, and UpdateValue
 * refreshes the value text from GetValueString, which subclasses override; the base version yields
 * "0".
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoList : MonoBehaviour
{
    [SerializeField] protected Text titleText;
    [SerializeField] protected Text valueText;
    [SerializeField] protected Image titleIcon;
    [SerializeField] bool IsNeedRest;

    protected void OnValidate()
    {
        if (IsNeedRest)
        {
            // Ticking IsNeedRest in the inspector rebinds the references from the child layout:
            // child 0's first two children are the texts and child 1 is the icon. The flag then
            // clears itself.
            titleText = transform.GetChild(0).GetChild(0).GetComponent<Text>();
            valueText = transform.GetChild(0).GetChild(1).GetComponent<Text>();
            titleIcon = transform.GetChild(1).GetComponent<Image>();
            IsNeedRest = false;
        }
    }

    public void Iint(string title, string value, Sprite titleIcon)
    {
        titleText.text = title;
        valueText.text = value;
        this.titleIcon.sprite = titleIcon;
    }

    public virtual void UpdateValue()
    {
        valueText.text = GetValueString();
    }

    protected virtual string GetValueString()
    {
        return 0.ToString();
    }
}
