/*
 * Shows the level countdown. time starts at the level's limit from LevelLimits and only ticks down
 * once other code sets the static started flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeCounterTextManager : MonoBehaviour {

    public static float time;
    public static bool started;

    Text textObj;

	void Awake () {
        time = LevelLimits.instance.getTimeLimit(PlayerPrefs.GetInt("CurrentLevel"));
        started = false;
        textObj = GetComponent<Text>();
        textObj.text = time.ToString("F1");
        LevelLimits.instance.getTimeLimit(PlayerPrefs.GetInt("CurrentLevel"));
    }
	
	// Update is called once per frame
	void Update () {
		if (started)
        {
            // The label shows the value from before this frame's subtraction.
            textObj.text = time.ToString("F1");
            time -= Time.deltaTime;
        }
    }
}
