/*
 * Switches between ground and air effects on trigger contact with anything not tagged playerShadow
 * or Player. Touching such a collider restarts the parent particle system and shrinks every
 * trail's start width by 0.1 per 0.05 seconds down to zero. Leaving one waits 0.4 seconds, then
 * stops emission and widens the trails by 0.05 per step up to 0.5.
 */
using UnityEngine;

public class playerEnemy_isAir : MonoBehaviour {

	private ParticleSystem spr;
	[SerializeField]
	private TrailRenderer[] trails;

	private float trail_width;
	/// <summary>
	/// Never assigned, so it stays 0 and hiding ends at zero width.
	/// </summary>
	private float hide_trail;
	private float show_trail = .5f;

	void Awake()
	{
		spr = GetComponentInParent<ParticleSystem> ();
	}

	void OnTriggerEnter(Collider coll)
	{
		if (coll.tag != "playerShadow" && coll.tag != "Player" ) 
		{
			groundParticle ();
		}
	}

	void OnTriggerExit(Collider coll)
	{
		if (coll.tag != "playerShadow" && coll.tag != "Player" ) 
		{
			inAirParticle ();
		}
	}

	void inAirParticle()
	{
		CancelInvoke ("show_particle");
		CancelInvoke ("hide_particle");
		trail_width = trails [0].startWidth;
		InvokeRepeating ("show_particle", 0.4f, 0.05f);
	}

	void show_particle()
	{
		spr.Stop (false, ParticleSystemStopBehavior.StopEmitting);
		// Only the first trail's width is checked, and all trails are set to the same value.
		if (trails [0].startWidth < show_trail) {
			trail_width += 0.05f;
			for (int i = 0; i < trails.Length; i++) {
				trails [i].startWidth = trail_width;
			}
		} else {
			CancelInvoke ("show_particle");
			for (int i = 0; i < trails.Length; i++) {
				trails [i].startWidth = show_trail;
			}
		}
	}

	void groundParticle()
	{
		CancelInvoke ("show_particle");
		CancelInvoke ("hide_particle");
		spr.Play (false);
		trail_width = trails [0].startWidth;
		InvokeRepeating ("hide_particle", 0f, 0.05f);
	}

	void hide_particle()
	{
		if (trail_width > hide_trail) {
			trail_width -= 0.1f;
			for (int i = 0; i < trails.Length; i++) {
				trails [i].startWidth = trail_width;
			}
		} else {
			CancelInvoke ("hide_particle");
			for (int i = 0; i < trails.Length; i++) {
				trails [i].startWidth = hide_trail;
			}
		}
	}
}
