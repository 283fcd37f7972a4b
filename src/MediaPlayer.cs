/*
 * Plays video through an Android Java object and shows its frames in a Unity texture on the left
 * and right mesh renderers. Most methods are thin wrappers around one call on that object. The
 * state logic lives in Update, which loads the video named in GlobalParameter on its first frame,
 * polls the native status each frame, and raises the ready, end and error events when the status
 * changes. While playing, it builds a texture sized to the video once per load, registers its
 * native ID with the Java side, and refreshes frames every frame; OnDestroy tears down both the
 * native player and the textures.
 */
using UnityEngine;
using System;
using Utils;

public class MediaPlayer : MonoBehaviour
{
    /// <summary>
    /// Cast from the integers returned by GetError and GetErrorExtra. OnError matches the positive
    /// values as the main code and the negative values as the extra code.
    /// </summary>
    public enum MEDIAPLAYER_ERROR
    {
        MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK = 200,	// 不适用于逐行扫描的视频流
        MEDIA_ERROR_IO = -1004,								    // IO 错误
        MEDIA_ERROR_MALFORMED = -1007,							// 解析文件失败
        MEDIA_ERROR_TIMED_OUT = -110,							// 超时
        MEDIA_ERROR_UNSUPPORTED = -1010,						// 不支持的格式
        MEDIA_ERROR_SERVER_DIED = 100,							// 服务器错误
        MEDIA_ERROR_UNKNOWN = 1,								// 未知错误
    };


    public event System.Action OnPlayEvent;
    public event System.Action OnPauseEvent;
    public event System.Action OnReadyEvent;
    public event System.Action OnEndEvent;
    public event System.Action OnErrorEvent;


    /// <summary>
    /// False until Update has done its one-time load from GlobalParameter; setting it true
    /// beforehand skips that load.
    /// </summary>
    public bool m_bFirst;
    /// <summary>
    /// Sent to the native player on the first load. It also restarts playback on END and seeks
    /// local files back to 0 near their end.
    /// </summary>
    public bool m_bLoop;

    /// <summary>
    /// When true, Update starts playback from 0 each time the native status becomes READY.
    /// </summary>
    public bool m_bAutoPlay = true;
    /// <summary>
    /// True once a texture has been built and registered for the current load. Load and UnLoad
    /// clear it, so the next PLAYING frame rebuilds the texture.
    /// </summary>
    private bool m_bCheckFBO;
    private string m_strFileName;
    private MediaPlayerState m_CurrentState;
    private Texture2D m_VideoTexture;
    /// <summary>
    /// Holds the previous texture after a rebuild; Call_UpdateVideoTexture destroys it once the
    /// first new frame is available.
    /// </summary>
    private Texture2D m_VideoTextureDummy;
    /// <summary>
    /// Position cached from the native player on each PLAYING frame; GetSeekPosition returns this
    /// value without calling Java.
    /// </summary>
    private int m_iCurrentSeekPosition;
    private int m_VideoType = 4;

    public GameObject m_LeftPlayerMaterial;
    public GameObject m_RightPlayerMaterial;


    private Color m_VideoColor = Color.black;

    public Color M_VideoColor
    {
        get
        {
            return m_VideoColor;
        }
    }
    private bool m_bStop = false;

    /// <summary>
    /// Creates the Java object on first use and reuses it afterwards. Every Call_ wrapper goes
    /// through here, so whichever method calls first constructs it.
    /// </summary>
    AndroidJavaObject GetJavaObject()
    {
        if (javaObj == null)
        {
            javaObj = new AndroidJavaObject("com.tencent.vrmovie.MovieTexture");
        }
        return javaObj;
    }


    /// <summary>
    /// Resets the native player before loading from position 0, then sets NOT_READY so that Update
    /// reacts to the next status the Java side reports.
    /// </summary>
    public void Load(string strFileName, int type)
    {
        m_bCheckFBO = false;
        m_strFileName = strFileName;
        Reset();
        Call_Load(strFileName, 0, type);
        m_CurrentState = MediaPlayerState.NOT_READY;
    }

    bool Call_Load(string strFileName, int iSeek, int type)
    {
        return GetJavaObject().Call<bool>("Load", new object[] { strFileName, iSeek, type });
    }


