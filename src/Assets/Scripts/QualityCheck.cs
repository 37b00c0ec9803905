/*
 * Samples the frame rate after a delay and lowers the saved graphics settings when it is low.
 * StartUpdate waits one second and turns the component on, so Update records a rate. Half a second
 * later, stopUpdating1 drops quality and shadows from "2" to "1" if the rate is below 59 fps. Only
 * in that low case does it sample another half second for stopUpdating2, which drops "1" to "0"
 * below 56 fps.
 */
using UnityEngine;

public class QualityCheck : MonoBehaviour {
    // Connecting the instance
    public static QualityCheck Instance { get; private set; }
    void Awake() {
        // Singleton assigment
        Instance = this;
    }

    // Field to store FPS
    private float fpsCount;
    // Start FPS checking
    public void StartUpdate() {
        Invoke("startUpdating", 1f);
        Invoke("stopUpdating1", 1.5f);
    }

    // Go for check
    void Update() {
        // This holds only the most recent frame's rate, not an average: a 20 ms frame gives 50.
        fpsCount = 1f / Time.deltaTime;
    }
    // Start to check
    void startUpdating() {
        // Enabling the component is what lets Update run; stopUpdating1 and stopUpdating2 turn it
        // off again.
        enabled = true;
    }

    void stopUpdating1() {
        enabled = false;
        if (fpsCount < 59f) {
            // Decrease if low
            if (SavingManager.getDecData(0, "quality") == "2") {
                SavingManager.setDecData(0, "quality", "1");
                CameraFollow.Instance.updateQuality();
            }
            // Decrease if low
            if (SavingManager.getDecData(0, "shadows") == "2") {
                SavingManager.setDecData(0, "shadows", "1");
                CameraFollow.Instance.updateVision();
            }
            // Sampling restarts so that stopUpdating2 judges a rate measured after the settings
            // were lowered.
            startUpdating();
            Invoke("stopUpdating2", 0.5f);
        }
    }

    void stopUpdating2() {
        enabled = false;
        if (fpsCount < 56f) {
            // Decrease if low
            if (SavingManager.getDecData(0, "quality") == "1") {
                SavingManager.setDecData(0, "quality", "0");
                CameraFollow.Instance.updateQuality();
            }
            // Decrease if low
            if (SavingManager.getDecData(0, "shadows") == "1") {
                SavingManager.setDecData(0, "shadows", "0");
                CameraFollow.Instance.updateVision();
            }
        }
    }

    void stopUpdating3() {
        enabled = false;
        if (fpsCount < 50f) {
            // Decrease if low
            if (SavingManager.getDecData(0, "quality") == "1") {
                SavingManager.setDecData(0, "quality", "0");
                CameraFollowMenu.Instance.updateQuality();
                SettingsSelection.Instance.updateLighting("0");
            }
        }
    }
}
