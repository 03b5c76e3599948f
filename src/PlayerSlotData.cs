/*
 * Stores one tank's slot contents as a list of weapon indices, with -1 marking an empty slot, and
 * hashes them by XOR over a fixed seed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerSlotData
{

    public List<int> weaponIndex = new List<int>();

    public override int GetHashCode()
    {
        int hash = 33423423;

        if (weaponIndex != null)
            for(int i =0; i < weaponIndex.Count; i++)
            {
                // XOR ignores order and cancels equal pairs, so [1,2] and [2,1] hash the same, and
                // [3,3] hashes like an empty list.
                hash ^= weaponIndex[i];
            }

        return hash;
    }



    public PlayerSlotData(int length)
    {
        for(int i = 0; i<length; i++)
        {
            weaponIndex.Add(-1);
        }
    }
}
