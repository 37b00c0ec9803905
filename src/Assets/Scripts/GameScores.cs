/*
 * Runs the end-of-level results screen. setFinish or setFinishTitres closes the run, picks the
 * medal sprite and writes per-level progress, then setWin computes and shows experience, gold,
 * times and buttons. The mode comes from ReadyManager flags: enemy race, special mission or plain
 * timed run. setFinish, setWin and the analytics event each handle the three modes in separate
 * branches. Per-level data lives at save slot getLevelIndex()+7, totals at slot 1 and the current
 * run at slot 0. After a finished run, setWin rebuilds the lvl_upd string by calling update01 to
 * update05 in order and may report a new best time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameScores : MonoBehaviour
{

	public Text broken_trees, jump, speed, stars, medal, total_exp, total_gold, total_time, best_time, but_continue_text, but_gp_text, but_again_text, new_best_time, spec_text_text, spec_text2_text, x2_exp;
	/// <summary>
	/// Experience parts and gold computed in setWin. updateScores sums them, and int_medal is
	/// parsed back from medal.text.
	/// </summary>
	int int_broken_trees, int_jump, int_pick_act, int_stars, int_medal, int_total_exp, int_total_gold;
	public Image total_exp1, total_exp2, total_exp3, total_exp4, total_exp5, enm_image, spec_image, but_continue, but_gp, but_again, but_continue_s, but_gp_s, but_again_s, but_continue_i, but_gp_i, but_again_i, but_continue_icon, but_gp_icon, but_again_icon;
	/// <summary>
	/// float_current_time is the run time read from slot 0 key "time" when a level ends. Medal
	/// choice and analytics both compare it with GameTimer win times.
	/// </summary>
	float float_total_time, float_best_time, float_current_time;
	public Sprite[] medals;
	public Image medals_image, medals_image2;
	
	public LangText spec_text, spec_text2, spec_medal_text, but_continue_lang;
	
	public GameObject best_time_box;
	
	string level_upd;
	
	/// <summary>
	/// isFinished is set only by the two finish methods and decides whether setWin grants mission
	/// rewards and rebuilds lvl_upd. isRecordExists is true when lvl_upd held anything but "no".
	/// isEnmFinished marks that the enemy finished first.
	/// </summary>
	bool isFinished, isRecordExists, isEnmFinished;
	
	void Awake()
	{
	 // Singleton access for other scripts. If several instances exist, the last one to run Awake
	 // wins.
	 Instance = this;
	}
	
	void Start()
	{
		// Time.timeScale is global and persists across scene loads, and setWin sets it to 0, so a
		// new results scene has to restore normal speed here.
		Time.timeScale = 1f;
		
		total_time.text = getStringTime(float.Parse(SavingManager.getData(0, "time")));
	}
	
	public bool getIsFinished()
	{
		return isFinished;
	}
	
	public static GameScores Instance 
	{ 
	get;
	private set; 	
	}
	
	public void setFinishEnemy()
	{
		// While this flag is set, setFinish awards medals[1] and skips the enemy progress write,
		// and setWin uses the "ex2" reward instead of "ex1". revertEnemyFinish clears it.
		isEnmFinished = true;
		
		AudioManager.Instance.playTimeLeft();
	}
	
	public void revertEnemyFinish()
	{
		isEnmFinished = false;
	}
	
	public bool getFinishEnemy()
	{
		return isEnmFinished;
	}
	
	public void setAnalyticEvent(string value)
	{
		// Sends a custom analytics event with the given value under the "cheat_type" key.
		Dictionary<string, object> dict = new Dictionary<string, object>(); 
		dict.Add("cheat_type", value); 
		UnityEngine.Analytics.Analytics.CustomEvent("CHEATER: ", dict); 
	}
	
	public void setFinish()
	{
		player_control.Instance.setUnbreakable();
		
		CameraFollow.Instance.setGameCamDampFinish();

		// Enemy mode. Winning (the flag is unset) gives medals[0] and upgrades the level's "enm"
		// value from "1" to "2". Because the value only moves away from "1", the all_ens total
		// grows at most once per level.
		if(ReadyManager.Instance.getEnmOn())
		{
			GameTimer.Instance.finishTimer();
			
			float_current_time = float.Parse(SavingManager.getData(0, "time"));
			
			PlayerRecording.Instance.lastRecord();
			
			if(!isEnmFinished)
			{
				medals_image.sprite = medals[0];
				medals_image2.sprite = medals[0];
				
				// Only a level already at "1" can move to "2". The plain timed branch below sets
				// that "1" on a gold time, so an enemy win counts only after gold.
				if(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "enm") == "1")
				{
					SavingManager.setData(MenuInGame.Instance.getLevelIndex()+7, "enm", "2");
					
					SavingManager.setData(1, "all_ens", (intParse.ParseFast(SavingManager.getData(1, "all_ens"))+1).ToString());
				}
			}
			else
			{
				medals_image.sprite = medals[1];
				medals_image2.sprite = medals[1];
			}
		}
		else
		if(ReadyManager.Instance.getSpecOn())
		{
			medals_image.enabled = false;
			
			GameTimer.Instance.cancelTimer();
			
			PlayerRecording.Instance.lastRecord();
			
			
			if(SpecialMission.Instance.getMissionType() == SpecialMission.missionType.collect)
			{
				// Strictly greater than the goal: with a goal of 5, collecting exactly 5 still
				// shows Not_done.
				if(IngameScores.Instance.getSpecCount() > SpecialMission.Instance.getSpecGoal())
				{
					spec_text_text.color = ReadyManager.Instance.getColorDone();
					spec_text2_text.color = ReadyManager.Instance.getColorDone();
					
					spec_text.updateString("Done");
					spec_text.SetText();
					
					spec_text2.updateString("Done");
					spec_text2.SetText();					
					
					// "spec" moves from "0" to "1" once, so all_spc counts each level at most
					// once.
					if(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "spec") == "0")
					{
						SavingManager.setData(MenuInGame.Instance.getLevelIndex()+7, "spec", "1");
						
						SavingManager.setData(1, "all_spc", (intParse.ParseFast(SavingManager.getData(1, "all_spc"))+1).ToString());
					}
				}
				else
				{
					spec_text_text.color = ReadyManager.Instance.getColorNotDone();
					spec_text2_text.color = ReadyManager.Instance.getColorNotDone();
					
					spec_text.updateString("Not_done");
					spec_text.SetText();
					
					spec_text2.updateString("Not_done");
					spec_text2.SetText();
				}
			}
			else
			{
				spec_text_text.color = ReadyManager.Instance.getColorDone();
				spec_text2_text.color = ReadyManager.Instance.getColorDone();
				
				spec_text.updateString("Done");
				spec_text.SetText();
				
				spec_text2.updateString("Done");
				spec_text2.SetText();
				
				if(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "spec") == "0")
				{
					SavingManager.setData(MenuInGame.Instance.getLevelIndex()+7, "spec", "1");
					
					SavingManager.setData(1, "all_spc", (intParse.ParseFast(SavingManager.getData(1, "all_spc"))+1).ToString());
				}
			}
		}
		else
		{
			GameTimer.Instance.finishTimer();
			
			float_current_time = float.Parse(SavingManager.getData(0, "time"));
			
			PlayerRecording.Instance.lastRecord();
			
			// Thresholds are checked from index 0 upward, so the best matching medal wins. A time
			// above getWinTime(2) leaves the sprites unchanged.
			if(float_current_time <= GameTimer.Instance.getWinTime(0))
			{	
				medals_image.sprite = medals[0];
				medals_image2.sprite = medals[0];
				
				// A gold time marks the level's "enm" as "1" and bumps all_mdl once, which unlocks
				// the enemy upgrade in the branch above.
				if(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "enm") == "0")
				{
					SavingManager.setData(MenuInGame.Instance.getLevelIndex()+7, "enm", "1");
					
					SavingManager.setData(1, "all_mdl", (intParse.ParseFast(SavingManager.getData(1, "all_mdl"))+1).ToString());
				}
			}
			else
			if(float_current_time <= GameTimer.Instance.getWinTime(1))
			{	
				medals_image.sprite = medals[1];
				medals_image2.sprite = medals[1];
			}
			else
			if(float_current_time <= GameTimer.Instance.getWinTime(2))
			{	
				medals_image.sprite = medals[2];
				medals_image2.sprite = medals[2];
			}		
		}
		
		CanvSwitchGame.Instance.switch_page_go_fast(0, 6);
		CanvSwitchGame.Instance.switch_page_go_fast(4, 99);
		
		ControlManager.Instance.menuVisibility(false);
		ControlManager.Instance.hideAbil();
		ControlManager.Instance.stopAbilityActivation();
		
		AudioManager.Instance.muteMusic(); //mute sound/music
		
		// An artifact picked up in this run (slot 0 "getArt") is saved on the level and added to
		// the slot 1 total. Nothing here stops a repeat run from adding to the total again.
		if(SavingManager.getData(0, "getArt") == "1")
		{
			SavingManager.setData(MenuInGame.Instance.getLevelIndex()+7, "artfct", "1");
			
			SavingManager.setData(1, "artfct", (intParse.ParseFast(SavingManager.getData(1, "artfct"))+1).ToString());
		}
		
		isFinished = true;
		
		// The score screen opens after a 0.75 second delay via Invoke. Invoke finds the method by
		// its name string, so renaming toScore silently breaks this.
		CameraFollow.Instance.setTimeBool(0.35f, 1);
		Invoke("toScore", 0.75f);
	}
	
	/// <summary>
	/// Finish path that always uses the plain timed medal rules, with no mode checks and no page
	/// switch. It does not schedule a score screen; toScoreTitres is the matching public entry.
	/// </summary>
	public void setFinishTitres()
	{
		player_control.Instance.setUnbreakable();
		
		GameTimer.Instance.finishTimer();
			
		float_current_time = float.Parse(SavingManager.getData(0, "time"));
		
		PlayerRecording.Instance.lastRecord();
		
		if(float_current_time <= GameTimer.Instance.getWinTime(0))
		{	
			medals_image.sprite = medals[0];
			medals_image2.sprite = medals[0];
			
			if(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "enm") == "0")
			{
				SavingManager.setData(MenuInGame.Instance.getLevelIndex()+7, "enm", "1");
				
				SavingManager.setData(1, "all_mdl", (intParse.ParseFast(SavingManager.getData(1, "all_mdl"))+1).ToString());
			}
		}
		else
		if(float_current_time <= GameTimer.Instance.getWinTime(1))
		{	
			medals_image.sprite = medals[1];
			medals_image2.sprite = medals[1];
		}
		else
		if(float_current_time <= GameTimer.Instance.getWinTime(2))
		{	
			medals_image.sprite = medals[2];
			medals_image2.sprite = medals[2];
		}
		
		if(SavingManager.getData(0, "getArt") == "1")
		{
			SavingManager.setData(MenuInGame.Instance.getLevelIndex()+7, "artfct", "1");
			
			SavingManager.setData(1, "artfct", (intParse.ParseFast(SavingManager.getData(1, "artfct"))+1).ToString());
		}
		
		ControlManager.Instance.menuVisibility(false);
		ControlManager.Instance.hideAbil();
		ControlManager.Instance.stopAbilityActivation();
		ControlManager.Instance.stopTimeAbil();
		
		// Unlike setFinish, this call passes 1f and 0 and also stops the time ability.
		CameraFollow.Instance.setTimeBool(1f, 0);
		
		isFinished = true;
	}
	
	void toScore()
	{
		// Shows the results and the buttons, switches page 6 to 5 and freezes the player body.
		// Progress is saved only after setWin has written all its data.
		setWin(true);
		
		CanvSwitchGame.Instance.switch_page_go_fast(6, 5);
		
		player_affect.Instance.setKinematic(true);
		
		CameraFollow.Instance.disableUpdate();
		
		SavingManager.saveIngameData(); 
		SavingManager.saveData();
	}
	
	public void toScoreTitres()
	{
		setWin(true);
		
		// Same as toScore but starts from page 99 and leaves the player body as it is.
		CanvSwitchGame.Instance.switch_page_go_fast(99, 5);
		
		CameraFollow.Instance.disableUpdate();
		
		SavingManager.saveIngameData(); 
		SavingManager.saveData();
	}
	
	/// <summary>
	/// Must run after setFinish or setFinishTitres has set isFinished and float_current_time for
	/// rewards to apply. Otherwise it only displays the run's numbers and mission results show 0.
	/// </summary>
	public void setWin(bool showBut) //true - level finished
	{
		// Freezes scaled time. Start in the next scene resets it to 1.
		Time.timeScale = 0;
		
		MenuInGame.Instance.setupEvent(true);
		
		player_control.Instance.mute_snd();
		AudioManager.Instance.stopWater();
		AudioManager.Instance.pauseSound();
		player_control.Instance.stopSpr();
		player_control.Instance.disableCart1Spr();
		GameTimer.Instance.cancelTimer();
		
		// Each part is a count times per-item multipliers times the global "mul4". For example, 3
		// stars with ex_stars 2 and mul4 1 give 6. Trees use only mul4.
		int_broken_trees = intParse.ParseFast(SavingManager.getData(0, "all_trees")) * intParse.ParseFast(SavingManager.getData(1 ,"mul4"));
		int_jump = intParse.ParseFast(SavingManager.getData(0, "all_trap_jump")) * (intParse.ParseFast(SavingManager.getData(0, "ex_trap_jump")) * intParse.ParseFast(SavingManager.getData(1 ,"mul4")));
		// Picks of all three colours are summed before the multipliers are applied.
		var all_pick = intParse.ParseFast(SavingManager.getData(0, "pk_gr")) + intParse.ParseFast(SavingManager.getData(0, "pk_ye")) + intParse.ParseFast(SavingManager.getData(0, "pk_bl"));
		int_pick_act = all_pick * (intParse.ParseFast(SavingManager.getData(0, "ex_pk_act")) * intParse.ParseFast(SavingManager.getData(1 ,"mul4")));
		int_stars = intParse.ParseFast(SavingManager.getData(0, "all_stars")) * (intParse.ParseFast(SavingManager.getData(0, "ex_stars"))*intParse.ParseFast(SavingManager.getData(1 ,"mul4")));
		int_total_gold = intParse.ParseFast(SavingManager.getData(0, "gold"));
		
		broken_trees.text = int_broken_trees.ToString();
		jump.text = int_jump.ToString();
		speed.text = int_pick_act.ToString();
		stars.text = int_stars.ToString();
		
		AdsManager.ad_win++;
		
		PlayerPrefs.Save();
		
		if(SavingManager.getData(1, "crtv4") == "1")
			x2_exp.enabled = true;
		
		float_current_time = float.Parse(SavingManager.getData(0, "time"));
		
		if(ReadyManager.Instance.getEnmOn())
		{
			AudioEnemyManager.Instance.pauseSound();
			
			enm_image.enabled = true;
			// A time of 0 gives no medal reward in enemy mode too.
			if(float_current_time == 0)
				medal.text = "0";
			else
			if(!isEnmFinished)
				medal.text = (intParse.ParseFast(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "ex1")) * intParse.ParseFast(SavingManager.getData(1 ,"mul4"))).ToString();
			else
				medal.text = (intParse.ParseFast(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "ex2")) * intParse.ParseFast(SavingManager.getData(1 ,"mul4"))).ToString();
		}
		else
		if(ReadyManager.Instance.getSpecOn())
		{
			medals_image2.enabled = false;
			total_time.enabled = false;
			
			spec_image.enabled = true;
			
			best_time_box.SetActive(false);
			
			spec_medal_text.updateString("SpecMis");
			spec_medal_text.SetText();
			
			// Mission rewards need a finished run. Without one, the second label is forced to
			// Not_done and the reward is 0.
			if(isFinished)
			{
				if(SpecialMission.Instance.getMissionType() == SpecialMission.missionType.collect)
				{			
					if(IngameScores.Instance.getSpecCount() > SpecialMission.Instance.getSpecGoal())
					{
						medal.text = (intParse.ParseFast(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "ex1")) * intParse.ParseFast(SavingManager.getData(1,"mul4"))).ToString();
					}
					else
					{
						spec_text2_text.color = ReadyManager.Instance.getColorNotDone();
						
						spec_text2.updateString("Not_done");
						spec_text2.SetText();
						
						medal.text = "0";
					}
				}
				else
				{
					medal.text = (intParse.ParseFast(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "ex1")) * intParse.ParseFast(SavingManager.getData(1,"mul4"))).ToString();
				}
			}
			else
			{
				spec_text2_text.color = ReadyManager.Instance.getColorNotDone();
		
				spec_text2.updateString("Not_done");
				spec_text2.SetText();
				
				medal.text = "0";
			}
		}
		else
		if(float_current_time == 0)
			medal.text = "0";
		else
		if(float_current_time <= GameTimer.Instance.getWinTime(0))
			medal.text = (intParse.ParseFast(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "ex1")) * intParse.ParseFast(SavingManager.getData(1 ,"mul4"))).ToString();
		else
		if(float_current_time <= GameTimer.Instance.getWinTime(1))
			medal.text = (intParse.ParseFast(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "ex2")) * intParse.ParseFast(SavingManager.getData(1 ,"mul4"))).ToString();
		else
		if(float_current_time <= GameTimer.Instance.getWinTime(2))
			medal.text = (intParse.ParseFast(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "ex3")) * intParse.ParseFast(SavingManager.getData(1 ,"mul4"))).ToString();
		else
			medal.text = "0";
		
		SavingManager.setDecData(0, "gpExp", "0");
		
		// medal.text is always set to a number above, so it can be parsed back into the experience
		// total.
		int_medal = intParse.ParseFast(medal.text);
		
		total_time.text = getStringTime(float.Parse(SavingManager.getData(0, "time")));
		// Both times go through getStringTime, so an unset time of 0 or 999 shows as "--:--.--".
		best_time.text = getStringTime(float.Parse(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "time")));
		
		updateScores();
		
		if(showBut)
		{
			but_continue.enabled = true;
			but_again.enabled = true;
			
			but_continue_text.enabled = true;
			but_again_text.enabled = true;
			
			but_continue_s.enabled = true;
			but_again_s.enabled = true;
			
			but_continue_i.enabled = true;
			but_again_i.enabled = true;
			
			but_continue_icon.enabled = true;
			but_again_icon.enabled = true;
			
			// Leaderboard buttons appear only for a signed-in user and never in special mission
			// mode.
			if(Social.localUser.authenticated == true) //gp
			if(!ReadyManager.Instance.getSpecOn())
			{
				but_gp.enabled = true;
				
				but_gp_text.enabled = true;
				
				but_gp_s.enabled = true;
				
				but_gp_i.enabled = true;
			
				but_gp_icon.enabled = true;
			}
		}
		
		if(isFinished)
		{
			// The Continue label is swapped in only when a reward was earned and the enemy did not
			// finish first.
			if(medal.text != "0" && !isEnmFinished)
			{
				but_continue_lang.updateString("Continue");
				but_continue_lang.SetText();
			}
			
			RecordLevelCompleteAnalytics();
			
			// The old lvl_upd is captured before update01_medal overwrites it. The update methods
			// read their "old" values from this snapshot.
			level_upd = SavingManager.getData(6, "lvl_upd");
			
			if(level_upd!="no") isRecordExists = true;
			
			// The order matters: update01 writes a fresh prefix, then each later call appends one
			// digit, giving the layout prefix, artifact, enemy, time, spec.
			update01_medal();
			
			update02_artifact();
			
			update03_enemy();
			
			update04_time();
			
			update05_spec();
		}
	}
	
	void update01_medal()
	{
		if(GameTimer.Instance.shouldNewMedal())
		{//new
			// The prefix is the two-character scene string plus the medal index digit. "3" is used
			// when there is no new medal and no previous record.
			SavingManager.setData(6, "lvl_upd", getSceneIndex()+GameTimer.Instance.getMedalIndex());
		}
		else
		if(isRecordExists)
		{//old
			// Keeps the first three characters of the previous record, the prefix written by this
			// method earlier.
			SavingManager.setData(6, "lvl_upd", level_upd.Substring(0,3));
		}
		else
		{//new but no record
			SavingManager.setData(6, "lvl_upd", getSceneIndex()+"3");
		}
	}
	
	void update02_artifact()
	{
		if(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "artfct") == "1")
			SavingManager.setData(6, "lvl_upd", SavingManager.getData(6, "lvl_upd") + "1");
		
		else
			SavingManager.setData(6, "lvl_upd", SavingManager.getData(6, "lvl_upd") + "0");
	
	}
	
	void update03_enemy()
	{
		// Appends "2" only when the enemy state reached "2", otherwise "0".
		if(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "enm") == "2")
			SavingManager.setData(6, "lvl_upd", SavingManager.getData(6, "lvl_upd") + "2");
		
		else
			SavingManager.setData(6, "lvl_upd", SavingManager.getData(6, "lvl_upd") + "0");
	}
	
	void update04_time()
	{
		// A new best time outside mission mode shows the badge and appends "1". It also clears the
		// leaderboard-reported flag for this scene so reportTimeScores will submit the new record.
		if(GameTimer.Instance.shouldRecord() && !ReadyManager.Instance.getSpecOn())
		{//new
			new_best_time.enabled = true;
			
			SavingManager.setData(6, "lvl_upd", SavingManager.getData(6, "lvl_upd") + "1");
			
			SavingManager.setDecData(2, getSceneIndex(), "0");
			reportTimeScores();
			
			getLevelTime();
		}
		else
		if(isRecordExists)
		{//old
			// Index 5 is the time digit in the stored string: three prefix characters, then
			// artifact, then enemy.
			SavingManager.setData(6, "lvl_upd", SavingManager.getData(6, "lvl_upd") + level_upd.Substring(5,1));
		}
		else
		{//new but no record
			SavingManager.setData(6, "lvl_upd", SavingManager.getData(6, "lvl_upd") + "0");
		}
	}
	
	void update05_spec()
	{
		if(SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "spec") == "1")
			SavingManager.setData(6, "lvl_upd", SavingManager.getData(6, "lvl_upd") + "1");
		
		else
			SavingManager.setData(6, "lvl_upd", SavingManager.getData(6, "lvl_upd") + "0");
	}
	
	public string getSceneIndex()
	{
		return MenuInGame.Instance.getDoubleInt(MenuInGame.Instance.getLevelIndex());
	}
	
	/// <summary>
	/// Enables exactly one of five images chosen by the digit count of the total. For example, 250
	/// enables total_exp3. Images enabled earlier are not turned off.
	/// </summary>
	void updateScores()
	{
		int_total_exp = int_broken_trees + int_jump + int_pick_act + int_stars + int_medal;
		
		total_exp.text = int_total_exp.ToString();
		total_gold.text = int_total_gold.ToString();
		
		if(int_total_exp <10)
			total_exp1.enabled = true;
		else
		if(int_total_exp <100)
			total_exp2.enabled = true;
		else
		if(int_total_exp <1000)
			total_exp3.enabled = true;
		else
		if(int_total_exp <10000)
			total_exp4.enabled = true;
		else
			total_exp5.enabled = true;
	}
	
	/// <summary>
	/// Formats seconds as mm:ss.ff. The hundredths come from the first two decimal digits of the
	/// invariant-culture text, so further digits are cut off rather than rounded.
	/// </summary>
	public string getStringTime(float time)
	{
		int int_minutes, int_seconds, edge;
		
		float float_seconds;
		
		string str_minutes, str_seconds, floats, strTime;
		
		// 0 and 999 both mean no time and show the placeholder.
		if(time == 0)
		{
			strTime = "--:--.--";
			return strTime;
		}
		
		if(time == 999)
		{
			strTime = "--:--.--";
			return strTime;
		}
		
		int_minutes = (int)(time / 60);
		
		int_seconds = (int)(time % 60);
		
		floats = time.ToString(System.Globalization.CultureInfo.InvariantCulture);
		
		if(floats.IndexOf('.') == -1)
		{
			float_seconds = 0;
		}
		else
		{
			// edge counts the '.' plus up to two digits. For 75.5, the text "75.5" gives edge 2,
			// fraction "0.5", 50 hundredths and "01:15.50". For 5.123, edge is capped at 3, giving
			// "0.12" and "00:05.12".
			edge = floats.Length - floats.IndexOf('.');
			
			if(edge > 3) edge = 3;
			
			float_seconds = float.Parse("0" + floats.Substring(floats.IndexOf('.'), edge), System.Globalization.CultureInfo.InvariantCulture);
		}
		
		float_seconds = Mathf.RoundToInt(float_seconds * 100);
		
		if(int_minutes < 10)
			str_minutes = "0" + int_minutes;
		else
			str_minutes = int_minutes.ToString();
		
		if(int_seconds < 10)
			str_seconds = "0" + int_seconds;
		else
			str_seconds = int_seconds.ToString();
		
		if(float_seconds < 10)
			floats = "0" + float_seconds;
		else
			floats = float_seconds.ToString();
		
		strTime = str_minutes + ":" + str_seconds + "." + floats;
		
		return strTime;
	}
	
	public void reportTimeScores() //report after win only
	{
		// Submits only when signed in and the scene's flag is still "0". The flag becomes "1" only
		// on a successful callback, so a failed report stays pending.
		if(Social.localUser.authenticated == true && SavingManager.getDecData(2, getSceneIndex()) == "0")
		{
			Social.ReportScore(long.Parse(getLevelTime()), GameService.getScoresID(MenuInGame.Instance.getLevelIndex()), success => {
				
			if (success) {
				SavingManager.setDecData(2, getSceneIndex(), "1");
			}

			});
		}
	}
	
	string getLevelTime()
	{
		string time_str = SavingManager.getData(MenuInGame.Instance.getLevelIndex()+7, "time");
		
		// Drops the first decimal separator to form an integer score, so "75.50" becomes "7550".
		// The number of stored decimal digits changes the scale. A value with neither '.' nor ','
		// gives -1 to Remove, which throws.
		time_str = time_str.Remove(time_str.IndexOfAny(new[] { '.', ',' }),1);
		
		return time_str;
	}
	
	/// <summary>
	/// Sends the level name, mode type and result. Its branches mirror the medal and mission checks
	/// in setFinish. A plain run slower than getWinTime(2) gets no "result" key.
	/// </summary>
	void RecordLevelCompleteAnalytics()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>(); 
		dict.Add("level", MenuInGame.Instance.getLevelName()); 
		
		if(ReadyManager.Instance.getEnmOn())
		{
			dict.Add("type", "ENEMY"); 
			if(!isEnmFinished)
				dict.Add("result", "GOLD"); 
			else
				dict.Add("result", "SILVER"); 
		}
		else
		if(ReadyManager.Instance.getSpecOn())
		{
			dict.Add("type", "SPEC"); 
			
			if(SpecialMission.Instance.getMissionType() == SpecialMission.missionType.collect)
			{
				if(IngameScores.Instance.getSpecCount() > SpecialMission.Instance.getSpecGoal())
				{
					dict.Add("result", "DONE"); 
				}
				else
				{
					dict.Add("result", "FAIL"); 
				}
			}
			else
			{
				dict.Add("result", "DONE"); 
			}
		}
		else
		{
			dict.Add("type", "GENERIC");
			
			if(float_current_time <= GameTimer.Instance.getWinTime(0))
			{
				dict.Add("result", "GOLD"); 
			}
			else
			if(float_current_time <= GameTimer.Instance.getWinTime(1))
			{
				dict.Add("result", "SILVER"); 
			}
			else
			if(float_current_time <= GameTimer.Instance.getWinTime(2))
			{
				dict.Add("result", "BRONZE"); 
			}
		}
		
		UnityEngine.Analytics.Analytics.CustomEvent("LEVEL_COMPLETED: ", dict); 
	}
	
	public void showLeaderboardLevel()
	{
		GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(GameService.getScoresID(MenuInGame.Instance.getLevelIndex()));
	}
	
	/// <summary>
	/// Maps level indexes 0 to 19 to leaderboard id strings and returns the text "null" for any
	/// other index.
	/// </summary>
	string getScoresID(int level)
	{
		switch(level)
		{
			case 0:return "LEADERBOARD_ID_LEVEL_00";
			case 1:return "LEADERBOARD_ID_LEVEL_01";
			case 2:return "LEADERBOARD_ID_LEVEL_02";
			case 3:return "LEADERBOARD_ID_LEVEL_03";
			case 4:return "LEADERBOARD_ID_LEVEL_04";
			
			case 5:return "LEADERBOARD_ID_LEVEL_05";
			case 6:return "LEADERBOARD_ID_LEVEL_06";
			case 7:return "LEADERBOARD_ID_LEVEL_07";
			case 8:return "LEADERBOARD_ID_LEVEL_08";
			case 9:return "LEADERBOARD_ID_LEVEL_09";
			
			case 10:return "LEADERBOARD_ID_LEVEL_10";
			case 11:return "LEADERBOARD_ID_LEVEL_11";
			case 12:return "LEADERBOARD_ID_LEVEL_12";
			case 13:return "LEADERBOARD_ID_LEVEL_13";
			case 14:return "LEADERBOARD_ID_LEVEL_14";
			
			case 15:return "LEADERBOARD_ID_LEVEL_15";
			case 16:return "LEADERBOARD_ID_LEVEL_16";
			case 17:return "LEADERBOARD_ID_LEVEL_17";
			case 18:return "LEADERBOARD_ID_LEVEL_18";
			case 19:return "LEADERBOARD_ID_LEVEL_19";
		}
		return "null";
	}
}
