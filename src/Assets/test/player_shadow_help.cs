/*
 * Shows a hint text over a backdrop material while a play counter, saved in slot 23 under key
 * shHelp, is below 7. showHelp starts a fade-in after 3 seconds and a fade-out after 5.5 seconds,
 * each stepping every 0.05 seconds. The fade-out deactivates the object once the text is fully
 * transparent.
 */
using UnityEngine;

public class player_shadow_help : MonoBehaviour {

	public static player_shadow_help Instance
	{
		get; private set;
	}

	private TextMesh text;
	public Material mat;
	private Color color;
	private float mat_alpha;

	void Awake()
	{
		Instance = this;
		text = this.GetComponentInChildren<TextMesh> ();
		mat.SetFloat ("_Alpha", 0);
	}

	public void showHelp()
	{
		// Counts 0–6 show the hint and add one. At 7 the counter is raised once to 8 and the
		// object is disabled, so every later call only disables it.
		int index = intParse.ParseFast(SavingManager.getDecData (23, "shHelp"));

		if (index < 7) {
			color = text.color;
			mat_alpha = 0;
			mat.SetFloat ("_Alpha", mat_alpha);
			InvokeRepeating ("show", 3, 0.05f);
			InvokeRepeating ("hide", 5.5f, 0.05f);

			index ++;
			SavingManager.setDecData (23, "shHelp", index.ToString ());
		} else {
			if (index == 7) {
				index++;
				SavingManager.setDecData (23, "shHelp", index.ToString ());
			}
			this.gameObject.SetActive (false);
		}
	}

	void show()
	{
		if (text.color.a < 1) {
			color.a += 0.025f;
			text.color = color;
		} else {
			color.a = 1;
			text.color = color;
			CancelInvoke ("show");
		}

		if (mat.GetFloat ("_Alpha") < 0.35f) {
			mat_alpha += 0.01f;
			mat.SetFloat ("_Alpha", mat_alpha);
		} else {
			mat_alpha = 0.35f;
			mat.SetFloat ("_Alpha", mat_alpha);
		}
	}

	void hide()
	{
		if (text.color.a > 0) {
			color.a -= 0.025f;
			text.color = color;
		} else {
			CancelInvoke ("hide");
			this.gameObject.SetActive (false);
		}

		if (mat.GetFloat ("_Alpha") > 0) {
			mat_alpha -= 0.01f;
			mat.SetFloat ("_Alpha", mat_alpha);
		} else {
			mat_alpha = 0;
			mat.SetFloat ("_Alpha", mat_alpha);
		}
	}
}
