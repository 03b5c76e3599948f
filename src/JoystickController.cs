/*
 * The on-screen joystick. Pressing puts the base under the finger unless the joystick is fixed
 * (JoyStickControl.IsFix); dragging moves the knob up to radius from the base and sets the shared
 * direction and strength (0 to 1) the tank steers by; letting go clears both and returns the knob
 * and base.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class JoystickController : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public static Vector2 vector = Vector2.zero;
    public static float moveSpeed = 0f;

    public RectTransform baseTrs;
    public RectTransform knobTrs;
    [SerializeField] float radius = 100f;

    private Vector3 baseStartPos;

    private void Awake()
    {
        baseStartPos = baseTrs.position;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!JoyStickControl.IsFix)
            baseTrs.position = eventData.position;
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 offset = Vector2.ClampMagnitude(eventData.position - (Vector2)baseTrs.position, radius);
        knobTrs.position = baseTrs.position + (Vector3)offset;
        vector = offset / radius;
        moveSpeed = offset.magnitude / radius;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        vector = Vector2.zero;
        moveSpeed = 0f;
        baseTrs.position = baseStartPos;
        knobTrs.position = baseStartPos;
    }
}
