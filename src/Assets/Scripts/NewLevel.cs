/*
 * Shows a level-up reward popup and pays it out. showNewLevel plays a sound, writes the current
 * level into the label, enables the close collider and switches menu pages. closeInfo disables
 * that collider and adds the current level times the saved lvl_mult value to the saved gold. It
 * then clears the lvl_new flag, animates the gold gain and refreshes goals one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewLevel : MonoBehaviour {
    public static NewLevel Instance { get; private set; }
    void Awake() {
        // Singleton assigment
        Instance = this;
    }

    public Text level_text;
    public MeshCollider closeLvlBut;

    public void showNewLevel() {
        AudioManager.Instance.playPresentShow();
        level_text.text = SavingManager.getCurrentLevel().ToString();
        closeLvlBut.enabled = true;
        InfoPopup.Instance.showPresent();
        CameraFollowMenu.Instance.setMenuAnim("present");
        CanvSwitch.Instance.switch_page_go_fast(99, 34);
    }

    public void closeInfo() {
        AudioManager.Instance.playSelect();
        AudioManager.Instance.playPresent();
        closeLvlBut.enabled = false;
        InfoPopup.Instance.openPresent();
        // The bonus grows linearly with the level. For example, level 5 with lvl_mult "20" gives
        // 100 gold, which is added to the parsed saved gold and stored back as a string.
        int bonus = SavingManager.getCurrentLevel() * intParse.ParseFast(SavingManager.getData(6, "lvl_mult"));
        SavingManager.setData(1, "gold", (intParse.ParseFast(SavingManager.getData(1, "gold")) + bonus).ToString());
        SavingManager.setData(6, "lvl_new", "0");
        gold_scores.Instance.getGold(ValueSeparator.getSeparatedValue(bonus.ToString()));
        CanvSwitch.Instance.switch_page_go_fast(34, 99);
        // Invoke finds refreshGoals by its name string, so the method name and this literal must
        // stay identical.
        Invoke("refreshGoals", 1.0f);
    }

    void refreshGoals() {
        GoalsManager.Instance.refreshAllGoals();
    }
}
