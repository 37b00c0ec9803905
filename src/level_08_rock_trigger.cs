using UnityEngine;

public class level_08_rock_trigger : MonoBehaviour
{
    public static level_08_rock_trigger Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void saveCheckpoint() { }
    public void loadCheckpoint() { }
}
