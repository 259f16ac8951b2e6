/*
 * Runs the level-select screen, which shows levels on pages of 20 (`stages`). On it the player
 * pages with arrows, sees earned stars and the star total, and starts a level, spending a life
 * unless infinite lives are owned. `Awake` picks the page holding "CurrentLevel" before `Start`
 * draws it, so the first redraw uses the right page. `updateAllThings` refreshes every
 * page-dependent element together and runs again after each arrow press. `revealUnlockedLevels`
 * reads "LastUnlockedLevel" and the "CollectedStars" digit string to mark open levels and fill
 * their stars. With no lives left, control passes to `LifePopUpUIController`.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectUIController : MonoBehaviour
{
    public AudioClip buttonSound;
    /// <summary>
    /// The page count: it bounds `currentStage` and decides when the right arrow hides.
    /// </summary>
    private const int NUMBER_OF_STAGES = 3;
    public LifePopUpUIController lifePopUp;
    public GameObject backgroundObject;
    public GameObject mainMenuObject;
    public GameObject[] stages;
    public GameObject[] levelsObject;
    public Sprite[] stagesBackground;
    public Sprite fullStar;
    public GameObject rightArrow;
    public GameObject leftArrow;
    public GameObject pageText;
    public GameObject starsText;
    private int currentStage;

    /// <summary>
    /// Maps a 0-based level to its page: 0-19 is page 0, 20-39 is page 1, 40-59 is page 2. Higher
    /// values leave the field at its default 0.
    /// </summary>
    private void Awake()
    {
        var level = PlayerPrefs.GetInt("CurrentLevel");

        if(level <= 19)
        {
            currentStage = 0;
        }
        else if(level <= 39)
        {
            currentStage = 1;
        }
        else if(level <= 59)
        {
            currentStage = 2;
        }
    }

    void Start()
    {
        updateAllThings();
        revealUnlockedLevels();
    }

    /// <summary>
    /// Saves the lives state and clears the flag, so a later reload of the menu scene opens on the
    /// main menu instead of level select.
    /// </summary>
    public void onClickHome()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        gameObject.SetActive(false);
        mainMenuObject.SetActive(true);
        LiveRenewTextManager.instance.publicSave();
        PlayerPrefs.SetInt("ShowLevelSelectMenu", 0);
    }

    public void onClickFB()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        AnalitycsManager.instance.reportSocialButtonsClick("Facebook");
        Application.OpenURL("https://www.facebook.com/examplegamestudio");
    }

    public void onClickTwitter()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        AnalitycsManager.instance.reportSocialButtonsClick("Twitter");
        Application.OpenURL("https://twitter.com/examplegamestudio");
    }

    public void onClickRightArrow()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        if (currentStage < NUMBER_OF_STAGES - 1)
        {
            currentStage++;
            updateAllThings();
        }
    }

    public void onClickLeftArrow()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        if (currentStage > 0)
        {
            currentStage--;
            updateAllThings();
        }
    }

    private void updateAllThings()
    {
        activateProperStage(currentStage);
        updateStageBackground(currentStage);
        checkArrowAvailability(currentStage);
        updatePageNumber(currentStage);
        updateStarsCounter();
    }

    private void updateStarsCounter()
    {
        // Shows the saved total against a fixed 120, i.e. 40 levels with 3 stars each.
        starsText.GetComponent<Text>().text = PlayerPrefs.GetInt("StarsCounter") + " / 120";
    }

    private void updatePageNumber(int index)
    {
        // Displays the page 1-based. For example, index 1 with three stage objects reads "2 / 3".
        pageText.GetComponent<Text>().text = (index + 1) + " / " + stages.Length;
    }

    private void updateStageBackground(int index)
    {
        backgroundObject.GetComponent<SpriteRenderer>().sprite = stagesBackground[index];
    }

    /// <summary>
    /// The arrows are set by page position: the first page hides the left arrow, the last page
    /// (`NUMBER_OF_STAGES - 1`) hides the right one, and middle pages show both.
    /// </summary>
    private void checkArrowAvailability(int index)
    {
        if(index == 0)
        {
            leftArrow.SetActive(false);
            rightArrow.SetActive(true);
        }
        else if(index == NUMBER_OF_STAGES - 1)
        {
            leftArrow.SetActive(true);
            rightArrow.SetActive(false);
        }
        else
        {
            leftArrow.SetActive(true);
            rightArrow.SetActive(true);
        }
    }

    private void activateProperStage(int index)
    {
        for(int i = 0; i < stages.Length; i++)
        {
            if(i == index)
            {
                stages[i].SetActive(true);
            }
            else
            {
                stages[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Takes a 0-based level. Before loading, it swaps the two children under child 1 of stage 0 or
    /// 1; pages past index 39 get no swap. With "InfinityLifes" set to 1 the level loads for free.
    /// Otherwise one life is spent through `loseLive` before loading, and with zero lives this
    /// screen hides and the life pop-up opens instead.
    /// </summary>
    private void loadLevel(int level)
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        if (PlayerPrefs.GetInt("InfinityLifes") == 1)
        {
            if (level <= 19)
            {
                stages[0].transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(false);
                stages[0].transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            if (level <= 39)
            {
                stages[1].transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(false);
                stages[1].transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(true);
            }

            PlayerPrefs.SetInt("CurrentLevel", level);
            SceneManager.LoadScene(2);
        }
        else
        {
            if (PlayerPrefs.GetInt("LiveCounter") > 0)
            {

                if (level <= 19)
                {
                    stages[0].transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(false);
                    stages[0].transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(true);
                }
                else
                if (level <= 39)
                {
                    stages[1].transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(false);
                    stages[1].transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(true);
                }

                PlayerPrefs.SetInt("CurrentLevel", level);
                LiveRenewTextManager.instance.loseLive();
                SceneManager.LoadScene(2);
            }
            else
            {
                Debug.LogError("BRAK ZYC");
                gameObject.SetActive(false);
                lifePopUp.switchON();
            }
        }
    }

    /// <summary>
    /// Buttons pass a 1-based number. A level opens only if its index is at or below
    /// "LastUnlockedLevel"; for example, with 4 unlocked, buttons 1 to 5 work.
    /// </summary>
    public void onClickLevel(int level)
    {
        if(level - 1 <= PlayerPrefs.GetInt("LastUnlockedLevel"))
        {
            loadLevel(level - 1);
        }
    }

    /// <summary>
    /// Opens levels 0 through "LastUnlockedLevel", capped at 40 entries. Each one gets the two
    /// children under child 1 swapped to their unlocked state. Every opened level except the newest
    /// also shows its three star slots (children 2-4), filled from its digit. For example, "312"
    /// with last unlocked 3 gives three stars, one star, two stars, and no slots on level 3.
    /// </summary>
    private void revealUnlockedLevels()
    {
        int lastUnlocked = PlayerPrefs.GetInt("LastUnlockedLevel") + 1;
        string checkedStars = PlayerPrefs.GetString("CollectedStars");

        for(int i = 0; i < lastUnlocked; i++)
        {
            if (i < 40)
            {
                levelsObject[i].transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(true);
                levelsObject[i].transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(false);

                if (i != lastUnlocked - 1)
                {
                    levelsObject[i].transform.GetChild(2).gameObject.SetActive(true);
                    levelsObject[i].transform.GetChild(3).gameObject.SetActive(true);
                    levelsObject[i].transform.GetChild(4).gameObject.SetActive(true);

                    // The first slot is always full for a cleared level. A "2" fills the second
                    // slot, and a "3" fills the second and third.
                    levelsObject[i].transform.GetChild(2).gameObject.GetComponent<Image>().sprite = fullStar;
                    if (string.Compare(checkedStars[i].ToString(), "2") == 0)
                    {
                        levelsObject[i].transform.GetChild(3).gameObject.GetComponent<Image>().sprite = fullStar;
                    }
                    else if (string.Compare(checkedStars[i].ToString(), "3") == 0)
                    {
                        levelsObject[i].transform.GetChild(3).gameObject.GetComponent<Image>().sprite = fullStar;
                        levelsObject[i].transform.GetChild(4).gameObject.GetComponent<Image>().sprite = fullStar;
                    }
                }
            }
        }
    }
}
