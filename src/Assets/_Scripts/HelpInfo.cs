/*
 * Shows a help marker until the player has walked into it enough times, keeping a counter for each
 * topic in saved data. Start loads the counter chosen by currentType and deactivates the whole
 * object once that counter is above 2. OnTriggerEnter disables the collider, increments the
 * counter and writes it back, so each scene load counts at most one entry. The magnit and jump
 * entries also advance the shared "first" tutorial step, magnit from 2 to 3 and jump from 3 to 4,
 * so the jump step only moves after the magnit step has.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class HelpInfo : MonoBehaviour
{
    /// <summary>
    /// Each value picks the saved key that Start reads and OnTriggerEnter increments (hlp1 to
    /// hlp9); artifacts has no key and is never counted.
    /// </summary>
    public enum helpType
    {
        magnit,
        magnit_spec,
        jump,
        water,
        bombs,
        teleport,
        collect,
        laserBoom,
        artifacts,
        activity
    };

    public HelpInfo.helpType currentType;
    private SphereCollider col;
    /// <summary>
    /// Entries counted so far for this topic; it stays 0 when no branch in Start sets it, and any
    /// value above 2 hides the object.
    /// </summary>
    private int help_index;

    // Use this for initialization
    private void Awake()
    {
        // Cached so OnTriggerEnter can switch off the trigger after the first player contact.
        this.col = base.GetComponent<SphereCollider>();
    }

    // Use this for initialization
    private void Start()
    {
        if (this.currentType == HelpInfo.helpType.magnit)
        {
            this.help_index = intParse.ParseFast(SavingManager.getDecData(23, "hlp1"));
        }
        else if (this.currentType == HelpInfo.helpType.jump)
        {
            this.help_index = intParse.ParseFast(SavingManager.getDecData(23, "hlp2"));
        }
        else if (this.currentType == HelpInfo.helpType.water)
        {
            this.help_index = intParse.ParseFast(SavingManager.getDecData(23, "hlp3"));
        }
        else if (this.currentType == HelpInfo.helpType.bombs)
        {
            this.help_index = intParse.ParseFast(SavingManager.getDecData(23, "hlp4"));
        }
        else if (this.currentType == HelpInfo.helpType.teleport)
        {
            this.help_index = intParse.ParseFast(SavingManager.getDecData(23, "hlp5"));
        }
        else if (this.currentType == HelpInfo.helpType.collect)
        {
            this.help_index = intParse.ParseFast(SavingManager.getDecData(23, "hlp6"));
        }
        else if (this.currentType == HelpInfo.helpType.laserBoom)
        {
            this.help_index = intParse.ParseFast(SavingManager.getDecData(23, "hlp7"));
        }
        else if (this.currentType == HelpInfo.helpType.magnit_spec)
        {
            this.help_index = intParse.ParseFast(SavingManager.getDecData(23, "hlp8"));
        }
        else if (this.currentType == HelpInfo.helpType.artifacts)
        {
            // Hidden only once the saved artfct count reaches 19; below that help_index stays 0,
            // so this marker shows on every load.
            if (intParse.ParseFast(SavingManager.getData(1, "artfct")) >= 19)
            {
                this.help_index = 3;
            }
        }
        else if (this.currentType == HelpInfo.helpType.activity)
        {
            // A crtv2 value of "0" hides the marker outright, without reading the hlp9 counter.
            if (SavingManager.getData(1, "crtv2") == "0")
            {
                this.help_index = 3;
            }
            else
            {
                this.help_index = intParse.ParseFast(SavingManager.getDecData(23, "hlp9"));
            }
        }

        // Three entries hide the marker: a stored "3" gives 3 and deactivates it, while "2" leaves
        // it shown for one more visit.
        if (this.help_index > 2)
        {
            base.gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            // The collider is not re-enabled here, so the counter below rises once per load even
            // if the player leaves and re-enters.
            this.col.enabled = false;
            CameraFollow.Instance.setTimeBool(0.35f, 1f);

            if (this.currentType == HelpInfo.helpType.magnit)
            {
                // Pre-increment updates the field and stores the new value, e.g. 0 becomes "1".
                SavingManager.setDecData(23, "hlp1", (++this.help_index).ToString());

                // The tutorial step advances only when the stored step is exactly "2"; any other
                // value is left unchanged.
                if (SavingManager.getDecData(0, "first") == "2")
                {
                    SavingManager.setDecData(0, "first", "3");
                    ControlManager.Instance.enableAbilityHelp();
                }
            }
            else if (this.currentType == HelpInfo.helpType.jump)
            {
                SavingManager.setDecData(23, "hlp2", (++this.help_index).ToString());

                // Requires step "3", which the magnit branch above writes, so this advance depends
                // on the magnit entry coming first.
                if (SavingManager.getDecData(0, "first") == "3")
                {
                    SavingManager.setDecData(0, "first", "4");
                    ControlManager.Instance.enableAbilityHelp();
                }
            }
            else if (this.currentType == HelpInfo.helpType.water)
            {
                SavingManager.setDecData(23, "hlp3", (++this.help_index).ToString());
            }
            else if (this.currentType == HelpInfo.helpType.bombs)
            {
                SavingManager.setDecData(23, "hlp4", (++this.help_index).ToString());
            }
            else if (this.currentType == HelpInfo.helpType.teleport)
            {
                SavingManager.setDecData(23, "hlp5", (++this.help_index).ToString());
            }
            else if (this.currentType == HelpInfo.helpType.collect)
            {
                SavingManager.setDecData(23, "hlp6", (++this.help_index).ToString());
            }
            else if (this.currentType == HelpInfo.helpType.laserBoom)
            {
                SavingManager.setDecData(23, "hlp7", (++this.help_index).ToString());
            }
            else if (this.currentType == HelpInfo.helpType.magnit_spec)
            {
                SavingManager.setDecData(23, "hlp8", (++this.help_index).ToString());
            }
            else if (this.currentType == HelpInfo.helpType.activity)
            {
                SavingManager.setDecData(23, "hlp9", (++this.help_index).ToString());
            }
        }
    }
}
