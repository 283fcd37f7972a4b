/*
 * Constants for play modes, player types and stereo or VR layouts, plus the fields that describe
 * one selectable item. getScene turns a layout code into a scene name, and getPlayerType turns a
 * play mode into a player type. launchernextscene uses both results when it starts playback.
 */
using UnityEngine;

public class SceneParameter {
	public const int PLAYER_LIVING = 1;
	public const int PLAYER_VOD = 0;

	public const int PLAYER_TYPE_ONLINE_LIVE = 1;
	public const int PLAYER_TYPE_ONLINE_VOD = 2;
	public const int PLAYER_TYPE_OFFLINE = 3;
	public const int PLAYER_TYPE_LOCAL_FILE = 4;
	public const int PLAYER_TYPE_EXTERNAL_URL = 5;
	public const int PLAYER_TYPE_DLNA_LIVE = 6;
	public const int PLAYER_TYPE_DLNA_VOD = 7;

	
	public const int Player2D = 0;
	public const int Player3DLR = 1;
	public const int Player3DUD = 2;
	public const int PlayerHalf3DLRVR = 3;
	public const int PlayerHalf3DUDVR = 4;
	public const int PlayerVR = 5; // VR
	public const int Player3DLRVR = 6;
	public const int Player3DUDVR = 7;

	public const string SCENE_2D = "2DPlayer";
	public const string SCENE_3DLR = "3DLRPlayer";
	public const string SCENE_3DUD = "3DUDPlayer";
	public const string SCENE_VR = "VRPlayer";
	public const string SCENE_HALF3DLRVR = "Half3DLRVRPlayer";
	public const string SCENE_HALF3DUDVR = "Half3DUDVRPlayer";
	public const string SCENE_3DLRVR = "3DLRVRPlayer";
	public const string SCENE_3DUDVR = "3DUDVRPlayer";

	
	
	/// <summary>
	/// These fields are filled by whoever builds the SceneParameter; launchernextscene matches
	/// m_ItemIndex against its own index and reads the rest.
	/// </summary>
	public int m_ItemIndex;
	public int m_PlayType;
	public int m_SceneType;
	public string m_VID;
	public string m_Title;
	public string m_PicUrl;
	public SceneParameter()
	{

	}

	public string getScene(int sceneType) {
		string scene;
		switch(sceneType) {
		case Player2D: 
			scene = SCENE_2D; 
			break;
		case Player3DLR: 
			scene = SCENE_3DLR; 
			break;
		case Player3DUD: 
			scene = SCENE_3DUD; 
			break;
		case PlayerHalf3DLRVR: 
			scene = SCENE_HALF3DLRVR; 
			break;
		case PlayerHalf3DUDVR: 
			scene = SCENE_HALF3DUDVR; 
			break;
		case PlayerVR: 
			scene = SCENE_VR; 
			break;
		case Player3DLRVR: 
			scene = SCENE_3DLRVR; 
			break;
		case Player3DUDVR: 
			scene = SCENE_3DUDVR; 
			break;
		// Unknown layout codes fall back to the 2D scene: getScene(5) gives VRPlayer, while
		// getScene(9) gives 2DPlayer.
		default: 
			scene = SCENE_2D; 
			break;
		}
		return scene;
	}

	public int getPlayerType (int type)
	{
		// Only PLAYER_LIVING (1) maps to the live player type; 0 and every other input give
		// PLAYER_TYPE_ONLINE_VOD (2).
		int playerType = SceneParameter.PLAYER_TYPE_ONLINE_VOD;
		switch (type) {
		case SceneParameter.PLAYER_LIVING:
			playerType = SceneParameter.PLAYER_TYPE_ONLINE_LIVE;
			break;
		
		case SceneParameter.PLAYER_VOD:
			playerType = SceneParameter.PLAYER_TYPE_ONLINE_VOD;
			break;
		}
		return playerType;
	}
}
