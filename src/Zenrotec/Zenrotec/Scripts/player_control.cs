/*
 * Steers the player ball sideways, tracks time in the air for experience, breaks the ball on hard
 * wall hits and restores it at checkpoints. Start disables the component so FixedUpdate pushes
 * only while a direction is held, and speed is set from saved data one second later. Leaving a
 * collider starts a half-second air counter and schedules player_down gravity; landing cancels
 * both and turns the count into experience. breakBall hides the meshes and shows a debris object
 * picked by break_number, and teleportCheckpoint resets that debris and restores the snapshot
 * taken by setCheckpointVelocity.
 */
using UnityEngine;
using System.Collections.Generic;

public class player_control : MonoBehaviour
{

    public static player_control Instance { get; private set; }

    /// <summary>
    /// Each array holds four materials, indexed 0–3 by ball index "28"–"31"; shaders_mat goes on
    /// player_ball and shaders on player_normal.
    /// </summary>
    [SerializeField]
    Material[] shaders_mat;
    [SerializeField]
    Material[] shaders;
    [SerializeField]
    MeshRenderer player_ball, player_normal, player_shadow;

    [SerializeField] ParticleSystem spr, sprCart1left, sprCart1right;
    [SerializeField] TrailRenderer spr_react, spr_shadow_trail;
    [SerializeField]
    TrailRenderer[] trails;
    /// <summary>
    /// trail_width is the running width during fades. Trails widen to show_trail in the air and
    /// shrink to hide_trail, which has no initializer and so is 0.
    /// </summary>
    float trail_width, show_trail = 0.5f, hide_trail;
    [SerializeField] Material spr_react_start, spr_react_normal;

    Rigidbody player_rb;
    Vector3 movement;
    Vector3 velocity;
    Vector3 checkpoint_velocity;
    Vector3 checkpoint_position;
    /// <summary>
    /// vect is the steering sign (1 left, -1 right, 0 none) and speed is its force; force, len and
    /// max are scratch values for the wall-impact test.
    /// </summary>
    float vect,speed,force,len,max;
    bool isPressed_left, isPressed_right;

    [SerializeField]
    GameObject break00, break01, break02, break03, break04;
    /// <summary>
    /// Picks which debris object breakBall shows. It stays 0 unless showControls matched a ball
    /// outside the special mode.
    /// </summary>
    int break_number;

    [SerializeField]
    AudioSource snd_pl_go, snd_pl_turn, snd_pl_wind, snd_pl_down;
    [SerializeField]
    AudioSource snd_slomo;

    /// <summary>
    /// inAir is set true on leaving a collider and set false only by snd_turn_accel.
    /// </summary>
    bool inAir = true, isUnbreak, isBallBreak, isLastPosition, isCart1available;
    /// <summary>
    /// inAirCount counts half-second ticks since leaving the ground; mul4 is the saved experience
    /// per tick.
    /// </summary>
    int inAirCount, mul4;

    string ball_index;
    Vector3 lastPlayerPosition;

    [SerializeField] Transform breakInitialPosition;
    Transform[] breakMassive;

    /// <summary>
    /// Copies of the air state, saved together with the checkpoint velocity and position.
    /// </summary>
    bool inAirCheckpoint;
    int inAirCountCheckpoint;


    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        player_rb = GetComponent<Rigidbody>();
        enabled = false;
        // Until setSpeed runs, speed is 0, so steering adds no sideways force.
        Invoke("setSpeed", 1.0f);
        showControls();

