/*
 * Runs the ball color selection screen. Four buttons map to ball ids "28" to "31", saved under
 * pl_ball1 in slot 6, with purchase states in pl_buy1 to pl_buy3. UpdateSelection marks the saved
 * ball and starts particle_color, which recolors both particle systems, plays the pump animation
 * after 0.25 s and swaps the intro materials after 0.65 s. UpdateStatus shows locked or buy
 * states. The select methods check level and ownership, send unbought balls to a purchase flow,
 * and otherwise save the choice and refresh.
 */
using UnityEngine;

public class ball_selection : MonoBehaviour
{
    public static ball_selection Instance { get; private set; }
	void Awake(){
		Instance = this;
	}
    
    public Animator abil_anim,but_ball1,but_ball2,but_ball3,but_ball4;
    public Animator player_anim;
    public ParticleSystem spr1,spr2;
    public SkinnedMeshRenderer player_intro;
    public MeshRenderer player_intro_normal;
    public Material[] mat;
    public Color color1,color2,color3,color4;
    
    string ball_index;
    /// <summary>
    /// Minimum current levels for ball 2 (5) and ball 3 (10); ball 4 has no level gate.
    /// </summary>
    int ball_yellow = 5;
    int ball_blue = 10;
    
    void Start()
    {
        enabled = false;
        
        UpdateSelection();
        UpdateStatus();
    }

    public void blockAnimUpd1(){
        abil_anim.Play("upd_1");
    }
    public void blockAnimUpd2(){
        abil_anim.Play("upd_2");
    }
    public void blockAnimUpd3(){
        abil_anim.Play("upd_3");
    }
    public void blockAnimUpd4(){
        abil_anim.Play("upd_4");
    }
    public void blockAnimUpd5(){
        abil_anim.Play("upd_5");
    }
    
    
    /// <summary>
    /// Restarts the color change. The pending material swap is cancelled, both systems are cleared
    /// and recolored, and spr1 plays at once; spr2 and the swap follow 0.65 s later. Indexes 1 to 3
    /// pick color1 to color3, and any other index uses color4.
    /// </summary>
    void particle_color(int color_index){
        CancelInvoke("particle_color_go");
        spr1.Clear();
        spr2.Clear();
        var main1 = spr1.main;
        var main2 = spr2.main;
        if(color_index == 1){
            main1.startColor = color1;
            main2.startColor = color1;
        }
        else
        if(color_index == 2){
            main1.startColor = color2;
            main2.startColor = color2;
        }
        else
        if(color_index == 3){
            main1.startColor = color3;
            main2.startColor = color3;
        }
        else{
            main1.startColor = color4;
            main2.startColor = color4;
        }
        spr1.Play();
        Invoke("player_col_anim",0.25f);
        Invoke("particle_color_go",0.65f);
    }
    
    void player_col_anim(){
        player_anim.Play("pump");
    }
    /// <summary>
    /// Materials come in pairs per ball, skinned then normal: 28 uses mat[0] and mat[1], 29 uses
    /// mat[2] and mat[3], 30 uses mat[4] and mat[5], and anything else uses mat[6] and mat[7]. So
    /// mat needs eight entries.
    /// </summary>
    void particle_color_go(){
        spr2.Play();
        if(ball_index == "28"){
            player_intro.material = mat[0];
            player_intro_normal.material = mat[1];
        }
        else
        if(ball_index == "29"){
            player_intro.material = mat[2];
            player_intro_normal.material = mat[3];
        }
        else
        if(ball_index == "30"){
            player_intro.material = mat[4];
            player_intro_normal.material = mat[5];
        }
        else{
            player_intro.material = mat[6];
            player_intro_normal.material = mat[7];
        }
    }

    
    /// <summary>
    /// Every button gets the active trigger first. The chosen button has it reset before selected
    /// is set, so only that one leaves active. A saved value other than 28, 29 or 30 selects ball
    /// 4.
    /// </summary>
    void UpdateSelection(){
        but_ball1.SetTrigger("active");
        but_ball2.SetTrigger("active");
        but_ball3.SetTrigger("active");
        but_ball4.SetTrigger("active");
        ball_index = SavingManager.getData(6,"pl_ball1");
        if(ball_index == "28"){
            but_ball1.ResetTrigger("active");
            but_ball1.SetTrigger("selected");
            particle_color(1);
        }
        else
        if(ball_index == "29"){
            but_ball2.ResetTrigger("active");
            but_ball2.SetTrigger("selected");
            particle_color(2);
        }
        else
        if(ball_index == "30"){
            but_ball3.ResetTrigger("active");
            but_ball3.SetTrigger("selected");
            particle_color(3);
        }
        else{
            but_ball4.ResetTrigger("active");
            but_ball4.SetTrigger("selected");
            particle_color(4);
        }
    }
    /// <summary>
    /// Plays locked for ball 2 or 3 below its level, and buy once the level is reached while pl_buy
    /// is still "0". Unlocked, bought balls get no animation here, and ball 4 checks only pl_buy3.
    /// </summary>
    void UpdateStatus(){
        if(SavingManager.getCurrentLevel() >= ball_yellow){
            if(SavingManager.getData(6,"pl_buy1") == "0"){
                but_ball2.Play("buy");
            }
        }
        else{
            but_ball2.Play("locked");
        }
        if(SavingManager.getCurrentLevel() >= ball_blue){
            if(SavingManager.getData(6,"pl_buy2") == "0"){
                but_ball3.Play("buy");
            }
        }
        else{
            but_ball3.Play("locked");
        }
            if(SavingManager.getData(6,"pl_buy3") == "0"){
                but_ball4.Play("buy");
            }
    }
    
