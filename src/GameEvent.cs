/*
 * Keys posted by the units and bosses. Values shared with ConstValue's Event* ids and the other key
 * types join the same happening: GameEnd is the tank's death, BossDead a boss kill, GameReset the
 * forced end of a round when the last boss of a planet falls, StageClear that planet's clear.
 */
public enum GameEvent
{
    GameEnd = ConstValue.EventInGameEnd,
    GameReset = ConstValue.EventInGameForcedEnd,
    BossDead = ConstValue.EventBossDestory,
    StageClear = ConstValue.EventLastBossKilled,
    GamePause = 50,
    DestroyTopView = 51,
}
