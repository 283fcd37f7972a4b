/*
 * Test harness for the texture downloader: Awake queues 400 download requests over a few URLs, and
 * Update pumps NetworkTextureManager.Instance every frame so those requests progress. Both
 * callbacks only log the result. OnGUI draws a centred column of six buttons, scaled up on iPhone
 * screens.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class Demo : MonoBehaviour {
	private int lastSendId;

	void OnGUI()
	{
		float scale = 1;
		if (Application.platform == RuntimePlatform.IPhonePlayer ) 
		{
			// Screen.width and 320 are both ints, so the division truncates before the float
			// assignment: a 750-pixel-wide screen gives 2, and a 480-pixel one gives 1.
			scale = Screen.width/320;
		}

		float BUTTON_WIDTH = 200*scale;
		float BUTTON_HEIGHT = 60*scale;
		float INTERVAL= 20*scale;

		// Button n, counting from 0, has its top at INTERVAL + n * spaceHeight; at scale 1 that is
		// 20, 100, 180 and so on.
		float spaceHeight = BUTTON_HEIGHT + INTERVAL;
		GUI.skin.button.fontSize = System.Convert.ToInt32(16* scale);
		if(GUI.Button(new Rect((Screen.width - BUTTON_WIDTH) / 2, INTERVAL, BUTTON_WIDTH, BUTTON_HEIGHT), "Toast"))
		{
		}

		if (GUI.Button(new Rect((Screen.width - BUTTON_WIDTH)/2, INTERVAL + spaceHeight, BUTTON_WIDTH,BUTTON_HEIGHT), "Send Notification")) 
		{
		}

		if (GUI.Button(new Rect((Screen.width - BUTTON_WIDTH)/2, INTERVAL + spaceHeight * 2, BUTTON_WIDTH,
			BUTTON_HEIGHT), "Cancel Last Notification"))
		{
		}
		if (GUI.Button(new Rect((Screen.width - BUTTON_WIDTH)/2, INTERVAL + spaceHeight * 3, BUTTON_WIDTH,
			BUTTON_HEIGHT), "Cancel All Notification"))
		{
		}

		if (GUI.Button(new Rect((Screen.width - BUTTON_WIDTH)/2, INTERVAL + spaceHeight * 4, BUTTON_WIDTH,
			BUTTON_HEIGHT), "Modify IconBagNumber"))
		{
			int number = lastSendId % 2 == 0 ? 0 : lastSendId;
		}

		if (GUI.Button(new Rect((Screen.width - BUTTON_WIDTH)/2, INTERVAL + spaceHeight * 5, BUTTON_WIDTH,
			BUTTON_HEIGHT), "Modify IconBagNumber 0"))
		{
		}
	}



	void Awake()
	{
		string Url = "http://t3.avatars.example/head/sample/50";
		string Url2 = "http://img1.example/www/mb/img/p2/hot_pic.jpg";
		string Url3 = "http://img1.example/www/mb/img/p2/hot_pic1.jpg";
		string Url4 = "http://img2.example/www/mb/img/p2/hot_pic.jpg";

		// i % 5 cycles through the five cases, 80 calls each. Cases 0 to 3 repeat four fixed URLs,
		// which the manager merges into one download each. Case 4 appends i, which gives 80
		// distinct URLs ending in 4, 9 and so on up to 399.
		for( int i=0;i< 400;i++)
		{
			switch(i % 5)
			{
			case 0:		NetworkTextureManager.Instance.DownloadTexture(Url,DownloadTextureCallback);break;
			case 1:		NetworkTextureManager.Instance.DownloadTexture(Url2,DownloadTextureCallback2);break;
			case 2:		NetworkTextureManager.Instance.DownloadTexture(Url3,DownloadTextureCallback2);break;
			case 3:		NetworkTextureManager.Instance.DownloadTexture(Url4,DownloadTextureCallback);break;
			case 4:		NetworkTextureManager.Instance.DownloadTexture(Url4 + i.ToString(),DownloadTextureCallback);break;
			}
		}
	}

	void Update()
	{
		// Without this per-frame call no queued download is ever started or completed.
		NetworkTextureManager.Instance.Update();
	}

	public void DownloadTextureCallback(string url,bool isSuccess,Texture2D texture,Dictionary<string,string> headers)
	{
		// string.Format prints headers through Dictionary.ToString, which gives the type name, not
		// the entries.
		Utils.LogUtil.i(string.Format("DownloadTextureCallback {0} {1} {2}",isSuccess,url,headers));
	}

	public void DownloadTextureCallback2(string url,bool isSuccess,Texture2D texture,Dictionary<string,string> headers)
	{
		Utils.LogUtil.i(string.Format("DownloadTextureCallback2 {0} {1} {2}",isSuccess,url,headers));
	}
}
