/*
 * Plays the background music on one AudioSource and one-shot effects on another, and links the two
 * volume sliders to them. Other scripts find it by the "Audio" tag and call PlaySFX with its
 * public clips.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManagerScript : MonoBehaviour
{
    [SerializeField]
    AudioSource musicSource;
    [SerializeField]
    AudioSource SFXSource;

    public AudioClip background, running, jump, pause, unpause;

    [SerializeField]
    Slider musicSlider;
    [SerializeField]
    Slider sfxSlider;

    void Start()
    {
        musicSource.clip = background;
        musicSource.Play();

        // The slider listeners are only added once Start runs, so slider moves before that do not
        // change volume; AudioSource.volume takes 0 to 1.
        musicSlider.onValueChanged.AddListener(SetMusicVolume);
        sfxSlider.onValueChanged.AddListener(SetSFXVolume);
    }

    public void PlaySFX(AudioClip clip)
    {
        SFXSource.PlayOneShot(clip);
    }

    public void SetMusicVolume(float value)
    {
        musicSource.volume = value;
    }

    public void SetSFXVolume(float value)
    {
        SFXSource.volume = value;
    }

    /// <summary>
    /// True pauses the music and false resumes it from where it stopped.
    /// </summary>
    public void BackMusic(bool status)
    {
        if (status)
        {
            musicSource.Pause();
        }
        else
        {
            musicSource.UnPause();
        }
    }
}
