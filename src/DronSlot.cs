/*
 * A tank slot fixed to the Drone item type, reset whenever it is edited in the inspector.
 */
using UnityEngine;

public class DronSlot : TankSlot {

    private void OnValidate()
    {
        slotType = ItemType.Drone;
    }
}
