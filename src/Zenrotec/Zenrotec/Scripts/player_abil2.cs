/*
 * While enabled, adds an upward velocity change of 15 to the Rigidbody each physics step.
 * setAbility starts it, stopAbility ends it, and Start leaves it off.
 */
using UnityEngine;

public class player_abil2 : MonoBehaviour
{

    public static player_abil2 Instance { get; private set; }

    private ParticleSystem spr;
    private Rigidbody player_rb;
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

    public void setAbility()
    {
        movement = new Vector3(0, 15, 0);
        enabled = true;
    }

    public void stopAbility()
    {
        enabled = false;
    }

    const float expectedTimestep = 0.02f;
    void FixedUpdate()
    {
        // The push is scaled to a 0.02 s step: at a 0.01 s step each step adds 7.5 instead.
        player_rb.AddForce(movement * (Time.fixedDeltaTime / expectedTimestep), ForceMode.VelocityChange);
    }

}
