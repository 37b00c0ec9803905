/*
 * Fades two materials when a collider tagged Player enters or leaves this trigger. Entering fades
 * them toward the hide values and leaving fades them toward the show values. Each change cancels
 * any running fade and takes both materials' current _Alpha as its start. It then repeats show or
 * hide every 0.05 seconds until the first material passes its target, when both materials are
 * snapped to their end values.
 */
using UnityEngine;

public class player_enemy_visibility : MonoBehaviour {

	[SerializeField]
	private Material[] mat;

	private float mat_alpha;
	private float mat_alpha_normal;
	private float hide_alpha = 0.05f;
	private float show_alpha = 1f;

	private float hide_alpha_normal = 0.05f;
	private float show_alpha_normal = 0.7f;

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player") 
		{
			hideShadow ();
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (col.tag == "Player") 
		{
			showShadow ();
		}
	}

	private void showShadow()
	{
		CancelInvoke ("show");
		CancelInvoke ("hide");

		mat_alpha = mat [0].GetFloat ("_Alpha");
		mat_alpha_normal = mat [1].GetFloat ("_Alpha");
		InvokeRepeating ("show", 0f, 0.05f);
	}

	private void hideShadow()
	{
		CancelInvoke ("show");
		CancelInvoke ("hide");

		mat_alpha = mat [0].GetFloat ("_Alpha");
		mat_alpha_normal = mat [1].GetFloat ("_Alpha");
		InvokeRepeating ("hide", 0f, 0.05f);
	}

	void show()
	{
		// Only the first material decides when to stop. The second is clamped to 0.05–0.7, so it
		// can reach its bound sooner and then stays there.
		if (mat [0].GetFloat ("_Alpha") < show_alpha) {
			
			mat_alpha += 0.02f;
			mat_alpha_normal = Mathf.Clamp (mat_alpha_normal + 0.02f, hide_alpha_normal, show_alpha_normal);

			mat [0].SetFloat ("_Alpha", mat_alpha);
			mat [1].SetFloat ("_Alpha", mat_alpha_normal);
		} else {
			CancelInvoke ("show");
			mat [0].SetFloat ("_Alpha", show_alpha);
			mat [1].SetFloat ("_Alpha", show_alpha_normal);
		}
	}

	void hide()
	{
		if (mat [0].GetFloat ("_Alpha") > hide_alpha) {
			
			mat_alpha -= 0.02f;
			mat_alpha_normal = Mathf.Clamp (mat_alpha_normal - 0.02f, hide_alpha_normal, show_alpha_normal);

			mat [0].SetFloat ("_Alpha", mat_alpha);
			mat [1].SetFloat ("_Alpha", mat_alpha_normal);
		} else {
			CancelInvoke ("hide");
			mat [0].SetFloat ("_Alpha", hide_alpha);
			mat [1].SetFloat ("_Alpha", hide_alpha_normal);
		}
	}

}
