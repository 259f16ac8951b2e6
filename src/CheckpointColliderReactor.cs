/*
 * Moves a ball through its checkpoints in a fixed order and ends the level when the last ball
 * finishes. Only the checkpoint at currentCheckpoint is active and counts. Touching it moves on to
 * the next one, and touching the final one destroys the ball.
 */
using UnityEngine;

public class CheckpointColliderReactor : MonoBehaviour
{

    public static CheckpointColliderReactor instance;

    FinishStageUIController finishStageUI;

    public GameObject[] checkpointsArray;
    GameObject balls;

    /// <summary>
    /// Zero-based index into checkpointsArray for the checkpoint the ball must touch next.
    /// </summary>
    int currentCheckpoint;

    void Awake() {
        if(instance == null) {
            instance = this;
        }
    }

    void Start()
    {
        finishStageUI = GameObject.Find("Canvas").transform.GetChild(1).gameObject.GetComponent<FinishStageUIController>();
        if (gameObject.transform.parent != null) {
            balls = gameObject.transform.parent.gameObject;
        }
        reset();
    }

    void OnTriggerEnter2D(Collider2D other) {
        if(other.gameObject.tag == "Checkpoint") {
            // Instance IDs are compared, so touching any other checkpoint object does nothing.
            if(other.gameObject.GetInstanceID() == checkpointsArray[currentCheckpoint].GetInstanceID()) {
                if(currentCheckpoint == checkpointsArray.Length - 1) {
                    Destroy(gameObject);
                    // Destroy takes effect only at the end of the frame, so a count of 1 means
                    // this ball is the last one left under the shared parent.
                    if(balls.transform.childCount == 1) {
                        FinishLevel.instance.endGame(finishStageUI);
                    }
                } else {
                    currentCheckpoint++;
                    setActiveness(currentCheckpoint);
                }
            }
        }
    }

    /// <summary>
    /// Turns on exactly one checkpoint and turns off all the others, so only the expected target
    /// can be touched.
    /// </summary>
    void setActiveness(int activeIndex) {
        for(int i = 0; i < checkpointsArray.Length; i++) {
            if(i == activeIndex) {
                checkpointsArray[i].SetActive(true);
            } else {
                checkpointsArray[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Starts again from the first checkpoint, for example index 0 of three.
    /// </summary>
    public void reset() {
        currentCheckpoint = 0;
        setActiveness(0);
    }

}
