/*
 * Serializable update-note entry: body text and a header marker defaulting to ">", each with its
 * own colour, white by default.
 */
using UnityEngine;

[System.Serializable]
public class UpdateData
{
    public string contentText;
    public Color contentColor = Color.white;
    public string headerText = ">";
    public Color headerColor = Color.white;
}
