/*
 * Holds the game's shared state in two places: static fields that last for the whole process, and
 * named PlayerPrefs entries. These entries are read and written through getter and setter pairs of
 * the same name. Awake records the instance and marks its object to survive scene loads.
 */
using UnityEngine;

/// <summary>
/// Kept across scenes: the run's state in static fields and the player's choices and progress in
/// PlayerPrefs. No store is here, so the purchase flags are only read and stay unpaid.
/// </summary>
public class DataStorage : MonoBehaviour
{
    public static DataStorage instance;
    /// <summary>
    /// bonus_level starts at -1; the other integers start at 0.
    /// </summary>
    public static int current_mode, current_level, bonus_level = -1, count_stop, current_level_cash;
    public static bool level_complete;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
    /// <summary>
    /// Each pair differs only in its parameter: a call with a value stores it and a call without
    /// one reads it back. Unset integer keys read as 0.
    /// </summary>
    public static int SteeringSelection()
    {
        return PlayerPrefs.GetInt("SteeringSelection");
    }
    public static void SteeringSelection(int value)
    {
        PlayerPrefs.SetInt("SteeringSelection", value);
    }
    public static int DrivingSelection()
    {
        return PlayerPrefs.GetInt("DrivingSelection");
    }
    public static void DrivingSelection(int value)
    {
        PlayerPrefs.SetInt("DrivingSelection", value);
    }
    public static int AdsCriteria()
    {
        return PlayerPrefs.GetInt("AdsCriteria");
    }
    public static void AdsCriteria(int value)
    {
        PlayerPrefs.SetInt("AdsCriteria", value);
    }
    public static int Cash()
    {
        return PlayerPrefs.GetInt("Cash");
    }
    public static void Cash(int value)
    {
        PlayerPrefs.SetInt("Cash", value);
    }
    public static int Rating()
    {
        return PlayerPrefs.GetInt("Rating");
    }
    public static void Rating(int value)
    {
        PlayerPrefs.SetInt("Rating", value);
    }
    public static int Level()
    {
        return PlayerPrefs.GetInt("Level");
    }
    public static void Level(int value)
    {
        PlayerPrefs.SetInt("Level", value);
    }
    public static int FreeMode()
    {
        return PlayerPrefs.GetInt("FreeMode");
    }
    public static void FreeMode(int value)
    {
        PlayerPrefs.SetInt("FreeMode", value);
    }
    /// <summary>
    /// An unset volume reads as 1, full volume, whereas every integer key falls back to 0.
    /// </summary>
    public static float MusicVolume()
    {
        return PlayerPrefs.GetFloat("MusicVolume", 1);
    }
    public static void MusicVolume(float value)
    {
        PlayerPrefs.SetFloat("MusicVolume", value);
    }
    public static float SoundVolume()
    {
        return PlayerPrefs.GetFloat("SoundVolume", 1);
    }
    public static void SoundVolume(float value)
    {
        PlayerPrefs.SetFloat("SoundVolume", value);
    }
    /// <summary>
    /// UnlockAll and RemoveAds have only a getter in this class.
    /// </summary>
    public static int UnlockAll()
    {
        return PlayerPrefs.GetInt("UnlockAll");
    }
    public static int RemoveAds()
    {
        return PlayerPrefs.GetInt("RemoveAds");
    }
}
