/*
 * Runs the out-of-lives pop-up, used both on the level-select screen and during play. Which of the
 * object references are set tells the pop-up which scene it is in: `levelSelectObject` means level
 * select, and `playModeObject` with `finishStageObject` means play. Closing the pop-up or
 * finishing a rewarded ad returns to the screen that fits that scene. The ad button is enabled
 * once, in `Start`, from ad readiness. Buying infinite lives goes through `Purchaser`. Every path
 * out calls `switchOFF`, which resets `Time.timeScale` to 1 after play-mode retry paused it.
 */
using UnityEngine.Advertisements;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityEngine.SceneManagement;

public class LifePopUpUIController : MonoBehaviour
{
    public AudioClip buttonSound;
    public static LifePopUpUIController instance;
    public GameObject cameraObj;
    public GameObject levelSelectObject;
    public GameObject playModeObject;
    public GameObject finishStageObject;
    public GameObject adReadyObject;
    public GameObject adNotReadyObject;
    public Button adBtn;
    private string zoneId;
    private int lifesToAddByAd = 5;

    /// <summary>
    /// Only the first pop-up to wake becomes the static instance; later ones leave it unchanged.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        if (Advertisement.IsReady(zoneId))
        {
            adReadyObject.SetActive(true);
            adBtn.interactable = true;
        }
        else
        {
            adNotReadyObject.SetActive(true);
            adBtn.interactable = false;
        }
    }

    public void switchON()
    {
        gameObject.SetActive(true);
        // The blur is touched only when a camera is assigned.
        if (cameraObj != null)
        {
            cameraObj.GetComponent<BlurOptimized>().enabled = true;
        }
    }

    public void switchOFF()
    {
        gameObject.SetActive(false);
        if (cameraObj != null)
        {
            cameraObj.GetComponent<BlurOptimized>().enabled = false;
        }
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// In play, owners of infinite lives go back to playing. Everyone else is sent to the menu
    /// scene, opening on level select.
    /// </summary>
    public void onClickClose()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        if (levelSelectObject != null)
        {
            switchOFF();
            levelSelectObject.SetActive(true);
        }
        else if (playModeObject != null && finishStageObject != null)
        {
            if(PlayerPrefs.GetInt("InfinityLifes") == 1)
            {
                switchOFF();
                playModeObject.SetActive(true);
            }
            else
            {
                switchOFF();
                PlayerPrefs.SetInt("ShowLevelSelectMenu", 1);
                SceneManager.LoadScene(1);
            }       
        }
    }

    public void onClickIAP()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        AnalitycsManager.instance.reportIAPStarted("infinity_lifes");
        Purchaser.instance.BuyProductInfinityLifes();
    }

    public void onClickAd()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        // An empty id is turned into null before the readiness check and `Show`.
        if (string.IsNullOrEmpty(zoneId))
        {
            zoneId = null;
        }
        var options = new ShowOptions { resultCallback = HandleShowResult };

        if (Advertisement.IsReady(zoneId))
        {
            Advertisement.Show(zoneId, options);
        }
    }

    /// <summary>
    /// Only a finished video rewards the player: five lives, each paired with a cut to the renew
    /// timer, and then a return to the current screen. A skipped or failed video only logs, and the
    /// pop-up stays open.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed.");
                for(int i =0; i < lifesToAddByAd; i++)
                {
                    LiveRenewTextManager.instance.addLive();
                    LiveRenewTextManager.instance.substractSecondsToRenew();
                }
                if (levelSelectObject != null)
                {
                    switchOFF();
                    levelSelectObject.SetActive(true);
                }
                else if (playModeObject != null && finishStageObject != null)
                {
                    switchOFF();
                    playModeObject.SetActive(true);
                }
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
    }
}