    /// <summary>
    /// The first ball needs no level or purchase and is applied only when it is not already chosen.
    /// </summary>
    public void selectBall1(){
        if(SavingManager.getData(6,"pl_ball1") != "28"){
            SavingManager.setData(6,"pl_ball1","28");
            UpdateSelection();
            UpgradeManager.Instance.updateValues();
            AudioManager.Instance.playSelect();
            AudioManager.Instance.playColor();
        }
    }
    
    /// <summary>
    /// pl_buy1 "0" means unbought and opens upgrade item 10. On the first selection "1" becomes "2"
    /// and goal 23 is reported; any other value just selects. Below level 5, only an info popup
    /// shows.
    /// </summary>
    public void selectBall2(){
        if(SavingManager.getData(6,"pl_ball1") != "29"){
            AudioManager.Instance.playSelect();
            if(SavingManager.getCurrentLevel() >= ball_yellow){
                if(SavingManager.getData(6,"pl_buy1") == "0"){
                    UpgradeManager.Instance.selectItem(10);
                }
                else{
                    if(SavingManager.getData(6,"pl_buy1") == "1"){
                        SavingManager.setData(6,"pl_buy1","2");
                        GoalsManager.Instance.refreshGoalsStatus(23);
                    }
                    SavingManager.setData(6,"pl_ball1","29");
                    UpdateSelection();
                    AudioManager.Instance.playColor();
                    UpgradeManager.Instance.updateValues();
                }
            }
            else{
                InfoPopup.Instance.showInfo("info_b1");
            }
        }
    }
    /// <summary>
    /// Same flow as ball 2, using pl_buy2, upgrade item 11, goal 24, level 10 and info_b2.
    /// </summary>
    public void selectBall3(){
        if(SavingManager.getData(6,"pl_ball1") != "30"){
            AudioManager.Instance.playSelect();
            if(SavingManager.getCurrentLevel() >= ball_blue){
                if(SavingManager.getData(6,"pl_buy2") == "0"){
                    UpgradeManager.Instance.selectItem(11);
                }
                else{
                    if(SavingManager.getData(6,"pl_buy2") == "1"){
                        SavingManager.setData(6,"pl_buy2","2");
                        GoalsManager.Instance.refreshGoalsStatus(24);
                    }
                    SavingManager.setData(6,"pl_ball1","30");
                    UpdateSelection();
                    AudioManager.Instance.playColor();
                    UpgradeManager.Instance.updateValues();
                }
            }
            else{
                InfoPopup.Instance.showInfo("info_b2");
            }
        }
    }
    /// <summary>
    /// Ball 4 skips the level check: unbought sends the player to MenuGame.buyColor; otherwise the
    /// choice is saved and applied.
    /// </summary>
    public void selectBall4(){
        if(SavingManager.getData(6,"pl_ball1") != "31"){
            AudioManager.Instance.playSelect();
                if(SavingManager.getData(6,"pl_buy3") == "0"){
                    MenuGame.Instance.buyColor();
                }
                else{
                    SavingManager.setData(6,"pl_ball1","31");
                    UpdateSelection();
                    AudioManager.Instance.playColor();
                    UpgradeManager.Instance.updateValues();
                }
        }
    }
    
    /// <summary>
    /// Re-enables the ball 4 animator and fires its triggers, then rebuilds selection and lock
    /// states from save.
    /// </summary>
    public void selectBall4_restore(){
        but_ball4.enabled = true;
        but_ball4.SetTrigger("selected");
        but_ball4.SetTrigger("active");
        UpdateSelection();
        UpdateStatus();
    }
}
