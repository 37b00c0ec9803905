/*
 * Routes the game's ad requests to the Appodeal SDK and reacts to its callbacks. tryAds stores the
 * requesting context in currentRewardAdsType, and later callbacks read that field to choose the
 * reward and the screen to return to. Replay and continue requests show an interstitial when the
 * conditions allow it and otherwise go straight to simpleAdDone. Checkpoint, main menu and
 * purchase requests show a rewarded video, and onRewardedVideoFinished grants the result. After an
 * interstitial, HandleShowResult schedules simpleAdDone, and a separate in-house ad panel is
 * opened and closed through showCustomAd and hideCustomAd.
 */
using System.Collections.Generic;
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine.UI;
using UnityEngine.Analytics;
using Facebook.Unity;

public class AdsManager : MonoBehaviour, IInterstitialAdListener, IRewardedVideoAdListener
{
    public enum rewardAdsType
    {
        adsPurchase,
        adsCheckpoint,
        adsMainMenu,
        adsReply,
        adsContinue
    }
    public static AdsManager Instance { get; private set; }
    /// <summary>
    /// Set by tryAds before any ad is shown; showAdsRewarded, simpleAdDone and
    /// onRewardedVideoFinished branch on it, so it must hold the right context when a callback
    /// arrives.
    /// </summary>
    rewardAdsType currentRewardAdsType;

    public static string custAd_en = "fb://page/YOUR_PAGE_ID/";
    /// <summary>
    /// Threshold for ad_win in tryAds: an interstitial is shown only when ad_win is at least this
    /// value.
    /// </summary>
    private static int adIndex = 0;
    /// <summary>
    /// Gold granted after a finished rewarded video is taken from the second element, 80.
    /// </summary>
    private static int[] adsRewardFinishedRange = new int[] { 50, 80 };
    private static int[] adsRewardSkippedRange = new int[] { 1, 10 };

    [SerializeField]
    Sprite[] sprites;
    [SerializeField]
    MeshCollider blockAd;
    [SerializeField]
    Image ad_image;
    [SerializeField]
    LangText ad_text;
    /// <summary>
    /// Counter kept in PlayerPrefs under "ad_win", so it survives restarts; showAds resets it to 0
    /// and Start lifts any negative value to 0.
    /// </summary>
    public static int ad_win
    {
        get
        {
            return PlayerPrefs.GetInt("ad_win", 0);
        }
        set
        {
            PlayerPrefs.SetInt("ad_win", value);
        }
    }
    /// <summary>
    /// Set by HandleShowResult; while true, the interstitial close and click callbacks return at
    /// once, so a click followed by a close runs the post-ad flow only once. isSimpleAdDisplayed
    /// exposes it.
    /// </summary>
    bool isSimpleAd = false;

    void Awake()
    {
        //Singleton
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Clamps a negative stored counter so the ad_win >= adIndex check in tryAds starts from 0.
        if (ad_win < 0)
        {
            ad_win = 0;
        }

        //Initializing
        Appodeal.setRewardedVideoCallbacks(this);
        // Registers this object for both ad types; without these calls none of the on... methods
        // below run, so no reward or return flow follows an ad.
        Appodeal.setInterstitialCallbacks(this);
    }

    public bool isSimpleAdDisplayed()
    {
        return isSimpleAd;
    }

    //custom AD
    public void tryAdsPurchase()
    {
        tryAds(rewardAdsType.adsPurchase);
    }

    public void tryAdsMainMenu()
    {
        tryAds(rewardAdsType.adsMainMenu);
    }

