/*
 * Turns a horizontal swipe into the same page change as the arrow buttons on this GameObject's
 * LevelSelectUIController. Only the first touch counts: its position is stored when the touch
 * begins and compared when it ends.
 */
using UnityEngine;

public class SwipeDetector : MonoBehaviour
{
    float minSwipeDistY;
    float minSwipeDistX;

    Vector2 startPos;

    void Awake()
    {
        // A swipe must cross a quarter of the screen; on a 1080-pixel-wide screen that is 270
        // pixels.
        minSwipeDistX = Screen.width / 4f;
        minSwipeDistY = Screen.height / 4f;
    }

    void Update()
    {
        if (gameObject.activeSelf)
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.touches[0];

                switch (touch.phase)
                {
                    case TouchPhase.Began:

                        startPos = touch.position;

                        break;

                    case TouchPhase.Ended:

                        Vector3 swipeDistVertical = (new Vector3(0, touch.position.y, 0) - new Vector3(0, startPos.y, 0));
                        if (swipeDistVertical.magnitude > minSwipeDistY)
                        {
                            float swipeVertical = Mathf.Sign(touch.position.y - startPos.y);

                            if (swipeVertical > 0)
                            {
                                //up
                            }
                            else if (swipeVertical < 0)
                            {
                                //down
                            }
                        }

                        Vector3 swipeDistHorizontal = (new Vector3(touch.position.x, 0, 0) - new Vector3(startPos.x, 0, 0));
                        if (swipeDistHorizontal.magnitude > minSwipeDistX)
                        {
                            float swipeHorizontal = Mathf.Sign(touch.position.x - startPos.x);

                            // A finger moving right (positive x) calls onClickLeftArrow, as when
                            // dragging a page. For example, starting at x 800 and ending at x 400
                            // on a 1080-wide screen gives 400 > 270 with a negative sign, so
                            // onClickRightArrow runs.
                            if (swipeHorizontal > 0)
                            {
                                gameObject.GetComponent<LevelSelectUIController>().onClickLeftArrow();
                            }
                            else if (swipeHorizontal < 0)
                            {
                                gameObject.GetComponent<LevelSelectUIController>().onClickRightArrow();
                            }

                        }
                        break;
                }
            }
        }
    }

    



}
