/*
 * An indexed set of pools, one per prefab kind (enemy types, bosses, bullets, effects...).
 */
[System.Serializable]
public class PoolGroup
{
    public ObjectPool[] pools;
}
