/*
 * Clicking this object's collider closes the popup through InfoPopup's shared instance.
 */
using UnityEngine;

public class StageCloseInfo : MonoBehaviour {
    private void OnMouseDown() {
        InfoPopup.Instance.closeInfo();
    }
}
