/*
 * On touching a collider tagged water, turns on the player's water particles, water speed and
 * water sound, and turns all three off again on leaving it.
 */
using UnityEngine;

public class player_water : MonoBehaviour {

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "water") 
		{
			player_boom.Instance.setWater ();
			player_control.Instance.setWaterSpeed ();

			AudioManager.Instance.playWater ();
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (col.tag == "water")
		{
			player_boom.Instance.stopWater ();
			player_control.Instance.stopWaterSpeed ();

			AudioManager.Instance.stopWater ();
		}
	}
}
