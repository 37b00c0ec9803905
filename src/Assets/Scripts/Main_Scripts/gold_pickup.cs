/*
 * Handles a gold pickup. When a Player enters the trigger, the pickup is hidden, its parent
 * getItemMove is stopped, saved gold goes up by one, and the score displays, effect and sound are
 * refreshed. An Enemy only gets the effect and sound, and the pickup stays. restore undoes a
 * Player pickup.
 */
using UnityEngine;

public class gold_pickup : MonoBehaviour
{
    private SphereCollider col;
    public MeshRenderer rend1, rend2;
    private getItemMove getMove;
    private bool isUsed;

    private void Start()
    {
        col = GetComponent<SphereCollider>();
        getMove = GetComponentInParent<getItemMove>();
        // Disabling the component stops only its per-frame callbacks. Unity still delivers trigger
        // events to disabled MonoBehaviours, so pickups keep working.
        enabled = false;
    }

    private void OnTriggerEnter(Collider obj_col)
    {
        if (obj_col.tag == "Player")
        {
            col.enabled = false;
            rend1.enabled = false;
            rend2.enabled = false;
            getMove.enabled = false;
            isUsed = true;

            IngameScoresShow.Instance.setGold();
            SavingManager.setData(0, "gold", (intParse.ParseFast(SavingManager.getData(0, "gold")) + 1).ToString());
            IngameScores.Instance.updateGold();

            player_boom.Instance.setGold();
            AudioManager.Instance.playGold();
        }
        else if (obj_col.tag == "Enemy")
        {
            AudioEnemyManager.Instance.playGold();
            player_EnemyBoom.Instance.setGold();
        }
    }

    public void restore()
    {
        if (isUsed)
        {
            getMove.restorePosition();
            col.enabled = true;
            rend1.enabled = true;
            rend2.enabled = true;
            isUsed = false;
        }
    }
}
