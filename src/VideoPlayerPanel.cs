/*
 * Plays one video at a time on an in-world screen and drives its control panel. Load picks a
 * screen from PrefabMgr by the SceneParameter's scene string, moves the cardboard rig and this
 * panel beside it, swaps in a fresh MediaPlayer and starts loading. UnLoad removes the player
 * again. Button handlers forward play, pause, volume and progress seeks to the player, and player
 * events switch the play/pause buttons or show the end and error nodes. Update fades the controls
 * out after a few idle seconds once the guide is finished, and refreshes the progress slider and
 * time label.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Utils;

public class VideoPlayerPanel : MonoBehaviour
{
    /// <summary>
    /// Set by Load and cleared by UnLoad. Update skips the progress refresh while it is null, but
    /// OnBuffering and OnMediaPlayerErrorCo read it without a check.
    /// </summary>
    private SceneParameter mVideoData = null;
    public MediaPlayer mMediaPlayer;
    public CanvasGroup mFadeNode;

    public GameObject mLockBtn;
    public GameObject mUnLockBtn;

    public GameObject mPlayBtn;
    public GameObject mPauseBtn;
    public GameObject mBuffering;
    public GameObject mPlayProgressUp;
    public GameObject mPlayProgressDown;
    public GameObject mPlayProgress;
    public Slider mVideoCacheSlide;
    public Text mProgressLbl;
    private Slider mPlayProgressSlide;
    private float mPlayProgressStep = 0.001f;
    private SelectableProgressBar mSelectableProgressBar;

    public GameObject mVolumeUp;
    public GameObject mVolumeDown;
    public GameObject mVolumeSlide;

    public GameObject mBrightUp;
    public GameObject mBrightDown;
    public GameObject mBrightSlide;

    public GameObject mMain;
    public GameObject mVideoOverNode;
    public GameObject mVideoPlayErrorNode;
    public SelectableBase mOverBackBtn;
    private SelectableBase mProgressUp;
    private SelectableBase mProgressDown;

    private float mVolumeStep = 0.1f;
    private float mBrightStep = 0.1f;

    /// <summary>
    /// Video duration in milliseconds, cached by Forward or Back. A value of -1 means it has not
    /// been read yet.
    /// </summary>
    private int miDuration = -1;

    /// <summary>
    /// mStartChecking arms the idle fade in Update. mFadeOutTime counts down from mFadeOutTimeConst
    /// (3 s), and during the last second it also fades mFadeNode.
    /// </summary>
    private bool mStartChecking = false;
    private float mFadeOutTime = 0f;
    private float mFadeOutTimeConst = 3f;
    /// <summary>
    /// Holds every SelectableBase under this panel, including inactive ones, gathered once in
    /// Start. If any of them is triggered, Update cancels the idle fade and reshows the controls.
    /// </summary>
    private List<SelectableBase> mCheckedList = new List<SelectableBase>();
    /// <summary>
    /// Holds the last color reported by the player, copied each frame in Update while a video is
    /// loaded. It starts as black.
    /// </summary>
    private Color mMovieColor = Color.black;

    public event System.Action OnPlayEvent;
    public event System.Action OnPauseEvent;
    public event System.Action OnLockEvent;
    public event System.Action OnUnLockEvent;

    public Color MMovieColor
    {
        get { return mMovieColor; }
    }

    void Start()
    {
        // Publishes this panel on PrefabMgr's theater object.
        SingletonMonoBehaviour<PrefabMgr>.Instance.mGameObjTheater.MVideoPlayerPanel = this;
        // Sets the initial control state: the lock button is shown, and the play button and
        // buffering spinner are hidden. The pause button is left as authored.
        mUnLockBtn.SetActive(false);
        mLockBtn.SetActive(true);
        mPlayBtn.SetActive(false);
        mBuffering.SetActive(false);
        mLockBtn.GetComponent<SelectableBase>().OnActivatedEvent += OnClickLockBtn;
        mUnLockBtn.GetComponent<SelectableBase>().OnActivatedEvent += OnClickUnLockBtn;
        mPlayBtn.GetComponent<SelectableBase>().OnActivatedEvent += OnClickPlayBtn;
        mPauseBtn.GetComponent<SelectableBase>().OnActivatedEvent += OnClickPauseBtn;
        mProgressUp = mPlayProgressUp.GetComponent<SelectableBase>();
        mProgressUp.OnActivatedEvent += OnClickPlayProgressUp;
        mProgressDown = mPlayProgressDown.GetComponent<SelectableBase>();
        mProgressDown.OnActivatedEvent += OnClickPlayProgressDown;
        mVolumeUp.GetComponent<SelectableBase>().OnActivatedEvent += OnClickVolumeUp;
        mVolumeDown.GetComponent<SelectableBase>().OnActivatedEvent += OnClickVolumeDown;
        mBrightUp.GetComponent<SelectableBase>().OnActivatedEvent += OnClickBrightUp;
        mBrightDown.GetComponent<SelectableBase>().OnActivatedEvent += OnClickBrightDown;

        mPlayProgressSlide = mPlayProgress.GetComponent<Slider>();
        mSelectableProgressBar= mPlayProgress.GetComponent<SelectableProgressBar>();
        mSelectableProgressBar.OnActivatedEvent += OnPlayerProgress;
        mCheckedList.Clear();
        mCheckedList.AddRange(gameObject.GetComponentsInChildren<SelectableBase>(true));
        mFadeOutTime = mFadeOutTimeConst;
        // Buffering events carry "0" or "1" as a string. OnDestroy removes this listener again.
        GlobalEventMgr.Instance.AddListener<string>(GlobalEventList.PluginEvent_Buffering, OnBuffering);

        // Two seconds after Start, wait copies the player's duration into the progress bar.
        // mMediaPlayer must be assigned by then, since wait does not check it.
        StartCoroutine(wait(2));
    }

    IEnumerator wait(float s)
    {
        LogUtil.i("wait");
        yield return new WaitForSeconds(s);
        mSelectableProgressBar.MValue = mMediaPlayer.GetDuration();
        LogUtil.i(mSelectableProgressBar.MValue+"dangqianvalue");
    }
    void OnDestroy()
    {
        GlobalEventMgr.Instance.RemoveListener<string>(GlobalEventList.PluginEvent_Buffering, OnBuffering);
    }

    /// <summary>
    /// Only "0" and "1" have an effect; any other string is ignored. "1" shows the spinner and
    /// rotates it endlessly at one full turn per second, and "0" cancels that tween and hides the
    /// spinner.
    /// </summary>
    private void OnBuffering(string val)
    {
        if (val.Equals("0"))
        {
            LogUtil.e("OnBuffering 0");
            LeanTween.cancel(mBuffering);
            mBuffering.SetActive(false);
        }
        else if (val.Equals("1"))
        {
            LogUtil.e("OnBuffering 1");
            mBuffering.SetActive(true);
            LeanTween.rotateAroundLocal(mBuffering, Vector3.forward, 360, 1).setLoopClamp();

            // For VR scenes the panel is moved 3 units ahead of the cardboard, along the camera
            // dummy's yaw and roll with pitch zeroed. For example, yaw 90 turns forward into
            // (1,0,0), so the panel lands at cardboard position + (3,0,0) with scale 0.006.
            if (mVideoData.getScene(mVideoData.m_SceneType) == "VRPlayer")
            {
                Vector3 _eulerAngles = SingletonMonoBehaviour<PrefabMgr>.Instance.mGameObjAdjustCameraDummy.transform.eulerAngles;
                Vector3 _forwardDir = (Quaternion.Euler(new Vector3(0, _eulerAngles.y, _eulerAngles.z)) * Vector3.forward) * 3;
                transform.position = SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboard.transform.position + _forwardDir;
                transform.eulerAngles = new Vector3(0, _eulerAngles.y, _eulerAngles.z);
                transform.localScale = Vector3.one * 0.006f;
            }
        }
    }

    /// <summary>
    /// Back button on the end-of-video node. It marks the current module finished, then hides the
    /// end and error nodes.
    /// </summary>
    private void OnVideoOverReturned(SelectableBase s)
    {
        SingletonMonoBehaviour<ModuleMgr>.Instance.MCurModule.MModuleFinished = true;
        if (mVideoOverNode != null)
        {
            mVideoOverNode.SetActive(false);
        }
        ShowErrorTips(false);
    }

    /// <summary>
    /// Shared return button. It hides the end and error nodes without finishing the module.
    /// </summary>
    private void OnNormalReturned(SelectableBase s)
    {
        if (mVideoOverNode != null)
        {
            mVideoOverNode.SetActive(false);
        }
        ShowErrorTips(false);
    }

    /// <summary>
    /// Lock and unlock only swap which of the two buttons is visible.
    /// </summary>
    void OnClickLockBtn(SelectableBase sb)
    {
        mLockBtn.SetActive(false);
        mUnLockBtn.SetActive(true);
    }

    void OnClickUnLockBtn(SelectableBase sb)
    {
        mLockBtn.SetActive(true);
        mUnLockBtn.SetActive(false);
    }

    /// <summary>
    /// Replaying hides the end-of-video node and records a custom event named PlayVideo through
    /// MtaMgr.
    /// </summary>
    void OnClickPlayBtn(SelectableBase sb)
    {
        Play();
        mVideoOverNode.SetActive(false);
        MtaMgr.TrackCustomKVEventDefaultParam("PlayVideo");
    }

    void OnClickPauseBtn(SelectableBase sb)
    {
        Pause();
        mVideoOverNode.SetActive(false);
        MtaMgr.TrackCustomKVEventDefaultParam("PauseVideo");

    }
    /// <summary>
    /// Once the player is ready, the progress bar's value is refreshed from the player's duration.
    /// </summary>
    void OnMediaCtrlReady()
    {
        LogUtil.e("OnMediaCtrlReady");
        if (mMediaPlayer != null)
        {
            mSelectableProgressBar.MValue = mMediaPlayer.GetDuration();
        }
    }

    /// <summary>
    /// The play and pause handlers each leave exactly one of the two buttons visible.
    /// </summary>
    void OnMediaCtrlPlay()
    {
        LogUtil.i("OnMediaCtrlPlayInPanel");
        mPlayBtn.SetActive(false);
        mPauseBtn.SetActive(true);
    }

    void OnMediaCtrlPause()
    {
        LogUtil.e("OnMediaCtrlPause");
        mPlayBtn.SetActive(true);
        mPauseBtn.SetActive(false);
    }

    /// <summary>
    /// While the guide module is current, the end-of-video node is not shown. Otherwise both play
    /// controls hide and the end node appears.
    /// </summary>
    void OnMediaCtrlFinished()
    {
        LogUtil.e("OnMediaCtrlFinished");
        if (SingletonMonoBehaviour<ModuleMgr>.Instance.IsCurModule<GuideModule>())
            return;
        mPlayBtn.SetActive(false);
        mPauseBtn.SetActive(false);
        mVideoOverNode.SetActive(true);
    }

    /// <summary>
    /// Shows the error tip and unloads the player. mVideoData and the player's event subscriptions
    /// are kept.
    /// </summary>
    void OnMediaPlayerError()
    {
        ShowErrorTips(true);
        if (mMediaPlayer != null)
        {
            mMediaPlayer.UnLoad();
        }
    }

    IEnumerator OnMediaPlayerErrorCo()
    {
        yield return new WaitForSeconds(2f);
        Load(mVideoData);
        ShowErrorTips(false);
    }

    void OnClickPlayProgressUp(SelectableBase sb)
    {
    }

    void OnClickPlayProgressDown(SelectableBase sb)
    {
    }

    /// <summary>
    /// Slider.value clamps to the slider's range, and the clamped value is what reaches Volume. For
    /// example, with a 0-1 range at 0.95, adding 0.1 gives 1, and Volume(1) is called.
    /// </summary>
    void OnClickVolumeUp(SelectableBase sb)
    {
        Slider _mVolumeSlide = mVolumeSlide.GetComponent<Slider>();
        _mVolumeSlide.value += mVolumeStep;
        Volume(_mVolumeSlide.value);
    }
    void OnClickVolumeDown(SelectableBase sb)
    {
        Slider _mVolumeSlide = mVolumeSlide.GetComponent<Slider>();
        _mVolumeSlide.value -= mVolumeStep;
        Volume(_mVolumeSlide.value);
    }
    /// <summary>
    /// These handlers only move the brightness slider by mBrightStep; no player call follows.
    /// </summary>
    void OnClickBrightUp(SelectableBase sb)
    {
        Slider _mBrightSlide = mBrightSlide.GetComponent<Slider>();
        _mBrightSlide.value += mBrightStep;
    }
    void OnClickBrightDown(SelectableBase sb)
    {
        Slider _mBrightSlide = mBrightSlide.GetComponent<Slider>();
        _mBrightSlide.value -= mBrightStep;
    }

    void SetPosBySphere()
    {
    }
    public void Load(SceneParameter sp)
    {
        // Each Load adds these two handlers and UnLoad removes them, so loads and unloads must
        // pair up or the handlers pile up.
        mOverBackBtn.OnActivatedEvent += OnVideoOverReturned;
        SingletonMonoBehaviour<UIMgr>.Instance.mReturnBtn.OnActivatedEvent += OnNormalReturned;
        mVideoData = sp;
        // Forward and Back read the new video's duration again.
        miDuration = -1;
        ScreenBase _videoPlayer = null;//播放器Ctrl对象
        // 2DPlayer is tested in a separate if; the tests from VRPlayer on form one if/else-if
        // chain. 3DUDPlayer and any unknown string leave _videoPlayer null, so nothing is loaded.
        if (mVideoData.getScene(mVideoData.m_SceneType) == "2DPlayer")
        {
            _videoPlayer = SingletonMonoBehaviour<PrefabMgr>.Instance.mGameObjScreenPlane;
            #region 地板上的屏幕
            // Flat screen: the cardboard moves to its 2D position, and the panel sits at the
            // screen plane plus its offset, unrotated, at scale 0.01.
            SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboard.transform.position = SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboardPos.SCENE_2DSCREEN_POS;
            transform.position = SingletonMonoBehaviour<PrefabMgr>.Instance.mGameObjScreenPlane.transform.position + SingletonMonoBehaviour<PrefabMgr>.Instance.mGameObjScreenPlane.VideoPlayerOffset;
            transform.localEulerAngles = Vector3.zero;
            transform.localScale = Vector3.one * 0.01f;
            #endregion
        }
        if (mVideoData.getScene(mVideoData.m_SceneType) == "VRPlayer")
        {
            _videoPlayer = SingletonMonoBehaviour<PrefabMgr>.Instance.mGameObjScreenSphere;
            #region 地板上的VR
            // VR: the offset is rotated by the camera dummy's yaw and roll only, then added to the
            // cardboard position. For example, yaw 180 turns an offset of (0,0,2) into (0,0,-2).
            // The offset is taken from mMediaPlayer3DCtrl.
            SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboard.transform.position = SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboardPos.DEFAULT_POS;
            Vector3 _eulerAngles = SingletonMonoBehaviour<PrefabMgr>.Instance.mGameObjAdjustCameraDummy.transform.eulerAngles;
            Vector3 _forwardDir = (Quaternion.Euler(new Vector3(0, _eulerAngles.y, _eulerAngles.z)) * SingletonMonoBehaviour<PrefabMgr>.Instance.mMediaPlayer3DCtrl.VideoPlayerOffset);
            transform.position = SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboard.transform.position + _forwardDir;
            transform.localEulerAngles = new Vector3(0, _eulerAngles.y, _eulerAngles.z);
            transform.localScale = Vector3.one * 0.006f;
            LogUtil.i("load: VR --> position = " + transform.position + " localEulerAngles = " + transform.localEulerAngles + " localScale = " + transform.localScale);
            #endregion
        }
        else if (mVideoData.getScene(mVideoData.m_SceneType) == "3DLRPlayer")
        {
            _videoPlayer = SingletonMonoBehaviour<PrefabMgr>.Instance.mMediaPlayer3DCtrl;
            #region 桌上的屏幕
            // 3DLRPlayer uses the same placement as 2DPlayer, but relative to the 3D controller
            // and its offset.
            SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboard.transform.position = SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboardPos.SCENE_3DLR_POS;
            transform.position = SingletonMonoBehaviour<PrefabMgr>.Instance.mMediaPlayer3DCtrl.transform.position + SingletonMonoBehaviour<PrefabMgr>.Instance.mMediaPlayer3DCtrl.VideoPlayerOffset;
            transform.localEulerAngles = Vector3.zero;
            transform.localScale = Vector3.one * 0.01f;
            #endregion
        }
        else if (mVideoData.getScene(mVideoData.m_SceneType) == "3DLRVRPlayer")
        {
            _videoPlayer = SingletonMonoBehaviour<PrefabMgr>.Instance.mMediaPlayer3DLRVRCtrl;
            #region 3DLRVR
            // 3DLRVRPlayer uses the table-height cardboard position with the VR-style rotated
            // offset.
            SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboard.transform.position = SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboardPos.SCENE_3DLR_POS;
            Vector3 _eulerAngles = SingletonMonoBehaviour<PrefabMgr>.Instance.mGameObjAdjustCameraDummy.transform.eulerAngles;
            Vector3 _forwardDir = (Quaternion.Euler(new Vector3(0, _eulerAngles.y, _eulerAngles.z)) * SingletonMonoBehaviour<PrefabMgr>.Instance.mMediaPlayer3DCtrl.VideoPlayerOffset);
            transform.position = SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboard.transform.position + _forwardDir;
            transform.localEulerAngles = new Vector3(0, _eulerAngles.y, _eulerAngles.z);
            transform.localScale = Vector3.one * 0.006f;
            #endregion
        }
        else if (mVideoData.getScene(mVideoData.m_SceneType) == "3DUDPlayer")
        {
        }

        else if (mVideoData.getScene(mVideoData.m_SceneType) == "3DUDVRPlayer")
        {
            _videoPlayer = SingletonMonoBehaviour<PrefabMgr>.Instance.mMediaPlayer3DUDVRCtrl;
            #region 地板上的VR
            // 3DUDVRPlayer uses the default cardboard position and the rotated offset from
            // mMediaPlayer3DCtrl, like VRPlayer.
            SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboard.transform.position = SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboardPos.DEFAULT_POS;
            Vector3 _eulerAngles = SingletonMonoBehaviour<PrefabMgr>.Instance.mGameObjAdjustCameraDummy.transform.eulerAngles;
            Vector3 _forwardDir = (Quaternion.Euler(new Vector3(0, _eulerAngles.y, _eulerAngles.z)) * SingletonMonoBehaviour<PrefabMgr>.Instance.mMediaPlayer3DCtrl.VideoPlayerOffset);
            transform.position = SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboard.transform.position + _forwardDir;
            transform.localEulerAngles = new Vector3(0, _eulerAngles.y, _eulerAngles.z);
            transform.localScale = Vector3.one * 0.006f;
            #endregion
        }


        else if (mVideoData.getScene(mVideoData.m_SceneType) == "Half3DLRVRPlayer")
        {
            _videoPlayer = SingletonMonoBehaviour<PrefabMgr>.Instance.mMediaPlayerHalf3DLRVRCtrl;
            #region 地板上的VR
            // Half3DLRVRPlayer rotates the offset of its own controller, not the one from
            // mMediaPlayer3DCtrl.
            SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboard.transform.position = SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboardPos.DEFAULT_POS;
            Vector3 _eulerAngles = SingletonMonoBehaviour<PrefabMgr>.Instance.mGameObjAdjustCameraDummy.transform.eulerAngles;
            Vector3 _forwardDir = (Quaternion.Euler(new Vector3(0, _eulerAngles.y, _eulerAngles.z)) * SingletonMonoBehaviour<PrefabMgr>.Instance.mMediaPlayerHalf3DLRVRCtrl.VideoPlayerOffset);
            transform.position = SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboard.transform.position + _forwardDir;
            transform.localEulerAngles = new Vector3(0, _eulerAngles.y, _eulerAngles.z);
            transform.localScale = Vector3.one * 0.006f;
            LogUtil.i("load: SCENE_HALF3DLRVR --> position = " + transform.position + " localEulerAngles = " + transform.localEulerAngles + " localScale = " + transform.localScale);
            #endregion
        }
        //退出按钮
        if (_videoPlayer!=null)
        {
            // The return button goes 0.6 below and 0.3 along world z from the cardboard, whatever
            // the scene. This offset is not rotated.
            SingletonMonoBehaviour<UIMgr>.Instance.mReturnBtn.gameObject.transform.position = SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboard.transform.position + new Vector3(0, -0.6f, 0.3f);
            _videoPlayer.gameObject.SetActive(true);
            // Any MediaPlayer already on the screen is destroyed and a new one is added. Each load
            // therefore starts with a fresh component that carries no earlier subscriptions.
            mMediaPlayer = _videoPlayer.GetComponent<MediaPlayer>();
            if (mMediaPlayer != null)
            {
                Destroy(mMediaPlayer);
                mMediaPlayer = null;
            }
            mMediaPlayer = _videoPlayer.gameObject.AddComponent<MediaPlayer>();
            mMediaPlayer.m_LeftPlayerMaterial = _videoPlayer.LeftScreen;
            mMediaPlayer.m_RightPlayerMaterial = _videoPlayer.RightScreen;
            mMediaPlayer.SetUnityActivity();
            // The duration is read here, right after the component is created and before Load.
            // OnMediaCtrlReady reads it again later.
            mSelectableProgressBar.MValue = mMediaPlayer.GetDuration();
            mMediaPlayer.m_bFirst = true;
            mMediaPlayer.OnReadyEvent += OnMediaCtrlReady;
            mMediaPlayer.OnPlayEvent += OnMediaCtrlPlay;
            mMediaPlayer.OnPauseEvent += OnMediaCtrlPause;
            mMediaPlayer.OnEndEvent += OnMediaCtrlFinished;
            mMediaPlayer.OnErrorEvent += OnMediaPlayerError;
            // Load runs only after all five handlers are attached, so events raised while loading
            // reach this panel.
            mMediaPlayer.Load(mVideoData.m_VID, mVideoData.getPlayerType(mVideoData.m_PlayType));
        }
    }

    public void UnLoad()
    {
        // The handlers come off before the PrefabMgr check. If PrefabMgr is gone, the method
        // returns early: the player is left alone and mVideoData is kept.
        mOverBackBtn.OnActivatedEvent -= OnVideoOverReturned;
        SingletonMonoBehaviour<UIMgr>.Instance.mReturnBtn.OnActivatedEvent -= OnNormalReturned;
        if (SingletonMonoBehaviour<PrefabMgr>.Instance == null)
            return;
     
        if (mMediaPlayer != null)
        {
            // The player is unloaded, unsubscribed, its GameObject hidden, and then its component
            // destroyed; Load adds a new one.
            mMediaPlayer.UnLoad();
            mMediaPlayer.OnPlayEvent -= OnMediaCtrlPlay;
            mMediaPlayer.OnPauseEvent -= OnMediaCtrlPause;
            mMediaPlayer.OnEndEvent -= OnMediaCtrlFinished;
            mMediaPlayer.OnReadyEvent -= OnMediaCtrlReady;
            mMediaPlayer.OnErrorEvent -= OnMediaPlayerError;
            mMediaPlayer.gameObject.SetActive(false);
            Destroy(mMediaPlayer);
            mMediaPlayer = null;
        }
        // Clearing mVideoData stops Update's progress refresh.
        mVideoData = null;
    }

    /// <summary>
    /// 播放视频
    /// </summary>
    public void Play()
    {
        LogUtil.e("Play");
        // OnPlayEvent fires before the player is told to play.
        if (OnPlayEvent != null) { OnPlayEvent(); }
        mMediaPlayer.Play();
    }
    /// <summary>
    /// 暂停视频
    /// </summary>
    public void Pause()
    {
        LogUtil.e("Pause");
        if (OnPauseEvent != null) { OnPauseEvent(); }
        LogUtil.e("Pause1");
        mMediaPlayer.Pause();
        
    }

    public void Toggle()
    {
    }
    /// <summary>
    /// 设置进度 单位毫秒
    /// </summary>
    /// <param name="pos"></param>
    public void Seek(int pos)
    {
        LogUtil.e("Seek");
        mMediaPlayer.SeekTo(pos);
    }
    /// <summary>
    /// 设置音量,0-1
    /// </summary>
    /// <param name="volume"></param>
    public void Volume(float volume)
    {
        mMediaPlayer.SetVolume(volume);
    }

    public void Bright(float bright)
    {
    }

    /// <summary>
    /// Speed+10s
    /// </summary>
    public void Forward()
    {
        // Jumps ahead 10 s (10000 ms) only if more than 10 s remain. For example, at 50000 of
        // 55000, 55000 - 10000 = 45000 is not above 50000, so nothing happens.
        int nCurPos = mMediaPlayer.GetSeekPosition();
        if (miDuration < 0)
        {
            miDuration = mMediaPlayer.GetDuration();
        }
        if (miDuration - 10000 > nCurPos)
            mMediaPlayer.SeekTo(nCurPos + 10000);
    }

    /// <summary>
    /// speed-10s
    /// </summary>
    public void Back()
    {
        // Back checks only the current position. For example, at 8000 ms, 8000 - 10000 is not
        // above 0, so no seek happens and the position does not drop to 0.
        int nCurPos = mMediaPlayer.GetSeekPosition();
        if (miDuration < 0)
        {
            miDuration = mMediaPlayer.GetDuration();
        }
        if (nCurPos - 10000 > 0)
            mMediaPlayer.SeekTo(nCurPos - 10000);
    }
    /// <summary>
    /// Shows or hides the error node, and does nothing if it is unassigned.
    /// </summary>
    void ShowErrorTips(bool flag)
    {
        if (mVideoPlayErrorNode != null)
        {
            mVideoPlayErrorNode.SetActive(flag);
        }
    }

    public void Return()
    {
    }

    /// <summary>
    /// Restores the full controls: the idle timer goes back to 3 s, opacity to 1, the main node is
    /// shown and the selector dot appears.
    /// </summary>
    public void ReshowMainNode()
    {
        mFadeOutTime = mFadeOutTimeConst;
        mFadeNode.alpha = 1;
        mMain.SetActive(true);
        SingletonMonoBehaviour<PrefabMgr>.Instance.SelecterDot.Show(true);
    }

    /// <summary>
    /// Maps the bar's rate to milliseconds. For example, rate 0.25 of a 200000 ms video seeks to
    /// 50000; the int cast truncates any fraction.
    /// </summary>
    void OnPlayerProgress(SelectableBase sb)
    {
        float _rate = mSelectableProgressBar.mRate;
        int _time = (int)(mMediaPlayer.GetDuration() * _rate);
        LogUtil.e("OnPlayerProgress " + _time+ " rate is "+ _rate);
        mMediaPlayer.SeekTo(_time);
    }
    private void Update()
    {
        if (IsAnySelectorTriggerd() == false)
        {
            // Fading is armed only when the GuideModule component exists on the ModuleMgr object
            // and its step is at least FinishedStep. Without that component the panel never fades.
            if (mStartChecking == false)
            {
                GuideModule _guideScript = SingletonMonoBehaviour<ModuleMgr>.Instance.gameObject.GetComponent<GuideModule>();
                if (_guideScript != null)
                {
                    if(_guideScript.CurrentStep >= GuideState.FinishedStep)
                    {
                        mStartChecking = true;
                    }
                }
            }
        }
        else
        {
            // Any trigger while the fade is armed disarms it and reshows the controls at once.
            // Fading re-arms on a later idle frame if the guide is still finished.
            if (mStartChecking == true)
            {
                mStartChecking = false;
                ReshowMainNode();
            }
        }
       
        // With the 3 s constant, alpha starts dropping once 1 s remains, by one unit per second.
        // In the frame the timer passes below 0, the main node and selector dot hide. The timer
        // then stays negative, so this block stops until ReshowMainNode resets it.
        if (mStartChecking == true && mFadeOutTime > 0f)
        {
            mFadeOutTime -= TimeMgr.GetDeltaTime();
            if (mFadeOutTime <= 1f)
            {
                mFadeNode.alpha -= TimeMgr.GetDeltaTime();
            }
            if (mFadeOutTime < 0f)
            {
                SingletonMonoBehaviour<PrefabMgr>.Instance.SelecterDot.Show(false);
                mMain.SetActive(false);
            }
        }

        //进度条
        if (mVideoData == null)
            return;
        // The slider gets current time over duration, clamped to 0..1. For example, 30000 of
        // 120000 gives 0.25; a zero or negative duration gives 0.
        if (mMediaPlayer != null)
        {
            mMovieColor = mMediaPlayer.M_VideoColor;
            float _fDuration = mMediaPlayer.GetDuration();
            float _fCurTime = mMediaPlayer.GetSeekPosition();
            if (_fDuration <= 0.0f)
            {
                mPlayProgressSlide.value = 0f;
            }
            else if(_fCurTime >= _fDuration)
            {
                mPlayProgressSlide.value = 1f;
            }
            else
            {
                mPlayProgressSlide.value = _fCurTime / _fDuration;
            }
        }

        // The time label is rebuilt every frame while mVideoData is set.
        SetProgress();
    }

    /// <summary>
    /// Times become whole seconds by integer division of milliseconds. An hour or more uses the
    /// Hour format, shorter times the Minute format. For example, 3725000 ms gives 3725 s in the
    /// Hour format. Negative values keep "00:00".
    /// </summary>
    private void SetProgress()
    {
        int nTime = 0;
        int iVal = 0;
        if (mMediaPlayer != null)
        {
            nTime = mMediaPlayer.GetDuration() / 1000;
            iVal = mMediaPlayer.GetSeekPosition() / 1000;
        }
        //set text
        string strProgressVal = "00:00";
        string strTime= "00:00";
        if (nTime >= 60 * 60)
        {
            strTime = UnixTime.ConvertoStringTime(nTime, TimeType.Hour);
        }
        else if(nTime>=0)
        {
            strTime = UnixTime.ConvertoStringTime(nTime, TimeType.Minute);
        }
        if (iVal >= 3600)
        {
            strProgressVal = UnixTime.ConvertoStringTime(iVal, TimeType.Hour);
        }
        else if(iVal >= 0)
        {
            strProgressVal = UnixTime.ConvertoStringTime(iVal, TimeType.Minute);
        }
        mProgressLbl.text = string.Format("{0}/{1}", strProgressVal, strTime);
    }

    /// <summary>
    /// Returns true if any collected control reports IsTriggered, scanning the whole list on every
    /// call.
    /// </summary>
    bool IsAnySelectorTriggerd()
    {
        for (int i = 0; i < mCheckedList.Count; i++)
        {
            if (mCheckedList[i].IsTriggered == true) return true;
        }
        return false;
    }



    /// <summary>
    /// Without a player it returns MediaPlayerState.COUNT instead of a real state.
    /// </summary>
    public MediaPlayerState GetCurState()
    {
        if (mMediaPlayer != null)
        {
            LogUtil.i("getcurstate" + mMediaPlayer.GetCurrentState());
            return mMediaPlayer.GetCurrentState();
        }
        else
        {
            return MediaPlayerState.COUNT;
        }
    }

}
