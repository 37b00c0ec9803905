/*
 * Sets a SphereCollider's radius for a protection effect from a pickup (setActivity) or an ability
 * (setAbility), with a saved isPrt flag set to 1 while it is active. One second after Start, and
 * whenever protection ends, the radius returns to a saved stop_speed value. That value comes from
 * slot 28 on non-zero levels with spec off and from slot 27 otherwise. isActivity and isAbility
 * let ending one source leave the effect in place while the other still runs.
 */
using UnityEngine;

public class player_protected : MonoBehaviour {

	public SphereCollider col;
	private bool isActivity;
	private bool isAbility;

	public static player_protected Instance
	{
		get; private set;
	}

	void Awake()
	{
		Instance = this;
	}

	void Start () 
	{
		Invoke ("setStopSpeed", 1);
		enabled = false;
	}

	void setStopSpeed()
	{
		if (MenuInGame.Instance.getLevelIndex () != 0 && !ReadyManager.Instance.getSpecOn ()) {
			col.radius = float.Parse (SavingManager.getData (28, "stop_speed"));
		} else {
			col.radius = float.Parse (SavingManager.getData (27, "stop_speed"));
		}
	}

	public void setActivity()
	{
		
		CancelInvoke ("stopActivity");
		isActivity = true;

		CameraFollow.Instance.setShakeView (1.5f);
		player_boom.Instance.setAbil1 ();

		if (!isAbility) {
			SavingManager.setData (0, "isPrt", "1");
			col.radius = float.Parse (SavingManager.getData (0, "getPrt"));
		}

		Invoke ("stopActivity", 5 * float.Parse(SavingManager.getData(1,"mul2")));
	}

	public void setAbility()
	{
		CancelInvoke ("stopAbility");

		AudioManager.Instance.playItemProtected ();

		isAbility = true;
		CameraFollow.Instance.setShakeView (1.5f);
		player_boom.Instance.setAbil1 ();

		if (!isActivity) {
			SavingManager.setData (0, "isPrt", "1");
			col.radius = float.Parse (SavingManager.getData (0, "getPrt"));
			// With the ability the final radius is 100, replacing the value just read.
			col.radius = 100;
		}

		Invoke ("stopAbility", float.Parse(SavingManager.getData(28,"abil_time")) );
	}

	public void stopActivity ()
	{
		if (!isAbility) {
			enabled = false;
			player_boom.Instance.Stop1 ();
			setStopSpeed ();
			SavingManager.setData (0, "isPrt", "0");
			AudioManager.Instance.stopItemProtected ();
		}
		isActivity = false;
	}

	public void stopAbility()
	{
		if (!isActivity) {
			enabled = false;
			player_boom.Instance.Stop1 ();
			setStopSpeed ();
			SavingManager.setData (0, "isPrt", "0");
			AudioManager.Instance.stopItemProtected ();
		}
		isAbility = false;
	}
}
