using UnityEngine;
using UnityEngine.UI;
using TheNextFlow.UnityPlugins;

public class LiveCounterTextManager : MonoBehaviour {

    Text textObj;
    
	// Use this for initialization
	void Awake () {
        textObj = GetComponent<Text>();   
	}
	

	// Update is called once per frame
	void Update () {
        if (PlayerPrefs.GetInt("InfinityLifes") == 1)
        {
            textObj.text = "";
        }
        else
        {
            textObj.text = PlayerPrefs.GetInt("LiveCounter") + "";
        }
            
	}
}
