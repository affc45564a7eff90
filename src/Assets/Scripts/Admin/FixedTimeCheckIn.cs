/*
 * Interval timer: ShouldCheckIn turns true once more than secondsToCheckIn of UTC time has passed
 * since construction or the last Reset.
 */
using UnityEngine;
using System;

public class FixedTimeCheckIn
{
    public DateTime lastCheckIn;
    public float secondsToCheckIn = 1;

    public FixedTimeCheckIn()
    {
        lastCheckIn = System.DateTime.UtcNow;
    }

    public bool ShouldCheckIn()
    {
        // The test is strictly greater, so with 1 second exactly 1.0 elapsed is not yet enough.
        return (System.DateTime.UtcNow - lastCheckIn).TotalSeconds > secondsToCheckIn;
    }

    public void Reset()
    {
        lastCheckIn = System.DateTime.UtcNow;
    }
}
