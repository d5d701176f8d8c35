/*
 * Runs the main menu. Start creates the DataStorage object from its prefab if no instance exists,
 * shows the banner and start interstitial, and restores the volume sliders and steering highlight
 * from saved values. Buttons reach ControlsHandling by name. MusicVolume and SoundVolume save a
 * slider's value, apply it to the matching AudioSource and swap the on/off icon. Update hides the
 * unlock-all and remove-ads buttons once their stored flags are 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public GameObject data_storage;
    public GameObject []dialogues;
    public GameObject []setting_btns;
    public Sprite setting_btn_unpressed, setting_btn_pressed;
    public GameObject unlock_all;
    public AudioSource []audio_source;
    public AudioClip button_clip;
    public GameObject remove_ad_btn;
    public GameObject[] driving_selection_arrow;
    public Slider music_slider, sound_slider;
    public Image[] music_sound;
    public Sprite[] music_sound_sprites;

    bool music_slider_check, sound_slider_check;
    void Awake ()
    {
        MoPubAds.loadAd(MoPubAds._interstitialOnStartId);
    }
    void Start()
    {
        
        LanletraPlugin.instance.CreatBanner();
        // Instantiated only when DataStorage.instance is null, so the prefab is not added again
        // while an instance exists.
        if(DataStorage.instance == null)
        {
            Debug.Log("instantiate ");
          Instantiate(data_storage);
        }
        // Location 0 shows the interstitial only when AdsCriteria is 1, the flag a gameplay scene
        // raises.
        AdShow(0);
        LanletraPlugin.instance.ShowBanner();
        music_slider.value = DataStorage.MusicVolume();
        sound_slider.value = DataStorage.SoundVolume();
        // Writes the restored slider values back through the setters and applies them to the
        // sources and icons.
        MusicVolume();
        SoundVolume();

        ControlsSwitching(DataStorage.SteeringSelection());
    }
   
    void Update()
    {
        // Checked every frame, so the buttons disappear as soon as a purchase flag changes.
        if (DataStorage.UnlockAll() == 1)
        {
            unlock_all.SetActive(false);
        }
        if (DataStorage.RemoveAds() == 1)
        {
            remove_ad_btn.SetActive(false);
        }
    }
    public void ControlsHandling(string name)
    {
        audio_source[1].PlayOneShot(button_clip);
        if (name == "Play")
        {
            Application.LoadLevel(Application.loadedLevel + 1);
        }
        else if (name == "MoreApp")
        {
            AGameUtils.moreAppsLink();
        }
        else if (name == "Rate")
        {
            AGameUtils.rateUsLink();
        }
        else if (name == "Setting")
        {
            dialogues[0].SetActive(true);
        }
        else if (name == "Sound")
        {
            sound_slider_check = ! sound_slider_check;
            sound_slider.transform.parent.gameObject.SetActive(sound_slider_check);

        }
        else if (name == "Music")
        {
            music_slider_check = ! music_slider_check;
            music_slider.transform.parent.gameObject.SetActive(music_slider_check);
        }
        else if (name == "Exit")
        {
            dialogues[1].SetActive(true);
            AdShow(1);
        }
        else if(name == "0" || name == "1" || name == "2")
        {
            DataStorage.SteeringSelection(int.Parse(name));
            ControlsSwitching(int.Parse(name));
        }
        else if( name == "3")
        {
            // Buttons 3 and 4 store driving choices 0 and 1; arrow 0 marks choice 0 and arrow 1
            // marks choice 1.
            DataStorage.DrivingSelection(0);
            driving_selection_arrow[0].SetActive(true);
            driving_selection_arrow[1].SetActive(false);
        }
        else if (name == "4")
        {
            DataStorage.DrivingSelection(1);
            driving_selection_arrow[1].SetActive(true);
            driving_selection_arrow[0].SetActive(false);
        }
        else if (name == "Quit")
        {
            Application.Quit();
        }
        else if(name == "Game1")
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
        else if(name == "Cancel")
        {
            DeactivePanel();
        }
    }
    public void MusicVolume()
    {
        DataStorage.MusicVolume(music_slider.value);
        audio_source[0].volume = DataStorage.MusicVolume();
        // A volume of exactly 0 shows the muted icon, sprite 0 for music and sprite 2 for sound.
        if(audio_source[0].volume == 0)
        {
            music_sound[0].sprite = music_sound_sprites[0];
        }
        else
        {
            music_sound[0].sprite = music_sound_sprites[1];
        }
    }
    public void SoundVolume()
    {
        DataStorage.SoundVolume(sound_slider.value);
        audio_source[1].volume = DataStorage.SoundVolume();
        if (audio_source[1].volume == 0)
        {
            music_sound[1].sprite = music_sound_sprites[2];
        }
        else
        {
            music_sound[1].sprite = music_sound_sprites[3];
        }
    }
    void DeactivePanel()
    {
        for (int i = 0; i < dialogues.Length; i++)
        {
            dialogues[i].SetActive(false);
        }
    }
    void ControlsSwitching(int value)
    {
        for(int i = 0; i< 3; i++)
        {
            if (i == value)
                setting_btns[i].GetComponent<Image>().sprite = setting_btn_pressed;
            else
                setting_btns[i].GetComponent<Image>().sprite = setting_btn_unpressed;
        }
    }
    void AdShow(int location)
    {
        // Location 1 (the Exit dialogue) always shows the interstitial.
        if(DataStorage.AdsCriteria() == 1 || location == 1)
        {
            MoPubAds.showAd(MoPubAds._interstitialOnStartId);
        }
    }
}
