/*
 * Stretches the sprite so it exactly fills the main orthographic camera's view.
 */
using UnityEngine;

public class ResizeMap : MonoBehaviour {

    // Use this for initialization
    void Start () {
        var rend = GetComponent<SpriteRenderer>();

        // With orthographic size 5 on a 1920×1080 screen, the view is 10 by 17.78 world units, so
        // a 20×10 sprite gets scale (0.89, 1).
        var height = Camera.main.orthographicSize * 2f;        
        var width = height / Screen.height * Screen.width;
         
        transform.localScale = new Vector3(width / rend.sprite.bounds.size.x, height / rend.sprite.bounds.size.y, 1);
    }
}
