/*
 * Stats for one promotion level; DataWeaponItem keeps three of these and reads the one for the
 * current promotion level.
 */
using UnityEngine;

[System.Serializable]
public class Ability {
    public int index;
    public Sprite[] sprites;
    public int defaultValue;
    public BaseBullet containBullet;
    public float bulletScale = 1f;
    public float shootDelay = 0.8f;
    public float shootDelayBtwMultiBullet;
    public Vector3[] shootPos;
    public Vector3[] shootDir;

    public float tankSpeed;
}
