/*
 * Refreshes every row in its serialized list, in order, through UpdateValue.
 */
using UnityEngine;

public class InfoListGroup : MonoBehaviour
{
    [SerializeField] InfoList[] infoLists;

    public void UpdateUI()
    {
        for (int i = 0; i < infoLists.Length; i++)
        {
            infoLists[i].UpdateValue();
        }
    }
}
