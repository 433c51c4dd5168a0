/*
 * Toggles the sound, music, vibration and control settings, each saved as a PlayerPrefs int where
 * 1 means on. Each toggle reads the saved value, writes its opposite and swaps the matching on/off
 * icons. Sound and music also change the SoundController sources. Start syncs only the sound and
 * music icons from the saved values, and a missing key reads as 0, so it shows as off.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles the buttons in SettingPanel
/// </summary>

public class SettingHandler : MonoBehaviour
{
    public GameObject soundOn, soundOff, musicOn, musicOff, vibrateOn, vibrateOff;
    public GameObject joyStick;
    public static SettingHandler Instance { get; private set; }

    private void Awake()
    {
        // Each Awake overwrites this, so the last one to run wins.
        Instance = this;
    }
    void Start()
    {
        SoundInit();
        MusicInit();
    }
    
    public void ShowSetting()
    {
        gameObject.SetActive(true);
    }
    public void HideSetting()
    {
        gameObject.SetActive(false);
    }
    public void Sound()
    {
        // Any value other than 1, including an unset key, counts as off, so the first press turns
        // sound on.
        if(PlayerPrefs.GetInt("sound") == 1)
        {
            // Muting sets the volume to 0 and leaves the source alone; turning it back on replays
            // it at 0.5.
            SoundController.Instance.soureEffect.volume = 0;
            PlayerPrefs.SetInt("sound", 0);
            soundOn.SetActive(false);
            soundOff.SetActive(true);
        }else
        {
            SoundController.Instance.soureEffect.Play();
            SoundController.Instance.soureEffect.volume = .5f;
            PlayerPrefs.SetInt("sound", 1);
            soundOn.SetActive(true);
            soundOff.SetActive(false);
        }
    }
    public void Music()
    {
        if (PlayerPrefs.GetInt("music") == 1)
        {
            // Same scheme as Sound, applied to the music source.
            SoundController.Instance.sourceMusic.volume = 0;
            PlayerPrefs.SetInt("music", 0);
            musicOn.SetActive(false);
            musicOff.SetActive(true);
        }
        else
        {
            SoundController.Instance.sourceMusic.Play();
            SoundController.Instance.sourceMusic.volume = .5f;
            PlayerPrefs.SetInt("music", 1);
            musicOn.SetActive(true);
            musicOff.SetActive(false);
        }
    }
    public void Vibrate()
    {
        // Only the flag and its icons change here.
        if (PlayerPrefs.GetInt("vibrate") == 1)
        {
            PlayerPrefs.SetInt("vibrate", 0);
            vibrateOn.SetActive(false);
            vibrateOff.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("vibrate", 1);
            vibrateOn.SetActive(true);
            vibrateOff.SetActive(false);
        }
    }
    public void Control()
    {
        // The joystick is visible exactly when the saved value becomes 1.
        if (PlayerPrefs.GetInt("control") == 1)
        {
            PlayerPrefs.SetInt("control", 0);
            joyStick.SetActive(false);
        }
        else
        {
            PlayerPrefs.SetInt("control", 1);
            joyStick.SetActive(true);
        }
    }
    public void SoundInit()
    {
        // Sets the icons only; no volume is touched.
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            soundOn.SetActive(true);
            soundOff.SetActive(false);
        }
        else
        {
            soundOn.SetActive(false);
            soundOff.SetActive(true);
        }
    }
    public void MusicInit()
    {
        if (PlayerPrefs.GetInt("music") == 1)
        {
            musicOn.SetActive(true);
            musicOff.SetActive(false);
        }
        else
        {
            musicOn.SetActive(false);
            musicOff.SetActive(true);
        }
    }

}
