using UnityEngine;

/// <summary>
/// A full tank lasts tank_distance of driving; when it is empty the fuel offer opens once, until the
/// tank is filled again.
/// </summary>
public class FuelHandling : MonoBehaviour
{
    public float tank_distance = 1000;
    float filled_at;
    bool empty;
    DistanceCalculation distance_calculation;
    GameManager game_manager;

    void Awake()
    {
        distance_calculation = GameObject.FindGameObjectWithTag("Player").GetComponent<DistanceCalculation>();
        game_manager = FindObjectOfType<GameManager>();
    }
    void Update()
    {
        if (!empty && distance_calculation.distance - filled_at >= tank_distance)
        {
            empty = true;
            game_manager.RewardedPanel(1);
        }
    }
    public void ResetFuel()
    {
        filled_at = distance_calculation.distance;
        empty = false;
    }
}
