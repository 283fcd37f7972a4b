/*
 * Static wrappers that return Unity's frame delta time and its time since startup.
 */
using UnityEngine;

public class TimeMgr {
    public static float GetDeltaTime()
    {
        return Time.deltaTime;
    }

    public static float GetTime()
    {
        return Time.time;
    }
}
