/*
 * A click or tap on this object's collider closes NewLevel's level info panel.
 */
using UnityEngine;

public class CloseLvlBut : MonoBehaviour {

	void OnMouseDown() {
		
		NewLevel.Instance.closeInfo();
	}
}
