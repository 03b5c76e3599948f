/*
 * A bullet that knocks back every enemy it touches with half its attack power. It caches the
 * IngameEnemy found on each collider it hits.
 */
using System.Collections.Generic;
using UnityEngine;

public class KnockbackBullet : BaseBullet
{
    Dictionary< Collider2D, IngameEnemy> hitUnits = new Dictionary<Collider2D, IngameEnemy>();

    protected override void InitBullet(Vector3 startPos, Vector3 dir)
    {
        // Empties the cache each time the pooled bullet is reinitialised, so entries from a
        // previous flight are dropped.
        hitUnits.Clear();
        base.InitBullet(startPos, dir);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (hitUnits.ContainsKey(collision))
        {
            hitUnits[collision].KnockBack(transform.position, (float)AttackPowerOnGame*0.5f);
        }
        else
        {
            var ingamEnemy = collision.GetComponent<IngameEnemy>();
            // Colliders without an IngameEnemy are not cached, so they are looked up again on
            // every touch.
            if(ingamEnemy != null)
            {
                hitUnits.Add(collision, ingamEnemy);

                ingamEnemy.KnockBack(transform.position, (float)AttackPowerOnGame * 0.5f);
            }
        }
    }
}
