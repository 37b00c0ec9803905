/*
 * Tracks 40 numbered goals and draws each one's progress on a slider. Start takes a one-time
 * snapshot from SavingManager of ten counters, ten completion flags and every goal's target.
 * refreshAllGoals then walks the goals from startRefresh, and refreshGoalsStatus checks each one
 * against its saved status in section 3. It hands the result to setGoalStatus through the shared
 * fields intCompleted and intCountCompleted. A goal that is newly met is marked "1", shown with a
 * popup and sets stopRefreshing, which ends the walk before the map step; setRefresh restarts the
 * walk from a chosen index. Awake must fill the slider arrays from goals_anim before any refresh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GoalsManager : MonoBehaviour
{
    /// <summary>
    /// One animator per goal, in goal-number order. Its index is the goal number used by every
    /// other array and in the save keys. Awake looks for a Slider beneath each entry, so each
    /// animator needs a Slider child.
    /// </summary>
    public Animator[] goals_anim;
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static GoalsManager Instance { get; private set; }

    /// <summary>
    /// Fixed at 40 slots indexed by goal number. Awake fills one slot per animator, so goals_anim
    /// must not hold more than 40 entries.
    /// </summary>
    private Slider[] goals_sliders = new Slider[40];
    private Text[] goals_sliders_text = new Text[40];
    /// <summary>
    /// An entry stays null when the slider has no LangText. setGoalStatus then rewrites the plain
    /// Text around its '/' instead.
    /// </summary>
    private LangText[] goals_slider_lang = new LangText[40];

    /// <summary>
    /// Per-goal thresholds, read once in Start from save section 4. Counter goals divide by their
    /// entry, so a zero there makes the percentage step throw DivideByZeroException.
    /// </summary>
    private int[] intMaxTarget = new int[40];
    /// <summary>
    /// Raised by refreshGoalsStatus when a goal is newly completed. refreshAllGoals tests it before
    /// each goal; only setRefresh clears it.
    /// </summary>
    private bool stopRefreshing;

    /// <summary>
    /// Completion flags for the goals that have no counter (0, 22 to 27, 34, 38 and 39). Each is
    /// computed once in Start from saved strings.
    /// </summary>
    private bool boolCase0, boolCase22, boolCase23, boolCase24, boolCase25,
            boolCase26, boolCase27, boolCase34, boolCase38, boolCase39;

    /// <summary>
    /// startRefresh is the first goal index refreshAllGoals visits. intCompleted (0 to 100) and
    /// intCountCompleted (raw count) are scratch values that refreshGoalsStatus sets just before it
    /// calls setGoalStatus, which reads them instead of taking parameters. The remaining fields are
    /// counters snapshotted in Start.
    /// </summary>
    private int
            startRefresh, intCompleted, intCountCompleted = 0,
            all_trees, pk_gr, pk_ye, pk_bl, all_stars,
            trap_jump, all_mdl, artfct, all_ens, all_spc;

    /// <summary>
    /// Caches, for each goal, the Slider found under its animator and the Text and LangText found
    /// under that Slider, so later updates need no lookups. Awake runs before Start on this object.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        for (int i = 0; i < goals_anim.Length; i++)
        {
            goals_sliders[i] = goals_anim[i].GetComponentInChildren<Slider>();
            // GetComponentInChildren searches the Slider and its descendants. The first Text found
            // becomes the label that setGoalStatus rewrites.
            goals_sliders_text[i] = goals_sliders[i].GetComponentInChildren<Text>();
            goals_slider_lang[i] = goals_sliders[i].GetComponentInChildren<LangText>();
        }
    }

    /// <summary>
    /// Reads save data only once. Counters and flags are never re-read, so progress made after
    /// Start reaches the goals only when a new instance loads.
    /// </summary>
    private void Start()
    {
        // Each counter is parsed from save section 1 with intParse.ParseFast. Three goals share
        // each counter and differ only in their target.
        all_trees = intParse.ParseFast(SavingManager.getData(1, "all_trees"));
        pk_gr = intParse.ParseFast(SavingManager.getData(1, "pk_gr"));
        pk_ye = intParse.ParseFast(SavingManager.getData(1, "pk_ye"));
        pk_bl = intParse.ParseFast(SavingManager.getData(1, "pk_bl"));
        all_stars = intParse.ParseFast(SavingManager.getData(1, "all_stars"));
        trap_jump = intParse.ParseFast(SavingManager.getData(1, "trap_jump"));
        all_mdl = intParse.ParseFast(SavingManager.getData(1, "all_mdl"));
        artfct = intParse.ParseFast(SavingManager.getData(1, "artfct"));
        all_ens = intParse.ParseFast(SavingManager.getData(1, "all_ens"));
        all_spc = intParse.ParseFast(SavingManager.getData(1, "all_spc"));

        // Goals 0 and 34 count as met when their section's "time" entry is anything other than
        // "999".
        if (SavingManager.getData(7, "time") != "999")
            boolCase0 = true;

        // Goals 22, 23, 24 and 38 are met by any section 6 value except "0".
        if (SavingManager.getData(6, "pl_buy1") != "0")
            boolCase22 = true;

        if (SavingManager.getData(6, "pl_buy2") != "0")
            boolCase23 = true;

        if (SavingManager.getData(6, "gld_buy") != "0")
            boolCase24 = true;

        // Goals 25 to 27 check the same key, "x_abil", in three different sections, and are met
        // only by the exact string "4".
        if (SavingManager.getData(28, "x_abil") == "4")
            boolCase25 = true;

        if (SavingManager.getData(29, "x_abil") == "4")
            boolCase26 = true;

        if (SavingManager.getData(30, "x_abil") == "4")
            boolCase27 = true;

        if (SavingManager.getData(26, "time") != "999")
            boolCase34 = true;

        if (SavingManager.getData(6, "pl_buy3") != "0")
            boolCase38 = true;

        // Unlike the other section 6 checks, this one needs exactly "1". Any other value, "0" or
        // not, leaves goal 39 unmet.
        if (SavingManager.getData(6, "imp_buy") == "1")
            boolCase39 = true;

        // Loads all 40 targets, including those of flag goals, which use theirs only as the number
        // shown on completion when the slider has no LangText. The key is "gl" followed by
        // MenuGame.Instance.getDoubleInt(i), the same scheme refreshGoalsStatus uses for the
        // status in section 3.
        for (int i = 0; i < intMaxTarget.Length; i++)
            intMaxTarget[i] = intParse.ParseFast(SavingManager.getData(4, "gl" + MenuGame.Instance.getDoubleInt(i)));
    }

    /// <summary>
    /// Restarts the scan at index x with the stop flag cleared. If goal 5 completes and halts the
    /// scan, setRefresh(6) continues with goal 6. setRefresh(5) would revisit goal 5, which then
    /// reads status "1" and is only redrawn.
    /// </summary>
    public void setRefresh(int x)
    {
        startRefresh = x;
        stopRefreshing = false;
        refreshAllGoals();
    }

    /// <summary>
    /// Draws one goal from intCompleted and intCountCompleted, so the caller must set both first.
    /// At 100 it plays "done" and marks the label. Below 100 only a plain-Text label shows the
    /// count, and a LangText label is left unchanged.
    /// </summary>
    private void setGoalStatus(int goal)
    {
        // The slider receives intCompleted directly: a whole number that refreshGoalsStatus caps
        // at 100 once a goal is met.
        goals_sliders[goal].value = intCompleted;

        if (intCompleted == 100)
        {
            // The animator is enabled here because disableAllGoalsAnim switches every animator off
            // one second after a full scan.
            goals_anim[goal].enabled = true;
            goals_anim[goal].Play("done");

            // A localized label switches to the "Done" string. Otherwise the numeric label is
            // rewritten in place.
            if (goals_slider_lang[goal] != null)
            {
                goals_slider_lang[goal].updateString("Done");
                goals_slider_lang[goal].SetText();
            }
            else
            {
                // Removes everything before the first '/', then puts the target in front. "12 /
                // 50" becomes "/ 50" and then "50 / 50". The label must contain '/': without it
                // IndexOf returns -1 and Remove throws ArgumentOutOfRangeException.
                goals_sliders_text[goal].text = goals_sliders_text[goal].text.Remove(0, goals_sliders_text[goal].text.IndexOf('/'));
                goals_sliders_text[goal].text = goals_sliders_text[goal].text.Insert(0, intMaxTarget[goal] + " ");
            }
        }
        else if (goals_slider_lang[goal] == null)
        {
            // Same rewrite, using the current count: "0 / 50" with a count of 37 becomes "37 /
            // 50". A count at or above the target never reaches this branch, because
            // refreshGoalsStatus sets intCompleted to 100 in that case.
            goals_sliders_text[goal].text = goals_sliders_text[goal].text.Remove(0, goals_sliders_text[goal].text.IndexOf('/'));
            goals_sliders_text[goal].text = goals_sliders_text[goal].text.Insert(0, intCountCompleted + " ");
        }
    }

    /// <summary>
    /// Called by name through Invoke from refreshAllGoals, so renaming it breaks the delayed call
    /// without any compile error.
    /// </summary>
    private void disableAllGoalsAnim()
    {
        for (int i = 0; i < goals_anim.Length; i++)
            goals_anim[i].enabled = false;
    }

    /// <summary>
    /// Visits goals from startRefresh upward and stops as soon as one newly completes. Only a scan
    /// that gets through every goal goes on to the map step and the delayed animator shutdown.
    /// </summary>
    public void refreshAllGoals()
    {
        // setupEvent(false) is called both before and after the scan. An early return skips the
        // second call, along with everything else below the loop.
        MenuGame.Instance.setupEvent(false);

        // The bound is inclusive, and the i != 40 test keeps index 40, past the end of the 40-slot
        // arrays, from being visited. With 40 animators, the goals visited are startRefresh
        // through 39.
        for (int i = startRefresh; i <= goals_anim.Length; i++)
        {
            // The flag is tested before each call, so a goal that completes ends the scan on the
            // next iteration. That includes the extra iteration at index 40 when goal 39 was the
            // one that completed.
            if (!stopRefreshing)
            {
                if (i != 40)
                    refreshGoalsStatus(i);
            }
            else
                return;
        }

        MenuGame.Instance.setupEvent(false);

        // At 19 or below the map flow advances. At 20 or more the world map opens instead, and the
        // trail is disabled 1.2 seconds later.
        if (MapsManager.Instance.getLevelUpdate() < 20)
            MapsManager.Instance.updateMapFlow();
        else
        {
            MenuGame.Instance.setupEventDelay();
            MapsManager.Instance.showWorldMap();
            // Invoke takes the method name as a string, so setTrailDis must keep this exact name.
            Invoke("setTrailDis", 1.2f);
        }

        // Runs one second after the scan, before the 1.2-second trail call when both are
        // scheduled.
        Invoke("disableAllGoalsAnim", 1f);
    }

    private void setTrailDis()
    {
        MapsManager.Instance.setTrailDisable();
    }

    private void saveChanges()
    {
        SavingManager.saveData();
    }

    /// <summary>
    /// Decides one goal from its saved status in section 3. Status "0" is checked against the Start
    /// snapshot, while "1" and "2" are drawn as done. The goal number is also the achievement index
    /// passed to GameService and the index passed to InfoPopup.
    /// </summary>
    public void refreshGoalsStatus(int item)
    {
        // Only "0", "1" and "2" are handled. Any other status string falls through with no effect.
        switch (SavingManager.getData(3, "gl" + MenuGame.Instance.getDoubleInt(item)))
        {
            // Every subcase follows one pattern. A counter goal computes a percentage; once the
            // count reaches the target it writes status "1", reports the achievement if logged in,
            // draws the goal as done, shows the popup and raises stopRefreshing. A flag goal does
            // the same when its flag is set and does nothing at all otherwise.
            case "0":
                // An item outside 0 to 39 matches no case, and nothing happens.
                switch (item)
                {
                    case 0:
                        // Goal 0 depends on boolCase0, from the section 7 "time" check.
                        if (boolCase0)
                        {
                            // Status is written before the popup, so once getData returns "1" for
                            // this key the goal takes the "1" branch and the popup is not shown
                            // again.
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            // Here the achievement is reported only while logged in. The "1"
                            // branch below calls openAchievements without this check.
                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            // Raising the flag makes refreshAllGoals return on its next iteration,
                            // so at most one goal newly completes per scan.
                            stopRefreshing = true;
                        }

                        break;

                    // Goals 1 to 3 share all_trees and differ only in intMaxTarget[item].
                    case 1:
                        intCountCompleted = all_trees;
                        // Integer division truncates: 37 against a target of 50 gives 3700 / 50 =
                        // 74, and 49 gives 98. A count of 60 gives 120, which the completion
                        // branch replaces with 100. The division runs before the target check, so
                        // a zero target throws even for a goal that would count as met.
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        // Reaching the target exactly is enough: 50 of 50 completes the goal.
                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    case 2:
                        intCountCompleted = all_trees;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    case 3:
                        intCountCompleted = all_trees;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    // Goals 4 to 6 share pk_gr.
                    case 4:
                        intCountCompleted = pk_gr;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    case 5:
                        intCountCompleted = pk_gr;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    case 6:
                        intCountCompleted = pk_gr;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    // Goals 7 to 9 share pk_ye.
                    case 7:
                        intCountCompleted = pk_ye;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    case 8:
                        intCountCompleted = pk_ye;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    case 9:
                        intCountCompleted = pk_ye;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    // Goals 10 to 12 share pk_bl.
                    case 10:
                        intCountCompleted = pk_bl;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    case 11:
                        intCountCompleted = pk_bl;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    case 12:
                        intCountCompleted = pk_bl;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    // Goals 13 to 15 share all_stars.
                    case 13:
                        intCountCompleted = all_stars;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    case 14:
                        intCountCompleted = all_stars;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    case 15:
                        intCountCompleted = all_stars;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    // Goals 16 to 18 share trap_jump.
                    case 16:
                        intCountCompleted = trap_jump;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    case 17:
                        intCountCompleted = trap_jump;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    case 18:
                        intCountCompleted = trap_jump;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    // Goals 19 to 21 share all_mdl.
                    case 19:
                        intCountCompleted = all_mdl;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    case 20:
                        intCountCompleted = all_mdl;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    case 21:
                        intCountCompleted = all_mdl;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    // Goals 22 to 27 are flag goals. An unset flag skips the goal entirely, so
                    // this method never sets its slider or label.
                    case 22:
                        if (boolCase22)
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }

                        break;

                    case 23:
                        if (boolCase23)
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }

                        break;

                    case 24:
                        if (boolCase24)
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }

                        break;

                    // Goals 25, 26 and 27 depend on "x_abil" being "4" in sections 28, 29 and 30
                    // respectively.
                    case 25:
                        if (boolCase25)
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }

                        break;

                    case 26:
                        if (boolCase26)
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }

                        break;

                    case 27:
                        if (boolCase27)
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }

                        break;

                    // Goals 28 to 30 share artfct.
                    case 28:
                        intCountCompleted = artfct;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    case 29:
                        intCountCompleted = artfct;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    case 30:
                        intCountCompleted = artfct;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    // Goals 31 to 33 share all_ens.
                    case 31:
                        intCountCompleted = all_ens;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    case 32:
                        intCountCompleted = all_ens;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    case 33:
                        intCountCompleted = all_ens;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    // Goal 34 is a flag goal, set by the section 26 "time" check.
                    case 34:
                        if (boolCase34)
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }

                        break;

                    // Goals 35 to 37 share all_spc.
                    case 35:
                        intCountCompleted = all_spc;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    case 36:
                        intCountCompleted = all_spc;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    case 37:
                        intCountCompleted = all_spc;
                        intCompleted = intCountCompleted * 100 / intMaxTarget[item];

                        if (intCountCompleted >= intMaxTarget[item])
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }
                        else
                            setGoalStatus(item);

                        break;

                    // Goal 38 depends on section 6 "pl_buy3" being anything but "0".
                    case 38:
                        if (boolCase38)
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }

                        break;

                    // Goal 39 needs "imp_buy" to be exactly "1".
                    case 39:
                        if (boolCase39)
                        {
                            SavingManager.setData(3, "gl" + MenuGame.Instance.getDoubleInt(item), "1");

                            if (GameService.Instance.getLoginStatus())
                                GameService.Instance.openAchievements(item);

                            intCompleted = 100;
                            setGoalStatus(item);
                            InfoPopup.Instance.showInfo2(item);
                            stopRefreshing = true;
                        }

                        break;
                }

                break;

            // Status "1" redraws the goal as done and calls openAchievements on every scan that
            // reaches it, without the login check used when the goal is first met. It does not
            // raise stopRefreshing, so the scan continues.
            case "1":
                GameService.Instance.openAchievements(item);
                intCompleted = 100;
                setGoalStatus(item);
                break;

            // Status "2" draws the goal as done and makes no GameService call.
            case "2":
                intCompleted = 100;
                setGoalStatus(item);
                break;
        }
    }
}
