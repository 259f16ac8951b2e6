/*
 * Shows time used as "used / limit", where used is the limit minus the static timeGained; with a
 * limit of 30 and 12.34 gained it reads "17.7 / 30".
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeSummaryTextManager : MonoBehaviour {

    public static float timeGained;

    Text textObj;
	// Use this for initialization
	void Start () {
        textObj = GetComponent<Text>();

        int maxTime = LevelLimits.instance.getTimeLimit(PlayerPrefs.GetInt("CurrentLevel"));

        textObj.text = (maxTime - timeGained).ToString("F1") + " / " + maxTime;
    }
	
}
