using UnityEngine;

public class CameraFollowMenu : MonoBehaviour
{
    public static CameraFollowMenu Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void setMenuAnim(string anim) { }
    public void updateQuality() { }
    public void updateVision() { }
}
