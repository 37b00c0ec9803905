using UnityEngine;

public class LangManager : MonoBehaviour
{
    public static LangManager Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void setLanguage(string lang, bool refresh)
    {
    }
}
