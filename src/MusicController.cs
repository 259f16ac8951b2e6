/*
 * Toggles game audio from a button and keeps three things in step: the "Music" key, the global
 * AudioListener volume and the button sprite.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MusicController : MonoBehaviour
{
    public AudioClip sound;
    public Image muteImage;
    public Sprite musicOn;
    public Sprite musicOff;

    // Use this for initialization
    private void Start()
    {
        // Only the icon is set here; StudioScreen applies the matching volume at startup.
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            muteImage.overrideSprite = musicOn;
        }
        else
        {
            muteImage.overrideSprite = musicOff;
        }
    }

    public void onClick()
    {
        // Needs a GameObject named "Sound Source" that carries an AudioSource; the click plays on
        // it before the toggle.
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(sound);
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            muteImage.overrideSprite = musicOff;
            AudioListener.volume = 0;
            PlayerPrefs.SetInt("Music", 0);
        } else
        {
            muteImage.overrideSprite = musicOn;
            AudioListener.volume = 1;
            PlayerPrefs.SetInt("Music", 1);
        }
    }
}
