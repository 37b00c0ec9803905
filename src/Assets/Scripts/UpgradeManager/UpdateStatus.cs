/*
 * Keeps the status panel in step with saved data. Gold, experience, level progress and the five
 * cart slots are read from SavingManager record 1 and written to texts, images and buttons. Other
 * scripts reach the panel through the static Instance and call the matching update method after
 * they change a saved value, and Start runs every update once. Gold changes can also play an
 * animation, with the text refresh and the animator shutdown timed by Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateStatus : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake; UpgradeManager calls updateCart1 to updateCart3 through it after a cart
	/// purchase.
	/// </summary>
	public static UpdateStatus Instance { get; private set; }
	public Animator anim;
	public Animator cart5_anim;
	public Text gold;
	public Text exp;
	public Text current_level;
	public Text next_level;
	/// <summary>
	/// Found in Awake as the first Text under each cart image, so those images need a Text child.
	/// </summary>
	private Text cart1;
	private Text cart2;
	private Text cart3;

	public Image cart1_img;
	public Image cart2_img;
	public Image cart3_img;
	public Image cart4_img;
	public Image cart5_img;

	public Button but_exp;
	public Button but_unbreak;

	private bool isFirst;
	private string current_level_text, next_level_text;


	void Awake() {
		Instance = this;
		cart1 = cart1_img.GetComponentInChildren<Text>();
		cart2 = cart2_img.GetComponentInChildren<Text>();
		cart3 = cart3_img.GetComponentInChildren<Text>();
	}

	void Start () {
		updateGold ();
		updateExp ();
		// The scene's label texts are kept as prefixes, and they must be captured before updateLvl
		// rewrites the labels, or the stored prefix would already hold a number.
		current_level_text = current_level.text;
		next_level_text = next_level.text;
		updateLvl ();
		updateCart1 ();
		updateCart2 ();
		updateCart3 ();
		updateCart4 ();
		updateCart5 ();
	}

	public void updateGold () {
		gold.text = ValueSeparator.getSeparatedValue (SavingManager.getData (1, "gold"));
	}

	public void updateGoldDeduct () {
		// Cancelling pending calls restarts the timing when changes come quickly: the text
		// refreshes 0.8 s after the latest call and the animator is switched off at 2.5 s.
		CancelInvoke ("updateGoldInvoke");
		CancelInvoke ("stopUpdateGoldAnim");
		anim.enabled = true;
		anim.Play ("gold_deduct");
		Invoke ("updateGoldInvoke", 0.8f);
		Invoke ("stopUpdateGoldAnim", 2.5f);
	}

	public void updateGoldGet () {
		CancelInvoke ("updateGoldInvoke");
		CancelInvoke ("stopUpdateGoldAnim");
		anim.enabled = true;
		anim.Play ("gold_get");
		Invoke ("updateGoldInvoke", 0.8f);
		Invoke ("stopUpdateGoldAnim", 2.5f);
	}

	void updateGoldInvoke () {
		gold.text = ValueSeparator.getSeparatedValue (SavingManager.getData (1, "gold"));
	}

	void stopUpdateGoldAnim () {
		anim.enabled = false;
	}

	public void updateExp () {
		exp.text = ValueSeparator.getSeparatedValue (SavingManager.getData (1, "exp"));
	}

	public void updateLvl () {
		current_level.text = current_level_text + " " + SavingManager.getCurrentLevel ().ToString ();
		// Reuses exp.text, so updateExp must run first for the shown experience to be current.
		next_level.text = next_level_text + " " + exp.text + " / " + ValueSeparator.getSeparatedValue (SavingManager.getLevelExpGoal ());
	}

	public void updateCart1 () {
		// A slot shows only when its saved count parses above zero; otherwise both the image and
		// its count are hidden.
		if (intParse.ParseFast (SavingManager.getData (1, "crtv1")) > 0) {
			cart1_img.enabled = true;
			cart1.enabled = true;
			cart1.text = SavingManager.getData (1, "crtv1");
		} else {
			cart1_img.enabled = false;
			cart1.enabled = false;
		}
	}

	public void updateCart2 () {
		if (intParse.ParseFast (SavingManager.getData (1, "crtv2")) > 0) {
			cart2_img.enabled = true;
			cart2.enabled = true;
			cart2.text = SavingManager.getData (1, "crtv2");
		} else {
			cart2_img.enabled = false;
			cart2.enabled = false;
		}
	}

	public void updateCart3 () {
		if (intParse.ParseFast (SavingManager.getData (1, "crtv3")) > 0) {
			cart3_img.enabled = true;
			cart3.enabled = true;
			cart3.text = SavingManager.getData (1, "crtv3");
		} else {
			cart3_img.enabled = false;
			cart3.enabled = false;
		}
	}

	public void updateCart4 () {
		// Carts 4 and 5 are flags compared with "1" rather than counts; when cart 4's flag is set,
		// but_exp is locked.
		if (SavingManager.getData (1, "crtv4") == "1") {
			cart4_img.enabled = true;
			but_exp.interactable = false;
		} else {
			cart4_img.enabled = false;
			but_exp.interactable = true;
		}
	}

	public void updateCart5 () {
		if (SavingManager.getData (1, "crtv5") == "1") {
			cart5_img.enabled = true;
			but_unbreak.interactable = true;
			cart5_anim.Play ("show");
		} else {
			cart5_img.enabled = false;
			but_unbreak.interactable = true;
			cart5_anim.Play ("hide");
		}
	}
}
