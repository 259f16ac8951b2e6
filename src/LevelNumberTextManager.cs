/*
 * Displays the stored zero-based current level plus one, so level 0 reads as 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelNumberTextManager : MonoBehaviour {

    
    Text textObj;

	// Use this for initialization
	void Awake () {
        textObj = GetComponent<Text>();
	}
	
	void Start () {
        textObj.text = string.Empty + (PlayerPrefs.GetInt("CurrentLevel")+1);
    }
}
