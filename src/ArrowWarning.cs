/*
 * A pooled arrow that marks where a boss comes in: it sits at the given point pointing along the
 * given direction in the given colour, blinks for the duration and then goes back to its pool.
 */
using System.Collections;
using UnityEngine;

public class ArrowWarning : PoolableObject
{
    [SerializeField] SpriteRenderer sr;
    [SerializeField] float blinkTime = 0.25f;

    public void InitWarning(Vector3 pos, Vector3 dir, float duration, Color color)
    {
        transform.position = pos;
        transform.up = dir;
        sr.color = color;
        StopAllCoroutines();
        StartCoroutine(IeBlink(duration));
    }

    IEnumerator IeBlink(float duration)
    {
        float nowTime = 0;
        while (nowTime < duration)
        {
            // Shown for one blinkTime, hidden for the next.
            sr.enabled = (int)(nowTime / blinkTime) % 2 == 0;
            nowTime += Time.deltaTime;
            yield return null;
        }
        sr.enabled = true;
        Push();
    }
}
