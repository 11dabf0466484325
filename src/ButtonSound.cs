/*
 * Loads the sound setting from PlayerPrefs into the static SoundOn flag that AudioGun reads, and
 * lets a button toggle it, save it and show it as an icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour
{
    public static bool SoundOn = false;

    public Image SoundIcon;

    public Sprite SoundOffIcon;
    public Sprite SoundOnIcon;
    // Use this for initialization
    void Awake()
    {
        // A missing key defaults to 1, so sound starts on until it is turned off.
        SoundOn = PlayerPrefs.GetInt("S_Sound", 1) == 1;

        UpdateIcon();
    }

    public void OnButtonPressed()
    {
        ToggleSound();

        AudioGun.Shoot(AudioGun.Instance.acButton, 1,0.8f);
    }

    public static bool LoadSoundOn()
    {
        return SoundOn = PlayerPrefs.GetInt("S_Sound", 1) == 1;
    }

    void ToggleSound()
    {
        SoundOn = !SoundOn;
        PlayerPrefs.SetInt("S_Sound", SoundOn ? 1 : 0);

        UpdateIcon();
    }

    private void UpdateIcon()
    {
        SoundIcon.sprite = SoundOn ? SoundOnIcon : SoundOffIcon;
    }
}
