/*
 * Sends a falling object back to where it started whenever it enters the bottom respawn trigger.
 */
using UnityEngine;

public class FallingRosesHandler : MonoBehaviour {

    Vector3 startPosition;

    void Start()
    {
        startPosition = gameObject.transform.position;
    }

    void OnTriggerEnter2D(Collider2D other) {
        if(other.gameObject.tag == "BottomRespawner") {
            respawn();
        }
    }

    void respawn () {
        // Velocity is cleared so the object falls again from rest.
        gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        gameObject.transform.position = startPosition;
    }

}
