/*
 * Toggles background music mute and the button sprite, keeping the choice in PlayerPrefs under
 * SOUND as 1 for on and -1 for off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundSettings : MonoBehaviour
{

    public static SoundSettings instance;
    public AudioSource music;
    public AudioSource buttonSound;
    public static string SOUND = "SOUND";
    public bool soundMute;
    public Sprite soundOnSprite;
    public Sprite soundOffSprite;
    

    void Awake()
    {
        instance = this;
        // An unset key reads as 0, so the first run stores sound as on.
        if (PlayerPrefs.GetInt(SOUND) == 0)
        {
            PlayerPrefs.SetInt(SOUND, 1);
        }
        else if (PlayerPrefs.GetInt(SOUND) < 0)
            soundOff();
    }

    /// <summary>
    /// Flips between the two states based on soundMute.
    /// </summary>
    public void changeSound()
    {
        if (soundMute)
        {
            soundOn();
        }
        else
        {
            soundOff();
        }
    }

    public void soundOn()
    {
        soundMute = false;
        PlayerPrefs.SetInt(SOUND, 1);
        GetComponent<Image>().sprite = soundOnSprite;
        music.mute = false;
    }

    public void soundOff()
    {
        soundMute = true;
        PlayerPrefs.SetInt(SOUND, -1);
        GetComponent<Image>().sprite = soundOffSprite;
        music.mute = true;
    }
}
