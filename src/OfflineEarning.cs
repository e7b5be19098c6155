/*
 * Measures how long the app was away and pays score for that time. Start loads the saved launch
 * ticks; the default is now, so a first run earns nothing. Quitting calls StartEarn, which saves
 * the current ticks. GetEarnedScore multiplies the hours passed by score_per_hour of the saved
 * earnings upgrade, and pays out only once per instance.
 */
using System;
using UnityEngine;

public class OfflineEarning : Singleton<OfflineEarning>
{
    static bool spawned = false;

    private bool got_earnings = false;

    private long last_time;
    
    private void Awake()
    {
        // The static flag keeps the first instance alive across scene loads and destroys the
        // GameObject of any later copy.
        if(!spawned)
        {
            spawned = true;
            DontDestroyOnLoad(this);
        } else {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        DateTime date_time = DateTime.Now;

        string last_time_str = PlayerPrefs.GetString("LastLaunchAppTime", date_time.Ticks.ToString());

        Int64.TryParse(last_time_str, out last_time);

        print("start last time: " + last_time);
    }
    
    void Update()
    {
        
    }

    public void StartEarn()
    {
        print("start earn");

        DateTime date_time = DateTime.Now;
        
        last_time = date_time.Ticks;

        PlayerPrefs.SetString("LastLaunchAppTime", last_time.ToString());
    }

    public double GetPassedTimeInHours()
    {
        DateTime dt_now = DateTime.Now;
        
        // Ticks are 100-nanosecond units, so a difference of 36,000,000,000 ticks is one hour.
        TimeSpan time_passed = new TimeSpan(dt_now.Ticks - last_time);

        print("passes sec: " + time_passed.Seconds + " tot: " + time_passed.TotalSeconds + "; min: " + time_passed.Minutes + ", " + time_passed.TotalMinutes
            + "; hours: " + time_passed.Hours + ", " + time_passed.TotalHours);

        return time_passed.TotalHours;
    }

    public int GetEarnedScore()
    {
        int cur_ind_upgrade = PlayerPrefs.GetInt("UpgradeEarnings", 0);
        
        UpgradeEarnings next_upgrade = UpgradesDatabase.Instance.upgrades_earnings[cur_ind_upgrade];

        // For example, 2.5 hours at 40 per hour gives 100. Once got_earnings is set, every later
        // call returns 0, and the int cast truncates, so 99.9 becomes 99.
        double score = got_earnings ? 0 : GetPassedTimeInHours() * next_upgrade.score_per_hour;

        print("earnings: " + score + ", " + GetPassedTimeInHours() + " , " + next_upgrade.score_per_hour);

        got_earnings = true;

        return (int)score;
    }

    private void OnApplicationQuit()
    {
        print("app quit");

        StartEarn();
    }

    public void ClearTimeInfo()
    {
        PlayerPrefs.DeleteKey("LastLaunchAppTime");
    }
}
