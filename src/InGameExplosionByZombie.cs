/*
 * Attack variant that slows the tank with 0.3 instead of 0.5 and never rotates, since SetDir does
 * nothing.
 */
using UnityEngine;

public class InGameExplosionByZombie : IngameEnemyAttack {
    float powerRate = 0.2f;

    protected override void CollisionEffect(BaseUnit unit) {
        if (unit.Equals(IngameTank.Instance))
            TankManager.Instance.Slow(0.3f);
    }

    protected override void SetDir(Vector3 dir) {
    }
}
