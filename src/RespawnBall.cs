/*
 * Sends the ball back to its starting position when it leaves through a "Borders" trigger or hits
 * something it may not touch; in the second case it also spawns a burst of chunks. respawn clears
 * the trail and resets checkpoints through CheckpointColliderReactor before relaunching the ball
 * at its start velocity.
 */
using UnityEngine;

public class RespawnBall : MonoBehaviour {

    public string color;
    public GameObject ballChunks;
    private Vector3 ballStartPosition;

	// Use this for initialization
	void Start () {
        ballStartPosition = gameObject.transform.position;
	}
	

    void OnTriggerEnter2D(Collider2D other)
    {
        
        if (other.gameObject.tag == "Borders")
        {
            respawn();
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {


        // Colliders tagged color + "Obstacles", "Line", "Checkpoint" or "Chunks" do not break the
        // ball.
        if (coll.gameObject.tag != color +"Obstacles" && coll.gameObject.tag != "Line" && coll.gameObject.tag != "Checkpoint" && coll.gameObject.tag != "Chunks")
        {
            GameObject go = Instantiate(ballChunks, gameObject.transform.position, Quaternion.identity);
            respawn();
            // Each chunk child is released from kinematic and given a random impulse of up to 7 on
            // each axis.
            for (int i = 0; i < go.transform.childCount; i++)
            {
                go.transform.GetChild(i).gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
                go.transform.GetChild(i).gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-7f, 7f), Random.Range(-7f, 7f)), ForceMode2D.Impulse);
            }
        }

        
    }

    private void respawn()
    {
        // The body is made kinematic with zero velocity while it is moved, so the teleport carries
        // no old motion. The trail on the first child is cleared so no streak is drawn back to the
        // start.
        gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
        gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        gameObject.transform.position = ballStartPosition;
        gameObject.transform.GetChild(0).GetComponent<TrailRenderer>().Clear();
        CheckpointColliderReactor.instance.reset();
        gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
        gameObject.GetComponent<Rigidbody2D>().velocity = gameObject.GetComponent<BouncyBallPhysics>().startVelocity * BouncyBallPhysics.speed;
    }
}
