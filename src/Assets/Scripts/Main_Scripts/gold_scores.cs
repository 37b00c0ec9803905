/*
 * Shows a floating "+x" or "-x" label for gold and key changes. Each method cancels the pending
 * hide in AnimDisable, enables the animator, resets it to "stay", writes the text and replays one
 * clip from its start. The non-Ingame gold and key variants also refresh UpdateStatus or KeyText.
 */
using UnityEngine;
using UnityEngine.UI;

public class gold_scores : MonoBehaviour
{
    public Text text;
    public Animator anim;
    public AnimDisable anim_dis;
    public static gold_scores Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void getGold(string x)
    {
        anim_dis.stopAnimHide();
        anim.enabled = true;
        anim.Play("stay");
        text.text = "+" + x;
        anim.Play("show_gold", 0, 0.0f);
        UpdateStatus.Instance.updateGoldGet();
    }

    public void getKey(string x)
    {
        anim_dis.stopAnimHide();
        anim.enabled = true;
        anim.Play("stay");
        text.text = "+" + x;
        anim.Play("show_key", 0, 0.0f);
        KeyText.Instance.updateKeyGet();
    }

    public void getGoldIngame(string x)
    {
        anim_dis.stopAnimHide();
        anim.enabled = true;
        anim.Play("stay");
        text.text = "+" + x;
        anim.Play("show_gold_ingame", 0, 0.0f);
    }

    public void spentGold(string x)
    {
        anim_dis.stopAnimHide();
        anim.enabled = true;
        anim.Play("stay");
        text.text = "-" + x;
        anim.Play("deduct_gold", 0, 0.0f);
        UpdateStatus.Instance.updateGoldDeduct();
    }

    public void spentGoldIngame(string x)
    {
        anim_dis.stopAnimHide();
        anim.enabled = true;
        anim.Play("stay");

        // Prevents a double sign: "5" shows as "-5", while "-5" is shown unchanged. The check
        // matches a '-' anywhere in the string, not only at the start.
        if (x.Contains("-"))
            text.text = x;
        else
            text.text = "-" + x;

        anim.Play("deduct_gold_ingame", 0, 0.0f);
    }
}
