/*
 * Adds a growing downward force while enabled: setEnable resets it to 500, and each physics step
 * adds 200 before applying it, so the steps push with 700, 900, 1100 and so on. checkpointStatus
 * stores the enabled state so loadCheckpointStatus can restore it.
 */
using UnityEngine;

public class player_down : MonoBehaviour
{

    public static player_down Instance { get; private set; }
    Rigidbody player_rb;
    Vector3 movement;
    /// <summary>
    /// Static, so every instance shares one value.
    /// </summary>
    static float grav;
    bool checkpointStatus; // TRUE = ENABLED, FALSE = DISABLED

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        player_rb = GetComponent<Rigidbody>();
        movement = new Vector3(0, -1, 0);
    }

    public bool getCheckpointStatus() { return checkpointStatus; }

    public void setCheckpointStatus() {
        if (enabled) { checkpointStatus = true; } else { checkpointStatus = false; }
    }
    public void loadCheckpointStatus()
    {
        if (checkpointStatus) { setEnable(); } else { setDisable(); }
    }

    public void setEnable()
    {
        enabled = true;
        grav = 500;
    }

    public void setDisable()
    {
        enabled = false;
    }

    void FixedUpdate()
    {
        grav += 200f;
        player_rb.AddForce(movement * grav);
    }
}
