using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Facebook.Unity;

using UnityEngine.UI;
#if UNITY_ANDROID || UNITY_EDITOR
using UnityEngine.Analytics;
#else
using UnityEngine.iOS;
#endif

public class MenuInGame : MonoBehaviour
{
    [SerializeField] private Image cart1, cart2, cart3, cart4, cart5;
    [SerializeField] private Image cart1s0, cart1s1, cart1s2, cart2s0, cart2s1, cart2s2, cart3s0, cart3s1, cart3s2;
    [SerializeField] private Image cart1a, cart2a, cart3a, cart4a, cart5a;
    [SerializeField] private Image cart1s0a, cart1s1a, cart1s2a, cart2s0a, cart2s1a, cart2s2a, cart3s0a, cart3s1a, cart3s2a;
    private EnemyRecording enemyRecord;
    [SerializeField] private GameObject eventSystem;
    [SerializeField] private Color32 white;
    [SerializeField] private Animator animControls;
    [SerializeField] private Text cartNotAvailable, cartEmpty, cartDisabled, butCheckpointCost;
    private bool cart1on, cart2on, cart3on, cart4on, cart5on;
    private float timeScaleFloat;
    private float pauseEndTime;
    private float pauseMenuTime;
    [SerializeField] private Animator anim_butControl1, anim_butControl2;
    [SerializeField] private Button butControl1;
    [SerializeField] private Button butControl2, butCheckpointMoney;
    [SerializeField] private Animator anim_count;
    private bool menuReady;
    private bool isOver;
    private bool goRestart, goMenu, goCloseMenu, goCountSound;
    private bool isBreak;
    private bool isControlRot;
    private bool isArtifactCollectedAtCheckpoint;
    private bool isCheckpointFirst;
    private bool isInitialPurchase;
    public static MenuInGame Instance { get; private set; }

    private Scene scene;

    int checkpoint_index;
    int checkpoint_index_temp;
    static int checkpoint_cost = 25;
    float checkpoint_freeRestart;

    #region FPS
    static public int numberFPS = 0;
    #endregion

    public bool boolGameOver;

    void Awake()
    {
        Instance = this;
        Application.targetFrameRate = 60;

        scene = SceneManager.GetActiveScene();
        // if this is ENEMY-MODE
        if (GameObject.FindGameObjectWithTag("Enemy") != null) {
            enemyRecord = GameObject.FindGameObjectWithTag ("Enemy").GetComponent <EnemyRecording> ();
        }

        Invoke("setStart", 0.1f);
    }

    void Start()
    {
        CanvSwitchGame.Instance.switch_page_go_fast(9, 99);

        LangManager.Instance.setLanguage(SavingManager.getDecData(0, "lang"), false);
        this.enabled = false;
    }

    void setStart()
    {
        cart_show();
        if (SavingManager.getDecData(0, "control") == "1")
        {
            setupControl1();
        }
    }

    public void setupEvent(bool x)
    {
        eventSystem.SetActive(x);
    }

    public void startEnemy()
    {
        enemyRecord.goMove();
    }

    public void showControlAnim()
    {
        animControls.enabled = true;
        if (isControlRot)
        {
            animControls.Play("hide2");
            animControls.SetTrigger("rot");
        }
        else { animControls.SetTrigger("but"); }
        Invoke("stopControlAnim", 3f);
    }

    void stopControlAnim()
    {
        animControls.SetTrigger("hide");
        Invoke("offControlAnim", 1f);
    }

    void offControlAnim()
    {
        animControls.enabled = false;
    }

    private void setupControl1()
    {
        ControlManager.Instance.changeState(false);
        player_control_mobile.Instance.setEnable();
        CameraFollow.Instance.enableUpdate();
        isControlRot = true;
    }
    public void setControl1()
    {
        AudioManager.Instance.playSelect();
        canv_control.Instance.selectBut1();
        setupControl1();
        setControl1_menu();
        start_place.Instance.checkControl();
    }
    public void setControl2()
    {
        AudioManager.Instance.playSelect();
        canv_control.Instance.selectBut2();
        ControlManager.Instance.changeState(true);
        player_control_mobile.Instance.setDisable();
        setControl2_menu();
        isControlRot = false;
    }