    //try to show Ads
    public void tryAds(rewardAdsType adsType)
    {
        currentRewardAdsType = adsType;
        // Replay and continue lock the in-game menu and open page 12, then either show an
        // interstitial or call simpleAdDone, which undoes both steps.
        if (currentRewardAdsType == rewardAdsType.adsReply || currentRewardAdsType == rewardAdsType.adsContinue)
        {
            MenuInGame.Instance.setupEvent(false);
            CanvSwitchGame.Instance.switch_page_go_fast(99, 12);
            // The interstitial is shown only when the "ad_buy" value is "0", one is loaded and
            // ad_win has reached adIndex.
            if (SavingManager.getData(6, "ad_buy") == "0" && Appodeal.isLoaded(Appodeal.INTERSTITIAL) && ad_win >= adIndex)
            {
                FB.LogAppEvent("show ads");
                showAds();
            }
            else
            {
                // Logs the three values behind the decision not to show the ad, so the condition
                // that failed can be read from the event.
                Dictionary<string, object> param = new Dictionary<string, object>();
                param["fb_content_id"] = SavingManager.getData(6, "ad_buy").ToString();
                param["fb_description"] = Appodeal.isLoaded(Appodeal.INTERSTITIAL).ToString();
                param["fb_content_type"] = ad_win.ToString();

                FB.LogAppEvent("no show ads", parameters: param);
                simpleAdDone();
            }
        }
        else if (currentRewardAdsType == rewardAdsType.adsCheckpoint)
        {
            // Checkpoint makes the same lock and page switch, and showAdsRewarded reverses them
            // before the video starts.
            MenuInGame.Instance.setupEvent(false);
            CanvSwitchGame.Instance.switch_page_go_fast(99, 12);
            showAdsRewarded();
        }
        else if (currentRewardAdsType == rewardAdsType.adsMainMenu || currentRewardAdsType == rewardAdsType.adsPurchase)
        {
            // Main menu and purchase requests leave the in-game menu and pages unchanged.
            showAdsRewarded();
        }
    }

    /// <summary>
    /// Ends the replay/continue flow: saves, unlocks the in-game menu, switches page 12 back to 99,
    /// then restarts the level for adsReply or loads the menu for adsContinue. Called directly when
    /// no ad is shown, or by Invoke from HandleShowResult.
    /// </summary>
    private void simpleAdDone()
    {
        SavingManager.saveData();
        MenuInGame.Instance.setupEvent(true);
        CanvSwitchGame.Instance.switch_page_go_fast(12, 99);
        if (currentRewardAdsType == rewardAdsType.adsReply)
        {
            MenuInGame.Instance.loadRestart();
        }
        else if (currentRewardAdsType == rewardAdsType.adsContinue)
        {
            MenuInGame.Instance.loadMenu();
        }
    }

    /// <summary>
    /// Opens the in-house ad panel on page 38 with sprite 1 and the "custAd" text; the blockAd
    /// collider stays enabled until hideCustomAd turns it off.
    /// </summary>
    public void showCustomAd()
    {
        prepareAd();
        CanvSwitch.Instance.switch_page_go_fast(99, 38);
        blockAd.enabled = true;
        MenuGame.Instance.setupEventDelay();
    }
    void prepareAd()
    {
        ad_image.sprite = sprites[1];
        ad_text.updateString("custAd");
        ad_text.SetText();
    }
    public void selectCustomAd()
    {
        AudioManager.Instance.playSelect();
        // Records in PlayerPrefs that the player chose the custom ad; the write is skipped when
        // the value is already 1.
        if (PlayerPrefs.GetInt("custAd_network") != 1)
        {
            PlayerPrefs.SetInt("custAd_network", 1);
        }
        MenuGame.Instance.openFollowUsEng();
        hideCustomAd();
    }
    public void closeCustomAd()
    {
        AudioManager.Instance.playCancel();
        hideCustomAd();
    }
    /// <summary>
    /// Shared close path for both buttons: menu events are switched off, and re-enabled with a
    /// delay only while MapsManager reports no map flow update in progress.
    /// </summary>
    void hideCustomAd()
    {
        blockAd.enabled = false;
        MenuGame.Instance.setupEvent(false);
        if (!MapsManager.Instance.isMapFlowUpdatingInprogress())
        {
            MenuGame.Instance.setupEventDelay();
        }
        CanvSwitch.Instance.switch_page_go_fast(38, 99);
    }

    public void showAdsRewarded()
    {
        // Main menu and purchase show the video directly; checkpoint first restores the in-game
        // menu and page that tryAds changed.
        if (currentRewardAdsType == rewardAdsType.adsMainMenu || currentRewardAdsType == rewardAdsType.adsPurchase)
        {
            isLoadetShowVideo();
        }
        else if (currentRewardAdsType == rewardAdsType.adsCheckpoint)
        {
            MenuInGame.Instance.setupEvent(true);
            CanvSwitchGame.Instance.switch_page_go_fast(12, 99);
            isLoadetShowVideo();
        }
    }

    /// <summary>
    /// Shows the rewarded video only if Appodeal reports it loaded; otherwise nothing happens and
    /// no reward callback follows.
    /// </summary>
    public void isLoadetShowVideo()
    {
        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
        {
            Appodeal.show(Appodeal.REWARDED_VIDEO);
        }
    }

    //IRewardedVideoAd vvvvv
    public void onRewardedVideoLoaded(bool isPrecache)
    {
        print("Video loaded");
    }

