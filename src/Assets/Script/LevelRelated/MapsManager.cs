using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class MapsManager : MonoBehaviour
{

    /// <summary>
    /// Caches components that later code reads by level index. map_detail_time_text and
    /// but_play_text_anim are pre-sized to 20, and world_trail to 19, so the inspector arrays must
    /// not be longer than these.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        for (int i = 0; i < world_line.Length; i++)
        {
            world_trail[i] = world_line[i].GetComponent<TrailRenderer>();
        }
        for (int i = 0; i < map_detail_time_text_anim.Length; i++)
        {
            map_detail_time_text[i] = map_detail_time_text_anim[i].GetComponent<Text>();
        }
        for (int i = 0; i < but_play_text.Length; i++)
        {
            but_play_text_anim[i] = but_play_text[i].GetComponent<Animator>();
        }
    }

    private void Start()
    {
        // Both mode flags are cleared on entering the map, so an enemy or special run only applies
        // to the load that set it through loadMapEnemy or loadMapSpec.
        SavingManager.setDecData(0, "isEnmOn", "0");
        SavingManager.setDecData(0, "isSpecOn", "0");

        updateStatuses();

        // Disabling stops per-frame callbacks; the map is driven only by button handlers and the
        // Invoke chain.
        this.enabled = false;
    }

    public void setTrailDisable()
    {
        for (int i = 0; i < world_line.Length; i++)
        {
            world_line[i].enabled = false;
        }
    }

    /// <summary>
    /// hideWorldMapAction runs before "sel_stage" is overwritten, so it hides the items of the
    /// previously selected stage; moving the save line up would hide the new stage's items instead.
    /// If the new stage's tasks are not yet complete, the task page is shown in place of the map.
    /// </summary>
    public void selectStage(int stage_number)
    {
        AudioManager.Instance.playSelect();
        MenuGame.Instance.setupEvent(false);
        hideWorldMapAction();
        SavingManager.setDecData(0, "sel_stage", stage_number.ToString());
        if (StageTasksManager.Instance.checkStageTasks(stage_number) == false)
        {
            CanvSwitch.Instance.switch_page_go_fast(9, 99);
            CameraFollowMenu.Instance.setMenuAnim("stage" + SavingManager.getDecData(0, "sel_stage"));
            StageTasksManager.Instance.showStageTasks(stage_number);
        }
        else
        {
            MenuGame.Instance.setupEventDelay();
            showWorldMapAction();
        }
    }

    /// <summary>
    /// Unlike selectStage, this neither hides map items nor checks tasks; it only records the
    /// stage, points the camera at it and re-enables input after the delay.
    /// </summary>
    public void selectStageFromTasks(int stage_number)
    {
        AudioManager.Instance.playSelect();
        MenuGame.Instance.setupEvent(false);
        SavingManager.setDecData(0, "sel_stage", stage_number.ToString());
        CameraFollowMenu.Instance.setMenuAnim("stage" + SavingManager.getDecData(0, "sel_stage"));
        MenuGame.Instance.setupEventDelay();
    }

    public void selectStageFromTasksColor(int stage_number)
    {
        AudioManager.Instance.playSelect();
        SavingManager.setDecData(0, "sel_stage", stage_number.ToString());
    }

    /// <summary>
    /// Turns the selected stage into the index of the level just before that stage's first level,
    /// because playLevelUnlock unlocks level_update + 1. Example: stage 3 gives level_update 6, so
    /// level 7 is unlocked. A stage outside 1 to 7 leaves level_update unchanged.
    /// </summary>
    public void unlockLevelStage()
    {
        MenuGame.Instance.setupEvent(false);
        switch (intParse.ParseFast(SavingManager.getDecData(0, "sel_stage")))
        {
            case 1:
                level_update = 0;
                break;
            case 2:
                level_update = 3;
                break;
            case 3:
                level_update = 6;
                break;
            case 4:
                level_update = 9;
                break;
            case 5:
                level_update = 12;
                break;
            case 6:
                level_update = 15;
                break;
            case 7:
                level_update = 18;
                break;
        }
        playLevelUnlock();
    }

    /// <summary>
    /// 99 means no level has been chosen for this task hint yet; updateStatuses sets it to the
    /// first level that lacks a gold medal.
    /// </summary>
    private int task1_level = 99;

    public int getTask1Level() { return task1_level; }
    private int task2Enm_level = 99;

    /// <summary>
    /// Falls back to the gold-task level when no level qualified for the enemy task, so callers
    /// always get a target while task1_level is set.
    /// </summary>
    public int getTask2EnmLevel()
    {
        if (task2Enm_level != 99) return task2Enm_level;
        else return task1_level;
    }
    private int task2Spec_level = 99;

    public int getTask2SpecLevel()
    {
        return task2Spec_level;
    }

    // Update map status for last unlocked level

    // ART ANIM		
    private void animReplayTime()
    {
        but_play_text[level_update].updateString("improve_time");
        but_play_text[level_update].SetText();
    }

    int stage = 99;

    /// <summary>
    /// Pending-result code read from save slot 6. From the indexes used below: chars 0-1 are the
    /// level index, char 2 the new medal status ("3" means no medal change), char 3 "1" for a new
    /// artifact, char 4 "2" for enemy done, char 5 "1" for a new best time and char 6 "1" for
    /// special done.
    /// </summary>
    string level_upd;
    public int level_update = 0;
    /// <summary>
    /// Runs once from Start. The isNot*First latches are never cleared, so each task level is set
    /// by the first qualifying level in index order and later levels cannot replace it.
    /// </summary>
    void updateStatuses()
    {
        int stages_unlocked = intParse.ParseFast(SavingManager.getData(6, "stgs_unlck"));
        int levels_unlocked = intParse.ParseFast(SavingManager.getData(6, "lvls_unlck"));

        level_upd = SavingManager.getData(6, "lvl_upd");
        // Only the first two characters are the level index, for example "07..." gives
        // level_update 7.
        level_update = intParse.ParseFast(level_upd.Substring(0, 2));

        for (int i = 0; i < stages_unlocked; i++)
        {
            StageVisibilityDetail.Instance.setShowArrow(i);
        }

        // Inclusive bound: levels_unlocked is the highest unlocked level index, so with
        // levels_unlocked 4 levels 0 through 4 are drawn.
        for (int i = 0; i <= levels_unlocked; i++)
        {
            StageVisibilityDetail.Instance.setShowMap(i);
            StageVisibilityDetail.Instance.setShowParticle(i);

            // The trail leading into level i is world_line[i - 1], so level 0 has none.
            if (i > 0)
            {
                world_line[i - 1].enabled = true;
                world_line[i - 1].Play("go");
            }

            // Stored status per level: 3 means no medal yet, 0 gives the green trigger and both
            // task buttons, any other value the yellow trigger and only the special button.
            int status = intParse.ParseFast(SavingManager.getDecData(1, MenuGame.Instance.getDoubleInt(i)));

            if (status != 3)
            {
                but_play_text[i].updateString("improve_time");
                but_play_text[i].SetText();

                if (status == 0)
                {
                    map_detail_time[i].SetTrigger("green");
                    but_enemy[i].interactable = true;
                    but_spec[i].interactable = true;
                }
                else
                {
                    // A level without gold becomes the gold-task target. For the level being
                    // updated, its pending medal (char 2 of level_upd) counts instead: it is
                    // skipped only when that pending medal is "0".
                    if (isNotGoldFirst == false)
                    {
                        if (i != level_update)
                        {
                            isNotGoldFirst = true;
                            task1_level = i;
                        }
                        else
                        {
                            if (level_upd.Substring(2, 1) != "0")
                            {
                                isNotGoldFirst = true;
                                task1_level = i;
                            }
                        }
                    }

                    map_detail_time[i].SetTrigger("yellow");
                    but_spec[i].interactable = true;
                }

                // medals
                StageVisibilityDetail.Instance.setShowMedal(i);
                // The sprite index is the status digit itself, so medal_sprites must have an entry
                // for every status that reaches this branch.
                map_detail_time_medal[i].sprite = medal_sprites[status];
                world_medal[i].sprite = medal_sprites[status];

                // artifacts
                if (SavingManager.getData(i + 7, "artfct") == "2")
                {
                    map_detail_artifact[i].Play("done");
                    StageVisibilityDetail.Instance.setShowArtifact(i);
                    map_detail_artifact_text[i].updateString("collected");
                    map_detail_artifact_text[i].SetText();
                }

                // enemy
                if (SavingManager.getData(i + 7, "enm") == "3")
                {
                    map_detail_enemy[i].Play("done");
                    StageVisibilityDetail.Instance.setShowEnemy(i);
                    map_detail_enemy_text[i].updateString("Done");
                    map_detail_enemy_text[i].SetText();
                }
                else
                {
                    // The enemy-task target needs a gold level other than level 0. For the pending
                    // level, it qualifies only if the pending result did not finish the enemy task
                    // (char 4 not "2") and either the stored or the pending medal is gold.
                    if (isNotEnmFirst == false)
                    {
                        if (i != 0)
                        {
                            if (i != level_update)
                            {
                                if (status == 0)
                                {
                                    isNotEnmFirst = true;
                                    task2Enm_level = i;
                                }
                            }
                            else
                            {
                                if (level_upd.Substring(4, 1) != "2")
                                {
                                    if (status == 0)
                                    {
                                        isNotEnmFirst = true;
                                        task2Enm_level = i;
                                    }
                                    else
                                    {
                                        if (level_upd.Substring(2, 1) == "0")
                                        {
                                            isNotEnmFirst = true;
                                            task2Enm_level = i;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // spec
                if (SavingManager.getData(i + 7, "spec") == "2")
                {
                    map_detail_spec[i].Play("done");
                    StageVisibilityDetail.Instance.setShowSpec(i);
                    map_detail_spec_text[i].updateString("Done");
                    map_detail_spec_text[i].SetText();
                }
                else
                {
                    // The special-task target is the first played level after level 0 whose
                    // special task is not done, unless the pending result is about to complete it
                    // (char 6 "1").
                    if (isNotSpecFirst == false)
                    {
                        if (i != 0)
                        {
                            if (i != level_update)
                            {
                                isNotSpecFirst = true;
                                task2Spec_level = i;
                            }
                            else
                            {
                                if (level_upd.Substring(6, 1) != "1")
                                {
                                    isNotSpecFirst = true;
                                    task2Spec_level = i;
                                }
                            }
                        }
                    }
                }

                // time
                lvl_time = float.Parse(SavingManager.getData(i + 7, "time"));
                map_detail_time_text[i].text = getStringTime(lvl_time);

                // cloud score report
                GameService.Instance.reportTimeScores(i);
            }
            else
            {
                // Same gold-task selection as above, for levels with no medal yet.
                if (isNotGoldFirst == false)
                {
                    if (i != level_update)
                    {
                        isNotGoldFirst = true;
                        task1_level = i;
                    }
                    else
                    {
                        if (level_upd.Substring(2, 1) != "0")
                        {
                            isNotGoldFirst = true;
                            task1_level = i;
                        }
                    }
                }

                // enemy task complete by default
                if (isNotEnmFirst == false)
                {
                    if (i != 0)
                    {
                        if (i == level_update)
                        {
                            if (level_upd.Substring(2, 1) == "0")
                            {
                                isNotEnmFirst = true;
                                task2Enm_level = i;
                            }
                        }
                    }
                }
            }
        }

        // While the current stage's tasks are incomplete, the trail past the highest unlocked
        // level is also shown.
        if (StageTasksManager.Instance.checkStageTasks(stages_unlocked) == false)
        {
            world_line[levels_unlocked].enabled = true;
            world_line[levels_unlocked].Play("go");
        }
    }

    public int getLevelUpdate()
    {
        return level_update;
    }

    float lvl_time;

    bool shouldUpdateStageLevel = false;
    bool enmHelp = false;
    bool butEnm = false;
    bool butSpec = false;
    bool isNotGoldFirst = false;
    bool isNotEnmFirst = false;
    bool isNotSpecFirst = false;

    public Text textReview;
    /// <summary>
    /// True from updateMapFlow until update08_finish, exposed through isMapFlowUpdatingInprogress.
    /// </summary>
    bool isMapFlowUpdating = false;
    /// <summary>
    /// Entry point of the post-level animation chain; reads the fields updateStatuses filled, so it
    /// must run after Start.
    /// </summary>
    public void updateMapFlow()
    {
        isMapFlowUpdating = true;

        openMapDetails(level_update);

        if (GameService.Instance.getLoginStatus())
        {
            but_leaders[level_update].interactable = true;
        }
        else
        {
            but_leaders[level_update].interactable = false;
        }
        MenuGame.Instance.setupEvent(false);

        // With a new best time pending, the old time is shown first so update02_time can animate
        // to the new value.
        if (level_upd.Substring(5, 1) == "1")
        {
            map_detail_time_text[level_update].text = getStringTime(float.Parse(SavingManager.getDecData(0, "lvl_time_old")));
        }
        Invoke("update02_medal", 0.75f);
    }

    /// <summary>
    /// Counts of unlocked levels at which playLevelUnlock offers the review page.
    /// </summary>
    private readonly static int[] gameReviewDisplay = { 3, 5 };
    /// <summary>
    /// First two entries are an inclusive range of unlocked-level counts (7 to 10) and the third a
    /// single count (16) at which the custom ad is shown.
    /// </summary>
    private readonly static int[] networkAdDisplay = { 7, 10, 16 };


    /// <summary>
    /// Applies the pending medal. A stored status of "3" means the level is completed for the first
    /// time, which arms the stage or level unlock in update06_buttons and enables the special
    /// button; a gold medal also enables the enemy button. The status is saved before the sprite
    /// swap 0.15 s later.
    /// </summary>
    void update02_medal()
    {
        string status_new = level_upd.Substring(2, 1);

        if (status_new != "3")
        {
            AudioManager.Instance.playLevelMedal();

            if (SavingManager.getDecData(1, MenuGame.Instance.getDoubleInt(level_update)) == "3")
            {
                shouldUpdateStageLevel = true;
                StageVisibilityDetail.Instance.setShowMap(level_update);
                StageVisibilityDetail.Instance.setShowMedal(level_update);
                butSpec = true;
            }

            SavingManager.setDecData(1, MenuGame.Instance.getDoubleInt(level_update), status_new);

            if (status_new == "0")
            {
                map_detail_time[level_update].SetTrigger("green");
                butEnm = true;
            }
            else
            {
                map_detail_time[level_update].SetTrigger("yellow");
            }

            Invoke("update02_medal_upd", 0.15f);

            if (level_upd.Substring(5, 1) == "1")
            {
                update02_time();
            }
            else
            {
                Invoke("update03_artifact", 0.6f);
            }
        }
        else
        {
            // With no medal change, a new best time still gets a sound and its own animation;
            // otherwise the chain moves on without waiting.
            if (level_upd.Substring(5, 1) == "1")
            {
                AudioManager.Instance.playUnlockArtifact();

                update02_time();
            }
            else
            {
                update03_artifact();
            }
        }
    }
    void update02_medal_upd()
    {
        map_detail_time_medal[level_update].sprite = medal_sprites[intParse.ParseFast(level_upd.Substring(2, 1))];
        world_medal[level_update].sprite = medal_sprites[intParse.ParseFast(level_upd.Substring(2, 1))];
    }

    /// <summary>
    /// The text is replaced 0.15 s into the "new" animation, and the chain continues at 0.6 s.
    /// </summary>
    void update02_time()
    {
        map_detail_time_text_anim[level_update].Play("new");
        Invoke("setNewTime", 0.15f);
        Invoke("update03_artifact", 0.6f);

    }

    void setNewTime()
    {
        map_detail_time_text[level_update].text = getStringTime(float.Parse(SavingManager.getData(level_update + 7, "time")));
    }

    /// <summary>
    /// A new artifact is saved as "2", the value updateStatuses treats as collected on the next
    /// visit.
    /// </summary>
    void update03_artifact()
    {
        if (level_upd.Substring(3, 1) == "1")
        {
            AudioManager.Instance.playUnlockArtifact();

            map_detail_artifact[level_update].Play("show");
            StageVisibilityDetail.Instance.setShowArtifact(level_update);
            SavingManager.setData(level_update + 7, "artfct", "2");

            Invoke("update03_artifact_text", 0.15f);
            Invoke("update04_enemy", 0.6f);
        }
        else
        {
            update04_enemy();
        }
    }
    void update03_artifact_text()// ART
    {
        map_detail_artifact_text[level_update].updateString("collected");
        map_detail_artifact_text[level_update].SetText();
    }

    void update04_enemy()
    {
        // Levels 0 and 19 are excluded from the enemy step, matching updateStatuses, which never
        // picks level 0 as an enemy target.
        if (level_upd.Substring(4, 1) == "2" && level_update != 0 && level_update != 19)
        {
            AudioManager.Instance.playUnlockArtifact();

            map_detail_enemy[level_update].Play("show");
            StageVisibilityDetail.Instance.setShowEnemy(level_update);
            // "3" is the saved value that marks the enemy task done.
            SavingManager.setData(level_update + 7, "enm", "3");

            Invoke("update04_enemy_text", 0.15f);
            Invoke("update05_spec", 0.6f);
        }
        else
        {
            update05_spec();
        }
    }
    void update04_enemy_text()// ART
    {
        map_detail_enemy_text[level_update].updateString("Done");
        map_detail_enemy_text[level_update].SetText();
    }

    void update05_spec()
    {
        // Same exclusions as the enemy step; "2" in the save marks the special task done.
        if (level_upd.Substring(6, 1) == "1" && level_update != 0 && level_update != 19)
        {
            AudioManager.Instance.playUnlockArtifact();

            map_detail_spec[level_update].Play("show");
            StageVisibilityDetail.Instance.setShowSpec(level_update);
            SavingManager.setData(level_update + 7, "spec", "2");

            Invoke("update05_spec_text", 0.15f);
            Invoke("update06_buttons", 0.6f);
        }
        else
        {
            update06_buttons();
        }
    }
    void update05_spec_text()// ART
    {
        map_detail_spec_text[level_update].updateString("Done");
        map_detail_spec_text[level_update].SetText();
    }

    /// <summary>
    /// Buttons only change when update02_medal armed them. A button already interactable is left
    /// alone, so a repeat run never turns one off; the spec branch also swaps the play label to
    /// "improve_time".
    /// </summary>
    void update06_buttons()
    {
        if (butEnm == false && butSpec == false)
        {
            // Level 19 never unlocks a following level or stage.
            if (shouldUpdateStageLevel == true && level_update != 19)
            {
                update07_stagelevel();
            }
            else
            {
                update08_finish();
            }
        }
        else
        {
            AudioManager.Instance.playUnlockArtifact();
            if (but_enemy[level_update].interactable == false)
            {
                but_enemy[level_update].interactable = butEnm;
            }
            if (but_spec[level_update].interactable == false)
            {
                but_play_text_anim[level_update].Play("update");
                Invoke("animReplayTime", 0.125f);
                but_spec[level_update].interactable = butSpec;
            }

            if (shouldUpdateStageLevel == true && level_update != 19)
            {
                Invoke("update07_stagelevel", 0.6f);
            }
            else
            {
                Invoke("update08_finish", 0.6f);
            }
        }
    }

    /// <summary>
    /// Every third level index (0, 3, 6 ... 18) closes a stage, so stage = level_update / 3 + 1,
    /// for example level 9 unlocks stage 4; other levels unlock the next level. Both wait 0.5 s
    /// after the map reappears.
    /// </summary>
    void update07_stagelevel()
    {
        hideMapDetails(level_update);

        showWorldMap();
        world_line[level_update].enabled = true;
        world_line[level_update].Play("go");

        switch (level_update)
        {
            case 0:
                stage = 1;
                Invoke("playStageUnlock", 0.5f);
                break;
            case 3:
                stage = 2;
                Invoke("playStageUnlock", 0.5f);
                break;
            case 6:
                stage = 3;
                Invoke("playStageUnlock", 0.5f);
                break;
            case 9:
                stage = 4;
                Invoke("playStageUnlock", 0.5f);
                break;
            case 12:
                stage = 5;
                Invoke("playStageUnlock", 0.5f);
                break;
            case 15:
                stage = 6;
                Invoke("playStageUnlock", 0.5f);
                break;
            case 18:
                stage = 7;
                Invoke("playStageUnlock", 0.5f);
                break;
            default:
                Invoke("playLevelUnlock", 0.5f);
                break;
        }
    }

    /// <summary>
    /// Only the stage count is saved here; the stage's first level is unlocked later through
    /// unlockLevelStage.
    /// </summary>
    void playStageUnlock()
    {
        AudioManager.Instance.playNewStage();
        StageVisibilityDetail.Instance.setShowArrow(stage - 1);
        StageVisibilityDetail.Instance.showNew(stage - 1);
        SavingManager.setData(6, "stgs_unlck", stage.ToString());

        update08_finish();
    }

    /// <summary>
    /// The new count, level_update + 1, decides the prompts. Example: finishing level 6 unlocks
    /// level 7, which shows the custom ad unless "custAd_network" is 1; the review page appears
    /// only at counts 3 and 5.
    /// </summary>
    void playLevelUnlock()
    {
        AudioManager.Instance.playNewLevel();
        StageVisibilityDetail.Instance.setShowMap(level_update + 1);
        StageVisibilityDetail.Instance.setShowParticle(level_update + 1);
        StageVisibilityDetail.Instance.show(level_update + 1);
        SavingManager.setData(6, "lvls_unlck", (level_update + 1).ToString());

        // ADs
        if (PlayerPrefs.GetInt("gameReview") != 1 && level_update + 1 == gameReviewDisplay[0])
        {
            CanvSwitch.Instance.switch_page_go_fast(99, 41);
            textReview.text = LocalizationSupport.GetString("gameRate");

        }
        else if (PlayerPrefs.GetInt("gameReview") != 1 && level_update + 1 == gameReviewDisplay[1])
        {
            CanvSwitch.Instance.switch_page_go_fast(99, 41);
            textReview.text = LocalizationSupport.GetString("gameRate");
        }

        if (PlayerPrefs.GetInt("custAd_network") != 1 && level_update + 1 >= networkAdDisplay[0] && level_update + 1 <= networkAdDisplay[1])
        {
            AdsManager.Instance.showCustomAd();

        }
        else if (PlayerPrefs.GetInt("custAd_network") != 1 && level_update + 1 == networkAdDisplay[2])
        {
            AdsManager.Instance.showCustomAd();
        }

        update08_finish();
    }

    /// <summary>
    /// Writing "no" stops the next updateStatuses from replaying this result; trails switch off 1 s
    /// later after their animation.
    /// </summary>
    void update08_finish()
    {
        isMapFlowUpdating = false;
        SavingManager.setData(6, "lvl_upd", "no");

        Invoke("setTrailDisable", 1f);
        MenuGame.Instance.setupEventDelay();
    }

    public bool isMapFlowUpdatingInprogress()
    {
        return isMapFlowUpdating;
    }

    public Animator[] map_detail;
    public Animator[] map_detail_time;
    public Image[] map_detail_time_medal;

    public Animator[] map_detail_time_text_anim;
    private Text[] map_detail_time_text = new Text[20];

    public Animator[] map_detail_artifact;

    public LangText[] map_detail_artifact_text;

    public Animator[] map_detail_enemy;

    public LangText[] map_detail_enemy_text;

    public Animator[] map_detail_spec;

    public LangText[] map_detail_spec_text;

    public LangText[] but_play_text;
    private Animator[] but_play_text_anim = new Animator[20];

    public Button[] but_leaders;

    public Button[] but_enemy;
    public Button[] but_spec;

    public static MapsManager Instance { get; private set; } // singleton.

    /// <summary>
    /// setupEvent(false) followed by setupEventDelay blocks input for the delay while the details
    /// page opens.
    /// </summary>
    public void selectMap(int map_number)
    {
        MenuGame.Instance.setupEvent(false);
        MenuGame.Instance.setupEventDelay();

        AudioManager.Instance.playSelect();
        hideWorldMap();
        openMapDetails(map_number);

        if (GameService.Instance.getLoginStatus())
        {
            but_leaders[map_number].interactable = true;
        }
        else
        {
            but_leaders[map_number].interactable = false;
        }
    }
    public void closeMap(int map_number)
    {
        MenuGame.Instance.setupEvent(false);
        MenuGame.Instance.setupEventDelay();

        AudioManager.Instance.playCancel();
        hideMapDetails(map_number);
        showWorldMap();

        // Persists changes made while the details page was open.
        SavingManager.saveData();
    }

    public Animator[] world_map;

    public void loadMap(int index)
    {
        FB.LogAppEvent("go level");

        hideMapDetails(index);
        MenuGame.Instance.load(index);
        SavingManager.saveData();
    }

    /// <summary>
    /// Sets the enemy-mode flag before loading; Start clears it again.
    /// </summary>
    public void loadMapEnemy(int index)
    {
        FB.LogAppEvent("go level");

        SavingManager.setDecData(0, "isEnmOn", "1");
        hideMapDetails(index);
        MenuGame.Instance.load(index);
        SavingManager.saveData();
    }

    public void loadMapSpec(int index)
    {
        FB.LogAppEvent("go level");

        SavingManager.setDecData(0, "isSpecOn", "1");
        hideMapDetails(index);
        MenuGame.Instance.load(index);
        SavingManager.saveData();
    }

    public void showLeaderboard(int index)
    {
        GameService.Instance.showLeaderboardLevel(index);
    }

    /// <summary>
    /// 999 is treated as no recorded time. Otherwise minutes and seconds are truncated, and
    /// hundredths come from the invariant text: the dot plus at most two digits are parsed and
    /// rounded. Example 75.456: fraction_length 4 is capped to 3, ".45" becomes 0.45, hseconds 45,
    /// result "01:15.45".
    /// </summary>
    string getStringTime(float time)
    {
        int minutes;
        int seconds;
        int hseconds;
        float fraction;
        string minutesStr;
        string secondsStr;

        int fraction_length;

        string time_str;

        if (time == 999f)
        {
            time_str = "--:--.--";
        }
        else
        {
            minutes = (int)(time / 60);
            seconds = (int)(time % 60);

            time_str = time.ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (time_str.IndexOf('.') == -1)
            {
                fraction = 0;
            }
            else
            {
                // fraction_length counts the dot, so the cap of 3 keeps two digits and drops the
                // rest rather than rounding them.
                fraction_length = time_str.Length - time_str.IndexOf('.');
                if (fraction_length > 3)
                {
                    fraction_length = 3;
                }

                fraction = float.Parse("0" + time_str.Substring(time_str.IndexOf('.'), fraction_length), System.Globalization.CultureInfo.InvariantCulture);
            }

            fraction = fraction * 100;
            hseconds = Mathf.RoundToInt(fraction);

            if (minutes < 10)
            {
                minutesStr = "0" + minutes;
            }
            else
            {
                minutesStr = minutes.ToString();
            }

            if (seconds < 10)
            {
                secondsStr = "0" + seconds;
            }
            else
            {
                secondsStr = seconds.ToString();
            }

            if (hseconds < 10)
            {
                time_str = "0" + hseconds;
            }
            else
            {
                time_str = hseconds.ToString();
            }

            // result

            time_str = minutesStr + ":" + secondsStr + "." + time_str;
        }

        return time_str;
    }

    public void showWorldMap()
    {
        CanvSwitch.Instance.switch_page_go_fast(99, 9);
        showWorldMapAction();
    }

    /// <summary>
    /// Each stage shows its three levels and two arrows, stage s with arrows s and s + 6; stage 0
    /// has only level 0 and stage 7 only level 19. Keep hideWorldMapAction in step with this table.
    /// </summary>
    public void showWorldMapAction()
    {
        CameraFollowMenu.Instance.setMenuAnim("stage" + SavingManager.getDecData(0, "sel_stage"));
        switch (SavingManager.getDecData(0, "sel_stage"))
        {
            case "0":
                StageVisibilityDetail.Instance.show(0);
                StageVisibilityDetail.Instance.showArrow(0);
                break;
            case "1":
                StageVisibilityDetail.Instance.show(1);
                StageVisibilityDetail.Instance.show(2);
                StageVisibilityDetail.Instance.show(3);

                StageVisibilityDetail.Instance.showArrow(1);
                StageVisibilityDetail.Instance.showArrow(7);
                break;
            case "2":
                StageVisibilityDetail.Instance.show(4);
                StageVisibilityDetail.Instance.show(5);
                StageVisibilityDetail.Instance.show(6);

                StageVisibilityDetail.Instance.showArrow(2);
                StageVisibilityDetail.Instance.showArrow(8);
                break;
            case "3":
                StageVisibilityDetail.Instance.show(7);
                StageVisibilityDetail.Instance.show(8);
                StageVisibilityDetail.Instance.show(9);

                StageVisibilityDetail.Instance.showArrow(3);
                StageVisibilityDetail.Instance.showArrow(9);
                break;
            case "4":
                StageVisibilityDetail.Instance.show(10);
                StageVisibilityDetail.Instance.show(11);
                StageVisibilityDetail.Instance.show(12);

                StageVisibilityDetail.Instance.showArrow(4);
                StageVisibilityDetail.Instance.showArrow(10);
                break;
            case "5":
                StageVisibilityDetail.Instance.show(13);
                StageVisibilityDetail.Instance.show(14);
                StageVisibilityDetail.Instance.show(15);

                StageVisibilityDetail.Instance.showArrow(5);
                StageVisibilityDetail.Instance.showArrow(11);
                break;
            case "6":
                StageVisibilityDetail.Instance.show(16);
                StageVisibilityDetail.Instance.show(17);
                StageVisibilityDetail.Instance.show(18);

                StageVisibilityDetail.Instance.showArrow(6);
                StageVisibilityDetail.Instance.showArrow(12);
                break;
            case "7":
                StageVisibilityDetail.Instance.show(19);

                StageVisibilityDetail.Instance.showArrow(13);
                break;
        }
    }

    public void hideWorldMap()
    {
        CanvSwitch.Instance.switch_page_go_fast(9, 99);
        hideWorldMapAction();
    }

    /// <summary>
    /// Mirror of showWorldMapAction for the currently saved stage.
    /// </summary>
    private void hideWorldMapAction()
    {
        switch (SavingManager.getDecData(0, "sel_stage"))
        {
            case "0":
                StageVisibilityDetail.Instance.hide(0);
                StageVisibilityDetail.Instance.hideArrow(0);
                break;
            case "1":
                StageVisibilityDetail.Instance.hide(1);
                StageVisibilityDetail.Instance.hide(2);
                StageVisibilityDetail.Instance.hide(3);

                StageVisibilityDetail.Instance.hideArrow(1);
                StageVisibilityDetail.Instance.hideArrow(7);
                break;
            case "2":
                StageVisibilityDetail.Instance.hide(4);
                StageVisibilityDetail.Instance.hide(5);
                StageVisibilityDetail.Instance.hide(6);

                StageVisibilityDetail.Instance.hideArrow(2);
                StageVisibilityDetail.Instance.hideArrow(8);
                break;
            case "3":
                StageVisibilityDetail.Instance.hide(7);
                StageVisibilityDetail.Instance.hide(8);
                StageVisibilityDetail.Instance.hide(9);

                StageVisibilityDetail.Instance.hideArrow(3);
                StageVisibilityDetail.Instance.hideArrow(9);
                break;
            case "4":
                StageVisibilityDetail.Instance.hide(10);
                StageVisibilityDetail.Instance.hide(11);
                StageVisibilityDetail.Instance.hide(12);

                StageVisibilityDetail.Instance.hideArrow(4);
                StageVisibilityDetail.Instance.hideArrow(10);
                break;
            case "5":
                StageVisibilityDetail.Instance.hide(13);
                StageVisibilityDetail.Instance.hide(14);
                StageVisibilityDetail.Instance.hide(15);

                StageVisibilityDetail.Instance.hideArrow(5);
                StageVisibilityDetail.Instance.hideArrow(11);
                break;
            case "6":
                StageVisibilityDetail.Instance.hide(16);
                StageVisibilityDetail.Instance.hide(17);
                StageVisibilityDetail.Instance.hide(18);

                StageVisibilityDetail.Instance.hideArrow(6);
                StageVisibilityDetail.Instance.hideArrow(12);
                break;
            case "7":
                StageVisibilityDetail.Instance.hide(19);

                StageVisibilityDetail.Instance.hideArrow(13);
                break;
        }
    }

    public SpriteRenderer[] world_medal;
    public Sprite[] medal_sprites;

    public Animator[] world_line;
    private TrailRenderer[] world_trail = new TrailRenderer[19];

    public Animator[] world_arrow;

    /// <summary>
    /// Level details pages are numbered mapIndex + 10, so level 4 uses page 14; hideMapDetails
    /// switches back between the same two pages.
    /// </summary>
    public void openMapDetails(int mapIndex)
    {
        CanvSwitch.Instance.switch_page_go_fast(99, mapIndex + 10);
        CameraFollowMenu.Instance.setMenuAnim("lvl" + MenuGame.Instance.getDoubleInt(mapIndex));
    }
    public void hideMapDetails(int mapIndex)
    {
        CanvSwitch.Instance.switch_page_go_fast(mapIndex + 10, 99);
    }
}
