/*
 * Steers the ball by tilt: while enabled, the device's sideways acceleration sets a sideways
 * force. Speed is chosen one second after start the same way as player_control's setSpeed, but
 * without drag. soundUpdate runs every 0.2 s between startAccelSound and stopAccelSound and
 * reports strong tilts to player_control.
 */
using UnityEngine;

public class player_control_mobile : MonoBehaviour
{

    public static player_control_mobile Instance { get; private set; }
    Rigidbody player_rb;
    Vector3 movement;
    float vect,speed;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        player_rb = GetComponent<Rigidbody>();
        enabled = false;
        Invoke("setSpeed", 1.0f);
    }

    void setSpeed()
    {
        if (MenuInGame.Instance.getLevelIndex() != 0 && !ReadyManager.Instance.getSpecOn()) { speed = float.Parse(SavingManager.getData(28, "speed_rot")) * float.Parse(SavingManager.getData(1, "mul1")); }
        else if (SpecialMission.Instance.getMissionType() == SpecialMission.missionType.reactive) { speed = 11000.0f * float.Parse(SavingManager.getData(1, "mul1")); }
        else
        {
            if (MenuInGame.Instance.getLevelIndex() == 0) { speed = 6000f * float.Parse(SavingManager.getData(1, "mul1")); }
            else { speed = float.Parse(SavingManager.getData(27, "speed_rot")) * float.Parse(SavingManager.getData(1, "mul1")); }
        }
    }


    public void setEnable()
    {
        enabled = true;
    }

    public void setDisable()
    {
        enabled = false;
    }

    void FixedUpdate()
    {
        // Tilt is negated, multiplied by 4 and clamped to [-1, 1]: x of 0.1 gives -0.4, and x of
        // 0.3 gives -1.2, clamped to -1. The y component works as in player_control.
        vect = -Input.acceleration.x;
        vect *= 4f;
        if (vect > 1) { vect = 1; }
        if (vect < -1) { vect = -1; }
        movement = new Vector3(vect * speed, player_rb.velocity.y);
        player_rb.AddForce(movement);
    }

    public void startAccelSound()
    {
        InvokeRepeating("soundUpdate", 0f, 0.2f);
    }

    public void stopAccelSound()
    {
        CancelInvoke("soundUpdate");
    }

    void soundUpdate()
    {
        // A value beyond ±0.5, which is a raw tilt over 0.125, clears player_control's inAir flag.
        if (vect < -0.5f)
        {
            player_control.Instance.snd_turn_accel();
        }
        else if (vect > 0.5f)
        {
            player_control.Instance.snd_turn_accel();
        }
    }
}
