/*
 * Jump boost for the player from a pickup (setActivity) or an ability (setAbility). Only
 * setActivity enables FixedUpdate, which pushes up 15 units of velocity per step for 0.35 seconds
 * times the saved mul2. setAbility only triggers effects and player_abil2. Each stop keeps the
 * shared particle effect running while the other source is still active.
 */
using UnityEngine;

public class player_jump : MonoBehaviour {

	private Rigidbody player_rb;
	private Vector3 movement;
	private bool isActivity, isAbility;

	public static player_jump Instance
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

	public void setActivity()
	{
		CancelInvoke ("stopActivity");
		isActivity = true;

		CameraFollow.Instance.setShakeView (1.5f);
		player_boom.Instance.setAbil2 ();

		movement.Set (0,15f,0);
		enabled = true;
		Invoke ("stopActivity", 0.35f * float.Parse(SavingManager.getData(1,"mul2")));
	}

	public void setAbility()
	{
		CancelInvoke ("stopAbility");
		AudioManager.Instance.playItemJump ();

		isAbility = true;
		CameraFollow.Instance.setShakeView (1.5f);
		player_boom.Instance.setAbil2 ();
		player_abil2.Instance.setAbility ();

		Invoke ("stopAbility", float.Parse(SavingManager.getData(29,"abil_time")) );
	}

	public void stopActivity ()
	{
		if (!isAbility) 
		{
			player_boom.Instance.Stop2 ();
		}
		enabled = false;

		isActivity = false;
	}

	public void stopAbility()
	{
		if (!isActivity) 
		{
			player_boom.Instance.Stop2 ();
		}
		player_abil2.Instance.stopAbility();
		isAbility = false;
	}

	void FixedUpdate()
	{
		// Scaling by fixedDeltaTime / 0.02 keeps the push per second steady if the physics step
		// changes; at a 0.01 step each call adds 7.5.
		player_rb.AddForce(movement * (Time.fixedDeltaTime / expectedTimestep), ForceMode.VelocityChange);
	}

	const float expectedTimestep = 0.02f;
}
