/*
 * While enabled, between setAbility and stopAbility, adds a velocity change of -0.25 along z to
 * the Rigidbody each physics step; Start leaves it off.
 */
using UnityEngine;

public class player_abil3 : MonoBehaviour
{

    public static player_abil3 Instance { get; private set; }

    ParticleSystem spr;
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

    public void setAbility()
    {
        movement = new Vector3(0, 0, -0.25f);
        enabled = true;
    }

    public void stopAbility()
    {
        enabled = false;
    }

    void FixedUpdate()
    {
        // The push is not scaled by the timestep, so its per-second effect rises with the step
        // rate.
        player_rb.AddForce(movement, ForceMode.VelocityChange);
    }

}
