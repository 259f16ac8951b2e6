/*
 * Handles the device back button, which arrives as Escape. Outside the menus it goes back to the
 * menu scene on level select. On the main menu it asks to quit. On level select it returns to the
 * main menu.
 */
using UnityEngine;
using TheNextFlow.UnityPlugins;
using UnityEngine.SceneManagement;

public class MobileBackButtonReactor : MonoBehaviour {

    public GameObject mainMenu;
    public GameObject levelSelectMenu;

    void Update () {
        // GetKeyDown is true only on the frame the key goes down, so a held key acts once.
        if(Input.GetKeyDown(KeyCode.Escape)) {
            // Both references are empty only in scenes without menus, such as a level.
            if(mainMenu == null && levelSelectMenu == null) {
                SceneManager.LoadScene(1);
                // Tells MenuHandler to open level select in the loaded scene.
                PlayerPrefs.SetInt("ShowLevelSelectMenu", 1);
            } else {
                if (mainMenu.activeSelf) {
                    MobileNativePopups.OpenAlertDialog("Quit", "Is it a good idea?", "Sure", "Nope", () => { Application.Quit(); }, () => { Debug.Log("Nope was pressed"); });
				} else if (levelSelectMenu.activeSelf) {
                    levelSelectMenu.SetActive(false);
                    mainMenu.SetActive(true);
                }
            }    
        }
    }

}
