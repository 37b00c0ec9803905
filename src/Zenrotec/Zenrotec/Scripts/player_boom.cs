/*
 * Plays and stops nine inspector-assigned particle effects on the player; callers choose an effect
 * through its matching set or stop method.
 */
using UnityEngine;

public class player_boom : MonoBehaviour
{

    public static player_boom Instance { get; private set; }

    public ParticleSystem spr1, spr2, spr3, spr4, spr_water, spr_artifact, spr_gold, spr_star, spr_crystal;

    void Awake()
    {
        Instance = this;
    }

    public void setAbil1()
    {
        // Stopping a running system first makes Play start a fresh cycle. The same pattern repeats
        // in setAbil2–4, setGold and setStar.
        if (spr1.isPlaying)
        {
            spr1.Stop();
        }
        spr1.Play();
    }

    public void setAbil2()
    {
        if (spr2.isPlaying)
        {
            spr2.Stop();
        }
        spr2.Play();
    }

    public void setAbil3()
    {
        if (spr3.isPlaying)
        {
            spr3.Stop();
        }
        spr3.Play();
    }

    public void setAbil4()
    {
        if (spr4.isPlaying)
        {
            spr4.Stop();
        }
        spr4.Play();
    }

    public void setGold()
    {
        if (spr_gold.isPlaying)
        {
            spr_gold.Stop();
        }
        spr_gold.Play();
    }

    public void setStar()
    {
        if (spr_star.isPlaying)
        {
            spr_star.Stop();
        }
        spr_star.Play();
    }

    public void Stop1()
    {
        spr1.Stop();
    }

    public void Stop2()
    {
        spr2.Stop();
    }

    public void Stop3()
    {
        spr3.Stop();
    }

    public void Stop4()
    {
        spr4.Stop();
    }

    /// <summary>
    /// Water, artifact and crystal only call Play, which leaves an already running system as it is.
    /// </summary>
    public void setWater()
    {
        spr_water.Play();
    }

    public void stopWater()
    {
        // StopEmitting halts new particles, including on children, while existing ones live out
        // their lifetimes.
        spr_water.Stop(true, ParticleSystemStopBehavior.StopEmitting);
    }

    public void setArtifact()
    {
        spr_artifact.Play();
    }

    public void setCrystal()
    {
        spr_crystal.Play();
    }
}
