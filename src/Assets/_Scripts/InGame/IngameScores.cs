/*
 * Draws the in-game HUD numbers for experience, gold and a special-mission counter by turning each
 * decimal digit into a sprite from NumbersManager. updateEx and updateGold re-read the saved
 * totals on each call. The special counter lives only in this object: it rises one at a time
 * through increaseSpec and can be snapshotted with saveCheckpoint and restored with
 * loadCheckpoint. Awake publishes the Instance that other scripts call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class IngameScores : MonoBehaviour
{
    public static IngameScores Instance { get; private set; }

    public Image exp_comma1;
    public Image ex1;
    public Image ex2;
    public Image ex3;
    public Image ex4;
    public Image gld1;
    public Image gld2;
    public Image gld3;
    public Image spec_icon;
    public Image spec1;
    public Image spec2;
    public Image spec3;
    public Image spec_dot;
    public Image specG1;
    public Image specG2;
    public Image specG3;

    /// <summary>
    /// Special counter; it starts at 0 and is changed only by increaseSpec and loadCheckpoint.
    /// </summary>
    private int spec;
    /// <summary>
    /// Value copied by saveCheckpoint; it stays 0 until the first save.
    /// </summary>
    private int specCheckpoint;

    // Use this for initialization
    private void Awake()
    {
        IngameScores.Instance = this;
    }

    public void updateEx()
    {
        int val = intParse.ParseFast(SavingManager.getData(0, "exp"));

        // The branch is picked by digit count, and digits go left to right into ex1 to ex4, e.g.
        // 357 puts 3, 5 and 7 in ex1, ex2 and ex3. Images are only ever enabled here, never
        // disabled.
        if (val < 10)
        {
            if (!this.ex1.enabled)
                this.ex1.enabled = true;

            ex1.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + val.ToString().Substring(0, 1)));
        }
        else if (val < 100)
        {
            // Only the highest image of the branch is checked; if it is off, it and every lower
            // image are switched on together.
            if (!this.ex2.enabled)
            {
                this.ex1.enabled = true;
                this.ex2.enabled = true;
            }

            ex1.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + val.ToString().Substring(0, 1)));
            ex2.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + val.ToString().Substring(1, 1)));
        }
        else if (val < 1000)
        {
            if (!this.ex3.enabled)
            {
                this.ex1.enabled = true;
                this.ex2.enabled = true;
                this.ex3.enabled = true;
            }

            ex1.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + val.ToString().Substring(0, 1)));
            ex2.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + val.ToString().Substring(1, 1)));
            ex3.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + val.ToString().Substring(2, 1)));
        }
        else
        {
            // From 1000 up, the comma image is shown too and only the first four characters are
            // drawn, e.g. 12345 shows 1, 2, 3, 4.
            if (!this.ex4.enabled)
            {
                this.ex1.enabled = true;
                this.ex2.enabled = true;
                this.ex3.enabled = true;
                this.ex4.enabled = true;
                this.exp_comma1.enabled = true;
            }

            ex1.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + val.ToString().Substring(0, 1)));
            ex2.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + val.ToString().Substring(1, 1)));
            ex3.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + val.ToString().Substring(2, 1)));
            ex4.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + val.ToString().Substring(3, 1)));
        }
    }

    public void updateGold()
    {
        int val = intParse.ParseFast(SavingManager.getData(0, "gold"));

        // gld1 is never enabled in this method, so it has to be visible already; values under 10
        // only update its sprite.
        if (val < 10)
        {
            gld1.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + val.ToString().Substring(0, 1)));
        }
        else if (val < 100)
        {
            if (!this.gld2.enabled)
                this.gld2.enabled = true;

            gld1.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + val.ToString().Substring(0, 1)));
            gld2.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + val.ToString().Substring(1, 1)));
        }
        else
        {
            // Values of 1000 or more show just their first three digits, e.g. 1500 shows 1, 5, 0.
            if (!this.gld3.enabled)
            {
                this.gld2.enabled = true;
                this.gld3.enabled = true;
            }

            gld1.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + val.ToString().Substring(0, 1)));
            gld2.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + val.ToString().Substring(1, 1)));
            gld3.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + val.ToString().Substring(2, 1)));
        }
    }

    public void increaseSpec()
    {
        spec++;

        // Right-aligned: the last digit always goes in spec3, e.g. 7 sets spec3 to 7, and 42 sets
        // spec2 to 4 and spec3 to 2. Images for unused places keep their earlier sprites.
        if (this.spec < 10)
        {
            spec3.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + spec.ToString().Substring(0, 1)));
        }
        else if (this.spec < 100)
        {
            spec2.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + spec.ToString().Substring(0, 1)));
            spec3.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + spec.ToString().Substring(1, 1)));
        }
        else
        {
            spec1.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + spec.ToString().Substring(0, 1)));
            spec2.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + spec.ToString().Substring(1, 1)));
            spec3.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + spec.ToString().Substring(2, 1)));
        }
    }

    private void setSpecGoal(int goal)
    {
        // Expects a goal with at least three digits; a shorter one makes Substring(2, 1) throw
        // ArgumentOutOfRangeException.
        specG1.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + goal.ToString().Substring(0, 1)));
        specG2.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + goal.ToString().Substring(1, 1)));
        specG3.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast("" + goal.ToString().Substring(2, 1)));
    }

    public void setSpecEnable()
    {
        // The goal sprites are set before the images are shown, so the goal appears already drawn.
        this.setSpecGoal(SpecialMission.Instance.getSpecGoal());

        this.spec_icon.enabled = true;
        this.spec1.enabled = true;
        this.spec2.enabled = true;
        this.spec3.enabled = true;
        this.spec_dot.enabled = true;
        this.specG1.enabled = true;
        this.specG2.enabled = true;
        this.specG3.enabled = true;
    }

    public int getSpecCount()
    {
        return this.spec;
    }

    public void saveCheckpoint()
    {
        specCheckpoint = spec;
    }

    public void loadCheckpoint()
    {
        // Stepping back one and calling increaseSpec redraws through the normal path. For example,
        // checkpoint 5 sets spec to 4, increaseSpec brings it to 5 and sets spec3 to 5, and the
        // zeroed spec1 and spec2 give 005.
        spec = specCheckpoint - 1;
        spec1.sprite = spec2.sprite = NumbersManager.Instance.getSprite(0);
        increaseSpec();
    }
}
