/*
 * Records the player's position every 0.25 seconds and saves the points with a count and an
 * elapsed time. On later runs it loads the saved points into the pl_record_obj transforms and
 * moves a SplineController along them. Start chooses plusIndex, schedules getRecording after 0.15
 * seconds and disables Update until startRecord or startRecordCheckpoint turns it on. A checkpoint
 * snapshots the point list and spline state for a restart, and lastRecord makes the next sample
 * end recording and possibly save.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerRecording : MonoBehaviour {

	public static PlayerRecording Instance
	{
		get; private set;
	}

	public SplineController spl_cont;

	public Transform[] pl_record_obj;

	private List<Vector3> pl_record = new List<Vector3> ();
	private List<Vector3> pl_record_checkpoint = new List<Vector3> ();

	private string rec_x, rec_y, rec_z;
	private bool isX = true;
	private Vector3 vector_value;

	private Vector3 break_vector;

	/// <summary>
	/// Time of the next sample, moved on by 0.25 after each sample. startRecord sets it to 0 so the
	/// very first Update already samples.
	/// </summary>
	private float rangeCurrentTime = 0.25f;
	private float updateCurrentTime, checkpointCurrentTime;
	private bool isY, isLast, isBreakPoint, isBreak, isCheckpoint;

	private int plusIndex;

	void Awake()
	{
		Instance = this;

		breakPoint_col = lastBreakPoint.GetComponent<BoxCollider> ();
	}

	void Start () 
	{
		if (SavingManager.getDecData (0,"isSpecOn") == "1") {
			plusIndex = 23;
		} else {
			plusIndex = 3;
		}

		Invoke ("getRecording", 0.15f);
		enabled = false;
	}

	public void startRecord()
	{
		rangeCurrentTime = 0f;
		enabled = true;

		// Any stored time other than 999 shows the hint and replays the saved path. With 999, only
		// interpolation on the spline is turned on.
		if (SavingManager.getDecData (MenuInGame.Instance.getLevelIndex () + plusIndex, "time") != "999") {
			
			player_shadow_help.Instance.showHelp ();
			go ();

		} else {
			spl_cont.enableInterpolation ();
		}
	}

	public void startRecordCheckpoint()
	{
		isLast = false;
		isBreak = false;
		breakPoint_col.enabled = true;

		// Reloads the ghost and restores the list to the checkpoint snapshot. Both timers then
		// resume from the checkpoint time, with the next sample 0.25 later.
		getRecording ();
		pl_record.Clear ();
		pl_record.InsertRange (0, pl_record_checkpoint);

		go ();
		updateCurrentTime = checkpointCurrentTime;
		rangeCurrentTime = updateCurrentTime + 0.25f;
		enabled = true;
	}

	public int getPlusIndex()
	{
		return plusIndex;
	}

	public void lastRecord()
	{
		isLast = true;
	}

	public void isBreakLast()
	{
		isBreak = true;
		break_vector = transform.position;
	}

	void Update()
	{
		updateCurrentTime += Time.deltaTime;

		// At most one sample is taken per frame, so after a long frame the following frames catch
		// up one 0.25 step at a time.
		if (updateCurrentTime >= rangeCurrentTime) 
		{
			rangeCurrentTime += 0.25f;

			if (isLast) 
			{
				stopRecord ();
			} else {
				pl_record.Add(this.transform.position);

				// Taken after this tick's point is added, so the snapshot includes it.
				if (isCheckpoint) {
					isCheckpoint = false;
					checkpointCurrentTime = updateCurrentTime;

					spl_cont.saveSplineCheckpoint ();

					pl_record_checkpoint.Clear ();
					pl_record_checkpoint.InsertRange (0, pl_record);

					MenuInGame.Instance.saveCheckpoint();
				}
			}
		}
	}
		
	public void setShadowChackpoint()
	{
		isCheckpoint = true;
	}

	private void stopRecord()
	{
		enabled = false;

		if (isBreak) {
			pl_record.Add (break_vector);
		} else {
			pl_record.Add(this.transform.position);
		}

		if (GameTimer.Instance.shouldRecord ()) {
			saveRecording ();
		}
	}

	public GameObject lastBreakPoint;
	private BoxCollider breakPoint_col;

	public void getRecording()
	{
		
		if (SavingManager.getDecData (MenuInGame.Instance.getLevelIndex() + plusIndex, "time") != "999") 
		{
			// isBreakPoint comes from slot level index + 7: key time equal to 999 when plusIndex
			// is 3, key spec equal to 0 otherwise. It places lastBreakPoint on the last loaded
			// point.
			if (plusIndex == 3) {
				if (SavingManager.getData ((MenuInGame.Instance.getLevelIndex () + 7), "time") == "999") {
					isBreakPoint = true;
				}
			} else {
				if (SavingManager.getData ((MenuInGame.Instance.getLevelIndex () + 7), "spec") == "0") {
					isBreakPoint = true;
				}
			}

			int count = intParse.ParseFast (SavingManager.getDecData (MenuInGame.Instance.getLevelIndex () + plusIndex, "count"));

			for (int i=0; i<count; i++) 
			{
				
				// Keys pad the index to three digits: 5 reads r005, 42 reads r042, 123 reads r123.
				if (i < 10) {
					setRecordingVector3 (SavingManager.getDecData (MenuInGame.Instance.getLevelIndex () + plusIndex, "r00"+i));
				} else if (i < 100) {
					setRecordingVector3 (SavingManager.getDecData (MenuInGame.Instance.getLevelIndex () + plusIndex, "r0"+i));
				} else {
					setRecordingVector3 (SavingManager.getDecData (MenuInGame.Instance.getLevelIndex () + plusIndex, "r"+i));
				}
				pl_record_obj [i].position = vector_value;

				if (isBreakPoint) {
					if (i == count - 1) {
						lastBreakPoint.transform.position = vector_value;

						lastBreakPoint.SetActive (true);
					}
				}

			}

		}

	}

	/// <summary>
	/// Splits x,y,z at its commas and parses each part with invariant culture into vector_value. x
	/// is collected directly, y by reading one character ahead and z by reading two ahead, so
	/// 1.5,2,-3 yields 1.5, 2 and -3.
	/// </summary>
	private void setRecordingVector3(string value)
	{
		rec_x = string.Empty;
		rec_y = string.Empty;
		rec_z = string.Empty;

		for (int i = 0; i<value.Length; i++){
			
			if (value [i]!= ',' && isX) {
				rec_x += value [i];
			} else {

				if (isX) {
					isX = false;
					isY = true;
				}

				if (value [i + 1] != ',' && isY) {
					rec_y += value [i + 1];
				} else {
					if (isY) {
						isY = false;
					}
					if (i + 2 < value.Length) {
						rec_z += value [i + 2];
					} else {
						i = value.Length;
					}
				}
			}
		}
		isX = true;
		isY = false;
		vector_value.Set (float.Parse(rec_x, System.Globalization.CultureInfo.InvariantCulture), float.Parse(rec_y, System.Globalization.CultureInfo.InvariantCulture), float.Parse(rec_z, System.Globalization.CultureInfo.InvariantCulture));
	}

	public void saveRecording()
	{
		string recording = string.Empty;
		string vectorString = string.Empty;
		int count = 0;

		foreach (Vector3 vec in pl_record) {
			vectorString = vec.ToString ();
			// Turns (1.5, 2.0, -3.0) into 1.5,2.0,-3.0 by dropping both parentheses and the space
			// after each comma, which is the form setRecordingVector3 reads back.
			vectorString = vectorString.Remove (0, 1);
			vectorString = vectorString.Remove (vectorString.IndexOf (",") + 1, 1);
			vectorString = vectorString.Remove (vectorString.IndexOf (", ") + 1, 1);
			vectorString = vectorString.Remove (vectorString.Length - 1, 1);

			if (count < 10) {
				recording += "r00" + count + "="+ vectorString + ";";
			} else if (count < 100) {
				recording += "r0" + count + "="+ vectorString + ";";
			} else {
				recording += "r" + count + "="+ vectorString + ";";
			}
			count++;
		}

		// Elapsed time is time since level load minus the saved delta, plus the checkpoint time
		// after a restore: 42.3 - 2 + 10 is stored as 50.30.
		if (GameTimer.Instance.isCheckpointRestored ()) 
		{
			recording += "count=" + count + ";time=" + (Time.timeSinceLevelLoad - float.Parse (SavingManager.getData (0, "delta")) 
				+ GameTimer.Instance.returnCheckpointTime ()).ToString("F2") + ";";
		} else {
			recording += "count=" + count + ";time=" + (Time.timeSinceLevelLoad - float.Parse (SavingManager.getData (0, "delta"))).ToString("F2") + ";";
		}

		SavingManager.setRecording (MenuInGame.Instance.getLevelIndex () + plusIndex, recording);
	}

	private void go()
	{
		spl_cont.Duration = float.Parse (SavingManager.getDecData (MenuInGame.Instance.getLevelIndex () + plusIndex, "time"));
		spl_cont.compareTransforms ();

		if (GameTimer.Instance.isCheckpointRestored ()) {
			spl_cont.FollowSplineCheckpoint ();
		} else {
			spl_cont.FollowSpline ();
		}
	}
}
