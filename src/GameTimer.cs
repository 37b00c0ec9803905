/*
 * Drives a level's run clock and its goal display. The run clock counts up from a start moment
 * saved in slot 0 under "delta". The goal digits show the next target time and change colour as
 * each target passes. invokeStart loads the targets for the current mode: enemy, teleport special,
 * other special, or the normal ladder of player best, gold, silver and bronze. StartTimer or
 * restoreCheckpointTimer then schedules Invoke callbacks that step the goal down that ladder, play
 * the last-seconds warning and end the run; cancelTimer stops all of them.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTimer : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so other scripts reach this timer through it.
	/// </summary>
	static public GameTimer Instance { get; private set; }

	private bool isNewTime, isNewMedal, timeChange, isGameOver, isBreakPointDone, restoredTime, checkpointTimer;
	/// <summary>
	/// Cached digits of the run clock and the goal display; lastCount counts warning ticks.
	/// </summary>
	private int int_min, int_sec1, int_sec2, goal_int_min, goal_int_sec1, goal_int_sec2, lastCount;
	/// <summary>
	/// delta is the level-load time at which the run clock started; timer_time is the elapsed time
	/// last computed by updateTimer.
	/// </summary>
	private float delta, timer_time;
	/// <summary>
	/// checkpoint_time is the elapsed time credited at the restored checkpoint; checkpoint_time2
	/// holds the second checkpoint's value until a restore copies it over.
	/// </summary>
	private float goal_time, checkpoint_time, checkpoint_time2;
	/// <summary>
	/// Target times in seconds, read from the level's save slot; a lower value is a better result.
	/// </summary>
	private float time_player, time_gold, time_silver, time_bronze;

	private Image min;
	public Image sec1, sec2, dot, goal_min, goal_sec1, goal_sec2, goal_sep1, goal_sep2, goal_dot;
	public Color32 color_player, color_gold, color_silver, color_bronze, color_enemy;
	public Animator anim_timer;

	 void Awake ()
	{
		Instance = this;
		// The minutes digit is the Image on this object; the other digits are assigned in the
		// inspector.
		min = GetComponent<Image> ();
	}

	void Start ()
	{
		// Target times are read 0.1 s after Start, through other managers' Instance properties.
		Invoke ("invokeStart", 0.1f);
	}

	private void invokeStart ()
	{
		// Enemy mode: the only target is the saved player best.
		if (ReadyManager.Instance.getEnmOn ()) {
			time_player = float.Parse (SavingManager.getData (MenuInGame.Instance.getLevelIndex () + 7, "time"));
			goal_time = time_player;

			updateGoalTimer ();
		} else if (ReadyManager.Instance.getSpecOn ()) {
			// Teleport missions read the level's "t2" value into time_bronze as the time limit and
			// colour the goal digits with color_enemy.
			if (SpecialMission.Instance.getMissionType () == SpecialMission.missionType.teleport) {
				time_bronze = float.Parse (SavingManager.getData (MenuInGame.Instance.getLevelIndex () + 7, "t2"));
				goal_time = time_bronze;

				goal_min.color = color_enemy;
				goal_sec1.color = color_enemy;
				goal_sec2.color = color_enemy;
				goal_sep1.color = color_enemy;
				goal_sep2.color = color_enemy;
				goal_dot.color = color_enemy;

				updateGoalTimer ();
			} else {
				// Other special missions show neither clock.
				timeGoalHide ();
				timeHide ();
			}
		} else {
			time_player = float.Parse (SavingManager.getData (MenuInGame.Instance.getLevelIndex () + 7, "time"));
			time_gold = float.Parse (SavingManager.getData (MenuInGame.Instance.getLevelIndex () + 7, "t1"));
			time_silver = float.Parse (SavingManager.getData (MenuInGame.Instance.getLevelIndex () + 7, "t2"));
			time_bronze = float.Parse (SavingManager.getData (MenuInGame.Instance.getLevelIndex () + 7, "t3"));

			// If the player's best beats gold, it is shown first, and timePlayerEnd later switches
			// the goal to gold; otherwise gold is shown at once. Example: best 40, gold 45 gives
			// goal 40, switching to gold at 40 s.
			if (time_player < time_gold) {
				goal_time = time_player;
				updateGoalTimer ();
			} else {
				goal_time = time_gold;
				// timeChange makes this immediate timePlayerEnd call skip its sound.
				timeChange = true;
				timePlayerEnd ();
			}
		}
	}

	public void gameOverTimer ()
	{
		// isGameOver is read by shouldRecord.
		isGameOver = true;
		cancelTimer ();
	}

	public void saveCheckpointTimer ()
	{
		if (MenuInGame.Instance.getCheckpointIndex () == 1) {
			// Elapsed run time at the first checkpoint: the current time minus the start stored
			// under "delta".
			checkpoint_time = Time.timeSinceLevelLoad - float.Parse (SavingManager.getData (0, "delta"));
		} else if (MenuInGame.Instance.getCheckpointIndex () == 2) {
			if (restoredTime) {
				// After a restore, "delta" holds the restore moment, so the first checkpoint's
				// credited time is added back. Example: checkpoint 1 at 25 s, then a restore, then
				// 20 more seconds to checkpoint 2 gives 45 s.
				checkpoint_time2 = Time.timeSinceLevelLoad - float.Parse (SavingManager.getData (0, "delta")) + checkpoint_time;
			} else {
				checkpoint_time2 = Time.timeSinceLevelLoad - float.Parse (SavingManager.getData (0, "delta"));
			}
		}

		// Remembers whether the goal digits were visible, so a restore can show them again.
		if (goal_min.enabled) {
			checkpointTimer = true;
		} else {
			checkpointTimer = false;
		}
	}

	public void restoreCheckpointTimer ()
	{
		// Restarts the last-seconds warning count.
		lastCount = 0;

		if (MenuInGame.Instance.getCheckpointIndex () == 2) {
			// From here on, checkpoint_time is the time credited at the latest checkpoint.
			checkpoint_time = checkpoint_time2;
		}

		// Each callback is rescheduled for the time left after the checkpoint; targets already
		// passed get none.
		if (ReadyManager.Instance.getEnmOn ()) {
			if (time_player > checkpoint_time) {
				Invoke ("timeEnemyEnd", time_player - checkpoint_time);

				goal_time = time_player;

				goal_min.color = color_player;
				goal_sec1.color = color_player;
				goal_sec2.color = color_player;
				goal_sep1.color = color_player;
				goal_sep2.color = color_player;
				goal_dot.color = color_player;

				updateGoalTimer ();
			}
		} else if (ReadyManager.Instance.getSpecOn ()) {
			if (SpecialMission.Instance.getMissionType () == SpecialMission.missionType.teleport) {
				// Warning ticks begin 3 s before the limit, as in StartTimer.
				if (time_bronze - 3 > checkpoint_time) {
					InvokeRepeating ("setLastSeconds", time_bronze - 3 - checkpoint_time, 1);
				}

				if (time_bronze > checkpoint_time) {
					Invoke ("gameEndOver", time_bronze - checkpoint_time);

					goal_time = time_bronze;

					goal_min.color = color_enemy;
					goal_sec1.color = color_enemy;
					goal_sec2.color = color_enemy;
					goal_sep1.color = color_enemy;
					goal_sep2.color = color_enemy;
					goal_dot.color = color_enemy;

					updateGoalTimer ();
				}
			} else {
				// Non-teleport special missions only reset the start point and keep both clocks
				// hidden; no updateTimer repeat is started.
				SavingManager.setData (0, "delta", Time.timeSinceLevelLoad.ToString ("F2"));
				delta = float.Parse (SavingManager.getData (0, "delta"));

				timeGoalHide ();
				timeHide ();

				isGameOver = false;
				isBreakPointDone = false;
				restoredTime = true;

				return;
			}
		} else {
			// Picks the best target not yet passed at the checkpoint, in ladder order. Example:
			// gold 60, silver 80, checkpoint 70 gives silver as the goal, and timeSilverEnd fires
			// in 10 s.
			if (time_player < time_gold && time_player > checkpoint_time) {
				goal_time = time_player;

				goal_min.color = color_player;
				goal_sec1.color = color_player;
				goal_sec2.color = color_player;
				goal_sep1.color = color_player;
				goal_sep2.color = color_player;
				goal_dot.color = color_player;

				updateGoalTimer ();
			} else if (time_gold > checkpoint_time) {
				goal_time = time_gold;

				goal_min.color = color_gold;
				goal_sec1.color = color_gold;
				goal_sec2.color = color_gold;
				goal_sep1.color = color_gold;
				goal_sep2.color = color_gold;
				goal_dot.color = color_gold;

				updateGoalTimer ();
			}	
			
			else if (time_silver > checkpoint_time) {
				goal_time = time_silver;

				goal_min.color = color_silver;
				goal_sec1.color = color_silver;
				goal_sec2.color = color_silver;
				goal_sep1.color = color_silver;
				goal_sep2.color = color_silver;
				goal_dot.color = color_silver;

				updateGoalTimer ();
			} 
			
			else if (time_bronze > checkpoint_time) {
				goal_time = time_bronze;

				goal_min.color = color_bronze;
				goal_sec1.color = color_bronze;
				goal_sec2.color = color_bronze;
				goal_sep1.color = color_bronze;
				goal_sep2.color = color_bronze;
				goal_dot.color = color_bronze;

				updateGoalTimer ();
			}

			// The player-best step applies only when the player's best was shown ahead of gold.
			if (goal_time != time_gold && time_player > checkpoint_time) {
				Invoke ("timePlayerEnd", time_player - checkpoint_time);
			}

			if (time_gold > checkpoint_time) {
				Invoke ("timeGoldEnd", time_gold - checkpoint_time);
			}

			if (time_silver > checkpoint_time) {
				Invoke ("timeSilverEnd", time_silver - checkpoint_time);
			}

			if (time_bronze > checkpoint_time) {
				Invoke ("gameEnd", time_bronze - checkpoint_time);
			}
			if (time_bronze - 3 > checkpoint_time) {
				InvokeRepeating ("setLastSeconds", time_bronze - 3 - checkpoint_time, 1);
			}
		}

		// The run clock restarts from now; updateTimer adds checkpoint_time back because
		// restoredTime is set below.
		SavingManager.setData (0, "delta", Time.timeSinceLevelLoad.ToString ("F2"));
		delta = float.Parse (SavingManager.getData (0, "delta"));
		// Shows again the goal digits that were visible when the checkpoint was saved but are
		// hidden now.
		if (checkpointTimer && !goal_min.enabled) {
			restoreTimer ();
		}

		isGameOver = false;
		isBreakPointDone = false;
		restoredTime = true;

		// Refreshes the run clock four times a second, starting at once.
		InvokeRepeating ("updateTimer", 0, 0.25f);
	}

	public bool isCheckpointRestored ()
	{
		return restoredTime;
	}

	public float returnCheckpointTime ()
	{
		return checkpoint_time;
	}

	public void finishTimer ()
	{
		if (restoredTime) {
			// The final time is written with two decimals plus an appended "0"; for example, 52.37
			// s becomes "52.370".
			SavingManager.setData (0, "time", (Time.timeSinceLevelLoad - float.Parse (SavingManager.getData (0, "delta")) + checkpoint_time).ToString ("F2") + "0");
		} else {
			SavingManager.setData (0, "time", (Time.timeSinceLevelLoad - float.Parse (SavingManager.getData (0, "delta"))).ToString ("F2") + "0");
		}

		// Only a time lower than the level's stored "time" counts as a new best.
		if (float.Parse (SavingManager.getData (0, "time")) < float.Parse (SavingManager.getData (MenuInGame.Instance.getLevelIndex () + 7, "time"))) {
			isNewTime = true;

			// getMedalIndex reads the stored best, so calling it before and after the overwrite
			// gives the old and the new medal; a smaller index is a better medal.
			int lastIndex = getMedalIndex ();

			// The previous best is kept under "lvl_time_old" in the dec data.
			SavingManager.setDecData (0, "lvl_time_old", SavingManager.getData (MenuInGame.Instance.getLevelIndex () + 7, "time"));

			SavingManager.setData (MenuInGame.Instance.getLevelIndex () + 7, "time", SavingManager.getData (0, "time"));

			int newIndex = getMedalIndex ();

			if (newIndex < lastIndex) {
				isNewMedal = true;
			}
		}

		cancelTimer ();
	}

	public void setBreakPointDone ()
	{
		isBreakPointDone = true;
	}

	/// <summary>
	/// After a game over, the result depends on stored values compared with "999" and on
	/// isBreakPointDone. After a finish, collect missions need more items than the goal or a "spec"
	/// value of "0". Other special missions always record, and normal runs record only a new best.
	/// </summary>
	public bool shouldRecord ()
	{
		if (isGameOver) {
			if (ReadyManager.Instance.getSpecOn ()) {
				if (SavingManager.getData (MenuInGame.Instance.getLevelIndex () + 7, "spec") == "0") {
					if (SavingManager.getDecData (MenuInGame.Instance.getLevelIndex () + 23, "time") == "999") {
						return true;
					} else {
						return isBreakPointDone;
					}
				} else {
					return false;
				}
			} else {
				if (SavingManager.getData (MenuInGame.Instance.getLevelIndex () + 7, "time") == "999") {
					if (SavingManager.getDecData (MenuInGame.Instance.getLevelIndex () + 3, "time") == "999") {
						return true;
					} else {
						return isBreakPointDone;
					}
				} else {
					return false;
				}
			}
		} else {
			if (ReadyManager.Instance.getSpecOn ()) {
				if (SpecialMission.Instance.getMissionType () == SpecialMission.missionType.collect) {
					if (IngameScores.Instance.getSpecCount () > SpecialMission.Instance.getSpecGoal ()) {
						return true;
					} else {
						if (SavingManager.getData (MenuInGame.Instance.getLevelIndex () + 7, "spec") == "0") {
							return true;
						} else {
							return false;
						}
					}
				} else {
					return true;
				}
			} else {
				return isNewTime;
			}
		}
	}

	public bool shouldNewMedal ()
	{
		return isNewMedal;
	}

	/// <summary>
	/// Cancels every scheduled callback by name; a name with nothing pending is simply ignored.
	/// </summary>
	public void cancelTimer ()
	{
		CancelInvoke ("updateTimer");

		CancelInvoke ("timeEnemyEnd");
		CancelInvoke ("setLastSeconds");
		CancelInvoke ("gameEndOver");

		CancelInvoke ("timePlayerEnd");
		CancelInvoke ("timeGoldEnd");
		CancelInvoke ("timeSilverEnd");
		CancelInvoke ("gameEnd");
	}

	/// <summary>
	/// 0 gives gold, 1 silver and 2 bronze; any other index gives 0.
	/// </summary>
	public float getWinTime (int x)
	{
		switch (x) {
		case 0:
			return time_gold;
		case 1:
			return time_silver;
		case 2:
			return time_bronze;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Ranks the stored best: 0 gold, 1 silver, 2 bronze, 3 none; a time equal to a limit still
	/// earns that medal. Example: gold 45, silver 60 and a best of 50 give 1.
	/// </summary>
	public int getMedalIndex ()
	{
		if (float.Parse (SavingManager.getData (MenuInGame.Instance.getLevelIndex () + 7, "time")) <= time_gold) {
			return 0;
		} else if (float.Parse (SavingManager.getData (MenuInGame.Instance.getLevelIndex () + 7, "time")) <= time_silver) {
			return 1;
		} else if (float.Parse (SavingManager.getData (MenuInGame.Instance.getLevelIndex () + 7, "time")) <= time_bronze) {
			return 2;
		} else {
			return 3;
		}
	}

	/// <summary>
	/// Begins the run by scheduling callbacks relative to now, saving the start under "delta" and
	/// starting the clock. It relies on the targets loaded by invokeStart.
	/// </summary>
	public void StartTimer ()
	{
		if (ReadyManager.Instance.getEnmOn ()) {
			Invoke ("timeEnemyEnd", time_player);
		} else if (ReadyManager.Instance.getSpecOn ()) {
			if (SpecialMission.Instance.getMissionType () == SpecialMission.missionType.teleport) {
				// Example: a bronze limit of 90 gives warning ticks at 87, 88 and 89 s and the end
				// at 90 s.
				InvokeRepeating ("setLastSeconds", time_bronze - 3, 1);
				Invoke ("gameEndOver", time_bronze);
			} else {
				SavingManager.setData (0, "delta", Time.timeSinceLevelLoad.ToString ("F2"));
				delta = float.Parse (SavingManager.getData (0, "delta"));

				return;
			}
		} else {
			if (goal_time != time_gold) {
				Invoke ("timePlayerEnd", time_player);
			}

			Invoke ("timeGoldEnd", time_gold);
			Invoke ("timeSilverEnd", time_silver);

			Invoke ("gameEnd", time_bronze);
			InvokeRepeating ("setLastSeconds", time_bronze - 3, 1);
		}

		SavingManager.setData (0, "delta", Time.timeSinceLevelLoad.ToString ("F2"));
		delta = float.Parse (SavingManager.getData (0, "delta"));
		
		InvokeRepeating ("updateTimer", 0, 0.25f);
	}

	/// <summary>
	/// Each tick plays the sound and the pulse animation; after the third tick it cancels its own
	/// repeat.
	/// </summary>
	private void setLastSeconds ()
	{
		AudioManager.Instance.playTimeLast ();
		anim_timer.Play ("last_time");

		lastCount++;

		if (lastCount == 3) {
			CancelInvoke ("setLastSeconds");
		}
	}

	public float getTimerTime ()
	{
		return timer_time;
	}

	/// <summary>
	/// Example: 125.7 s gives minutes 2, tens (5.7 / 10) 0 and units 5, shown as "2:05". A sprite
	/// is set only when its digit differs from the cached value, which starts at 0.
	/// </summary>
	private void updateTimer ()
	{
		if (restoredTime) {
			timer_time = Time.timeSinceLevelLoad - delta + checkpoint_time;
		} else {
			timer_time = Time.timeSinceLevelLoad - delta;
		}

		if (int_min != (int)(timer_time / 60)) {
			int_min = (int)(timer_time / 60);
			min.sprite = NumbersManager.Instance.getSprite (int_min);
		}

		if (int_sec1 != (int)(timer_time % 60 / 10)) {
			int_sec1 = (int)(timer_time % 60 / 10);
			sec1.sprite = NumbersManager.Instance.getSprite (int_sec1);
		}

		if (int_sec2 != (int)(timer_time % 10)) {
			int_sec2 = (int)(timer_time % 10);
			sec2.sprite = NumbersManager.Instance.getSprite (int_sec2);
		}
	}

	/// <summary>
	/// Enemy mode: once the player best has passed, the goal display animates out and is disabled a
	/// second later.
	/// </summary>
	private void timeEnemyEnd ()
	{
		AudioManager.Instance.playTimeChange ();
		anim_timer.Play ("timer_hide");
		Invoke ("timeGoalHide", 1f);
	}

	private void timeGameEnd ()
	{
		anim_timer.Play ("timer_hide");
		Invoke ("timeGoalHide", 1f);
	}

	/// <summary>
	/// The digits are disabled rather than destroyed, so restoreTimer can show them again.
	/// </summary>
	private void timeGoalHide ()
	{
		goal_min.enabled = false;
		goal_sec1.enabled = false;
		goal_sec2.enabled = false;
		goal_sep1.enabled = false;
		goal_sep2.enabled = false;
		goal_dot.enabled = false;
	}

	private void timeHide ()
	{
		min.enabled = false;
		sec1.enabled = false;
		sec2.enabled = false;
		dot.enabled = false;
	}

	private void restoreTimer ()
	{
		anim_timer.Play ("stay");

		goal_min.enabled = true;
		goal_sec1.enabled = true;
		goal_sec2.enabled = true;
		goal_sep1.enabled = true;
		goal_sep2.enabled = true;
		goal_dot.enabled = true;
	}

	/// <summary>
	/// Switches the goal to gold; the sound plays unless timeChange was set by invokeStart.
	/// </summary>
	private void timePlayerEnd ()
	{
		goal_time = time_gold;

		goal_min.color = color_gold;
		goal_sec1.color = color_gold;
		goal_sec2.color = color_gold;
		goal_sep1.color = color_gold;
		goal_sep2.color = color_gold;
		goal_dot.color = color_gold;

		updateGoalTimer ();

		if (!timeChange) {
			AudioManager.Instance.playTimeChange ();
		}
	}

	private void timeGoldEnd ()
	{
		goal_time = time_silver;

		goal_min.color = color_silver;
		goal_sec1.color = color_silver;
		goal_sec2.color = color_silver;
		goal_sep1.color = color_silver;
		goal_sep2.color = color_silver;
		goal_dot.color = color_silver;

		updateGoalTimer ();
		AudioManager.Instance.playTimeChange ();
	}

	private void timeSilverEnd ()
	{
		goal_time = time_bronze;

		goal_min.color = color_bronze;
		goal_sec1.color = color_bronze;
		goal_sec2.color = color_bronze;
		goal_sep1.color = color_bronze;
		goal_sep2.color = color_bronze;
		goal_dot.color = color_bronze;

		updateGoalTimer ();
		AudioManager.Instance.playTimeChange ();
	}

	private void updateGoalTimer ()
	{
		// Uses the same digit split as updateTimer, but sets all three sprites on every call.
		goal_int_min = (int)(goal_time / 60);
		goal_min.sprite = NumbersManager.Instance.getSprite (goal_int_min);

		goal_int_sec1 = (int)(goal_time % 60 / 10);
		goal_sec1.sprite = NumbersManager.Instance.getSprite (goal_int_sec1);

		goal_int_sec2 = (int)(goal_time % 10);
		goal_sec2.sprite = NumbersManager.Instance.getSprite (goal_int_sec2);

		anim_timer.Play ("update_timer");
	}

	/// <summary>
	/// Bronze limit in normal mode: plays the sound and hides the goal display, while the
	/// updateTimer repeat keeps running until cancelled.
	/// </summary>
	private void gameEnd ()
	{
		AudioManager.Instance.playTimeLeft ();
		timeGameEnd ();
	}

	/// <summary>
	/// The teleport limit has run out: hides the goal and calls MenuInGame's setGameOver with
	/// false.
	/// </summary>
	private void gameEndOver ()
	{
		AudioManager.Instance.playTimeLeft ();
		timeGoalHide ();
		MenuInGame.Instance.setGameOver (false);
	}
}