    public void setControl1ingame()
    {
        AudioManager.Instance.playSelect();
        anim_butControl1.Play("selected");
        anim_butControl2.Play("unselected");
        butControl1.interactable = false;
        butControl2.interactable = true;
        setControl1_menu();
        player_control.Instance.OnUnPressedLeft();
        player_control.Instance.OnUnPressedRight();
        if (menuReady)
        {
            setupControl1();
            start_place.Instance.checkControl();
        }
        else
        {
            ControlManager.Instance.changeState(false);
            player_control_mobile.Instance.setEnable();
            CameraFollow.Instance.enableUpdate();
            player_control_mobile.Instance.startAccelSound();
            isControlRot = true;
        }
    }
    public void setControl2ingame()
    {
        AudioManager.Instance.playSelect();
        anim_butControl1.Play("unselected");
        anim_butControl2.Play("selected");
        butControl1.interactable = true;
        butControl2.interactable = false;
        setControl2_menu();
        ControlManager.Instance.changeState(true);
        player_control_mobile.Instance.setDisable();
        CameraFollow.Instance.disableUpdateControl();
        player_control_mobile.Instance.stopAccelSound();
        isControlRot = false;
    }

    public void setControl1_menu()
    {
        SavingManager.setDecData(0, "control", "1");
    }
    public void setControl2_menu()
    {
        SavingManager.setDecData(0, "control", "2");
    }

