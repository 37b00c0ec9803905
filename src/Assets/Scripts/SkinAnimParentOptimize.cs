/*
 * Enables the assigned Animator and mesh while this renderer is visible. They are switched off one
 * second after it becomes invisible, unless it returns to view first.
 */
using UnityEngine;

public class SkinAnimParentOptimize : MonoBehaviour {
    public Animator anim;
    public SkinnedMeshRenderer mesh;

    void OnBecameVisible() {
        CancelInvoke("hide");
        anim.enabled = true;
        mesh.enabled = true;
    }
    void OnBecameInvisible() {
		Invoke("hide", 1f);
    }

    void hide() {
        anim.enabled = false;
        mesh.enabled = false;
    }
}
