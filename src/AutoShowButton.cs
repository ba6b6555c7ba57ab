using UnityEngine;

public class AutoShowButton : UIButton {
    // Must call this function in Start since it's called after all the other object awake functions.
    void Start() {
        // Needs an active object tagged MainCamera with a Camera, or this throws.
        raycastCamera = GameObject.FindWithTag("MainCamera").camera;
        Show();
    }
}
