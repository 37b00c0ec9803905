using UnityEngine;

public class level_08_rock_fall : MonoBehaviour
{
    public void startFall() { }
    public void stopRocks() { }
}
