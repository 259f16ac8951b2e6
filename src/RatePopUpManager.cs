/*
 * Asks for a rating on levels stored as 19 or 39 (shown as 20 and 40), but only while that level
 * is the furthest unlocked and WantRate is still 1.
 */
using UnityEngine;
using TheNextFlow.UnityPlugins;

public class RatePopUpManager : MonoBehaviour {

    // Use this for initialization
    void Start () {
        int level = PlayerPrefs.GetInt("CurrentLevel");
        int lastUnlockedLevel = PlayerPrefs.GetInt("LastUnlockedLevel");

        if (level == lastUnlockedLevel)
        {
            if (level == 19 || level == 39)
            {
                // This brace-less if guards only the dialog call. "Sure" opens the store page and
                // "No way" both set WantRate to 0, so the prompt never returns; "Later" leaves it
                // at 1, so the prompt can show again.
                if(PlayerPrefs.GetInt("WantRate")==1)
                MobileNativePopups.OpenAlertDialog("Hello!", "If you enjoy playing Dot Me Out! please take a moment to rate it. It's very motivating!", "Sure", "Later", "No way", () =>
                {
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.DorriVik.DotMeOut");
                    AndroidNativePopups.OpenToast("Thanks my friend! :)", AndroidNativePopups.ToastDuration.Short);
                    PlayerPrefs.SetInt("WantRate", 0);
                }, () =>
                {
                            // user pressed `Later`
                 }, () =>
                 {
                            // user pressed `No way`
                            PlayerPrefs.SetInt("WantRate", 0);
                 });
            }
        }
    }
}
