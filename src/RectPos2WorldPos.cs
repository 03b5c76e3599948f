/*
 * Copies a RectTransform's world position and anchored position into public fields every frame, so
 * they can be read in the inspector or by other code.
 */
using UnityEngine;

public class RectPos2WorldPos : MonoBehaviour
{
    public Vector3 RectPos;
    public Vector3 AnchorPos;
    [SerializeField] private RectTransform rectTrs;

    private void OnValidate()
    {
        if (rectTrs == null)
            rectTrs = GetComponent<RectTransform>();
    }

    private void Update()
    {
        RectPos = rectTrs.position;
        AnchorPos = (Vector2)rectTrs.anchoredPosition;
    }
}
