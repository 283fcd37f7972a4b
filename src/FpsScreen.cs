/*
 * Shows a frames-per-second counter near the top-left corner. Update counts frames, and once at
 * least 500 ms of wall-clock time have passed it turns the count into a rate in mLastFps and
 * starts a new window. OnGUI draws that rate in green above 50, yellow above 40 and red otherwise.
 */
using UnityEngine;

public class FpsScreen : MonoBehaviour{

    long mFrameCount = 0;
    long mLastFrameTime = 0;
    long mLastFps = 0;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        UpdateTick();
    }

    void OnGUI()
    {
        DrawFps();
    }

    void DrawFps()
    {
        GUIStyle guiStyle = new GUIStyle();
        guiStyle.normal.background = null;
        guiStyle.fontSize = 20;

        if (mLastFps > 50)
        {
            guiStyle.normal.textColor = new Color(0, 1, 0);
        }
        else if (mLastFps > 40)
        {
            guiStyle.normal.textColor = new Color(1, 1, 0);
        }
        else
        {
            guiStyle.normal.textColor = new Color(1, 0, 0);
        }
        GUI.Label(new Rect(35, 30, 300, 80), "FPS: " + mLastFps, guiStyle);
    }

    void UpdateTick()
    {
        mFrameCount = mFrameCount + 1;
        long currTime = TickToMilliSec(System.DateTime.Now.Ticks);

        if (mLastFrameTime == 0)
        {
            mLastFrameTime = TickToMilliSec(System.DateTime.Now.Ticks);
        }

        if (currTime - mLastFrameTime >= 500)
        {
            // For example, 31 frames over 520 ms gives 31 / 0.52 ≈ 59.6, which the cast truncates
            // to 59.
            long currFps = (long)(mFrameCount * 1.0f / ((currTime - mLastFrameTime) / 1000f));
            mLastFps = currFps;
            mFrameCount = 0;
            mLastFrameTime = currTime;
        }
    }

    public static long TickToMilliSec(long tick)
    {
        // DateTime ticks are 100 ns each, so 10,000 ticks make one millisecond.
        return tick / 10000;
    }
}
