using UnityEngine;

public class SplineController : MonoBehaviour
{
    public float Duration = 10;

    public void FollowSpline() { }
    public void compareTransforms() { }
    public void saveSplineCheckpoint() { }
    public void FollowSplineCheckpoint() { }
    public void reset() { }
    public void enableInterpolation() { }
}
