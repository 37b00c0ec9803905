/*
 * Speed boost from a pickup (setActivity) or an ability (setAbility, setAbilityTime), with camera
 * speed, a camera shake every 0.5 seconds and particle effects. Only setActivity enables
 * FixedUpdate, which adds -0.25 to the z velocity every physics step for 2 seconds times the saved
 * mul2. isActivity and isAbility let each stop path leave the shared effects, sound and shake
 * running while the other source is still active.
 */
using UnityEngine;

public class player_speed : MonoBehaviour {

	private Rigidbody player_rb;
	private Vector3 movement;
	private bool isActivity, isAbility;

	public static player_speed Instance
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
		CancelInvoke ("shakePlayer");
		CancelInvoke ("stopActivity");
		isActivity = true;

		InvokeRepeating ("shakePlayer", 0f, .5f);

		player_boom.Instance.setAbil3 ();
		CameraFollow.Instance.setSpeed ();

		movement.Set (0,0,-.25f);
		enabled = true;
		Invoke ("stopActivity", 2f * float.Parse(SavingManager.getData(1,"mul2")));
	}

	public void setAbility()
	{
		AudioManager.Instance.playItemSpeed ();

		CancelInvoke ("shakePlayer");
		CancelInvoke ("stopAbility");
		isAbility = true;

		InvokeRepeating ("shakePlayer", 0f, .5f);

		player_boom.Instance.setAbil3 ();
		CameraFollow.Instance.setSpeed ();
		player_abil3.Instance.setAbility ();

		Invoke ("stopAbility", float.Parse(SavingManager.getData(30,"abil_time")) );
	}

	/// <summary>
	/// Starts the ability without shaking and without a scheduled stopAbility; it also cancels any
	/// pending one, so the ability lasts until stopAbility is called.
	/// </summary>
	public void setAbilityTime()
	{
		AudioManager.Instance.playItemSpeed ();

		CancelInvoke ("shakePlayer");
		CancelInvoke ("stopAbility");
		isAbility = true;

		player_boom.Instance.setAbil3 ();
		CameraFollow.Instance.setSpeed ();
		player_abil3.Instance.setAbility ();
	}

	void shakePlayer()
	{
		CameraFollow.Instance.setShakeView (1.5f);
	}

	public void stopActivity ()
	{
		if (!isAbility) {
			player_boom.Instance.Stop3 ();
			CameraFollow.Instance.stopSpeed ();
			AudioManager.Instance.stopItemSpeed ();
		}
		enabled = false;

		isActivity = false;

		if (!isAbility) { CancelInvoke ("shakePlayer"); }
	}

	public void stopAbility()
	{
		if (!isActivity) {
			player_boom.Instance.Stop3 ();
			CameraFollow.Instance.stopSpeed ();
			AudioManager.Instance.stopItemSpeed ();
		}
		player_abil3.Instance.stopAbility();
		isAbility = false;

		if (!isActivity) { CancelInvoke ("shakePlayer"); }
	}

	void FixedUpdate()
	{
		// Unlike the jump, the change is not scaled by the timestep and is applied once per
		// physics step.
		player_rb.AddForce(movement, ForceMode.VelocityChange);
	}
}
