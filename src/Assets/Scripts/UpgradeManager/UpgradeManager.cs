/*
 * Runs the upgrade shop. It shows saved upgrade levels as slider percentages, fills a purchase
 * popup with the price of a chosen item, and applies a purchase to saved data. Data lives in
 * numbered SavingManager records: record 1 holds gold, the mag_ costs and itm_ step sizes, record
 * 6 the selected ball and offer flags, and records 28 to 31 the per-ball stats. selectItem fills
 * the popup and may set isFree, and buyItem later dispatches on the key read from pop_h to a paid
 * or free branch. Every purchase ends with updateValues, backToGameMenu and a sound, which
 * refreshes the sliders and clears isFree.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeManager : MonoBehaviour {

	public static UpgradeManager Instance { get; private set; }

	public Slider slip_force;
	public Slider turning_speed;
	public Slider moving_force;
	public Slider starting_speed;
	public Slider ability_power;

	public Text slip_force_lvl;
	public Text turning_speed_lvl;
	public Text moving_force_lvl;
	public Text starting_speed_lvl;
	public Text ability_power_lvl;

	public LangText abil_text;

	public Image abil_icon;

	/// <summary>
	/// Indexed 0 to 3 by updateValues for the ability icon, so it needs at least four entries.
	/// </summary>
	public Sprite[] sprites;

	public Button but1;
	public Button but2;
	public Button but3;
	public Button but4;
	public Button but5;

	/// <summary>
	/// Scratch values for buyItem: the base cost read from a mag_ key and the upgrade level before
	/// the purchase.
	/// </summary>
	private int magValue;
	private int xValue;

	/// <summary>
	/// Set by selectItem for items 13 to 16 and cleared by backToGameMenu; buyItem reads it to
	/// choose the free branch.
	/// </summary>
	private bool isFree;


	void Awake() {
		Instance = this;
	}

	void Start () {
		updateValues ();
	}

	public void updateValues () {
		// The four shared stat levels come from record 28 through float.Parse, so a stored value
		// that is not a number throws here.
		float drag = float.Parse (SavingManager.getData (28, "x_dr"));
		float rot_speed = float.Parse (SavingManager.getData (28, "x_sp_rot"));
		float stop_speed = float.Parse (SavingManager.getData (28, "x_st_sp"));
		float speed_start = float.Parse (SavingManager.getData (28, "x_sp_str"));

		// Each slider shows its level as a percent of the level cap: slip and starting speed cap
		// at 10, turning and moving force at 5. A drag level of 3 gives 3 * 100 / 10 = 30 and the
		// label "30%".
		slip_force.value = drag * 100 / 10;
		slip_force_lvl.text = slip_force.value + "%";

		turning_speed.value = rot_speed * 100 / 5;
		turning_speed_lvl.text = turning_speed.value + "%";

		moving_force.value = stop_speed * 100 / 5;
		moving_force_lvl.text = moving_force.value + "%";

		starting_speed.value = speed_start * 100 / 10;
		starting_speed_lvl.text = starting_speed.value + "%";

		// At the cap the matching buy button is switched off; the checks use exact equality on the
		// parsed float.
		if (drag == 10)
			but1.interactable = false;
		if (rot_speed == 5)
			but2.interactable = false;
		if (stop_speed == 5)
			but3.interactable = false;
		if (speed_start == 10)
			but4.interactable = false;

		// The ability belongs to the selected ball, whose record number is stored under pl_ball1
		// in record 6. Its cap is level 4, so level 2 shows 2 * 100 / 4 = 50%.
		int player_id = intParse.ParseFast (SavingManager.getData (6, "pl_ball1"));
		if (SavingManager.getData (player_id, "x_abil") == "4") {
			but5.interactable = false;
		} else {
			but5.interactable = true;
		}

		ability_power.value = float.Parse (SavingManager.getData (player_id, "x_abil")) * 100 / 4;
		ability_power_lvl.text = ability_power.value + "%";

		// Balls 28, 29 and 30 get their own ability name and sprites 0 to 2; any other id uses the
		// fourth name and sprite.
		if (player_id == 28) {
			abil_text.updateString ("Protection_time");
			abil_icon.sprite = sprites[0];
		} else if (player_id == 29) {
			abil_text.updateString ("Jump_force");
			abil_icon.sprite = sprites[1];
		} else if (player_id == 30) {
			abil_text.updateString ("Acceleration_force");
			abil_icon.sprite = sprites[2];
		} else {
			abil_text.updateString ("slow_time");
			abil_icon.sprite = sprites[3];
		}
		abil_text.SetText ();
	}

	/// <summary>
	/// Fills the purchase popup for item x; backToGameMenu calls the page switch with these
	/// arguments swapped. Upgrade items 1 to 5 cost the mag_ price times the next level, so mag_1
	/// of 100 with x_dr at 2 shows 100 * 3 = 300, and buyItem charges the same product. Carts 6 to
	/// 8 and balls 10 and 11 have flat prices, and 13 to 16 show the localized "free" text instead.
	/// An x that matches no case still plays the sound and switches page but fills nothing.
	/// </summary>
	public void selectItem (int x) {
		AudioManager.Instance.playSelect ();
		CanvSwitch.Instance.switch_page_go_fast (99, 5);
		switch (x) {
		case (1):
			UpgradePopup.Instance.setInfo ("Upg_1", (intParse.ParseFast(SavingManager.getData (1, "mag_1")) * (intParse.ParseFast(SavingManager.getData (28, "x_dr")) + 1)).ToString (), getItemLevel (x).ToString ());
			break;
		case (2):
			UpgradePopup.Instance.setInfo ("Upg_2", (intParse.ParseFast(SavingManager.getData (1, "mag_2")) * (intParse.ParseFast(SavingManager.getData (28, "x_sp_rot")) + 1)).ToString (), getItemLevel (x).ToString ());
			break;
		case (3):
			UpgradePopup.Instance.setInfo ("Upg_3", (intParse.ParseFast(SavingManager.getData (1, "mag_3")) * (intParse.ParseFast(SavingManager.getData (28, "x_st_sp")) + 1)).ToString (), getItemLevel (x).ToString ());
			break;
		case (4):
			UpgradePopup.Instance.setInfo ("Upg_4", (intParse.ParseFast(SavingManager.getData (1, "mag_4")) * (intParse.ParseFast(SavingManager.getData (28, "x_sp_str")) + 1)).ToString (), getItemLevel (x).ToString ());
			break;
		case (5):
			if (SavingManager.getData (6, "pl_ball1") == "28") {
				// The ability price reads x_abil from the selected ball's own record, and the key
				// suffix a to d follows the same id test as updateValues.
				UpgradePopup.Instance.setInfo ("Upg_5a", (intParse.ParseFast(SavingManager.getData (1, "mag_5a")) * (intParse.ParseFast(SavingManager.getData (intParse.ParseFast(SavingManager.getData (6, "pl_ball1")), "x_abil")) + 1)).ToString (), getItemLevel (x).ToString ());
			} else if (SavingManager.getData (6, "pl_ball1") == "29") {
				UpgradePopup.Instance.setInfo ("Upg_5b", (intParse.ParseFast(SavingManager.getData (1, "mag_5b")) * (intParse.ParseFast(SavingManager.getData (intParse.ParseFast(SavingManager.getData (6, "pl_ball1")), "x_abil")) + 1)).ToString (), getItemLevel (x).ToString ());
			} else if (SavingManager.getData (6, "pl_ball1") == "30") {
				UpgradePopup.Instance.setInfo ("Upg_5c", (intParse.ParseFast(SavingManager.getData (1, "mag_5c")) * (intParse.ParseFast(SavingManager.getData (intParse.ParseFast(SavingManager.getData (6, "pl_ball1")), "x_abil")) + 1)).ToString (), getItemLevel (x).ToString ());
			} else {
				UpgradePopup.Instance.setInfo ("Upg_5d", (intParse.ParseFast(SavingManager.getData (1, "mag_5d")) * (intParse.ParseFast(SavingManager.getData (intParse.ParseFast(SavingManager.getData (6, "pl_ball1")), "x_abil")) + 1)).ToString (), getItemLevel (x).ToString ());
			}
			break;
		case (6):
			UpgradePopup.Instance.setInfo ("Upg_cart1", intParse.ParseFast(SavingManager.getData (1, "mag_6")).ToString (), "1");
			break;
		case (7):
			UpgradePopup.Instance.setInfo ("Upg_cart2", intParse.ParseFast(SavingManager.getData (1, "mag_7")).ToString (), "1");
			break;
		case (8):
			UpgradePopup.Instance.setInfo ("Upg_cart3", intParse.ParseFast(SavingManager.getData (1, "mag_8")).ToString (), "1");
			break;
		case (10):
			// Ball prices are passed as the stored string without parsing, and the third arguments
			// 3 and 6 are fixed instead of coming from getItemLevel.
			UpgradePopup.Instance.setInfo ("Upg_ball1", SavingManager.getData (1, "mag_010"), "3");
			break;
		case (11):
			UpgradePopup.Instance.setInfo ("Upg_ball2", SavingManager.getData (1, "mag_011"), "6");
			break;
		case (13):
			// Marking the popup as free here makes the next buyItem take the free branch.
			isFree = true;
			if (SavingManager.getData (6, "pl_ball1") == "28") {
				UpgradePopup.Instance.setInfo ("Upg_5a", LocalizationSupport.GetString("free"), getItemLevel (x).ToString ());
			} else if (SavingManager.getData (6, "pl_ball1") == "29") {
				UpgradePopup.Instance.setInfo ("Upg_5b", LocalizationSupport.GetString("free"), getItemLevel (x).ToString ());
			} else if (SavingManager.getData (6, "pl_ball1") == "30") {
				UpgradePopup.Instance.setInfo ("Upg_5c", LocalizationSupport.GetString("free"), getItemLevel (x).ToString ());
			} else {
				UpgradePopup.Instance.setInfo ("Upg_5d", LocalizationSupport.GetString("free"), getItemLevel (x).ToString ());
			}
			break;
		case (14):
			isFree = true;
			UpgradePopup.Instance.setInfo ("Upg_cart1", LocalizationSupport.GetString("free"), "1");
			break;
		case (15):
			isFree = true;
			UpgradePopup.Instance.setInfo ("Upg_cart2", LocalizationSupport.GetString("free"), "1");
			break;
		case (16):
			isFree = true;
			UpgradePopup.Instance.setInfo ("Upg_cart3", LocalizationSupport.GetString("free"), "1");
			break;
		}
	}

	public void backToGameMenu () {
		isFree = false;
		AudioManager.Instance.playCancel ();
		CanvSwitch.Instance.switch_page_go_fast (5, 99);
	}
		

	/// <summary>
	/// Applies the purchase for the key stored under pop_h, whose cases match the keys that
	/// selectItem passes to setInfo. A key that matches no case saves nothing but still refreshes
	/// values, closes the popup and plays the buy sound.
	/// </summary>
	public void buyItem () {
		if (isFree) {
			buyItemFree ();
		} else {
			switch (SavingManager.getData (1, "pop_h")) {
			case ("Upg_1"):
				// The cost uses xValue before it is raised: level 2 with mag_1 of 100 charges 100
				// * 3 = 300, the same as selectItem showed. The level then goes up by one, the
				// same product is taken from gold, and the stat moves by its itm_ step; drag goes
				// down by itm_1 while the other three stats go up.
				magValue = intParse.ParseFast(SavingManager.getData (1, "mag_1"));
				xValue = intParse.ParseFast(SavingManager.getData (28, "x_dr"));
				gold_scores.Instance.spentGold ((magValue * (xValue + 1)).ToString());
				SavingManager.setData (28, "x_dr", (xValue + 1).ToString ());
				SavingManager.setData (1, "gold", (intParse.ParseFast(SavingManager.getData (1, "gold")) - (magValue * (xValue + 1))).ToString ());
				SavingManager.setData (28, "drag", (float.Parse (SavingManager.getData (28, "drag")) - float.Parse (SavingManager.getData (1, "itm_1"))).ToString ());
				ball_selection.Instance.blockAnimUpd1 ();
				break;
			case ("Upg_2"):
				magValue = intParse.ParseFast(SavingManager.getData (1, "mag_2"));
				xValue = intParse.ParseFast(SavingManager.getData (28, "x_sp_rot"));
				gold_scores.Instance.spentGold ((magValue * (xValue + 1)).ToString());
				SavingManager.setData (28, "x_sp_rot", (xValue + 1).ToString ());
				SavingManager.setData (1, "gold", (intParse.ParseFast(SavingManager.getData (1, "gold")) - (magValue * (xValue + 1))).ToString ());
				SavingManager.setData (28, "speed_rot", (float.Parse (SavingManager.getData (28, "speed_rot")) + float.Parse (SavingManager.getData (1, "itm_2"))).ToString ());
				ball_selection.Instance.blockAnimUpd2 ();
				break;
			case ("Upg_3"):
				magValue = intParse.ParseFast(SavingManager.getData (1, "mag_3"));
				xValue = intParse.ParseFast(SavingManager.getData (28, "x_st_sp"));
				gold_scores.Instance.spentGold ((magValue * (xValue + 1)).ToString());
				SavingManager.setData (28, "x_st_sp", (xValue + 1).ToString ());
				SavingManager.setData (1, "gold", (intParse.ParseFast(SavingManager.getData (1, "gold")) - (magValue * (xValue + 1))).ToString ());
				SavingManager.setData (28, "stop_speed", (float.Parse (SavingManager.getData (28, "stop_speed")) + float.Parse (SavingManager.getData (1, "itm_3"))).ToString ());
				ball_selection.Instance.blockAnimUpd3 ();
				break;
			case ("Upg_4"):
				magValue = intParse.ParseFast(SavingManager.getData (1, "mag_4"));
				xValue = intParse.ParseFast(SavingManager.getData (28, "x_sp_str"));
				gold_scores.Instance.spentGold ((magValue * (xValue + 1)).ToString());
				SavingManager.setData (28, "x_sp_str", (xValue + 1).ToString ());
				SavingManager.setData (1, "gold", (intParse.ParseFast(SavingManager.getData (1, "gold")) - (magValue * (xValue + 1))).ToString ());
				SavingManager.setData (28, "speed_start", (float.Parse (SavingManager.getData (28, "speed_start")) + float.Parse (SavingManager.getData (1, "itm_4"))).ToString ());
				ball_selection.Instance.blockAnimUpd4 ();
				break;
			case ("Upg_5a"):
				// Ability upgrades write to fixed records 28 to 31 for keys 5a to 5d, the same ids
				// that selectItem tested when it picked the key.
				magValue = intParse.ParseFast(SavingManager.getData (1, "mag_5a"));
				xValue = intParse.ParseFast(SavingManager.getData (28, "x_abil"));
				gold_scores.Instance.spentGold ((magValue * (xValue + 1)).ToString());
				SavingManager.setData (28, "x_abil", (xValue + 1).ToString ());
				SavingManager.setData (1, "gold", (intParse.ParseFast(SavingManager.getData (1, "gold")) - (magValue * (xValue + 1))).ToString ());
				SavingManager.setData (28, "abil_time", (float.Parse (SavingManager.getData (28, "abil_time")) + float.Parse (SavingManager.getData (1, "itm_5a"))).ToString ());
				ball_selection.Instance.blockAnimUpd5 ();
				break;
			case ("Upg_5b"):
				magValue = intParse.ParseFast(SavingManager.getData (1, "mag_5b"));
				xValue = intParse.ParseFast(SavingManager.getData (29, "x_abil"));
				gold_scores.Instance.spentGold ((magValue * (xValue + 1)).ToString());
				SavingManager.setData (29, "x_abil", (xValue + 1).ToString ());
				SavingManager.setData (1, "gold", (intParse.ParseFast(SavingManager.getData (1, "gold")) - (magValue * (xValue + 1))).ToString ());
				SavingManager.setData (29, "abil_time", (float.Parse (SavingManager.getData (29, "abil_time")) + float.Parse (SavingManager.getData (1, "itm_5b"))).ToString ());
				ball_selection.Instance.blockAnimUpd5 ();
				break;
			case ("Upg_5c"):
				magValue = intParse.ParseFast(SavingManager.getData (1, "mag_5c"));
				xValue = intParse.ParseFast(SavingManager.getData (30, "x_abil"));
				gold_scores.Instance.spentGold ((magValue * (xValue + 1)).ToString());
				SavingManager.setData (30, "x_abil", (xValue + 1).ToString ());
				SavingManager.setData (1, "gold", (intParse.ParseFast(SavingManager.getData (1, "gold")) - (magValue * (xValue + 1))).ToString ());
				SavingManager.setData (30, "abil_time", (float.Parse (SavingManager.getData (30, "abil_time")) + float.Parse (SavingManager.getData (1, "itm_5c"))).ToString ());
				ball_selection.Instance.blockAnimUpd5 ();
				break;
			case ("Upg_5d"):
				magValue = intParse.ParseFast(SavingManager.getData (1, "mag_5d"));
				xValue = intParse.ParseFast(SavingManager.getData (31, "x_abil"));
				gold_scores.Instance.spentGold ((magValue * (xValue + 1)).ToString());
				SavingManager.setData (31, "x_abil", (xValue + 1).ToString ());
				SavingManager.setData (1, "gold", (intParse.ParseFast(SavingManager.getData (1, "gold")) - (magValue * (xValue + 1))).ToString ());
				SavingManager.setData (31, "abil_time", (float.Parse (SavingManager.getData (31, "abil_time")) + float.Parse (SavingManager.getData (1, "itm_5d"))).ToString ());
				ball_selection.Instance.blockAnimUpd5 ();
				break;
			case ("Upg_cart1"):
				// imp_buy becomes "1" on the first paid cart purchase and is left as it is
				// afterwards.
				if (SavingManager.getData (6, "imp_buy") == "0") {
					SavingManager.setData (6, "imp_buy", "1");
				}
				magValue = intParse.ParseFast(SavingManager.getData (1, "mag_6"));
				gold_scores.Instance.spentGold (magValue.ToString());
				// Each cart purchase adds crtc to the slot count at a flat mag_ price, then
				// refreshes that slot on the status panel.
				SavingManager.setData (1, "crtv1", (intParse.ParseFast(SavingManager.getData (1, "crtv1")) + intParse.ParseFast(SavingManager.getData (1, "crtc"))).ToString ());
				SavingManager.setData (1, "gold", (intParse.ParseFast(SavingManager.getData (1, "gold")) - magValue).ToString ());
				UpdateStatus.Instance.updateCart1 ();
				break;
			case ("Upg_cart2"):
				if (SavingManager.getData (6, "imp_buy") == "0") {
					SavingManager.setData (6, "imp_buy", "1");
				}
				magValue = intParse.ParseFast(SavingManager.getData (1, "mag_7"));
				gold_scores.Instance.spentGold (magValue.ToString());
				SavingManager.setData (1, "crtv2", (intParse.ParseFast(SavingManager.getData (1, "crtv2")) + intParse.ParseFast(SavingManager.getData (1, "crtc"))).ToString ());
				SavingManager.setData (1, "gold", (intParse.ParseFast(SavingManager.getData (1, "gold")) - magValue).ToString ());
				UpdateStatus.Instance.updateCart2 ();
				break;
			case ("Upg_cart3"):
				if (SavingManager.getData (6, "imp_buy") == "0") {
					SavingManager.setData (6, "imp_buy", "1");
				}
				magValue = intParse.ParseFast(SavingManager.getData (1, "mag_8"));
				gold_scores.Instance.spentGold (magValue.ToString());
				SavingManager.setData (1, "crtv3", (intParse.ParseFast(SavingManager.getData (1, "crtv3")) + intParse.ParseFast(SavingManager.getData (1, "crtc"))).ToString ());
				SavingManager.setData (1, "gold", (intParse.ParseFast(SavingManager.getData (1, "gold")) - magValue).ToString ());
				UpdateStatus.Instance.updateCart3 ();
				break;
			case ("Upg_ball1"):
				gold_scores.Instance.spentGold (SavingManager.getData (1, "mag_010"));
				// A ball purchase sets its ownership flag in record 6 and then selects the bought
				// ball.
				SavingManager.setData (6, "pl_buy1", "1");
				SavingManager.setData (1, "gold", (intParse.ParseFast(SavingManager.getData (1, "gold")) - intParse.ParseFast(SavingManager.getData (1, "mag_010"))).ToString ());
				ball_selection.Instance.selectBall2 ();
				break;
			case ("Upg_ball2"):
				gold_scores.Instance.spentGold (SavingManager.getData (1, "mag_011"));
				SavingManager.setData (6, "pl_buy2", "1");
				SavingManager.setData (1, "gold", (intParse.ParseFast(SavingManager.getData (1, "gold")) - intParse.ParseFast(SavingManager.getData (1, "mag_011"))).ToString ());
				ball_selection.Instance.selectBall3 ();
				break;
			}
			// Runs after every case so sliders and buttons show the new levels before the popup
			// closes; backToGameMenu also clears isFree.
			updateValues ();
			backToGameMenu ();
			AudioManager.Instance.playBuySmth ();
		}
	}

	/// <summary>
	/// Grants the item without touching gold: spentGold gets "0", and the offer is used up by
	/// setting freeImp for carts or freeUpg for abilities and hiding the matching try-for-free
	/// control. Only cart and ability keys have cases; any other key saves nothing and falls
	/// through to the refresh and close steps.
	/// </summary>
	public void buyItemFree () {
		switch (SavingManager.getData (1, "pop_h")) {
		case ("Upg_cart1"):
			SavingManager.setData (1, "crtv1", (intParse.ParseFast(SavingManager.getData (1, "crtv1")) + intParse.ParseFast(SavingManager.getData (1, "crtc"))).ToString ());
			UpdateStatus.Instance.updateCart1 ();
			gold_scores.Instance.spentGold ("0");
			SavingManager.setData (6, "freeImp", "1");
			MenuGame.Instance.hideTryForFree ();
			break;
		case ("Upg_cart2"):
			SavingManager.setData (1, "crtv2", (intParse.ParseFast(SavingManager.getData (1, "crtv2")) + intParse.ParseFast(SavingManager.getData (1, "crtc"))).ToString ());
			UpdateStatus.Instance.updateCart2 ();
			gold_scores.Instance.spentGold ("0");
			SavingManager.setData (6, "freeImp", "1");
			MenuGame.Instance.hideTryForFree ();
			break;
		case ("Upg_cart3"):
			SavingManager.setData (1, "crtv3", (intParse.ParseFast(SavingManager.getData (1, "crtv3")) + intParse.ParseFast(SavingManager.getData (1, "crtc"))).ToString ());
			UpdateStatus.Instance.updateCart3 ();
			gold_scores.Instance.spentGold ("0");
			SavingManager.setData (6, "freeImp", "1");
			MenuGame.Instance.hideTryForFree ();
			break;
		case ("Upg_5a"):
			// Same level and abil_time steps as the paid branch, but without the gold deduction.
			xValue = intParse.ParseFast(SavingManager.getData (28, "x_abil"));
			gold_scores.Instance.spentGold ("0");
			SavingManager.setData (28, "x_abil", (xValue + 1).ToString());
			SavingManager.setData (28, "abil_time", (float.Parse (SavingManager.getData (28, "abil_time")) + float.Parse (SavingManager.getData (1, "itm_5a"))).ToString ());
			ball_selection.Instance.blockAnimUpd5 ();
			SavingManager.setData (6, "freeUpg", "1");
			MenuGame.Instance.hideTryForFreeUpg();
			break;
		case ("Upg_5b"):
			xValue = intParse.ParseFast(SavingManager.getData (29, "x_abil"));
			gold_scores.Instance.spentGold ("0");
			SavingManager.setData (29, "x_abil", (xValue + 1).ToString());
			SavingManager.setData (29, "abil_time", (float.Parse (SavingManager.getData (29, "abil_time")) + float.Parse (SavingManager.getData (1, "itm_5b"))).ToString ());
			ball_selection.Instance.blockAnimUpd5 ();
			SavingManager.setData (6, "freeUpg", "1");
			MenuGame.Instance.hideTryForFreeUpg();
			break;
		case ("Upg_5c"):
			xValue = intParse.ParseFast(SavingManager.getData (30, "x_abil"));
			gold_scores.Instance.spentGold ("0");
			SavingManager.setData (30, "x_abil", (xValue + 1).ToString());
			SavingManager.setData (30, "abil_time", (float.Parse (SavingManager.getData (30, "abil_time")) + float.Parse (SavingManager.getData (1, "itm_5c"))).ToString ());
			ball_selection.Instance.blockAnimUpd5 ();
			SavingManager.setData (6, "freeUpg", "1");
			MenuGame.Instance.hideTryForFreeUpg();
			break;
		case ("Upg_5d"):
			xValue = intParse.ParseFast(SavingManager.getData (31, "x_abil"));
			gold_scores.Instance.spentGold ("0");
			SavingManager.setData (31, "x_abil", (xValue + 1).ToString());
			SavingManager.setData (31, "abil_time", (float.Parse (SavingManager.getData (31, "abil_time")) + float.Parse (SavingManager.getData (1, "itm_5d"))).ToString ());
			ball_selection.Instance.blockAnimUpd5 ();
			SavingManager.setData (6, "freeUpg", "1");
			MenuGame.Instance.hideTryForFreeUpg();
			break;
		}
		// Because backToGameMenu clears isFree, each free offer covers a single purchase.
		updateValues ();
		backToGameMenu ();
		AudioManager.Instance.playBuySmth ();
		
	}

	/// <summary>
	/// Maps an upgrade's saved level to the number passed as the popup's third argument. Each stat
	/// has its own table, so a drag level of 3 gives 4 and a turning level of 4 gives 12. Levels
	/// missing from a table, including 0 and the cap, give 0, as do ids other than 1 to 5 and 13.
	/// </summary>
	int getItemLevel (int id) {
		switch (id) {
		case 1:
			switch (intParse.ParseFast(SavingManager.getData (28, "x_dr"))) {
			case 1:
				return 1;
			case 2:
				return 2;
			case 3:
				return 4;
			case 4:
				return 6;
			case 5:
				return 8;
			case 6:
				return 10;
			case 7:
				return 12;
			case 8:
				return 14;
			case 9:
				return 15;
			default:
				return 0;
			}
		case 2:
			switch (intParse.ParseFast(SavingManager.getData (28, "x_sp_rot"))) {
			case 1:
				return 1;
			case 2:
				return 3;
			case 3:
				return 6;
			case 4:
				return 12;
			default:
				return 0;
			}
		case 3:
			switch (intParse.ParseFast (SavingManager.getData (28, "x_st_sp"))) {
			case 1:
				return 1;
			case 2:
				return 2;
			case 3:
				return 5;
			case 4:
				return 10;
			default:
				return 0;
			}
		case 4:
			switch (intParse.ParseFast(SavingManager.getData (28, "x_sp_str"))) {
			case 1:
				return 1;
			case 2:
				return 2;
			case 3:
				return 4;
			case 4:
				return 6;
			case 5:
				return 8;
			case 6:
				return 10;
			case 7:
				return 12;
			case 8:
				return 14;
			case 9:
				return 15;
			default:
				return 0;
			}
		// The paid and free ability items share one table, read from x_abil in the selected ball's
		// record.
		case 5:
		case 13:
			switch (intParse.ParseFast(SavingManager.getData (intParse.ParseFast(SavingManager.getData (6, "pl_ball1")), "x_abil"))) {
			case 1:
				return 1;
			case 2:
				return 6;
			case 3:
				return 10;
			default:
				return 0;
			}
		default:
			return 0;
		}
	}
}
