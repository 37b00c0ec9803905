/*
 * When a collider tagged Player enters this trigger, it calls setGameOver(false) on the in-game
 * menu.
 */
using UnityEngine;

public class TriggerGameOver : MonoBehaviour {
    void OnTriggerEnter(Collider obj_col) {
        if (obj_col.tag == "Player") {
            MenuInGame.Instance.setGameOver(false);
        }
    }
}
