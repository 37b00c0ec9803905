/*
 * Starts the rocks falling by handing them to physics, and freezes them again as kinematic with
 * their velocity cleared.
 */
using UnityEngine;

public class level_08_rock_fall : MonoBehaviour
{
    public Rigidbody[] rocks;

    public void startFall()
    {
        for (int i = 0; i < rocks.Length; i++)
        {
            rocks[i].isKinematic = false;
        }
    }

    public void stopRocks()
    {
        for (int i = 0; i < rocks.Length; i++)
        {
            rocks[i].isKinematic = true;
            rocks[i].velocity = Vector3.zero;
        }
    }
}
