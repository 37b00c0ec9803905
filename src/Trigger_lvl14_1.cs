/*
 * When a collider tagged Player enters this trigger, the assigned object is deactivated.
 */
using UnityEngine;

public class Trigger_lvl14_1 : MonoBehaviour {
    public GameObject obj;

    void OnTriggerEnter(Collider obj_col) {
        if (obj_col.tag == "Player") {
            obj.SetActive(false);
        }
    }
}
