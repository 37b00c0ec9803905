/*
 * Runs the options screen as a row of pages in canv_groups, with one page visible at a time.
 * option_page is read from save key "set_page" in Start. hide_options writes it back and saves it,
 * so the screen reopens on the last page viewed. show_options hides the calling menu page through
 * CanvSwitch and remembers which page called it, so hide_options can bring that page back.
 * left_options and right_options step one page and play directional slide clips.
 */
using UnityEngine;

public class CanvSwitchOptions : MonoBehaviour
{
	public CanvasGroup[] canv_groups;
	
	private int options_from_page, option_page;
	private int from_page, to_page;
	
	/// <summary>
	/// Sized 10 and filled from canv_groups by index in Awake, so there can be at most 10 option
	/// pages.
	/// </summary>
	private Animator[] anims = new Animator[10];
	private AnimDisable[] anims_dis = new AnimDisable[10];

    public static CanvSwitchOptions Instance { get; private set; }

    void Awake()
    {
        Instance = this;
		for(int a=0; a<canv_groups.Length; a++) {
			anims[a] = canv_groups[a].GetComponent<Animator>();
			anims_dis[a] = canv_groups[a].GetComponent<AnimDisable>();
		}
    }
	
	void Start() {
		// Runs after Awake, so the cached arrays are ready before the saved page index is used.
		option_page = intParse.ParseFast(SavingManager.getDecData(0,"set_page"));
	}
	
	public void show_options(int fromPage) {
		
		MenuGame.Instance.setupEvent(false);
		MenuGame.Instance.setupEventDelay();
		AudioManager.Instance.playGeneric();
		
		options_from_page = fromPage;
		
		// Caller 9 is the world map. It is treated as page 4 plus the map, and 9 is still stored
		// so hide_options can restore the map.
		if(fromPage != 9)
			CanvSwitch.Instance.switch_page_go_fast(options_from_page, 99);
		else {
			MapsManager.Instance.hideWorldMap();
			CanvSwitch.Instance.switch_page_go_fast(4, 99);
		}
		
		anims_dis[option_page].stopAnim();
		anims[option_page].enabled = true;
		anims_dis[option_page].startAnimChild();
		CameraFollowMenu.Instance.setMenuAnim("opt"+option_page);
		anims[option_page].Play("show");
		// Forces the group's alpha to 1 so the page is visible whatever alpha it was left with.
		canv_groups[option_page].alpha = 1;
	}
	public void hide_options() {
		
		MenuGame.Instance.setupEvent(false);
		MenuGame.Instance.setupEventDelay();
		AudioManager.Instance.playCancel();
		
		if(options_from_page == 9) {
			MapsManager.Instance.showWorldMap();
			CanvSwitch.Instance.switch_page_go_fast(99, 4);
		} else {
			CanvSwitch.Instance.switch_page_go_fast(99, options_from_page);
			CameraFollowMenu.Instance.setMenuAnim("start");
		}
		
		// The page index is stored before the hide clip plays and is written to disk at the end by
		// saveData.
		SavingManager.setDecData(0,"set_page",option_page+"");
		anims_dis[option_page].stopAnimHide();
		anims[option_page].enabled = true;
		anims[option_page].Play("hide");
		
		SavingManager.saveData();
	}
	
	public void left_options() {
		AudioManager.Instance.playGeneric();
		
		anims_dis[option_page].stopAnimHide();
		anims[option_page].enabled = true;
		anims[option_page].Play("right_hide");
		
		// Nothing clamps the index here, so callers must only step left when option_page is above
		// 0; -1 would index out of range.
		option_page--;
		
		anims_dis[option_page].stopAnim();
		anims[option_page].enabled = true;
		anims_dis[option_page].startAnimChild();
		CameraFollowMenu.Instance.setMenuAnim("opt"+option_page);
		anims[option_page].Play("left_show");
		canv_groups[option_page].alpha = 1;
	}
	public void right_options() {
		AudioManager.Instance.playGeneric();
		
		anims_dis[option_page].stopAnimHide();
		anims[option_page].enabled = true;
		anims[option_page].Play("left_hide");
		
		// Likewise there is no upper bound check, so option_page must stay below the number of
		// pages.
		option_page++;
		
		anims_dis[option_page].stopAnim();
		anims[option_page].enabled = true;
		anims_dis[option_page].startAnimChild();
		CameraFollowMenu.Instance.setMenuAnim("opt"+option_page);
		anims[option_page].Play("right_show");
		canv_groups[option_page].alpha = 1;
	}
}