    /// <summary>
    /// Pauses, resets and unloads on the Java side, in that order.
    /// </summary>
    public void UnLoad()
    {
        LogUtil.i("UnLoad()");
        m_bCheckFBO = false;
        Call_Pause();
        Call_Reset();
        Call_UnLoad();
        m_CurrentState = MediaPlayerState.NOT_READY;
    }

    void Call_UnLoad()
    {
        GetJavaObject().Call("UnLoad");
    }

    void Call_Reset()
    {
        GetJavaObject().Call("Reset");
    }

    void Call_Destroy()
    {
        GetJavaObject().Call("Destroy");
    }

    public void SetUnityActivity()
    {
        // Reads the current activity from UnityPlayer.currentActivity and passes it to the Java
        // object.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        GetJavaObject().Call("SetUnityActivity", new object[] { jo });
    }

    void SetUnityTexture(int iTextureID)
    {
        GetJavaObject().Call("SetUnityTexture", new object[] { iTextureID });
    }

    void SetWindowSize()
    {
        GetJavaObject().Call("SetWindowSize");
    }

    int Call_GetDuration()
    {
        return GetJavaObject().Call<int>("GetDuration");
    }

    void Reset()
    {
        GetJavaObject().Call("Reset");
    }

    void Call_SetLooping(bool bLoop)
    {
        GetJavaObject().Call("SetLooping", new object[] { bLoop });
    }

    int Call_GetVideoWidth()
    {
        return GetJavaObject().Call<int>("GetVideoWidth");
    }

    int Call_GetVideoHeight()
    {
        return GetJavaObject().Call<int>("GetVideoHeight");
    }

    bool Call_IsUpdateFrame()
    {
        return GetJavaObject().Call<bool>("IsUpdateFrame");
    }

    void Call_Play(int iSeek)
    {
        GetJavaObject().Call("Play", new object[] { iSeek });
    }

    int Call_GetSeekPosition()
    {
        return GetJavaObject().Call<int>("GetSeekPosition");
    }

    public void SeekTo(int iSeek)
    {
        GetJavaObject().Call("SetSeekPosition", new object[] { iSeek });
    }

    MediaPlayerState Call_GetStatus()
    {
        // The Java status integer is cast straight to MediaPlayerState, so both sides must number
        // their states the same way.
        return (MediaPlayerState)GetJavaObject().Call<int>("GetStatus");
    }

    void Call_RePlay()
    {
        GetJavaObject().Call("RePlay");
    }

    void Call_Pause()
    {
        GetJavaObject().Call("Pause");
    }

    void Call_SetVolume(float fVolume)
    {
        GetJavaObject().Call("SetVolume", new object[] { fVolume });
    }

    int Call_GetCurrentSeekPercent()
    {
        return GetJavaObject().Call<int>("GetCurrentSeekPercent");
    }

    int Call_GetBufferPercent()
    {
        return GetJavaObject().Call<int>("GetBufferPercent");
    }

    /// <summary>
    /// Does nothing until the Java side reports a new frame. Then it drops any parked old texture,
    /// points both materials at the current texture, and asks Java to update it.
    /// </summary>
    void Call_UpdateVideoTexture()
    {
        if (Call_IsUpdateFrame() == false)
            return;

        if (m_VideoTextureDummy != null)
        {
            GameObject.Destroy(m_VideoTextureDummy);
            m_VideoTextureDummy = null;
        }

        // The bool test on a GameObject skips a side that is unassigned or destroyed; comparing
        // mainTexture first avoids reassigning it every frame.
        if (m_LeftPlayerMaterial && m_LeftPlayerMaterial.GetComponent<MeshRenderer>().material.mainTexture != m_VideoTexture)
        {
            m_LeftPlayerMaterial.GetComponent<MeshRenderer>().material.mainTexture = m_VideoTexture;
        }
        if (m_RightPlayerMaterial && m_RightPlayerMaterial.GetComponent<MeshRenderer>().material.mainTexture != m_VideoTexture)
        {
            m_RightPlayerMaterial.GetComponent<MeshRenderer>().material.mainTexture = m_VideoTexture;
        }

        GetJavaObject().Call("UpdateVideoTexture");
    }

    int Call_GetError()
    {
        return GetJavaObject().Call<int>("GetError");
    }

