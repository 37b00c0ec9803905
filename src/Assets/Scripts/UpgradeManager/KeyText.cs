/*
 * Shows the saved "keys" count with separators. updateKeyGet plays the pickup animation, refreshes
 * the number at 0.8 s and disables the Animator at 2.5 s. It cancels earlier pending steps so
 * repeated pickups restart the timing.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyText : MonoBehaviour
{
    public static KeyText Instance { get; private set; }
    public Animator anim;
    public Text text;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        updateKey();
    }

    public void updateKeyGet()
    {
        CancelInvoke("updateKey");
        CancelInvoke("stopUpdateKeyAnim");
        anim.enabled = true;
        anim.Play("key_get");
        Invoke("updateKey", 0.8f);
        Invoke("stopUpdateKeyAnim", 2.5f);
    }

    public void updateKey()
    {
        text.text = ValueSeparator.getSeparatedValue(SavingManager.getData(1, "keys"));
    }

    void stopUpdateKeyAnim()
    {
        anim.enabled = false;
    }
}
