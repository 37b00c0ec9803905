/*
 * Clicking this object's collider selects map number map_index through MapsManager.
 */
using UnityEngine;

public class StageMapSelection : MonoBehaviour {
    public int map_index;
    private void OnMouseDown() {
        MapsManager.Instance.selectMap(map_index);
    }
}
