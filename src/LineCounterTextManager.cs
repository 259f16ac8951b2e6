/*
 * Shows how many lines the player has drawn against the current level's line limit, as "drawn /
 * limit", whenever UpdateText is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineCounterTextManager : MonoBehaviour {

    public static LineCounterTextManager instance;
    public static int line;
    Text textObj;

	// Use this for initialization
	void Awake () {
        instance = this;
        LineCounterTextManager.line = 0;
        textObj = GetComponent<Text>();
	}
	
	void Start () {
        UpdateText();
    }

    public void UpdateText()
    {
        // Copies LineDrawing.lineCount into the static line field before formatting, so code
        // reading line sees the value last shown.
        line = LineDrawing.lineCount;
        textObj.text = line + " / " + LevelLimits.instance.getLineLimit(PlayerPrefs.GetInt("CurrentLevel")); 
    }
}
