/*
 * Stores a public touch position; its Start and Update are empty.
 */
using UnityEngine;

public class TouchData : MonoBehaviour {
    public Vector2 touch_pos;

    void Start () {

	}

    void Update() {
    }
}
