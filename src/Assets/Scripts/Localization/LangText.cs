/*
 * Puts the localized string for key into the sibling Text; a changed key shows only after the next
 * SetText.
 */
using UnityEngine;
using UnityEngine.UI;

public class LangText : MonoBehaviour
{
    public string key = "";

    public void updateString(string newKey)
    {
        key = newKey;
    }

    public void SetText()
    {
        GetComponent<Text>().text = LocalizationSupport.GetString(key);
    }
}
