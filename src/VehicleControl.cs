using EVP;
using UnityEngine;

/// <summary>
/// Keeps the steering and driving choices and holds or releases the player's vehicle.
/// </summary>
public class VehicleControl : MonoBehaviour
{
    int steering_choice, driving_choice;
    VehicleController vehicle;

    void Awake()
    {
        vehicle = GameObject.FindGameObjectWithTag("Player").GetComponent<VehicleController>();
    }
    public void SteeringInputChoice(int value)
    {
        steering_choice = value;
    }
    public void DrivingInputChoice(int value)
    {
        driving_choice = value;
    }
    /// <summary>
    /// true cuts the throttle and holds the brake; false lets the brake go.
    /// </summary>
    public void StopInput(bool value)
    {
        if (value)
            vehicle.throttleInput = 0;
        vehicle.brakeInput = value ? 1 : 0;
    }
}
