/*
 * Starts the app by reading an XML text asset from Resources into an AppInfo, overwriting its
 * device and version fields, and sending them as query parameters in a GET request from a
 * coroutine. The JSON reply decides what happens next. An update_type of 2 shows UIVersion and
 * stops there; otherwise AfterVersionChecked initializes the managers, analytics and the first
 * module, applies the camera type, and only then subscribes to eye-module selection events. Update
 * separately watches Escape so that two presses within 1.5 s quit the application.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using LitJson;
using UnityEngine;
using Utils;

public class AppMain:SingletonMonoBehaviour<AppMain>
{
    /// <summary>
    /// Filled by LoadAppInfo, which overwrites most device and version fields after deserializing,
    /// and then read by SendAppInfo to build the request.
    /// </summary>
    private AppInfo mAppData;

    public AppInfo AppData
    {
        get { return mAppData; }
    }

    /// <summary>
    /// Initial mode applied by AfterVersionChecked through SetCameraType; later selection events
    /// replace it through SwitchEyeModule.
    /// </summary>
    public CameraType mCameraType = CameraType.CT_Double;

    /// <summary>
    /// When true, InitApp shows UIVersion instead of entering InitModule and reading the guide
    /// switch.
    /// </summary>
    public bool              mIsLowerVersion;
    /// <summary>
    /// Seconds left in the double-press window: set to interval on the first Escape, then counted
    /// down in Update.
    /// </summary>
    private float passedTime;
    //时间统计
    private readonly float interval = 1.5f; //按退出键后1.5s为再次按退出键就退出的强制阈值
    /// <summary>
    /// Escape presses within the current window; cleared when the window runs out or when the app
    /// quits.
    /// </summary>
    private int            backCount;
    //权益引导开关
    public bool mGuideSwitch;

    // Use this for initialization
    void Start()
    {
        LoadAppInfo();
    }

    void OnDestroy()
    {
        // Pairs with the AddListener at the end of AfterVersionChecked.
        GlobalEventMgr.Instance.RemoveListener<CameraType>(GlobalEventList.SelectEyeModule, SwitchEyeModule);
    }

    void SwitchEyeModule(CameraType module)
    {
        // Skipping an unchanged mode means a repeated selection does not reset the head pose or
        // send the single-mode analytics event again.
        if (mCameraType != module)
        {
            SetCameraType(module);
        }
    }

    private void LoadAppInfo()
    {
        const string appname = "AppInfo/AppInfo";
        // Resources.Load takes a path relative to a Resources folder without extension; the
        // asset's text is parsed as XML below.
        TextAsset xmlData = Resources.Load(appname) as TextAsset;
        XmlSerializer serializer = new XmlSerializer(typeof(AppInfo));
        StringReader sr = new StringReader(xmlData.ToString());
        XmlTextReader tr = new XmlTextReader(sr);
        // A null XmlResolver keeps the reader from resolving external entities or DTDs while
        // deserializing.
        tr.XmlResolver = null;
        try
        {
            mAppData = (AppInfo) serializer.Deserialize(tr);
        }
        catch (Exception e)
        {
            LogUtil.e(String.Format("load guide data error {0}", e.Message));
        }

        // Both readers are closed after the try block, whether or not deserialization succeeded.
        tr.Close();
        sr.Close();

        // These fixed values replace whatever the XML supplied. Of the fields sent,
        // app_version_code, guid, isJailBreakDevice, updater_version and cgi_version keep their
        // XML values.
        mAppData.os = 1;
        mAppData.os = 2;
        mAppData.os_version = "21";
        mAppData.platform = 3;
        mAppData.type = 1;
        mAppData.app_platform = 19;
        // Device id, type, CPU and memory come from Unity's SystemInfo at run time;
        // systemMemorySize is in megabytes.
        mAppData.device_id = SystemInfo.deviceUniqueIdentifier;
        mAppData.device_type = SystemInfo.deviceType.ToString();
        mAppData.format = 1;
        mAppData.market_id = String.Empty;
        mAppData.cpu = SystemInfo.processorType;
        mAppData.memory_size = SystemInfo.systemMemorySize.ToString();
        mAppData.app_version_name = "1.0.8";
        mAppData.app_version_build = 1;

        // Sending comes last, so the request carries the values assigned above.
        SendAppInfo();
    }

    void Init()
    {
        // Runs from AfterVersionChecked before InitApp, which calls ModuleMgr.ForceChangeToModule.
        SingletonMonoBehaviour<ResMgr>.Instance.Init();
        SingletonMonoBehaviour<ModuleMgr>.Instance.Init();
    }

    private void SendAppInfo()//请求
    {
        // Each parameter is appended as name=value&, so the finished query ends with a trailing &;
        // for example, os 2 then type 1 gives os=2&type=1&.
        StringBuilder url = new StringBuilder();
        string made_appversionurl = "http://upmobile.example:1864/?";
        url.Append(made_appversionurl);
        url.Append(String.Format("os={0}&", mAppData.os));//操作系统
        url.Append(String.Format("type={0}&", mAppData.type));//软件类型
        url.Append(String.Format("os_version={0}&", mAppData.os_version));//操作系统版本
        url.Append(String.Format("platform={0}&", mAppData.platform));
        url.Append(String.Format("app_platform={0}&", mAppData.app_platform));
        url.Append(String.Format("app_version_name={0}&", mAppData.app_version_name));
        url.Append(String.Format("app_version_code={0}&", mAppData.app_version_code));
        url.Append(String.Format("app_version_build={0}&", mAppData.app_version_build));
        url.Append(String.Format("device_type={0}&", mAppData.device_type));
        url.Append(String.Format("device_id={0}&", mAppData.device_id));
        url.Append(String.Format("market_id={0}&", mAppData.market_id));
        url.Append(String.Format("guid={0}&", mAppData.guid));
        url.Append(String.Format("isJailBreakDevice={0}&", mAppData.isJailBreakDevice));
        url.Append(String.Format("updater_version={0}&", mAppData.updater_version));
        url.Append(String.Format("cgi_version={0}&", mAppData.cgi_version));
        url.Append(String.Format("memory_size={0}&", mAppData.memory_size));
        // The request runs as a coroutine, so Start returns before any reply arrives and startup
        // continues in OnServerReply.
        StartCoroutine(OnServerReply(url.ToString()));
    }

    /// <summary>
    /// Only update_type 2 stops startup and shows UIVersion. A missing key, an unparsable value, a
    /// reply that is not JSON or null text all go on to AfterVersionChecked.
    /// </summary>
    private IEnumerator OnServerReply(string url)//应答
    {
        LogUtil.i(url);
        WWW www = new WWW(url);
        // Yielding the WWW suspends the coroutine until the request has finished, whether or not
        // it succeeded.
        yield return www;
        LogUtil.i(www.text);
        if (www.text != null)
        {
            JsonData jd = null;
            try
            {
                jd = JsonMapper.ToObject(www.text);
            }
            catch (JsonException)
            {
            }

            if (jd != null && jd.ContainsKey("update_type"))
            {
                var flag = 0;
                int.TryParse(jd["update_type"].ToString(), out flag);
                if (flag == 2)
                {
                    SingletonMonoBehaviour<UIMgr>.Instance.CreateUI<UIVersion>();
                    // This branch never calls AfterVersionChecked, so the managers, analytics and
                    // eye-module listener are left uninitialized.
                    yield return null;
                }
                else
                {
                    AfterVersionChecked();
                }
            }
            else
            {
                AfterVersionChecked();
            }
        }
        else
        {
            AfterVersionChecked();
        }
    }

    void AfterVersionChecked()
    {
        // Managers are initialized before InitApp switches modules. The initial camera mode is
        // applied directly before the listener is added, so it does not arrive as an event.
        Init();
        InitMta();
        InitApp();
        SetCameraType(mCameraType);
        GlobalEventMgr.Instance.AddListener<CameraType>(GlobalEventList.SelectEyeModule, SwitchEyeModule);
    }

    private void InitMta()
    {
        MtaMgr.Init();
        MtaMgr.TrackCustomKVEventDefaultParam("LaunchApp");
    }

    private void InitApp()
    {
        if (mIsLowerVersion)
        {
            SingletonMonoBehaviour<UIMgr>.Instance.CreateUI<UIVersion>();
        }
        else
        {
            SingletonMonoBehaviour<ModuleMgr>.Instance.ForceChangeToModule<InitModule>();
            GetGuideSwitchValue();
        }
    }

    private void GetGuideSwitchValue()
    {
        // GetInt yields 0 when the key is absent, so a first run starts the guide at step 0.
        // Stored values of FinishedStep or more turn the guide off.
        int currentstatu = PlayerPrefs.GetInt(GuideModule.KeyGuideState);
        // GuideModule is looked up on the ModuleMgr object; if it is absent, only mGuideSwitch
        // below is set.
        GuideModule module = SingletonMonoBehaviour<ModuleMgr>.Instance.gameObject.GetComponent<GuideModule>();
        if (module != null)
        {
            module.CurrentStep = (GuideState) currentstatu;
        }
        if (currentstatu < (int) GuideState.FinishedStep)
        {
            mGuideSwitch = true;
        }
        else
        {
            mGuideSwitch = false;
        }
    }

    /// <summary>
    /// With the guide switch off it returns 1 without reading preferences; otherwise it returns the
    /// stored FirstLaunch value, which GetInt reports as 0 if it was never written.
    /// </summary>
    public int IsFirstLaunch()
    {
        if (mGuideSwitch)
        {
            return PlayerPrefs.GetInt(PlayerPrefKey.FirstLaunch);
        }
        return 1;
    }


    public void Video_buffering(string ret)
    {
        // Forwards the string argument unchanged as the PluginEvent_Buffering global event.
        GlobalEventMgr.Instance.FireEvent(GlobalEventList.PluginEvent_Buffering, ret);
    }

    public void Video_Completion(string ret)
    {
        // Fires the same PluginEvent_Buffering event as Video_buffering, with its own string
        // argument.
        GlobalEventMgr.Instance.FireEvent(GlobalEventList.PluginEvent_Buffering, ret);
    }

    /// <summary>
    /// Stores the mode and turns Cardboard stereo rendering off for CT_Single and on for CT_Double,
    /// leaving it alone for any other value. In every case it zeroes the head's local position and
    /// rotation.
    /// </summary>
    public void SetCameraType(CameraType ct)
    {
        mCameraType = ct;
        if (mCameraType == CameraType.CT_Single)
        {
            SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboard.VRModeEnabled = false;
            MtaMgr.TrackCustomKVEventDefaultParam("EnableSingeMode");
        }
        else if (mCameraType == CameraType.CT_Double)
        {
            SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboard.VRModeEnabled = true;
        }
        SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboardHead.transform.localPosition = Vector3.zero;
        SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboardHead.transform.localEulerAngles = Vector3.zero;
    }

    private void Update()
    {
        // Trace: the first Escape sets backCount to 1 and opens a 1.5 s window, and a second
        // Escape before it expires quits. If no second press comes, the countdown below reaches 0
        // and clears the count, so the next press opens a fresh window.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            ++backCount;
            if (backCount == 1)
                passedTime = interval;

            if (backCount >= 2)
            {
                backCount = 0;
                passedTime = 0;
                Application.Quit();
                return;
            }
        }

        if (passedTime > 0)
        {
            // The window is measured with smoothDeltaTime, so it follows a smoothed frame time
            // rather than the exact one.
            passedTime -= Time.smoothDeltaTime;
            if (passedTime <= 0)
            {
                backCount = 0;
                passedTime = 0;
            }
        }
    }
}
