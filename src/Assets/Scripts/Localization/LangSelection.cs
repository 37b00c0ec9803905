/*
 * Picks the language: systemLanguage stores the device's SystemLanguage name under the "lang" key,
 * or English when no matching resource exists. Both methods then load whatever that key holds.
 */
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
        string lang = Application.systemLanguage.ToString();
        if (!LocalizationSupport.HasLanguage(lang))
            lang = "English";

        SavingManager.setDecData(0, "lang", lang);
        selectedLanguage();
    }

    public void selectedLanguage()
    {
        LocalizationSupport.SetLanguage(SavingManager.getDecData(0, "lang"));
    }
}
