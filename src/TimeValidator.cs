/*
 * A single shared Instance reads the time from the local clock.
 */
using System;

public class TimeValidator
{
    public static readonly TimeValidator Instance = new TimeValidator();

    // The device's current time.
    public DateTime GetRealTime()
    {
        return DateTime.Now;
    }
}
