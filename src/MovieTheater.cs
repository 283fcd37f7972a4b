/*
 * Component keeping a VideoPlayerPanel reference, assigned through its property and released when
 * disabled.
 */
using UnityEngine;

public class MovieTheater : MonoBehaviour
{
    private Light mLight;
    private VideoPlayerPanel mVideoPlayerPanel;
    public VideoPlayerPanel MVideoPlayerPanel{
		get{ return mVideoPlayerPanel;}
		set{ mVideoPlayerPanel = value;}
	}

	void Start()
	{
	}
  

	void OnEnable()
	{
	}


	void OnDisable()
	{   
		// Because the panel is cleared here, it must be reassigned after the component is
		// re-enabled.
		mVideoPlayerPanel = null;
	}

}
