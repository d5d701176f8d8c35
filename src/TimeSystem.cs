using UnityEngine;

/// <summary>
/// The run's clock: counts down only while running; at zero it stops and opens the time offer.
/// </summary>
public class TimeSystem : MonoBehaviour
{
    public float seconds = 180;
    bool running;
    GameManager game_manager;

    void Awake()
    {
        game_manager = GetComponent<GameManager>();
    }
    void Update()
    {
        if (running)
        {
            seconds -= Time.deltaTime;
            if (seconds <= 0)
            {
                seconds = 0;
                running = false;
                game_manager.RewardedPanel(0);
            }
        }
    }
    public void TimeStopResume(bool value)
    {
        running = value;
    }
    public void ResetTime(int value)
    {
        seconds = value;
        running = true;
    }
}
