/*
 * Reads every touch each frame and raycasts it against touchInputMask. It acts on the tag that was
 * hit: left and right steering (press and release), the menu button, or the ability button. When
 * the ability is used, the button is disabled, the chosen ability fires, and enableAbility is
 * scheduled after a cooldown of abl_tm times mul3. Button fades run through InvokeRepeating. A
 * checkpoint records the press time so loadCheckpointAbilityState can rebuild the remaining
 * cooldown.
 */
using UnityEngine;

public class ControlManager : MonoBehaviour {
	
	public LayerMask touchInputMask;
	
	public Sprite[] sprite;
	public SpriteRenderer spr_menu, spr_abil;
	public SphereCollider spr_menu_col, spr_abil_col;
	public MeshCollider control_left, control_right;
	private Camera cam;
	
	/// <summary>
	/// abilState 0, 1 and 2 pick protection, jump and speed; any other value runs the time ability.
	/// menuButState 0 calls setMenuReady, any other value calls setMenu.
	/// </summary>
	private int abilState, menuButState;
	
	public Color enabColor, disColor;
	private bool abilStatus = true;
	private Color tempColor, tempColor2;

    public static ControlManager Instance { get; private set; }

    void Awake()
    {
        Instance = this;
		cam = gameObject.GetComponent<Camera>();
    }
	
	void Start() {
		
		// Help mode blocks showAbil on level 1 when "first" is "2", and on level 7 when it is "3",
		// until enableAbilityHelp runs.
		if(MenuInGame.Instance.getLevelIndex() == 1 && SavingManager.getDecData(0,"first") == "2")
			abilHelp = true;
		else if(MenuInGame.Instance.getLevelIndex() == 7 && SavingManager.getDecData(0,"first") == "3")
			abilHelp = true;
	}
	
	public void menuVisibility(bool x) {
		spr_menu.enabled = x;
		spr_menu_col.enabled = x;
	}
	public void showMenu() {
		spr_menu.color = enabColor;
		// Adds 0.05 alpha every 0.05 s; starting from alpha 0 that takes 20 ticks, about one
		// second.
		InvokeRepeating("showMenuOn", 0, 0.05f);
	} private void showMenuOn() {
		tempColor2 = spr_menu.color;
		tempColor2.a += 0.05f;
		spr_menu.color = tempColor2;
		if(tempColor2.a >= 1)
			CancelInvoke("showMenuOn");
	}
	
	public void setAbil(int abil_no) {
		abilState = abil_no;
		// sprite needs one entry for each ability number passed in.
		spr_abil.sprite = sprite[abil_no];
	}
	public void showAbil() {
		if(MenuInGame.Instance.getLevelIndex() != 0 && !abilHelp) {
			if(abilStatus) {
				spr_abil.color = enabColor;
				spr_abil_col.enabled = true;
				InvokeRepeating("showAbilOn", 0, 0.05f);
			} else {
				spr_abil.color = disColor;
				// The fade-in is cancelled first so the two repeating fades do not both change the
				// alpha.
				CancelInvoke("showAbilOn");
				InvokeRepeating("showAbilOff", 0, 0.05f);
			}
		}
	} private void showAbilOn() {
		tempColor = spr_abil.color;
		tempColor.a += 0.05f;
		spr_abil.color = tempColor;
		if(tempColor.a >= 1)
			CancelInvoke("showAbilOn");
	} private void showAbilOff() {
		tempColor = spr_abil.color;
		tempColor.a += 0.05f;
		spr_abil.color = tempColor;
		// Raises alpha only up to 0.3, giving a dimmed button; if disColor's alpha is already at
		// 0.3 or above, it stops after one tick.
		if(tempColor.a >= 0.3f)
			CancelInvoke("showAbilOff");
	}
	public void hideAbil() {
		CancelInvoke("showAbilOn");
		CancelInvoke("showAbilOff");
		spr_abil_col.enabled = false;
		// Resets the colour but leaves abilStatus unchanged.
		spr_abil.color = enabColor;
	}
	
	public bool isAbilTimeInActive() {
		// True from the moment the time ability is used until stopTimeAbil clears it.
		return isAbilTimeActive;
	}
	
	public void abilityState(bool x) {
		abilStatus = x;
		spr_abil_col.enabled = x;
		if(x) {
			spr_abil.color = enabColor;
			InvokeRepeating("showAbilOn", 0, 0.05f);
		} else {
			spr_abil.color = disColor;
			CancelInvoke("showAbilOn");
			InvokeRepeating("showAbilOff", 0, 0.05f);
		}
	}
	
