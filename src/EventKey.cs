/*
 * Keys of the tank. StageStart is the round's start, TankDestroy the tank's wreck,
 * GamePlayUIUpdate a change of coins or gems, LobbySetting and LobbyStart the return to the lobby.
 */
public enum EventKey
{
    StageStart = ConstValue.EventInGameStart,
    TankDestroy = ConstValue.EventTankDestory,
    GamePlayUIUpdate = ConstValue.EventCoinChanged,
    LobbySetting = 80,
    LobbyStart = 81,
}
