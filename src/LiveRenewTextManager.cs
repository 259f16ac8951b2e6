/*
 * Runs the lives regeneration timer: secondsToRenew is the time until all lives are back, one life
 * per lifeRespawnTimeInSec seconds, shown as minutes and seconds, "full" or "infinity". The
 * remaining seconds and a wall-clock timestamp are stored in PlayerPrefs on disable, pause and
 * quit. On enable or resume, loadTime subtracts the real time elapsed since then and rebuilds
 * LiveCounter from what is left. loseLive and substractSecondsToRenew move the timer by one
 * interval, and every life change is skipped while InfinityLifes is 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LiveRenewTextManager : MonoBehaviour {

    public static LiveRenewTextManager instance;

    /// <summary>
    /// Cap for LiveCounter: addLive stops here, and loadTime resets the counter to it once the
    /// timer has run out.
    /// </summary>
    private const int MAX_LIVES = 20;
    private float secondsToRenew;
    private DateTime currentDate;

    private Text textObj;

    private int lifeRespawnTimeInSec=60;

    // Use this for initialization
    void Awake () {
        if (instance == null)
        {
            instance = this;
        }

        textObj = GetComponent<Text>();
	}

    private void OnEnable()
    {
        publicLoad();
    }

    private void OnDisable()
    {
        publicSave();
    }

    void FixedUpdate() {
        if (PlayerPrefs.GetInt("InfinityLifes") == 1)
        {
            textObj.text = "infinity";
        }
        else
        {
            if (secondsToRenew <= 0)
            {
                textObj.text = "full";
            }
            else
            {

                secondsToRenew -= Time.deltaTime;
                textObj.text = (int)secondsToRenew / 60 + " m " + (int)secondsToRenew % 60 + " s";


                // With secondsToRenew at 125.0 the label reads "2 m 5 s". When the countdown
                // reaches 120.x, the truncated 120 is a multiple of 60, so a life is added and the
                // field is snapped to 120; the next tick (119.x) then adds nothing. The last
                // interval ends the same way at 0.x, after which the "full" branch runs.
                if (((int)secondsToRenew) % lifeRespawnTimeInSec == 0)
                {
                    addLive();
                    secondsToRenew = (int)secondsToRenew;
                }
            }
        }
    }

    /// <summary>
    /// Takes one life and adds one interval to the timer. The timer and a fresh timestamp are saved
    /// both before and after, so a later loadTime measures elapsed time from this moment.
    /// </summary>
    public void loseLive()
    {
        if (PlayerPrefs.GetInt("InfinityLifes") != 1)
        {
            Debug.Log("odjeto zycie!");

            Debug.Log(secondsToRenew + " in lose");
            saveSecondsToRenew();
            saveTime();

            secondsToRenew += lifeRespawnTimeInSec;
            PlayerPrefs.SetInt("LiveCounter", PlayerPrefs.GetInt("LiveCounter") - 1);
            PlayerPrefs.SetInt("SecondsToRenew", PlayerPrefs.GetInt("SecondsToRenew") + lifeRespawnTimeInSec);

            saveSecondsToRenew();
            saveTime();
        }
    }

    /// <summary>
    /// Raises LiveCounter by one up to MAX_LIVES without touching the timer.
    /// </summary>
    public void addLive()
    {
        if(PlayerPrefs.GetInt("InfinityLifes") != 1)
        {
            if (PlayerPrefs.GetInt("LiveCounter") < MAX_LIVES)
            {
                PlayerPrefs.SetInt("LiveCounter", PlayerPrefs.GetInt("LiveCounter") + 1);
                Debug.Log("Dodano zycie");
            }
            else
            {
                Debug.Log("Limit zyc wykorzystany");
            }
        }
    }

    /// <summary>
    /// Removes one interval from the timer, both in memory and in the stored key, only while lives
    /// are finite and below the cap.
    /// </summary>
    public void substractSecondsToRenew()
    {
        if (PlayerPrefs.GetInt("InfinityLifes") != 1 && PlayerPrefs.GetInt("LiveCounter") < MAX_LIVES)
        {
            secondsToRenew -= lifeRespawnTimeInSec;
            PlayerPrefs.SetInt("SecondsToRenew", PlayerPrefs.GetInt("SecondsToRenew") - lifeRespawnTimeInSec);
        }
        
    }

    private void saveSecondsToRenew()
    {
        PlayerPrefs.SetInt("SecondsToRenew", (int)secondsToRenew);
    }

    private void loadTime()
    {

        // A missing timestamp is seeded with the current time, so the first measured gap is about
        // zero.
        if (!PlayerPrefs.HasKey("TimeString"))
        {
            PlayerPrefs.SetString("TimeString", System.DateTime.Now.ToBinary().ToString());
        }

        currentDate = System.DateTime.Now;
        DateTime oldDate = DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString("TimeString")));
        TimeSpan difference = currentDate.Subtract(oldDate);
        secondsToRenew -= (float)difference.TotalSeconds;

        if (secondsToRenew < 0)
        {
            secondsToRenew = 0;
            PlayerPrefs.SetInt("LiveCounter", MAX_LIVES);
            
        } else
        {
            // With 150 s left, 150 / 60 = 2 whole intervals plus the one in progress makes 3
            // missing lives, so LiveCounter becomes 20 - 3 = 17.
            PlayerPrefs.SetInt("LiveCounter", MAX_LIVES - (((int)secondsToRenew / lifeRespawnTimeInSec) + 1));
        }
    }

    public void publicLoad()
    {
        secondsToRenew = PlayerPrefs.GetInt("SecondsToRenew");
        loadTime();
    }

    public void publicSave()
    {
        saveSecondsToRenew();
        saveTime();
    }

    private void saveTime()
    {
        PlayerPrefs.SetString("TimeString", System.DateTime.Now.ToBinary().ToString());
    }

    private void OnApplicationQuit()
    {
        saveSecondsToRenew();
        saveTime();
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            saveSecondsToRenew();
            saveTime();
        } else
        {

            // On resume, re-acquires the instance and the Text reference and reloads the timer the
            // same way OnEnable does.
            if (instance == null)
            {
                instance = this;
            }

            textObj = GetComponent<Text>();

            secondsToRenew = PlayerPrefs.GetInt("SecondsToRenew");
            loadTime();
        }
    }
}
