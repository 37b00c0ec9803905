/*
 * Averages the frame rate over the whole run from static totals of frames and unscaled seconds,
 * and gives 60 before any time accumulates.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    static int frames;
    static float time;

    void Update()
    {
        frames++;
        time += Time.unscaledDeltaTime;
    }

    public static float FPSaverage()
    {
        if (time == 0)
        {
            return 60;
        }
        return frames / time;
    }
}
