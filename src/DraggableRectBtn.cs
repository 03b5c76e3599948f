/*
 * A button inside a scroll list that starts dragging its parent DraggableItemBtn when the pressed
 * pointer leaves it heading upward. Pointer down records the start position, clears the click flag
 * and posts EventClickOther. The first exit after that measures the exit direction. A completed
 * click, or a mostly sideways or downward exit, leaves the scroll list in control.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class DraggableRectBtn : ScrollRectBtn {

    DraggableItemBtn btn;

    private bool isUp;
    private bool isDownForDrag;
    private bool isClicked;

    private Vector2 firstPos;
    private Vector2 exitPos;

    protected override void Start()
    {
        base.Start();
        btn = GetComponentInParent<DraggableItemBtn>();
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        isClicked = true;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        isClicked = false;
        isDownForDrag = true;
        firstPos = eventData.position;
        isUp = false;

        EventManager.Instance.EventPost(ConstValue.EventClickOther, btn.linkedBtn);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (isUp)
            return;

        // Set before the direction test, so a rejected exit also uses up the press; only the next
        // pointer down allows another try.
        isUp = true;

        if (!isClicked && isDownForDrag)
        {
            exitPos = eventData.position;
            Vector2 dir = (exitPos - firstPos).normalized;
            // Because dir is normalized, (1, 0.2) gives 0.2 and stays put, while (0.5, 0.8) gives
            // 1.6 and drags. A straight-up exit divides by zero and gives infinity, which drags.
            if ((dir.y / Mathf.Abs(dir.x) < 0.3f))
                return;

            btn.OnPointDownForStartDragInSec(0);
            firstPos = exitPos = dir = Vector2.zero;
            isDownForDrag = false;
            isClicked = false;
        }
    }
}
