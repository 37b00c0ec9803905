/*
 * fadeIn turns the Animator on before playing "show", because disableAnim can switch it off.
 */
using UnityEngine;

public class ScreenVisibility : MonoBehaviour {
    // Connecting the instance
    public static ScreenVisibility Instance { get; private set; }
    // Fields
    private Animator anim;
    void Awake() {
        anim = GetComponent<Animator>();
    }

    public void fadeIn() {
        anim.enabled = true;
        anim.Play("show");
    }

    public void fadeOut() {
    }
    void disableAnim() {
        anim.enabled = false;
    }
}
