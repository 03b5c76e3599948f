/*
 * A bullet that passes through enemies: its IngameBullet casts no rays, and a subclass feeds it
 * the enemies that enter this object's trigger collider. The collider must sit on this object,
 * and the IngameBullet on a child without a collider, so the tank's trigger finds no unit here.
 */
using UnityEngine;

public class ThrouableBullet : BaseBullet
{
    [SerializeField] protected IngameBullet linkedIngameBullet;

    protected override void InitBullet(Vector3 startPos, Vector3 dir)
    {
        linkedIngameBullet.isNeedRayCast = false;
        base.InitBullet(startPos, dir);
    }
}
