/*
 * Drives countdown text on this object's Text. startSecondsTimer counts down from 5 once a second
 * and then unblocks the ad video button in MenuGame. The minute timer counts the time left in a
 * 24-hour offer window measured from "startPackageTime" in PlayerPrefs. It updates the remaining
 * hours and minutes and a discount label that depends on the saved stage, numberTimer.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonTimer : MonoBehaviour
{
    Text text;
    public Text discount;

    int seconds;

    int minutes;

    public Text popup_text;

    /// <summary>
    /// Offer stage stored in PlayerPrefs, defaulting to 1; it picks the discount text (1 gives 40%,
    /// 2 gives 45%, higher gives 50%) and what happens when a window ends.
    /// </summary>
    public static int numberTimer
    {
        get
        {
            return PlayerPrefs.GetInt("numberTimer", 1);
        }
        set
        {
            PlayerPrefs.SetInt("numberTimer", value);
        }
    }

    /// <summary>
    /// Seconds since startPackageTime, advanced by 60 on each minute tick.
    /// </summary>
    int left;

    int start_sec;

    int int_hour;
    int int_min;

    string result;

    void Awake()
    {
        text = GetComponent<Text>();

        
    }

    public void startSecondsTimer()
    {
        seconds = 5;
        InvokeRepeating("secondsTimer", 0f, 1f);
    }


    /// <summary>
    /// The first call is immediate and shows 5; at 0 the repeat is cancelled and the ad video
    /// unblocked, and "0" is still written before seconds drops to -1.
    /// </summary>
    void secondsTimer()
    {
        if (seconds == 0)
        {
            CancelInvoke("secondsTimer");

            MenuGame.Instance.unblockAdsVideo();
            
        }
        text.text = seconds + LocalizationSupport.GetString("timer_sec");
        seconds--;
    }

    public void setupMinutesTimer()
    {
        // The DateTime is written and parsed with the current culture's format, so both ends must
        // run under the same culture.
        PlayerPrefs.SetString("startPackageTime", System.DateTime.Now.ToString());
    }

    public void setupMinutesTimer2()
    {
        System.DateTime time = System.DateTime.Parse(PlayerPrefs.GetString("startPackageTime"));
        PlayerPrefs.SetString("startPackageTime", time.AddDays(1d).ToString());
    }

    public void startMinutesTimer()
    {
        // Elapsed whole seconds since the stored start time.
        left = (int)System.DateTime.Now.Subtract(System.DateTime.Parse(PlayerPrefs.GetString("startPackageTime"))).TotalSeconds;
        
        
        InvokeRepeating("minutesTimer", 0f, 60f);
    }

    void minutesTimer()
    {


        // The first tick runs at once and adds 60 immediately, so the remaining time shown is one
        // minute less than the elapsed time alone would give.
        left += 60;
        // 86400 s is one day. Stage 1 moves the stored start one day forward, recomputes left and
        // moves to stage 2; stages 2 and 3 stop the timer, notify MenuGame and show 50%, and only
        // stage 2 advances to 3.
        if (left > 86400)
        {
            if (numberTimer == 1)
            {
                setupMinutesTimer2();
                startMinutesTimer();
                numberTimer++;
                PlayerPrefs.Save();
            }
            else if (numberTimer == 2)
            {
                CancelInvoke("minutesTimer");

                MenuGame.Instance.stopStartMinutesTimer2();

                discount.text = "50%";
                numberTimer++;
                PlayerPrefs.Save();
            }
            else if (numberTimer == 3)
            {
                CancelInvoke("minutesTimer");

                MenuGame.Instance.stopStartMinutesTimer2();

                discount.text = "50%";
            }
            
            
            
        }
        else
        {
            refreshTimer();
        }
        

        
    }

    public void refreshTimer()
    {
        // Remaining seconds become hours and minutes: left 3660 leaves 82740 s, shown as 22 hours
        // 59 minutes.
        updateTime(86400f - left);

        text.text = result;
        popup_text.text = LocalizationSupport.GetString("Get_start2") + " " + result;

        
        
        if (numberTimer == 1)
        {
            discount.text = "40%";
        }
        else if (numberTimer == 2)
        {
            discount.text = "45%";
        }
        else
        {
            discount.text = "50%";
        }
        
    }

    void updateTime(float time)
    {
        // Truncating division: minutes holds the seconds left after whole hours (82740 - 79200 =
        // 3540), and int_min divides that by 60, giving 59.
        int_hour = (int)(time / 3600);
        minutes = (int)time - int_hour * 3600;
        int_min = minutes / 60;
        result = int_hour + LocalizationSupport.GetString("timer_hour") + " " + int_min + LocalizationSupport.GetString("timer_min");
    }

}
