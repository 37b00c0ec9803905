/*
 * Configures the upgrade popup for one item. setInfo saves the header, cost and required level
 * under pop_h, pop_c and pop_l in save slot 1, fills the localized header, description and level
 * texts, and then calls refreshPopup. refreshPopup reads the header back from save and picks one
 * layout of texts and buttons: capped cart upgrade, affordable, too expensive, or level too low,
 * where crtv4 chooses between two variants.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradePopup : MonoBehaviour
{
    public static UpgradePopup Instance { get; private set; }
    
    void Awake(){
		Instance = this;
	}
    
    public Text item_cost;
    public Text item_level_text;
    public Text item_desc_text;
    public Image image_gold;
    public LangText header_item;
    /// <summary>
    /// Both are looked up in Start from the level and description text objects, so setInfo called
    /// before Start would find them null.
    /// </summary>
    LangText item_level_ref;
    LangText item_desc_ref;
    
    public GameObject but_no;
    public GameObject but_yes;
    public GameObject but_cancel;
    public GameObject but_buy_exp;
    public GameObject but_watch_ad;
    public GameObject but_buy_gold;
    public GameObject but_cancel2;
    
    
    void Start()
    {
        item_level_ref = item_level_text.GetComponent<LangText>();
        item_desc_ref = item_desc_text.GetComponent<LangText>();
    }
    
    public void setInfo(string header ,string cost, string level){
        SavingManager.setData(1,"pop_h",header);
        SavingManager.setData(1,"pop_c",cost);
        SavingManager.setData(1,"pop_l",level);
        header_item.updateString(header);
        header_item.SetText();
        item_desc_ref.updateString(header+"_desc");
        item_desc_ref.SetText();
        
        item_level_ref.updateString("Level");
        item_level_ref.SetText();
        // Appends the required level after the localized label; for example, level "12" adds "
        // 12".
        item_level_text.text += " "+level;
        
        refreshPopup(cost,level);
    }
    
    /// <summary>
    /// Cost and level arrive as arguments, but the item comes from the saved pop_h, so a direct
    /// call refers to the item of the last setInfo.
    /// </summary>
    public void refreshPopup(string cost ,string level){
        // A cart upgrade whose saved counter (crtv1, crtv2 or crtv3) is above 20 shows the capped
        // layout and returns early, which also leaves item_cost.text unchanged. Other headers fall
        // through to the level check.
        switch (SavingManager.getData(1,"pop_h"))
        {
            case "Upg_cart1":
                if(intParse.ParseFast(SavingManager.getData(1,"crtv1")) > 20)
                {
                    showCancel();
                    return;
                }
            break;
            case "Upg_cart2":
                if(intParse.ParseFast(SavingManager.getData(1,"crtv2")) > 20)
                {
                    showCancel();
                    return;
                }
            break;
            case "Upg_cart3":
                if(intParse.ParseFast(SavingManager.getData(1,"crtv3")) > 20)
                {
                    showCancel();
                    return;
                }
            break;
        }
        
        
        
        
        
        // Level gate: a saved current level of 10 passes an item needing "10" but not one needing
        // "11".
        if(SavingManager.getCurrentLevel() >= intParse.ParseFast(level))
        {
            // Buyable when saved gold covers the cost, or when the cost text equals the localized
            // "free" string.
            if(intParse.ParseFast(SavingManager.getData(1,"gold")) >= intParse.ParseFast(cost) || cost == LocalizationSupport.GetString("free") )
            {
                item_level_text.enabled = false;
                item_cost.enabled = true;
                image_gold.enabled = true;
                item_desc_text.enabled = true;
                but_no.SetActive(true);
                but_yes.SetActive(true);
                but_cancel.SetActive(false);
                but_cancel2.SetActive(false);
                but_buy_exp.SetActive(false);
                but_watch_ad.SetActive(false);
                but_buy_gold.SetActive(false);
            }
            else
            {
                // Not enough gold: the label switches to the Level3 text, and the ad and gold
                // purchase buttons appear beside cancel.
                item_level_ref.updateString("Level3");
                item_level_ref.SetText();
                item_level_text.enabled = true;
                item_cost.enabled = true;
                image_gold.enabled = true;
                item_desc_text.enabled = false;
                but_no.SetActive(false);
                but_yes.SetActive(false);
                but_cancel.SetActive(true);
                but_cancel2.SetActive(false);
                but_buy_exp.SetActive(false);
                but_watch_ad.SetActive(true);
                but_buy_gold.SetActive(true);
            }
        }
        else
        {
            // Level too low: crtv4 at "0" offers buying experience beside cancel, and any other
            // value shows only the second cancel button.
            if(SavingManager.getData(1,"crtv4") == "0")
            {
                item_level_text.enabled = true;
                item_cost.enabled = false;
                image_gold.enabled = false;
                item_desc_text.enabled = false;
                but_no.SetActive(false);
                but_yes.SetActive(false);
                but_cancel.SetActive(true);
                but_cancel2.SetActive(false);
                but_buy_exp.SetActive(true);
                but_watch_ad.SetActive(false);
                but_buy_gold.SetActive(false);
            }
            else
            {
                item_level_text.enabled = true;
                item_cost.enabled = false;
                image_gold.enabled = false;
                item_desc_text.enabled = false;
                but_no.SetActive(false);
                but_yes.SetActive(false);
                but_cancel.SetActive(false);
                but_cancel2.SetActive(true);
                but_buy_exp.SetActive(false);
                but_watch_ad.SetActive(false);
                but_buy_gold.SetActive(false);
            }
            
        }
        // Reached by all four layouts above; the capped case returned before this point.
        item_cost.text = cost;
    }
    
    /// <summary>
    /// Capped layout: shows the Level2 label and only the second cancel button, with cost, gold
    /// icon and description hidden.
    /// </summary>
    private void showCancel(){
        item_level_ref.updateString("Level2");
        item_level_ref.SetText();
        item_level_text.enabled = true;
        item_cost.enabled = false;
        image_gold.enabled = false;
        item_desc_text.enabled = false;
        but_no.SetActive(false);
        but_yes.SetActive(false);
        but_cancel.SetActive(false);
        but_cancel2.SetActive(true);
        but_buy_exp.SetActive(false);
        but_watch_ad.SetActive(false);
        but_buy_gold.SetActive(false);
    }
}
