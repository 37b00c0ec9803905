/*
 * When a collider tagged Player enters this trigger, the assigned object is activated.
 */
using UnityEngine;

public class Trigger_lvl14_2 : MonoBehaviour {
    public GameObject obj;

    void OnTriggerEnter(Collider obj_col) {
        if (obj_col.tag == "Player") {
            obj.SetActive(true);
        }
    }
}
