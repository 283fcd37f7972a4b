/*
 * Draws a frames-per-second readout on screen. Update counts frames, and about every half second
 * UpdateTick turns that count into a rate, which OnGUI then draws in green, yellow or red.
 */
using System;
using UnityEngine;

public class DebugScreen : MonoBehaviour {
    private long mFrameCount = 0;
    private long mLastFrameTime = 0;
    /// <summary>
    /// Holds the most recently computed rate that DrawFps shows. It stays 0 until the first
    /// half-second window closes.
    /// </summary>
    private long mLastFps = 0;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        UpdateTick();
	}

    void OnGUI ()
    {
        DrawFps();
    }

    private void DrawFps()
    {
        var labStyle = new GUIStyle();
        labStyle.normal.background = null;
        labStyle.fontSize = 20;

        // Above 50 is green, 41 to 50 is yellow, and anything lower is red, including the initial
        // 0.
        if (mLastFps > 50)
        {
            labStyle.normal.textColor = new Color(0.0f, 1.0f, 0.0f);
        }
        else if (mLastFps > 40)
        {
            labStyle.normal.textColor = new Color(1.0f, 1.0f, 0.0f);
        }
        else
        {
            labStyle.normal.textColor = new Color(1.0f, 0.0f, 0.0f);
        }

        GUI.Label(new Rect(5, 10, 300, 40), "FPS: " + mLastFps, labStyle);
    }

    private void UpdateTick()
    {
        mFrameCount++;
        long timeStampMilliSec = DebugScreen.TickToMilliSec(System.DateTime.Now.Ticks);

        // The first call only sets the window start. The elapsed time is then zero, so no rate is
        // computed that frame.
        if (mLastFrameTime == 0)
        {
            mLastFrameTime = DebugScreen.TickToMilliSec(System.DateTime.Now.Ticks);
        }

        if (timeStampMilliSec - mLastFrameTime >= 500)
        {
            // For example, 30 frames over 600 ms gives 30 / 0.6 = 50. The cast then truncates any
            // fraction.
            long fps = (long)((mFrameCount * 1.0f) / ((timeStampMilliSec - mLastFrameTime) / 1000.0f));
            mLastFps = fps;
            mFrameCount = 0;
            mLastFrameTime = timeStampMilliSec;
        }
    }

    public static long TickToMilliSec(long tick)
    {
        // DateTime ticks are 100 ns each, so there are 10,000 per millisecond.
        return tick / 10000;
    }
}
