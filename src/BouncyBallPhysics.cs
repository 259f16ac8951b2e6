/*
 * Keeps a ball moving at a constant speed and bounces it off matching obstacles, drawn lines and
 * chunks. FixedUpdate tracks the direction of motion, and the collision handler reflects that
 * direction.
 */
using UnityEngine;

public class BouncyBallPhysics : MonoBehaviour {

    public AudioClip bounceSound;
    public GameObject bounceParticle;
    public string color;

    Vector2 velocity;

    public Vector2 startVelocity;

    /// <summary>
    /// Static, so it is shared by every ball. Start and every bounce scale the unit direction by
    /// it.
    /// </summary>
    public static float speed = 8f;

    Vector2 lastPos;

    void Start () {
        GetComponent<Rigidbody2D>().velocity = startVelocity * speed;
        bounceSound = Resources.Load("bounce") as AudioClip;
    }

    void FixedUpdate () {
        Vector2 newPos = transform.position;
        // Movement during the last physics step, taken from the position change. Only its
        // direction is used when bouncing.
        velocity = newPos - lastPos;
        lastPos = newPos;
    }

    void OnCollisionEnter2D(Collision2D col) {
        if(col.gameObject.tag == color + "Obstacles" || col.gameObject.tag == "Line" || col.gameObject.tag == "Chunks") {
            GameObject.Find("Sound Source").GetComponent<AudioSource>().PlayOneShot(bounceSound, 1f);
            Instantiate(bounceParticle, gameObject.transform.position, Quaternion.identity);
            Vector3 normal = col.contacts[0].normal;
            Vector3 direction = velocity.normalized;
            // Reflects the direction over the contact normal, then normalises it. For example,
            // moving (0.707, -0.707) onto a floor with normal (0,1) gives (0.707, 0.707), times 8
            // for the new velocity.
            Vector3 newVelocity = (Vector3.Reflect(direction, normal)).normalized;
            GetComponent<Rigidbody2D>().velocity = new Vector2(newVelocity.x, newVelocity.y) * speed;
        }
    }

}
