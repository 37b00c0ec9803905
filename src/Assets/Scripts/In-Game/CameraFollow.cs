using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public static CameraFollow Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void enableUpdate() { }
    public void disableUpdate() { }
    public void disableUpdateControl() { }
    public bool isCamGameTrue() { return true; }
    public void switchCam(bool game) { }
    public void setLeft() { }
    public void setRight() { }
    public void stopTurn() { }
    public void setSpeed() { }
    public void stopSpeed() { }
    public void setFov(float fov) { }
    public void setTimeFov(float time) { }
    public void backFovCheckpoint() { }
    public void setShakeView(float strength) { }
    public void setTimeBool(float scale, float time) { }
    public void setTimeBoolAbil(float scale, float time) { }
    public void setTeleport() { }
    public void playerGotoCheckpoint() { }
    public void playerBreak() { }
    public void showReady() { }
    public void showPreview() { }
    public void stopAnimation() { }
    public void trainingView(string view) { }
    public void setStartCamDamp(float damp) { }
    public void setGameCamDampFinish() { }
    public void setCamBlendTime(float time) { }
    public void updateQuality() { }
    public void updateVision() { }
}
