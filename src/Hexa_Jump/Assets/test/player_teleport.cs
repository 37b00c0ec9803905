/*
 * Pushes the player forward along z for a time chosen from its current speed.
 */
using UnityEngine;

public class player_teleport : MonoBehaviour {

	private Rigidbody player_rb;
	private Vector3 movement;
	private float velocity;

	public static player_teleport Instance
	{
		get; private set;
	}

	void Awake()
	{
		Instance = this;
	}

	void Start () 
	{
		player_rb = GetComponent<Rigidbody>();
		enabled = false;
	}

	public void setTeleport()
	{
		CancelInvoke ("stopTeleport");

		velocity = player_rb.velocity.magnitude;

		// Reset Teleport Power
		if (enabled) 
		{
			enabled = false;
		}

		// Invoke  --->   stopTeleport()
		if (velocity < 331f) 
		{
			// Below 331 nothing happens and the push stays off. Above 600 it lasts 0.9 s, above
			// 400 0.6 s and above 330 0.3 s, so a speed of 500 gets 0.6 s.
			return;
		} else if (velocity > 600f) {
			Invoke ("stopTeleport", 0.9f);
		} else if (velocity > 400f) {
			Invoke ("stopTeleport", 0.6f);
		} else if (velocity > 330f) {
			Invoke ("stopTeleport", 0.3f);
		}

		// Set Teleport Power
		movement.Set (0, 0, 3000f);
		enabled = true;
	}

	void stopTeleport ()
	{
		enabled = false;
	}

	void FixedUpdate()
	{
		// Uses the default force mode, so the effect of 3000 depends on the body's mass.
		player_rb.AddForce(movement);
	}
}
