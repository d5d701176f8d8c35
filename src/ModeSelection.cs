/*
 * Runs mode selection. Career stores mode 0. Free mode needs the FreeMode flag that GameManager
 * sets after level 9; it then stores mode 1 with bonus_level -1 so the level scene treats it as a
 * regular run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ModeSelection : MonoBehaviour
{
    public GameObject lock_img, lock_dialogue;
    public AudioSource[] audio_source;
    public AudioClip button_clip;
	void Start ()
    {
        audio_source[0].volume = DataStorage.MusicVolume();
        audio_source[1].volume = DataStorage.SoundVolume();

        if (DataStorage.FreeMode() != 1)
            lock_img.SetActive(true);
    }
	public void ControlsHandling(string name)
    {
        audio_source[1].PlayOneShot(button_clip);
        if (name=="Career")
        {
            DataStorage.current_mode = 0;
            Application.LoadLevel(Application.loadedLevel + 1);
        }
        else if(name == "Free")
        {
            if (DataStorage.FreeMode() != 1)
                lock_dialogue.SetActive(true);
            else 
            {
                DataStorage.current_mode = 1;
                DataStorage.bonus_level = -1;
                Application.LoadLevel(Application.loadedLevel + 1);
            }
                
        }
        else if(name== "Ok")
        {
            lock_dialogue.SetActive(false);
        }
        else if (name == "Back")
        {
            Application.LoadLevel(Application.loadedLevel - 1);
        }
    }
}
