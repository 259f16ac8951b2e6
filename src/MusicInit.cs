/*
 * Instantiates the music prefab at the origin only when no GameObject named "Music(Clone)" can be
 * found.
 */
using UnityEngine;

public class MusicInit : MonoBehaviour {

    public GameObject musicPrefab;

    // Use this for initialization
    void Start () {
        if (GameObject.Find("Music(Clone)") == null)
        {
            Instantiate(musicPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
        }
    }
}
