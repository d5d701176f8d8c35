using UnityEngine;

/// <summary>
/// Adds up how far the player has driven.
/// </summary>
public class DistanceCalculation : MonoBehaviour
{
    public float distance;
    Vector3 last_position;

    void Start()
    {
        last_position = transform.position;
    }
    void Update()
    {
        distance += Vector3.Distance(last_position, transform.position);
        last_position = transform.position;
    }
    public void ResetDistance()
    {
        distance = 0;
    }
}
