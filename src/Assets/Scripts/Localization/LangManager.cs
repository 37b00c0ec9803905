/*
 * Loads a language table and, if refresh is set, makes every active LangText in the scene reread
 * its string so visible texts switch at once.
 */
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
        LocalizationSupport.SetLanguage(lang);

        if (refresh)
        {
            foreach (LangText text in FindObjectsOfType<LangText>())
                text.SetText();
        }
    }
}