    int Call_GetErrorExtra()
    {
        return GetJavaObject().Call<int>("GetErrorExtra");
    }

    /// <summary>
    /// From PAUSED it resumes through RePlay, and from READY, STOPPED or END it plays from 0; in
    /// other states it only raises OnPlayEvent. m_CurrentState is not changed here; Update takes it
    /// from the next native status.
    /// </summary>
    public void Play()
    {
        if (m_bStop)
        {
            Call_Play(0);
            m_bStop = false;
        }
        if (OnPlayEvent != null)
        {
            LogUtil.i("OnMediaCtrlPlayInMediaPlay_play()");
            OnPlayEvent.Invoke();
        }


        if (m_CurrentState == MediaPlayerState.PAUSED)
        {
            Call_RePlay();
        }
        else if (m_CurrentState == MediaPlayerState.READY || m_CurrentState == MediaPlayerState.STOPPED || m_CurrentState == MediaPlayerState.END)
        {
            Call_Play(0);
        }
    }

    /// <summary>
    /// The native pause is sent only while PLAYING, but the cached state becomes PAUSED regardless.
    /// Update replaces it whenever the native status differs.
    /// </summary>
    public void Pause()
    {
        if (m_CurrentState == MediaPlayerState.PLAYING)
        {
            Call_Pause();
        }
        if (OnPauseEvent != null)
        {
            OnPauseEvent.Invoke();
        }
        m_CurrentState = MediaPlayerState.PAUSED;
    }

    public void SetVolume(float fVolume)
    {
        Call_SetVolume(fVolume);
    }

    public int GetCurrentSeekPercent()
    {
        return Call_GetCurrentSeekPercent();
    }

    public int GetDuration()
    {
        return Call_GetDuration();
    }


    public int GetBufferPercent()
    {
        return Call_GetBufferPercent();
    }

    public MediaPlayerState GetCurrentState()
    {
        return m_CurrentState;
    }

    public int GetSeekPosition()
    {
        return m_iCurrentSeekPosition;
    }
    void Update()
    {
        bool bEnd = true;
        MediaPlayerState status = Call_GetStatus();
        // On the first frame, the video id and play type come from GlobalParameter, are loaded
        // from position 0, and the looping flag is applied.
        if (!m_bFirst)
        {
            string vid = GlobalParameter.m_VID;
            m_VideoType = GlobalParameter.m_PlayType;
            m_strFileName = vid;
            Call_Load(vid, 0, m_VideoType);
            Call_SetLooping(m_bLoop);
            m_bFirst = true;
        }
        if (m_CurrentState == MediaPlayerState.PLAYING)
        {
            if (!m_bCheckFBO)
            {
                // Setup waits for a positive video width and height. Returning here also skips the
                // status handling below for that frame.
                if (Call_GetVideoWidth() <= 0 || Call_GetVideoHeight() <= 0)
                    return;

                // The old texture is parked rather than destroyed now, so it stays valid until a
                // frame for the new one arrives.
                if (m_VideoTexture != null)
                {
                    m_VideoTextureDummy = m_VideoTexture;
                    m_VideoTexture = null;
                }
                // For example, a 1920 by 1080 video gets a 1920x1080 RGBA32 texture with no
                // mipmaps.
                m_VideoTexture = new Texture2D(Call_GetVideoWidth(),
                              Call_GetVideoHeight(),
                              TextureFormat.RGBA32,
                              false);
                m_VideoTexture.filterMode = FilterMode.Bilinear;
                m_VideoTexture.wrapMode = TextureWrapMode.Repeat;

                // The Java object receives the texture's native ID, not the Texture2D itself.
                SetUnityTexture(m_VideoTexture.GetNativeTextureID());
                SetWindowSize();

                m_bCheckFBO = true;
            }
            Call_UpdateVideoTexture();
            m_iCurrentSeekPosition = Call_GetSeekPosition();

            // Names starting with rtsp or http, in any letter case, skip the near-end check below.
            if (!m_strFileName.StartsWith("rtsp", StringComparison.OrdinalIgnoreCase) && !m_strFileName.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                // Once the position passes the duration minus 500 (for example, past 59500 with a
                // duration of 60000), a looping local file seeks back to 0.
                if ((m_iCurrentSeekPosition > (Call_GetDuration() - 500)) &&
                    (m_bLoop == bEnd) &&
                    (m_CurrentState == MediaPlayerState.PLAYING))
                {
                    SeekTo(0);
                }
            }
        }

        // Events fire only on the frame where the native status first differs from the cached
        // state.
        if (m_CurrentState != status)
        {
            m_CurrentState = status;
            if (m_CurrentState == MediaPlayerState.READY)
            {
                  LogUtil.i("ready for OnReady");
                  if (OnReadyEvent != null)
                  {
                      LogUtil.i("call OnReadyEvent");
                      OnReadyEvent.Invoke();
                  }
                  if (m_bAutoPlay)
                  {
                      Call_Play(0);
                  }
            }
            else if (m_CurrentState == MediaPlayerState.END)
            {
                LogUtil.i("whyhereend");

                if (OnEndEvent != null)
                {
                    OnEndEvent.Invoke();
                }
                // Looping replays from 0 only after OnEndEvent has run.
                if (m_bLoop)
                {
                    Call_Play(0);
                }
            }
            else if (m_CurrentState == MediaPlayerState.ERROR)
            {
                if (OnErrorEvent != null)
                {
                    OnErrorEvent.Invoke();
                }
                // OnErrorEvent runs before the codes are read from Java and logged.
                OnError((MEDIAPLAYER_ERROR)Call_GetError(), (MEDIAPLAYER_ERROR)Call_GetErrorExtra());
            }
        }
    }

