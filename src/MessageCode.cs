/*
 * Messages of the round. BULLET_INGAME_START is the round's start and BULLET_GAMEOVER the tank's
 * death; BULLET_INGAME_END is the forced end of a round, BULLET_BOSS_KILL a boss kill,
 * BULLET_GETCOIN an enemy killed for its coins, BULLET_ARROW_CLEAR an enemy taken off the field and
 * BULLET_TANK_DEAD the tank's wreck. Each shares its value with the other keys of that happening.
 */
namespace BulletDataDefine
{
    public enum MessageCode
    {
        BULLET_INGAME_START = ConstValue.EventInGameStart,
        BULLET_GAMEOVER = ConstValue.EventInGameEnd,
        BULLET_INGAME_END = ConstValue.EventInGameForcedEnd,
        BULLET_BOSS_KILL = ConstValue.EventBossDestory,
        BULLET_GETCOIN = ConstValue.EventEnemyDestory,
        BULLET_TANK_DEAD = ConstValue.EventTankDestory,
        BULLET_ARROW_CLEAR = ConstValue.EventEnemyPushed,
        BULLET_HEALING = 60,
        BULLET_B_MADDEAD = 61,
    }
}