        // PlayerPrefs.GetInt returns 0 for a missing key, so the saved flag alone makes the ball
        // unbreakable unless that preference is set.
        if (SavingManager.getData(1, "crtv5") == "1" && PlayerPrefs.GetInt("isUnbreakDisabled") == 0)
        {
            isUnbreak = true;
        }
    }

    /// <summary>
    /// Freezes the position reported by playerPosition at the current spot until
    /// backReturnPlayerPosition is called.
    /// </summary>
    public void stopReturnPlayerPosition()
    {
        isLastPosition = true;
        lastPlayerPosition = transform.position;
    }

    public void backReturnPlayerPosition()
    {
        isLastPosition = false;
    }

    public Vector3 playerPosition()
    {
        if (!isLastPosition)
        {
            return transform.position;
        }
        else
        {
            return lastPlayerPosition;
        }
    }


    /// <summary>
    /// Snapshot used by teleportCheckpoint. Before the first call every field is zero, so a
    /// teleport would send the ball to the origin at rest.
    /// </summary>
    public void setCheckpointVelocity()
    {
        checkpoint_velocity = player_rb.velocity;
        checkpoint_position = transform.position;
        inAirCheckpoint = inAir;
        inAirCountCheckpoint = inAirCount;
    }

    public void teleportCheckpoint()
    {
        isBallBreak = false;
        AudioManager.Instance.unmuteMusic();
        startSpr();
        unMute_snd();
        CameraFollow.Instance.playerGotoCheckpoint();
        // Only the debris picked by break_number is reset: every transform under it, including its
        // root, returns to breakInitialPosition, and the object is hidden, ready for the next
        // breakBall.
        switch (break_number)
        {
            case 0:
                breakMassive = break00.GetComponentsInChildren<Transform>();
                for (int b = 0; b < breakMassive.Length; b++)
                {
                    breakMassive[b].position = breakInitialPosition.position;
                    breakMassive[b].rotation = breakInitialPosition.rotation;
                }
                break00.SetActive(false);
                break;
            case 1:
                breakMassive = break01.GetComponentsInChildren<Transform>();
                for (int b = 0; b < breakMassive.Length; b++)
                {
                    breakMassive[b].position = breakInitialPosition.position;
                    breakMassive[b].rotation = breakInitialPosition.rotation;
                }
                break01.SetActive(false);
                break;
            case 2:
                breakMassive = break02.GetComponentsInChildren<Transform>();
                for (int b = 0; b < breakMassive.Length; b++)
                {
                    breakMassive[b].position = breakInitialPosition.position;
                    breakMassive[b].rotation = breakInitialPosition.rotation;
                }
                break02.SetActive(false);
                break;
            case 3:
                breakMassive = break03.GetComponentsInChildren<Transform>();
                for (int b = 0; b < breakMassive.Length; b++)
                {
                    breakMassive[b].position = breakInitialPosition.position;
                    breakMassive[b].rotation = breakInitialPosition.rotation;
                }
                break03.SetActive(false);
                break;
            case 4:
                breakMassive = break04.GetComponentsInChildren<Transform>();
                for (int b = 0; b < breakMassive.Length; b++)
                {
                    breakMassive[b].position = breakInitialPosition.position;
                    breakMassive[b].rotation = breakInitialPosition.rotation;
                }
                break04.SetActive(false);
                break;
        }

        player_ball.enabled = true;
        player_normal.enabled = true;
        player_shadow.enabled = true;
        // Undoes setKinematic so the restored velocity takes effect.
        player_rb.isKinematic = false;
        CameraFollow.Instance.setTeleport();

        player_rb.MovePosition(checkpoint_position);
        player_rb.velocity = checkpoint_velocity;
        inAirCount = inAirCountCheckpoint;

        // Cancelled first so a running counter isn't doubled. If the snapshot was airborne, the
        // count resumes with its first tick after 0.2 s.
        CancelInvoke("inAirCounter");
        if (inAirCheckpoint)
        {
            InvokeRepeating("inAirCounter", 0.2f, 0.5f);

            // The status is written by player_down.setCheckpointStatus. If gravity wasn't on at
            // the checkpoint, it is switched on 0.25 s after the teleport.
            if (!player_down.Instance.getCheckpointStatus())
            {                
                Invoke("plDown", 0.25f);
            }
        }

        ControlManager.Instance.showAbil();
        ControlManager.Instance.showMenu();
    }

    /// <summary>
    /// Toggling the trail around Clear removes every recorded point, so the shadow trail restarts
    /// from the ball's current position.
    /// </summary>
    public void clearShadowLine()
    {
        spr_shadow_trail.enabled = false;
        spr_shadow_trail.Clear();
        spr_shadow_trail.enabled = true;
    }

    public void teleportPlayer(Vector3 position)
    {
        player_rb.MovePosition(position);
        player_teleport.Instance.setTeleport();
        ControlManager.Instance.showAbil();
        ControlManager.Instance.showMenu();

        // The camera time call is skipped while the ability timer is active.
        if (!ControlManager.Instance.isAbilTimeInActive())
        {
            CameraFollow.Instance.setTimeBool(0.4f, 0f);
        }
    }

    /// <summary>
    /// The spec flag decides whether the ball index comes from pl_ball2 or pl_ball1. Indexes
    /// "28"–"31" select ability slots 0–3; only outside the special mode do they also set the
    /// materials and break_number 1–4. Any other index sets nothing.
    /// </summary>
    void showControls()
    {
        bool isSpecOn = false;
        if (SavingManager.getDecData(0, "isSpecOn") == "1") { ball_index = SavingManager.getData(6, "pl_ball2"); isSpecOn = true; }
        else { ball_index = SavingManager.getData(6, "pl_ball1"); }

        if (ball_index == "28")
        {
            ControlManager.Instance.setAbil(0);
            if (!isSpecOn) { player_ball.material = shaders_mat[0]; player_normal.material = shaders[0]; break_number = 1; }
        }
        else if (ball_index == "29")
        {
            ControlManager.Instance.setAbil(1);
            if (!isSpecOn) { player_ball.material = shaders_mat[1]; player_normal.material = shaders[1]; break_number = 2; }
        }
        else if (ball_index == "30")
        {
            ControlManager.Instance.setAbil(2);
            if (!isSpecOn) { player_ball.material = shaders_mat[2]; player_normal.material = shaders[2]; break_number = 3; }
        }
        else if (ball_index == "31")
        {
            ControlManager.Instance.setAbil(3);
            if (!isSpecOn) { player_ball.material = shaders_mat[3]; player_normal.material = shaders[3]; break_number = 4; }
        }
    }

    /// <summary>
    /// Any index other than "28"–"30", including an unknown one, returns element 3; getShaderMat
    /// uses the same mapping.
    /// </summary>
    public Material getShaderNorm() {
        if (ball_index == "28")
        {
            return shaders[0];
        }
        else if (ball_index == "29")
        {
            return shaders[1];
        }
        else if (ball_index == "30")
        {
            return shaders[2];
        }
        else
        {
            return shaders[3];
        }
    }

    public Material getShaderMat()
    {
        if (ball_index == "28")
        {
            return shaders_mat[0];
        }
        else if (ball_index == "29")
        {
            return shaders_mat[1];
        }
        else if (ball_index == "30")
        {
            return shaders_mat[2];
        }
        else
        {
            return shaders_mat[3];
        }
    }


    /// <summary>
    /// A level index other than 0 outside the special mode reads slot 28. The reactive mission uses
    /// a fixed 11000 with drag 0.015. Otherwise level 0 uses 6000 and other levels read slot 27,
    /// with drag from slot 27. Each base is multiplied by mul1, for example 5000 × 1.2 = 6000.
    /// </summary>
    void setSpeed()
    {
        if (MenuInGame.Instance.getLevelIndex() != 0 && !ReadyManager.Instance.getSpecOn()) {
            speed = float.Parse(SavingManager.getData(28, "speed_rot")) * float.Parse(SavingManager.getData(1,"mul1"));
            player_rb.drag = float.Parse(SavingManager.getData(28,"drag"));
        }
        else if (SpecialMission.Instance.getMissionType() == SpecialMission.missionType.reactive)
        {
            speed = 11000.0f * float.Parse(SavingManager.getData(1, "mul1"));
            player_rb.drag = 0.015f;
        }
        else
        {
            if (MenuInGame.Instance.getLevelIndex() == 0) { speed = 6000f * float.Parse(SavingManager.getData(1, "mul1")); }
            else { speed = float.Parse(SavingManager.getData(27, "speed_rot")) * float.Parse(SavingManager.getData(1, "mul1")); }
            player_rb.drag = float.Parse(SavingManager.getData(27, "drag"));
        }       

        // The drag check starts 5 s later and repeats every 15 s.
        InvokeRepeating("speedCheck", 5f, 15f);

    }

    /// <summary>
    /// Each call adds 10000 and schedules its own stopSlowMo, so overlapping calls stack and unwind
    /// one share at a time.
    /// </summary>
    public void setSlowMo(float time) {
        speed += 10000;
        snd_slomo.Play();
        ControlManager.Instance.menuVisibility(false);
        ControlManager.Instance.hideAbil();
        Invoke("stopSlowMo", time);
    }

    void stopSlowMo() {
        speed -= 10000;
        snd_slomo.Stop();
        ControlManager.Instance.menuVisibility(true);
        ControlManager.Instance.showAbil();
    }

    /// <summary>
    /// The periodic check is cancelled because the added drag would differ from the saved value.
    /// Repeated calls without stopWaterSpeed keep adding drag.
    /// </summary>
    public void setWaterSpeed() {
        CancelInvoke("speedCheck");

        if (SpecialMission.Instance.getMissionType() != SpecialMission.missionType.reactive) { player_rb.drag += 0.1f; }
        else { player_rb.drag += 0.015f; }

    }
    /// <summary>
    /// Removes the same amount setWaterSpeed added; the check restarts only outside the reactive
    /// mission.
    /// </summary>
    public void stopWaterSpeed() {
        if (SpecialMission.Instance.getMissionType() != SpecialMission.missionType.reactive)
        {
            player_rb.drag -= 0.1f;
            InvokeRepeating("speedCheck", 5f, 15f);
        }
        else { player_rb.drag -= 0.015f; }
    }

    void speedCheck()
    {
        // Both drags are compared rounded to whole numbers. For example, 0.3 and 0.45 both give
        // "0" and pass, while 0.4 and 0.6 give "0" and "1" and trigger the log, the editor pause,
        // the analytics event and a "0" written to x_key. The reference always comes from slot 28.
        if (player_rb.drag.ToString("F0") != float.Parse(SavingManager.getData(28, "drag")).ToString("F0")) {
            Debug.Log("SPEED CHEATER!!!");
            Debug.Break();
            GameScores.Instance.setAnalyticEvent("SPEED_HACK");
            SavingManager.setData(6, "x_key", "0");
        }
    }

	/// <summary>
	/// Once this flag is set, nothing here clears it, and the press handlers then play the side
	/// particles.
	/// </summary>
	public void setCart1spr(){
		isCart1available = true;
	}

    public void disableCart1Spr() {
        sprCart1left.gameObject.SetActive(false);
        sprCart1right.gameObject.SetActive(false);
    }
    public void enableCart1Spr()
    {
        sprCart1left.gameObject.SetActive(true);
        sprCart1right.gameObject.SetActive(true);
    }

	/// <summary>
	/// Left gives vect 1, which is a positive x force; enabling the component lets FixedUpdate
	/// apply it.
	/// </summary>
	public void OnPressedLeft(){
        isPressed_left = true;
		vect = 1;
		enabled = true;
        CameraFollow.Instance.setLeft();
        if (isCart1available){
			sprCart1left.Play();
			sprCart1right.Stop(false,ParticleSystemStopBehavior.StopEmitting);
		}
	}

	public void OnUnPressedLeft(){
        // If right is still held, control passes to it instead of stopping. For example, hold
        // left, press right, then release left, and vect stays -1. The flag is cleared last.
        if (isPressed_right)
        {
            OnPressedRight();
        }
        else
        {
            vect = 0;
            enabled = false;
            CameraFollow.Instance.stopTurn();
            if (isCart1available)
            {
                sprCart1left.Stop(false, ParticleSystemStopBehavior.StopEmitting);
            }
        }

        isPressed_left = false;
	}

	public void OnPressedRight(){
        isPressed_right = true;
		vect = -1;
		enabled = true;
        CameraFollow.Instance.setRight();
        if (isCart1available){
			sprCart1right.Play();
			sprCart1left.Stop(false,ParticleSystemStopBehavior.StopEmitting);
		}
	}

	public void OnUnPressedRight(){

        if (isPressed_left)
        {
            OnPressedLeft();
        }
        else
        {
            vect = 0;
            enabled = false;
            CameraFollow.Instance.stopTurn();
            if (isCart1available)
            {
                sprCart1right.Stop(false, ParticleSystemStopBehavior.StopEmitting);
            }
        }
        isPressed_right = false;
	}

    void FixedUpdate()
    {
        // The y component equals the current vertical velocity, so steering also pushes along the
        // vertical motion: falling at -3 adds a force of -3. With left held, x is 1 × speed.
        movement = new Vector3(vect * speed, player_rb.velocity.y);
        player_rb.AddForce(movement);
    }

    public void setVect(float x)
    {
        vect = x;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Landing cancels the pending air counter and the delayed gravity set up by
        // OnCollisionExit.
        CancelInvoke("inAirCounter");
        CancelInvoke("plDown");        

        if (!isBallBreak)
        {
            // Ticks become experience: 3 ticks with mul4 of 2 add 6 exp and add 3 to all_trees.
            // The landing sound plays at full volume for more than one tick and at half volume for
            // one.
            if (inAirCount > 0)
            {
                mul4 = intParse.ParseFast(SavingManager.getData(1, "mul4"));
                IngameScoresShow.Instance.setExp(inAirCount * mul4);
                SavingManager.setData(0, "exp", (intParse.ParseFast(SavingManager.getData(0, "exp")) + (inAirCount * mul4)).ToString());
                SavingManager.setData(0, "all_trees", (intParse.ParseFast(SavingManager.getData(0, "all_trees")) + inAirCount).ToString());
                IngameScores.Instance.updateEx();
                if (inAirCount > 1) { snd_pl_down.volume = 1f; } else { snd_pl_down.volume = 0.5f; }
                snd_pl_down.Play();
                inAirCount = 0;
            }

            sound_go_up();

            if (!isBallBreak) { groundParticle(); }

            // The turn sound fades in when the player is steering or when inAir has been cleared.
            if (enabled == true)
            {
                sound_turn_up();
            }
            else if (inAir == false)
            {
                sound_turn_up();
            }

            if (snd_pl_wind.volume > 0)
            {
                sound_wind_down();
            }

            // Any contact ends the extra gravity.
            player_down.Instance.setDisable();

            if (!isUnbreak)
            {
                // force is the largest part of the relative velocity along any contact normal. The
                // ball breaks when force exceeds half its current speed, for example 6 against a
                // speed of 10.
                if (collision.gameObject.tag == "breakWall")
                {
                    force = 0;
                    for (int i = 0; i < collision.contacts.Length; i++)
                    {
                        len = Vector3.Project(collision.relativeVelocity, collision.contacts[i].normal).magnitude;
                        if (force < len)
                        {
                            force = len;
                        }
                    }
                    max = player_rb.velocity.magnitude * 0.5f;
                    if (force > max)
                    {
                        breakBall();
                    }
                }
                else if (collision.gameObject.tag == "breakWall_rock")
                {
                    force = 0;
                    for (int i = 0; i < collision.contacts.Length; i++)
                    {
                        len = Vector3.Project(collision.relativeVelocity, collision.contacts[i].normal).magnitude;
                        if (force < len)
                        {
                            force = len;
                        }
                    }
                    // Rock walls break at a fifth of the current speed, so a force of 3 against a
                    // speed of 10 already breaks the ball.
                    max = player_rb.velocity.magnitude * 0.2f;
                    if (force > max)
                    {
                        breakBall();
                    }
                }
            }
        }       
    }

    /// <summary>
    /// Runs when any contact ends: it resets the count, ticks every 0.5 s and enables gravity after
    /// 0.5 s, unless a landing cancels them first.
    /// </summary>
    void OnCollisionExit()
    {
        inAir = true;
        inAirCount = 0;
        CancelInvoke("inAirCounter");
        InvokeRepeating("inAirCounter", 0.5f, 0.5f);
        sound_go_down();

        if (!isBallBreak) { inAirParticle(); }

        if (snd_pl_turn.volume > 0)
        {
            sound_turn_down();
        }

        sound_wind_up();
        Invoke("plDown",0.5f);
    }

    /// <summary>
    /// After 0.4 s, the trails widen by 0.05 every 0.05 s. From 0 they reach 0.5 in about ten steps
    /// and are then set to exactly 0.5. trails needs at least one entry.
    /// </summary>
    void inAirParticle()
    {
        CancelInvoke("show_particle");
        CancelInvoke("hide_particle");
        trail_width = trails[0].startWidth;
        InvokeRepeating("show_particle", 0.4f, 0.05f);
    }

    void show_particle()
    {
        // Ground particles stop emitting while the ball is airborne.
        spr.Stop(false, ParticleSystemStopBehavior.StopEmitting);
        if (trails[0].startWidth < show_trail)
        {
            trail_width += 0.05f;

            for (int i = 0; i < trails.Length; i++)
            {
                trails[i].startWidth = trail_width;
            }
        }
        else
        {
            CancelInvoke("show_particle");
            for (int i = 0; i < trails.Length; i++)
            {
                trails[i].startWidth = show_trail;
            }
        }
    }

    void groundParticle()
    {
        // No ground effects play in the reactive special mission.
        if((ReadyManager.Instance.getSpecOn() && SpecialMission.Instance.getMissionType() == SpecialMission.missionType.reactive)){ return; }

        CancelInvoke("show_particle");
        CancelInvoke("hide_particle");
        spr.Play(false);
        trail_width = trails[0].startWidth;
        InvokeRepeating("hide_particle", 0, 0.05f);
    }

    /// <summary>
    /// The width shrinks by 0.1 per tick, so from 0.5 it takes five ticks, then it snaps to
    /// hide_trail.
    /// </summary>
    void hide_particle()
    {
        if (trail_width > hide_trail)
        {
            trail_width -= 0.1f;
            for (int i = 0; i < trails.Length; i++)
            {
                trails[i].startWidth = trail_width;
            }
        }
        else
        {
            CancelInvoke("hide_particle");
            for (int i = 0; i < trails.Length; i++)
            {
                trails[i].startWidth = hide_trail;
            }
        }
    }

    void inAirCounter()
    {
        inAirCount++;
    }

    void plDown()
    {
        player_down.Instance.setEnable();
    }

    public void setKinematic()
    {
        player_rb.isKinematic = true;
    }

    public void setUnbreakable()
    {
        isUnbreak = true;
        gameObject.layer = 15;
    }
    public void setBreakable()
    {
        isUnbreak = false;
        gameObject.layer = 8;
    }

    /// <summary>
    /// isBallBreak stops landing rewards and sounds in OnCollisionEnter until teleportCheckpoint
    /// clears it. The matching debris object is moved to the ball and shown while the meshes are
    /// hidden.
    /// </summary>
    public void breakBall()
    {
        if (isUnbreak) { return; }

        isBallBreak = true;
        IngameScoresShow.Instance.resetAllScores();
        AudioManager.Instance.playPlBreak();
        AudioManager.Instance.muteMusic();
        stopSpr();
        mute_snd();
        CameraFollow.Instance.playerBreak();
       
        switch(break_number)
        {
            case 0:
                break00.transform.position = transform.position;
                break00.SetActive(true);
                break;
            case 1:
                break01.transform.position = transform.position;
                break01.SetActive(true);
                break;
            case 2:
                break02.transform.position = transform.position;
                break02.SetActive(true);
                break;
            case 3:
                break03.transform.position = transform.position;
                break03.SetActive(true);
                break;
            case 4:
                break04.transform.position = transform.position;
                break04.SetActive(true);
                break;
        }

        player_ball.enabled = false;
        player_normal.enabled = false;
        player_shadow.enabled = false;
        MenuInGame.Instance.setGameOver(true);
    }

    /// <summary>
    /// Enemy mode takes priority over the special mode when both are on.
    /// </summary>
    public void BreakAnalytics() {
        string type;
        if (ReadyManager.Instance.getEnmOn()) {
            type = "ENEMY";
        } else if (ReadyManager.Instance.getSpecOn()) {
            type = "SPEC";
        } else {
            type = "GENERIC";
        }
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("level", MenuInGame.Instance.getLevelName());
        parameters.Add("type", type);

        UnityEngine.Analytics.Analytics.CustomEvent("GAME_OVER", parameters);
    }

    /// <summary>
    /// Each fade starter cancels both directions of its pair first, so only one fade per sound runs
    /// at a time.
    /// </summary>
    public void sound_go_up()
    {
        CancelInvoke("snd_go_up");
        CancelInvoke("snd_go_down");
        InvokeRepeating("snd_go_up", 0f, 0.05f);
    }

    public void sound_go_down()
    {
        CancelInvoke("snd_go_up");
        CancelInvoke("snd_go_down");
        InvokeRepeating("snd_go_down", 0f, 0.05f);
    }

    public void sound_turn_up()
    {
        CancelInvoke("snd_turn_up");
        CancelInvoke("snd_turn_down");
        InvokeRepeating("snd_turn_up", 0f, 0.1f);
    }

    public void sound_turn_down()
    {
        CancelInvoke("snd_turn_up");
        CancelInvoke("snd_turn_down");
        InvokeRepeating("snd_turn_down", 0f, 0.1f);
    }

    public void sound_wind_up()
    {
        CancelInvoke("snd_wind_up");
        CancelInvoke("snd_wind_down");
        InvokeRepeating("snd_wind_up", 0f, 0.05f);
    }

    public void sound_wind_down()
    {
        CancelInvoke("snd_wind_up");
        CancelInvoke("snd_wind_down");
        InvokeRepeating("snd_wind_down", 0f, 0.05f);
    }

    /// <summary>
    /// Volume rises in steps of 0.25 every 0.05 s and is full after four steps. AudioSource clamps
    /// volume to 0–1, so the end tests are always reached.
    /// </summary>
    void snd_go_up()
    {
        snd_pl_go.volume += 0.25f;
        if (snd_pl_go.volume >= 1f)
        {
            CancelInvoke("snd_go_up");
        }
    }

    void snd_go_down()
    {
        // Fading out moves 0.1 per step, so it takes ten steps.
        snd_pl_go.volume -= 0.1f;
        if (snd_pl_go.volume <= 0f)
        {
            CancelInvoke("snd_go_down");
        }
    }

    /// <summary>
    /// The turn sound moves 0.25 every 0.1 s in either direction, about 0.4 s from one end to the
    /// other.
    /// </summary>
    void snd_turn_up()
    {
        snd_pl_turn.volume += 0.25f;
        if (snd_pl_turn.volume >= 1f)
        {
            CancelInvoke("snd_turn_up");
        }
    }

    void snd_turn_down()
    {
        snd_pl_turn.volume -= 0.25f;
        if (snd_pl_turn.volume <= 0f)
        {
            CancelInvoke("snd_turn_down");
        }
    }

    /// <summary>
    /// Wind rises 0.05 every 0.05 s and is full after about 1 s.
    /// </summary>
    void snd_wind_up()
    {
        snd_pl_wind.volume += 0.05f;
        if (snd_pl_wind.volume >= 1f)
        {
            CancelInvoke("snd_wind_up");
        }
    }

    void snd_wind_down()
    {
        snd_pl_wind.volume -= 0.05f;
        // Fading out stops at 0.15, so the wind stays faintly audible and the volume test in
        // OnCollisionEnter stays true.
        if (snd_pl_wind.volume <= 0.15f)
        {
            CancelInvoke("snd_wind_down");
        }
    }

    public void mute_snd()
    {
        snd_pl_go.enabled = false;
        snd_pl_turn.enabled = false;
        snd_pl_wind.enabled = false;
    }

    public void unMute_snd()
    {
        snd_pl_go.enabled = true;
        snd_pl_turn.enabled = true;
        snd_pl_wind.enabled = true;
    }

    /// <summary>
    /// Only clears inAir. player_control_mobile calls it on a strong tilt, which lets a later
    /// landing fade in the turn sound.
    /// </summary>
    public void snd_turn_accel()
    {
        inAir = false;
    }

    /// <summary>
    /// In the reactive special mission, the reactive trail starts with its start material and
    /// switches to the normal one after 1.5 s; otherwise the ground particles play. Releasing both
    /// directions stops steering, and the shadow trail's end width becomes 1 after 3.5 s.
    /// </summary>
    public void startSpr()
    {
        if (ReadyManager.Instance.getSpecOn() && SpecialMission.Instance.getMissionType() == SpecialMission.missionType.reactive)
        {
            spr_react.material = spr_react_start;
            spr_react.enabled = true;
            CameraFollow.Instance.setSpeed();
            Invoke("changeReactMaterial", 1.5f);            
        }
        else { spr.Play(); }
        OnUnPressedLeft();
        OnUnPressedRight();
        Invoke("setShadowTrail", 3.5f);
    }

    void setShadowTrail()
    {
        spr_shadow_trail.endWidth = 1.0f;
    }

    void changeReactMaterial()
    {
        spr_react.material = spr_react_normal;
    }

    public void stopSpr()
    {
        // Pause freezes the particles in place instead of clearing them.
        spr.Pause(); 

        for (int i = 0; i < trails.Length; i++)
        {
            trails[i].startWidth = hide_trail;
        }
        // This tests only the mission type, not whether the special mode is on.
        if (SpecialMission.Instance.getMissionType() == SpecialMission.missionType.reactive)
        {
            spr_react.enabled = false;
        }
    }

}
