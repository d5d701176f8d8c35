/*
 * Runs one driving level scene. Start applies the saved steering and driving choices to the
 * vehicle controls and switches on the chosen career or bonus level object. Regular runs then wait
 * for EngineStart, while bonus levels start the clock at once. Buttons reach ControlsHandling by
 * name, and GameResumeHandling pauses or resumes sound, music, the clock and vehicle input
 * together. ActivePanel and RewardedPanel freeze play and open a child of dialogues by index.
 * RewardedPanel records which reward is on offer in reward_type, so it must run before WatchVideo
 * or VideoComplete.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public FuelHandling fuel_handling;
    public GameObject generic_controls, vehicle_controls, dialogues;
    public GameObject[] pause_btns;
    public Sprite pause_btn_unpressed, pause_btn_pressed;
    public GameObject[] driving_selection_arrow, music_sound_slider, levels, bonus_level;
    public GameObject engine_start;
    VehicleControl vehicle_controller;
    ResultShow result;
    SoundManager sound_manager;
    GameObject[] enemy;
    GameObject player;
    TimeSystem time_system;
    bool music_slider_check, sound_slider_check;
    /// <summary>
    /// 0 means the time reward and any other value means the fuel reward; it is set only by
    /// RewardedPanel.
    /// </summary>
    int reward_type;

    void Awake()
    {
        // The interstitial is loaded here so it is ready when AdShow runs on pause or at the end
        // of the level.
        MoPubAds.loadAd(MoPubAds._interstitialOnGpEndId);
    }
    private void Start()
    {
        RewardedVideoHandler.instance.RequestRewardBasedVideo();
        // vehicle_controller must be fetched before ControlSwitching and DrivingSwitch below,
        // because both call into it.
        vehicle_controller = GetComponent<VehicleControl>();
        sound_manager = GetComponent<SoundManager>();
        ControlSwitching(DataStorage.SteeringSelection());
        DrivingSwitch(DataStorage.DrivingSelection());

        player = GameObject.FindGameObjectWithTag("Player");

        time_system = GetComponent<TimeSystem>();
        result = GetComponent<ResultShow>();
        // Raises the flag that LevelSelection and MainMenu read to decide whether to show their
        // start interstitial.
        DataStorage.AdsCriteria(1);
        // These DataStorage statics outlive scene loads, so the per-level counters are cleared on
        // every start.
        DataStorage.count_stop = 0;
        DataStorage.current_level_cash = 0;
        DataStorage.level_complete = false;

        // Only career mode (0) switches on a level object here, and only one of them: the bonus
        // level while bonus_level is not -1, otherwise the regular level at current_level.
        if(DataStorage.current_mode == 0)
        {
            if(DataStorage.bonus_level!= -1)
            {
                bonus_level[DataStorage.bonus_level].SetActive(true);
                generic_controls.transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                levels[DataStorage.current_level].SetActive(true);
            }
        }

        // Free mode also stores bonus_level -1, so it takes this branch too: the controls stay
        // hidden and the clock stopped until the engine-start button calls EngineStart.
        if (DataStorage.bonus_level == -1 )
        {
            generic_controls.SetActive(false);
            vehicle_controls.SetActive(false);
            engine_start.SetActive(true);
            time_system.TimeStopResume(false);
        }
        else
        {
            time_system.TimeStopResume(true);
        }
    }
    public void EngineStart()
    {
        generic_controls.SetActive(true);
        vehicle_controls.SetActive(true);
        engine_start.SetActive(false);
        time_system.TimeStopResume(true);
    }
    /// <summary>
    /// Saves the choice and passes it to the vehicle. Choice 1 shows children 6 and 7 and hides
    /// child 8. Any other value, for example 0, does the opposite, and the arrow highlight follows
    /// the same split.
    /// </summary>
    public void DrivingSwitch(int input_choice)
    {
        DataStorage.DrivingSelection(input_choice);
        vehicle_controller.DrivingInputChoice(input_choice);
        bool value;

        if (input_choice == 1)
            value = true;
        else
            value = false;
        vehicle_controls.transform.GetChild(6).gameObject.SetActive(value);
        vehicle_controls.transform.GetChild(7).gameObject.SetActive(value);
        vehicle_controls.transform.GetChild(8).gameObject.SetActive(!value);

        driving_selection_arrow[0].SetActive(!value);
        driving_selection_arrow[1].SetActive(value);
    }
    /// <summary>
    /// Steering choice 0 enables children 1-3, choice 1 only child 4, choice 2 children 1 and 5;
    /// every other child in 1-5 is hidden, so exactly one layout is visible. The pause button of the
    /// same index shows as pressed.
    /// </summary>
    void ControlSwitching(int input_choice)
    {
        vehicle_controller.SteeringInputChoice(input_choice);
        // An input_choice outside 0-2 falls through to the last else for every i, which hides all
        // five layouts.
        for(int i = 1; i< 6; i++)
        {
            if ((input_choice == 0 && i < 4) )
                vehicle_controls.transform.GetChild(i).gameObject.SetActive(true);
            else if((input_choice == 2 && (i==5 || i == 1) ) )
                vehicle_controls.transform.GetChild(i).gameObject.SetActive(true);
            else if ((input_choice == 1 && i == 4))
                vehicle_controls.transform.GetChild(i).gameObject.SetActive(true);
            else
                vehicle_controls.transform.GetChild(i).gameObject.SetActive(false);
        }
        // pause_btns needs at least three entries; a choice outside 0-2 leaves all three
        // unpressed.
        for (int i = 0; i< 3; i++)
        {
            if (i == input_choice)
                pause_btns[i].GetComponent<Image>().sprite = pause_btn_pressed;
            else
                pause_btns[i].GetComponent<Image>().sprite = pause_btn_unpressed;
        }
    }
    /// <summary>
    /// Every button except Pause, the steering choices, Music, Sound, Rate and Dismiss resumes play
    /// first; those leave the game stopped, so changing controls or settings from the pause
    /// dialogue or answering the rating prompt does not unpause.
    /// </summary>
    public void ControlsHandling(string name)
    {
        sound_manager.ButtonPress();
        if(name != "Pause" && name != "0" && name !="1" && name != "2" && name != "Music" && name != "Sound" && name != "Rate" && name != "Dismiss")
        {
            GameResumeHandling(true);
        }
        else
        {
            GameResumeHandling(false);
        }
        // Home, Next and Restart move by fixed offsets in the build order (-5, -2 and 0), so they
        // depend on the order of scenes in the build.
        if (name == "Home")
        {
            Application.LoadLevel(Application.loadedLevel - 5);
        }
        else if (name == "Pause")
        {
            // Dialogue child 0 is the pause dialogue. Opening it also shows the interstitial
            // loaded in Awake.
            dialogues.transform.GetChild(0).gameObject.SetActive(true);
            time_system.TimeStopResume(false);
            sound_manager.SoundHandling(false);
            AdShow();
        }
        else if (name =="Resume")
        {
            dialogues.transform.GetChild(0).gameObject.SetActive(false);
            time_system.TimeStopResume(true);
            sound_manager.SoundHandling(true);
        }
        else if (name == "0" || name == "1" || name == "2")
        {
            // The button name itself is the steering index. It is saved before being applied, so
            // the next scene reads the same choice.
            DataStorage.SteeringSelection(int.Parse(name));
            ControlSwitching(int.Parse(name));
        }
        else if (name == "Restart")
        {
            Application.LoadLevel(Application.loadedLevel);
        }
        else if (name == "Rate")
        {
            AGameUtils.rateUsLink();
            // Storing 1 stops ActivePanel from opening rating prompt child 5 again on later
            // levels.
            DataStorage.Rating(1);
            dialogues.transform.GetChild(5).gameObject.SetActive(false);
        }
        else if (name == "Dismiss")
        {
            dialogues.transform.GetChild(5).gameObject.SetActive(false);
        }
        else if (name == "Next")
        {
            Application.LoadLevel(Application.loadedLevel - 2);
        }
        else if (name == "Music")
        {
            // Both flags start false, so the first press shows the slider and the next press hides
            // it.
            music_slider_check = !music_slider_check;
            music_sound_slider[0].SetActive(music_slider_check);
        }
        else if (name == "Sound")
        {
            sound_slider_check = !sound_slider_check;
            music_sound_slider[1].SetActive(sound_slider_check);
        }
        else if (name == "Game1")
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game1");
        }
        else if (name == "Game2")
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game2");
        }
        else if (name == "Game3")
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game3");
        }
        else if (name == "WatchVideo")
        {
            Debug.Log("Watch");
            // Which video is requested depends on reward_type, set by the last RewardedPanel call.
            WatchVideo();
            
        }
        else if (name == "CancelVideo")
        {
            // Declining the video closes reward panel child 1 and opens child 2 through
            // ActivePanel, which calculates and shows the failure result.
            FailureToShow();
        }
        else if (name == "Ok")
        {
            // Closes dialogue child 2 and returns input and the clock to the player.
            DeactivePanel(2);
            PlayerStop(false);
            GameResumeHandling(true);
        }
        else if (name == "RefillCash")
        {
            // Buying the reward costs 500 cash. With 650, the balance drops to 150 and
            // VideoComplete grants the same reward as a watched video. With 499, the cash is
            // untouched and the failure path runs.
            if (DataStorage.Cash() >= 500)
            {
                DataStorage.Cash(DataStorage.Cash() - 500);
                VideoComplete();
            }
            else
            {
                FailureToShow();
            }
        }
    }
    /// <summary>
    /// Stops the clock and silences audio after waitForSound's 2 s delay. Values 2, 3 and 4 also
    /// calculate the result and show the interstitial. Any other value only opens that dialogue
    /// child.
    /// </summary>
    public void ActivePanel(int value)
    {
        PlayerStop(false);
        time_system.TimeStopResume(false);
        StartCoroutine(waitForSound(false));
        if (value == 2 || value == 3 || value == 4)
        {
            result.CalculateResult();
            AdShow();
            // current_level is checked in every mode, so levels 2 and 6 raise the rating prompt
            // unless Rating() already returns 1.
            if(DataStorage.current_level == 2 || DataStorage.current_level == 6)
            {
                if(DataStorage.Rating() != 1)
                    dialogues.transform.GetChild(5).gameObject.SetActive(true);
            }
        }
       
        if(value == 3)
        {
            sound_manager.LevelComplete();
            // Only finishing the highest unlocked career level unlocks more. With Level() at 4,
            // finishing level 4 stores 5, and replaying level 2 changes nothing. Finishing level 9
            // unlocks free mode instead and redirects the panel to child 4.
            if(DataStorage.current_mode == 0  && DataStorage.current_level == DataStorage.Level())
            {
                if(DataStorage.current_level == 9)
                {
                    DataStorage.FreeMode(1);
                    value = 4;
                }
                else
                {
                    DataStorage.Level(DataStorage.current_level + 1);
                }
            }
            result.ShowResult(1);
        }
        if (value == 2)
        {
            sound_manager.LevelFail();
            result.ShowResult(0);
        }
        // By this point value may have changed from 3 to 4, so the final-level completion opens a
        // different child than other completions.
        dialogues.transform.GetChild(value).gameObject.SetActive(true);
    }
    public void DeactivePanel(int value)
    {
        dialogues.transform.GetChild(value).gameObject.SetActive(false);
    }
    void AdShow()
    {
        MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
    }
    
    /// <summary>
    /// Reward type 0 gives back time through ResetTime(120). Any other type resets the player's
    /// distance and the fuel. The reward panel then closes, and audio returns after 2 s.
    /// </summary>
    public void VideoComplete()
    {
        if(reward_type == 0)
        {
            time_system.ResetTime(120);
        }
        else
        {
            player.GetComponent<DistanceCalculation>().ResetDistance();
            fuel_handling.ResetFuel();
        }
        DeactivePanel(1);
        PlayerStop(false);
        StartCoroutine(waitForSound(true));
    }
    /// <summary>
    /// The 2 s delay applies to both directions, and it sets music and sound to the same value.
    /// </summary>
    IEnumerator waitForSound(bool value)
    {
        yield return new WaitForSeconds(2);
        sound_manager.MusicHandling(value);
        sound_manager.SoundHandling(value);
    }

    /// <summary>
    /// Closes reward panel child 1 and routes to ActivePanel(2), the failure path.
    /// </summary>
    public void FailureToShow()
    {
        DeactivePanel(1);
        ActivePanel(2);
    }
    /// <summary>
    /// Freezes play and opens reward panel child 1. Its sub-child 0 (value 0) or sub-child 1 (any
    /// other value) is shown and the other is hidden. The value is stored for WatchVideo and
    /// VideoComplete.
    /// </summary>
    public void RewardedPanel(int value)
    {
        PlayerStop(false);
        time_system.TimeStopResume(false);
        StartCoroutine(waitForSound(false));
        dialogues.transform.GetChild(1).gameObject.SetActive(true);
        reward_type = value;

        if(reward_type == 0)
        {
            dialogues.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
            dialogues.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            dialogues.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
            dialogues.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
        }
    }
    public void WatchVideo()
    {
          if (reward_type == 0)
          {
              RewardedVideoHandler.instance.ShowRewardBasedVideo(RewardedVideoType.TimeReward);

          }
          else
          {
              RewardedVideoHandler.instance.ShowRewardBasedVideo(RewardedVideoType.FuelReward);

          }
        }

    /// <summary>
    /// Passes the inverse to PlayerStop, so resuming calls PlayerStop(false) and pausing calls
    /// PlayerStop(true).
    /// </summary>
    void GameResumeHandling(bool value)
    {
        sound_manager.SoundHandling(value);
        sound_manager.MusicHandling(value);
        time_system.TimeStopResume(value);
        PlayerStop(!value);
    }
    public void PlayerStop(bool value)
    {
        vehicle_controller.StopInput(value);
    }
    /// <summary>
    /// Shows or hides both control groups at once, the same pair that Start hides and EngineStart
    /// shows.
    /// </summary>
    public void ControlPanel(bool value)
    {
        generic_controls.SetActive(value);
        vehicle_controls.SetActive(value);
    }
}
