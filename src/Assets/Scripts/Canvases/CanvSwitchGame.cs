/*
 * Does the same show, hide and swap page animation as the menu switcher, but for the in-game
 * pages. Index 99 again means "no page". The cache holds 14 entries, so anims may have at most 14
 * pages, and no page triggers any extra call.
 */
using UnityEngine;

public class CanvSwitchGame : MonoBehaviour {
	public Animator[] anims;
	private int from_page, to_page;
	
	/// <summary>
	/// Awake fills this by index, so anims must not be longer than 14.
	/// </summary>
	private AnimDisable[] anims_dis = new AnimDisable[14];
	
    public static CanvSwitchGame Instance { get; private set; }

    void Awake()
    {
        Instance = this;
		for(int a=0; a<anims.Length; a++)
			anims_dis[a] = anims[a].GetComponent<AnimDisable>();
    }
	
	public void switch_page_go_fast(int fromPage, int toPage) {
		if(fromPage==99) {	//show
			anims_dis[toPage].stopAnim();
			anims[toPage].enabled = true;
			anims_dis[toPage].startAnimChild();
			anims[toPage].Play("show");
			
		} else if(toPage==99) {	//hide
			anims_dis[fromPage].stopAnimHide();
			anims[fromPage].enabled = true;
			anims[fromPage].Play("hide");
			
		} else {
			anims_dis[toPage].stopAnim();
			anims[toPage].enabled = true;
			anims_dis[toPage].startAnimChild();
			anims[toPage].Play("show");
			
			anims_dis[fromPage].stopAnimHide();
			anims[fromPage].enabled = true;
			anims[fromPage].Play("hide");
		}
	}
}
