/*
 * A singleton that holds inspector-assigned references to scene objects and assets: the theater,
 * the screen variants, effect and panel prefabs, cameras, Cardboard rig parts, the fade manager
 * and the selector. Other code reads them through Instance; for example, SingleEyeCtrl moves
 * mCardboardHead.
 */
using UnityEngine;

/// <summary>
/// Prefab管理
/// </summary>
public class PrefabMgr : SingletonMonoBehaviour<PrefabMgr>
{
    
	public MovieTheater mGameObjTheater;
	public ScreenBase mGameObjScreenPlane;
	public ScreenBase mGameObjScreenSphere;
    public GameObject mGameObjAdjustCameraDummy;
    public GameObject PlaneColliderPos;

	public ScreenBase mMediaPlayer3DCtrl;
	public ScreenBase mMediaPlayer3DLRVRCtrl;
	public ScreenBase mMediaPlayer3DUDVRCtrl;
	public GameObject mSkyEffect;
	public ScreenBase mMediaPlayerHalf3DLRVRCtrl;

	public Object mObjVideoPlayerPanel;
	public Object mSelectFrameEffect;
	public Object mLogoEffect;
	public Object mBarragePanel;

	public Camera m3DCamera;
	public SingleEyeCtrl mSingleEyeCamera;
    public Cardboard mCardboard;
    public CardboaedPosition mCardboardPos;
    public CardboardHead mCardboardHead;

	public FadeMgr mFadeMgr;

    public Selector SelecterDot;

}
