using UnityEngine;

public class level_08_rock_trigger : MonoBehaviour
{
    public static level_08_rock_trigger Instance { get; private set; }

    [SerializeField] private Rigidbody[] rocks;
    private Collider col;
    private bool isUsed, isUsedCheckpoint;
    private Vector3[] positions, velocities;
    private Quaternion[] rotations;
    private bool[] actives, kinematics;

    void Awake()
    {
        Instance = this;
        col = GetComponent<Collider>();
    }

    void OnTriggerEnter(Collider obj_col)
    {
        if (obj_col.tag == "Player" && !isUsed)
        {
            isUsed = true;
            col.enabled = false;
            for (int a = 0; a < rocks.Length; a++)
                rocks[a].isKinematic = false;
        }
    }

    public void saveCheckpoint()
    {
        isUsedCheckpoint = isUsed;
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
        isUsed = isUsedCheckpoint;
        col.enabled = !isUsed;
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
