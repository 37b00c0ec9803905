/*
 * Drops the rocks once, on the player's first entry, and disables the trigger. Saving a checkpoint
 * records whether that happened along with the rock state. Loading restores both and re-arms the
 * trigger if it had not fired by then.
 */
using UnityEngine;

public class level_08_rock_trigger : MonoBehaviour
{
    public static level_08_rock_trigger Instance { get; private set; }

    [SerializeField] private Rigidbody[] rocks;
    private rocks_checkpoint checkpoint = new rocks_checkpoint();
    private Collider col;
    private bool isUsed, isUsedCheckpoint;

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
        checkpoint.save(rocks);
    }

    public void loadCheckpoint()
    {
        isUsed = isUsedCheckpoint;
        col.enabled = !isUsed;
        checkpoint.load(rocks);
    }
}
