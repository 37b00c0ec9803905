/*
 * A finish trigger: the Player reaching it finishes the level, and an Enemy reaching it reports an
 * enemy finish and calls player_EnemyBoom's stopSpr.
 */
using UnityEngine;

public class GameFinish : MonoBehaviour {

	void OnTriggerEnter(Collider col) {
		if(col.tag == "Player") {
			GameScores.Instance.setFinish();
			
		} else if(col.tag == "Enemy") {
			GameScores.Instance.setFinishEnemy();
			player_EnemyBoom.Instance.stopSpr();
		}
	}
}
