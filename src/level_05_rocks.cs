using UnityEngine;

public class level_05_rocks : MonoBehaviour
{
    public static level_05_rocks Instance { get; private set; }

    [SerializeField] private Rigidbody[] rocks;
    private Vector3[] positions, velocities;
    private Quaternion[] rotations;
    private bool[] actives, kinematics;

    void Awake()
    {
        Instance = this;
    }

    public void saveCheckpoint()
    {
        positions = new Vector3[rocks.Length];
        velocities = new Vector3[rocks.Length];
        rotations = new Quaternion[rocks.Length];
        actives = new bool[rocks.Length];
        kinematics = new bool[rocks.Length];
        for (int a = 0; a < rocks.Length; a++)
        {
            positions[a] = rocks[a].transform.position;
            rotations[a] = rocks[a].transform.rotation;
            velocities[a] = rocks[a].velocity;
            actives[a] = rocks[a].gameObject.activeSelf;
            kinematics[a] = rocks[a].isKinematic;
        }
    }

    public void loadCheckpoint()
    {
        for (int a = 0; a < rocks.Length; a++)
        {
            rocks[a].gameObject.SetActive(actives[a]);
            rocks[a].transform.position = positions[a];
            rocks[a].transform.rotation = rotations[a];
            rocks[a].isKinematic = kinematics[a];
            rocks[a].velocity = velocities[a];
        }
    }
}