    public void onRewardedVideoFailedToLoad()
    {
        print("Video failed");
    }

    public void onRewardedVideoShown()
    {
        print("Video shown");
    }

    public void onRewardedVideoClosed(bool finished)
    {
        print("Video closed");
    }

    /// <summary>
    /// Checkpoint runs the checkpoint action, unlocks the menu and sets checkpointVideoLooked. Any
    /// other context adds 80 gold to the on-screen counter and to the saved "gold" value, so a
    /// stored "120" becomes "200"; purchase then refreshes the upgrade popup and main menu saves.
    /// </summary>
    public void onRewardedVideoFinished(double amount, string name)
    {
        print("Reward: " + amount + " " + name);
        Analytics.CustomEvent("adsVideoFinished");
        if (currentRewardAdsType == rewardAdsType.adsCheckpoint)
        {
            MenuInGame.Instance.checkpointGoAdsAction();
            MenuInGame.Instance.setupEvent(true);
            CanvSwitchGame.Instance.switch_page_go_fast(12, 99);
            MenuInGame.Instance.checkpointVideoLooked = true;
        }
        else
        {
            Invoke("playPresent", 0.01f);
            gold_scores.Instance.getGold(ValueSeparator.getSeparatedValue(adsRewardFinishedRange[1].ToString()));
            // The saved value is parsed, increased and written back as a string; within this
            // method saveData is called only in the adsMainMenu branch.
            SavingManager.setData(1, "gold", (intParse.ParseFast(SavingManager.getData(1, "gold")) + adsRewardFinishedRange[1]).ToString());
            if (currentRewardAdsType == rewardAdsType.adsPurchase)
            {
                UpgradePopup.Instance.refreshPopup(SavingManager.getData(1, "pop_c"), SavingManager.getData(1, "pop_l"));
            }
            else if (currentRewardAdsType == rewardAdsType.adsMainMenu)
            {
                SavingManager.saveData();
            }
        }
    }
    //IRewardedVideoAd ^^^^

    //IInterstitialAd vvvvv
    public void showAds()
    {
        // Resets the counter and saves PlayerPrefs before the interstitial opens, so the reset is
        // stored even if the app is left during the ad.
        ad_win = 0;
        PlayerPrefs.Save();
        Appodeal.show(Appodeal.INTERSTITIAL);
    }

    public void onInterstitialLoaded(bool isPrecache)
    {
        print("Interstitial loaded");
    }

    public void onInterstitialFailedToLoad()
    {
        print("Interstitial failed");
    }

    public void onInterstitialShown()
    {
        print("Interstitial opened");
    }

    public void onInterstitialClosed()
    {
        print("Interstitial closed");
        // Skips the flow once HandleShowResult has already run for this ad.
        if (isSimpleAd) return;
        Invoke("playPresent", 0.01f);
        HandleShowResult();
    }

    public void onInterstitialClicked()
    {
        print("Interstitial clicked");
        if (isSimpleAd) return;
        Invoke("playPresent", 0.01f);
        HandleShowResult();
    }

    /// <summary>
    /// Post-interstitial flow: closes page 5 and sets isSimpleAd. For the first two times, counted
    /// in PlayerPrefs "adsCloseIndex", it shows page 11 for 2 s and calls simpleAdDone at 2.75 s;
    /// later simpleAdDone follows after 0.75 s. Example: index 1 becomes 2 and shows the message;
    /// at 2 the message is skipped.
    /// </summary>
    private void HandleShowResult()
    {
        // Invoke delays run on scaled time, so normal speed is restored before the Invoke calls
        // below.
        Time.timeScale = 1f;
        CanvSwitchGame.Instance.switch_page_go_fast(5, 99);
        isSimpleAd = true;
        if (PlayerPrefs.GetInt("adsCloseIndex") < 2)
        {
            PlayerPrefs.SetInt("adsCloseIndex", PlayerPrefs.GetInt("adsCloseIndex") + 1);
            CanvSwitchGame.Instance.switch_page_go_fast(99, 11);
            Invoke("hideAdsText", 2f);
            Invoke("simpleAdDone", 2.75f);
        }
        else
        {
            Invoke("simpleAdDone", 0.75f);
        }
    }

    void hideAdsText()
    {
        CanvSwitchGame.Instance.switch_page_go_fast(11, 99);
    }
    //IInterstitialAd ^^^^

    void playPresent()
    {
        AudioManager.Instance.playPresent();
    }


}
