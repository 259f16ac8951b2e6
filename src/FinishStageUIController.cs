/*
 * Shows the end-of-level screen: it awards one to three stars, animates them, saves the result and
 * offers retry, menu, next-level and share buttons. When the screen starts it scores the run from
 * the level's time and line limits, the time and line count the run recorded, and the player's
 * saved progress. It then writes the star count into a per-level digit string and a running total,
 * and unlocks the next level. `switchOn` must be called by the play UI to hide that UI, blur the
 * camera and show this panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class FinishStageUIController : MonoBehaviour
{
    public AudioClip buttonSound;
    public AudioClip starSound;
    public GameObject[] stars;
    public Sprite starSprite;
    public LifePopUpUIController lifePopUp;
    public PlayModeUIController playModeUI;
    public GameObject cameraObj;
    public GameObject nextLevel;

    void Start()
    {
        ScreenshotShareManager.instance.createThumbnail();
        gainStars();
    }

    /// <summary>
    /// Hides the play controls and blurs the scene behind the panel. From level index 39 onward the
    /// next-level button is hidden, because `onClickNext` only advances below 39.
    /// </summary>
    public void switchOn()
    {
        playModeUI.switchOff();
        cameraObj.GetComponent<BlurOptimized>().enabled = true;
        gameObject.SetActive(true);

        if (PlayerPrefs.GetInt("CurrentLevel") >= 39)
        {
            nextLevel.SetActive(false);
        }
    }

    public void switchOff()
    {
        gameObject.SetActive(false);
        cameraObj.GetComponent<BlurOptimized>().enabled = false;
    }

    /// <summary>
    /// The first star is always given and shown at once. Stars 1 and 2 are revealed later by
    /// `starAnim` even when not earned; only an earned star gets `starSprite`, so an unearned one
    /// keeps the image's default sprite.
    /// </summary>
    void gainStars()
    {
        int earnedStars = 0;
        int levelToPlay = PlayerPrefs.GetInt("CurrentLevel");
        int timeLimit = LevelLimits.instance.getTimeLimit(levelToPlay);
        int lineLimit = LevelLimits.instance.getLineLimit(levelToPlay);
        float timeResult = timeLimit - TimeSummaryTextManager.timeGained;
        int lineResult = LineDrawing.lineCount;
        string collectedStars = PlayerPrefs.GetString("CollectedStars");

        stars[0].GetComponent<Image>().sprite = starSprite;
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(starSound, 1.0f);
        stars[0].SetActive(true);
        earnedStars++;

        // `timeGained` is the time left on the countdown, so this compares the time taken, rounded
        // to one decimal, with the limit. For example, limit 60 and `timeGained` 12.34 give 47.66,
        // which rounds to 47.7, and 47.7 <= 60 earns the star.
        if (System.Math.Round(timeResult, 1) <= timeLimit)
        {
            stars[1].GetComponent<Image>().sprite = starSprite;
            earnedStars++;
        }

        StartCoroutine(starAnim(1));

        if (lineResult <= lineLimit)
        {
            stars[2].GetComponent<Image>().sprite = starSprite;
            earnedStars++;
        }

        StartCoroutine(starAnim(2));

        // "CollectedStars" holds one digit per level, indexed by level number. The newest level
        // has no digit yet, so it is appended; this relies on the string's length equal to that
        // level's index.
        if (levelToPlay == PlayerPrefs.GetInt("LastUnlockedLevel"))
        {
            PlayerPrefs.SetString("CollectedStars", collectedStars + earnedStars.ToString());
            PlayerPrefs.SetInt("StarsCounter", PlayerPrefs.GetInt("StarsCounter") + earnedStars);
        }
        else
        {
            // On a replay, the stored digit is replaced only by a better score, and the total
            // grows by the difference. For example, stored 1 and earned 3 turns "21" into "23" and
            // adds 2 to "StarsCounter".
            int checkedStars = int.Parse(collectedStars[levelToPlay].ToString());
            string newCollectedStars = string.Empty;
            if (checkedStars < earnedStars)
            {
                for (int i = 0; i < collectedStars.Length; i++)
                {
                    if (i == levelToPlay)
                    {
                        newCollectedStars += earnedStars.ToString();
                    }
                    else
                    {
                        newCollectedStars += collectedStars[i];
                    }
                }
                PlayerPrefs.SetString("CollectedStars", newCollectedStars);
                PlayerPrefs.SetInt("StarsCounter", PlayerPrefs.GetInt("StarsCounter") + earnedStars - checkedStars);
            }
        }

        // Only a first clear reports analytics and unlocks the next level. The <= 39 check stops
        // the increment after index 39, so "LastUnlockedLevel" can reach 40 at most.
        if (PlayerPrefs.GetInt("CurrentLevel") >= PlayerPrefs.GetInt("LastUnlockedLevel"))
        {
            Debug.Log("Report level finished!");
            AnalitycsManager.instance.reportCompleteLevelEvent(PlayerPrefs.GetInt("CurrentLevel"), earnedStars, timeResult, lineResult);
            if (PlayerPrefs.GetInt("CurrentLevel") <= 39)
            {
                PlayerPrefs.SetInt("LastUnlockedLevel", PlayerPrefs.GetInt("CurrentLevel") + 1);
            }
        }
    }

    /// <summary>
    /// Waits 0.5 s per index, so star 1 appears at 0.5 s and star 2 at 1.0 s, each with its own
    /// sound.
    /// </summary>
    IEnumerator starAnim(int starIndex)
    {
        yield return new WaitForSeconds(0.5f * starIndex);
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(starSound, 1.0f);
        stars[starIndex].SetActive(true);
    }

    public void onClickRetry()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        SceneManager.LoadScene(2);
    }

    /// <summary>
    /// Saves the lives state before leaving. The flag is set after `LoadScene` but still takes
    /// effect, because Unity finishes the load on the next frame, so the menu scene reads the flag
    /// set to 1 and opens on level select.
    /// </summary>
    public void onClickBackMenu()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        LiveRenewTextManager.instance.publicSave();
        SceneManager.LoadScene(1);
        PlayerPrefs.SetInt("ShowLevelSelectMenu", 1);
    }

    public void onClickNext()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        if (PlayerPrefs.GetInt("CurrentLevel") < 39)
        {
            PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel") + 1);
            SceneManager.LoadScene(2);
        }
    }

    public void onClickShare()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        ScreenshotShareManager.instance.shareScreenshotAndroid();
    }
}
