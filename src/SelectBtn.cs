/*
 * Makes buttons that share an event id act as a single-choice group. A click posts that event with
 * the button as poster. Each button listening on the id shows its selected background only if it
 * is the poster.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectBtn : MonoBehaviour
{
    [Header("Check whether id is using by others")]
    [SerializeField] int theseBtnClickEventId = 100;

    [SerializeField] string btnStr = string.Empty;

    [Header("Unselected : 0 / Selected : 1")]
    [SerializeField] GameObject[] backGroundObjs;



    [SerializeField] Text btnText;

    [SerializeField] bool isNeedResetName;

    /// <summary>
    /// Ticking isNeedResetName in the inspector copies btnStr to the label and renames the object
    /// to btnStr plus "Btn"; the box then clears itself.
    /// </summary>
    void OnValidate()
    {
        if (isNeedResetName)
        {
            if (btnText !=null)
            {
                btnText.text = btnStr;
            }

            name = $"{btnStr}Btn";

            isNeedResetName = false;
        }
    }

    void Start()
    {
        EventManager.Instance.AddListener((Define.EventName)theseBtnClickEventId, new EventData(gameObject, (poster) =>
        {
            SetSelect(poster.Equals(this));
        }));

        btnText.text = btnStr;
    }

    /// <summary>
    /// Needs at least two background objects.
    /// </summary>
    void SetSelect(bool isSelected)
    {
        backGroundObjs[0].SetActive(!isSelected);
        backGroundObjs[1].SetActive(isSelected);
    }

    public void PostOnClickEvent()
    {
        EventManager.Instance.EventPost((Define.EventName)theseBtnClickEventId,this);
    }
}