    /// <summary>
    /// Builds one log line from the main code and the extra code, naming each if known or writing
    /// Unknown error plus its value. For example, main 100 and extra -110 give
    /// MEDIA_ERROR_SERVER_DIED MEDIA_ERROR_TIMED_OUT. An unnamed value such as 3 formats as its
    /// number, giving Unknown error 3.
    /// </summary>
    void OnError(MEDIAPLAYER_ERROR iCode, MEDIAPLAYER_ERROR iCodeExtra)
    {
        string strError = string.Empty;

        switch (iCode)
        {
            case MEDIAPLAYER_ERROR.MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK:
                strError = "MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK";
                break;
            case MEDIAPLAYER_ERROR.MEDIA_ERROR_SERVER_DIED:
                strError = "MEDIA_ERROR_SERVER_DIED";
                break;
            case MEDIAPLAYER_ERROR.MEDIA_ERROR_UNKNOWN:
                strError = "MEDIA_ERROR_UNKNOWN";
                break;
            default:
                strError = "Unknown error " + iCode;
                break;
        }

        strError += " ";
        switch (iCodeExtra)
        {
            case MEDIAPLAYER_ERROR.MEDIA_ERROR_IO:
                strError += "MEDIA_ERROR_IO";
                break;
            case MEDIAPLAYER_ERROR.MEDIA_ERROR_MALFORMED:
                strError += "MEDIA_ERROR_MALFORMED";
                break;
            case MEDIAPLAYER_ERROR.MEDIA_ERROR_TIMED_OUT:
                strError += "MEDIA_ERROR_TIMED_OUT";
                break;
            case MEDIAPLAYER_ERROR.MEDIA_ERROR_UNSUPPORTED:
                strError += "MEDIA_ERROR_UNSUPPORTED";
                break;
            default:
                strError += "Unknown error " + iCodeExtra;
                break;
        }
        LogUtil.e(strError);
    }


    /// <summary>
    /// Resets and unloads the Java player before destroying it, and frees both textures.
    /// </summary>
    void OnDestroy()
    {
        Call_Reset();
        Call_UnLoad();
        if (m_VideoTextureDummy != null)
        {
            GameObject.Destroy(m_VideoTextureDummy);
            m_VideoTextureDummy = null;
        }
        if (m_VideoTexture != null)
        {
            GameObject.Destroy(m_VideoTexture);
        }
        Call_Destroy();
    }

    /// <summary>
    /// Only pausing is handled; after resume, playback stays paused until Play is called.
    /// </summary>
    void OnApplicationPause(bool bPause)
    {
        LogUtil.i("ApplicationPause : " + bPause);
        if (bPause == true)
        {
            Pause();
        }
    }
    private AndroidJavaObject javaObj;
}
