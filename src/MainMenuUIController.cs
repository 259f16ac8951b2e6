/*
 * Runs the main menu, which moves to level select, leaves the app after a native confirm dialog,
 * and opens social, store, rating and music pages, each logged to analytics where that call
 * exists. The settings and credits views are children of this object, switched by index: child 1
 * is the main panel, 2 is settings and 3 is credits. The back buttons reverse each switch.
 * Restoring purchases is passed to `Purchaser`.
 */
using TheNextFlow.UnityPlugins;
using UnityEngine;

public class MainMenuUIController : MonoBehaviour
{
    public AudioClip buttonSound;
    public GameObject levelSelectObject;

    public void onClickPlay()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        gameObject.SetActive(false);
        levelSelectObject.SetActive(true);
    }

    public void onClickQuit()
    {

        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        
        // A native two-button dialog: "Sure" quits the app and "Nope" only logs.
        MobileNativePopups.OpenAlertDialog("Quit", "Is it a good idea?",
           "Sure", "Nope",
           () => Application.Quit(),
           () => Debug.Log("Nope was pressed")
       );
    }

    public void onClickSettings()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        // Shows settings in place of the main panel, child 1 to child 2.
        gameObject.transform.GetChild(1).gameObject.SetActive(false);
        gameObject.transform.GetChild(2).gameObject.SetActive(true);
    }

    public void onClickBackInSettings()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        gameObject.transform.GetChild(1).gameObject.SetActive(true);
        gameObject.transform.GetChild(2).gameObject.SetActive(false);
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

    public void onClickRate()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        AnalitycsManager.instance.reportSocialButtonsClick("Rate");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplegamestudio.dotgame");
    }

    public void onClickCredits()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        // Shows credits in place of settings, which are child 2, so credits open only from inside
        // settings.
        gameObject.transform.GetChild(2).gameObject.SetActive(false);
        gameObject.transform.GetChild(3).gameObject.SetActive(true);
    }

    public void onClickRestoreIAP()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        Purchaser.instance.RestorePurchases();
    }

    public void onClickMoreFun()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }

    public void onClickBackInCredits()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        gameObject.transform.GetChild(2).gameObject.SetActive(true);
        gameObject.transform.GetChild(3).gameObject.SetActive(false);
    }

    public void onClickSoundcloud()
    {
        GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(buttonSound, 1.0f);
        Application.OpenURL("https://soundcloud.com/examplemusician");
    }
}
