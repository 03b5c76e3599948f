/*
 * LastBoss3's spit: an enemy attack that chases the tank like a zombie spit and takes the boss's
 * current liquid colour.
 */
using UnityEngine;

public class BossSpit : IngameEnemyAttack
{
    int colorIndex;

    public void SetColorIndex(int colorIndex, Color color)
    {
        this.colorIndex = colorIndex;
        sr.color = color;
    }
}
