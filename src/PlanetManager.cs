/*
 * Opens and closes the planet selection canvas and reports whether it is shown.
 */
using UnityEngine;

public class PlanetManager : MonoBehaviour
{
    private static PlanetManager instance;
    public static PlanetManager Instance => instance;

    public GameObject planetCanvas;

    private void Awake()
    {
        instance = this;
    }

    public bool IsPlanetPanelOn => planetCanvas.activeSelf;

    public void SetActiveCanvas(bool isActive)
    {
        planetCanvas.SetActive(isActive);
    }
}
