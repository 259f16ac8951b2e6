/*
 * Creates the prefab for the saved current level at the world origin when the scene starts.
 */
using UnityEngine;

public class LevelInit : MonoBehaviour {

    public GameObject[] levelsPrefab;

    void Start () {
        levelInstantiate();
    }

    void levelInstantiate() {
        // An unset key returns 0, which loads the first prefab.
        int level = PlayerPrefs.GetInt("CurrentLevel");

        Instantiate(levelsPrefab[level], new Vector3(0, 0, 0), Quaternion.identity);
    }

}
