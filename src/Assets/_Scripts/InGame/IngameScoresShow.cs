/*
 * Pops up short animated markers when gold is picked up or experience is gained, rotating through
 * five gold slots and four experience slots so that rapid awards use different slots and can show
 * at once. Each set call advances its slot counter, switches that slot's renderers and animator
 * on, plays the "show" state and schedules the slot's reset by name with Invoke. The reset comes
 * after 1 second for gold and 1.5 seconds for experience. The reset methods only switch a slot off
 * again, and resetAllScores does that for every slot at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class IngameScoresShow : MonoBehaviour
{
    public static IngameScoresShow Instance { get; private set; }
    /// <summary>
    /// Each gold slot is a pair of renderers, goldN and goldNa, shown and hidden together with
    /// goldN_anim.
    /// </summary>
    public SpriteRenderer gold1;
    public SpriteRenderer gold1a;
    public SpriteRenderer gold2;
    public SpriteRenderer gold2a;
    public SpriteRenderer gold3;
    public SpriteRenderer gold3a;
    public SpriteRenderer gold4;
    public SpriteRenderer gold4a;
    public SpriteRenderer gold5;
    public SpriteRenderer gold5a;
    /// <summary>
    /// Each experience slot has a base renderer expN and up to three digit renderers, expNa, expNaa
    /// and expNaaa, filled from the left.
    /// </summary>
    public SpriteRenderer exp1;
    public SpriteRenderer exp1a;
    public SpriteRenderer exp1aa;
    public SpriteRenderer exp1aaa;
    public SpriteRenderer exp2;
    public SpriteRenderer exp2a;
    public SpriteRenderer exp2aa;
    public SpriteRenderer exp2aaa;
    public SpriteRenderer exp3;
    public SpriteRenderer exp3a;
    public SpriteRenderer exp3aa;
    public SpriteRenderer exp3aaa;
    public SpriteRenderer exp4;
    public SpriteRenderer exp4a;
    public SpriteRenderer exp4aa;
    public SpriteRenderer exp4aaa;

    public Animator exp1_anim;
    public Animator exp2_anim;
    public Animator exp3_anim;
    public Animator exp4_anim;
    public Animator gold1_anim;
    public Animator gold2_anim;
    public Animator gold3_anim;
    public Animator gold4_anim;
    public Animator gold5_anim;

    /// <summary>
    /// Index of the slot used last. It starts at 0 and is incremented before use, so the first
    /// pickup goes to slot 2 and the order runs 2, 3, 4, 5, 1, 2 and so on.
    /// </summary>
    private int goldCount;
    /// <summary>
    /// Same scheme with four slots: the first gain uses slot 2, then 3, 4, 1.
    /// </summary>
    private int expCount;


    // Use this for initialization
    private void Awake()
    {
        IngameScoresShow.Instance = this;
    }

    //////////////////////GOLD//////////////////////
    public void setGold()
    {
        goldCount++;

        // Wraps 5 back to 0, so case 0 drives slot 1.
        if (goldCount >= 5)
            goldCount = 0;

        // The counter is always 0 to 4 at this point, so the default case is never taken.
        switch (goldCount)
        {
            case 0:
                // Cancelling first stops an older reset from hiding this slot early when the slot
                // is reused within a second, e.g. after five pickups in quick succession; the
                // Invoke below restarts the full second. Invoke and CancelInvoke look methods up
                // by name, so these strings must match the reset methods exactly.
                this.CancelInvoke("resetGold1");
                this.gold1.enabled = true;
                this.gold1a.enabled = true;
                this.gold1_anim.enabled = true;
                gold1_anim.Play("show");
                this.Invoke("resetGold1", 1f);
                break;
            case 1:
                this.CancelInvoke("resetGold2");
                this.gold2.enabled = true;
                this.gold2a.enabled = true;
                this.gold2_anim.enabled = true;
                gold2_anim.Play("show");
                this.Invoke("resetGold2", 1f);
                break;
            case 2:
                this.CancelInvoke("resetGold3");
                this.gold3.enabled = true;
                this.gold3a.enabled = true;
                this.gold3_anim.enabled = true;
                gold3_anim.Play("show");
                this.Invoke("resetGold3", 1f);
                break;
            case 3:
                this.CancelInvoke("resetGold4");
                this.gold4.enabled = true;
                this.gold4a.enabled = true;
                this.gold4_anim.enabled = true;
                gold4_anim.Play("show");
                this.Invoke("resetGold4", 1f);
                break;
            case 4:
                this.CancelInvoke("resetGold5");
                this.gold5.enabled = true;
                this.gold5a.enabled = true;
                this.gold5_anim.enabled = true;
                gold5_anim.Play("show");
                this.Invoke("resetGold5", 1f);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Called by Invoke one second after setGold shows slot 1, or directly by resetAllScores; the
    /// other gold resets do the same for their own slots.
    /// </summary>
    private void resetGold1()
    {
        this.gold1_anim.enabled = false;
        this.gold1.enabled = false;
        this.gold1a.enabled = false;
    }
    private void resetGold2()
    {
        this.gold2_anim.enabled = false;
        this.gold2.enabled = false;
        this.gold2a.enabled = false;
    }
    private void resetGold3()
    {
        this.gold3_anim.enabled = false;
        this.gold3.enabled = false;
        this.gold3a.enabled = false;
    }
    private void resetGold4()
    {
        this.gold4_anim.enabled = false;
        this.gold4.enabled = false;
        this.gold4a.enabled = false;
    }
    private void resetGold5()
    {
        this.gold5_anim.enabled = false;
        this.gold5.enabled = false;
        this.gold5a.enabled = false;
    }
    //============================================//

    //////////////////////EXP//////////////////////
    public void setExp(int value)
    {
        expCount++;

        // Wraps 4 back to 0, so case 0 drives slot 1.
        if (expCount >= 4)
            expCount = 0;

        switch (expCount)
        {
            case 0:
                this.CancelInvoke("resetExp1");
                // Clearing the slot first hides all three digit renderers, so a short value does
                // not keep a digit left over from a longer earlier one.
                this.resetExp1();
                this.exp1_anim.enabled = true;

                // Digits go left to right into exp1a, exp1aa and exp1aaa, e.g. 250 gives 2, 5, 0,
                // and 7 fills only exp1a. Values of 1000 or more show their first three digits.
                if (value >= 100)
                {
                    exp1a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(0, 1)));
                    exp1aa.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(1, 1)));
                    exp1aaa.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(2, 1)));
                    this.exp1.enabled = true;
                    this.exp1a.enabled = true;
                    this.exp1aa.enabled = true;
                    this.exp1aaa.enabled = true;
                }
                else if (value >= 10)
                {
                    exp1a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(0, 1)));
                    exp1aa.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(1, 1)));
                    this.exp1.enabled = true;
                    this.exp1a.enabled = true;
                    this.exp1aa.enabled = true;
                }
                else
                {
                    exp1a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(0, 1)));
                    this.exp1.enabled = true;
                    this.exp1a.enabled = true;
                }

                exp1_anim.Play("show");
                // Experience markers stay 1.5 seconds, longer than the one-second gold timer.
                this.Invoke("resetExp1", 1.5f);
                break;
            case 1:
                // Same sequence as slot 1: cancel the pending reset, clear the slot, fill the
                // digits, play the animation and schedule the reset.
                this.CancelInvoke("resetExp2");
                this.resetExp2();
                this.exp2_anim.enabled = true;

                if (value >= 100)
                {
                    exp2a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(0, 1)));
                    exp2aa.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(1, 1)));
                    exp2aaa.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(2, 1)));
                    this.exp2.enabled = true;
                    this.exp2a.enabled = true;
                    this.exp2aa.enabled = true;
                    this.exp2aaa.enabled = true;
                }
                else if (value >= 10)
                {
                    exp2a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(0, 1)));
                    exp2aa.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(1, 1)));
                    this.exp2.enabled = true;
                    this.exp2a.enabled = true;
                    this.exp2aa.enabled = true;
                }
                else
                {
                    exp2a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(0, 1)));
                    this.exp2.enabled = true;
                    this.exp2a.enabled = true;
                }

                exp2_anim.Play("show");
                this.Invoke("resetExp2", 1.5f);
                break;
            case 2:
                this.CancelInvoke("resetExp3");
                this.resetExp3();
                this.exp3_anim.enabled = true;

                if (value >= 100)
                {
                    exp3a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(0, 1)));
                    exp3aa.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(1, 1)));
                    exp3aaa.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(2, 1)));
                    this.exp3.enabled = true;
                    this.exp3a.enabled = true;
                    this.exp3aa.enabled = true;
                    this.exp3aaa.enabled = true;
                }
                else if (value >= 10)
                {
                    exp3a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(0, 1)));
                    exp3aa.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(1, 1)));
                    this.exp3.enabled = true;
                    this.exp3a.enabled = true;
                    this.exp3aa.enabled = true;
                }
                else
                {
                    exp3a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(0, 1)));
                    this.exp3.enabled = true;
                    this.exp3a.enabled = true;
                }

                exp3_anim.Play("show");
                this.Invoke("resetExp3", 1.5f);
                break;
            case 3:
                this.CancelInvoke("resetExp4");
                this.resetExp4();
                this.exp4_anim.enabled = true;

                if (value >= 100)
                {
                    exp4a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(0, 1)));
                    exp4aa.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(1, 1)));
                    exp4aaa.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(2, 1)));
                    this.exp4.enabled = true;
                    this.exp4a.enabled = true;
                    this.exp4aa.enabled = true;
                    this.exp4aaa.enabled = true;
                }
                else if (value >= 10)
                {
                    exp4a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(0, 1)));
                    exp4aa.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(1, 1)));
                    this.exp4.enabled = true;
                    this.exp4a.enabled = true;
                    this.exp4aa.enabled = true;
                }
                else
                {
                    exp4a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + value.ToString().Substring(0, 1)));
                    this.exp4.enabled = true;
                    this.exp4a.enabled = true;
                }

                exp4_anim.Play("show");
                this.Invoke("resetExp4", 1.5f);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Turns off the animator and every renderer of slot 1, including digit renderers the last
    /// value did not use.
    /// </summary>
    private void resetExp1()
    {
        this.exp1_anim.enabled = false;
        this.exp1.enabled = false;
        this.exp1a.enabled = false;
        this.exp1aa.enabled = false;
        this.exp1aaa.enabled = false;
    }
    private void resetExp2()
    {
        this.exp2_anim.enabled = false;
        this.exp2.enabled = false;
        this.exp2a.enabled = false;
        this.exp2aa.enabled = false;
        this.exp2aaa.enabled = false;
    }
    private void resetExp3()
    {
        this.exp3_anim.enabled = false;
        this.exp3.enabled = false;
        this.exp3a.enabled = false;
        this.exp3aa.enabled = false;
        this.exp3aaa.enabled = false;
    }
    private void resetExp4()
    {
        this.exp4_anim.enabled = false;
        this.exp4.enabled = false;
        this.exp4a.enabled = false;
        this.exp4aa.enabled = false;
        this.exp4aaa.enabled = false;
    }

    /// <summary>
    /// Hides every slot at once. Pending Invoke calls stay scheduled, and when they fire they only
    /// disable the same renderers again.
    /// </summary>
    public void resetAllScores()
    {
        this.resetExp1();
        this.resetExp2();
        this.resetExp3();
        this.resetExp4();
        this.resetGold1();
        this.resetGold2();
        this.resetGold3();
        this.resetGold4();
        this.resetGold5();
    }
    //============================================//
}
