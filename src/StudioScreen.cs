/*
 * Runs at startup: applies the inspector debug switches, fills in any missing PlayerPrefs keys
 * with defaults and applies the saved music setting, then loads scene 1 after two seconds. The
 * defaults come after the resets, so resetAllData leaves a fresh save with 20 lives, level 0 and
 * music on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StudioScreen : MonoBehaviour {

    public bool resetAllData;
    public bool resetLevelData;
    public bool resetLifesData;
    public bool levelDebugMode;
    public bool lifeDebugMode;

    // Use this for initialization
    private void Start()
    {
        if(lifeDebugMode)
        {
            PlayerPrefs.SetInt("InfinityLifes",1);
        }

        if(levelDebugMode)
        {
            // Jumps to level 39 with three stars on every level: 40 '3' characters, matching 120 =
            // 40 × 3 stars.
            PlayerPrefs.SetInt("CurrentLevel", 39);
            PlayerPrefs.SetInt("LastUnlockedLevel", 39);
            PlayerPrefs.SetString("CollectedStars", "3333333333333333333333333333333333333333");
            PlayerPrefs.SetInt("StarsCounter", 120);
        }

        if (resetAllData)
        {
            // This runs after the debug switches, so if resetAllData is also set it wipes their
            // values.
            PlayerPrefs.DeleteAll();
        }

        if (resetLevelData)
        {
            PlayerPrefs.SetInt("CurrentLevel", 0);
            PlayerPrefs.SetInt("LastUnlockedLevel", 0);
            PlayerPrefs.SetString("CollectedStars", "");
            PlayerPrefs.SetInt("StarsCounter", 0);
        }

        if (resetLifesData)
        {
            PlayerPrefs.SetInt("LiveCounter", 20);
            PlayerPrefs.SetInt("SecondsToRenew", 0);
        }

        if (!PlayerPrefs.HasKey("Music"))
        {
            PlayerPrefs.SetInt("Music",1);
        }

        if (!PlayerPrefs.HasKey("CurrentLevel"))
        {
            PlayerPrefs.SetInt("CurrentLevel", 0);
        }

        if (!PlayerPrefs.HasKey("LastUnlockedLevel"))
        {
            PlayerPrefs.SetInt("LastUnlockedLevel", 0);
        }

        if (!PlayerPrefs.HasKey("LiveCounter"))
        {
            PlayerPrefs.SetInt("LiveCounter", 20);
        }

        if (!PlayerPrefs.HasKey("InfinityLifes"))
        {
            PlayerPrefs.SetInt("InfinityLifes", 0);
        }

        if (!PlayerPrefs.HasKey("SecondsToRenew"))
        {
            PlayerPrefs.SetInt("SecondsToRenew", 0);
        }

        if (!PlayerPrefs.HasKey("CollectedStars"))
        {
            PlayerPrefs.SetString("CollectedStars", "");
        }

        if (!PlayerPrefs.HasKey("StarsCounter"))
        {
            PlayerPrefs.SetInt("StarsCounter", 0);
        }

        if (!PlayerPrefs.HasKey("WantRate"))
        {
            PlayerPrefs.SetInt("WantRate", 1);
        }

        // Cleared on every start so scene 1 opens normally; Purchaser sets it to 1 when a level is
        // skipped.
        PlayerPrefs.SetInt("ShowLevelSelectMenu", 0);

        if (PlayerPrefs.GetInt("Music") == 1)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }



        StartCoroutine(waitAndLoad());

        
    }

    private IEnumerator waitAndLoad()
    {
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene(1);
    }
}
