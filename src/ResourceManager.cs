/*
 * Supplies enemies and bosses in two ways. Prefabs are loaded by index through Resources and
 * cached per index. Pooled instances are taken from ObjectPoolManager's enemy and boss pool
 * groups, and the spawning code uses these pooled getters.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    private static ResourceManager instance;
    public static ResourceManager Instance { get { return instance; } }
    private Dictionary<int, IngameEnemy> enemyObjs;
    private Dictionary<int, IngameBoss> bossObjs;

    private const string ENEMY_PREFAB_PATH = "prefabs/enemy/{0}";
    private const string BOSS_PREFAB_PATH = "prefabs/boss/{0}";

    private void Awake()
    {
        if (instance)
        {
            Destroy(this);
            return;
        }

        instance = this;
        enemyObjs = new Dictionary<int, IngameEnemy>();
        bossObjs = new Dictionary<int, IngameBoss>();
    }

    public IngameEnemy GetEnemy(int type)
    {
        // A missing prefab makes Resources.Load return null. That null is cached, so later calls
        // do not retry the load.
        if (!enemyObjs.ContainsKey(type))
        {
            enemyObjs.Add(type, Resources.Load<IngameEnemy>(string.Format(ENEMY_PREFAB_PATH, type)));
        }
        return enemyObjs[type];
    }

    public IngameEnemy GetBoss(int index)
    {
        if (!bossObjs.ContainsKey(index))
        {
            bossObjs.Add(index, Resources.Load<IngameBoss>(string.Format(BOSS_PREFAB_PATH, index)));
        }
        return bossObjs[index];
    }

    public IngameEnemy GetEnemyFromPool(int type)
    {
        var pool = ObjectPoolManager.Instance.enemyGroup;
        // Out-of-range types are clamped: with two enemy pools, type 5 uses pool 1 and -1 uses
        // pool 0.
        var index = Mathf.Clamp(type, 0, pool.pools.Length - 1);
        return pool.pools[index].PopObject().GetComponent<IngameEnemy>();
    }

    public IngameEnemy GetBossFromPool(int index)
    {
        var stagePoolGroup = ObjectPoolManager.Instance.bossGroup;
        var stageData = PlayerDataSaveManager.Instance.GetStage(index);
        // The pool is chosen by the stage's boss_Index, not by the stage index, and this index is
        // not clamped.
        var bossIndex = stageData.boss_Index;
        // Boss index 3 also switches on the animation parent object held by the spawn manager.
        if(bossIndex == 3)
        {
            MonsterSpawnManager.Instance.lastBossAnimationParentObj.SetActive(true);
        }
        return stagePoolGroup.pools[bossIndex].PopObject().GetComponent<IngameBoss>();
    }
}
