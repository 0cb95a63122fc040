/*
 * Converts between DateTime ticks, milliseconds and display strings, measuring against the local
 * clock from DateTime.Now.
 */
using System;
using UnityEngine;

public class TimeHelper {

    public static long OneDay = TimeSpan.TicksPerDay;
    public static long OneHour = TimeSpan.TicksPerHour;
    public static long OneMinute = TimeSpan.TicksPerMinute;
    /// <summary>
    /// Thirty seconds in ticks: 600,000,000 per minute divided by 2 gives 300,000,000.
    /// </summary>
    public static long HalfMinute = TimeSpan.TicksPerMinute / 2;
    public static long OneSecond = TimeSpan.TicksPerSecond;


    public static long GetCurrentTimeInMilisecond()
    {
        // Ticks count from year 1, not the Unix epoch, and 10,000 ticks make a millisecond.
        return  DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
    }
    public  static long MinutesToTicks(int minutes)
    {
        // Int times long gives long, so 3 minutes yields 1,800,000,000 ticks with no int overflow.
        return minutes* TimeSpan.TicksPerMinute;
    }
    public static long GetDiffTimeFromNowInMilisecond(long time)
    {
        return Math.Abs(GetCurrentTimeInMilisecond() - time);
    }
    public static long GetDiffFromNowInTicks(long time)
    {
        long now = DateTime.Now.Ticks;
        // Positive when time is in the past; unlike the millisecond version, the sign is kept.
        return  now - time;
    }
    public static string GetTimeStringFormated(TimeSpan time)
    {
        return String.Format("{0}h : {1}m : {2}s", time.Hours, time.Minutes, time.Seconds);
    }
    public static string GetTimeStringFormatNoSpace(DateTime time)
    {
        return String.Format("{0}/{1}/{2}", time.Day,time.Month, time.Year);
    }
    public static bool isNewMonth(long time)
    {
        var timeNow = DateTime.Now;
        var timePass = new DateTime(time);
        // Months are compared before years: stored December against a January a year later fails
        // here but returns true at the year check.
        if (timeNow.Month > timePass.Month)
        {
            return true;
        }
        if (timeNow.Year > timePass.Year)
        {
            return true;
        }
        return false;
    }
}
