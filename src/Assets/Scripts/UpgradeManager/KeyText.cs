using UnityEngine;

public class KeyText : MonoBehaviour
{
    public static KeyText Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void updateKeyGet() { }
    public void updateKey() { }
}
