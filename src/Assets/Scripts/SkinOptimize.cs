/*
 * Enables the first BoxCollider found in this object or its children only while the renderer is
 * visible.
 */
using UnityEngine;

public class SkinOptimize : MonoBehaviour {
    private BoxCollider col;
    void Start() {
        col = GetComponentInChildren<BoxCollider> ();
    }

    void OnBecameVisible() {
        col.enabled = true;
    }
    void OnBecameInvisible() {
        col.enabled = false;
    }
}
