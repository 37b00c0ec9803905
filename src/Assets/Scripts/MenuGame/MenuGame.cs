/*
 * The main menu controller for the game's Android build. Start restores settings, language,
 * sign-in, offer banners and first-run notifications from SavingManager and PlayerPrefs, then
 * picks the first page. Public handlers wired to UI buttons open and close CanvSwitch pages by
 * numeric id. Most of them lock input with setupEvent(false) and unlock it 0.6 s later through
 * setupEventDelay. Purchase callbacks share the isInitialPurchase flag with the purchase
 * indicator: a purchase the player starts closes its page and saves, while a restored one only
 * raises a flag that restoreCompleted reports. Update polls Escape, rewarded-video readiness and a
 * pending purchase price that still has to be sent to Appodeal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

using System;
using System.Text;
using Facebook.Unity;
using UnityEngine.Purchasing;

using Assets.SimpleAndroidNotifications;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class MenuGame : MonoBehaviour
{
/// <summary>
/// Address used by SendGameReviewMail when the player gives a low rating.
/// </summary>
static string gameReviewEmail = "feedback@gamestudio.example";
/// <summary>
/// Store link opened by setGameReviewGood. The market: scheme targets the Android store app.
/// </summary>
static string gameUrl = "market://details?id=com.example.slopegame";

/// <summary>
/// Each Awake overwrites this, so it points to the most recently awoken menu.
/// </summary>
public static MenuGame Instance { get; private set; }
/// <summary>
/// Runs before Start. It caches the animators that hideTryForFree and hideTryForFreeUpg trigger, so
/// those handlers need this to have run first.
/// </summary>
void Awake()
{
   Instance = this;
   Screen.sleepTimeout = SleepTimeout.NeverSleep;
   Application.targetFrameRate = 60;
   
   try_for_free_anim = try_for_free.GetComponent<Animator>();
   try_for_free_upg_anim = try_for_free_upg.GetComponent<Animator>();

   Debug.Log("Android Platform");

   // The restore button and the iCloud info panel are always hidden here, regardless of saved
   // data.
   restoreButton.SetActive(false);
   iCloudInfo.SetActive(false);
}

    /// <summary>
    /// Scene name built by load or start_game and read by setLoading.
    /// </summary>
    string level_name;

    [SerializeField] private Slider volume_sound;
    [SerializeField] private Slider volume_music;
    [SerializeField] private GameObject eventSystem;
    [SerializeField] private GameObject player_enemy_color;
    [SerializeField] private GameObject followUsEng_text;
    [SerializeField] private GameObject followUsRus_text;
    [SerializeField] private GameObject restoreButton;
    [SerializeField] private GameObject iCloudInfo;
    [SerializeField] private MeshCollider blockInput;
    [SerializeField] private GameObject try_for_free;
    [SerializeField] private GameObject try_for_free_upg;
    Animator try_for_free_anim;
    Animator try_for_free_upg_anim;
    [SerializeField] private RuntimeAnimatorController animContHighlight;
    /// <summary>
    /// Controllers saved by Start before the highlight replaces them, so the hide handlers can put
    /// the original back.
    /// </summary>
    RuntimeAnimatorController animContNormal, animContNormalUpg;
    [SerializeField] private Animator but_improve;
    [SerializeField] private Animator but_upgrade;
    [SerializeField] private LangText unbreak_lang;

    [SerializeField] Button but_video;
    [SerializeField] Button but_quitMenu;
    [SerializeField] Animator but_video_anim;
    [SerializeField] ButtonTimer timer_secords;
    
    [SerializeField] GameObject obj_vip;
    [SerializeField] GameObject obj_start;
    [SerializeField] Text text_vip_money;
    [SerializeField] Text text_vip_exp;
    [SerializeField] Text text_vip_unbreak;
    [SerializeField] Text text_vip_color;
    [SerializeField] Text text_vip_key;

    [SerializeField] Text text_start_money;
    [SerializeField] Text text_start_exp;

    [SerializeField] Text text_money1;
    [SerializeField] Text text_money2;
    [SerializeField] Text text_key3;
    [SerializeField] Text text_exp;
    [SerializeField] Text text_unbreak;
    [SerializeField] Text text_color;

    [SerializeField] Text dayBonusText;
    [SerializeField] Text dayBonusKeyText;

    /// <summary>
    /// Set by setupEventPurchaseIndicator when the player starts a purchase. While it is false, the
    /// buy*Action methods treat a call as a restore and only raise their is*Purchase flag.
    /// </summary>
    bool isInitialPurchase = false;
    bool isColorPurchase = false;
    bool isUnbreakPurchase = false;
    bool isExpPurchase = false;
    bool isVipPurchase = false;
    bool isStartPurchase = false;
    bool isWatchPopup;
    bool isGldBuyPopup = false;
    bool isExpBuyPopup = false;
    
    /// <summary>
    /// Event-system and block-collider states saved by AppQuitWindow and put back by CancelAppQuit.
    /// </summary>
    bool boolEvent;
    bool boolBlockImg;
    /// <summary>
    /// Guards against opening the quit window again while it is already shown.
    /// </summary>
    bool isQuit = false;
    
    bool isKeyBuyPopup = false;

    bool leftApp = false;

    /// <summary>
    /// Amounts shown by showdayBonus, kept here so the delayed hidedayBonus and hidedayBonusKey can
    /// credit them.
    /// </summary>
    int Bonus;
    int Key;
    int nunberFPS;
    /// <summary>
    /// Eight slots. daytimeNotifi fills indices 1 to 7 with due times and leaves index 0 as "0".
    /// dayBonus reads the stored copy of this layout.
    /// </summary>
    private static string[] daytimeNotifiTime = new string[]{"0", "0", "0", "0", "0", "0", "0", "0"};
	/// <summary>
	/// Spacing between the seven daily notifications, in hours.
	/// </summary>
	private double notif_hours = 24;

    void Start()
    {
        // Switches page 33 to 99 at once. start_page then opens the real first page 0.15 s later.
        CanvSwitch.Instance.switch_page_go_fast(33, 99);

        // Volumes are stored as float strings written by changeVolumeSound and changeVolumeMusic.
        volume_sound.value = float.Parse(SavingManager.getDecData(0, "vol_snd"));
        volume_music.value = float.Parse(SavingManager.getDecData(0, "vol_msc"));
        
        Invoke("start_page", 0.15f);

        if (SavingManager.getData(6, "followUs") != "0")
        {
		followUsEng_text.SetActive(false);
		followUsRus_text.SetActive(false);
        }

        int all_mdl = intParse.ParseFast(SavingManager.getData(1, "all_mdl"));
        // The "try for free" badge appears only when the improvement was never bought, all_mdl is
        // above 2 and freeImp is still "0". The button's controller is then swapped for the
        // highlight animation.
        if (SavingManager.getData(6, "imp_buy") == "0" && all_mdl > 2 && SavingManager.getData(6, "freeImp") == "0"){
            try_for_free.SetActive(true);
            animContNormal = but_improve.runtimeAnimatorController;
            but_improve.runtimeAnimatorController = animContHighlight;
        }
        // The upgrade badge needs all of these: freeUpg still "0", x_abil "1" in the slot named by
        // pl_ball1, all_mdl above 1, and all four slot-28 flags at "1".
        if (SavingManager.getData(6, "freeUpg") == "0" && SavingManager.getData(intParse.ParseFast(SavingManager.getData(6, "pl_ball1")), "x_abil") == "1"
        && all_mdl > 1 && SavingManager.getData(28, "x_dr") == "1" && SavingManager.getData(28, "x_sp_rot") == "1" && SavingManager.getData(28, "x_st_sp") == "1" && SavingManager.getData(28, "x_sp_str") == "1"){
            try_for_free_upg.SetActive(true);
            animContNormalUpg = but_upgrade.runtimeAnimatorController;
            but_upgrade.runtimeAnimatorController = animContHighlight;
        }
        
        // crtv5 "1" means unbreakable is owned. The label then shows the current on/off state from
        // isUnbreakDisabled.
        if (SavingManager.getData(1, "crtv5") == "1"){
            if(PlayerPrefs.GetInt("isUnbreakDisabled") == 1) {
                unbreak_lang.updateString("Get_unbreakOff"); 
                unbreak_lang.SetText();
            }else{ 
                unbreak_lang.updateString("Get_unbreakOn"); 
                unbreak_lang.SetText();
            }
        }
        
        // first is "0" until start_game marks it. On the first launch the language follows the
        // system and sign-in always runs. Later launches use the chosen language and sign in only
        // if gp_log is "1".
        if(intParse.ParseFast(SavingManager.getDecData(0, "first")) == 0){
            LangSelection.Instance.systemLanguage();
            GameService.Instance.gp_LoginStart();
        }else{
            LangSelection.Instance.selectedLanguage();
            if (SavingManager.getDecData(0, "gp_log")== "1"){
                GameService.Instance.gp_LoginStart();
            }
        }

        if (SavingManager.getData(6, "vip_buy") == "1"){
            obj_vip.SetActive(false);
        }else{
            verifyVipAvailability();
        }

        // start_buy values: "0" means not bought. If crtv4 is already owned, the offer is hidden
        // and recorded as "2". Any other value just hides it.
        if (SavingManager.getData(6, "start_buy") == "0"){
            if (SavingManager.getData(1, "crtv4") == "1"){
                obj_start.SetActive(false);
                SavingManager.setData(6, "start_buy", "2");
            }
        }else{
            obj_start.SetActive(false);
        }

        // Notifications are scheduled only while the daytimeNotifi key is absent, so this runs on
        // a fresh install.
        if(!PlayerPrefs.HasKey("daytimeNotifi"))
		{
            daytimeNotifi();
        }

        // The frame-rate check runs once: when MenuInGame.numberFPS is 1 and no fps result has
        // been saved. The average is stored so the check does not repeat.
        if (MenuInGame.numberFPS == 1 && !PlayerPrefs.HasKey("fps"))
		{
            float averageFPS = FPSCounter.FPSaverage();
            fpsFinally(averageFPS);
            PlayerPrefs.SetFloat("fps", averageFPS);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Schedules seven notifications, one every notif_hours, with a title chosen by position:
    /// first, middle (2 to 6) or last. It stores each due time so dayBonus can later pay a reward
    /// for every slot that has come due.
    /// </summary>
    public void daytimeNotifi()
	{
		string title;
		
        for (int i = 1; i <= 7; i++)
        {
			if(i == 1)
			{
				title = LocalizationSupport.GetString("allert_head1");
			}
			else if(i > 1 && i < 7)
			{
				title = LocalizationSupport.GetString("allert_head2-6");
			}
			else
			{
				title = LocalizationSupport.GetString("allert_head7");
			}

			// Counts whole hours added to move the time into the daytime window. It is computed
			// from the same base time on every pass, so each of the seven notifications gets the
			// same shift.
			double addDay = 0;
			DateTime date = DateTime.Now.Add(TimeSpan.FromHours(notif_hours));

			// Times from 22:00 to 08:59 are pushed forward hour by hour until 09:00. Example: at
			// 23:00 now, the base is 23:00 tomorrow, ten hours are added to reach 09:00, and
			// notification i fires 24*i+10 hours from now.
			if(date.Hour > 21 || date.Hour < 9)
			{
		        do
                {
					addDay++;
					date = date.AddHours(1);
		        } while (date.Hour != 9);
   			}
				
            NotificationManager.SendWithAppIcon(TimeSpan.FromHours(notif_hours * i + addDay), title, LocalizationSupport.GetString("allert_body2"), new Color(0, 0.6f, 1), NotificationIcon.Star, false);

            // The due time is stored as text. dayBonus parses it back with DateTime.Parse.
            daytimeNotifiTime[i] = DateTime.Now.Add(TimeSpan.FromHours(notif_hours * i + addDay)).ToString();
     }

     PlayerPrefsX.SetStringArray("daytimeNotifi", daytimeNotifiTime);
     PlayerPrefs.Save();
    }

    public void refreshStartTimer(){
    }

	public void stopStartMinutesTimer(){
    }
    public void stopStartMinutesTimer2(){
    }

    /// <summary>
    /// VIP is treated as owned once crtv4, crtv5 and pl_buy3 are all "1". It then hides the VIP
    /// offer and persists vip_buy so Start skips this check later.
    /// </summary>
    void verifyVipAvailability()
    {
        if (SavingManager.getData(1, "crtv4") == "1" && SavingManager.getData(1, "crtv5") == "1" && SavingManager.getData(6, "pl_buy3") == "1")
        {
            obj_vip.SetActive(false);
            SavingManager.setData(6, "vip_buy", "1");
        }
    }
    
    public void showIcloudInfo()
    {
        AudioManager.Instance.playGeneric();
        InfoPopup.Instance.showInfo("iCloudInfo");
    }
    
    public void hideTryForFree()
    {
        // Restores the controller Start saved in animContNormal. This assumes Start showed the
        // badge; otherwise that field is unset.
        try_for_free_anim.SetTrigger("hide");
        but_improve.runtimeAnimatorController = animContNormal;
    }
    public void hideTryForFreeUpg()
    {
        try_for_free_upg_anim.SetTrigger("hide");
        but_upgrade.runtimeAnimatorController = animContNormalUpg;
    }

    /// <summary>
    /// Invoked from Start. A realtimeSinceStartup above 20 s means the menu was reached again after
    /// a session, so page 4 opens and a new-level popup or goal refresh follows. Within the first
    /// 20 s, or when time is 999, page 2 opens instead.
    /// </summary>
    void start_page()
    {
        SkyFog.Instance.startAnimation();
        if(Time.realtimeSinceStartup > 20F && intParse.ParseFast(SavingManager.getData(7, "time")) != 999)
        {
            CanvSwitch.Instance.switch_page_go_fast(99, 4);
            if (SavingManager.getData(6, "lvl_new") == "1")
            {
                NewLevel.Instance.showNewLevel();
            }else{
                GoalsManager.Instance.refreshAllGoals();
            }
        }
        else
        {
            CanvSwitch.Instance.switch_page_go_fast(99, 2);
        }
    }

    public void start_game()
    {
        AudioManager.Instance.playGeneric();
        
        // When the saved time is 999, the player is sent straight into level_00 instead of the
        // level page. The current ball moves to pl_ball2 and ball 27 is forced into pl_ball1.
        if(intParse.ParseFast(SavingManager.getData(7, "time")) == 999)
        {
            if(SavingManager.getDecData(0, "first") == "0"){
                SavingManager.setDecData(0, "first", "1");
            }
            
            CanvSwitch.Instance.switch_page_go_fast(2, 99);
            
            level_name = "level_00";
            SavingManager.setData(6, "pl_ball2", SavingManager.getData(6, "pl_ball1"));
            SavingManager.setData(6, "pl_ball1", "27");

            setLoading();
        }else{
            CanvSwitch.Instance.switch_page_go_fast(2, 99);
            CanvSwitch.Instance.switch_page_go_fast(99, 4);
            if (SavingManager.getData(6, "lvl_new") == "1")
            {
                NewLevel.Instance.showNewLevel();
            }else{
                GoalsManager.Instance.refreshAllGoals();
            }
        }
    }

    public void showCloudSave()
    {
        // Cloud save opens page 36 only when signed in. Otherwise it starts a sign-in aimed at the
        // cloud.
        if (GameService.Instance.getLoginStatus()){
            AudioManager.Instance.playGeneric();
            CanvSwitch.Instance.switch_page_go_fast(2, 36);
        }else{
            GameService.Instance.gp_LoginCloud();
        }
    }

    public void hideCloudSave()
    {
        AudioManager.Instance.playCancel();
        CanvSwitch.Instance.switch_page_go_fast(36, 2);
        SavingManager.saveData();
    }

    /// <summary>
    /// Every show/hide pair below follows the same pattern: lock input, schedule the 0.6 s unlock,
    /// play a sound, switch between 99 and the page id, and toggle the world map. The hide side
    /// also saves.
    /// </summary>
    public void showGoals()
    {
        setupEvent(false);
        setupEventDelay();
        AudioManager.Instance.playGeneric();
        
        CanvSwitch.Instance.switch_page_go_fast(99, 8);
        MapsManager.Instance.hideWorldMap();
    }

    public void hideGoals()
    {
        setupEvent(false);
        setupEventDelay();
        AudioManager.Instance.playCancel();
        
        CanvSwitch.Instance.switch_page_go_fast(8, 99);
        MapsManager.Instance.showWorldMap();
        SavingManager.saveData();
    }

    public void showUpgrade()
    {
        setupEvent(false);
        setupEventDelay();
        AudioManager.Instance.playGeneric();

        CanvSwitch.Instance.switch_page_go_fast(99, 3);
        MapsManager.Instance.hideWorldMap();
    }

    public void hideUpgrade()
    {
        setupEvent(false);
        setupEventDelay();
        AudioManager.Instance.playCancel();
        
        CanvSwitch.Instance.switch_page_go_fast(3, 99);
        MapsManager.Instance.showWorldMap();
        SavingManager.saveData();
    }

    public void showColor()
    {
        setupEvent(false);
        setupEventDelay();
        player_enemy_color.SetActive(true);
        AudioManager.Instance.playGeneric();
        
        CanvSwitch.Instance.switch_page_go_fast(99, 1);
        MapsManager.Instance.hideWorldMap();
        CameraFollowMenu.Instance.setMenuAnim("color");
    }

    public void hideColor()
    {
        setupEvent(false);
        setupEventDelay();
        AudioManager.Instance.playCancel();
        
        CanvSwitch.Instance.switch_page_go_fast(1, 99);
        MapsManager.Instance.showWorldMap();
        SavingManager.saveData();
    }

    public void showCart()
    {
        setupEvent(false);
        setupEventDelay();
        AudioManager.Instance.playGeneric();
        
        CanvSwitch.Instance.switch_page_go_fast(99, 6);
        MapsManager.Instance.hideWorldMap();
    }

    public void hideCart()
    {
        setupEvent(false);
        setupEventDelay();
        AudioManager.Instance.playCancel();
        
        CanvSwitch.Instance.switch_page_go_fast(6, 99);
        MapsManager.Instance.showWorldMap();
        SavingManager.saveData();
    }

    /// <summary>
    /// Copies the current experience and money amounts into the starter-pack page before opening
    /// it.
    /// </summary>
    public void buyStart()
    {
        setupEvent(false);
        setupEventDelay();

        AudioManager.Instance.playSelect();
        text_start_exp.text = text_exp.text;
        text_start_money.text = text_money1.text;
        CanvSwitch.Instance.switch_page_go_fast(99, 40);
        MapsManager.Instance.hideWorldMap();
    }

    public void hideStart()
    {
        setupEvent(false);
        setupEventDelay();
        AudioManager.Instance.playCancel();
        
        CanvSwitch.Instance.switch_page_go_fast(40, 99);
        MapsManager.Instance.showWorldMap();
    }

    public void hideVip()
    {
        setupEvent(false);
        setupEventDelay();
        AudioManager.Instance.playCancel();
        
        CanvSwitch.Instance.switch_page_go_fast(39, 99);
        MapsManager.Instance.showWorldMap();
    }

    public void buyColor()
    {
		AudioManager.Instance.playSelect();
        CanvSwitch.Instance.switch_page_go_fast(1, 32);
    }

    /// <summary>
    /// Grants the color pack, flags the ad-related purchase and rechecks VIP. It is reached from a
    /// normal purchase, a restore, or a DuplicateTransaction failure.
    /// </summary>
    public void buyColorAction()
    {
        trackIAPAppodeal();

        SavingManager.setData(6, "pl_buy3", "1");
        verifyVipAvailability();
        if (SavingManager.getData(6,"ad_buy") == "0"){SavingManager.setData(6, "ad_buy", "1");}

        // A player-started purchase closes the buy page, selects the new ball, ends the indicator
        // and saves. A restore only selects the ball through the restore path and records the item
        // for restoreCompleted.
        if(isInitialPurchase)
        {
            CanvSwitch.Instance.switch_page_go_fast(32, 1);
            ball_selection.Instance.selectBall4();

            AudioManager.Instance.playBuySmth();
            stopPurchaseIndicator();

            SavingManager.saveData();
        }
        else
        {
            ball_selection.Instance.selectBall4_restore();
            isColorPurchase = true;
        }

    }
    public void buyExp()
    {
        // Clears the popup flag, so the refresh in buyExpAction is skipped when the purchase
        // starts here.
        isExpBuyPopup = false;
        AudioManager.Instance.playSelect();
        
        CanvSwitch.Instance.switch_page_go_fast(99, 30);
    }

    /// <summary>
    /// Sets imp_buy and ad_buy only if they are still "0", marks crtv4 owned, rechecks VIP and
    /// refreshes cart slot 4.
    /// </summary>
    public void buyExpAction()
    {
        trackIAPAppodeal();

	    if (SavingManager.getData(6, "imp_buy") == "0"){SavingManager.setData(6, "imp_buy", "1");}
        if (SavingManager.getData(6,"ad_buy") == "0"){SavingManager.setData(6, "ad_buy", "1");}
        SavingManager.setData(1, "crtv4", "1");
        verifyVipAvailability();

	    stopStartMinutesTimer();
        UpdateStatus.Instance.updateCart4();

        if(isInitialPurchase)
        {
            if(isExpBuyPopup){
                UpgradePopup.Instance.refreshPopup(SavingManager.getData(1, "pop_c"), SavingManager.getData(1, "pop_l"));
            }
            CanvSwitch.Instance.switch_page_go_fast(30, 99);

            AudioManager.Instance.playBuySmth();
            stopPurchaseIndicator();

            SavingManager.saveData();
        }
        else
        {
            isExpPurchase = true;
        }
    }

    /// <summary>
    /// One button, three outcomes: not owned opens buy page 31; owned and enabled turns unbreakable
    /// off; owned and disabled turns it back on. Only the flag in PlayerPrefs is changed, and the
    /// language label is updated to match.
    /// </summary>
    public void buyUnbreak()
    {
        trackIAPAppodeal();
        AudioManager.Instance.playSelect();

        if( SavingManager.getData(1, "crtv5") == "0" ){
            CanvSwitch.Instance.switch_page_go_fast(99, 31);
        }
        else if (PlayerPrefs.GetInt("isUnbreakDisabled") == 0)
        {
            PlayerPrefs.SetInt("isUnbreakDisabled", 1);
            unbreak_lang.updateString("Get_unbreakOff"); 
            unbreak_lang.SetText();
        }
        else
        {
            PlayerPrefs.SetInt("isUnbreakDisabled", 0);
            unbreak_lang.updateString("Get_unbreakOn"); 
            unbreak_lang.SetText();
        }
    }

    public void buyUnbreakAction()
    {
	    
	    if (SavingManager.getData(6, "imp_buy") == "0"){SavingManager.setData(6, "imp_buy", "1");}
        if (SavingManager.getData(6,"ad_buy") == "0"){SavingManager.setData(6, "ad_buy", "1");}
        SavingManager.setData(1, "crtv5", "1");
        verifyVipAvailability();

        // A new or restored unbreak purchase always starts switched on.
        PlayerPrefs.SetInt("isUnbreakDisabled", 0);
        UpdateStatus.Instance.updateCart5();
        unbreak_lang.updateString("Get_unbreakOn"); 
        unbreak_lang.SetText();

        if(isInitialPurchase)
        {
            CanvSwitch.Instance.switch_page_go_fast(31, 99);

            AudioManager.Instance.playBuySmth();
            stopPurchaseIndicator();

            SavingManager.saveData();
        }
        else
        {
            isUnbreakPurchase = true;
        }
    }

    /// <summary>
    /// result false shows the failure popup. On success it lists, in fixed order, the localized
    /// name of each item whose restore flag was raised. Example: color and exp give
    /// "'&lt;color&gt;' '&lt;exp&gt;'". It also stores restored = "1".
    /// </summary>
    public void restoreCompleted(bool result)
    {
        if(result)
        {
            string restoredBuy = string.Empty;
            
            if(isVipPurchase)
            {
                restoredBuy = restoredBuy + "'" + LocalizationSupport.GetString("Get_vip0") + "' ";
            }
            if(isStartPurchase)
            {
                restoredBuy = restoredBuy + "'" + LocalizationSupport.GetString("Get_start0") + "' ";
            }
            if(isUnbreakPurchase)
            {
                restoredBuy = restoredBuy + "'" + LocalizationSupport.GetString("Cart5") + "' ";
            }
            if(isColorPurchase)
            {
                restoredBuy = restoredBuy + "'" + LocalizationSupport.GetString("Get_color1") + "' ";
            }
            if(isExpPurchase)
            {
                restoredBuy = restoredBuy + "'" + LocalizationSupport.GetString("Cart4") + "'";
            }

            InfoPopup.Instance.showRestoreInfo(LocalizationSupport.GetString("restoreInfo") + "\n" + restoredBuy);
            SavingManager.setDecData(0, "restored", "1");
        }
        else
        {
            InfoPopup.Instance.showInfo("restoreFail");
        }
    }

    public void hideGold()
    {
        setupEvent(false);
        setupEventDelay();
        AudioManager.Instance.playCancel();
        
        CanvSwitch.Instance.switch_page_go_fast(7, 99);
        // When gold was opened from a popup, the world map stays hidden on close.
        if(!isGldBuyPopup){
            MapsManager.Instance.showWorldMap();
        }
    }

    public void hideKey()
    {
        setupEvent(false);
        setupEventDelay();
        AudioManager.Instance.playCancel();
        
        CanvSwitch.Instance.switch_page_go_fast(43, 99);
        if(!isKeyBuyPopup){
            MapsManager.Instance.showWorldMap();
        }
    }

    public void hideExp()
    {
        AudioManager.Instance.playCancel();
        CanvSwitch.Instance.switch_page_go_fast(30, 99);
    }
    public void hideUnbreak()
    {
        AudioManager.Instance.playCancel();
        CanvSwitch.Instance.switch_page_go_fast(31, 99);
    }
    public void hideColorBuy()
    {
        AudioManager.Instance.playCancel();
        CanvSwitch.Instance.switch_page_go_fast(32, 1);
    }
    

    /// <summary>
    /// After a rewarded ad, the video button is disabled until the seconds timer ends.
    /// unblockAdsVideo is its counterpart that re-enables it.
    /// </summary>
    public void adsFinishMainMenu()
    {
        timer_secords.startSecondsTimer();
        but_video.interactable = false;
    }
    public void unblockAdsVideo()
    {
        but_video_anim.enabled = true;
        but_video.interactable = true;
    }

    /// <summary>
    /// x is the quality level as a string. It is saved before the camera and settings UI reread it.
    /// </summary>
    public void setQuality(string x)
    {
        AudioManager.Instance.playSelect();
        SavingManager.setDecData(0, "quality", x);
        CameraFollowMenu.Instance.updateQuality();
        SettingsSelection.Instance.updateLighting(x);
    }
    public void setVision(string x)
    {
        AudioManager.Instance.playSelect();
        SavingManager.setDecData(0, "shadows", x);
        CameraFollowMenu.Instance.updateVision();
        SettingsSelection.Instance.updateVisibility(x);
    }
    public void setControl1()
    {
        AudioManager.Instance.playSelect();
        SavingManager.setDecData(0, "control", "1");
        SettingsSelection.Instance.updateControl("1");
    }
    public void setControl2()
    {
        AudioManager.Instance.playSelect();
        SavingManager.setDecData(0, "control", "2");
        SettingsSelection.Instance.updateControl("2");
    }

    /// <summary>
    /// Pads the level number to two digits. For example, 7 gives "level_07" and 12 gives
    /// "level_12". Level 0, or isSpecOn "1", swaps ball 27 into pl_ball1 and keeps the previous
    /// ball in pl_ball2.
    /// </summary>
    public void load(int level_number)
    {   
        AudioManager.Instance.playGeneric();
        CanvSwitch.Instance.switch_page_go_fast(4, 99);

        if(level_number < 10)
        {
          level_name = "level_0" + level_number;
        }
        else
        {
          level_name = "level_" + level_number;
        }
        if (level_number == 0 || SavingManager.getDecData(0, "isSpecOn") == "1"){
          SavingManager.setData(6, "pl_ball2", SavingManager.getData(6, "pl_ball1"));
          SavingManager.setData(6, "pl_ball1", "27");
        }

        setLoading();
    }
    
    /// <summary>
    /// Saves before loading, so progress changed in the menu is on disk when the scene changes.
    /// </summary>
    private void setLoading()
    {
        SavingManager.saveData();
        LoadManager.Instance.loadScene(level_name);
    }

    //URLs
    public void openURL(string url)
    {
        Debug.Log("OPEN URL:" + url);
        Application.OpenURL(url);
    }

    /// <summary>
    /// Gives the follow reward only once: the followUs flag goes to "1", and the flUsCost amount is
    /// added both to the displayed gold and to the stored total.
    /// </summary>
    public void openFollowUsEng()
    {
        AudioManager.Instance.playSelect();
        FBopen();
        if(SavingManager.getData(6, "followUs") == "0")
        {
            AudioManager.Instance.playPresent();
            followUsEng_text.SetActive(false);
            followUsRus_text.SetActive(false);
            SavingManager.setData(6, "followUs", "1");

            int gold = intParse.ParseFast(SavingManager.getData(6, "flUsCost"));
            gold_scores.Instance.getGold(gold.ToString());
            SavingManager.setData(1, "gold", (intParse.ParseFast(SavingManager.getData(1, "gold")) + gold).ToString()); 
        }
		Analytics.CustomEvent ("openFacebook");
        SavingManager.saveData();
    }

    /// <summary>
    /// Same reward as openFollowUsEng, but it does not open any page itself and logs a different
    /// analytics event.
    /// </summary>
    public void openFollowUsRus()
    {
        AudioManager.Instance.playSelect();
        if(SavingManager.getData(6, "followUs") == "0")
        {
            AudioManager.Instance.playPresent();
            followUsEng_text.SetActive(false);
            followUsRus_text.SetActive(false);
            SavingManager.setData(6, "followUs", "1");

            int gold = intParse.ParseFast(SavingManager.getData(6, "flUsCost"));
            gold_scores.Instance.getGold(gold.ToString());
            SavingManager.setData(1, "gold", (intParse.ParseFast(SavingManager.getData(1, "gold")) + gold).ToString()); 
        }
		Analytics.CustomEvent ("openVK");
        SavingManager.saveData();
    }

    /// <summary>
    /// Opens the page in the Facebook app or Facebook Lite when either is installed, otherwise the
    /// web address in AdsManager.custAd_en.
    /// </summary>
    public void FBopen()
    {
        FB.LogAppEvent("fbLike");
        if(checkPackageAppIsPresent("com.facebook.katana") || checkPackageAppIsPresent("com.facebook.lite"))
        {
            Application.OpenURL("fb://page/FACEBOOK_PAGE_ID/");
        }
        else
        {
            Application.OpenURL(AdsManager.custAd_en);
        }
    }

    /// <summary>
    /// Uses JNI to ask the current Android activity's PackageManager for every installed package.
    /// It compares each packageName with the argument and returns on the first exact match. This
    /// works only on Android with a live activity.
    /// </summary>
    public bool checkPackageAppIsPresent(string package)
    {
        AndroidJavaClass unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity_player.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject installedPackages = pm.Call<AndroidJavaObject>("getInstalledPackages",0);
        
        int packagecount = installedPackages.Call<int>("size");
        for (int i=0;i<packagecount;i++)
        {
            AndroidJavaObject appInfo = installedPackages.Call<AndroidJavaObject>("get",i);
            string javaChecker = appInfo.Get<string> ("packageName");
            if(javaChecker.CompareTo(package)==0){
                return true;
            }
        }
            return false;
    }

    /// <summary>
    /// Opens the profile in the app, then waits one second. If leftApp was set meanwhile, it is
    /// cleared; otherwise the web profile is opened as a fallback.
    /// </summary>
    IEnumerator OpenFacebookPageIos()
    {
        Application.OpenURL("fb://profile/FACEBOOK_PROFILE_ID");
        yield return new WaitForSeconds(1);
        if (leftApp)
        {
            leftApp = false;
        }
        else
        {
            Application.OpenURL("https://www.facebook.com/FACEBOOK_PROFILE_ID");
        }
    }

    public void changeVolumeSound()
    {
        SavingManager.setDecData(0, "vol_snd", volume_sound.value.ToString());
        AudioManager.Instance.changeVolumeSound();
    }
    public void changeVolumeMusic()
    {
        SavingManager.setDecData(0, "vol_msc", volume_music.value.ToString());
        AudioManager.Instance.changeVolumeMusic();
    }

    /// <summary>
    /// Two-digit padding, the same rule load uses. For example, 5 gives "05" and 10 gives "10".
    /// </summary>
    public string getDoubleInt(int count)
    {
        if(count < 10){
            return "0" + count.ToString();
        }else{
            return count.ToString();
        }
    }

    #region Blocking
    /// <summary>
    /// false locks the menu: the event system is off, the blocking collider is on, this component
    /// is disabled so Update stops polling Escape and ads, and the quit button ignores taps. true
    /// reverses each of these.
    /// </summary>
    public void setupEvent(bool x)
    {
        eventSystem.SetActive(x);
        blockInput.enabled = !x;
        this.enabled = x;
        but_quitMenu.interactable = x;
    }
    /// <summary>
    /// Must run before the store call, because the buy*Action methods read isInitialPurchase to
    /// tell a fresh purchase from a restore.
    /// </summary>
    public void setupEventPurchaseIndicator()
    {
        isInitialPurchase = true;
        setupEvent(false);
        CanvSwitch.Instance.switch_page_go_fast(99, 37);
    }
    public void setupEventRestoreIndicator()
    {
        setupEvent(false);
        CanvSwitch.Instance.switch_page_go_fast(99, 37);
    }
    
    public void stopPurchaseIndicator()
    {
        setupEvent(true);

        CanvSwitch.Instance.switch_page_go_fast(37, 99);
    }
    /// <summary>
    /// A DuplicateTransaction failure means the store already has this purchase, so the item is
    /// granted as if the purchase succeeded. Any other reason only removes the indicator.
    /// </summary>
    public void failPurchaseColor(Product product, PurchaseFailureReason reason)
    {
        if(reason == PurchaseFailureReason.DuplicateTransaction)
        {
            buyColorAction();
        }
        else
        {
            stopPurchaseIndicator();
        }
    }
    public void failPurchaseUnbreak(Product product, PurchaseFailureReason reason)
    {
        if(reason == PurchaseFailureReason.DuplicateTransaction)
        {
            buyUnbreakAction();
        }
        else
        {
            stopPurchaseIndicator();
        }
    }
    public void failPurchaseExp(Product product, PurchaseFailureReason reason)
    {
        if(reason == PurchaseFailureReason.DuplicateTransaction)
        {
            buyExpAction();
        }
        else
        {
            stopPurchaseIndicator();
        }
    }
    /// <summary>
    /// Unlocks after 0.6 s, the delay used by page switches. The 1.15 s variant below is for longer
    /// transitions.
    /// </summary>
    public void setupEventDelay()
    {
        Invoke("setupEventDelayAction", 0.6f);
    }
    public void setupEventDelayLevelLong()
    {
        Invoke("setupEventDelayAction", 1.15f);
    }
    void setupEventDelayAction()
    {
        eventSystem.SetActive(true);
        this.enabled = true;
        but_quitMenu.interactable = true;
        blockInput.enabled = false;
    }
    #endregion
    
    public void closeGameReviewWindow()
    {
        AudioManager.Instance.playCancel();
        CanvSwitch.Instance.switch_page_go_fast(41, 99);
    }

    /// <summary>
    /// Marks the review as done, opens the store page and logs fb_mobile_rate. The rating is the
    /// value, along with level_update + 1.
    /// </summary>
    public void setGameReviewGood(int cool)
    {
        AudioManager.Instance.playGeneric();
        PlayerPrefs.SetInt("gameReview", 1);
        CanvSwitch.Instance.switch_page_go_fast(41, 99);
        openURL(gameUrl);

        Dictionary<string, object> fbDict = new Dictionary<string, object>();
        fbDict["fb_level"] = (MapsManager.Instance.level_update + 1).ToString();
        fbDict["fb_max_rating_value"] = cool.ToString();
        FB.LogAppEvent("fb_mobile_rate", cool, fbDict);
    }
    public void setGameReviewBad(int bad)
    {
        AudioManager.Instance.playGeneric();
        PlayerPrefs.SetInt("gameReview", 1);
        CanvSwitch.Instance.switch_page_go_fast(41, 99);
        // A rating of 4 skips the feedback mail. Other low ratings open it.
        if(bad != 4){
            SendGameReviewMail();
        }

        Dictionary<string, object> fbDict = new Dictionary<string, object>();
        fbDict["fb_level"] = (MapsManager.Instance.level_update + 1).ToString();
        fbDict["fb_max_rating_value"] = bad.ToString();
        FB.LogAppEvent("fb_mobile_rate", bad, fbDict);
    }

    void SendGameReviewMail()
    {
        string email = gameReviewEmail;
        // Already percent-encoded, because it goes straight into a mailto: URI.
        string Subject = "Game%20Review%20-%20Slope%20Down:%20First%20Trip";
        openURL("mailto:" + email + "?subject=" + Subject);
    }

	#region Other
	/// <summary>
	/// The inverse of setupEvent: true blocks input. It leaves the event system untouched.
	/// </summary>
	public void setupEventBlockInput(bool x)
    {
        blockInput.enabled = x;
        this.enabled = !x;
        but_quitMenu.interactable = !x;
    }
	#endregion

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(!isQuit){ AppQuitWindow();}
        }

        // Checked every frame, so the video button appears as soon as Appodeal has a rewarded
        // video loaded.
        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO)){
            but_video.gameObject.SetActive(true);
        }else{
            but_video.gameObject.SetActive(false);
        }

        // A price and currency left in PlayerPrefs are reported to Appodeal once, then reset to
        // their "none" values (0 and "0") so they are not reported again. trackIAPAppodeal does
        // the same on demand.
        if (PlayerPrefs.GetFloat("localizedPrice", 0) != 0f && PlayerPrefs.GetString("isoCurrencyCode", "0") != "0")
        {
            Appodeal.trackInAppPurchase(PlayerPrefs.GetFloat("localizedPrice", 0f), PlayerPrefs.GetString("isoCurrencyCode", "0"));
            PlayerPrefs.SetFloat("localizedPrice", 0f);
            PlayerPrefs.SetString("isoCurrencyCode", "0");
        }
    }

    /// <summary>
    /// Saves the current input state before forcing both the event system and the block collider
    /// on, so the quit dialog works even while the menu is locked.
    /// </summary>
    public void AppQuitWindow()
    {
        isQuit = true;
        boolEvent = eventSystem.activeInHierarchy;
        boolBlockImg = blockInput.enabled;
        
        AudioManager.Instance.playSelect();
        CanvSwitch.Instance.switch_page_go_fast(99, 35);

        eventSystem.SetActive(true);
        blockInput.enabled = true;
    }
    /// <summary>
    /// Puts back the state saved by AppQuitWindow and allows Escape to open the window again.
    /// </summary>
    public void CancelAppQuit()
    {
        AudioManager.Instance.playCancel();
        CanvSwitch.Instance.switch_page_go_fast(35, 99);
        
        eventSystem.SetActive(boolEvent);
        blockInput.enabled = boolBlockImg;
        isQuit = false;
    }
    public void AppQuit()
    {
        // Flushes analytics and saves before quitting, so queued events and progress are kept.
        Analytics.FlushEvents();
        AudioManager.Instance.playSelect();
        SavingManager.saveData();
        Application.Quit();
    }
    
    /// <summary>
    /// Adds a fixed 1000 gold to the display and to the stored total, then closes page 41.
    /// </summary>
    public void dev_note()
    {
        AudioManager.Instance.playPresent();
        gold_scores.Instance.getGold(ValueSeparator.getSeparatedValue("1000"));
        SavingManager.setData(1, "gold", (intParse.ParseFast(SavingManager.getData(1, "gold")) + 1000).ToString()); 
        CanvSwitch.Instance.switch_page_go_fast(41, 99);
    }

    /// <summary>
    /// Runs only while the last slot is unclaimed. It pays for every unclaimed slot whose stored
    /// time has passed and marks each one claimed. Slot i is worth 100+20*i gold and one key; for
    /// example, slots 1 and 2 due give 120+140 = 260 gold and 2 keys.
    /// </summary>
    public void dayBonus()
    {
        if(PlayerPrefs.GetInt("daytimeNotifi" + (PlayerPrefsX.GetStringArray("daytimeNotifi").Length - 1), 0) == 0)
		{
            // These locals hide the fields of the same name. showdayBonus copies the totals into
            // the fields.
            int Bonus = 0;
            int Key = 0;
            for (int i = 1; i <= PlayerPrefsX.GetStringArray("daytimeNotifi").Length - 1; i++)
            {
                if(PlayerPrefs.GetInt("daytimeNotifi" + i, 0) == 0)
                {
                    if (System.DateTime.Now.CompareTo(System.DateTime.Parse(PlayerPrefsX.GetStringArray("daytimeNotifi")[i])) >= 0)
                        {
                            PlayerPrefs.SetInt("daytimeNotifi" + i, 1);
                            PlayerPrefs.Save();
                            Bonus += 100+(20*i);
                            Key++;
                        }
                }
            }
            if(Bonus > 0)
            {
                showdayBonus(Bonus, Key);
            }
		}
    }

    /// <summary>
    /// Shows page 42 with the amounts. The gold is credited when the popup closes after 1.5 s, and
    /// the keys follow at 3 s.
    /// </summary>
    public void showdayBonus(int bonus, int key)
    {
        setupEvent(false);
        setupEventDelay();
        AudioManager.Instance.playGeneric();
        
        CanvSwitch.Instance.switch_page_go_fast(99, 42);
        MapsManager.Instance.hideWorldMap();
        this.Bonus = bonus;
        this.Key = key;
        dayBonusText.text = "+" + this.Bonus.ToString();
        dayBonusKeyText.text = "+" + this.Key.ToString();
        Invoke("hidedayBonus", 1.5f);
        Invoke("hidedayBonusKey", 3f);
    }
    
    public void hidedayBonus()
    {
        setupEvent(false);
        setupEventDelay();
        AudioManager.Instance.playCancel();
        
        CanvSwitch.Instance.switch_page_go_fast(42, 99);
        MapsManager.Instance.showWorldMap();

        // Credits the Bonus field set by showdayBonus, both on screen and in the saved gold.
        gold_scores.Instance.getGold(ValueSeparator.getSeparatedValue(Bonus.ToString()));
        SavingManager.setData(1, "gold", (intParse.ParseFast(SavingManager.getData(1, "gold")) + Bonus).ToString()); 
    }
    
    public void hidedayBonusKey()
    {
        gold_scores.Instance.getKey(ValueSeparator.getSeparatedValue(Key.ToString()));
        SavingManager.setData(1, "keys", (intParse.ParseFast(SavingManager.getData(1, "keys")) + Key).ToString()); 
    }
	
    /// <summary>
    /// Lowers graphics from the measured average. At 59 or more nothing changes. From 56 up to 59,
    /// quality and shadows drop one step together: if either is "2" both become "1", else if either
    /// is "1" both become "0". Below 56 both become "0". Example: 57 with quality "2" and shadows
    /// "1" gives both "1".
    /// </summary>
    void fpsFinally(float fps)
	{
		if(fps >= 59f)
		{
			return;
		}
		else if (fps >= 56f)
		{
            if( SavingManager.getDecData(0, "quality") == "2" || SavingManager.getDecData(0, "shadows") == "2" )
			{
                SavingManager.setDecData(0, "quality", "1");
				CameraFollowMenu.Instance.updateQuality();
				SettingsSelection.Instance.updateLighting("1");
                SavingManager.setDecData(0, "shadows", "1");
				CameraFollowMenu.Instance.updateVision();
				SettingsSelection.Instance.updateVisibility("1");
			}
            else if( SavingManager.getDecData(0, "quality") == "1" || SavingManager.getDecData(0, "shadows") == "1" )
			{
                SavingManager.setDecData(0, "quality", "0");
				CameraFollowMenu.Instance.updateQuality();
				SettingsSelection.Instance.updateLighting("0");
                SavingManager.setDecData(0, "shadows", "0");
				CameraFollowMenu.Instance.updateVision();
				SettingsSelection.Instance.updateVisibility("0");
			}
		}
		else
		{
			SavingManager.setDecData(0, "quality", "0");
			CameraFollowMenu.Instance.updateQuality();
			SettingsSelection.Instance.updateLighting("0");
			SavingManager.setDecData(0, "shadows", "0");
			CameraFollowMenu.Instance.updateVision();
			SettingsSelection.Instance.updateVisibility("0");
		}
	}

    /// <summary>
    /// Called at the start of the purchase actions and buyUnbreak. It reports a pending price and
    /// clears it, sharing its PlayerPrefs keys with the per-frame check in Update.
    /// </summary>
    public void trackIAPAppodeal()
    {
        if (PlayerPrefs.GetFloat("localizedPrice", 0) != 0f && PlayerPrefs.GetString("isoCurrencyCode", "0") != "0")
        {
            Appodeal.trackInAppPurchase(PlayerPrefs.GetFloat("localizedPrice", 0f), PlayerPrefs.GetString("isoCurrencyCode", "0"));
            PlayerPrefs.SetFloat("localizedPrice", 0f);
            PlayerPrefs.SetString("isoCurrencyCode", "0");
        }
    }
}
