/*
 * Chooses whether the menu scene opens on the main menu or on level select, based on a saved flag.
 */
using UnityEngine;

public class MenuHandler : MonoBehaviour {

    public GameObject mainMenu;
    public GameObject levelMenu;

    int showLevelSelect;

    void Awake () {
        showLevelSelect = PlayerPrefs.GetInt("ShowLevelSelectMenu");
        // An unset flag (0) shows the main menu and 1 shows level select. Any other value leaves
        // both menus as the scene has them.
        if(showLevelSelect == 0) {
            mainMenu.SetActive(true);
            levelMenu.SetActive(false);
        } else if (showLevelSelect == 1) {
            mainMenu.SetActive(false);
            levelMenu.SetActive(true);
        }
	}
	
}
