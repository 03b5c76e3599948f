/*
 * Rank quest asset. The save keeps one reward-taken flag per asset.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Rank")]
public class RankData : ScriptableObject
{
}
