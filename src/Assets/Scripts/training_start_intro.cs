using UnityEngine;

public class training_start_intro : MonoBehaviour
{
    public static training_start_intro Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void train1() { }
    public void train3() { }
    public void train9() { }
}
