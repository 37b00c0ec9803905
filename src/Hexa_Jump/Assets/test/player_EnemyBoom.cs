/*
 * Holds the enemy's particle effects behind a static Instance. setAbil1, setAbil2 and setAbil3
 * restart their system and schedule its stop after 5.5, 1.5 and 2 seconds. Each cancels any
 * pending stop first, so a repeat call extends the effect. Stop1 and Stop3 also stop the matching
 * enemy sounds.
 */
using UnityEngine;

public class player_EnemyBoom : MonoBehaviour {

	public static player_EnemyBoom Instance
	{
		get; private set;
	}

	public ParticleSystem spr1, spr2, spr3, spr_water, spr_gold, spr_star, spr;

	void Awake()
	{
		Instance = this;
	}

	public void startSpr()
	{
		spr.Play (false);
	}

	public void stopSpr()
	{
		spr.Stop (false, ParticleSystemStopBehavior.StopEmitting);
	}

	public void setAbil1()
	{
		if (spr1.isPlaying) {
			spr1.Stop ();
		}
		spr1.Play ();
		CancelInvoke ("Stop1");
		Invoke ("Stop1", 5.5f);
	}

	public void setAbil2()
	{
		if (spr2.isPlaying) {
			spr2.Stop ();
		}
		spr2.Play ();
		CancelInvoke ("Stop2");
		Invoke ("Stop2", 1.5f);
	}

	public void setAbil3()
	{
		if (spr3.isPlaying) {
			spr3.Stop ();
		}
		spr3.Play ();
		CancelInvoke ("Stop3");
		Invoke ("Stop3", 2f);
	}

	public void setGold()
	{
		if (spr_gold.isPlaying) {
			spr_gold.Stop ();
		}
		spr_gold.Play ();
	}

	public void setStar()
	{
		if (spr_star.isPlaying) {
			spr_star.Stop ();
		}
		spr_star.Play ();
	}

	public void Stop1()
	{
		spr1.Stop ();
		AudioEnemyManager.Instance.stopItemProtected ();
	}

	public void Stop2()
	{
		spr2.Stop ();
	}

	public void Stop3()
	{
		spr3.Stop ();
		AudioEnemyManager.Instance.stopItemSpeed ();
	}

	public void setWater()
	{
		spr_water.Play ();
	}

	/// <summary>
	/// Stops every ability and water effect, then restarts spr, which is otherwise run by startSpr
	/// and stopSpr.
	/// </summary>
	public void stopAllEffects()
	{
		Stop1 ();
		Stop2 ();
		Stop3 ();
		stopWater ();
		startSpr ();
	}

	public void stopWater()
	{
		// Passing true includes child systems, and StopEmitting lets particles already emitted
		// finish.
		spr_water.Stop (true, ParticleSystemStopBehavior.StopEmitting);
	}
}
