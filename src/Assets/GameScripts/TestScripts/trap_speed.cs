/*
 * Entering the trigger awards the saved ex_trap_speed amount as experience, adds it to the stored
 * exp total and raises the trap_speed count by one; leaving it ends the player effect.
 */
using UnityEngine;

public class trap_speed : MonoBehaviour {

	public void OnTriggerEnter () {
			int ex_get = intParse.ParseFast(SavingManager.getData(0, "ex_trap_speed"));
			IngameScoresShow.Instance.setExp(ex_get);
			SavingManager.setData(0, "exp", (intParse.ParseFast(SavingManager.getData(0, "exp")) + ex_get).ToString());
			SavingManager.setData(0, "trap_speed", (intParse.ParseFast(SavingManager.getData(0, "trap_speed")) + 1).ToString());
			IngameScores.Instance.updateEx();
	}

	public void OnTriggerExit () {
		player_affect.Instance.stopPlayerAffect();
	}

}
