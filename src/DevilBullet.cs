/*
 * A thrown bullet that slows every enemy it passes through. Each collider's IngameEnemy is cached
 * after the first lookup. InitBullet clears the cache before the base setup, so a reused bullet
 * starts fresh. Every trigger entry, repeated ones included, sets the linked bullet's trigger,
 * reports the hit and reapplies the slow.
 */
using System.Collections.Generic;
using UnityEngine;

public class DevilBullet : ThrouableBullet {
    
    [SerializeField] protected float slowRate = 0.1f;
    [SerializeField] protected float slowDuration = 3f;

    private Dictionary<Collider2D, IngameEnemy> hitUnits = new Dictionary<Collider2D, IngameEnemy>();

    private void Awake()
    {
    }

    protected override void InitBullet(Vector3 startPos, Vector3 dir)
    {
        hitUnits.Clear();
        base.InitBullet(startPos, dir);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        IngameEnemy enemy;
        if (hitUnits.ContainsKey(collision))
        {
            enemy = hitUnits[collision];

            linkedIngameBullet.SetTrigger(true);
            linkedIngameBullet.ColliderTrigger(enemy);

            enemy.Slow(slowRate, slowDuration);
        }
        else
        {
            IngameEnemy findEnemy = collision.GetComponent<IngameEnemy>();

            // Colliders without an IngameEnemy are not cached, so each of their entries repeats
            // GetComponent.
            if (findEnemy != null)
            {
                hitUnits.Add(collision, findEnemy);

                linkedIngameBullet.SetTrigger(true);
                linkedIngameBullet.ColliderTrigger(findEnemy);

                findEnemy.Slow(slowRate, slowDuration);
            }
        }
    }
}
