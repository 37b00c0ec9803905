using UnityEngine;

public class level_05_rocks : MonoBehaviour
{
    public static level_05_rocks Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void saveCheckpoint() { }
    public void loadCheckpoint() { }
}
