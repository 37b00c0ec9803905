/*
 * Drives the in-game camera rig every late frame. It smooth-follows the player at a fixed offset
 * and tilts the rig around the view axis from device tilt, turn buttons and a decaying random
 * shake. It also eases the field of view toward a target. Other scripts call its public methods to
 * switch between the game and start cameras, change damping, snap to the player, play training
 * views, widen the view for speed and slow time briefly. Time-scale restores are coordinated
 * through Invoke, so an ability slowdown is not ended early by an ordinary one.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public static CameraFollow Instance { get; private set; }

    public Transform player;
    public Camera cam;
    public GameObject cam_game, cam_start;
    public Animator anim;
    public GameObject[] quality, vision;

    public Vector3 offset = new Vector3(0, 12, 25);
    public float game_damp = 0.1f, finish_damp = 1f;
    public float fov = 60f, fov_speed = 75f, fov_time = 50f, fov_back = 40f;
    public float turn_angle = 5f, shake_back = 3f;

    /// <summary>
    /// damp is used while isGame is true and start_damp otherwise; fov_target is what LateUpdate
    /// eases cam.fieldOfView toward.
    /// </summary>
    float damp, start_damp, blend_time, fov_target, turn, shake;
    bool isFollow = true, isControl, isGame = true, isTeleport;
    Vector3 velocity;

    void Awake()
    {
        Instance = this;
        damp = game_damp;
        fov_target = fov;
    }

    void LateUpdate()
    {
        if (isControl)
        {
            // Only while control is on, and it overwrites any turn set by setLeft or setRight. For
            // example, acceleration.x of 0.1 scales to -0.4 and then to -2 degrees with turn_angle
            // 5; beyond ±0.25 the full angle is reached.
            turn = Mathf.Clamp(-Input.acceleration.x * 4f, -1f, 1f) * turn_angle;
        }
        // A pending teleport re-snaps the rig on this frame instead of following, then clears the
        // flag, so the jump holds for one more frame.
        if (isTeleport)
        {
            setTeleport();
            isTeleport = false;
        }
        else if (isFollow)
        {
            // SmoothDamp carries velocity across frames, which is why setTeleport zeroes it; damp
            // becomes finish_damp after setGameCamDampFinish.
            transform.position = Vector3.SmoothDamp(transform.position, player.position + offset, ref velocity, isGame ? damp : start_damp);
        }
        transform.rotation = Quaternion.Euler(0, 0, turn + Random.Range(-shake, shake));
        // Shake drops by shake_back per scaled second; clamping with the current value as the
        // upper bound only keeps it from going negative. For example, 1.5 from playerBreak with
        // shake_back 3 fades out in half a second.
        shake = Mathf.Clamp(shake - shake_back * Time.deltaTime, 0, shake);
        // MoveTowards on a one-axis vector steps the field of view by at most fov_back degrees per
        // unscaled second, so slowed time does not slow the zoom. Going from 60 to 75 at 40 takes
        // about 0.375 s.
        cam.fieldOfView = Vector3.MoveTowards(new Vector3(cam.fieldOfView, 0, 0), new Vector3(fov_target, 0, 0), fov_back * Time.unscaledDeltaTime).x;
    }

    /// <summary>
    /// Turns LateUpdate back on along with tilt steering; disableUpdate only stops LateUpdate and
    /// leaves isControl as it was.
    /// </summary>
    public void enableUpdate()
    {
        enabled = true;
        isControl = true;
    }

    public void disableUpdate()
    {
        enabled = false;
    }

    public void disableUpdateControl()
    {
        isControl = false;
        turn = 0;
    }

    public bool isCamGameTrue()
    {
        return isGame;
    }

    public void switchCam(bool game)
    {
        isGame = game;
        cam_game.SetActive(game);
        cam_start.SetActive(!game);
        // With no blend time set, switching cameras snaps the rig to the player at once.
        if (blend_time == 0)
        {
            setTeleport();
        }
    }

    /// <summary>
    /// Fixed turns like this last only while tilt control is off, since LateUpdate rewrites turn
    /// every frame otherwise.
    /// </summary>
    public void setLeft()
    {
        turn = turn_angle;
    }

    public void setRight()
    {
        turn = -turn_angle;
    }

    public void stopTurn()
    {
        turn = 0;
    }

    public void setSpeed()
    {
        fov_target = fov_speed;
    }

    public void stopSpeed()
    {
        fov_target = fov;
    }

    public void setFov(float f)
    {
        cam.fieldOfView = f;
    }

    /// <summary>
    /// Widens to fov_time; stopSpeed then restores the normal fov after time seconds, counted in
    /// scaled time because Invoke follows Time.timeScale.
    /// </summary>
    public void setTimeFov(float time)
    {
        fov_target = fov_time;
        Invoke("stopSpeed", time);
    }

    /// <summary>
    /// Cancels a pending stopSpeed and sets both the target and the current fov, so no easing shows
    /// after a checkpoint return.
    /// </summary>
    public void backFovCheckpoint()
    {
        CancelInvoke("stopSpeed");
        fov_target = fov;
        cam.fieldOfView = fov;
    }

    public void setShakeView(float f)
    {
        shake = f;
    }

    /// <summary>
    /// Because Invoke counts scaled time, a scale of 0.5 with time 1 lasts about two real seconds
    /// before timeBack runs.
    /// </summary>
    public void setTimeBool(float scale, float time)
    {
        Time.timeScale = scale;
        CancelInvoke("timeBack");
        Invoke("timeBack", time);
    }

    /// <summary>
    /// Cancels both pending restores so only timeBackAbil resets the scale. Any later timeBack
    /// leaves the scale alone while timeBackAbil is still pending.
    /// </summary>
    public void setTimeBoolAbil(float scale, float time)
    {
        Time.timeScale = scale;
        CancelInvoke("timeBack");
        CancelInvoke("timeBackAbil");
        Invoke("timeBackAbil", time);
    }

    void timeBack()
    {
        if (!IsInvoking("timeBackAbil"))
        {
            Time.timeScale = 1f;
        }
    }

    void timeBackAbil()
    {
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Places the rig on player plus offset and clears the SmoothDamp velocity so following
    /// restarts without overshoot. It also flags LateUpdate to snap once more.
    /// </summary>
    public void setTeleport()
    {
        transform.position = player.position + offset;
        velocity = Vector3.zero;
        isTeleport = true;
    }

    public void playerGotoCheckpoint()
    {
        isFollow = true;
        enabled = true;
    }

    /// <summary>
    /// Stops following so the camera stays where the player broke, and starts a shake of up to 1.5
    /// degrees of roll.
    /// </summary>
    public void playerBreak()
    {
        isFollow = false;
        setShakeView(1.5f);
    }

    public void showReady()
    {
        trainingView("ready");
    }

    public void showPreview()
    {
        trainingView("preview");
    }

    /// <summary>
    /// The Animator is enabled only while a view plays; stopAnimation disables it again.
    /// </summary>
    public void trainingView(string view)
    {
        anim.enabled = true;
        anim.Play(view);
    }

    public void stopAnimation()
    {
        anim.enabled = false;
    }

    public void setStartCamDamp(float f)
    {
        start_damp = f;
    }

    public void setGameCamDampFinish()
    {
        damp = finish_damp;
    }

    public void setCamBlendTime(float time)
    {
        blend_time = time;
    }

    public void updateQuality()
    {
        showOne(quality, SavingManager.getDecData(0, "quality"));
    }

    public void updateVision()
    {
        showOne(vision, SavingManager.getDecData(0, "shadows"));
    }

    /// <summary>
    /// Activates only the object whose index as text equals the saved value, so "1" shows
    /// objects[1] and hides the rest; a value matching no index hides them all.
    /// </summary>
    void showOne(GameObject[] objects, string index)
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(i.ToString() == index);
        }
    }
}
