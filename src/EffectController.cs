/*
 * A pooled effect (hit spark, death puff, blast). Each time it is taken from its pool it plays
 * for duration seconds and then goes back. The sprite is picked by the weapon's promotion level.
 */
using System.Collections;
using UnityEngine;

public class EffectController : PoolableObject
{
    [SerializeField] SpriteRenderer sr;
    [SerializeField] Sprite[] sprites = new Sprite[0];
    [SerializeField] float duration = 0.5f;

    void OnEnable()
    {
        StartCoroutine(IePushAfterDuration());
    }

    IEnumerator IePushAfterDuration()
    {
        yield return new WaitForSeconds(duration);
        Push();
    }

    /// <summary>
    /// Effects with fewer sprites than the level keep the sprite they have.
    /// </summary>
    public void SetSpriteIndex(int index)
    {
        if (index < sprites.Length)
        {
            sr.sprite = sprites[index];
        }
    }

    public void SetPosition(Vector3 pos)
    {
        transform.position = pos;
    }

    public void SetScale(Vector3 scale)
    {
        transform.localScale = scale;
    }

    public void LookAt(Vector3 dir)
    {
        transform.up = dir;
    }
}
