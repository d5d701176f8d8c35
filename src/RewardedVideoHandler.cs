using UnityEngine;

public enum RewardedVideoType { TimeReward, FuelReward, LevelReward }

/// <summary>
/// Rewarded videos for the run's time and fuel offers and the level unlock. A video that is not shown
/// fails the run's offer and leaves the level offer open.
/// </summary>
public class RewardedVideoHandler : MonoBehaviour
{
    public static RewardedVideoHandler instance;

    void Awake()
    {
        instance = this;
    }
    public void RequestRewardBasedVideo()
    {
        MoPubAds.requestRewardedVideo();
    }
    public void ShowRewardBasedVideo(RewardedVideoType type)
    {
        MoPubAds.showRewardedVideo(rewarded => VideoClosed(type, rewarded));
        RequestRewardBasedVideo();
    }
    void VideoClosed(RewardedVideoType type, bool rewarded)
    {
        if (type == RewardedVideoType.LevelReward)
        {
            if (rewarded)
                FindObjectOfType<LevelSelection>().VideoComplete();
        }
        else if (rewarded)
            FindObjectOfType<GameManager>().VideoComplete();
        else
            FindObjectOfType<GameManager>().FailureToShow();
    }
}
