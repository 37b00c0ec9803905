/*
 * Clicking this object's collider selects stage number stage_index through MapsManager.
 */
using UnityEngine;

public class StageSelection : MonoBehaviour {
    public int stage_index;
    private void OnMouseDown() {
        MapsManager.Instance.selectStage(stage_index);
    }
}
