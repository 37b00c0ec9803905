/*
 * Connects the game to Google Play Games through Unity's Social API: it signs in, reports
 * achievements and leaderboard scores, and runs a cloud-save menu built on one saved-game
 * snapshot. setOpeningStatus records a mode in u_OpenStatus and opens the snapshot, and
 * OnSavedGameOpened branches on that mode. For load or save, the first successful open shows a
 * confirmation warning and sets checkStatus. setConfirmAction then reopens the snapshot, and the
 * second callback does the read or the write. The read finishes in OnSavedGameDataRead and the
 * write in OnSavedGameWritten, and setCloseResults then reloads the game, refreshes the cloud info
 * or hides the overlay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Assets.Scripts.Common;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;

public class GameService : MonoBehaviour {

    public Animator warning_message, error_message, indicator;
    public Button gp_Action1, gp_Action2, gp_Load;
    public LangText warning_lang1, warning_lang2, warning_lang3;
    public LangText error_lang1, error_lang2, error_lang3;
    public Text text0, text1, text2;
    public Image block_image;

    /// <summary>
    /// Snapshot name used for every open, so the load, save and read modes all act on this one
    /// cloud file.
    /// </summary>
    string stringSavedGame = "SD_first_trip";
    /// <summary>
    /// Parts of the last opened snapshot description split on '|': index 0 is the timestamp text
    /// and index 1 the experience value written by SaveGame.
    /// </summary>
    string[] gameDescription;

    /// <summary>
    /// Mode read by OnSavedGameOpened: 0 loads, 1 saves and 2 only refreshes the displayed cloud
    /// info. It is set back to 2 after a confirmed action or a cancel.
    /// </summary>
    int u_OpenStatus;
    /// <summary>
    /// checkStatus is true while a load or save confirmation is open, so the next successful open
    /// performs the action instead of asking again. theResult picks the success or error path in
    /// setCloseResults, and theReload makes that method reload the game after a cloud load.
    /// </summary>
    bool checkStatus, theResult, theReload;

    private static Action<bool> authCallback;
    /// <summary>
    /// Set in Awake so other scripts reach the scene's instance.
    /// </summary>
    public static GameService Instance { get; private set;}

    void Awake() {
        Instance = this;
        // Initialize Google service
        PlayGamesClientConfiguration theConfig = new PlayGamesClientConfiguration.Builder()
            .EnableSavedGames()
            .Build();
        PlayGamesPlatform.InitializeInstance(theConfig);
        PlayGamesPlatform.DebugLogEnabled = false;
        // Activate makes Play Games the backend of Unity's Social API, which the sign-in, score
        // and achievement calls below go through. Saved games are enabled in the config so
        // PlayGamesPlatform.Instance.SavedGame can open snapshots.
        PlayGamesPlatform.Activate();
    }

    void Start() {
        // Check for Experience score to be reported
        if (SavingManager.getDecData(0, "gpExp") == "0") {
            // gpExp stays "0" until reportExperience succeeds, so a failed or skipped report is
            // tried again on each start. reportExperience itself does nothing when not signed in.
            reportExperience();
        }
    }

    public bool getLoginStatus() {
        // Get the login status
        return Social.localUser.authenticated;
    }

    /* Google Play Function - START */
    public void gp_LoginStart() {
        // Starts Google Play login process when the game is being launched, only if that option is enabled
        if (SavingManager.getDecData(0, "gp_log") == "1") {
            // Auto sign-in only runs when the stored gp_log flag is "1". Success keeps the flag
            // and starts a mode 2 read to fill in the cloud info. Failure clears the flag, so
            // later launches skip auto sign-in until the player signs in from a menu.
            Social.localUser.Authenticate((bool success) => {
                if (success) {
                    SavingManager.setDecData(0, "gp_log", "1");
                    setOpeningStatus(2);
                }
                else {
                    SavingManager.setDecData(0, "gp_log", "0");
                    Debug.Log("GP LOGIN FAILED");
                }
            });
        }
    }

    /// <summary>
    /// Used only when the player is not signed in. After success it opens the leaderboard UI if
    /// isLeaderboard is true and the achievements UI otherwise, with the same menu setup and sound
    /// as the signed-in paths of showAchievements and showLeaderboard.
    /// </summary>
    void gp_LoginUI(bool isLeaderboard) {
        // Starts Google login process in the Game UI
        Social.localUser.Authenticate((bool success) => {
            if (success) {
                SavingManager.setDecData(0, "gp_log", "1");
                setOpeningStatus(2);
                MenuGame.Instance.setupEvent(false);
                MenuGame.Instance.setupEventDelay();
                AudioManager.Instance.playSelect();

                if (isLeaderboard) {
                    Social.ShowLeaderboardUI();
                } else {
                    Social.ShowAchievementsUI();
                }
            }
            else {
                AudioManager.Instance.playCancel();
                SavingManager.setDecData(0, "gp_log", "0");
            }
        });
    }

    /// <summary>
    /// On success it stores the flag, starts a mode 2 read to show the cloud info and switches the
    /// canvas page through CanvSwitch. On failure it plays the cancel sound and clears the flag.
    /// </summary>
    public void gp_LoginCloud() {
        // Starts Google login process in the Cloud Save UI
        Social.localUser.Authenticate((bool success) => {
            if (success) {
                SavingManager.setDecData(0, "gp_log", "1");
                setOpeningStatus(2);
                MenuGame.Instance.setupEvent(false);
                MenuGame.Instance.setupEventDelay();
                AudioManager.Instance.playSelect();
                CanvSwitch.Instance.switch_page_go_fast(2, 36);
            }
            else {
                AudioManager.Instance.playCancel();
                SavingManager.setDecData(0, "gp_log", "0");
            }
        });
    }

    public void showAchievements() {
        // Shows Achievement Google Social UI
        if (Social.localUser.authenticated) {
            MenuGame.Instance.setupEvent(false);
            MenuGame.Instance.setupEventDelay();
            AudioManager.Instance.playSelect();
            Social.ShowAchievementsUI();
        }
        else {
            gp_LoginUI(false);
        }
    }

    public void showLeaderboard() {
        // Shows Scores Google Social UI
        if (Social.localUser.authenticated) {
            MenuGame.Instance.setupEvent(false);
            MenuGame.Instance.setupEventDelay();
            AudioManager.Instance.playSelect();
            Social.ShowLeaderboardUI();
        }
        else {
            gp_LoginUI(true);
        }
    }

    /// <summary>
    /// Opens the board for one level by the ID from getScoresID, without checking sign-in first.
    /// </summary>
    public void showLeaderboardLevel(int level) {
        // Shows Level Google Social UI
        PlayGamesPlatform.Instance.ShowLeaderboardUI(getScoresID(level));
    }

    /// <summary>
    /// Shows the blocking image and the loading indicator, then opens the snapshot.
    /// OnSavedGameOpened handles the result according to openStatus, and the indicator stays until
    /// that callback hides it.
    /// </summary>
    public void setOpeningStatus(int openStatus) {
        // Sets Opening Status for loading the file
        block_image.enabled = true;
        indicator.enabled = true;
        indicator.ResetTrigger("hide");
        indicator.Play("indicator_loading");
        u_OpenStatus = openStatus;
        OpenSavedGame(stringSavedGame);
    }

    /// <summary>
    /// Reopens the snapshot without changing u_OpenStatus, and checkStatus is already true, so
    /// OnSavedGameOpened takes the branch that performs the load or save. The action buttons stay
    /// disabled until a callback enables them again.
    /// </summary>
    public void setConfirmAction() {
        // Confirms the action within the Cloud Save menu
        AudioManager.Instance.playSelect();
        indicator.ResetTrigger("hide");
        indicator.Play("indicator_loading");
        gp_Action1.interactable = false;
        gp_Action2.interactable = false;
        OpenSavedGame(stringSavedGame);
    }

    public void setCancel() {
        // Cancels the action from being processed
        AudioManager.Instance.playCancel();
        // Clearing checkStatus makes the next open ask for confirmation again.
        checkStatus = false;
        block_image.enabled = false;
        indicator.SetTrigger("hide");
        // Mode 0 showed the warning with "show2" and hides it with the matching "hide2". The save
        // mode used "show" and hides with "hide".
        if (u_OpenStatus == 0) {
            warning_message.Play("hide2");
        }
        else {
            warning_message.Play("hide");
        }
        // Mode 2 makes any later open only refresh the displayed info.
        u_OpenStatus = 2;
    }

    public void setCloseResults() {
        // Displays and closes the results message
        AudioManager.Instance.playSelect();
        // After a successful cloud load theReload is set and the game reloads. Otherwise theResult
        // decides between a mode 2 refresh after a good save and hiding the block and indicator
        // after an error.
        if (theReload) {
            LoadManager.Instance.loadCloudSave();
        } else if (theResult) {
            error_message.Play("good_hide");
            setOpeningStatus(2);
        }
        else {
            error_message.Play("error_hide");
            block_image.enabled = false;
            indicator.SetTrigger("hide");
        }
    }

    public void updateSavedGameLang() {
        // Updates the language when the Cloud Save file is loaded
        if (gameDescription != null && getLoginStatus()) {
            text1.text = LocalizationSupport.GetString("saved_game2") + " " + gameDescription[0];
            text2.text = LocalizationSupport.GetString("saved_game2a") + " " + gameDescription[1];
        }
    }

    void OpenSavedGame(string filename) {
        // Opens the Google Saved Game file
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        // The plugin resolves any conflict between snapshot versions itself, using these options,
        // before OnSavedGameOpened is called.
        savedGameClient.OpenWithAutomaticConflictResolution(filename, 
                            DataSource.ReadCacheOrNetwork,
                            ConflictResolutionStrategy.UseLongestPlaytime,
                            OnSavedGameOpened);
    }

    /// <summary>
    /// For a load or save this runs twice. The first call, with checkStatus false, hides the
    /// indicator, enables the buttons and shows the confirmation. The call after setConfirmAction
    /// does the work. Mode 2 only updates the texts and the Load button.
    /// </summary>
    public void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("SAVED GAME HAS BEEN OPENED");
            switch (u_OpenStatus) {
            case 0:
                // Loading game data
                Debug.Log("LOAD DATA");
                AudioManager.Instance.playSelect();
                // A description written by SaveGame such as "<time>|1500" gives gameDescription[1]
                // = "1500".
                gameDescription = game.Description.Split( new[]{ '|'} );
                if (!checkStatus) {
                    indicator.SetTrigger("hide");
                    checkStatus = true;
                    gp_Action1.interactable = true;
                    gp_Action2.interactable = true;
                    // Example: local exp 1200 against cloud exp 900 is greater, so the second
                    // warning line uses "gp_loadnote". Equal or lower local exp uses
                    // "gp_loaddesk". Both cases share the title, the button text and the "show2"
                    // animation.
                    if (intParse.ParseFast(SavingManager.getData(1, "exp")) > intParse.ParseFast(gameDescription[1])) {
                        warning_lang1.updateString("gp_loadgame");
                        warning_lang2.updateString("gp_loadnote");
                        warning_lang3.updateString("gp_load");
                        warning_lang1.SetText();
                        warning_lang2.SetText();
                        warning_lang3.SetText();
                        warning_message.Play("show2");
                    } else {
                        warning_lang1.updateString("gp_loadgame");
                        warning_lang2.updateString("gp_loaddesk");
                        warning_lang3.updateString("gp_load");
                        warning_lang1.SetText();
                        warning_lang2.SetText();
                        warning_lang3.SetText();
                        warning_message.Play("show2");
                    }
                } else {
                    checkStatus = false;
                    warning_message.Play("hide2");
                    // Reset to read mode before the read, so later opens only refresh the info.
                    u_OpenStatus = 2;
                    LoadGameData(game);
                }
                break;
            case 1:
                // Saving game data
                Debug.Log("SAVE DATA");
                AudioManager.Instance.playSelect();
                // A description of "(null)" is treated as a snapshot with nothing saved yet, so
                // there is nothing to compare and the "gp_savedesk" text is shown.
                if (game.Description != "(null)") {
                    gameDescription = game.Description.Split( new[]{ '|'} );
                    if (!checkStatus) {
                        indicator.SetTrigger("hide");
                        checkStatus = true;
                        gp_Action1.interactable = true;
                        gp_Action2.interactable = true;
                        // Reverse of the load check: local exp 900 against cloud exp 1200 is
                        // lower, so "gp_savenote" is shown. Equal or higher local exp shows
                        // "gp_savedesk".
                        if (intParse.ParseFast(SavingManager.getData(1, "exp")) < intParse.ParseFast(gameDescription[1])) {
                            warning_lang1.updateString("gp_savegame");
                            warning_lang2.updateString("gp_savenote");
                            warning_lang3.updateString("gp_save");
                            warning_lang1.SetText();
                            warning_lang2.SetText();
                            warning_lang3.SetText();
                            warning_message.Play("show");
                        } else {
                            warning_lang1.updateString("gp_savegame");
                            warning_lang2.updateString("gp_savedesk");
                            warning_lang3.updateString("gp_save");
                            warning_lang1.SetText();
                            warning_lang2.SetText();
                            warning_lang3.SetText();
                            warning_message.Play("show");
                        }
                    } else {
                        checkStatus = false;
                        warning_message.Play("hide");
                        u_OpenStatus = 2;
                        // The restored flag is set to "0" and saveData runs before gameData is
                        // read from PlayerPrefs and uploaded as UTF-8 bytes with zero play time.
                        SavingManager.setDecData(0, "restored", "0");
                        SavingManager.saveData();
                        SaveGame(game, System.Text.Encoding.UTF8.GetBytes(PlayerPrefs.GetString("gameData")), TimeSpan.Zero);
                    }
                } else {
                    if (!checkStatus) {
                        indicator.SetTrigger("hide");
                        checkStatus = true;
                        gp_Action1.interactable = true;
                        gp_Action2.interactable = true;
                        warning_lang1.updateString("gp_savegame");
                        warning_lang2.updateString("gp_savedesk");
                        warning_lang3.updateString("gp_save");
                        warning_lang1.SetText();
                        warning_lang2.SetText();
                        warning_lang3.SetText();
                        warning_message.Play("show");
                    } else {
                        checkStatus = false;
                        warning_message.Play("hide");
                        u_OpenStatus = 2;
                        SavingManager.setDecData(0, "restored", "0");
                        SavingManager.saveData();
                        SaveGame(game, System.Text.Encoding.UTF8.GetBytes(PlayerPrefs.GetString("gameData")), TimeSpan.Zero);
                    }
                }
                break;
            case 2:
                // Reading game data. Update what is shown to the player
                Debug.Log("READ DATA");
                indicator.SetTrigger("hide");
                block_image.enabled = false;
                // "(null)" means no cloud save yet, so only text0 shows and the Load button stays
                // disabled.
                if (game.Description == "(null)") {
                    Debug.Log("GAME IS NULL");
                    text0.enabled = true;
                    text1.enabled = false;
                    text2.enabled = false;
                    gp_Load.interactable = false;
                } else {
                    // Show the date and Experience Level stored with the Cloud save
                    Debug.Log("GAME IS NOT NULL");
                    gameDescription = game.Description.Split( new[]{ '|'} );
                    text1.text = LocalizationSupport.GetString("saved_game2") + " " + gameDescription[0];
                    text2.text = LocalizationSupport.GetString("saved_game2a") + " " + gameDescription[1];
                    text0.enabled = false;
                    text1.enabled = true;
                    text2.enabled = true;
                    gp_Load.interactable = true;
                }
                break;
            default:
                break;
            }
        }
        else
        {
            // On failure the indicator always hides. The block image stays while a confirmation is
            // open (checkStatus true), so the warning keeps covering the menu, and the buttons are
            // enabled again for a retry.
            indicator.SetTrigger("hide");
            if (!checkStatus) block_image.enabled = false;
            gp_Action1.interactable = true;
            gp_Action2.interactable = true;
            Debug.Log("SAVED GAME NOT OPENED. ERROR!");
        }
     }

    /// <summary>
    /// Menu events stay disabled until OnSavedGameWritten enables them.
    /// </summary>
    void SaveGame(ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime) {
        // Saves the game to the Cloud
        MenuGame.Instance.setupEvent(false);
        indicator.enabled = true;
        indicator.ResetTrigger("hide");
        indicator.Play("indicator_loading");

        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
        builder = builder
                    .WithUpdatedPlayedTime(totalPlaytime)
                    .WithUpdatedDescription(DateTime.Now + "|" + SavingManager.getData(1,"exp"));
        SavedGameMetadataUpdate updatedMetadata = builder.Build();
        savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
    }

    public void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        MenuGame.Instance.setupEvent(true);
        indicator.SetTrigger("hide");
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("GAME HAS BEEN SAVED");
            // In setCloseResults, true leads to a mode 2 refresh of the cloud info and false hides
            // the block.
            theResult = true;
            error_lang1.updateString("gp_success");
            error_lang2.updateString("gp_goodSave");
            error_lang1.SetText();
            error_lang2.SetText();
            error_message.Play("good_show");
        }
        else
        {
            Debug.Log("GAME IS NOT SAVED. ERROR");
            theResult = false;
            error_lang1.updateString("gp_error");
            error_lang2.updateString("gp_errorSave");
            error_lang1.SetText();
            error_lang2.SetText();
            error_message.Play("error_show");
        }
     }

    /// <summary>
    /// Second step of a confirmed load: reads the snapshot's bytes, which OnSavedGameDataRead then
    /// handles.
    /// </summary>
    void LoadGameData(ISavedGameMetadata game) {
        // Loads the game data from the Cloud
        MenuGame.Instance.setupEvent(false);
        indicator.enabled = true;
        indicator.ResetTrigger("hide");
        indicator.Play("indicator_loading");
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.ReadBinaryData(game, OnSavedGameDataRead);
    }

      public void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
      {
        MenuGame.Instance.setupEvent(true);
        indicator.SetTrigger("hide");
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("GAME HAS BEEN LOADED");
            // Makes setCloseResults call LoadManager.Instance.loadCloudSave once the message is
            // closed.
            theReload = true;
            error_lang1.updateString("gp_success");
            error_lang2.updateString("gp_goodLoad");
            error_lang3.updateString("gp_reload");
            error_lang1.SetText();
            error_lang2.SetText();
            error_lang3.SetText();
            error_message.Play("good_show");
            // Decrypt the Google Play data
            string str = System.Text.Encoding.UTF8.GetString(data);
            str = D64X.Decrypt(str, "SAVE_ENCRYPTION_KEY_PLACEHOLDER");
            // Drops everything before the first ';' and keeps the ';' itself, so only the leading
            // app_id entry is replaced.
            str = str.Remove(0, str.IndexOf(";"));
            // Change the app_id scheme to match current device. This helps to solve the issue where
            // the Cloud Save is loaded and is synced to the Google Play Services and the game continue to 
            // use the same data even if the Google Play account was changed.
            str = "app_id=" + SystemInfo.deviceUniqueIdentifier + str;
            // Example: "app_id=ABC;rest" becomes ";rest" and then "app_id=<this device ID>;rest",
            // which is encrypted with the same key and stored as gameData.
            PlayerPrefs.SetString("gameData", D64X.Encrypt(str, "SAVE_ENCRYPTION_KEY_PLACEHOLDER"));
            PlayerPrefs.Save();
        }
        else
        {
            Debug.Log("GAME IS NOT LOADED. ERROR");
            // false sends setCloseResults down the error hide path.
            theResult = false;
            error_lang1.updateString("gp_error");
            error_lang2.updateString("gp_errorLoad");
            error_lang1.SetText();
            error_lang2.SetText();
            error_message.Play("error_show");
        }
      }
      /* Google Play Function - END */


    /* Google Play Achievements - START */

    public void openAchievements(int goal) {
        // Opens an achievment by the goal number
        if (getLoginStatus()) {
            // Reports the achievement as fully complete. On success, slot 3 at the key from
            // getDoubleInt(goal) is set to "2". Nothing happens when not signed in.
            Social.ReportProgress(getAchievementID(goal), 100.0f, (bool success) => {
                // handle success or failure
                if (success) {
                    SavingManager.setData(3, MenuGame.Instance.getDoubleInt(goal), "2");
                }
            });
        }
    }

    public void reportTimeScores(int level) {
        // Reports a user's score
        if (getLoginStatus()) {
            // Per-level flag in slot 2: "0" means this level's time is not yet reported. Success
            // sets "1", so each time is sent once.
            if (SavingManager.getDecData(2, MenuGame.Instance.getDoubleInt(level)) == "0") {
                // getLevelTime returns the time with its decimal separator removed, which is
                // parsed as the long score.
                Social.ReportScore(long.Parse(getLevelTime(level)), getScoresID(level), (bool success) => {
                    // handle success or failure
                    if (success) {
                        SavingManager.setDecData(2, MenuGame.Instance.getDoubleInt(level), "1");
                    }
                });
            }
        }
    }

    public void reportExperience() {
        // Reports Experience 
        if (getLoginStatus()) {
            // Success stores gpExp "1". Failure stores "0", so Start tries again on a later
            // launch.
            Social.ReportScore(long.Parse(SavingManager.getData(1, "exp")), "LEADERBOARD_ID_EXPERIENCE", (bool success) => {
                // handle success or failure
                if (success) {
                    SavingManager.setDecData(0, "gpExp", "1");
                }
                else {
                    SavingManager.setDecData(0, "gpExp", "0");
                }
            });
        }
    }

    string getLevelTime(int lvl_no) {
        // Get the saved level time to be reported
        string val = SavingManager.getData(lvl_no + 7, "time");
        // Removes the first '.' or ',', so "12.34" or "12,34" becomes "1234".
        val = val.Remove(val.IndexOfAny(new[] { '.', ',' }), 1);
        return val;
    }

    public string getAchievementID(int goal) {
        // Get the Achievement ID from Google Play Services
        switch (goal) {
        case 0:  return "ACHIEVEMENT_ID_0";
        case 1:  return "ACHIEVEMENT_ID_1";
        case 2:  return "ACHIEVEMENT_ID_2";
        case 3:  return "ACHIEVEMENT_ID_3";
        case 4:  return "ACHIEVEMENT_ID_4";
        case 5:  return "ACHIEVEMENT_ID_5";
        case 6:  return "ACHIEVEMENT_ID_6";
        case 7:  return "ACHIEVEMENT_ID_7";
        case 8:  return "ACHIEVEMENT_ID_8";
        case 9:  return "ACHIEVEMENT_ID_9";
        case 10: return "ACHIEVEMENT_ID_10";
        case 11: return "ACHIEVEMENT_ID_11";
        case 12: return "ACHIEVEMENT_ID_12";
        case 13: return "ACHIEVEMENT_ID_13";
        case 14: return "ACHIEVEMENT_ID_14";
        case 15: return "ACHIEVEMENT_ID_15";
        case 16: return "ACHIEVEMENT_ID_16";
        case 17: return "ACHIEVEMENT_ID_17";
        case 18: return "ACHIEVEMENT_ID_18";
        case 19: return "ACHIEVEMENT_ID_19";
        case 20: return "ACHIEVEMENT_ID_20";
        case 21: return "ACHIEVEMENT_ID_21";
        case 22: return "ACHIEVEMENT_ID_22";
        case 23: return "ACHIEVEMENT_ID_23";
        case 24: return "ACHIEVEMENT_ID_24";
        case 25: return "ACHIEVEMENT_ID_25";
        case 26: return "ACHIEVEMENT_ID_26";
        case 27: return "ACHIEVEMENT_ID_27";
        case 28: return "ACHIEVEMENT_ID_28";
        case 29: return "ACHIEVEMENT_ID_29";
        case 30: return "ACHIEVEMENT_ID_30";
        case 31: return "ACHIEVEMENT_ID_31";
        case 32: return "ACHIEVEMENT_ID_32";
        case 33: return "ACHIEVEMENT_ID_33";
        case 34: return "ACHIEVEMENT_ID_34";
        case 35: return "ACHIEVEMENT_ID_35";
        case 36: return "ACHIEVEMENT_ID_36";
        case 37: return "ACHIEVEMENT_ID_37";
        case 38: return "ACHIEVEMENT_ID_38";
        case 39: return "ACHIEVEMENT_ID_39";
        default: return "null";
        }
    }

    public static string getScoresID(int level) {
        // Get the Scores ID from Google Play Services
        switch (level) {
        case 0:  return "LEADERBOARD_ID_LEVEL_0";
        case 1:  return "LEADERBOARD_ID_LEVEL_1";
        case 2:  return "LEADERBOARD_ID_LEVEL_2";
        case 3:  return "LEADERBOARD_ID_LEVEL_3";
        case 4:  return "LEADERBOARD_ID_LEVEL_4";
        case 5:  return "LEADERBOARD_ID_LEVEL_5";
        case 6:  return "LEADERBOARD_ID_LEVEL_6";
        case 7:  return "LEADERBOARD_ID_LEVEL_7";
        case 8:  return "LEADERBOARD_ID_LEVEL_8";
        case 9:  return "LEADERBOARD_ID_LEVEL_9";
        case 10: return "LEADERBOARD_ID_LEVEL_10";
        case 11: return "LEADERBOARD_ID_LEVEL_11";
        case 12: return "LEADERBOARD_ID_LEVEL_12";
        case 13: return "LEADERBOARD_ID_LEVEL_13";
        case 14: return "LEADERBOARD_ID_LEVEL_14";
        case 15: return "LEADERBOARD_ID_LEVEL_15";
        case 16: return "LEADERBOARD_ID_LEVEL_16";
        case 17: return "LEADERBOARD_ID_LEVEL_17";
        case 18: return "LEADERBOARD_ID_LEVEL_18";
        case 19: return "LEADERBOARD_ID_LEVEL_19";
        default: return "null";
        }
    }
}
