/*
 * Turns a ScrollRect's vertical scrolling off on the StopSwippingInEquipView event and back on
 * with StartSwippingInEquipView.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollHasDragItem : MonoBehaviour
{
    [SerializeField] ScrollRect scrollRect;

    /// <summary>
    /// In the editor, fills an empty reference from the ScrollRect on the same object.
    /// </summary>
    void OnValidate()
    {
        if (scrollRect == null)
        {
            scrollRect = GetComponent<ScrollRect>();
        }
    }

    void Start()
    {
        EventManager.Instance.AddListener(Define.EventName.StopSwippingInEquipView, new EventData(gameObject, (poster) =>
        {
            scrollRect.vertical = false;
        }));
        EventManager.Instance.AddListener(Define.EventName.StartSwippingInEquipView, new EventData(gameObject, (poster) =>
        {
            scrollRect.vertical = true;
        }));
    }
}
