/*
 * Kinds of item. The first four are the weapons and tanks kept in the save; Coin and Dia are the
 * goods sold in the shop and won on the roulette.
 */
public enum ItemType
{
    Tank,
    MainGun,
    SubGun,
    Drone,
    Coin,
    Dia,
}
