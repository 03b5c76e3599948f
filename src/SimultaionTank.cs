/*
 * The tank shown while a tank is tried out in simulation. TankManager shows and hides it; while
 * the simulation runs, every item reads its promotion level from here instead of its own.
 * It must be active when the scene loads, so that Awake claims Instance.
 */
using UnityEngine;

public class SimultaionTank : MonoBehaviour
{
    private static SimultaionTank instance;
    public static SimultaionTank Instance => instance;

    [SerializeField] int promotionLevel;
    public int PromotionLevel { get => promotionLevel; set => promotionLevel = value; }

    private void Awake()
    {
        instance = this;
    }
}
