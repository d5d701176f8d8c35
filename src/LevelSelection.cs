/*
 * Runs the level select screen. It shows a sliding strip of 13 slots, with bonus levels at slots
 * 3, 7 and 11 between the ten regular levels. Start reads the highest unlocked level into
 * level_range, sets the lock sprites and centres the strip on that level. After a drag, the slot
 * nearest middle_point becomes current, and Select turns that slot into DataStorage.current_level
 * or DataStorage.bonus_level before loading the next scene. The level just past the unlocked range
 * can be opened by watching a video, which leads to VideoComplete.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;


public class LevelSelection : MonoBehaviour
{
    public GameObject[] levels, bonus_levels;
    public Sprite[] level_status;
    public GameObject middle_point, panel;
    public GameObject[] dialogues;
    public AudioSource[] audio_source;
    public AudioClip button_clip;
    public Button select_btn;
    /// <summary>
    /// current_level is a strip slot (0-12), except just before UpdateLevel(0), where it holds a
    /// level number. level_range is the highest unlocked level.
    /// </summary>
    int current_level, bonus_level, level_range;
    private void Start()
    {
        RewardedVideoHandler.instance.RequestRewardBasedVideo();
        level_range =  DataStorage.Level();
        current_level = level_range;
        SetLevelInfo();
        UpdateLevel(0);
        if (DataStorage.AdsCriteria() == 1)
        {
            MoPubAds.showAd(MoPubAds._interstitialOnStartId);
        }
        audio_source[0].volume = DataStorage.MusicVolume();
        audio_source[1].volume = DataStorage.SoundVolume();
        // Resetting the field to 0 lets Select's regular-level branch pass its current_level != -1
        // check, even after a bonus run left the field at -1.
        DataStorage.current_level = 0;
    }
    public void ControlsHandling(string name)
    {
        audio_source[1].PlayOneShot(button_clip);
        if (name == "Select")
        {
            Debug.Log(level_range+ "   " + current_level);
            // Bonus slots unlock when level_range reaches 3, 6 and 9. bonus_level is slot/3 - 1,
            // so 3 gives 0, 7 gives 1 (7/3 = 2) and 11 gives 2. A current_level of -1 marks the
            // run as a bonus run.
            if((level_range >= 3 && current_level == 3) || (level_range >= 6 && current_level == 7) || (level_range >= 9 && current_level == 11))
            {
                DataStorage.current_level = -1;
                DataStorage.bonus_level = (current_level/3) - 1;
                Debug.Log(DataStorage.current_level + " Current Level " + DataStorage.bonus_level);
                Application.LoadLevel(Application.loadedLevel + 1);  
            }
            else if (current_level == 3 || current_level == 7 || current_level == 11)
            {
                dialogues[2].SetActive(true);
            }
            else if (DataStorage.current_level != -1)
            {
                Debug.Log((current_level/3) +" 1  " + current_level);
                // Subtracts the number of bonus slots before this slot to get the level index;
                // slot 9 gives 9 - 2 = 7.
                int addition_index = 0;
                if (current_level >= 11)
                    addition_index = 3;
                else if (current_level >= 7)
                    addition_index = 2;
                else if (current_level >= 3)
                    addition_index = 1;

                int selected_level = current_level - addition_index;
                Debug.Log((selected_level / 3) + "  2 " + selected_level);

                // With level_range 4, slot 6 (level 5) offers the unlock dialogue 0, and slot 8
                // (level 6) shows locked dialogue 2.
                if (selected_level <= level_range)
                {
                    DataStorage.current_level = selected_level;
                    DataStorage.bonus_level = -1;
                    Debug.Log(DataStorage.current_level + " Current Level " + DataStorage.bonus_level);
                    Application.LoadLevel(Application.loadedLevel + 1);
                }
                else if (selected_level == level_range + 1)
                    dialogues[0].SetActive(true);
                else
                    dialogues[2].SetActive(true);
            }
            
        }
        else if (name == "Ok")
        {
            dialogues[0].SetActive(false);
            dialogues[1].SetActive(false);
            dialogues[2].SetActive(false);
        }
        else if (name == "Watch")
        {
            WatchVideo();
        }
        else if (name == "Back")
        {
            Application.LoadLevel(Application.loadedLevel -1);
        }
    }
    public void VideoComplete()
    {
        dialogues[0].SetActive(false);
        // Unlocks exactly one more level, then re-centres the strip on it.
        DataStorage.Level(DataStorage.Level() + 1);
        level_range = DataStorage.Level();
        current_level = level_range;
        SetLevelInfo();
        UpdateLevel(0);
    }
    /// <summary>
    /// Regular levels up to level_range show sprite 0, the next one sprite 1 and all later ones
    /// sprite 2. Bonus i unlocks once (i + 1) * 3 &lt;= level_range, matching Select's thresholds
    /// of 3, 6 and 9.
    /// </summary>
    void SetLevelInfo()
    {
        for(int i = 0; i< levels.Length; i++)
        {
            if (i <= level_range)
            {
                levels[i].transform.GetChild(0).gameObject.SetActive(false);
                levels[i].transform.GetChild(1).GetComponent<Image>().sprite = level_status[0];

            }
            else if(i == level_range+1)
            {
                levels[i].transform.GetChild(0).gameObject.SetActive(true);
                levels[i].transform.GetChild(1).GetComponent<Image>().sprite = level_status[1];

            }
            else
            {
                levels[i].transform.GetChild(0).gameObject.SetActive(true);
                levels[i].transform.GetChild(1).GetComponent<Image>().sprite = level_status[2];
            }
        }
        for(int i = 0; i< bonus_levels.Length; i++)
        {
            if ((i + 1) * 3 <= level_range)
            {
                bonus_levels[i].transform.GetChild(0).gameObject.SetActive(false);
                bonus_levels[i].transform.GetChild(1).GetComponent<Image>().sprite = level_status[0];
            }
            else
            {
                bonus_levels[i].transform.GetChild(0).gameObject.SetActive(true);
                bonus_levels[i].transform.GetChild(1).GetComponent<Image>().sprite = level_status[2];
            }
        }
    }
    public void DragBegin()
    {
        // Cancels any pending snap from an earlier drag, so the 2 s timer restarts from the last
        // release.
        StopAllCoroutines();
        select_btn.interactable = false;
    }
    public void DragEnd()
    {
        StartCoroutine(wait());
    }
    /// <summary>
    /// With value 1, the slot nearest middle_point wins, which needs at least ten levels and three
    /// bonus_levels. Otherwise a level number is turned into its slot by adding the bonus slots
    /// before it: level 7 becomes slot 9.
    /// </summary>
    void UpdateLevel(int value)
    {
        float min_distance = 9999;
        float distance = 0;
        if (value == 1)
        {
            int bonus_index = 0, level_index = 0;
            for (int i = 0; i < 13; i++)
            {
                if (i == 3 || i == 7 || i == 11)
                {
                    distance = Vector3.Distance(middle_point.transform.position, bonus_levels[bonus_index].transform.position);
                    bonus_index++;
                }
                else
                {
                    distance = Vector3.Distance(middle_point.transform.position, levels[level_index].transform.position);
                    level_index++;
                }
                if (distance < min_distance)
                {
                    min_distance = distance;
                    current_level = i;
                }
            }
        }
        else if(current_level > 2 && current_level <= 5)
        {
            current_level++;
        }
        else if(current_level >= 6 && current_level < 9)
        {
            current_level += 2;
        }
        else if(current_level >= 9)
        {
            current_level += 3;
        }
        // Slots are 290 units apart. Slot 0 puts the panel at x 1835 and slot 12 at -1645.
        panel.transform.localPosition = new Vector3(1835 - (current_level * 290), -75, 0);
        select_btn.interactable = true;
    }
    IEnumerator wait()
    {
        yield return new WaitForSeconds(2);
        UpdateLevel(1);
    }
    public void WatchVideo()
    {
        RewardedVideoHandler.instance.ShowRewardBasedVideo(RewardedVideoType.LevelReward);
    }
}
