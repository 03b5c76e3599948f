/*
 * Event names heard by the weapons and the lobby's lists. StartAttack is the round's start,
 * CallWhenDie the tank's death and FinishStage a planet's clear, sharing their values with the
 * other keys of those happenings. Select buttons cast their own group ids (100 and up) to this type.
 */
public static class Define
{
    public enum EventName
    {
        StartAttack = ConstValue.EventInGameStart,
        CallWhenDie = ConstValue.EventInGameEnd,
        StopSwippingInEquipView = ConstValue.EventMainDragStart,
        StartSwippingInEquipView = ConstValue.EventMainDragEnd,
        FinishStage = ConstValue.EventLastBossKilled,
    }
}
