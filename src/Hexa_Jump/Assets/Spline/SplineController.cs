/*
 * Moves this object along straight segments between SplineRoot's children, in child order, over
 * Duration seconds. Time advances only while the component is enabled. FollowSpline starts from 0,
 * the checkpoint methods save and resume a time, and reset parks the object at the first node.
 * Nodes are cached on first move; compareTransforms rereads them.
 */
using UnityEngine;

public class SplineController : MonoBehaviour
{
    public GameObject SplineRoot;
    public float Duration = 10;

    Transform[] nodes;
    float currentTime, checkpointTime;

    void Awake()
    {
        enabled = false;
    }

    public void FollowSpline()
    {
        currentTime = 0;
        enabled = true;
        move();
    }

    public void compareTransforms()
    {
        nodes = new Transform[SplineRoot.transform.childCount];
        for (int i = 0; i < nodes.Length; i++)
        {
            nodes[i] = SplineRoot.transform.GetChild(i);
        }
    }

    public void saveSplineCheckpoint()
    {
        checkpointTime = currentTime;
    }

    public void FollowSplineCheckpoint()
    {
        currentTime = checkpointTime;
        enabled = true;
        move();
    }

    public void reset()
    {
        enabled = false;
        currentTime = 0;
        move();
    }

    public void enableInterpolation()
    {
        compareTransforms();
        enabled = false;
    }

    void Update()
    {
        currentTime += Time.deltaTime;
        if (currentTime >= Duration)
        {
            currentTime = Duration;
            enabled = false;
        }
        move();
    }

    void move()
    {
        if (nodes == null) { compareTransforms(); }
        if (nodes.Length == 0) { return; }
        // Time spreads evenly over the segments: with 4 nodes, Duration 10 and time 5, t is 1.5,
        // halfway from node 1 to node 2. A Duration of 0 or less puts the object at the last node.
        float t = Duration > 0 ? currentTime / Duration * (nodes.Length - 1) : nodes.Length - 1;
        int i = (int)Mathf.Clamp(t, 0, nodes.Length - 1);
        int next = i + 1 < nodes.Length ? i + 1 : i;
        transform.position = Vector3.Lerp(nodes[i].position, nodes[next].position, t - i);
    }
}
