/*
 * Lets the player draw lines with the mouse or touch. A press that hits no 2D collider starts a
 * line. While the press is held, each frame appends the pointer's world position to a LineRenderer
 * and to a vertex list. That list is copied into the line's EdgeCollider2D so balls bounce off it.
 * Releasing the press clears the state, so the next press creates a new line object under "Lines".
 * The static lineCount goes up once per line and drives the line counter text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LineDrawing : MonoBehaviour {

    public GameObject lineRendererPrefab;

    int numberOfPoints = 0;

    /// <summary>
    /// Collider points for the current line only, cleared in endLine.
    /// </summary>
    List<Vector2> newVerticies = new List<Vector2>();

    EdgeCollider2D col;

    /// <summary>
    /// Static, so FinishLevel can stop an unfinished line.
    /// </summary>
    public static bool clickStarted = false;

    GameObject currentLineRenderer;

    /// <summary>
    /// Static total for the level, set to zero in Awake whenever this component loads.
    /// </summary>
    public static int lineCount;

    /// <summary>
    /// Makes sure each line adds to lineCount only once. It is reset when the line ends.
    /// </summary>
    bool wasLineCountIncremented;

    float lineLength;
    Vector3 firstPosition;

    void Awake() {
        lineCount = 0;
        wasLineCountIncremented = false;
    }

    void Start()
    {
        TimeCounterTextManager.started = true;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0)) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit = Physics2D.GetRayIntersection(ray);

            // Presses that land on any 2D collider start no line.
            if (hit.collider == null) {
                lineLength = 0;
                firstPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                TouchSpaceHandle();
                clickStarted = true;
            }
                
        } else if(clickStarted) { 
            TouchSpaceHandle();
            setPointsInEdgeCollider();
        }

        if (Input.GetMouseButtonUp(0)) {
            endLine();
        }
    }

    public void TouchSpaceHandle() {

        // The first point of a line creates its renderer and collider. The following points reuse
        // them until endLine clears the reference.
        if (currentLineRenderer == null) {
            currentLineRenderer = Instantiate(lineRendererPrefab);
            currentLineRenderer.transform.parent = GameObject.Find("Lines").transform;
            col = currentLineRenderer.GetComponent<EdgeCollider2D>();
        }

        numberOfPoints++;

        Vector3 pos = Input.mousePosition;
        // Using the negative camera z as depth maps the pointer onto the z = 0 plane.
        Vector3 point = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, -Camera.main.transform.position.z));

        LineRenderer lr = currentLineRenderer.GetComponent<LineRenderer>();
        // The position count grows by one each call, so each point is appended at the last index.
        lr.numPositions = numberOfPoints;
        lr.SetPosition(numberOfPoints - 1, point);

        lineLength = Vector3.Distance(firstPosition, point);

        if (lineLength != 10 && !wasLineCountIncremented)
        {
            lineCount++;
            LineCounterTextManager.instance.UpdateText();
            wasLineCountIncremented = true;
        }

        newVerticies.Add(new Vector2(point.x, point.y));
    }

    void setPointsInEdgeCollider() {
        // The whole array is copied every frame, so the collider follows the line as it is drawn.
        col.points = newVerticies.ToArray();
    }

    void resetVertices() {
        newVerticies.Clear();
    }

    /// <summary>
    /// Resets the state for the next line. The finished renderer and its collider stay in the
    /// scene.
    /// </summary>
    public void endLine() {
        clickStarted = false;
        wasLineCountIncremented = false;
        currentLineRenderer = null;
        numberOfPoints = 0;
        resetVertices();
    }
}
