/*
 * Runs the phase before a level starts. Start reads the saved enemy and special-mission flags. It
 * then either schedules a preview with the best and medal times (or an enemy or mission
 * description), or, on level_00 before training is finished, starts an intro chain. Each intro
 * step schedules the next one by method name. The later steps pause time and open the description
 * page, and stopDescription resumes by invoking "nextScene" plus stopCount.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReadyManager : MonoBehaviour {
    public Text gold_time, silver_time, bronze_time, best_time;
    public Text spec_header_text;
    public LangText header_text, desc_text, but_text, spec_text, spec_header, spec_tel_time;
    public Image goldImage, silverImage, bronzeImage;
    public Sprite enemySpr, specSpr;
    public Color32 color_done, color_notdone;
    public static ReadyManager Instance { get; private set; }
    void Awake() {
        Instance = this;
    }
    /// <summary>
    /// isReady and isIntroSkipped are only ever set to true here, isEnmOn and isSpecOn come from
    /// saved flags in Start, and isSpeedHelp is set through setSpeedHelp.
    /// </summary>
    private bool isReady, isEnmOn, isSpecOn, isSpeedHelp, isIntroSkipped;
    // Scene temp switch var
    private int stopCount = 2;
    // Get colors
    public Color32 getColorDone() {return color_done;}
    public Color32 getColorNotDone() {return color_notdone;}

    // Set ready
    void Start() {
        // Set inactive cam damps
        CameraFollow.Instance.setStartCamDamp(0f);
        // Check if enemeis during game
        if (SavingManager.getDecData(0, "isEnmOn") == "1") {
            isEnmOn = true;
        }
        // showTime checks enemy mode first, so with both flags "1" the mission is still activated
        // here but the enemy layout is shown.
        if (SavingManager.getDecData(0, "isSpecOn") == "1") {
            isSpecOn = true;
            SpecialMission.Instance.setActive();
        }
        if (MenuInGame.Instance.getLevelName() == "level_00") {
            // nextScene9 stores "2", so a value above 1 means training was completed and the intro
            // is skipped.
            if (intParse.ParseFast(SavingManager.getDecData(0, "first")) > 1) {
                start_place.Instance.setTrainingReady();
            } else {
                ControlManager.Instance.menuVisibility(false);
                CameraFollow.Instance.trainingView("train00");
                Anim_Start_Control.Instance.showCanvText();
                Anim_Start_Control.Instance.showCanvSkip();
                Anim_Start_Control.Instance.setSceneMusic();
                // This starts the intro chain, which alternates 2.6 s shots and 3 s captions up to
                // nextScene1.
                Invoke("nextScene01", 2.6f);
            }
        } else {
            // Set preview
            CameraFollow.Instance.showPreview();
            // Scetch visible time
            Invoke("showTime", 0.15f);
        }
    }

    // Show description menu
    public void showDesc() {
        CanvSwitchGame.Instance.switch_page_go_fast(99, 8);
    }

    // Set ready
    public void setReady() {
        isReady = true;
        start_place.Instance.setReady();
    }

    // Set ready
    public void setReadyTrain() {
        // The training path reaches start_place through setTrainingReady instead, from Start or
        // nextScene9.
        isReady = true;
    }

    // Get ready value
    public bool getIsReady() {
        return isReady;
    }

    // Show time scetched
    private void showTime() {
        // Exactly one layout is filled: enemy mode wins over a special mission, and only the plain
        // mode shows all three medal times.
        if (isEnmOn) {
            // The time is appended to the label's scene text, so showTime must run once; Start
            // schedules it once.
            best_time.text += " " + GameScores.Instance.getStringTime(float.Parse(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "time")));
            goldImage.enabled = false;
            silverImage.sprite = enemySpr;
            bronzeImage.enabled = false;
            spec_header_text.color = color_notdone;
            spec_header.updateString("enemy");
            spec_header.SetText();
            spec_text.updateString("def_enemy_text");
            spec_text.SetText();
        } else if (isSpecOn) {
            spec_header.updateString("spec_mis");
            spec_header.SetText();
            spec_tel_time.updateString("empty");
            spec_tel_time.SetText();
            // Each mission type picks a description key. Only teleport and collect also fill the
            // extra line and append a target to best_time, and the SetText after the switch
            // applies the chosen key.
            switch (SpecialMission.Instance.getMissionType()) {
            case SpecialMission.missionType.bomb:
                    spec_text.updateString("spec_bomb");
                    break;
            case SpecialMission.missionType.teleport:
                    spec_text.updateString("spec_teleport");
                    spec_tel_time.updateString("spec_teleport_time");
                    spec_tel_time.SetText();
                    best_time.color = color_notdone;
                    best_time.text += " " + GameScores.Instance.getStringTime(GameTimer.Instance.getWinTime(2));
                    break;
            case SpecialMission.missionType.collect:
                    // This enables IngameScores' special tally, which spec_energy_pickup raises
                    // through increaseSpec.
                    IngameScores.Instance.setSpecEnable();
                    spec_tel_time.updateString("spec_collect_goal");
                    spec_tel_time.SetText();
                    best_time.color = color_notdone;
                    best_time.text += " " + SpecialMission.Instance.getSpecGoal().ToString();
                    spec_text.updateString("spec_collect");
                    break;
            case SpecialMission.missionType.reactive:
                    spec_text.updateString("spec_reactive");
                    break;
            case SpecialMission.missionType.laserBoom:
                    spec_text.updateString("spec_laserBoom");
                    break;
            }
            spec_text.SetText();
            goldImage.enabled = false;
            silverImage.sprite = specSpr;
            bronzeImage.enabled = false;
        } else {
            // "999" is stored for a level without a best time, so it is shown as --:--.-- instead
            // of being parsed.
            if (SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "time") != "999") {
                best_time.text += " " + GameScores.Instance.getStringTime(float.Parse(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "time")));
            } else {
                best_time.text += " --:--.--";
            }
            gold_time.text = GameScores.Instance.getStringTime(float.Parse(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "t1")));
            silver_time.text = GameScores.Instance.getStringTime(float.Parse(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "t2")));
            bronze_time.text = GameScores.Instance.getStringTime(float.Parse(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "t3")));
        }
        CanvSwitchGame.Instance.switch_page_go_fast(99, 7);
    }

    void nextScene01() {
        CameraFollow.Instance.trainingView("train01");
        Anim_Start_Control.Instance.startRocksFall();
        Anim_Start_Control.Instance.hideCanvText();
        Invoke("nextScene02Text", 2.6f);
    }

    void nextScene02Text() {
        Anim_Start_Control.Instance.updateCanvText("train02");
        Anim_Start_Control.Instance.showCanvText();
        Invoke("nextScene02", 3f);
    }

    void nextScene02() {
        CameraFollow.Instance.trainingView("train02");
        Anim_Start_Control.Instance.hideCanvText();
        Invoke("nextScene03Text", 2.6f);
    }

    void nextScene03Text() {
        Anim_Start_Control.Instance.updateCanvText("train03");
        Anim_Start_Control.Instance.showCanvText();
        Invoke("nextScene03", 3f);
    }
    void nextScene03() {
        CameraFollow.Instance.trainingView("train03");
        Anim_Start_Control.Instance.trainingView("train03");
        Anim_Start_Control.Instance.hideCanvText();
        Invoke("nextScene04Text", 2.6f);
    }

    void nextScene04Text() {
        Anim_Start_Control.Instance.updateCanvText("train04");
        Anim_Start_Control.Instance.showCanvText();
        Invoke("nextScene04", 3f);
    }
    void nextScene04() {
        CameraFollow.Instance.trainingView("train04");
        Anim_Start_Control.Instance.trainingView("train04");
        Anim_Start_Control.Instance.hideCanvText();
        Invoke("nextScene05Text", 2.6f);
    }

    void nextScene05Text() {
        Anim_Start_Control.Instance.updateCanvText("train05");
        Anim_Start_Control.Instance.showCanvText();
        // The skip control is hidden here, once nextScene1 is already queued.
        Anim_Start_Control.Instance.hideCanvSkip();
        Invoke("nextScene1", 3f);
    }

    // Skip starting intro
    public void skipStartIntro() {
        // This cancels whichever intro step is pending, up to nextScene05Text, and then schedules
        // nextScene1 directly.
        CancelInvoke("nextScene01");
        CancelInvoke("nextScene02Text");
        CancelInvoke("nextScene02");
        CancelInvoke("nextScene03Text");
        CancelInvoke("nextScene03");
        CancelInvoke("nextScene04Text");
        CancelInvoke("nextScene04");
        CancelInvoke("nextScene05Text");
        AudioManager.Instance.playGeneric();
        Anim_Start_Control.Instance.hideCanvSkip();
        CanvSwitchGame.Instance.switch_page_go_fast(99, 9);
        // The flag makes nextScene1 close page 9, which this method opened.
        isIntroSkipped = true;
        Invoke("hideCanvText", .5f);
        Invoke("nextScene1", 1f);
    }

    void hideCanvText() {
        Anim_Start_Control.Instance.stopRocks();
        Anim_Start_Control.Instance.hideCanvText();
    }

    void nextScene1() {
        CameraFollow.Instance.trainingView("train1");
        Anim_Start_Control.Instance.trainingView("train1");
        Anim_Start_Control.Instance.setGameMusic();
        Anim_Start_Control.Instance.hideCanvText();
        training_start_intro.Instance.train1();
        if (isIntroSkipped) {
            CanvSwitchGame.Instance.switch_page_go_fast(9, 99);
        }
        Invoke("nextScene2", 3.25f);
    }
    void nextScene2() {
        // Each interactive step increments stopCount before waiting, so the next stopDescription
        // runs the following step.
        stopCount++;
        AudioManager.Instance.playCamSwitch();
        CameraFollow.Instance.setStartCamDamp(2f);
        CameraFollow.Instance.trainingView("train2");
        updateText("train2_h", "train2_b");
        showDesc();
        // The game stays frozen until the description is closed; nextScene3 restores speed 1.
        Time.timeScale = 0f;
    }
    void nextScene3() {
        stopCount++;
        CameraFollow.Instance.setStartCamDamp(5f);
        CameraFollow.Instance.trainingView("train3");
        Anim_Start_Control.Instance.trainingView("train3");
        AudioManager.Instance.playColor();
        training_start_intro.Instance.train3();
        Time.timeScale = 1f;
        Invoke("nextScene4", 2f);
    }

    void nextScene4() {
        stopCount++;
        AudioManager.Instance.playCamSwitch();
        CameraFollow.Instance.trainingView("train4");
        updateText("train4_h", "train4_b");
        showDesc();
        Time.timeScale = 0f;
    }

    void nextScene5() {
        stopCount++;
        CameraFollow.Instance.trainingView("train5");
        Time.timeScale = 1f;
        // The text and page appear 0.5 s after the view change, and unlike nextScene2 and
        // nextScene4 this step does not pause time.
        Invoke("updateText5", .5f);
        Invoke("showDesc", .5f);
    }

    void updateText5() {
        updateText("train5_h", "train5_b");
    }

    void nextScene6() {
        stopCount++;
        Time.timeScale = 1f;
        CameraFollow.Instance.trainingView("train6");
        Invoke("updateText6", .5f);
        Invoke("showDesc", .5f);
    }
    void updateText6() {
        updateText("train6_h", "train6_b");
    }
    void nextScene7() {
        stopCount++;
        Time.timeScale = 1f;
        CameraFollow.Instance.trainingView("train7");
        Anim_Start_Control.Instance.trainingView("train7");
        Invoke("nextScene8", 2f);
        MenuInGame.Instance.fps();
    }

    void nextScene8() {
        stopCount++;
        Time.timeScale = 1f;
        AudioManager.Instance.playCamSwitch();
        CameraFollow.Instance.trainingView("train8");
        updateText("train8_h", "empty");
        // The button reads Ready for the final card, and butTextBack restores Okay one second
        // after nextScene9.
        but_text.updateString("Ready");
        but_text.SetText();
        canv_control.Instance.showControls();
        showDesc();
    }

    void nextScene9() {
        stopCount++;
        Time.timeScale = 1f;
        canv_control.Instance.hideControls();
        training_start_intro.Instance.train9();
        // Storing "2" makes the greater-than-1 check in Start skip the intro on later loads.
        SavingManager.setDecData(0, "first", "2");
        start_place.Instance.setTrainingReady();
        ControlManager.Instance.menuVisibility(true);
        Invoke("butTextBack", 1f);
    }
    void butTextBack() {
        but_text.updateString("Okay");
        but_text.SetText();
    }

    /// <summary>
    /// This step does not increment stopCount, so later closes repeat it until setStopCount changes
    /// the value. It runs at half speed and, with isSpeedHelp, holds the artifact_stay view instead
    /// of stopping the camera animation.
    /// </summary>
    void nextScene10() {
        Time.timeScale = 0.5f;
        MenuInGame.Instance.setupEvent(false);
        CameraFollow.Instance.switchCam(false);
        if (isSpeedHelp) {
            CameraFollow.Instance.trainingView("artifact_stay");
        } else {
            CameraFollow.Instance.stopAnimation();
        }
    }

    public void stopDescription() {
        AudioManager.Instance.playSelect();
        AudioManager.Instance.playCamSwitch();
        player_control.Instance.unMute_snd();
        CanvSwitchGame.Instance.switch_page_go_fast(8, 99);
        CameraFollow.Instance.setTimeBool(0.1f, 0.4f);
        // The menu returns only after setReady or setReadyTrain, and stays hidden during the early
        // training steps.
        if (isReady) {
            ControlManager.Instance.menuVisibility(true);
        }
        ControlManager.Instance.showAbil();
        // This dispatches by name with no delay, so stopCount must match an existing nextScene
        // method.
        Invoke("nextScene" + stopCount, 0f);
    }

    // Set speed help
    public void setSpeedHelp(bool value) {
        isSpeedHelp = value;
    }
    // Set stop count
    public void setStopCount(int count) {
        stopCount = count;
    }

    // Update text on info plane
    public void updateText(string header_t, string desc_t) {
        header_text.updateString(header_t);
        header_text.SetText();
        desc_text.updateString(desc_t);
        desc_text.SetText();
    }
    // Get if enemy mode is on
    public bool getEnmOn() {
        return isEnmOn;
    }

    public bool getSpecOn() {
        return isSpecOn;
    }
}
