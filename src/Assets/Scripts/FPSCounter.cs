using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    public static float FPSaverage() { return 60; }
}
