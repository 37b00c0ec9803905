/*
 * On the player's entry, disables its own box collider so it fires only once and tells GameTimer
 * the break point is done.
 */
using UnityEngine;

public class TriggerBreakPoint : MonoBehaviour {
    void OnTriggerEnter(Collider obj_col) {
        if (obj_col.tag == "Player") {
            GetComponent<BoxCollider>().enabled = false;
            GameTimer.Instance.setBreakPointDone();
        }
    }
}
