using UnityEngine;

public class level_19_openblock : MonoBehaviour
{
    public void restore() { }
}
