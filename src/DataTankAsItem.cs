/*
 * Tank asset built on the weapon item. Its HP grows 5% per level instead of the weapon's 10% power
 * growth, and its speed comes from the ability for the current promotion level. It counts as in
 * use only while it is the selected tank.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(menuName = "Data/TankItem")]
public class DataTankAsItem : DataWeaponItem {
    public DataWeaponItem[] hiddenItems;
    [Space]
    public int linkedSlotGroupIndex;
    public Sprite tireSprite;
    public Vector3[] skidMarkPositions;
    [Space(20)]
    public ObtainSlotData[] slotDatas;

    public float tankSpeed {
        get {
            // During a simulation this reads the simulated tank's promotion level instead of this
            // tank's own.
            return abilities[promotionLevelCheckSimulation].tankSpeed;
        }
    }

    public override int UsingAmount {
        get {
            // One copy is in use exactly when the selected tank index equals linkedSlotGroupIndex;
            // linked slots are not counted.
            if (TankIndex != linkedSlotGroupIndex)
                return 0;
            return 1;
        }
    }

    public double GetTankHpByLevel(int level) {
        // The product is computed in float: defaultValue 200 at level 2 gives 200 * 1.1025 =
        // 220.5.
        var hp = (double)(defaultValue * Mathf.Pow(1.05f, level));
        return System.Math.Min(hp, double.MaxValue);
    }

    public double GetTankHp() {
        return GetTankHpByLevel(itemLevel);
    }

    public override double GetNextLevelPower() {
        // Clamped at itemMaxLevel, so at max level this equals the current HP.
        int nextLevel = Mathf.Min(itemMaxLevel, itemLevel + 1);
        return GetTankHpByLevel(nextLevel);
    }

    public override double GetCurrentPower() {
        return GetTankHp();
    }

    [Space]
    public Vector2 colOffset = Vector2.zero;
    public Vector2 colSize = new Vector2(.52f, .581f);
}
