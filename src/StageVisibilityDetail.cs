/*
 * Drives the world-map detail animators by index. Each index has map, medal, artifact, enemy and
 * special animators and a particle system, and arrows have their own array. The setShow methods
 * flag an index, so show fires "show" for flagged items and "show_stay" for the rest. Hiding sets
 * "hide" triggers, and 0.55 s later disables the animators for that index and the entries just
 * below it. Awake flags arrows 7 to 13 and, after 0.1 s, disables every animator.
 */
using UnityEngine;

public class StageVisibilityDetail : MonoBehaviour {
    public Animator[] world_map;
    public Animator[] world_arrow;
    public Animator[] world_medal;
    public Animator[] world_artifact;
    public Animator[] world_enemy;
    public Animator[] world_spec;

    public ParticleSystem[] particle;

    int hideIndex;
    int hideIndexArrow;
    int saveHideIndex;
    int saveHideIndexArrow;

    /// <summary>
    /// Per-index flags for indices 0 to 19, set by the setShow methods and never cleared in this
    /// class.
    /// </summary>
    bool[] mapOn = new bool[20];
    bool[] arrowOn = new bool[20];
    bool[] medalOn = new bool[20];
    bool[] artifactOn = new bool[20];
    bool[] enemyOn = new bool[20];
    bool[] specOn = new bool[20];
    bool[] particleOn = new bool[20];

    public static StageVisibilityDetail Instance { get; private set; }

    void Awake() {
        Instance = this;

        // Arrows 7 to 13 always use the animated "show" trigger instead of "show_stay".
        for (int i = 7; i < 14; i++) {
            setShowArrow(i);
        }
        
        Invoke("StartInvoke", 0.1f);
    }

    /// <summary>
    /// Disables every map-group and arrow animator by calling hideMain and hideMainArrow once per
    /// index. saveHideIndex is still 0 here, so its minus-3 stop never matches and each hideMain
    /// call walks down to index 0.
    /// </summary>
    void StartInvoke() {
        for (int i = 0; i < world_map.Length; i++) {
            hideIndex = i;
            hideMain();
        }
        for (int j = 0; j < world_arrow.Length; j++) {
            hideIndexArrow = j;
            hideMainArrow();
        }
    }

    public void show(int index) {
        // Cancelling a pending hideMain keeps a delayed disable from turning off animators that
        // are being re-enabled here.
        CancelInvoke("hideMain");
        //reset
        ResetTriggers(index);

        //show all
        world_map[index].enabled = true;
        world_medal[index].enabled = true;
        world_artifact[index].enabled = true;
        world_enemy[index].enabled = true;
        world_spec[index].enabled = true;

        if (mapOn[index]) {
            world_map[index].SetTrigger("show");
        } else {
            world_map[index].SetTrigger("show_stay");
        }
        if (medalOn[index]) {
            world_medal[index].SetTrigger("show");
        } else {
            world_medal[index].SetTrigger("show_stay");
        }
        if (artifactOn[index]) {
            world_artifact[index].SetTrigger("show");
        } else {
            world_artifact[index].SetTrigger("show_stay");
        }
        if (enemyOn[index]) {
            world_enemy[index].SetTrigger("show");
        } else {
            world_enemy[index].SetTrigger("show_stay");
        }
        if (specOn[index]) {
            world_spec[index].SetTrigger("show");
        } else {
            world_spec[index].SetTrigger("show_stay");
        }
        // The particle plays only when its flag is set; for unflagged indices it is left alone.
        if (particleOn[index]) {
            particle[index].Play();
        }
    }
    /// <summary>
    /// Stores the index for hideMain, which runs after 0.55 s so the hide clips can play before the
    /// animators are disabled; a later hide or show cancels that pending call.
    /// </summary>
    public void hide(int index) {
        CancelInvoke("hideMain");
        hideIndex = index;
        saveHideIndex = index;

        ResetTriggers(index);

        world_map[index].SetTrigger("hide");
        world_medal[index].SetTrigger("hide");
        world_artifact[index].SetTrigger("hide");
        world_enemy[index].SetTrigger("hide");
        world_spec[index].SetTrigger("hide");

        // Stop followed by Clear also removes particles already emitted, not just new emission.
        particle[index].Stop();
        particle[index].Clear();

        Invoke("hideMain", 0.55f);
    }
    /// <summary>
    /// Clears all three triggers so one set earlier and not yet consumed cannot fire after the new
    /// one.
    /// </summary>
    void ResetTriggers(int index) {
        world_map[index].ResetTrigger("show");
        world_map[index].ResetTrigger("show_stay");
        world_map[index].ResetTrigger("hide");
        world_medal[index].ResetTrigger("show");
        world_medal[index].ResetTrigger("show_stay");
        world_medal[index].ResetTrigger("hide");
        world_artifact[index].ResetTrigger("show");
        world_artifact[index].ResetTrigger("show_stay");
        world_artifact[index].ResetTrigger("hide");
        world_enemy[index].ResetTrigger("show");
        world_enemy[index].ResetTrigger("show_stay");
        world_enemy[index].ResetTrigger("hide");
        world_spec[index].ResetTrigger("show");
        world_spec[index].ResetTrigger("show_stay");
        world_spec[index].ResetTrigger("hide");
    }
    void ResetTriggersArrow(int index) {
        world_arrow[index].ResetTrigger("show");
        world_arrow[index].ResetTrigger("show_stay");
        world_arrow[index].ResetTrigger("hide");
    }

