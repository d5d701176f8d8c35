/*
 * Wraps three AudioSources for the run: the volumes come from the saved settings once, and the
 * game's scripts call the play, pause, mute and indicator methods.
 */
using UnityEngine;

/// <summary>
/// The run's audio: audio_source 0 plays the music, 1 the sounds and 2 the looping indicator tick.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioSource[] audio_source;
    public AudioClip button_clip, level_complete_clip, level_fail_clip, indicator_clip;

    /// <summary>
    /// Volumes are read only here, so a later change to a saved volume does not reach these
    /// sources.
    /// </summary>
    void Awake()
    {
        audio_source[0].volume = DataStorage.MusicVolume();
        audio_source[1].volume = DataStorage.SoundVolume();
        audio_source[2].volume = DataStorage.SoundVolume();
    }
    public void ButtonPress()
    {
        audio_source[1].PlayOneShot(button_clip);
    }
    public void MusicHandling(bool value)
    {
        if (value)
            audio_source[0].Play();
        else
            audio_source[0].Pause();
    }
    /// <summary>
    /// Muting covers the indicator tick too, so switching sounds off silences the tick while it
    /// keeps playing.
    /// </summary>
    public void SoundHandling(bool value)
    {
        audio_source[1].mute = !value;
        audio_source[2].mute = !value;
    }
    public void LevelComplete()
    {
        audio_source[1].PlayOneShot(level_complete_clip);
    }
    public void LevelFail()
    {
        audio_source[1].PlayOneShot(level_fail_clip);
    }
    public void IndicatorStart()
    {
        // The guard keeps a repeated start from restarting the tick.
        if (!audio_source[2].isPlaying)
        {
            audio_source[2].clip = indicator_clip;
            audio_source[2].loop = true;
            audio_source[2].Play();
        }
    }
    public void IndicatorStop()
    {
        audio_source[2].Stop();
    }
}
