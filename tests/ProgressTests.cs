/*
 * Tests the game's progress handling from the outside: the encrypted save across simulated app
 * restarts and device changes, bringing an old save up to date, experience and level sums, banking
 * a finished run, cloud save and load through the Google Play service, achievements and
 * leaderboards, the country lookup and internet time. Each test builds only the components it
 * needs with Scene.Add or Scene.Wake. Restart stands in for closing and reopening the app: only
 * what reached PlayerPrefs survives it. Local HTTP and NTP services answer GeoIP and GameTime
 * inside using blocks, so those requests end when the block does.
 */
using System;
using System.IO;
using System.Reflection;
using Assets.Scripts.Common;
using GooglePlayGames;
using Servers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : SceneTest, IDisposable
{
    /// <summary>
    /// Key the stored gameData string is decrypted and re-encrypted with when a test reads or
    /// rewrites the save directly.
    /// </summary>
    const string Key = "SAVE_ENCRYPTION_KEY_PLACEHOLDER";
    /// <summary>
    /// Captured at construction so Dispose can undo tests that switch to another device id.
    /// </summary>
    readonly string device = SystemInfo.deviceUniqueIdentifier;
    PlayGamesPlatform gp => PlayGamesPlatform.Instance;

    public ProgressTests()
    {
        // Ending on false leaves sign-in accepted at the start of every test, and the three clears
        // keep each test's asserts to its own reports and opened screens.
        gp.RefuseSignInForTest(true);
        gp.RefuseSignInForTest(false);
        gp.scores.Clear();
        gp.achievements.Clear();
        gp.screens.Clear();
    }

    /// <summary>
    /// Because the class lists IDisposable itself, this method hides the base one and is the
    /// Dispose xUnit calls, so it must call base.Dispose itself.
    /// </summary>
    public new void Dispose()
    {
        // Puts back the device id and NTP server that some tests change, so later tests see the
        // originals.
        SystemInfo.deviceUniqueIdentifier = device;
        GameTime.server = "pool.ntp.org";
        base.Dispose();
    }

    /// <summary>
    /// The text the LangText wrote into its label's UI Text, which is what the player sees.
    /// </summary>
    static string Shown(LangText l) { return l.GetComponent<Text>().text; }

    // The menu scene's part of it: the save, the menu, sounds, the loader and the Google Play service.
    static GameService Menu()
    {
        Scene.Add<SavingManager>();
        Scene.Wake<MenuGame>();
        Scene.Wake<AudioManager>();
        Scene.Add<LoadManager>();
        // The six message labels are set before GameService wakes, so its Awake finds them.
        return Scene.Wake<GameService>(g =>
        {
            g.warning_lang1 = Scene.Label(); g.warning_lang2 = Scene.Label(); g.warning_lang3 = Scene.Label();
            g.error_lang1 = Scene.Label(); g.error_lang2 = Scene.Label(); g.error_lang3 = Scene.Label();
        });
    }

    /// <summary>
    /// Reset, clear the shared singletons, reload PlayerPrefs, then let a new SavingManager load
    /// the save in the given scene.
    /// </summary>
    static void Restart(string scene = "boot")
    {
        Host.Reset();
        Scene.shared.Clear();
        PlayerPrefs.Reload();
        SceneManager.SetActiveForTest(scene);
        Scene.Add<SavingManager>();
    }

    [Fact]
    public void ProgressIsKeptAcrossRestartsAndAnotherDevicesSaveIsDeleted()
    {
        Scene.Add<SavingManager>();
        // The first load writes a fresh save whose decrypted text opens with this device's id.
        Assert.StartsWith("app_id=" + device + ";|", D64X.Decrypt(PlayerPrefs.GetString("gameData"), Key));
        Assert.Equal("28", SavingManager.getData(6, "pl_ball1"));

        SavingManager.setData(1, "gold", "1234");
        SavingManager.setDecData(0, "vol_snd", "0.5");
        SavingManager.saveData();
        Restart();
        Assert.Equal("1234", SavingManager.getData(1, "gold"));
        Assert.Equal("0.5", SavingManager.getDecData(0, "vol_snd"));
        Assert.False(Host.QuitRequested);

        // A save from another device id is deleted and the app asked to quit; the following
        // restart makes a new save and runs on.
        SystemInfo.deviceUniqueIdentifier = "another-phone";
        Restart();
        Assert.False(PlayerPrefs.HasKey("gameData"));
        Assert.True(Host.QuitRequested);
        Restart();
        Assert.False(Host.QuitRequested);
    }

    [Fact]
    public void AnOldSaveIsBroughtUpToDate()
    {
        Scene.Add<SavingManager>();
        SavingManager.setData(7, "time", "55.10");
        SavingManager.setData(8, "time", "61.20");
        SavingManager.setData(6, "ad_1", "9");
        SavingManager.setData(6, "ad_2", "9");
        SavingManager.setData(18, "etme", "99.99");
        SavingManager.saveData();
        // The decrypted save is stripped of keys that later updates add, re-encrypted and its
        // updateCount set to 0, so the next load must run those updates again.
        string old = D64X.Decrypt(PlayerPrefs.GetString("gameData"), Key);
        foreach (string added in new[] { "restored=0;updData=11;", "gl_1gld=2500;gl_2gld=6250;gl_3gld=11250;",
                 "k_1key=10;k_2key=25;k_3key=50;k_4key=100;keys=3;", "vip_buy=0;start_buy=0;key_buy=0;" })
            old = old.Replace(added, "");
        PlayerPrefs.SetString("gameData", D64X.Encrypt(old, Key));
        PlayerPrefs.SetInt("updateCount", 0);

        Scene.Add<SavingManager>();
        Assert.Equal("11", SavingManager.getDecData(0, "updData"));
        // Loading applies the updates: updateCount goes to 2, both ad counters fall from 9 to 2
        // and 3, and etme from 99.99 to 85.24.
        Assert.Equal(2, PlayerPrefs.GetInt("updateCount"));
        Assert.Equal("2", SavingManager.getData(6, "ad_1"));
        Assert.Equal("3", SavingManager.getData(6, "ad_2"));
        Assert.Equal("85.24", SavingManager.getData(18, "etme"));
        Assert.Equal("11250", SavingManager.getData(1, "gl_3gld"));
        Assert.Equal("100", SavingManager.getData(1, "k_4key"));
        Assert.Equal("0", SavingManager.getData(6, "key_buy"));
        Assert.Equal("0", SavingManager.getData(6, "vip_buy"));
        Assert.Equal("2", SavingManager.getData(6, "lvls_unlck"));
        Assert.True(PlayerPrefs.HasKey("adsVideoTime") && PlayerPrefs.HasKey("startPackageTime"));
    }

    [Fact]
    public void ExperienceRaisesTheLevelWhenTheMenuStarts()
    {
        Scene.Add<SavingManager>();
        SavingManager.setData(1, "exp", "1300");
        SavingManager.saveData();

        // Cumulative goals are 500, 1250 and 2250; 1300 reaches 1250 but not 2250, so level 3 with
        // 2250 as the next goal.
        Restart("start_game");
        // level 1 needs 2 x 250, level 2 another 3 x 250, level 3 another 4 x 250
        Assert.Equal(3, SavingManager.getCurrentLevel());
        Assert.Equal("3", SavingManager.getData(1, "lvl"));
        Assert.Equal("1", SavingManager.getData(6, "lvl_new"));
        Assert.Equal("2250", SavingManager.getLevelExpGoal());
    }

    [Fact]
    public void AFinishedRunIsBankedIntoTheProfile()
    {
        SceneManager.SetActiveForTest("level_02");
        Scene.Add<SavingManager>();
        Scene.Add<MenuInGame>();
        Scene.Add<ReadyManager>();
        var scores = Scene.Add<GameScores>();
        // The private isFinished flag is set through reflection so saveIngameData treats the run
        // as finished.
        typeof(GameScores).GetField("isFinished", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(scores, true);
        SavingManager.setData(1, "mul4", "2");
        SavingManager.setData(1, "gold", "100");
        foreach (var (k, v) in new[] { ("gold", "40"), ("all_trees", "3"), ("all_trap_jump", "2"), ("pk_gr", "1"), ("pk_ye", "1"), ("pk_bl", "2"), ("all_stars", "1"), ("time", "64.5") })
            SavingManager.setData(0, k, v);

        SavingManager.saveIngameData();
        // Gold adds the run's 40 to the 100 already in the profile.
        Assert.Equal("140", SavingManager.getData(1, "gold"));
        Assert.Equal("6", SavingManager.getData(1, "all_trees"));
        Assert.Equal("2", SavingManager.getData(1, "trap_jump"));
        Assert.Equal("2", SavingManager.getData(1, "pk_bl"));
        Assert.Equal("1", SavingManager.getData(1, "all_stars"));
        // trees 3x2 + jumps 2x15x2 + pickups 4x10x2 + stars 1x50x2 + silver medal of level 3 (t2=65) 50x2
        Assert.Equal((6 + 60 + 80 + 100 + 100).ToString(), SavingManager.getData(1, "exp"));
    }

    [Fact]
    public void CloudSaveWrittenOnOnePhoneIsLoadedOnAnother()
    {
        var gs = Menu();
        SavingManager.setData(1, "exp", "900");
        SavingManager.setData(1, "gold", "4321");
        SavingManager.setDecData(0, "gp_log", "1");
        // Starting sign-in hides the save info text and disables Load until a cloud save exists.
        gs.gp_LoginStart();
        Assert.False(gs.text1.enabled);
        Assert.False(gs.gp_Load.interactable);

        // Status 1 asks to save and status 0 to load; each shows its own description before
        // confirmation and a result message after it.
        gs.setOpeningStatus(1);
        Assert.Equal(LocalizationSupport.GetString("gp_savedesk"), Shown(gs.warning_lang2));
        gs.setConfirmAction();
        Assert.Equal(LocalizationSupport.GetString("gp_goodSave"), Shown(gs.error_lang2));
        gs.setCloseResults();
        Assert.True(gs.gp_Load.interactable);
        // The info texts show the saved experience (900) and the save's date.
        Assert.EndsWith(" 900", gs.text2.text);
        Assert.StartsWith(LocalizationSupport.GetString("saved_game2") + " ", gs.text1.text);
        Assert.Contains(DateTime.Now.Year.ToString(), gs.text1.text);

        SystemInfo.deviceUniqueIdentifier = "second-phone";
        Host.Reset();
        Scene.shared.Clear();
        // Deleting all PlayerPrefs under a new device id makes a fresh install on a second phone.
        PlayerPrefs.DeleteAll();
        gs = Menu();
        gs.setOpeningStatus(0);
        Assert.Equal(LocalizationSupport.GetString("gp_loaddesk"), Shown(gs.warning_lang2));
        gs.setConfirmAction();
        Assert.Equal(LocalizationSupport.GetString("gp_goodLoad"), Shown(gs.error_lang2));
        gs.setCloseResults();
        Assert.Equal("start_game", SceneManager.GetActiveScene().name);

        // No quit follows the restart on the second phone, so the loaded save carries this phone's
        // id; exp 900 lies between 500 and 1250, giving level 2.
        Restart("start_game");
        Assert.False(Host.QuitRequested);
        Assert.Equal("4321", SavingManager.getData(1, "gold"));
        Assert.Equal(2, SavingManager.getCurrentLevel());
    }

    [Fact]
    public void LoadingOverMoreProgressWarnsAndCancelBacksOut()
    {
        var gs = Menu();
        SavingManager.setDecData(0, "gp_log", "1");
        gs.gp_LoginStart();
        gs.setOpeningStatus(1);
        gs.setConfirmAction();
        // The local profile now holds more experience than the copy just saved to the cloud, which
        // gives the warning below.
        SavingManager.setData(1, "exp", "50");

        gs.setOpeningStatus(0);
        Assert.Equal(LocalizationSupport.GetString("gp_loadnote"), Shown(gs.warning_lang2));
        string local = PlayerPrefs.GetString("gameData");
        // Cancel plays the hide2 animation and lifts the screen block, and confirming afterwards
        // leaves the local save unchanged.
        gs.setCancel();
        Assert.Equal("hide2", gs.warning_message.lastPlayed);
        Assert.False(gs.block_image.enabled);
        gs.setConfirmAction();
        Assert.Equal(local, PlayerPrefs.GetString("gameData"));

        gs.setOpeningStatus(0);
        gp.RefuseSignInForTest(true);                               // the cloud can't be reached now
        // With sign-in refused, confirming keeps both action buttons usable so the player can try
        // again.
        gs.setConfirmAction();
        Assert.True(gs.gp_Action1.interactable && gs.gp_Action2.interactable);
        gs.setCancel();
        gs.setOpeningStatus(2);
        Assert.False(gs.block_image.enabled);
    }

    [Fact]
    public void ARefusedSignInTurnsTheAutomaticSignInOff()
    {
        var gs = Menu();
        SavingManager.setDecData(0, "gp_log", "1");
        gp.RefuseSignInForTest(true);
        gs.gp_LoginCloud();
        // A refused sign-in writes gp_log back to 0, so sign-in is no longer tried on its own.
        Assert.Equal("0", SavingManager.getDecData(0, "gp_log"));
        Assert.False(gs.getLoginStatus());
    }

    [Fact]
    public void AchievementsAndBoardsGoToTheSignedInService()
    {
        var gs = Menu();
        SavingManager.setData(1, "exp", "900");
        SavingManager.setDecData(0, "gpExp", "0");
        SavingManager.setData(10, "time", "57.48");
        // Opening the boards signs in and sets gp_log to 1.
        gs.showLeaderboard();
        Assert.Equal("1", SavingManager.getDecData(0, "gp_log"));

        gs.openAchievements(5);
        // A time of 57.48 is sent in hundredths as 5748, and level 3's flag in section 2 is set to
        // 1; the second report with 50.00 sends nothing, so the board keeps 5748.
        gs.reportTimeScores(3);
        SavingManager.setData(10, "time", "50.00");
        gs.reportTimeScores(3);
        gs.reportExperience();
        gs.showAchievements();
        gs.showLeaderboardLevel(3);

        // openAchievements(5) reports achievement 5 at 100 and writes 2 into gl05.
        Assert.Equal(100, gp.achievements["ACHIEVEMENT_ID_5"]);
        Assert.Equal("2", SavingManager.getData(3, "gl05"));
        Assert.Equal(5748, gp.scores["LEADERBOARD_ID_LEVEL_3"]);
        Assert.Equal("1", SavingManager.getDecData(2, "03"));
        Assert.Equal(900, gp.scores["LEADERBOARD_ID_EXPERIENCE"]);
        Assert.Equal("1", SavingManager.getDecData(0, "gpExp"));
        Assert.Equal(new[] { "leaderboards", "achievements", "leaderboard LEADERBOARD_ID_LEVEL_3" }, gp.screens);
    }

    [Fact]
    public void ALevelsTimeGoesToTheBoardTheMapOpens()
    {
        var gs = Menu();
        gs.showAchievements();
        SceneManager.SetActiveForTest("level_03");
        Scene.Add<MenuInGame>();
        var scores = Scene.Add<GameScores>();
        SavingManager.setData(10, "time", "57.48");

        // The in-game scores component takes the level number from the level_03 scene and sends to
        // the same board as GameService.getScoresID(3).
        scores.reportTimeScores();
        scores.showLeaderboardLevel();
        Assert.Equal(5748, gp.scores[GameService.getScoresID(3)]);
        Assert.Equal("leaderboard " + GameService.getScoresID(3), gp.screens[^1]);

        // Under de-DE the comma in 50,00 is read as the decimal mark, so 5000 is reported; the
        // flag is cleared before each report so the report is sent again.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        SavingManager.setData(10, "time", "50,00");                 // as the level saves it on a German phone
        SavingManager.setDecData(2, "03", "0");
        scores.reportTimeScores();
        Assert.Equal(5000, gp.scores[GameService.getScoresID(3)]);
        SavingManager.setDecData(2, "03", "0");
        gs.reportTimeScores(3);
        Assert.Equal("1", SavingManager.getDecData(2, "03"));
    }

    [Fact]
    public void SaveRepairUnlocksTheLevelOfTheSelectedStage()
    {
        Scene.Add<SavingManager>();
        SavingManager.setDecData(0, "sel_stage", "2");
        SavingManager.setData(6, "lvls_unlck", "3");
        Scene.Add<errorsave>();
        // One frame runs the repair, which sees stage 2 selected with 3 levels unlocked and raises
        // the count to 4 in the saved data.
        Host.Frame();

        Restart();
        Assert.Equal("4", SavingManager.getData(6, "lvls_unlck"));
        Assert.True(PlayerPrefs.HasKey("errorsave1"));
    }

    // GeoIP with its url set in the inspector, started for a frame.
    static void AskCountry(string url)
    {
        var geo = Scene.Add<GeoIP>();
        // The private url is set through reflection, and one frame starts the request.
        typeof(GeoIP).GetField("url", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(geo, url);
        Host.Frame();
    }

    [Fact]
    public void TheCountryAndItsPriceTierAreAskedOnce()
    {
        string table = Path.Combine(PlayerPrefs.Folder, "ranges.txt");
        Directory.CreateDirectory(PlayerPrefs.Folder);
        // Only the 127.x range answers for local requests, giving VN, whose price tier number is
        // 4.
        File.WriteAllLines(table, new[] { "10.0.0.0 10.255.255.255 DE", "127.0.0.0 127.255.255.255 VN" });
        using (var service = new CountryService(table))
        {
            AskCountry(service.Url);
        }
        Assert.Equal("VN", GeoIP.countryCode);
        Assert.Equal(4, GeoIP.countryNumber);
        Assert.Equal(1, GeoIP.isCountry);

        // The service now answers DE for the same range, but the first answer is kept, so the code
        // stays VN.
        File.WriteAllLines(table, new[] { "127.0.0.0 127.255.255.255 DE" });
        using (var moved = new CountryService(table))
            AskCountry(moved.Url);
        Assert.Equal("VN", GeoIP.countryCode);
    }

    [Fact]
    public void AFailedCountryRequestLeavesItUnset()
    {
        // A local URL the test expects to fail: no countryCode is stored and isCountry stays 0.
        AskCountry("http://127.0.0.1:9/json/");
        Assert.False(PlayerPrefs.HasKey("countryCode"));
        Assert.Equal(0, GeoIP.isCountry);
    }

    [Fact]
    public void InternetTimeComesFromTheNtpServer()
    {
        GameTime.server = "127.0.0.1";
        // NTP counts from 1 January 1900, so local time is turned into milliseconds since then and
        // the reply must land within 5 seconds of it.
        double now = (DateTime.UtcNow - new DateTime(1900, 1, 1)).TotalMilliseconds;
        using (new NtpServer())
            Assert.InRange(GameTime.NtpTime(), now - 5000, now + 5000);
        // Once the local NTP server is disposed, the request fails and NtpTime returns 0.
        Assert.Equal(0, GameTime.NtpTime());
    }
}