    /// <summary>
    /// Disables the animators at hideIndex, then recurses downward and stops after index 0, at
    /// index 19, or on reaching saveHideIndex minus 3. Example: hide(5) disables 5, 4 and 3;
    /// hide(19) disables only 19; hide(1) disables 1 and 0.
    /// </summary>
    void hideMain() {
        world_map[hideIndex].enabled = false;
        world_medal[hideIndex].enabled = false;
        world_artifact[hideIndex].enabled = false;
        world_enemy[hideIndex].enabled = false;
        world_spec[hideIndex].enabled = false;

        if (hideIndex != 19 && hideIndex != 0) {
            hideIndex--;
            if (saveHideIndex - 3 != hideIndex) {
                hideMain();
            }
        }
    }

    public void showArrow(int index) {
        CancelInvoke("hideMainArrow");
        ResetTriggersArrow(index);
        world_arrow[index].enabled = true;
        if (arrowOn[index]) {
            world_arrow[index].SetTrigger("show");
        } else {
            world_arrow[index].SetTrigger("show_stay");
        }
    }
    /// <summary>
    /// Fires "show_new" without resetting triggers or cancelling a pending hideMainArrow.
    /// </summary>
    public void showNew(int index) {
        world_arrow[index].enabled = true;
        world_arrow[index].SetTrigger("show_new");
    }

    public void hideArrow(int index) {
        CancelInvoke("hideMainArrow");
        ResetTriggersArrow(index);
        hideIndexArrow = index;
        saveHideIndexArrow = index;
        world_arrow[index].SetTrigger("hide");
        Invoke("hideMainArrow", 0.55f);
    }
    /// <summary>
    /// Arrows 7 to 12 are paired with arrows 1 to 6, so disabling arrow 9 also disables arrow 3.
    /// Other indices, including 13, disable only themselves.
    /// </summary>
    void hideMainArrow() {
        world_arrow[hideIndexArrow].enabled = false;
        
        if (hideIndexArrow == 7) {
            hideIndexArrow = 1;
            hideMainArrow();
        } else if (hideIndexArrow == 8) {
            hideIndexArrow = 2;
            hideMainArrow();
        } else if (hideIndexArrow == 9) {
            hideIndexArrow = 3;
            hideMainArrow();
        } else if (hideIndexArrow == 10) {
            hideIndexArrow = 4;
            hideMainArrow();
        } else if (hideIndexArrow == 11) {
            hideIndexArrow = 5;
            hideMainArrow();
        } else if (hideIndexArrow == 12) {
            hideIndexArrow = 6;
            hideMainArrow();
        }

    }

    /// <summary>
    /// Each setShow method only flags the index; the effect appears on the next show or showArrow
    /// call.
    /// </summary>
    public void setShowMap(int index) {
        mapOn[index] = true;
    }
    public void setShowArrow(int index) {
        arrowOn[index] = true;
    }
    public void setShowMedal(int index) {
        medalOn[index] = true;
    }
    public void setShowArtifact(int index) {
        artifactOn[index] = true;
    }
    public void setShowEnemy(int index) {
        enemyOn[index] = true;
    }
    public void setShowSpec(int index) {
        specOn[index] = true;
    }
    public void setShowParticle(int index) {
        particleOn[index] = true;
    }
}
