/*
 * One weapon in the lobby's weapon list: shows the item's icon and how many copies are free to
 * equip. Held down for holdSecForDrag, or pulled upward out of its DraggableRectBtn, it pops a
 * DraggingItem that carries a free copy of the item to a tank slot.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DraggableItemBtn : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// The list button itself; posted with EventClickOther when it is pressed.
    /// </summary>
    public Button linkedBtn;

    [SerializeField] Image iconImage;
    [SerializeField] Text countText;
    [SerializeField] float holdSecForDrag = 0.5f;

    DataWeaponItem data;
    public DataWeaponItem Data => data;

    Coroutine dragCor;
    bool isDragStarted;

    public void SetData(DataWeaponItem data)
    {
        this.data = data;
        // Named apart from the equipped item, which carries the bare item name.
        name = data.itemName + "Btn";
        UpdateContent();
    }

    /// <summary>
    /// Free copies are the owned ones not linked to a slot of the tank in use.
    /// </summary>
    public void UpdateContent()
    {
        iconImage.sprite = data.ItemSprites[0];
        countText.text = (data.currentObtainCount - data.UsingAmount).ToString();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OnPointDownForStartDragInSec(holdSecForDrag);
    }

    /// <summary>
    /// Starts the drag after sec seconds of real time if the pointer stays down and within 10 pixels
    /// of where it was; with 0 it starts at once. A new call replaces a pending one, and none starts
    /// while a drag begun here is still held.
    /// </summary>
    public void OnPointDownForStartDragInSec(float sec)
    {
        if (isDragStarted)
        {
            return;
        }
        if (dragCor != null)
        {
            StopCoroutine(dragCor);
        }
        dragCor = StartCoroutine(IeStartDragInSec(sec));
    }

    IEnumerator IeStartDragInSec(float sec)
    {
        Vector2 pressPos = Input.mousePosition;
        float heldTime = 0f;
        while (heldTime < sec)
        {
            yield return null;
            if (!Input.GetMouseButton(0) || ((Vector2)Input.mousePosition - pressPos).magnitude > 10f)
            {
                dragCor = null;
                yield break;
            }
            heldTime += Time.unscaledDeltaTime;
        }

        // Only a free copy can be dragged out.
        if (data.IsEquipalbeRightNow)
        {
            isDragStarted = true;
            DraggingItem itemDrag = ObjectPoolManager.Instance.draggingItemPool.PopObject().GetComponent<DraggingItem>();
            itemDrag.StartDrag(data, null);

            while (Input.GetMouseButton(0))
            {
                yield return null;
            }
            isDragStarted = false;
        }
        dragCor = null;
    }

    /// <summary>
    /// Disabling stops the coroutine, so its press is over.
    /// </summary>
    void OnDisable()
    {
        isDragStarted = false;
        dragCor = null;
    }
}
