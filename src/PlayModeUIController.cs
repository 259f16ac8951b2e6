/*
 * Runs the in-game controls: retry, back to menu and skip level. Retry follows the same life rules
 * as level select. With no lives left it pauses time and opens the life pop-up, whose close resets
 * the time scale.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.SceneManagement;

public class PlayModeUIController : MonoBehaviour
{
    public AudioClip buttonSound;
    public LifePopUpUIController lifePopUp;
    public SkipLevelUIController skipLevel;
    public GameObject skipButton;

    void Start()
    {
        // Skipping is offered only on the newest unlocked level, which is what
        // `SkipLevelUIController` expects when it appends a star digit.
        if (PlayerPrefs.GetInt("CurrentLevel") == PlayerPrefs.GetInt("LastUnlockedLevel"))
        {
            skipButton.SetActive(true);
        }
    }

    public void switchOn()
    {
        gameObject.SetActive(true);
    }

    public void switchOff()
    {
        gameObject.SetActive(false);
    }

    public void onClickRetry()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        if (PlayerPrefs.GetInt("InfinityLifes") == 1)
        {
            SceneManager.LoadScene(2);
        }
        else if (PlayerPrefs.GetInt("LiveCounter") > 0)
        {
            LiveRenewTextManager.instance.loseLive();
            SceneManager.LoadScene(2);
        }
        else
        {
            Debug.LogError("BRAK ZYC");
            switchOff();
            // Game time stays frozen behind the pop-up until `LifePopUpUIController.switchOFF`
            // sets it back to 1.
            Time.timeScale = 0;
            lifePopUp.switchON();
        }
    }

    public void onClickBackMenu()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        SceneManager.LoadScene(1);
        PlayerPrefs.SetInt("ShowLevelSelectMenu", 1);
    }

    public void onClickSkipLevel()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        skipLevel.switchON();
    }
}
