/*
 * Removes its object two seconds after it appears.
 */
using UnityEngine;
using System.Collections;

public class ChunksDestroyer : MonoBehaviour {
	
	void Start () {
        StartCoroutine(waitAndDestroy());
    }

    private IEnumerator waitAndDestroy() {
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }
	
}