	public void menuState(int x) {
		menuButState = x;
	}
	
	private RaycastHit hit;
	private bool isAbilTimeActive;
	private bool abilHelp;
	void Update() {
		
		for(int a=0; a<Input.touches.Length; a++)
		{
			Ray ray = cam.ScreenPointToRay(Input.touches[a].position);
			
			// Only touches that hit a collider on the masked layers within 200 units are handled.
			if(Physics.Raycast(ray, out hit, 200, touchInputMask.value))
			{
				if(Input.touches[a].phase == TouchPhase.Began) {
				
					switch(hit.transform.tag) {
					case "left":
						player_control.Instance.OnPressedLeft();
						break;
						
					case "right":
						player_control.Instance.OnPressedRight();
						break;
						
					case "menu":
						if(menuButState == 0)
							MenuInGame.Instance.setMenuReady();
						else
							MenuInGame.Instance.setMenu();
						break;
						
					case "ability":
						abilityState(false);
						// The press time is kept here and copied into abil_time_activate only at a
						// checkpoint.
						abil_time_activate_temp = Time.timeSinceLevelLoad;
						if(abilState == 0)
							player_protected.Instance.setAbility();
						
						else if(abilState == 1)
							player_jump.Instance.setAbility();
						
						else if(abilState == 2)
							player_speed.Instance.setAbility();
						
						else
						{
							isAbilTimeActive = true;
							// The duration comes from save slot 31 and drives the camera, slow
							// motion and the timed stopTimeAbil call.
							float theTime = float.Parse(SavingManager.getData(31, "abil_time"));
							CameraFollow.Instance.setTimeBoolAbil(0.5f, theTime);
							CameraFollow.Instance.setTimeFov(theTime);
							player_control.Instance.setSlowMo(theTime);
							player_boom.Instance.setAbil4();
							player_speed.Instance.setAbilityTime();
							
							Invoke("stopTimeAbil", theTime);
						}
						// Cooldown example: abl_tm 10 and mul3 0.8 re-enable the button 8 s after
						// the press.
						Invoke("enableAbility", float.Parse(SavingManager.getData(1,"abl_tm"))*float.Parse(SavingManager.getData(1,"mul3")));
						break;
					}
				
				} else if(Input.touches[a].phase == TouchPhase.Ended || Input.touches[a].phase == TouchPhase.Canceled) {
					
					if(hit.transform.tag == "left") {
						
						player_control.Instance.OnUnPressedLeft();
						
					} else if(hit.transform.tag == "right") {
						
						player_control.Instance.OnUnPressedRight();
					}
				}
			}
		}
	}
	
	private float abil_time_activate, abil_time_activate_temp, abil_time_checkpoint;
	
	public void setCheckpointTime() {
		abil_time_checkpoint = Time.timeSinceLevelLoad;
		abil_time_activate = abil_time_activate_temp;
	}
	
	public void loadCheckpointAbilityState() {
		
		float cool = float.Parse(SavingManager.getData(1,"abl_tm")) * float.Parse(SavingManager.getData(1,"mul3"));
		
		// Example: with cool 8, a checkpoint at 30 s and a press at 25 s, 5 s have passed, so the
		// button is disabled again and re-enabled 3 s later; with 8 s or more it is enabled at
		// once.
		if(abil_time_checkpoint - abil_time_activate >= cool) {
			enableAbility();
		} else {
			abilityState(false);
			// Any pending enable is dropped so only the recomputed one runs.
			CancelInvoke("enableAbility");
			Invoke("enableAbility", cool - (abil_time_checkpoint - abil_time_activate));
		}
	}
	
	private void enableAbility() {
		abilityState(true);
	} public void enableAbilityHelp() {
		abilHelp = false;
		abilityState(true);
	} public void stopAbilityActivation() {
		CancelInvoke("enableAbility");
		// Blocks the button without changing its sprite colour.
		spr_abil_col.enabled = false;
	}
	
	public void stopTimeAbil() {
		isAbilTimeActive = false;
		player_boom.Instance.Stop4();
		player_speed.Instance.stopAbility();
	}
	
	public void changeState(bool x) {
		// The raycast in Update can only hit the steering controls while these colliders are
		// enabled.
		control_left.enabled = x;
		control_right.enabled = x;
	}
}
