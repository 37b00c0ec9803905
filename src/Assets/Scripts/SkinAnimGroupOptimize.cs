/*
 * Turns every Animator in this object and its children on when its renderer becomes visible to a
 * camera, and off when it becomes invisible.
 */
using UnityEngine;

public class SkinAnimGroupOptimize : MonoBehaviour {
    private Animator[] anims;

    void Awake() {
        anims = GetComponentsInChildren<Animator> ();
    }
    void OnBecameVisible() {
		for (int i = 0; i < anims.Length; i++) {
            anims[i].enabled = true;
        }
    }
    void OnBecameInvisible() {
		for (int i = 0; i < anims.Length; i++) {
            anims[i].enabled = false;
        }
    }
}
