/*
 * Enables this object's Animator only while its renderer is visible to a camera.
 */
using UnityEngine;

public class SkinAnimOptimize : MonoBehaviour {
    private Animator anim;
    void Awake() {
        anim = GetComponent<Animator> ();
    }

    void OnBecameVisible() {
        anim.enabled = true;
    }
    void OnBecameInvisible() {
        anim.enabled = false;
    }
}
