/*
 * Applies a steady forward force along negative z whose size comes from saved data, and lets
 * callers set the Rigidbody's kinematic flag.
 */
using UnityEngine;

public class player_affect : MonoBehaviour
{

    public static player_affect Instance { get; private set; }

    Rigidbody player_rb;
    Vector3 movement;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        player_rb = GetComponent<Rigidbody>();
        enabled = false;
    }

    public void setKinematic(bool x)
    {
        player_rb.isKinematic = x;
    }

    public void setPlayerStart()
    {
        if (enabled == true)
        {
            enabled = false;
        }

        // Saved slot 28 is read when the level index isn't 0 and the special mode is off, and slot
        // 27 otherwise. A saved 3 gives a force of (0,0,-3).
        if (MenuInGame.Instance.getLevelIndex() != 0 && !ReadyManager.Instance.getSpecOn()) { movement = new Vector3(0, 0, -1f*float.Parse(SavingManager.getData(28,"speed_start"))); } else { movement = new Vector3(0, 0, -1f * float.Parse(SavingManager.getData(27, "speed_start"))); }

        enabled = true;
    }

    public void stopPlayerAffect()
    {
        enabled = false;
    }


    void FixedUpdate()
    {
        player_rb.AddForce(movement);
    }

}
