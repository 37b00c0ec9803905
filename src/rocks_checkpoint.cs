/*
 * Saves and restores the physical state of a set of rigidbodies. save copies each body's position,
 * rotation, velocity, angular velocity, active flag and kinematic flag into parallel arrays, and
 * load writes them back by the same index. Both calls must get the rocks in the same order.
 */
using UnityEngine;

public class rocks_checkpoint
{
    private Vector3[] positions, velocities, angularVelocities;
    private Quaternion[] rotations;
    private bool[] actives, kinematics;

    public void save(Rigidbody[] rocks)
    {
        positions = new Vector3[rocks.Length];
        velocities = new Vector3[rocks.Length];
        angularVelocities = new Vector3[rocks.Length];
        rotations = new Quaternion[rocks.Length];
        actives = new bool[rocks.Length];
        kinematics = new bool[rocks.Length];
        for (int a = 0; a < rocks.Length; a++)
        {
            positions[a] = rocks[a].transform.position;
            rotations[a] = rocks[a].transform.rotation;
            velocities[a] = rocks[a].velocity;
            angularVelocities[a] = rocks[a].angularVelocity;
            actives[a] = rocks[a].gameObject.activeSelf;
            kinematics[a] = rocks[a].isKinematic;
        }
    }

    /// <summary>
    /// Needs an earlier save over at least as many rocks. Before any save the arrays are null, and
    /// a longer array than was saved runs past their end and throws.
    /// </summary>
    public void load(Rigidbody[] rocks)
    {
        for (int a = 0; a < rocks.Length; a++)
        {
            rocks[a].gameObject.SetActive(actives[a]);
            rocks[a].transform.position = positions[a];
            rocks[a].transform.rotation = rotations[a];
            rocks[a].isKinematic = kinematics[a];
            rocks[a].velocity = velocities[a];
            rocks[a].angularVelocity = angularVelocities[a];
        }
    }
}
