/*
 * Runs the pre-race countdown. setReady or setTrainingReady prepares menus, camera and audio, then
 * after one second count1, count2 and count3 fire a second apart, each swapping an off light for
 * its lit one. count3 releases the player, starts the timer and recording, and schedules stop one
 * second later; stopCount cancels any pending step.
 */
using UnityEngine;

//заставляет машину стартовать и ждать момента старта

public class start_place : MonoBehaviour {

	public static start_place Instance {
		get;
		private set;
	}

	public MeshRenderer ready1, 	ready2, 	ready3;
	public MeshRenderer ready1on,	ready2on,	ready3on;

	private bool isControl1;

	void Awake () {
		Instance = this;
	}

	void Start () {
		checkControl();
	}

	public void checkControl () {
		// This only sets the flag and never clears it; a saved control value of "1" later turns on
		// the mobile acceleration sound in count3.
		if (SavingManager.getDecData(0, "control") == "1") isControl1 = true;
	}

	public void setReady() {
		SkyFog.Instance.startAnimation();
		MenuInGame.Instance.setupEvent(false);
		ControlManager.Instance.menuState(1);
		AudioManager.Instance.playMusic();
		MenuInGame.Instance.cart_update();
		
		CanvSwitchGame.Instance.switch_page_go_fast(7, 0);


		CameraFollow.Instance.showReady();
		Invoke("count1", 1f);
	}

	public void setTrainingReady() {
		SkyFog.Instance.startAnimation();
		MenuInGame.Instance.setupEvent(false);
		ControlManager.Instance.menuState(1);
		MenuInGame.Instance.cart_update();
		
		CanvSwitchGame.Instance.switch_page_go_fast(99, 0);


		CameraFollow.Instance.showReady();

		ReadyManager.Instance.setReadyTrain();

		Invoke("count1", 1f);

		// Music volume is adjusted a moment after setup; unlike setReady, this path does not call
		// playMusic.
		Invoke("updateSound", 0.01f);
	}

	private void updateSound () {
		AudioManager.Instance.changeVolumeMusic();
	}

	void count1 () {
		ready1.enabled = false;
		ready1on.enabled = true;
		Invoke("count2", 1f);
	}
	void count2 () {
		ready2.enabled = false;
		ready2on.enabled = true;
		Invoke("count3", 1f);
	}
	void count3 () {
		ready3.enabled = false;
		ready3on.enabled = true;
		player_affect.Instance.setPlayerStart();
		player_affect.Instance.setKinematic(false);

		player_control.Instance.startSpr();
		player_control.Instance.enableCart1Spr();
		GameTimer.Instance.StartTimer();
		MenuInGame.Instance.showControlAnim();
		CameraFollow.Instance.stopAnimation();

		CameraFollow.Instance.setStartCamDamp(5f);

		Invoke("stop", 1f);

		PlayerRecording.Instance.startRecord();

		// Enemy help, the enemy start and its go sound run only when ReadyManager reports enemies
		// are on.
		if (ReadyManager.Instance.getEnmOn()) {
			player_enemy_help.Instance.showHelp();
			MenuInGame.Instance.startEnemy();
			AudioEnemyManager.Instance.playSoundGo();
		}
		
		player_control.Instance.sound_go_up();

		if (isControl1) player_control_mobile.Instance.startAccelSound();
	}

	void stop () {
		player_affect.Instance.stopPlayerAffect();
	}

	public void stopCount () {
		CancelInvoke("count1");
		CancelInvoke("count2");
		CancelInvoke("count3");
		CancelInvoke("stop");
	}

	public bool getControl1 () {
		return isControl1;
	}

}
