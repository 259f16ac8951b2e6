/*
 * Runs the skip-level pop-up. It pauses the game while open and lets the player skip the current
 * level either through an in-app purchase via `Purchaser` or by spending 30 saved stars.
 * `switchOFF` resumes play and restores the title that a failed star payment changes.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;

public class SkipLevelUIController : MonoBehaviour
{
    public AudioClip buttonSound;
    public GameObject cameraObj;
    public GameObject playModeObj;
    public Text titleSkipText;

    public void switchON()
    {
        cameraObj.GetComponent<BlurOptimized>().enabled = true;
        playModeObj.SetActive(false);
        gameObject.SetActive(true);
        Time.timeScale = 0;
    }

    public void switchOFF()
    {
        cameraObj.GetComponent<BlurOptimized>().enabled = false;
        titleSkipText.text = "wanna skip?";
        gameObject.SetActive(false);
        playModeObj.SetActive(true);
        Time.timeScale = 1;
    }

    public void onClickQuit()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        switchOFF();
    }

    public void onClickBuyForCash()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        AnalitycsManager.instance.reportIAPStarted("skip_level");
        Purchaser.instance.BuyProductSkipLevel();
    }

    public void onClickBuyForStars()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        AnalitycsManager.instance.reportIAPStarted("skip_level_stars");
        int stars = PlayerPrefs.GetInt("StarsCounter");
        // A skip costs 30 stars and then credits the level with 3, for a net 27. For example, 45
        // goes to 15 and then to 18. The '3' is appended as the newest level's digit, which fits
        // because the skip button only shows on that level.
        if (stars >= 30)
        {
            stars -= 30;
            PlayerPrefs.SetInt("StarsCounter", stars);
            int earnedStars = 3;
            string collectedStars = PlayerPrefs.GetString("CollectedStars");
            PlayerPrefs.SetInt("LastUnlockedLevel", PlayerPrefs.GetInt("CurrentLevel") + 1);
            PlayerPrefs.SetString("CollectedStars", collectedStars + earnedStars.ToString());
            PlayerPrefs.SetInt("StarsCounter", PlayerPrefs.GetInt("StarsCounter") + earnedStars);
            AnalitycsManager.instance.reportIAPPurchased("skip_level_stars");

            PlayerPrefs.SetInt("ShowLevelSelectMenu", 1);
            // `timeScale` persists across scene loads, so the pause set by `switchON` is cleared
            // before returning to level select.
            Time.timeScale = 1;
            SceneManager.LoadScene(1);
        }
        else
        {
            titleSkipText.text = "not enough stars!";
        }
    }
}
