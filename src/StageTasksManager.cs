/*
 * Shows a stage's task panel, marks newly met tasks in the saved progress string and unlocks the
 * stage once every task is met. The stored string for a stage (key "st_avl" plus the stage number)
 * holds one "0"/"1" character per flag. Index 0 is the stage-complete flag. Indices 1 to 3 on
 * stage 1, or 1 to 4 on other stages, are task flags. showStageTasks sets thresholds and texts,
 * then after 0.5 s starts the chain checkTask1, checkTask2 or checkTask2_1, checkTask3 or
 * checkTask3_1, a per-stage checkTask4_N, updateTasks and updateButtons, which re-enables input;
 * the buttons and task-select methods then hide the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageTasksManager : MonoBehaviour {
    public LangText task1;
    public LangText task2;
    public LangText task3;
    public LangText task4;
    public Animator anim_main;
    public Animator anim_task1;
    public Animator anim_task2;
    public Animator anim_task3;
    public Animator anim_task4; 
    public AnimDisable anim_dis;

    public Image icon2;
    public Image icon3;
    public Image icon4;
    public Sprite[] sprites;

    /// <summary>
    /// Turned off whenever the panel hides and turned back on only in updateButtons, so the panel
    /// takes no clicks while the check chain runs.
    /// </summary>
    GraphicRaycaster raycast;

    public Button but_back;
    public Button but_continue;

    /// <summary>
    /// Stage shown by the last showStageTasks call; every check, hide and button method reads it,
    /// so it must be set before the delayed chain runs.
    /// </summary>
    int stage_number;
    /// <summary>
    /// Medal threshold for task 1, compared with "all_mdl"; set per stage in showStageTasks.
    /// </summary>
    int gold_number;
    /// <summary>
    /// Threshold for tasks 2 and 3 on stages 2 to 7; stage 1 leaves it unchanged, and its own
    /// checks do not read it.
    /// </summary>
    int add_number;
    int task_level;
    bool isEnm;
    /// <summary>
    /// True for stages 2, 4, 6 and 7; decides whether task4Select opens the upgrade screen or the
    /// color screen.
    /// </summary>
    bool isPlayerUpgrade;

    /// <summary>
    /// Flag string read once at the start of showStageTasks and used only for the green marks; the
    /// later checks read the store again so they see the writes of earlier steps.
    /// </summary>
    string st_avl;

    void Awake() {
        Instance = this;
        raycast = GetComponent<GraphicRaycaster>();
    }

    public static StageTasksManager Instance { get; private set; }

    /// <summary>
    /// Resets isPlayerUpgrade, paints already-met tasks green, fills the per-stage values, plays
    /// the show animation and locks both buttons until the delayed check chain ends.
    /// </summary>
    public void showStageTasks(int stage) {
        stage_number = stage;
        isPlayerUpgrade = false;
        // Substring reads up to index 3 on stage 1 and index 4 otherwise, so the stored string
        // must have at least 4 or 5 characters.
        st_avl = SavingManager.getData(5, "st_avl" + stage_number.ToString());

        // Stage 1 has three tasks, so only flags 1 to 3 are read here; other stages also read flag
        // 4. Example: "01010" on stage 3 turns tasks 1 and 3 green.
        if (stage_number == 1) {
            if (st_avl.Substring(1, 1) == "1") {
                anim_task1.Play("green");
            }
            if (st_avl.Substring(2, 1) == "1") {
                anim_task2.Play("green");
            }
            if (st_avl.Substring(3, 1) == "1") {
                anim_task3.Play("green");
            }
        } else {
            if (st_avl.Substring(1, 1) == "1") {
                anim_task1.Play("green");
            }
            if (st_avl.Substring(2, 1) == "1") {
                anim_task2.Play("green");
            }
            if (st_avl.Substring(3, 1) == "1") {
                anim_task3.Play("green");
            }
            if (st_avl.Substring(4, 1) == "1") {
                anim_task4.Play("green");
            }
        }

        // For stages 2 to 7 this sets the task 1 and task 2/3 thresholds, the four localized
        // string keys and task 4's icon. Stage 1 sets only the medal threshold and icons 2 and 3,
        // and keeps the text keys it already has. A stage outside 1 to 7 changes none of these
        // values.
        switch(stage_number) {
            case 1:
                gold_number = 1;
                icon2.sprite = sprites[6];
                icon3.sprite = sprites[7];
            break;
            case 2:
                gold_number = 3;
                add_number = 1;
                isPlayerUpgrade = true;
                task1.updateString("stgBlock1_03");
                task2.updateString("stgBlock2_03");
                task3.updateString("stgBlock3_03");
                task4.updateString("stgBlock4_03");
                icon4.sprite = sprites[0];
            break;
            case 3:
                gold_number = 5;
                add_number = 3;
                task1.updateString("stgBlock1_04");
                task2.updateString("stgBlock2_04");
                task3.updateString("stgBlock3_04");
                task4.updateString("stgBlock4_04");
                icon4.sprite = sprites[8];
            break;
            case 4:
                gold_number = 8;
                add_number = 6;
                isPlayerUpgrade = true;
                task1.updateString("stgBlock1_05");
                task2.updateString("stgBlock2_05");
                task3.updateString("stgBlock3_05");
                task4.updateString("stgBlock4_05");
                icon4.sprite = sprites[3];
            break;
            case 5:
                gold_number = 11;
                add_number = 9;
                task1.updateString("stgBlock1_06");
                task2.updateString("stgBlock2_06");
                task3.updateString("stgBlock3_06");
                task4.updateString("stgBlock4_06");
                icon4.sprite = sprites[9];
            break;
            case 6:
                gold_number = 14;
                add_number = 12;
                isPlayerUpgrade = true;
                task1.updateString("stgBlock1_07");
                task2.updateString("stgBlock2_07");
                task3.updateString("stgBlock3_07");
                task4.updateString("stgBlock4_07");
                icon4.sprite = sprites[2];
            break;
            case 7:
                gold_number = 17;
                add_number = 15;
                isPlayerUpgrade = true;
                task1.updateString("stgBlock1_08");
                task2.updateString("stgBlock2_08");
                task3.updateString("stgBlock3_08");
                task4.updateString("stgBlock4_08");
                icon4.sprite = sprites[1];
            break;
        }
        // Refreshes the displayed text after the keys above were changed.
        task1.SetText();
        task2.SetText();
        task3.SetText();
        task4.SetText();

        anim_main.enabled = true;
        // Stage 1's panel uses the show_3/hide_3 clips for its three tasks; every show and hide in
        // this class branches the same way.
        if (stage_number == 1) {
            anim_main.Play("show_3");
        } else {
            anim_main.Play("show");
        }
        anim_dis.stopAnim();
        anim_dis.startAnimChild();

        // Both buttons stay disabled until updateButtons enables exactly one of them.
        but_back.interactable = false;
        but_continue.interactable = false;

        // Delay before the first check; each task found met adds a 0.45 s pause so its "yes"
        // animation plays before the next check.
        Invoke("checkTask1", 0.5f);
    }
    /// <summary>
    /// True when flag 0 (stage complete) of the given stage's string is "1". The parameter shadows
    /// the field, so any stage can be queried without changing the panel state.
    /// </summary>
    public bool checkStageTasks(int stage_number) {
        if (SavingManager.getData(5, "st_avl" + stage_number.ToString()).StartsWith("1")) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Last step of the chain. When every task flag is "1" ("111" at indices 1 to 3 on stage 1,
    /// "1111" at 1 to 4 otherwise), flag 0 is set to "1" and saved. Example: "01111" on stage 4
    /// becomes "11111".
    /// </summary>
    void updateTasks() {
        if (stage_number == 1) {
            string stage_1 = SavingManager.getData(5, "st_avl" + stage_number.ToString());
            if (stage_1.Substring(1,3) == "111") {
                string rep = stage_1;
                // Remove then Insert at index 0 replaces only the stage-complete character and
                // keeps the task flags as they are.
                rep = rep.Remove(0, 1);
                rep = rep.Insert(0, "1");
                SavingManager.setData(5, "st_avl" + stage_number.ToString(), rep);
            }
        } else {
            string stage_other = SavingManager.getData(5, "st_avl" + stage_number.ToString());
            if (stage_other.Substring(1, 4) == "1111") {
                string rep = stage_other;
                rep = rep.Remove(0, 1);
                rep = rep.Insert(0, "1");
                SavingManager.setData(5, "st_avl" + stage_number.ToString(), rep);
            }
        }

        updateButtons();
    }

    /// <summary>
    /// Enables continue when the stage is complete and back otherwise, so only one way out is
    /// offered. It then plays the task sound and restores panel clicks and menu events.
    /// </summary>
    void updateButtons() {
        if (checkStageTasks(stage_number)) {
            but_continue.interactable = true;
        } else {
            but_back.interactable = true;
        }

        AudioManager.Instance.playTaskBut();
        raycast.enabled = true;
        MenuGame.Instance.setupEvent(true);
        MenuGame.Instance.setupEventBlockInput(true);
    }

    /// <summary>
    /// Leaves the panel without completing the stage, switches the page and saves progress.
    /// </summary>
    public void buttonBack() {
        MenuGame.Instance.setupEvent(false);
        MenuGame.Instance.setupEventDelay();
        hideStageTasks();
        AudioManager.Instance.playCancel();
        // The stored "sel_stage" value is one-based, so one is subtracted before it is passed to
        // selectStage.
        MapsManager.Instance.selectStage(intParse.ParseFast(SavingManager.getDecData(0, "sel_stage")) - 1);

        anim_main.enabled = true;
        if (stage_number == 1) {
            anim_main.Play("hide_3");
        } else {
            anim_main.Play("hide");
        }

        anim_dis.stopAnimHide();
        CanvSwitch.Instance.switch_page_go_fast(99, 9);
        SavingManager.saveData();
    }
    /// <summary>
    /// Leaves the panel after completion: returns to the world map, unlocks through MapsManager and
    /// saves progress.
    /// </summary>
    public void buttonContinue() {
        MenuGame.Instance.setupEvent(false);
        MenuGame.Instance.setupEventDelayLevelLong();
        hideStageTasks();
        AudioManager.Instance.playGeneric();
        MapsManager.Instance.showWorldMapAction();
        MapsManager.Instance.unlockLevelStage();

        anim_main.enabled = true;
        if (stage_number == 1) {
            anim_main.Play("hide_3");
        } else {
            anim_main.Play("hide");
        }

        anim_dis.stopAnimHide();
        CanvSwitch.Instance.switch_page_go_fast(99, 9);
        SavingManager.saveData();
    }

    /// <summary>
    /// Plays the hide clip and turns off raycasts so the panel ignores clicks while it leaves.
    /// </summary>
    void hideStageTasks() {
        anim_main.enabled = true;
        if (stage_number == 1) {
            anim_main.Play("hide_3");
        } else {
            anim_main.Play("hide");
        }

        anim_dis.stopAnimHide();
        raycast.enabled = false;
    }

    /// <summary>
    /// Maps a level number to a stage value stored in "sel_stage". Below 1 gives "0" and 1 to 3
    /// give "1"; each further block of three levels adds one, up to levels 16 to 18, which give
    /// "6". Example: level 5 gives "2". Level 19 or higher writes nothing and leaves the old value.
    /// </summary>
    void setStageSelection(int level) {
        if (level < 1) {
            SavingManager.setDecData(0, "sel_stage", "0");
        } else if (level < 4) {
            SavingManager.setDecData(0, "sel_stage", "1");
        } else if (level < 7) {
            SavingManager.setDecData(0, "sel_stage", "2");
        } else if (level < 10) {
            SavingManager.setDecData(0, "sel_stage", "3");
        } else if (level < 13) {
            SavingManager.setDecData(0, "sel_stage", "4");
        } else if (level < 16) {
            SavingManager.setDecData(0, "sel_stage", "5");
        } else if (level < 19) {
            SavingManager.setDecData(0, "sel_stage", "6");
        }
    }

    /// <summary>
    /// Each of the three task-select methods takes a level from MapsManager, hides the panel, opens
    /// that map and records the level's stage through setStageSelection.
    /// </summary>
    public void task1Select() {
        task_level = MapsManager.Instance.getTask1Level();
        hideStageTasks();
        MapsManager.Instance.selectMap(task_level);
        setStageSelection(task_level);
    }

    public void task2Select() {
        task_level = MapsManager.Instance.getTask2EnmLevel();
        hideStageTasks();
        MapsManager.Instance.selectMap(task_level);
        setStageSelection(task_level);
    }
    
    public void task3Select() {
        task_level = MapsManager.Instance.getTask2SpecLevel();
        hideStageTasks();
        MapsManager.Instance.selectMap(task_level);
        setStageSelection(task_level);
    }

    /// <summary>
    /// Task 4 opens no level. Stages flagged isPlayerUpgrade open the upgrade screen and the rest
    /// open the color screen; both pass the one-based stored stage minus one.
    /// </summary>
    public void task4Select() {
        if (isPlayerUpgrade) {
            MenuGame.Instance.showUpgrade();
            MapsManager.Instance.selectStageFromTasks(intParse.ParseFast(SavingManager.getDecData(0, "sel_stage")) - 1);
        } else {
            MenuGame.Instance.showColor();
            MapsManager.Instance.selectStageFromTasksColor(intParse.ParseFast(SavingManager.getDecData(0, "sel_stage")) - 1);
        }
        hideStageTasks();
    }

    #region Anim Task Start
    void checkTask1() {
        // Task 1 is met when its flag is still "0" and "all_mdl" reaches gold_number. Example:
        // stage 3 has gold_number 5, so with all_mdl 6 the string "00000" becomes "01000".
        if (SavingManager.getData(5, "st_avl" + stage_number.ToString()).Substring(1, 1) == "0" && intParse.ParseFast(SavingManager.getData(1, "all_mdl")) >= gold_number) {
            anim_task1.Play("yes");
            AudioManager.Instance.playTaskYes();

            // The string is read fresh instead of reusing st_avl, so flags written by other steps
            // are kept.
            string rep = SavingManager.getData(5, "st_avl" + stage_number.ToString());
            rep = rep.Remove(1, 1);
            rep = rep.Insert(1, "1");
            SavingManager.setData(5, "st_avl" + stage_number.ToString(), rep);

            // Stage 1 goes on through its own three-task chain; every other stage goes through the
            // standard one.
            if (stage_number == 1) {
                Invoke("checkTask2_1", 0.45f);
            } else {
                Invoke("checkTask2", 0.45f);
            }
        } else {
            // Task already met or not yet reached: the chain goes on at once, without the pause.
            if (stage_number == 1) {
                checkTask2_1();
            } else {
                checkTask2();
            }
        }
    }
    #endregion

    #region Standart 
    /// <summary>
    /// Task 2 on stages 2 to 7 compares "all_ens" with add_number; only a flag still at "0" is
    /// marked.
    /// </summary>
    void checkTask2() {
        if (SavingManager.getData(5, "st_avl" + stage_number.ToString()).Substring(2, 1) == "0" && intParse.ParseFast(SavingManager.getData(1, "all_ens")) >= add_number) {
            anim_task2.Play("yes");
            AudioManager.Instance.playTaskYes();

            string rep = SavingManager.getData(5, "st_avl" + stage_number.ToString());
            rep = rep.Remove(2, 1);
            rep = rep.Insert(2, "1");
            SavingManager.setData(5, "st_avl" + stage_number.ToString(), rep);

            Invoke("checkTask3", 0.45f);
        } else {
            checkTask3();
        }
    }
    /// <summary>
    /// Task 3 compares "all_spc" with the same add_number threshold, then hands over to the stage's
    /// own task 4 check, with or without the pause.
    /// </summary>
    void checkTask3() {
        if (SavingManager.getData(5, "st_avl" + stage_number.ToString()).Substring(3, 1) == "0" && intParse.ParseFast(SavingManager.getData(1, "all_spc")) >= add_number) {
            anim_task3.Play("yes");
            AudioManager.Instance.playTaskYes();

            string rep = SavingManager.getData(5, "st_avl" + stage_number.ToString());
            rep = rep.Remove(3, 1);
            rep = rep.Insert(3, "1");
            SavingManager.setData(5, "st_avl" + stage_number.ToString(), rep);

            // Stages 2 to 7 each have their own task 4 condition. For any other stage number the
            // chain ends here, and updateTasks and updateButtons do not run.
            switch (stage_number) {
                case 2:
                    Invoke("checkTask4_2", 0.45f);
                    break;
                case 3:
                    Invoke("checkTask4_3", 0.45f);
                    break;
                case 4:
                    Invoke("checkTask4_4", 0.45f);
                    break;
                case 5:
                    Invoke("checkTask4_5", 0.45f);
                    break;
                case 6:
                    Invoke("checkTask4_6", 0.45f);
                    break;
                case 7:
                    Invoke("checkTask4_7", 0.45f);
                    break;
            }
        } else {
            switch (stage_number) {
                case 2:
                    checkTask4_2();
                    break;
                case 3:
                    checkTask4_3();
                    break;
                case 4:
                    checkTask4_4();
                    break;
                case 5:
                    checkTask4_5();
                    break;
                case 6:
                    checkTask4_6();
                    break;
                case 7:
                    checkTask4_7();
                    break;
            }
        }
    }
    #endregion

    #region Stage 1
    /// <summary>
    /// Stage 1's task 2 has no counter condition, so a flag still at "0" is marked as soon as the
    /// chain reaches it.
    /// </summary>
    void checkTask2_1() {
        if (SavingManager.getData(5, "st_avl" + stage_number.ToString()).Substring(2, 1) == "0") {
            anim_task2.Play("yes");
            AudioManager.Instance.playTaskYes();

            string rep = SavingManager.getData(5, "st_avl" + stage_number.ToString());
            rep = rep.Remove(2, 1);
            rep = rep.Insert(2, "1");
            SavingManager.setData(5, "st_avl" + stage_number.ToString(), rep);

            Invoke("checkTask3_1", 0.45f);
        } else {
            checkTask3_1();
        }
    }
    void checkTask3_1() {
        // Stage 1's task 3 needs a positive "artfct" count; it is the last stage 1 check before
        // updateTasks.
        if (SavingManager.getData(5, "st_avl" + stage_number.ToString()).Substring(3, 1) == "0" && intParse.ParseFast(SavingManager.getData(1, "artfct")) > 0) {
            anim_task3.Play("yes");
            AudioManager.Instance.playTaskYes();

            string rep = SavingManager.getData(5, "st_avl" + stage_number.ToString());
            rep = rep.Remove(3, 1);
            rep = rep.Insert(3, "1");
            SavingManager.setData(5, "st_avl" + stage_number.ToString(), rep);

            Invoke("updateTasks", 0.45f);
        } else {
            updateTasks();
        }
    }
    #endregion

    #region Stage 2
    void checkTask4_2() {
        // Stage 2's task 4 needs "x_dr" above 2, that is at least 3.
        if (SavingManager.getData(5, "st_avl" + stage_number.ToString()).Substring(4, 1) == "0" && intParse.ParseFast(SavingManager.getData(28, "x_dr")) > 2) {
            anim_task4.Play("yes");
            AudioManager.Instance.playTaskYes();

            string rep = SavingManager.getData(5, "st_avl" + stage_number.ToString());
            // Index 4 is task 4's flag; replacing only that character keeps the other flags.
            rep = rep.Remove(4, 1);
            rep = rep.Insert(4, "1");
            SavingManager.setData(5, "st_avl" + stage_number.ToString(), rep);

            Invoke("updateTasks", 0.45f);
        } else {
            updateTasks();
        }
    }
    #endregion

    #region Stage 3
    void checkTask4_3() {
        // Stage 3's task 4 is met once "pl_buy1" holds anything other than "0".
        if (SavingManager.getData(5, "st_avl" + stage_number.ToString()).Substring(4, 1) == "0" && SavingManager.getData(6, "pl_buy1") != "0") {
            anim_task4.Play("yes");
            AudioManager.Instance.playTaskYes();

            string rep = SavingManager.getData(5, "st_avl" + stage_number.ToString());
            rep = rep.Remove(4, 1);
            rep = rep.Insert(4, "1");
            SavingManager.setData(5, "st_avl" + stage_number.ToString(), rep);

            Invoke("updateTasks", 0.45f);
        } else {
            updateTasks();
        }
    }
    #endregion

    #region Stage 4
    void checkTask4_4() {
        // Stage 4's task 4 needs "x_sp_str" above 4.
        if (SavingManager.getData(5, "st_avl" + stage_number.ToString()).Substring(4, 1) == "0" && intParse.ParseFast(SavingManager.getData(28, "x_sp_str")) > 4) {
            anim_task4.Play("yes");
            AudioManager.Instance.playTaskYes();

            string rep = SavingManager.getData(5, "st_avl" + stage_number.ToString());
            rep = rep.Remove(4, 1);
            rep = rep.Insert(4, "1");
            SavingManager.setData(5, "st_avl" + stage_number.ToString(), rep);

            Invoke("updateTasks", 0.45f);
        } else {
            updateTasks();
        }
    }
    #endregion

    #region Stage 5
    void checkTask4_5() {
        // Stage 5's task 4 is met once "pl_buy2" differs from "0".
        if (SavingManager.getData(5, "st_avl" + stage_number.ToString()).Substring(4, 1) == "0" && SavingManager.getData(6, "pl_buy2") != "0") {
            anim_task4.Play("yes");
            AudioManager.Instance.playTaskYes();

            string rep = SavingManager.getData(5, "st_avl" + stage_number.ToString());
            rep = rep.Remove(4, 1);
            rep = rep.Insert(4, "1");
            SavingManager.setData(5, "st_avl" + stage_number.ToString(), rep);

            Invoke("updateTasks", 0.45f);
        } else {
            updateTasks();
        }
    }
    #endregion

    #region Stage 6
    void checkTask4_6() {
        // Stage 6's task 4 needs "x_sp_rot" above 3.
        if (SavingManager.getData(5, "st_avl" + stage_number.ToString()).Substring(4, 1) == "0" && intParse.ParseFast(SavingManager.getData(28, "x_sp_rot")) > 3) {
            anim_task4.Play("yes");
            AudioManager.Instance.playTaskYes();

            string rep = SavingManager.getData(5, "st_avl" + stage_number.ToString());
            rep = rep.Remove(4, 1);
            rep = rep.Insert(4, "1");
            SavingManager.setData(5, "st_avl" + stage_number.ToString(), rep);

            Invoke("updateTasks", 0.45f);
        } else {
            updateTasks();
        }
    }
    #endregion

    #region Stage 7
    void checkTask4_7() {
        // Stage 7's task 4 needs "x_st_sp" above 3.
        if (SavingManager.getData(5, "st_avl" + stage_number.ToString()).Substring(4, 1) == "0" && intParse.ParseFast(SavingManager.getData(28, "x_st_sp")) > 3) {
            anim_task4.Play("yes");
            AudioManager.Instance.playTaskYes();

            string rep = SavingManager.getData(5, "st_avl" + stage_number.ToString());
            rep = rep.Remove(4, 1);
            rep = rep.Insert(4, "1");
            SavingManager.setData(5, "st_avl" + stage_number.ToString(), rep);

            Invoke("updateTasks", 0.45f);
        } else {
            updateTasks();
        }
    }
    #endregion
}
