/*
 * Shows video playback progress as a scaled fill bar and time labels, and forwards play/pause
 * toggles to the media player. Start reads the duration and schedules updatePlayPos every half
 * second after 1.5 seconds. Update fetches the Text components that updatePlayPos writes to, and
 * OnDestroy stops the repeating call.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoPlayPause : MonoBehaviour {
    public Cardboard cd;
    public MediaPlayerCtrl player;

    public GameObject HorizontalFillBar; //play progress bar

    private int currentDuration;

	// Use this for initialization
	void Start () 
	{
        Cardboard.SDK.TapIsTrigger = true;

        currentDuration = player.GetDuration();

        InvokeRepeating("updatePlayPos", 1.5f, 0.5f);
   }

    public GameObject posObj;                 //Text used to show play progress
    public GameObject durObj;

    private Text VideoPos;
    private Text VideoDuration;

    void OnDestroy()
    {
        CancelInvoke();
        Debug.Log("OnDestroy: CancelInvoke");
    }

    void Update()
    {
        if (null != posObj)
        {
            VideoPos = posObj.GetComponent<Text>();
            VideoDuration = durObj.GetComponent<Text>();
           
        }
    }

    private string timeFormat(int itime)
    {

        // Fields are not zero-padded; for example, 65000 ms gives "1:5", and hours appear only
        // from one hour up.
        System.TimeSpan ts = System.TimeSpan.FromMilliseconds(itime);

        if (ts.Hours > 0)
        {
            return string.Format("{0}:{1}:{2}", ts.Hours, ts.Minutes, ts.Seconds);
        }
        return string.Format("{0}:{1}", ts.Minutes, ts.Seconds);        
    }


    private void updatePlayPos()
    {
        float ipos = 0f;
        int pos = 0;

        // While the duration is still zero or less, the bar stays at zero and the duration is read
        // again on the next tick.
        if (currentDuration > 0)
        {           
            pos = player.GetSeekPosition();

            // This gives a fraction of the clip played; for example, 30000 of 120000 ms gives
            // 0.25, which becomes the bar's x scale.
            ipos = (1.0f * pos / currentDuration);
        }
        else
        {
            //try again            
            currentDuration = player.GetDuration();
        }


        if (null != HorizontalFillBar)
        {
            HorizontalFillBar.transform.localScale = new Vector3(ipos, 1, 1);
        }


        if (null != posObj)
        {
            VideoPos.text = timeFormat(pos);
            VideoDuration.text = timeFormat(currentDuration);
        }

    }

    public void Toggle()
    {
        player.Toggle();
    }
}
