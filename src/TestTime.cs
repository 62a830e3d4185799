/*
 * Shows how long the app was away, as text such as 1d 1h 01m 01s, by storing the current time in
 * PlayerPrefs on pause and quit and comparing it with the clock on start and resume. LastOnline
 * holds that time as a tick count and LastDayTimeOnline as an invariant-culture DateTime string;
 * the elapsed time comes from the ticks, while the DateTime only decides whether any time has
 * passed. Start also copies the first run of digits in a into b.
 */
using UnityEngine;
using TMPro;
using System.Text.RegularExpressions;

public class TestTime : MonoBehaviour
{
    public TextMeshProUGUI text;

    /// <summary>
    /// Ticks of DateTime.Now at the last pause or quit, each tick being 100 ns.
    /// </summary>
    private ulong lastTimeOnl;
    private ulong offlineTime;

    private System.DateTime lastDateTimeOnl;
    public double seconds;
    public string a;
    public string b;
    private void Awake()
    {
        // Seeds LastOnline so the key exists; Start reads it only once LastDayTimeOnline exists,
        // and pause and quit write both keys together.
        if (!PlayerPrefs.HasKey("LastOnline"))
        {
            lastTimeOnl = 0;
            PlayerPrefs.SetString("LastOnline", lastTimeOnl.ToString());
        }
    }

    private void Start()
    {
        b = RemoveString(a);
        if (PlayerPrefs.HasKey("LastDayTimeOnline"))
        {
            lastTimeOnl = ulong.Parse(PlayerPrefs.GetString("LastOnline"));
            this.lastDateTimeOnl = System.DateTime.Parse(PlayerPrefs.GetString("LastDayTimeOnline"), System.Globalization.CultureInfo.InvariantCulture);
            CheckTimeOffline(lastTimeOnl);
        }
    }

    /// <summary>
    /// Returns the first run of digits in s, or an empty string when there is none; for example
    /// "lv12a34" gives "12".
    /// </summary>
    string RemoveString(string s)
    {
        string stringOnly = string.Empty;

        stringOnly = Regex.Match(s, "[0-9]+").ToString();

        return stringOnly;
    }

    /// <summary>
    /// Ticks divided by 10000 give milliseconds, then by 1000 seconds. The larger units are cut off
    /// greedily, with a month taken as 28 days and a year as 336 days by these constants. Example:
    /// 90061 s has no week, gives 1d, leaves 3661 s for 1h, then 61 s for 01m, and 61 % 60 for 01s.
    /// </summary>
    void CheckTimeOffline(ulong lastTimeOnl)
    {
        // If the clock is not past the stored time, zeros are shown instead.
        if (System.DateTime.Now > this.lastDateTimeOnl)
        {
            System.DateTime now = System.DateTime.Now;
            ulong currentTime = (ulong)now.Ticks;
            this.offlineTime = (currentTime - lastTimeOnl) / 10000;
            this.seconds = this.offlineTime / 1000f;

            //9999y 99m 99w 99d 99h 99m 99s
            const double SEC_IN_MIN = 60.0;
            const double SEC_IN_HOUR = 3600.0;
            const double SEC_IN_DAY = 86400.0;
            const double SEC_IN_WEEK = 604800.0;
            const double SEC_IN_MONTH = 2419200.0;
            const double SEC_IN_YEAR = 29030400.0;

            double doubleSec = this.seconds;

            string result = string.Empty;

            //Year
            if (doubleSec >= SEC_IN_YEAR)
            {
                result += (int)(doubleSec / SEC_IN_YEAR) + "y ";
                doubleSec -= (int)(doubleSec / SEC_IN_YEAR) * SEC_IN_YEAR;
            }

            //Month
            if (doubleSec >= SEC_IN_MONTH)
            {
                result += (int)(doubleSec / SEC_IN_MONTH) + "m ";
                doubleSec -= (int)(doubleSec / SEC_IN_MONTH) * SEC_IN_MONTH;
            }

            //Week
            if (doubleSec >= SEC_IN_WEEK)
            {
                result += (int)(doubleSec / SEC_IN_WEEK) + "w ";
                doubleSec -= (int)(doubleSec / SEC_IN_WEEK) * SEC_IN_WEEK;
            }

            //Day
            if (doubleSec >= SEC_IN_DAY)
            {
                result += (int)(doubleSec / SEC_IN_DAY) + "d ";
                doubleSec -= (int)(doubleSec / SEC_IN_DAY) * SEC_IN_DAY;
            }

            //Hour
            result += (int)(doubleSec / SEC_IN_HOUR) + "h ";
            doubleSec -= (int)(doubleSec / SEC_IN_HOUR) * SEC_IN_HOUR;

            //Min
            result += ((int)(doubleSec / SEC_IN_MIN)).ToString("00") + "m ";

            //Sec
            result += ((int)doubleSec % (int)SEC_IN_MIN).ToString("00") + "s";

            // Hours always appear, unpadded, while minutes and seconds always have two digits; the
            // seconds come from the modulo because the minutes are never subtracted.
            text.text = result;



        }
        else
        {
            text.text = "00h 00m 00s";
        }
    }

    /// <summary>
    /// On pause both keys are written; on resume they are read back and the text refreshed the same
    /// way Start does.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            this.lastTimeOnl = (ulong)System.DateTime.Now.Ticks;
            this.lastDateTimeOnl = System.DateTime.Now;
            PlayerPrefs.SetString("LastOnline", this.lastTimeOnl.ToString());
            // The DateTime is stored and parsed back in the invariant culture, so a change of device
            // culture between sessions reads it the same.
            PlayerPrefs.SetString("LastDayTimeOnline", this.lastDateTimeOnl.ToString(System.Globalization.CultureInfo.InvariantCulture));

        }
        else
        {
            if (PlayerPrefs.HasKey("LastDayTimeOnline"))
            {
                this.lastTimeOnl = ulong.Parse(PlayerPrefs.GetString("LastOnline"));
                this.lastDateTimeOnl = System.DateTime.Parse(PlayerPrefs.GetString("LastDayTimeOnline"), System.Globalization.CultureInfo.InvariantCulture);
                CheckTimeOffline(lastTimeOnl);
            }
        }
    }
    private void OnApplicationQuit()
    {
        this.lastTimeOnl = (ulong)System.DateTime.Now.Ticks;
        this.lastDateTimeOnl = System.DateTime.Now;
        PlayerPrefs.SetString("LastOnline", this.lastTimeOnl.ToString());
        PlayerPrefs.SetString("LastDayTimeOnline", this.lastDateTimeOnl.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }
}