    public void cart_update()
    {
        if (intParse.ParseFast(SavingManager.getData(1, "crtv1")) > 0)
        {
            SavingManager.setData(1, "crtv1", (intParse.ParseFast(SavingManager.getData(1, "crtv1"))-1).ToString());
            cart1.enabled = true;
            player_control.Instance.setCart1spr();
            if (intParse.ParseFast(SavingManager.getData(1, "crtv1")) < 10)
            {
                cart1s0.enabled = true;
                cart1s0.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast(SavingManager.getData(1, "crtv1").Substring(0, 1)));
            }
            else
            {
                cart1s1.enabled = true;
                cart1s2.enabled = true;
                cart1s1.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast(SavingManager.getData(1, "crtv1").Substring(0, 1)));
                cart1s2.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast(SavingManager.getData(1, "crtv1").Substring(1, 1)));
            }
        }

        if (intParse.ParseFast(SavingManager.getData(1, "crtv2")) > 0)
        {
            if (!ReadyManager.Instance.getSpecOn())
            {
                SavingManager.setData(1, "crtv2", (intParse.ParseFast(SavingManager.getData(1, "crtv2")) - 1).ToString());
                cart2.enabled = true;
                if (intParse.ParseFast(SavingManager.getData(1, "crtv2")) < 10)
                {
                    cart2s0.enabled = true;
                    cart2s0.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast(SavingManager.getData(1, "crtv2").Substring(0, 1)));
                }
                else
                {
                    cart2s1.enabled = true;
                    cart2s2.enabled = true;
                    cart2s1.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast(SavingManager.getData(1, "crtv2").Substring(0, 1)));
                    cart2s2.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast(SavingManager.getData(1, "crtv2").Substring(1, 1)));
                }
            }
        }

        if (intParse.ParseFast(SavingManager.getData(1, "crtv3")) > 0)
        {
            SavingManager.setData(1, "crtv3", (intParse.ParseFast(SavingManager.getData(1, "crtv3")) - 1).ToString());
            cart3.enabled = true;
            if (intParse.ParseFast(SavingManager.getData(1, "crtv3")) < 10)
            {
                cart3s0.enabled = true;
                cart3s0.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast(SavingManager.getData(1, "crtv3").Substring(0, 1)));
            }
            else
            {
                cart3s1.enabled = true;
                cart3s2.enabled = true;
                cart3s1.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast(SavingManager.getData(1, "crtv3").Substring(0, 1)));
                cart3s2.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast(SavingManager.getData(1, "crtv3").Substring(1, 1)));
            }
        }
        
        if (SavingManager.getData(1, "crtv4") == "1")
        {
            SavingManager.setData(1, "mul4", SavingManager.getData(1, "cml4"));
            cart4.enabled = true;
        }

        if (SavingManager.getData(1, "crtv5") == "1")
        {
            if (PlayerPrefs.GetInt("isUnbreakDisabled") == 0)
            {
                cart5.enabled = true;
            }
        }
    }

    public void cart_show()
    {
        if (intParse.ParseFast(SavingManager.getData(1, "crtv1")) > 0)
        {
            cart1on = true;
            cart1a.color = white;
            SavingManager.setData(1, "mul1", SavingManager.getData(1, "cml1"));
            if (intParse.ParseFast(SavingManager.getData(1, "crtv1")) < 10)
            {
                cart1s0a.enabled = true;
                cart1s0a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast(SavingManager.getData(1, "crtv1").Substring(0, 1)));
            }
            else
            {
                cart1s1a.enabled = true;
                cart1s2a.enabled = true;
                cart1s1a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast(SavingManager.getData(1, "crtv1").Substring(0, 1)));
                cart1s2a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast(SavingManager.getData(1, "crtv1").Substring(1, 1)));
            }
        }
        else
        {
            SavingManager.setData(1, "mul1", "1");
        }

        if (intParse.ParseFast(SavingManager.getData(1, "crtv2")) > 0)
        {
            cart2on = true;
            cart2a.color = white;
            SavingManager.setData(1, "mul2", SavingManager.getData(1, "cml2"));

            if (intParse.ParseFast(SavingManager.getData(1, "crtv2")) < 10)
                {
                cart2s0a.enabled = true;
                cart2s0a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast(SavingManager.getData(1, "crtv2").Substring(0, 1)));
            }
            else
            {
                cart2s1a.enabled = true;
                cart2s2a.enabled = true;
                cart2s1a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast(SavingManager.getData(1, "crtv2").Substring(0, 1)));
                cart2s2a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast(SavingManager.getData(1, "crtv2").Substring(1, 1)));
            }
            if (ReadyManager.Instance.getSpecOn())
            {
                cartNotAvailable.enabled = true;
            }
        }
        else
        {
            SavingManager.setData(1, "mul2", "1");
        }

        if (intParse.ParseFast(SavingManager.getData(1, "crtv3")) > 0)
        {
            cart3on = true;
            cart3a.color = white;
            SavingManager.setData(1, "mul3", SavingManager.getData(1, "cml3"));

            if (intParse.ParseFast(SavingManager.getData(1, "crtv3")) < 10)
            {
                cart3s0a.enabled = true;
                cart3s0a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast(SavingManager.getData(1, "crtv3").Substring(0, 1)));
            }
            else
            {
                cart3s1a.enabled = true;
                cart3s2a.enabled = true;
                cart3s1a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast(SavingManager.getData(1, "crtv3").Substring(0, 1)));
                cart3s2a.sprite = NumbersManager.Instance.getSprite(intParse.ParseFast(SavingManager.getData(1, "crtv3").Substring(1, 1)));
            }
        }
        else
        {
            SavingManager.setData(1, "mul3", "1");
        }
        
        if (SavingManager.getData(1, "crtv4") == "1")
        {
            cart4on = true;
            cart4a.color = white;
        }

        if (SavingManager.getData(1, "crtv5") == "1")
        {
            cart5on = true;
            cart5a.color = white;

            if (PlayerPrefs.GetInt("isUnbreakDisabled") == 1)
            {
                cartDisabled.enabled = true;
            }
        }

        if (!cart1on && !cart2on && !cart3on && !cart4on && !cart5on)
        {
            cartEmpty.enabled = true;
        }
    }


    public void setMenu()
    {
        AudioManager.Instance.playGeneric();
        AudioManager.Instance.pauseMusic();
        AudioManager.Instance.pauseSound();
        updateControlButtons();
        ControlManager.Instance.menuVisibility(false);
        ControlManager.Instance.hideAbil();
        setupEvent(true);
        if (SavingManager.getDecData(0, "isEnmOn") == "1")
        {
            AudioEnemyManager.Instance.pauseSound();
        }
        CanvSwitchGame.Instance.switch_page_go_fast(99, 1);
        timeScaleFloat = Time.timeScale;
        Time.timeScale = 0f;
        player_control.Instance.mute_snd();
    }

    public void setMenuReady()
    {
        AudioManager.Instance.playGeneric();
        updateControlButtons();
        ControlManager.Instance.menuVisibility(false);
        setupEvent(true);
        CanvSwitchGame.Instance.switch_page_go_fast(7, 1);
        menuReady = true;
    }

    void updateControlButtons()
    {
        if (SavingManager.getDecData(0, "control") == "1")
        {
            anim_butControl1.Play("selected");
            butControl1.interactable = false;
            butControl2.interactable = true;
        }
        else
        {
            anim_butControl2.Play("selected");
            butControl1.interactable = true;
            butControl2.interactable = false;
        }
    }

    public void closeMenu()
    {
        if (!menuReady)
        {
            AudioManager.Instance.playSelect();
            CanvSwitchGame.Instance.switch_page_go_fast(1, 0);
            anim_count.Play("show");
            pauseMenuTime = Time.unscaledTime + 2f;
            goCountSound = true;
            goCloseMenu = true;
            this.enabled = true;
        }
        else
        {
            AudioManager.Instance.playCancel();
            ControlManager.Instance.menuVisibility(true);
            setupEvent(false);
            CanvSwitchGame.Instance.switch_page_go_fast(1, 7);
            setupEvent(true);
            menuReady = false;
        }
    }
    private void closeMenuCount()
    {
        ControlManager.Instance.menuVisibility(true);
        setupEvent(false);
        AudioManager.Instance.unPauseMusic();
        AudioManager.Instance.unPauseSound();
        if (SavingManager.getDecData(0, "isEnmOn") == "1")
        {
            AudioEnemyManager.Instance.UnPauseSound();
        }
        Time.timeScale = timeScaleFloat;
        player_control.Instance.unMute_snd();
        if (CameraFollow.Instance.isCamGameTrue())
        {
            ControlManager.Instance.showAbil();
        }
    }
    public void setRestart()
    {
        AudioManager.Instance.playGeneric();
        CanvSwitchGame.Instance.switch_page_go_fast(1, 2);
    }
    public void noRestart()
    {
        AudioManager.Instance.playCancel();
        CanvSwitchGame.Instance.switch_page_go_fast(2, 1);
    }
    public void setToMenu()
    {
        AudioManager.Instance.playGeneric();
        CanvSwitchGame.Instance.switch_page_go_fast(1, 3);
    }
    public void closeToMenu()
    {
        AudioManager.Instance.playCancel();
        CanvSwitchGame.Instance.switch_page_go_fast(3, 1);
    }
    public void yesAgain()
    {
        FB.LogAppEvent("yesAgain");
        AudioManager.Instance.playSelect();
        AdsManager.Instance.tryAds(AdsManager.rewardAdsType.adsReply);
        checkpointVideoLooked = false;
    }



    #region GameOver
    public void setGameOver(bool isBreakBall)
    {
        player_control.Instance.setUnbreakable();
        isBreak = isBreakBall;
        ControlManager.Instance.menuVisibility(false);
        ControlManager.Instance.hideAbil();
        ControlManager.Instance.stopAbilityActivation();


        if (!isOver)
        {
            isOver = true;
            player_control.Instance.stopReturnPlayerPosition();
            GameTimer.Instance.gameOverTimer();
            GameTimer.Instance.cancelTimer();
            
            PlayerRecording.Instance.isBreakLast();
            PlayerRecording.Instance.lastRecord();
            CanvSwitchGame.Instance.switch_page_go_fast(4, 99);
            CameraFollow.Instance.setTimeBool(0.25f, 1f);
            if (!isBreak)
            {
                CanvSwitchGame.Instance.switch_page_go_fast(0 , 6);
                Invoke("setGameOverGo", 0.5f);
            }
            else
            {
                CanvSwitchGame.Instance.switch_page_go_fast(0, 99);
                player_boom.Instance.Stop1();
                player_boom.Instance.Stop2();
                player_boom.Instance.Stop3();
                player_boom.Instance.Stop4();
                player_boom.Instance.stopWater();
                AudioManager.Instance.stopWater();
                AudioManager.Instance.pauseSound();
                if (ReadyManager.Instance.getEnmOn())
                {
                    AudioEnemyManager.Instance.pauseSound();
                }
                Invoke("setGameOverGo", 0.5f);
            }

        }
    }

    public void setCheckpoint(int index)
    {
        checkpoint_index_temp = index;
        PlayerRecording.Instance.setShadowChackpoint();
    }

    public int getCheckpointIndex()
    {
        return checkpoint_index_temp;
    }

    public void saveCheckpoint()
    {
        isCheckpointFirst = false;
        checkpoint_index = checkpoint_index_temp;
        GameTimer.Instance.saveCheckpointTimer();
        player_control.Instance.setCheckpointVelocity();
        AudioManager.Instance.saveMusicCheckpoint();
        if (ReadyManager.Instance.getEnmOn())
        {
            enemyRecord.saveCheckpoint();
        }
        else if (ReadyManager.Instance.getSpecOn())
        {
            if (SpecialMission.Instance.getMissionType() == SpecialMission.missionType.collect) 
            {
                IngameScores.Instance.saveCheckpoint();
            }
            else if (SpecialMission.Instance.getMissionType() == SpecialMission.missionType.laserBoom) 
            {
                spec_laserBoom[] speclaserboom = FindObjectsOfType<spec_laserBoom>();
                foreach (var p in speclaserboom)
                {
                    p.saveCheckpoint();
                }
            }
        }
        ControlManager.Instance.setCheckpointTime();
        player_down.Instance.setCheckpointStatus();
        if (getLevelName() == "level_05")
        {
            level_05_rocks.Instance.saveCheckpoint();
        }
        else if (getLevelName() == "level_08")
        {
            level_08_rock_trigger.Instance.saveCheckpoint();
        }

        if (SavingManager.getData(0, "getArt") == "1")
        {
            isArtifactCollectedAtCheckpoint = true;
        }
    }

    private void setGameOverGo()
    {
        player_affect.Instance.setKinematic(true);
        CameraFollow.Instance.disableUpdate();
        if (checkpoint_index > 0)
        {
            if (isCheckpointFirst && Time.timeSinceLevelLoad < checkpoint_freeRestart)
            {
                Time.timeScale = 1f;
                if (!isBreak)
                {
                    CanvSwitchGame.Instance.switch_page_go_fast(6, 9);
                }
                else
                {
                    CanvSwitchGame.Instance.switch_page_go_fast(99, 9);
                }
                Invoke("checkpointAction", 0.5f);
            }
            else
            {
                isCheckpointFirst = true;
                Time.timeScale = 0f;
                MenuInGame.Instance.setupEvent(true);
                if (!isBreak)
                {
                    CanvSwitchGame.Instance.switch_page_go_fast(6, 10);
                }
                else
                {
                    CanvSwitchGame.Instance.switch_page_go_fast(99, 10);
                }

                if (intParse.ParseFast(SavingManager.getData(1, "gold")) >= checkpoint_cost)
                {
                    butCheckpointMoney.interactable = true;
                }
                else
                {
                    butCheckpointMoney.interactable = false;
                }
            }
        }
        else
        {
            player_control.Instance.BreakAnalytics();
            GameScores.Instance.setWin(true);
            if (!isBreak)
            {
                CanvSwitchGame.Instance.switch_page_go_fast(6, 5);
            }
            else
            {
                CanvSwitchGame.Instance.switch_page_go_fast(99, 5);
            }
            SavingManager.saveIngameData();
            SavingManager.saveData();
        }
    }

    public void checkpointGoCoins()
    {
        Time.timeScale = 1f;
        AudioManager.Instance.playSelect();
        gold_scores.Instance.spentGoldIngame(checkpoint_cost.ToString());
        SavingManager.setData(1, "gold", (intParse.ParseFast(SavingManager.getData(1, "gold")) - checkpoint_cost).ToString());
        CanvSwitchGame.Instance.switch_page_go_fast(10, 9);
        Invoke("checkpointAction", 0.5f);
    }

    public void checkpointGoAds()
    {
        Time.timeScale = 1f;
        AudioManager.Instance.playSelect();
        AdsManager.Instance.tryAds(AdsManager.rewardAdsType.adsCheckpoint);
    }

    public void checkpointGoAdsAction()
    {
        Time.timeScale = 1f;
        CanvSwitchGame.Instance.switch_page_go_fast(10, 9);
        Invoke("checkpointAction", 0.5f);
    }

    public void checkpointGoKey()
    {
        if (intParse.ParseFast(SavingManager.getData(1, "keys")) >= 1)
        {
            Time.timeScale = 1f;
            AudioManager.Instance.playSelect();
            gold_scores.Instance.spentGoldIngame(LocalizationSupport.GetString("-1key"));
            SavingManager.setData(1, "keys", (intParse.ParseFast(SavingManager.getData(1, "keys"))-1).ToString());
            SavingManager.saveData();
            KeyText.Instance.updateKey();
            CanvSwitchGame.Instance.switch_page_go_fast(10, 9);
            Invoke("checkpointAction", 0.5f);
        }
        else
        {
            Time.timeScale = 1f;
            AudioManager.Instance.playSelect();
            CanvSwitchGame.Instance.switch_page_go_fast(10, 13);
        }
    }

    public void hideBuyKey()
    {
        AudioManager.Instance.playCancel();
        CanvSwitchGame.Instance.switch_page_go_fast(13, 10);
    }

    void checkpointAction()
    {
        Time.timeScale = 1f;
        gold_pickup[] goldColl = FindObjectsOfType<gold_pickup>();
        foreach (var g in goldColl)
        {
            g.restore();
        }
        danger_tricks[] dangersTricks = FindObjectsOfType<danger_tricks>();
        foreach (var d in dangersTricks)
        {
            d.restore();
        }

        item_jump[] itemjump = FindObjectsOfType<item_jump>();
        item_speed[] itemspeed = FindObjectsOfType<item_speed>();
        item_protected[] itemprotetcted = FindObjectsOfType<item_protected>();
        foreach (var p in itemjump)
        {
            p.restore();
        }
        foreach (var p in itemspeed)
        {
            p.restore();
        }
        foreach (var p in itemprotetcted)
        {
            p.restore();
        }
        item_star[] itemstar = FindObjectsOfType<item_star>();
        foreach (var p in itemstar)
        {
            p.restore();
        }
        if (!isArtifactCollectedAtCheckpoint)
        {
            if (SavingManager.getData(MenuInGame.Instance.getLevelIndex() + 7, "artfct") == "0")
            {
                item_artifact itemartefact = FindObjectOfType<item_artifact>();
                itemartefact.restore();
            }
        }
        if (ReadyManager.Instance.getEnmOn())
        {
            GameScores.Instance.revertEnemyFinish();
            
        }
        else if (ReadyManager.Instance.getSpecOn())
        {
            if (SpecialMission.Instance.getMissionType() == SpecialMission.missionType.bomb)
            {
                spec_bomb[] specbomb = FindObjectsOfType<spec_bomb>();
                foreach (var p in specbomb)
                {
                    p.restore();
                }
            }
            else if (SpecialMission.Instance.getMissionType() == SpecialMission.missionType.collect)
            {
                spec_energy_pickup[] specenergy = FindObjectsOfType<spec_energy_pickup>();
                foreach (var p in specenergy)
                {
                    p.restore();
                }
                IngameScores.Instance.loadCheckpoint();
            }
            else if (SpecialMission.Instance.getMissionType() == SpecialMission.missionType.laserBoom)
            {
                spec_laserBoom[] speclaserboom = FindObjectsOfType<spec_laserBoom>();
                foreach (var p in speclaserboom)
                {
                    p.loadCheckpoint();
                }
            }
        }
        GameTimer.Instance.restoreCheckpointTimer();
        PlayerRecording.Instance.startRecordCheckpoint();
        player_control.Instance.clearShadowLine();
        if (ReadyManager.Instance.getEnmOn())
        {
            enemyRecord.loadCheckpoint();
            player_EnemyBoom.Instance.stopAllEffects();
        }
        player_control.Instance.teleportCheckpoint();
        player_control.Instance.backReturnPlayerPosition();
        player_control.Instance.setBreakable();
        player_down.Instance.loadCheckpointStatus();
        isOver = false;
        AudioManager.Instance.playMusicCheckpoint();
        ControlManager.Instance.loadCheckpointAbilityState();
        player_protected.Instance.stopAbility();
        player_protected.Instance.stopActivity();
        player_jump.Instance.stopAbility();
        player_jump.Instance.stopActivity();
        player_speed.Instance.stopAbility();
        player_speed.Instance.stopActivity();
        ControlManager.Instance.stopTimeAbil();
        CameraFollow.Instance.backFovCheckpoint();
        if (getLevelName() == "level_05")
        {
            level_05_rocks.Instance.loadCheckpoint();
        }
        else if (getLevelName() == "level_08")
        {
            level_08_rock_trigger.Instance.loadCheckpoint();
        }
        else if (getLevelName() == "level_19")
        {
            level_19_openblock[] lvl19o = FindObjectsOfType<level_19_openblock>();
            foreach (var g in lvl19o)
            {
                g.restore();
            }
            enemyRed[] lvl19ered = FindObjectsOfType<enemyRed>();
            foreach (var e in lvl19ered)
            {
                e.restore();
            }
        }

        checkpoint_freeRestart = Time.timeSinceLevelLoad + 3.5f;

        CameraFollow.Instance.setTimeBoolAbil(0.1f, 0.15f);

        CanvSwitchGame.Instance.switch_page_go_fast(9, 0);
        ControlManager.Instance.menuVisibility(true);
        ControlManager.Instance.showAbil();
    }

    public void checkpointSkip()
    {
        AudioManager.Instance.playSelect();
        CanvSwitchGame.Instance.switch_page_go_fast(10, 99);
        checkpoint_index = 0;
        setGameOverGo();
    }

    #endregion


    public void yesRestart()
    {
        AudioManager.Instance.playSelect();

        CanvSwitchGame.Instance.switch_page_go_fast(4, 99);
        PlayerRecording.Instance.lastRecord();
        start_place.Instance.stopCount();
        GameTimer.Instance.cancelTimer();
        if (!ReadyManager.Instance.getIsReady())
        {
            CanvSwitchGame.Instance.switch_page_go_fast(2, 99);
            pauseEndTime = Time.realtimeSinceStartup;
        }
        else
        {
            GameScores.Instance.setWin(false);
            CanvSwitchGame.Instance.switch_page_go_fast(0, 99);
            CanvSwitchGame.Instance.switch_page_go_fast(2, 5);
            pauseEndTime = Time.realtimeSinceStartup + 3f;
        }
        player_affect.Instance.setKinematic(true);
        CameraFollow.Instance.disableUpdate();
        SavingManager.saveIngameData();
        SavingManager.saveData();
        goRestart = true;
        this.enabled = true;
    }
    public void yesToMenu()
    {
        AudioManager.Instance.playSelect();

        CanvSwitchGame.Instance.switch_page_go_fast(4, 99);
        PlayerRecording.Instance.lastRecord();
        start_place.Instance.stopCount();
        GameTimer.Instance.cancelTimer();
        if (!ReadyManager.Instance.getIsReady())
        {
            CanvSwitchGame.Instance.switch_page_go_fast(3, 99);
            pauseEndTime = Time.realtimeSinceStartup;
        }
        else
        {
            GameScores.Instance.setWin(false);
            CanvSwitchGame.Instance.switch_page_go_fast(0, 99);
            CanvSwitchGame.Instance.switch_page_go_fast(3, 5);
            pauseEndTime = Time.realtimeSinceStartup + 3f;
        }
        player_affect.Instance.setKinematic(true);
        CameraFollow.Instance.disableUpdate();
        SavingManager.saveIngameData();
        SavingManager.saveData();
        goMenu = true;
        this.enabled = true;
    }

    void Update()
    {
        if (goRestart)
        {
            if (Time.realtimeSinceStartup >= pauseEndTime)
            {
                this.enabled = false;
                AdsManager.Instance.tryAds(AdsManager.rewardAdsType.adsReply);
            }
            else
            {
                return;
            }
        }
        else if (goMenu)
        {
            if (Time.realtimeSinceStartup >= pauseEndTime)
            {
                this.enabled = false;
                AdsManager.Instance.tryAds(AdsManager.rewardAdsType.adsContinue);
            }
            else
            {
                return;
            }
        }
        if (goCloseMenu)
        {
            if (Time.unscaledTime > pauseMenuTime)
            {
                closeMenuCount();
                AudioManager.Instance.playSelect();
                goCloseMenu = false;
                this.enabled = false;
            }
            else if (Time.unscaledTime > pauseMenuTime - 1f)
            {
                if (goCountSound)
                {
                    AudioManager.Instance.playSelect();
                    goCountSound = false;
                }
            }
        }
    }

    public void finishToMenu()
    {
        FB.LogAppEvent("finishToMenu");
        AudioManager.Instance.playSelect();
        AdsManager.Instance.tryAds(AdsManager.rewardAdsType.adsContinue);
        checkpointVideoLooked = false;
    }

    public bool checkpointVideoLooked;


    public void loadRestart()
    {
        LoadManagerGame.Instance.loadScene(scene.name);
    }

    public void loadMenu()
    {
        LoadManagerGame.Instance.loadScene("start_game");
    }

    public string getLevelName()
    {
        return scene.name;
    }

    public int getLevelIndex()
    {
        switch (scene.name)
        {
            case "level_00": return 0;
            case "level_01": return 1;
            case "level_02": return 2;
            case "level_03": return 3;
            case "level_04": return 4;
            case "level_05": return 5;
            case "level_06": return 6;
            case "level_07": return 7;
            case "level_08": return 8;
            case "level_09": return 9;
            case "level_10": return 10;
            case "level_11": return 11;
            case "level_12": return 12;
            case "level_13": return 13;
            case "level_14": return 14;
            case "level_15": return 15;
            case "level_16": return 16;
            case "level_17": return 17;
            case "level_18": return 18;
            case "level_19": return 19;
            default:
                return 0;
        }
    }

    public string getDoubleInt(int count)
    {
        if (count < 10)
        {
            return "0" + count;
        }
        else
        {
            return count.ToString();
        }
    }

    #region Key activisions
    public void setupEventPurchaseIndicator()
    {
        isInitialPurchase = true;
        setupEvent(false);
        CanvSwitchGame.Instance.switch_page_go_fast(99, 12);
    }
    public void stopPurchaseIndicator()
    {
        setupEvent(true);
        CanvSwitchGame.Instance.switch_page_go_fast(12, 99);
    }

    public void buyKey1()
    {
        trackIAPAppodeal();
        AudioManager.Instance.playPresent();
        if (SavingManager.getData(6, "key_buy") == "0")
        {
            SavingManager.setData(6, "key_buy", "1");
        }
        KeyText.Instance.updateKeyGet();
        SavingManager.setData(1, "keys", (intParse.ParseFast(SavingManager.getData(1, "keys")) + intParse.ParseFast(SavingManager.getData(1, "k_1key"))).ToString());
        if (SavingManager.getData(6, "ad_buy") == "0")
        {
            SavingManager.setData(6, "ad_buy", "1");
        }
        SavingManager.saveData();
        if (isInitialPurchase)
        {
            hideBuyKey();
            stopPurchaseIndicator();
        }
    }
    public void buyKey2()
    {
        trackIAPAppodeal();
        AudioManager.Instance.playPresent();
        if (SavingManager.getData(6, "key_buy") == "0")
        {
            SavingManager.setData(6, "key_buy", "1");
        }
        KeyText.Instance.updateKeyGet();
        SavingManager.setData(1, "keys", (intParse.ParseFast(SavingManager.getData(1, "keys")) + intParse.ParseFast(SavingManager.getData(1, "k_2key"))).ToString());
        if (SavingManager.getData(6, "ad_buy") == "0")
        {
            SavingManager.setData(6, "ad_buy", "1");
        }
        SavingManager.saveData();
        if (isInitialPurchase)
        {
            hideBuyKey();
            stopPurchaseIndicator();
        }
    }
    public void buyKey3()
    {
        trackIAPAppodeal();
        AudioManager.Instance.playPresent();
        if (SavingManager.getData(6, "key_buy") == "0")
        {
            SavingManager.setData(6, "key_buy", "1");
        }
        KeyText.Instance.updateKeyGet();
        SavingManager.setData(1, "keys", (intParse.ParseFast(SavingManager.getData(1, "keys")) + intParse.ParseFast(SavingManager.getData(1, "k_3key"))).ToString());
        if (SavingManager.getData(6, "ad_buy") == "0")
        {
            SavingManager.setData(6, "ad_buy", "1");
        }
        SavingManager.saveData();
        if (isInitialPurchase)
        {
            hideBuyKey();
            stopPurchaseIndicator();
        }
    }
    public void buyKey4()
    {
        trackIAPAppodeal();
        AudioManager.Instance.playPresent();
        if (SavingManager.getData(6, "key_buy") == "0")
        {
            SavingManager.setData(6, "key_buy", "1");
        }
        KeyText.Instance.updateKeyGet();
        SavingManager.setData(1, "keys", (intParse.ParseFast(SavingManager.getData(1, "keys")) + intParse.ParseFast(SavingManager.getData(1, "k_4key"))).ToString());
        if (SavingManager.getData(6, "ad_buy") == "0")
        {
            SavingManager.setData(6, "ad_buy", "1");
        }
        SavingManager.saveData();
        if (isInitialPurchase)
        {
            hideBuyKey();
            stopPurchaseIndicator();
        }
    }
    #endregion

    #region Quality Setting
    public void fps()
    {
        numberFPS = 1;
        QualityCheck.Instance.StartUpdate();
    }
    #endregion

    public void trackIAPAppodeal()
    {
        if (PlayerPrefs.GetFloat("localizedPrice", 0f) != 0f && PlayerPrefs.GetString("isoCurrencyCode", "0") != "0")
        {
            AppodealAds.Unity.Api.Appodeal.trackInAppPurchase(PlayerPrefs.GetFloat("localizedPrice", 0f), PlayerPrefs.GetString("isoCurrencyCode", "0"));
            var parameters = new Dictionary<string, object>
            {
                { "price", PlayerPrefs.GetFloat("localizedPrice", 0f).ToString() },
                { "currency", PlayerPrefs.GetString("isoCurrencyCode", "0").ToString() }
            };
            AppMetrica.Instance.ReportEvent("Revenue", parameters);
            PlayerPrefs.SetFloat("localizedPrice", 0f);
            PlayerPrefs.SetString("isoCurrencyCode", "0");
        }
    }
}
