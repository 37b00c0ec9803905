/*
 * Samples the object's position every 0.25 seconds, saves the points as one keyed text record for
 * the level, and loads a saved record back onto marker transforms. Left mouse release starts
 * sampling; right release, or a tick after lastRecord, stops it, adds the final position and
 * saves.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class PlayerRecordingTEST : MonoBehaviour {

	public static PlayerRecording Instance {
		get;
		private set;
	}

	public SplineController spl_cont;
	public Transform[] pl_record_obj;

	private List<Vector3> pl_record = new List<Vector3>();

	private string 	rec_x,
					rec_y,
					rec_z;
	private Vector3 vector_value;
	private bool 	isX = true,
					isY,
					isZ,
					isLast;

	private float 	startTime,
					stopTime;

	void Start () {
		Invoke("getRecording", 0.15f);
	}

	void Update () {

		// IsInvoking keeps a second left click from stacking another repeating sampler while one
		// is running.
		if (Input.GetMouseButtonUp(0) && !IsInvoking("recording")) {
			startRecord();
			Debug.Log("record is started");
		}
		if (Input.GetMouseButtonUp(1)) {
			stopRecord();
			Debug.Log("stop recording");
		}

	}

	public void startRecord () {
		InvokeRepeating("recording", 0f, 0.25f);
		startTime = Time.realtimeSinceStartup;
	}

	public void lastRecord () {
		isLast = true;
	}

	private void recording () {
		// Once lastRecord has set the flag, the next tick stops and saves instead of adding a
		// point.
		if (isLast) stopRecord();
		else pl_record.Add(transform.position);
	}

	private void stopRecord () {
		CancelInvoke("recording");
		stopTime = Time.realtimeSinceStartup;
		pl_record.Add(transform.position);
		saveRecording();
	}

	public void getRecording () {
		Debug.Log(SavingManager.getDecData(MenuInGame.Instance.getLevelIndex() + 3, "time"));
		// Each point c is read into vector_value and copied to pl_record_obj[c], so the array
		// needs at least as many entries as the stored count.
		for (int c = 0; c < intParse.ParseFast(SavingManager.getDecData(MenuInGame.Instance.getLevelIndex() + 3, "count")); c++) {
			// Keys are zero-padded to three digits to match saveRecording: 7 gives r007, 42 gives
			// r042, 123 gives r123.
			if (c < 10) setRecordingVector3(SavingManager.getDecData(MenuInGame.Instance.getLevelIndex() + 3, "r00" + c));
			else if (c < 100) setRecordingVector3(SavingManager.getDecData(MenuInGame.Instance.getLevelIndex() + 3, "r0" + c));
			else setRecordingVector3(SavingManager.getDecData(MenuInGame.Instance.getLevelIndex() + 3, "r" + c));
			pl_record_obj[c].position = vector_value;
		}
	}

	private void setRecordingVector3 (string value) {
		rec_x = string.Empty;
		rec_y = string.Empty;
		rec_z = string.Empty;
		// Index 1 skips the opening parenthesis. After the first comma, y and z are read at
		// offsets 2 and 4 from c to step over the comma-space separators. Reaching ')' ends the
		// loop and sets isX back to true for the next call, since the flags are fields.
		for (int c = 1; c < value.Length; c++) {
			if (value[c] != ',' && isX) {
				rec_x += value[c];
			} else {
				if (isX) {
					isX = false;
					isY = true;
				}
				if (value[c + 2] != ',' && isY) {
					rec_y += value[c + 2];
				} else {
					if (isY) {
						isY = false;
						isZ = true;
					}
					if (value[c + 4] != ')' && isZ) rec_z += value[c + 4];
					else {
						isX = true;
						isY = false;
						isZ = false;
						c = value.Length;
					}
					isY = false;
					isZ = true;
				}
			}
		}
		vector_value.Set(float.Parse(rec_x, CultureInfo.InvariantCulture), float.Parse(rec_y, CultureInfo.InvariantCulture), float.Parse(rec_z, CultureInfo.InvariantCulture));
	}

	public void saveRecording () {
		string value;
		int count = 0;
		value = getRecordName() + ":";
		foreach (Vector3 vec_value in pl_record) {
			if (count < 10) value += "r00" + count + "=" + vec_value + ";";
			else if (count < 100) value += "r0" + count + "=" + vec_value + ";";
			else value += "r" + count + "=" + vec_value + ";";
			count++;
		}
		value += "count=" + count + ";time=" + (stopTime - startTime) + ";" + "|";
		SavingManager.setRecording(MenuInGame.Instance.getLevelIndex(), value);
	}

	public string getRecordName () {
		return "level_rec_" + MenuInGame.Instance.getDoubleInt(MenuInGame.Instance.getLevelIndex());
	}

}
