/*
 * Hosts video playback in the theater view. On each show it subscribes the Wi-Fi prompt buttons
 * and creates the video player and barrage panels from prefabs on first use, then starts
 * BeginMovieCo. That coroutine picks the scene objects and screen for the video's scene type,
 * places the barrage panel at that screen, loads the video and plays it once the player reports it
 * is ready. MVideoData must be set before the view is shown. OnHide removes the subscriptions and
 * unloads the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class UITheater : UIViewBase
{
    /// <summary>
    /// 当前的屏幕
    /// </summary>
    private ScreenBase _CurScreen;
    private VideoPlayerPanel mVideoPlayerPanel;
    private BarragePanel _BarragePanel;
    private SceneParameter mVideoData;

    public SelectableSprite WifiOK;
    public SelectableSprite WifiCancel;
    public GameObject WifiPrompt;

    public VideoPlayerPanel MVideoPlayerPanel
    {
        get
        {
            return mVideoPlayerPanel;
        }
    }

    public BarragePanel BarragePanel
    {
        get
        {
            return _BarragePanel;
        }
    }

    public SceneParameter MVideoData
    {
        get
        {
            return mVideoData;
        }

        set
        {
            mVideoData = value;
        }
    }

    public override void OnShow()
    {
        // These handlers are added on every show and removed in OnHide, so shows and hides must
        // come in pairs or the handlers accumulate.
        WifiOK.OnActivatedEvent += OnClickOk;
        WifiCancel.OnActivatedEvent += OnClickCancel;
        if (mVideoPlayerPanel == null)
        {
            // The panel is created only on the first show. This SetParent overload keeps the
            // object's world position, unlike the barrage panel below, which keeps its
            // prefab-local layout.
            GameObject obj = Instantiate(PrefabMgr.Instance.mObjVideoPlayerPanel) as GameObject;
            RectTransform objRT = obj.GetComponent<RectTransform>();
            objRT.SetParent(transform);
            mVideoPlayerPanel = obj.GetComponent<VideoPlayerPanel>();
            obj.SetActive(true);
        }

        if (_BarragePanel == null)
        {
            GameObject objBaragePanel = Instantiate(PrefabMgr.Instance.mBarragePanel) as GameObject;
            objBaragePanel.transform.SetParent(transform, false);
            _BarragePanel = objBaragePanel.GetComponent<BarragePanel>();
            objBaragePanel.SetActive(true);
        }
        StartCoroutine(BeginMovieCo());
    }

    public override void OnHide()
    {
        WifiOK.OnActivatedEvent -= OnClickOk;
        WifiCancel.OnActivatedEvent -= OnClickCancel;

        mVideoPlayerPanel.UnLoad();
    }

    IEnumerator BeginMovieCo()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame(); //有时候切换视频没切换视频资源过来先挂一会
        // The four panoramic scene types hide the theater scene, the player's main panel and the
        // selector dot. Every other type shows the theater and the main node.
        if (mVideoData.getScene(mVideoData.m_SceneType) == "VRPlayer" || mVideoData.getScene(mVideoData.m_SceneType) == "3DLRVRPlayer" || mVideoData.getScene(mVideoData.m_SceneType) == "3DUDVRPlayer"
            || mVideoData.getScene(mVideoData.m_SceneType) == "Half3DLRVRPlayer")
        {
            PrefabMgr.Instance.mGameObjTheater.gameObject.SetActive(false);
            mVideoPlayerPanel.mMain.SetActive(false); //关掉影片主页面
            PrefabMgr.Instance.SelecterDot.Show(false);
        }
        else
        {
            PrefabMgr.Instance.mGameObjTheater.gameObject.SetActive(true);
            mVideoPlayerPanel.ReshowMainNode();
        }
        // Maps the scene name to its screen object; for example, "VRPlayer" selects the screen
        // sphere.
        if (mVideoData.getScene(mVideoData.m_SceneType) == "2DPlayer")
        {
            _CurScreen = PrefabMgr.Instance.mGameObjScreenPlane;
        }
        else if (mVideoData.getScene(mVideoData.m_SceneType) == "VRPlayer")
        {
            _CurScreen = PrefabMgr.Instance.mGameObjScreenSphere;
        }
        else if (mVideoData.getScene(mVideoData.m_SceneType) == "3DLRPlayer")
        {
            _CurScreen = PrefabMgr.Instance.mMediaPlayer3DCtrl;
        }
        else if (mVideoData.getScene(mVideoData.m_SceneType) == "3DLRVRPlayer")
        {
            _CurScreen = PrefabMgr.Instance.mMediaPlayer3DLRVRCtrl;
        }
        else if (mVideoData.getScene(mVideoData.m_SceneType) == "3DUDVRPlayer")
        {
            _CurScreen = PrefabMgr.Instance.mMediaPlayer3DUDVRCtrl;
        }
        else if (mVideoData.getScene(mVideoData.m_SceneType) == "Half3DLRVRPlayer")
        {
            _CurScreen = PrefabMgr.Instance.mMediaPlayerHalf3DLRVRCtrl;
        }

        if (_CurScreen != null)
        {
            // Places the barrage panel at the screen's position plus that screen's
            // VideoPlayerOffset.
            _BarragePanel.transform.position = _CurScreen.transform.position + _CurScreen.VideoPlayerOffset;
        }

        mVideoPlayerPanel.Load(mVideoData);

        // Polls once per frame until the player is READY or PLAYING. If neither state is ever
        // reached, the coroutine keeps waiting and Play is never called.
        while (true)
        {
            if (mVideoPlayerPanel.GetCurState() == MediaPlayerState.READY || mVideoPlayerPanel.GetCurState() == MediaPlayerState.PLAYING)
            {
                LogUtil.i("afterReadyPlay");
                break;
            }
            yield return 0;
        }

        mVideoPlayerPanel.Play();
    }

    private void OnClickOk(SelectableBase sb)
    {

    }

    private void OnClickCancel(SelectableBase sb)
    {

    }
}
