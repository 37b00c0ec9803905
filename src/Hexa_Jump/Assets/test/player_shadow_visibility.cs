/*
 * Fades two materials and a trail when a collider tagged Player enters or leaves this trigger.
 * Entering lowers both materials' _Alpha by 0.01 and the trail width by 0.05 every 0.05 seconds
 * until the first material reaches 0.03. Leaving raises them until it reaches 0.2, then snaps the
 * trail to width 1.
 */
using UnityEngine;

public class player_shadow_visibility : MonoBehaviour {

	[SerializeField]
	private Material[] mat;
	[SerializeField]
	private TrailRenderer trail;

	private float mat_alpha;
	private float trail_width;
	private float hide_trail;
	private float hide_alpha = 0.03f;
	private float show_alpha = 0.2f;
	private float show_trail  = 1f;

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

		trail_width = trail.startWidth;
		mat_alpha = mat [0].GetFloat ("_Alpha");
		InvokeRepeating ("show", 0f, 0.05f);
	}

	private void hideShadow()
	{
		CancelInvoke ("show");
		CancelInvoke ("hide");

		trail_width = trail.startWidth;
		mat_alpha = mat [0].GetFloat ("_Alpha");
		InvokeRepeating ("hide", 0f, 0.05f);
	}

	void show()
	{
		// From 0.03 the show fade takes about 17 steps, so the trail grows by roughly 0.85 before
		// the snap to 1.
		if (mat [0].GetFloat ("_Alpha") < show_alpha) {
			mat_alpha += 0.01f;
			mat [0].SetFloat ("_Alpha", mat_alpha);
			mat [1].SetFloat ("_Alpha", mat_alpha);

			trail_width += 0.05f;
			trail.startWidth = trail_width;
		} else {
			CancelInvoke ("show");
			trail.startWidth = show_trail;
			mat[0].SetFloat ("_Alpha", show_alpha);
			mat[1].SetFloat ("_Alpha", show_alpha);
		}
	}

	void hide()
	{
		if (mat [0].GetFloat ("_Alpha") > hide_alpha) {
			mat_alpha -= 0.01f;
			mat [0].SetFloat ("_Alpha", mat_alpha);
			mat [1].SetFloat ("_Alpha", mat_alpha);

			// The width stops shrinking once it is zero or below, and the final snap sets
			// hide_trail, which is 0.
			if (trail_width > 0) {
				trail_width -= 0.05f;
				trail.startWidth = trail_width;
			}
		} else {
			CancelInvoke ("hide");
			trail.startWidth = hide_trail;
			mat[0].SetFloat ("_Alpha", hide_alpha);
			mat[1].SetFloat ("_Alpha", hide_alpha);
		}
	}
}
