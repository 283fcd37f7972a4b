/*
 * Converts between Unix seconds and DateTime using a fixed offset of 28800 seconds (eight hours)
 * rather than the machine's time zone. It also formats a count of seconds as a clock-style string.
 */
using System;

/// <summary>
/// 时间转换
/// </summary>
public static class UnixTime
{
    private static DateTime baseTime = new DateTime(1970, 1, 1);

    /// <summary>
    /// UnixTimeStamp -> DateTime
    /// </summary>
    /// <param name="timeStamp">UnixTimeStamp</param>
    /// <returns>DateTime</returns>
    public static DateTime UnixTimeToDateTime(long timeStamp)
    {
        // There are 10,000,000 ticks per second, so a timestamp of 0 gives the epoch plus eight
        // hours.
        return new DateTime(timeStamp * 10000000L + baseTime.Ticks + 28800 * 10000000L);
    }

    /// <summary>
    /// DateTime -> UnixTimeStamp
    /// </summary>
    /// <param name="dateTime">DateTime</param>
    /// <returns>UnixTimeStamp</returns>
    public static long DateTimeToUnixTime(DateTime dateTime)
    {
        // This is the inverse: the offset is subtracted, and integer division drops any sub-second
        // part.
        return (dateTime.Ticks - baseTime.Ticks) / 10000000L - 28800;
    }

    public static string ConvertoStringTime(int time)
    {
        // Seconds are counted from DateTime's zero point, so 3725 formats as "01:02:05", and
        // values of a day or more wrap.
        return new DateTime(time * 10000000L).ToString("HH:mm:ss");
    }

    public static string ConvertoStringTime(int time, TimeType type)
    {
        if(type == TimeType.Hour)
        {
            return ConvertoStringTime(time);
        }
        else if(type == TimeType.Minute)
        {
            return new DateTime(time * 10000000L).ToString("mm:ss");
        }
        else
        {
            // Any type other than Hour or Minute gives only the seconds field, so 3725 gives "05".
            return new DateTime(time * 10000000L).ToString("ss");
        }
    }
}
