/*
 * A one-shot trigger: the first Player to enter disables the collider and calls
 * CameraFollow.setTimeBool(0.5f, 1.0f).
 */
using UnityEngine;

public class slowMoTime : MonoBehaviour {
    private BoxCollider col;
    void Awake() {
        col = GetComponent<BoxCollider>();
    }
    void OnTriggerEnter(Collider obj_col) {
        if (obj_col.tag == "Player") {
            col.enabled = false;
            CameraFollow.Instance.setTimeBool(0.5f, 1.0f);
        }
    }
}
