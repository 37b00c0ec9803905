/*
 * Pulls a collectible toward the player once the player touches it, while an optional highlight
 * mesh slides down and hides. Update runs only while either effect is active. restorePosition
 * returns everything to the state captured in Start.
 */
using UnityEngine;

public class getItemMove : MonoBehaviour
{
	private SphereCollider col;

	public MeshRenderer mesh_highlight;
	private Transform mesh_transform;

	private Vector3 velocity = Vector3.zero;
	private Vector3 highlight_vector, obj_position, highlight_position;
	/// <summary>
	/// Smoothing time factor; it falls by 10 per second during the pull, so the item closes in
	/// faster and faster.
	/// </summary>
	private float speed = 5;
	private bool isMove, isHighlight;

	void Start ()
	{
		col = GetComponent<SphereCollider> ();

		if (mesh_highlight != null) {
			mesh_transform = mesh_highlight.GetComponent<Transform> ();
			highlight_position = mesh_transform.position;
		}

		obj_position = transform.position;
		// Stays disabled until the player touches the trigger.
		enabled = false;
	}

	public void restorePosition ()
	{
		transform.position = obj_position;

		if (mesh_highlight != null) {
			mesh_transform.position = highlight_position;
			isHighlight = false;
			mesh_highlight.enabled = true;
		}

		col.enabled = true;

		isMove = false;
		enabled = false;
		speed = 5;
		velocity = Vector3.zero;
	}

	void OnTriggerEnter (Collider obj_col)
	{
		if (obj_col.tag == "Player") {
			// The collider is turned off so the pickup triggers only once until restorePosition.
			col.enabled = false;

			isMove = true;
			enabled = true;

			if (mesh_highlight != null) {
				isHighlight = true;
			}
		}
	}

	public void stopMove ()
	{
		isMove = false;
		if (!isHighlight) {
			enabled = false;
		}
	}

	void Update ()
	{
		if (isMove) {
			speed -= 10 * Time.deltaTime;

			transform.position = Vector3.SmoothDamp (transform.position, player_control.Instance.playerPosition (), ref velocity, speed * Time.deltaTime);
		}

		if (isHighlight) {
			mesh_transform.Translate (Vector3.down * 70 * Time.deltaTime);

			// The highlight drops at 70 units per second and hides once its local y goes below
			// -45.
			if (mesh_transform.localPosition.y < -45f) {
				mesh_highlight.enabled = false;
				isHighlight = false;

				if (!isMove) {
					enabled = false;
				}
			}
		}
	}
}
