/*
 * Scene singleton holding every pool of the round and the lobby. Layouts the callers imply:
 * effectGroup 0-6 bullet hits (bulletEffectIndex; 4 also a boss's death), 7-8 SpecialEffectType
 * deaths, 9 the big blast (dog, last bosses); bulletGroup by DataBullet.bulletIndex; enemyGroup by
 * enemy type (0 zombie, 1 mad zombie, 5 dog, up to 8); bossGroup by StageData.boss_Index (0-3);
 * enemyAttackGroup 0 LastBoss0's drop, 1 spit, 2 ZombieBullet, 3 explosion, 4 BossSpit.
 */
using UnityEngine;

public class ObjectPoolManager : MonoBehaviour
{
    private static ObjectPoolManager instance;
    public static ObjectPoolManager Instance => instance;

    public PoolGroup effectGroup;
    public PoolGroup bulletGroup;
    public PoolGroup enemyGroup;
    public PoolGroup bossGroup;
    public PoolGroup enemyAttackGroup;
    public ObjectPool draggingItemPool;
    public ObjectPool arrowWarningPool;

    private void Awake()
    {
        instance = this;
    }

    public IngameEnemyAttack GetIngameEnemyAttack(int index)
    {
        return enemyAttackGroup.pools[index].PopObject().GetComponent<IngameEnemyAttack>();
    }

    public ArrowWarning PopArrowWarning()
    {
        return arrowWarningPool.PopObject().GetComponent<ArrowWarning>();
    }
}
