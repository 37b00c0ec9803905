/*
 * Starts the enemy's water particles and water sound when its trigger enters a collider tagged
 * water, and stops both on exit.
 */
using UnityEngine;

public class playerEnemy_water : MonoBehaviour {

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "water") 
		{
			player_EnemyBoom.Instance.setWater ();
			AudioEnemyManager.Instance.playWater ();
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (col.tag == "water")
		{
			player_EnemyBoom.Instance.stopWater ();
			AudioEnemyManager.Instance.stopWater ();
		}
	}
}
