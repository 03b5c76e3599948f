/*
 * Enemy that, however it is destroyed, takes the enemy attack at pool index 3, places it at its
 * own position and facing, and inits it for the current stage before the base destroy runs.
 */
using UnityEngine;

public class InGameExplosionEnemy : IngameEnemy {
    #region Main
    public override void DestroySelf(bool IsDestroyByHit) {
        MakeExplosion();
        base.DestroySelf(IsDestroyByHit);
    }

    void MakeExplosion() {
        var explosion = ObjectPoolManager.Instance.GetIngameEnemyAttack(3);
        explosion.transform.position = transform.position;
        explosion.transform.up = transform.up;
        explosion.Init(MonsterSpawnManager.Instance.CurrentStageIndex);
    }
    #endregion
}
