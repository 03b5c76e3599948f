/*
 * Indices of the enemy death puffs in ObjectPoolManager's effect group, after the seven bullet
 * hit effects.
 */
public enum SpecialEffectType
{
    EnemyDeadEffect01 = 7,
    EnemyDeadSpecialEffect01 = 8,
}
