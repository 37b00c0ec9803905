/*
 * Keeps the settings buttons in step with the values for lighting quality, visibility (the
 * "shadows" key) and control scheme. Start loads the three saved strings. Each update method plays
 * "unselect" on the button for the old value, stores the new value and plays "selected" on the
 * matching button, so at most one button per group looks chosen. These methods only change the
 * display and never write SavingManager.
 */
using UnityEngine;

public class SettingsSelection : MonoBehaviour {
    // Connecting the instance
    public static SettingsSelection Instance { get; private set; }
    public Animator but_light_low;
    public Animator but_light_medium;
    public Animator but_light_high;
    public Animator but_vis_near;
    public Animator but_vis_middle;
    public Animator but_vis_far;
    public Animator but_cont1;
    public Animator but_cont2;
    /// <summary>
    /// Quality and shadows use "0" to "2", and control uses "1" or "2"; an unknown value matches no
    /// case and changes no button.
    /// </summary>
    private string quality;
    private string shadows;
    private string control;

    void Awake() {
        // Singleton assigment
        Instance = this;
    }
    // Start is called before the first frame update
    void Start() {
        quality = SavingManager.getDecData(0, "quality");
        shadows = SavingManager.getDecData(0, "shadows");
        control = SavingManager.getDecData(0, "control");
        // Each field already holds the loaded value, so each update unselects and then reselects
        // the same button, leaving the saved option highlighted.
        updateControl(control);
        updateLighting(quality);
        updateVisibility(shadows);
    }

    public void updateLighting(string setting) {
        // Unselecting must happen before the field changes, or the old button stays highlighted.
        // For example, "2" to "0" unselects but_light_high, then selects but_light_low.
        unselectLighting();
        quality = setting;
        selectLighting();
    }

    public void updateVisibility(string setting) {
        unselectVisibility();
        shadows = setting;
        selectVisibility();
    }

    public void updateControl(string setting) {
        unselectControl();
        control = setting;
        selectControl();
    }

    /// <summary>
    /// "2" maps to high, "1" to medium and "0" to low.
    /// </summary>
    void unselectLighting() {
        switch (quality) {
            case "2":
                but_light_high.Play("unselect");
                break;
            case "1":
                but_light_medium.Play("unselect");
                break;
            case "0":
                but_light_low.Play("unselect");
                break;
            default:
                break;
        }
    }
    void selectLighting() {
        switch (quality) {
            case "2":
                but_light_high.Play("selected");
                break;
            case "1":
                but_light_medium.Play("selected");
                break;
            case "0":
                but_light_low.Play("selected");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// "2" maps to far, "1" to middle and "0" to near.
    /// </summary>
    void unselectVisibility() {
        switch (shadows) {
            case "2":
                but_vis_far.Play("unselect");
                break;
            case "1":
                but_vis_middle.Play("unselect");
                break;
            case "0":
                but_vis_near.Play("unselect");
                break;
            default:
                break;
        }
    }
    void selectVisibility() {
        switch (shadows) {
            case "2":
                but_vis_far.Play("selected");
                break;
            case "1":
                but_vis_middle.Play("selected");
                break;
            case "0":
                but_vis_near.Play("selected");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only "1" and "2" exist for control, so any other value leaves both buttons untouched.
    /// </summary>
    void unselectControl() {
        switch (control) {
            case "1":
                but_cont1.Play("unselect");
                break;
            case "2":
                but_cont2.Play("unselect");
                break;
            default:
                break;
        }
    }
    void selectControl() {
        switch (control) {
            case "1":
                but_cont1.Play("selected");
                break;
            case "2":
                but_cont2.Play("selected");
                break;
            default:
                break;
        }
    }
}
