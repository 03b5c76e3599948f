/*
 * Rage states of a last boss, by time alive (LastIngameBoss); Null is the state before the first
 * Init.
 */
public enum EBossState
{
    Null,
    Idle,
    AlmostMad,
    Mad,
    Dead,
}
