/*
 * Keys of the main screen. On_Start is the battle's start, Change_AlertSign a change of the
 * player's goods that the buttons' alert signs follow, Play_BasicBtnSfx the button sound.
 */
public enum EventType
{
    On_Start = ConstValue.EventInGameStart,
    Change_AlertSign = ConstValue.EventCoinChanged,
    Play_BasicBtnSfx = 70,
}
