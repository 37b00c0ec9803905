using UnityEngine;

public class LangSelection : MonoBehaviour
{
    public static LangSelection Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void systemLanguage()
    {
    }

    public void selectedLanguage()
    {
    }
}
