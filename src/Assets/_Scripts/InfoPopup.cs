/*
 * Runs a menu popup in two modes: a text notice opened by showInfo or showRestoreInfo, and a
 * present reveal for a goal reward opened by showInfo2. isInfo records the mode. In notice mode,
 * closeInfo hides the notice and turns menu events back on. In present mode, it plays the unlock,
 * adds the goal's stored gold to the saved gold total, shows that amount and refreshes the goal
 * one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class InfoPopup : MonoBehaviour
{
    public static InfoPopup Instance { get; private set; }
    public LangText body_item;
    public LangText body_item2;
    private Text body_item_text;
    public Animator anim;
    public Animator anim_present;
    public AnimDisable anim_dis;
    public ParticleSystem spr_present;
    public ParticleSystem spr_present2;
    public MeshCollider closeButton;

    private bool isInfo;

    /// <summary>
    /// Zero-based goal index set by showInfo2 and read again by closeInfo and continueRefrehsing.
    /// </summary>
    private int item_no;

    // Use this for initialization
    private void Awake()
    {
        InfoPopup.Instance = this;
        // Cached for showRestoreInfo, which writes raw text and bypasses the LangText key.
        this.body_item_text = body_item.GetComponent<Text>();
    }

    public void showInfo(string body)
    {
        isInfo = true;
        this.body_item.updateString(body);
        this.body_item.SetText();
        this.anim_dis.stopAnim();
        this.anim.enabled = true;
        this.anim.Play("show");
        this.closeButton.enabled = true;
        MenuGame.Instance.setupEvent(false);
    }
    public void showRestoreInfo(string body)
    {
        isInfo = true;
        this.body_item_text.text = body;
        this.anim_dis.stopAnim();
        this.anim.enabled = true;
        this.anim.Play("show");
        this.closeButton.enabled = true;
        MenuGame.Instance.setupEvent(false);
    }

    //////////////PRESENT//////////////
    public void showInfo2(int item)
    {
        // Stops a pending disableAnim from an earlier present so it cannot switch off anim_present
        // during this reveal.
        this.CancelInvoke("disableAnim");
        this.closeButton.enabled = true;
        AudioManager.Instance.playPresentShow();
        isInfo = false;
        this.item_no = item;
        // The text key is one-based, e.g. item 0 uses "gl1".
        this.body_item2.updateString("gl" + (item + 1));
        this.body_item2.SetText();
        this.anim_dis.stopAnim();
        this.anim.enabled = true;
        showPresent();
        this.anim.Play("unlock_show");
        CameraFollowMenu.Instance.setMenuAnim("present");
    }
    public void showPresent()
    {
        this.anim_present.enabled = true;
        this.anim_present.Play("present");
        this.spr_present.Play();
    }
    public void openPresent()
    {
        this.spr_present2.Play();
        this.anim_present.Play("unlock");
        this.Invoke("disableAnim", 1f);
    }

    public void closeInfo()
    {
        AudioManager.Instance.playSelect();

        if (isInfo)
        {
            this.closeButton.enabled = false;
            MenuGame.Instance.setupEvent(true);
            this.anim_dis.stopAnimHide();
            this.anim.enabled = true;
            this.anim.Play("hide");
        }
        else
        {
            AudioManager.Instance.playPresent();
            this.closeButton.enabled = false;
            this.anim_dis.stopAnimHide();
            this.anim.enabled = true;
            this.anim.Play("unlock_hide");
            openPresent();
            this.Invoke("disableAnim", 1f);

            int val;
            // Stored gold keys use two digits: item 3 reads "gl03" and item 12 reads "gl12".
            if (item_no < 10)
            {
                val = intParse.ParseFast(SavingManager.getData(2, "gl0" + item_no));
                // The saved total is read, added to and written back as a string, e.g. 150 saved
                // plus a reward of 25 stores "175".
                SavingManager.setData(1, "gold", (intParse.ParseFast(SavingManager.getData(1, "gold")) + val).ToString());
                gold_scores.Instance.getGold(ValueSeparator.getSeparatedValue(val.ToString()));
            }
            else
            {
                val = intParse.ParseFast(SavingManager.getData(2, "gl" + item_no));
                SavingManager.setData(1, "gold", (intParse.ParseFast(SavingManager.getData(1, "gold")) + val).ToString());
                gold_scores.Instance.getGold(ValueSeparator.getSeparatedValue(val.ToString()));
            }
            // The refresh waits the same one second as the unlock animation.
            this.Invoke("continueRefrehsing", 1f);
        }

        // The popup stays in present mode until a show method sets the flag again.
        isInfo = false;
    }

    private void continueRefrehsing()
    {
        // Passes the one-based goal number, matching the numbering of the gl text keys.
        GoalsManager.Instance.setRefresh(item_no + 1);
    }

    private void disableAnim()
    {
        this.anim_present.enabled = false;
    }
    ////////////////////////////////
}
