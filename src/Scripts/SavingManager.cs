/*
 * Keeps the whole game save as one encrypted string in PlayerPrefs and serves single key=value
 * entries from it to the rest of the game. On the first launch, Awake builds a default save. On
 * every launch it decrypts the save, checks it against the device ID, splits it into sections and
 * runs a chain of upgrade steps. Each entry is "name=value;", and the sections are joined with
 * '|'. Sections before the '$' are held individually encoded and are read through getData/setData,
 * which keep short-lived decoded copies in gameDataGet; sections after it stay plain and are read
 * through getDecData/setDecData. saveData joins everything back in the same layout and writes it
 * out.
 */
using System;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using UnityEngine.SceneManagement;
using Assets.Scripts.Common;

/// <summary>
/// Only one instance is expected: Awake overwrites the static instance, and every static accessor
/// depends on the data that Awake loads.
/// </summary>
public class SavingManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and used by getData to schedule and cancel the timed clearN calls, so static
    /// reads fail until some Awake has run.
    /// </summary>
    public static SavingManager instance;
    /// <summary>
    /// Decoded copies of the encoded sections, indexed by obj (section gameData[obj + 1]). The 33
    /// slots match clear0 to clear32, and a null slot means the next getData decodes the section
    /// again.
    /// </summary>
    private static string[] gameDataGet = new string[33];
    /// <summary>
    /// gameDataAll holds the full decrypted text only while loading or saving; gameDataSet is
    /// scratch space for setData.
    /// </summary>
    private static string gameDataAll, gameDataSet;
    /// <summary>
    /// gameDataFirst is the save split at '$'. gameData holds the encoded sections, where index 0
    /// is the app_id entry and index obj + 1 is section obj. gameDataNotEncoded holds the plain
    /// sections after the '$'.
    /// </summary>
    private static string[] gameDataFirst, gameData, gameDataNotEncoded;
    /// <summary>
    /// start_index, end_index and set_end_index are shared scratch values for the parsers; the
    /// level_* fields cache the player level figures computed in the start_game scene.
    /// </summary>
    private static int start_index, end_index, set_end_index, level_exp, level_exp_goal, level_apk, level_count;
    private Scene scene;

    private void Awake()
    {
        instance = this;
        // Resets the static state, because static fields keep their values across scene loads
        // while this component is created again.
        clearGetData();

        // Section 0 holds the counters for the current run plus the exp rates per action. It is
        // written over the stored copy on every load, so each launch starts these counters at
        // zero.
        string IngameData = "gold=0;ch_gld=0;exp=0;delta=0;time=0;" +
        "all_trees=0;ch_tre=0;" +
        "all_trap_jump=0;ch_tr_jm=0;trap_speed=0;" +
        "pk_gr=0;pk_ye=0;pk_bl=0;ch_pck=0;" +
        "all_stars=0;ch_str=0;" +
        "ex_trap_jump=15;ex_trap_speed=15;ex_pk_act=10;ex_stars=50;isPrt=0;getArt=0;getPrt=150;";

        scene = SceneManager.GetActiveScene();

        // Builds and stores a default save only when no save exists yet.
        if (!PlayerPrefs.HasKey("gameData"))
        {
            string DataGameData = "gold=0;exp=0;lvl=1;all_trees=0;trap_jump=0;pk_gr=0;pk_ye=0;pk_bl=0;all_stars=0;artfct=0;all_mdl=0;all_ens=0;all_spc=0;mag_1=100;mag_2=150;mag_3=50;" +
            "mag_4=100;mag_5a=40;mag_5b=20;mag_5c=60;mag_5d=100;mag_6=50;mag_7=100;mag_8=75;mag_010=500;mag_011=1000;mag_012=350;itm_1=0.002;itm_2=600;" +
            "itm_3=1;itm_4=50;itm_5a=0.5;itm_5b=0.0075;itm_5c=0.07;itm_5d=0.5;apk=250;pop_h=x;pop_c=x;pop_l=x;crtv1=0;crtv2=0;crtv3=0;crtv4=0;crtv5=0;crtc=10;" +
            "mul1=1;mul2=1;mul3=1;mul4=1;cml1=1.15;cml2=1.15;cml3=0.75;cml4=2;abl_tm=20;gl_1gld=2500;gl_2gld=6250;gl_3gld=11250;k_1key=10;k_2key=25;k_3key=50;k_4key=100;keys=3;|";

            string modelRecord = "gl00=350;gl01=100;gl02=200;gl03=300;gl04=50;gl05=100;gl06=150;gl07=50;gl08=100;gl09=150;gl10=100;gl11=150;gl12=200;gl13=50;gl14=70;gl15=100;gl16=50;gl17=100;gl18=150;gl19=100;gl20=150;gl21=300;gl22=100;gl23=100;gl24=1000;gl25=150;gl26=150;gl27=150;gl28=100;gl29=250;gl30=500;gl31=100;gl32=250;gl33=500;gl34=3000;gl35=100;gl36=250;gl37=500;gl38=300;gl39=50;|";

            string mainRecord = "gl00=0;gl01=0;gl02=0;gl03=0;gl04=0;gl05=0;gl06=0;gl07=0;gl08=0;gl09=0;gl10=0;gl11=0;gl12=0;gl13=0;gl14=0;gl15=0;gl16=0;gl17=0;gl18=0;gl19=0;gl20=0;gl21=0;gl22=0;gl23=0;gl24=0;gl25=0;gl26=0;gl27=0;gl28=0;gl29=0;gl30=0;gl31=0;gl32=0;gl33=0;gl34=0;gl35=0;gl36=0;gl37=0;gl38=0;gl39=0;|";

            string currentRecord = "gl00=0;gl01=0;gl02=0;gl03=0;gl04=0;gl05=0;gl06=0;gl07=0;gl08=0;gl09=0;gl10=0;gl11=0;gl12=0;gl13=0;gl14=0;gl15=0;gl16=0;gl17=0;gl18=0;gl19=0;gl20=0;gl21=0;gl22=0;gl23=0;gl24=0;gl25=0;gl26=0;gl27=0;gl28=0;gl29=0;gl30=0;gl31=0;gl32=0;gl33=0;gl34=0;gl35=0;gl36=0;gl37=0;gl38=0;gl39=0;|";

            string time = "gl00=0;gl01=100;gl02=1000;gl03=3000;gl04=30;gl05=100;gl06=200;gl07=25;gl08=75;gl09=125;gl10=50;gl11=400;gl12=800;gl13=50;gl14=80;gl15=110;gl16=150;gl17=200;gl18=250;gl19=5;gl20=10;gl21=20;gl22=0;gl23=0;gl24=0;gl25=0;gl26=0;gl27=0;gl28=5;gl29=10;gl30=20;gl31=5;gl32=12;gl33=18;gl34=0;gl35=5;gl36=12;gl37=18;gl38=0;gl39=0;|";

            string achievements = "st_avl0=1;st_avl1=0000;st_avl2=00000;st_avl3=00000;st_avl4=00000;st_avl5=00000;st_avl6=00000;st_avl7=00000;|";

            string params_2 = "date_time=1;x_key=1;pl_ball1=28;pl_ball2=28;pl_buy1=0;pl_buy2=0;pl_buy3=0;lvl_upd=no;stgs_unlck=0;lvls_unlck=0;gld_buy=0;imp_buy=0;ad_buy=0;ad_win=0;ad_lose=0;ad_1=2;ad_2=3;lvl_new=0;lvl_mult=10;followUs=0;flUsCost=50;freeImp=0;freeUpg=0;vip_buy=0;start_buy=0;key_buy=0;|";

            string level_1 = "t1=60;t2=75;t3=90;ex1=100;ex2=50;ex3=25;time=999;artfct=0;enm=0;spec=0;|";
            string level_2 = "t1=65;t2=70;t3=75;ex1=70;ex2=35;ex3=15;time=999;artfct=0;enm=0;etme=60.5;spec=0;|";
            string level_3 = "t1=60;t2=65;t3=70;ex1=100;ex2=50;ex3=25;time=999;artfct=0;enm=0;etme=57.48;spec=0;|";
            string level_4 = "t1=80;t2=85;t3=90;ex1=110;ex2=55;ex3=30;time=999;artfct=0;enm=0;etme=73.99;spec=0;|";
            string level_5 = "t1=65;t2=70;t3=75;ex1=90;ex2=45;ex3=25;time=999;artfct=0;enm=0;etme=61.24;spec=0;|";
            string level_6 = "t1=125;t2=130;t3=135;ex1=150;ex2=75;ex3=35;time=999;artfct=0;enm=0;etme=119.49;spec=0;|";
            string level_7 = "t1=114;t2=120;t3=130;ex1=60;ex2=30;ex3=15;time=999;artfct=0;enm=0;etme=111.24;spec=0;|";
            string level_8 = "t1=88;t2=92;t3=96;ex1=100;ex2=75;ex3=40;time=999;artfct=0;enm=0;etme=81.74;spec=0;|";
            string level_9 = "t1=80;t2=85;t3=90;ex1=120;ex2=80;ex3=50;time=999;artfct=0;enm=0;etme=76.24;spec=0;|";
            string level_10 = "t1=101;t2=108;t3=115;ex1=150;ex2=100;ex3=75;time=999;artfct=0;enm=0;etme=97.49;spec=0;|";
            string level_11 = "t1=81;t2=87;t3=92;ex1=120;ex2=95;ex3=50;time=999;artfct=0;enm=0;etme=78.75;spec=0;|";
            string level_12 = "t1=90;t2=97;t3=104;ex1=150;ex2=125;ex3=100;time=999;artfct=0;enm=0;etme=85.24;spec=0;|";
            string level_13 = "t1=129;t2=134;t3=140;ex1=200;ex2=150;ex3=125;time=999;artfct=0;enm=0;etme=120.48;spec=0;|";
            string level_14 = "t1=76;t2=82;t3=90;ex1=250;ex2=125;ex3=100;time=999;artfct=0;enm=0;etme=73.23;spec=0;|";
            string level_15 = "t1=83;t2=90;t3=100;ex1=200;ex2=150;ex3=100;time=999;artfct=0;enm=0;etme=73.49;spec=0;|";
            string level_16 = "t1=66;t2=72;t3=78;ex1=220;ex2=150;ex3=100;time=999;artfct=0;enm=0;etme=62.23;spec=0;|";
            string level_17 = "t1=87;t2=92;t3=97;ex1=300;ex2=200;ex3=100;time=999;artfct=0;enm=0;etme=83.25;spec=0;|";
            string level_18 = "t1=93;t2=97;t3=102;ex1=300;ex2=200;ex3=100;time=999;artfct=0;enm=0;etme=90.98;spec=0;|";
            string level_19 = "t1=110;t2=114;t3=118;ex1=350;ex2=250;ex3=150;time=999;artfct=0;enm=0;etme=106.24;spec=0;|";
            string level_20 = "t1=145;t2=150;t3=155;ex1=500;ex2=350;ex3=200;time=999;artfct=0;enm=0;spec=0;|";

            string physics_base = "drag=0.055;speed_rot=9000;stop_speed=10;speed_start=3000;|";

            string model_params_1 = "drag=0.073;speed_rot=6600;stop_speed=8;speed_start=1550;abil_time=4.5;x_dr=1;x_sp_rot=1;x_st_sp=1;x_sp_str=1;x_abil=1;|";

            string model_params_2 = "abil_time=0.2075;x_abil=1;|";
            string model_params_3 = "abil_time=2.07;x_abil=1;|";
            string model_params_4 = "abil_time=2.5;x_abil=1;|";

            // The leading '$' in this record is the split point: everything joined before it
            // becomes an encoded section, and everything after it stays plain.
            string settings = "$gp_log=0;vol_snd=0.75;vol_msc=0.9;lang=English;set_page=1;quality=2;shadows=2;first=0;control=2;sel_stage=0;lvl_time_old=999;isEnmOn=0;isSpecOn=0;trn_cnt=0;dayTime=0;gpExp=1;restored=0;updData=11;|";

            string unlocks_1 = "00=3;01=3;02=3;03=3;04=3;05=3;06=3;07=3;08=3;09=3;10=3;11=3;12=3;13=3;14=3;15=3;16=3;17=3;18=3;19=3;|";

            string unlocks_2 = "00=0;01=0;02=0;03=0;04=0;05=0;06=0;07=0;08=0;09=0;10=0;11=0;12=0;13=0;14=0;15=0;16=0;17=0;18=0;19=0;|";

            // helper_1 has no closing '|', so in the joined string it runs straight into helper_22
            // and the two share one plain section.
            string helper_1 = "shHelp=0;enmHelp=0;hlp1=0;hlp2=0;hlp3=0;hlp4=0;hlp5=0;hlp6=0;hlp7=0;hlp8=0;hlp9=0;";
            string helper_2 = "r000=123,123,123;time=999;|";
            string helper_3 = "r000=123,123,123;time=999;|";
            string helper_4 = "r000=123,123,123;time=999;|";
            string helper_5 = "r000=123,123,123;time=999;|";
            string helper_6 = "r000=123,123,123;time=999;|";
            string helper_7 = "r000=123,123,123;time=999;|";
            string helper_8 = "r000=123,123,123;time=999;|";
            string helper_9 = "r000=123,123,123;time=999;|";
            string helper_10 = "r000=123,123,123;time=999;|";
            string helper_11 = "r000=123,123,123;time=999;|";

            string helper_12 = "r000=123,123,123;time=999;|";
            string helper_13 = "r000=123,123,123;time=999;|";
            string helper_14 = "r000=123,123,123;time=999;|";
            string helper_15 = "r000=123,123,123;time=999;|";
            string helper_16 = "r000=123,123,123;time=999;|";
            string helper_17 = "r000=123,123,123;time=999;|";
            string helper_18 = "r000=123,123,123;time=999;|";
            string helper_19 = "r000=123,123,123;time=999;|";
            string helper_20 = "r000=123,123,123;time=999;|";
            string helper_21 = "r000=123,123,123;time=999;|";

            string helper_22 = "r000=123,123,123;time=999;|";
            string helper_23 = "r000=123,123,123;time=999;|";
            string helper_24 = "r000=123,123,123;time=999;|";
            string helper_25 = "r000=123,123,123;time=999;|";
            string helper_26 = "r000=123,123,123;time=999;|";
            string helper_27 = "r000=123,123,123;time=999;|";
            string helper_28 = "r000=123,123,123;time=999;|";
            string helper_29 = "r000=123,123,123;time=999;|";
            string helper_30 = "r000=123,123,123;time=999;|";
            string helper_31 = "r000=123,123,123;time=999;|";
            string helper_32 = "r000=123,123,123;time=999;|";
            string helper_33 = "r000=123,123,123;time=999;|";
            string helper_34 = "r000=123,123,123;time=999;|";
            string helper_35 = "r000=123,123,123;time=999;|";
            string helper_36 = "r000=123,123,123;time=999;|";
            string helper_37 = "r000=123,123,123;time=999;|";
            string helper_38 = "r000=123,123,123;time=999;|";
            string helper_39 = "r000=123,123,123;time=999;|";
            string helper_40 = "r000=123,123,123;time=999;|";

            // The join order fixes every section index: IngameData is obj 0, DataGameData obj 1,
            // params_2 obj 6, level_1 to level_20 obj 7 to 26, and model_params_4 obj 31. The '|'
            // after model_params_4 and before '$' leaves an empty final section.
            gameDataAll = IngameData + "|" + DataGameData + modelRecord + mainRecord + time + achievements + params_2 + level_1 + level_2 + level_3 + level_4 + level_5 + level_6 + level_7 + level_8 + level_9 + level_10 +
            level_11 + level_12 + level_13 + level_14 + level_15 + level_16 + level_17 + level_18 + level_19 + level_20 + physics_base + model_params_1 + model_params_2 + model_params_3 + model_params_4 + settings + unlocks_1 + unlocks_2 +
            helper_2 + helper_3 + helper_4 + helper_5 + helper_6 + helper_7 + helper_8 + helper_9 + helper_10 + helper_11 + helper_12 + helper_13 + helper_14 + helper_15 + helper_16 + helper_17 + helper_18 + helper_19 + helper_20 + helper_21 +
            helper_1 + helper_22 + helper_23 + helper_24 + helper_25 + helper_26 + helper_27 + helper_28 + helper_29 + helper_30 + helper_31 + helper_32 + helper_33 + helper_34 + helper_35 + helper_36 + helper_37 + helper_38 + helper_39 + helper_40;

            // Prefixes the device ID as its own section, which becomes gameData[0] and is read
            // back by checkID.
            gameDataAll = "app_id=" + SystemInfo.deviceUniqueIdentifier + ";|" + gameDataAll;

            PlayerPrefs.SetString("gameData", D64X.Encrypt(gameDataAll, "SAVE_ENCRYPTION_KEY_PLACEHOLDER"));
            // A fresh save already has updateCount 2 and updData=11, so none of the upgrade steps
            // below change it.
            PlayerPrefs.SetInt("updateCount", 2);
        }

        gameDataAll = D64X.Decrypt(PlayerPrefs.GetString("gameData"), "SAVE_ENCRYPTION_KEY_PLACEHOLDER");

        // A save whose stored ID differs from this device is deleted and the app quits. The return
        // keeps the rest of Awake from touching the unset section arrays.
        if (checkID(gameDataAll) == SystemInfo.deviceUniqueIdentifier)
        {
            gameDataFirst = gameDataAll.Split('$');
            // Index 0 of this split is the app_id entry, and gameData[obj + 1] is section obj.
            gameData = gameDataFirst[0].Split('|');
            gameDataNotEncoded = gameDataFirst[1].Split('|');

            // Replaces the stored section 0 with the fresh zeroed counters from IngameData.
            gameData[1] = IngameData;

            // From here on, every encoded section is held only in encoded form. getData and
            // setData decode it on each access.
            encryptData();

            // Drops the references to the decrypted text, so only encoded sections and the plain
            // sections stay in these fields.
            gameDataAll = null;
            gameDataFirst[0] = null;
        }
        else
        {
            Debug.Log("ID Error, removing the data...");
            PlayerPrefs.DeleteKey("gameData");
            Application.Quit();
            return;
        }

        // The player level is recomputed only when the start_game scene loads, and setLevel may
        // raise it.
        if (scene.name == "start_game")
        {
            level_apk = intParse.ParseFast(getData(1, "apk"));
            level_exp = intParse.ParseFast(getData(1, "exp"));
            level_count = intParse.ParseFast(getData(1, "lvl"));
            setLevel();

            // A stored pl_ball1 of "27" is replaced with the value of pl_ball2.
            if (getData(6, "pl_ball1") == "27")
            {
                setData(6, "pl_ball1", getData(6, "pl_ball2"));
            }
        }

        // Upgrade steps: each one applies its change, then raises updateCount or updData so that
        // the next check in this chain runs in the same launch. An old save therefore climbs to
        // updData 11 in one pass. Only the first two steps call saveData; later changes stay in
        // memory until something else saves.
        if (PlayerPrefs.GetInt("updateCount") == 0)
        {
            if (getDecData(0, "quality") == "1" && getDecData(0, "shadows") == "0")
            {
                setDecData(0, "quality", "0");
            }
            saveData();
            PlayerPrefs.SetInt("updateCount", 1);
        }
        if (PlayerPrefs.GetInt("updateCount") == 1)
        {
            // Appends new settings entries to plain section 0, including updData=2, which the
            // following checks then read.
            addDecData(0, "restored=0;updData=2;");
            setData(18, "etme", "85.24");
            setData(19, "etme", "120.48");
            saveData();
            PlayerPrefs.SetInt("updateCount", 2);
        }
        if (getDecData(0, "updData") == "2")
        {
            setData(6, "ad_1", "4");
            setData(6, "ad_2", "8");
            setDecData(0, "updData", "3");
            PlayerPrefs.SetString("adsVideoTime", DateTime.Now.ToString());
        }
        if (getDecData(0, "updData") == "3")
        {
            setData(6, "ad_1", "3");
            setData(6, "ad_2", "3");
            setDecData(0, "updData", "4");
        }
        if (getDecData(0, "updData") == "4")
        {
            setData(6, "ad_1", "2");
            setDecData(0, "updData", "5");
        }
        if (getDecData(0, "updData") == "5")
        {
            addData(1, "gl_1gld=2500;gl_2gld=6250;gl_3gld=11250;");
            addData(6, "vip_buy=0;start_buy=0;");
            setData(6, "ad_1", "3");
            PlayerPrefs.SetString("startPackageTime", DateTime.Now.ToString());
            setDecData(0, "updData", "6");
        }
        if (getDecData(0, "updData") == "6")
        {
            setData(6, "ad_1", "2");
            setDecData(0, "updData", "7");
        }
        if (getDecData(0, "updData") == "7")
        {
            // Counts consecutive level sections, from obj 7 up to 25, whose time is not the
            // default "999", and stops at the first unplayed level.
            int lvlCount = 0;
            bool setUnlck = false;
            for (int i = 7; i < 26; i++)
            {
                if (getData(i, "time") != "999")
                    lvlCount++;
                else
                    break;
            }
            // Example: levels 1 to 4 have times and level 5 is "999", so lvlCount is 4 and
            // lvlCount - 1 is 3, which sets stgs_unlck to "2". With lvlCount 5 no case matches, so
            // lvls_unlck becomes "5" below. With lvlCount 0 the switch value is -1 and no case
            // matches.
            switch (lvlCount - 1)
            {
                case 0:
                    setUnlck = true;
                    setData(6, "stgs_unlck", "1");
                    break;
                case 3:
                    setUnlck = true;
                    setData(6, "stgs_unlck", "2");
                    break;
                case 6:
                    setUnlck = true;
                    setData(6, "stgs_unlck", "3");
                    break;
                case 9:
                    setUnlck = true;
                    setData(6, "stgs_unlck", "4");
                    break;
                case 12:
                    setUnlck = true;
                    setData(6, "stgs_unlck", "5");
                    break;
                case 15:
                    setUnlck = true;
                    setData(6, "stgs_unlck", "6");
                    break;
                case 18:
                    setUnlck = true;
                    setData(6, "stgs_unlck", "7");
                    break;
            }
            if (!setUnlck && getData(6, "lvls_unlck") != lvlCount.ToString())
                setData(6, "lvls_unlck", lvlCount.ToString());

            setDecData(0, "updData", "8");
        }
        if (getDecData(0, "updData") == "8")
        {
            addData(1, "k_1key=10;k_2key=25;k_3key=50;k_4key=100;keys=3;");
            addData(6, "key_buy=0;");
            setDecData(0, "updData", "9");
        }
        if (getDecData(0, "updData") == "9")
        {
            setDecData(0, "updData", "10");
        }
        if (getDecData(0, "updData") == "10")
        {
            setData(1, "gl_1gld", "2500");
            setData(1, "gl_2gld", "6250");
            setData(1, "gl_3gld", "11250");

            setData(1, "k_1key", "10");
            setData(1, "k_2key", "25");
            setData(1, "k_3key", "50");
            setData(1, "k_4key", "100");

            setDecData(0, "updData", "11");
        }
    }

    /// <summary>
    /// Decodes section obj, appends raw text to it and encodes it again. The text must be whole
    /// "name=value;" entries to keep the format. The cache slot is left holding the new decoded
    /// text.
    /// </summary>
    public static void addData(int obj, string value)
    {
        gameDataGet[obj] = (D64X.Decode(gameData[obj + 1]));
        gameDataGet[obj] += value;
        gameData[obj + 1] = (D64X.Encode(gameDataGet[obj]));
    }

    /// <summary>
    /// Appends raw "name=value;" text to a plain section, with no encoding step.
    /// </summary>
    public static void addDecData(int obj, string value)
    {
        gameDataNotEncoded[obj] += value;
    }

    /// <summary>
    /// Replaces a whole plain section; the caller supplies text already in entry format.
    /// </summary>
    public static void setRecording(int level, string data)
    {
        gameDataNotEncoded[level] = data;
    }

    /// <summary>
    /// Total exp needed for lvl_count is the sum of (i + 1) * level_apk for i = 1 to lvl_count.
    /// With apk 250, level 1 needs 500 and level 2 needs 500 + 750 = 1250. The result is also kept
    /// in level_exp_goal.
    /// </summary>
    private static int getLevelExp(int lvl_count)
    {
        int exp = 0;
        for (int i = 1; i < lvl_count + 1; ++i)
            exp += (i + 1) * level_apk;

        level_exp_goal = exp;
        return exp;
    }

    /// <summary>
    /// Returns the threshold from the last getLevelExp call; after setLevel, this is the exp needed
    /// to pass the current level.
    /// </summary>
    public static string getLevelExpGoal()
    {
        return level_exp_goal.ToString();
    }

    public static int getCurrentLevel()
    {
        return level_count;
    }

    /// <summary>
    /// Raises the level one step at a time until exp falls below the threshold. Example with apk
    /// 250 and exp 1300 from level 1: 1300 &gt;= 500 gives level 2, 1300 &gt;= 1250 gives level 3,
    /// and 1300 &lt; 2250 stops. Each raise writes lvl and sets lvl_new to "1".
    /// </summary>
    private void setLevel()
    {
        if (level_exp >= getLevelExp(level_count))
        {
            level_count++;
            setData(6, "lvl_new", "1");
            setData(1, "lvl", level_count.ToString());
            setLevel();
        }
    }

    private void setUnque()
    {
        for (int i = 0; i < gameData.Length; ++i)
        {
            gameData[i] = "app_id=" + SystemInfo.deviceUniqueIdentifier + ";" + gameData[i];
        }
    }

    /// <summary>
    /// Encodes every section in place, including the app_id entry at index 0.
    /// </summary>
    private static void encryptData()
    {
        for (int i = 0; i < gameData.Length; ++i)
        {
            gameData[i] = D64X.Encode(gameData[i]);
        }
    }

    /// <summary>
    /// Finds the first place where the name occurs anywhere in the section, ignoring case. It then
    /// takes the text after the next '=' up to the following ';'. For "a=1;exp=12;", asking for
    /// "exp" returns "12", and "x=;" returns an empty string. The name must be present in the
    /// section.
    /// </summary>
    public static string getDecData(int obj, string data)
    {
        for (int i = gameDataNotEncoded[obj].IndexOf(data, StringComparison.OrdinalIgnoreCase); i < gameDataNotEncoded[obj].Length; ++i)
        {
            if (gameDataNotEncoded[obj][i] == '=')
            {
                // Moves past the '=' and checks that same position for ';' at once, so an empty
                // value ends the scan right there.
                start_index = ++i;
            }

            if (gameDataNotEncoded[obj][i] == ';')
            {
                end_index = i;
                break;
            }
        }

        return gameDataNotEncoded[obj].Substring(start_index, end_index - start_index);
    }

    /// <summary>
    /// Finds the end of the entry from the name match, then replaces the text from the name up to
    /// that ';' with "name=value". string.Replace swaps every identical copy of the old entry text
    /// in the section.
    /// </summary>
    public static void setDecData(int obj, string data, string value)
    {
        for (int i = gameDataNotEncoded[obj].IndexOf(data, StringComparison.OrdinalIgnoreCase); i < gameDataNotEncoded[obj].Length; ++i)
        {
            if (gameDataNotEncoded[obj][i] == ';')
            {
                set_end_index = i;
                break;
            }
        }

        gameDataNotEncoded[obj] = gameDataNotEncoded[obj].Replace(gameDataNotEncoded[obj].Substring(gameDataNotEncoded[obj].IndexOf(data, StringComparison.OrdinalIgnoreCase),
            set_end_index - gameDataNotEncoded[obj].IndexOf(data, StringComparison.OrdinalIgnoreCase)), data + "=" + value);
    }

    /// <summary>
    /// Decodes the section at most once per burst of reads. Each read restarts a 3-second timer
    /// that calls the matching clearN by name, and clearN drops the decoded copy. The parsing that
    /// follows is the same as in getDecData.
    /// </summary>
    public static string getData(int obj, string data)
    {

        if (gameDataGet[obj] == null)
        {
            gameDataGet[obj] = D64X.Decode(gameData[obj + 1]);
            instance.Invoke("clear" + obj, 3f);
        }
        else
        {
            instance.CancelInvoke("clear" + obj);
            instance.Invoke("clear" + obj, 3f);
        }

        for (int i = gameDataGet[obj].IndexOf(data, StringComparison.OrdinalIgnoreCase); i < gameDataGet[obj].Length; ++i)
        {
            if (gameDataGet[obj][i] == '=')
            {
                start_index = ++i;
            }

            if (gameDataGet[obj][i] == ';')
            {
                end_index = i;
                break;
            }
        }

        return gameDataGet[obj].Substring(start_index, end_index - start_index);
    }

    /// <summary>
    /// Clears the cache slot so the next getData decodes the updated section. It then rewrites the
    /// entry the same way as setDecData and encodes the result. Only the in-memory section changes;
    /// saveData writes it to disk.
    /// </summary>
    public static void setData(int obj, string data, string value)
    {
        gameDataGet[obj] = null;

        gameDataSet = D64X.Decode(gameData[obj + 1]);

        for (int i = gameDataSet.IndexOf(data, StringComparison.OrdinalIgnoreCase); i < gameDataSet.Length; ++i)
        {
            if (gameDataSet[i] == ';')
            {
                set_end_index = i;
                break;
            }
        }

        gameData[obj + 1] = D64X.Encode(gameDataSet.Replace(gameDataSet.Substring(gameDataSet.IndexOf(data, StringComparison.OrdinalIgnoreCase),
            set_end_index - gameDataSet.IndexOf(data, StringComparison.OrdinalIgnoreCase)), data + "=" + value));
    }

    /// <summary>
    /// Rebuilds the text in the same layout that Awake split. The encoded sections are decoded and
    /// joined with '|'. The empty last section adds the '|' before '$', and the plain sections
    /// follow, also joined with '|'. The result is encrypted into PlayerPrefs and flushed to disk.
    /// </summary>
    public static void saveData()
    {
        for (int i = 0; i < gameData.Length; ++i)
        {
            if (i == 0)
            {
                gameDataAll = D64X.Decode(gameData[i]);
            }
            else
            {
                gameDataAll += ('|' + D64X.Decode(gameData[i]));
            }
        }

        for (int i = 0; i < gameDataNotEncoded.Length; ++i)
        {
            if (i == 0)
            {
                gameDataAll += '$' + gameDataNotEncoded[i];
            }
            else
            {
                gameDataAll += ('|' + gameDataNotEncoded[i]);
            }
        }

        PlayerPrefs.SetString("gameData", D64X.Encrypt(gameDataAll, "SAVE_ENCRYPTION_KEY_PLACEHOLDER"));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds this run's counters from section 0 into the totals in section 1 and adds exp for each
    /// kind of action, each scaled by mul4. For example, 3 stars with ex_stars 50 and mul4 1 add
    /// 150 exp. Trees count toward all_trees already multiplied by mul4. The level-finish bonus
    /// comes after.
    /// </summary>
    public static void saveIngameData()
    {
        setData(1, "gold", (intParse.ParseFast(getData(0, "gold")) + intParse.ParseFast(getData(1, "gold"))).ToString());

        setData(1, "all_trees", (intParse.ParseFast(getData(0, "all_trees")) * intParse.ParseFast(getData(1, "mul4")) + intParse.ParseFast(getData(1, "all_trees"))).ToString());
        setData(1, "exp", (intParse.ParseFast(getData(1, "exp")) + intParse.ParseFast(getData(0, "all_trees")) * intParse.ParseFast(getData(1, "mul4"))).ToString());

        setData(1, "trap_jump", (intParse.ParseFast(getData(0, "all_trap_jump")) + intParse.ParseFast(getData(1, "trap_jump"))).ToString());
        setData(1, "exp", (intParse.ParseFast(getData(1, "exp")) + intParse.ParseFast(getData(0, "all_trap_jump")) * (intParse.ParseFast(getData(0, "ex_trap_jump")) * intParse.ParseFast(getData(1, "mul4")))).ToString());

        // The three pickable colors share one exp rate, ex_pk_act, so their run counts are summed
        // first.
        int pickablesOnLevel = intParse.ParseFast(getData(0, "pk_gr")) + intParse.ParseFast(getData(0, "pk_ye")) + intParse.ParseFast(getData(0, "pk_bl"));
        setData(1, "pk_gr", (intParse.ParseFast(getData(0, "pk_gr")) + intParse.ParseFast(getData(1, "pk_gr"))).ToString());
        setData(1, "pk_ye", (intParse.ParseFast(getData(0, "pk_ye")) + intParse.ParseFast(getData(1, "pk_ye"))).ToString());
        setData(1, "pk_bl", (intParse.ParseFast(getData(0, "pk_bl")) + intParse.ParseFast(getData(1, "pk_bl"))).ToString());
        setData(1, "exp", (intParse.ParseFast(getData(1, "exp")) + pickablesOnLevel * (intParse.ParseFast(getData(0, "ex_pk_act")) * intParse.ParseFast(getData(1, "mul4")))).ToString());

        setData(1, "all_stars", (intParse.ParseFast(getData(0, "all_stars")) + intParse.ParseFast(getData(1, "all_stars"))).ToString());
        setData(1, "exp", (intParse.ParseFast(getData(1, "exp")) + intParse.ParseFast(getData(0, "all_stars")) * (intParse.ParseFast(getData(0, "ex_stars")) * intParse.ParseFast(getData(1, "mul4")))).ToString());

        // The finish bonus reads ex1, ex2 or ex3 from the current level's section, found at
        // getLevelIndex() + 7.
        if (GameScores.Instance.getIsFinished())
        {
            if (ReadyManager.Instance.getEnmOn())
            {
                if (!GameScores.Instance.getFinishEnemy())
                    setData(1, "exp", (intParse.ParseFast(getData(1, "exp")) + intParse.ParseFast(getData(MenuInGame.Instance.getLevelIndex() + 7, "ex1")) * intParse.ParseFast(getData(1, "mul4"))).ToString());
                else
                    setData(1, "exp", (intParse.ParseFast(getData(1, "exp")) + intParse.ParseFast(getData(MenuInGame.Instance.getLevelIndex() + 7, "ex2")) * intParse.ParseFast(getData(1, "mul4"))).ToString());
            }
            else if (ReadyManager.Instance.getSpecOn())
            {
                // In collect missions, ex1 is granted only when the collected count is greater
                // than the goal; other mission types always grant ex1.
                if (SpecialMission.Instance.getMissionType() == SpecialMission.missionType.collect)
                {
                    if (IngameScores.Instance.getSpecCount() > SpecialMission.Instance.getSpecGoal())
                        setData(1, "exp", (intParse.ParseFast(getData(1, "exp")) + intParse.ParseFast(getData(MenuInGame.Instance.getLevelIndex() + 7, "ex1")) * intParse.ParseFast(getData(1, "mul4"))).ToString());
                }
                else
                {
                    setData(1, "exp", (intParse.ParseFast(getData(1, "exp")) + intParse.ParseFast(getData(MenuInGame.Instance.getLevelIndex() + 7, "ex1")) * intParse.ParseFast(getData(1, "mul4"))).ToString());
                }
            }
            else
            {
                // The time tiers are checked fastest first. For level_1 (t1=60, t2=75, t3=90), a
                // run of 70 falls in tier two and earns ex2=50 × mul4, while a run slower than 90
                // earns no bonus.
                if (float.Parse(getData(0, "time")) <= float.Parse(getData(MenuInGame.Instance.getLevelIndex() + 7, "t1")))
                    setData(1, "exp", (intParse.ParseFast(getData(1, "exp")) + intParse.ParseFast(getData(MenuInGame.Instance.getLevelIndex() + 7, "ex1")) * intParse.ParseFast(getData(1, "mul4"))).ToString());
                else if (float.Parse(getData(0, "time")) <= float.Parse(getData(MenuInGame.Instance.getLevelIndex() + 7, "t2")))
                    setData(1, "exp", (intParse.ParseFast(getData(1, "exp")) + intParse.ParseFast(getData(MenuInGame.Instance.getLevelIndex() + 7, "ex2")) * intParse.ParseFast(getData(1, "mul4"))).ToString());
                else if (float.Parse(getData(0, "time")) <= float.Parse(getData(MenuInGame.Instance.getLevelIndex() + 7, "t3")))
                    setData(1, "exp", (intParse.ParseFast(getData(1, "exp")) + intParse.ParseFast(getData(MenuInGame.Instance.getLevelIndex() + 7, "ex3")) * intParse.ParseFast(getData(1, "mul4"))).ToString());
            }
        }
    }

    /// <summary>
    /// Returns the text between the first '=' and ';' after "app_id"; in a save this is the device
    /// ID written when the save was created. The text must contain "app_id".
    /// </summary>
    public static string checkID(string data)
    {
        int idStart = 0;
        int idEnd = 0;

        for (int i = data.IndexOf("app_id"); i < data.Length; ++i)
        {
            if (data[i] == '=')
            {
                idStart = ++i;
            }

            if (data[i] == ';')
            {
                idEnd = i;
                break;
            }
        }

        return data.Substring(idStart, idEnd - idStart);
    }

    /// <summary>
    /// Empties all cache slots and zeroes the scratch and level fields so nothing carries over from
    /// an earlier scene.
    /// </summary>
    private static void clearGetData()
    {
        for (int i = 0; i < gameDataGet.Length; ++i)
        {
            gameDataGet[i] = null;
        }

        gameDataSet = null;
        start_index = 0;
        end_index = 0;
        set_end_index = 0;
        level_exp = 0;
        level_exp_goal = 0;
        level_apk = 0;
        level_count = 0;
    }

    /// <summary>
    /// getData schedules these by the name "clear" + obj, so a method with that exact name must
    /// exist for each obj from 0 to 32.
    /// </summary>
    private void clear0()
    {
        gameDataGet[0] = null;
    }

    private void clear1()
    {
        gameDataGet[1] = null;
    }

    private void clear2()
    {
        gameDataGet[2] = null;
    }

    private void clear3()
    {
        gameDataGet[3] = null;
    }

    private void clear4()
    {
        gameDataGet[4] = null;
    }

    private void clear5()
    {
        gameDataGet[5] = null;
    }

    private void clear6()
    {
        gameDataGet[6] = null;
    }

    private void clear7()
    {
        gameDataGet[7] = null;
    }

    private void clear8()
    {
        gameDataGet[8] = null;
    }

    private void clear9()
    {
        gameDataGet[9] = null;
    }

    private void clear10()
    {
        gameDataGet[10] = null;
    }

    private void clear11()
    {
        gameDataGet[11] = null;
    }

    private void clear12()
    {
        gameDataGet[12] = null;
    }

    private void clear13()
    {
        gameDataGet[13] = null;
    }

    private void clear14()
    {
        gameDataGet[14] = null;
    }

    private void clear15()
    {
        gameDataGet[15] = null;
    }

    private void clear16()
    {
        gameDataGet[16] = null;
    }

    private void clear17()
    {
        gameDataGet[17] = null;
    }

    private void clear18()
    {
        gameDataGet[18] = null;
    }

    private void clear19()
    {
        gameDataGet[19] = null;
    }

    private void clear20()
    {
        gameDataGet[20] = null;
    }

    private void clear21()
    {
        gameDataGet[21] = null;
    }

    private void clear22()
    {
        gameDataGet[22] = null;
    }

    private void clear23()
    {
        gameDataGet[23] = null;
    }

    private void clear24()
    {
        gameDataGet[24] = null;
    }

    private void clear25()
    {
        gameDataGet[25] = null;
    }

    private void clear26()
    {
        gameDataGet[26] = null;
    }

    private void clear27()
    {
        gameDataGet[27] = null;
    }

    private void clear28()
    {
        gameDataGet[28] = null;
    }

    private void clear29()
    {
        gameDataGet[29] = null;
    }

    private void clear30()
    {
        gameDataGet[30] = null;
    }

    private void clear31()
    {
        gameDataGet[31] = null;
    }

    /// <summary>
    /// Slot 32 maps to gameData[33], the empty section produced by the '|' just before '$'.
    /// </summary>
    private void clear32()
    {
        gameDataGet[32] = null;
    }
}
