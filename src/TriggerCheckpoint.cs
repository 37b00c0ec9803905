/*
 * Reports its index to MenuInGame as the checkpoint every time the player enters.
 */
using UnityEngine;

public class TriggerCheckpoint : MonoBehaviour {
    public int index;

    void OnTriggerEnter(Collider obj_col) {
        if (obj_col.tag == "Player") {
            MenuInGame.Instance.setCheckpoint(index);
        }
    }
}
