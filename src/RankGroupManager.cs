/*
 * Holds the rank panel and reports whether it is shown.
 */
using UnityEngine;

public class RankGroupManager : MonoBehaviour
{
    private static RankGroupManager instance;
    public static RankGroupManager Instance => instance;

    public GameObject rankPanel;

    private void Awake()
    {
        instance = this;
    }

    public bool IsRankPanelOn => rankPanel.activeSelf;
}
