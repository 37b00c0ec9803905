/*
 * Saves and restores this level's rock rigidbodies through a rocks_checkpoint when a checkpoint is
 * saved or loaded.
 */
using UnityEngine;

public class level_05_rocks : MonoBehaviour
{
    public static level_05_rocks Instance { get; private set; }

    [SerializeField] private Rigidbody[] rocks;
    private rocks_checkpoint checkpoint = new rocks_checkpoint();

    void Awake()
    {
        Instance = this;
    }

    public void saveCheckpoint()
    {
        checkpoint.save(rocks);
    }

    public void loadCheckpoint()
    {
        checkpoint.load(rocks);
    }
}
