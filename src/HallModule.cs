/*
 * Runs the hall screen. On entry it builds the hall UI, fetches a JSON list of hall items from a
 * fixed URL and fills the UI slots and their images from it, retrying until a fetch succeeds.
 * Meanwhile a coroutine asks an Android plugin every two seconds to parse the launch intent,
 * naming HallPluginMess as the method to call. HallPluginMess turns a query string into a
 * SceneParameter and keeps it in MGoToTheaterParam only when its action is 1. That pending request
 * is cleared on every entry and exit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using Utils;

public class HallModule : ModuleBase
{
    private UIHall mUIHall;
    /// <summary>
    /// Set only by HallPluginMess for an action-1 message; null means no request is pending.
    /// </summary>
    private SceneParameter mGoToTheater;
    AndroidJavaObject javaObj;

    private string mResTableUrl = "http://vrhall.example/fcgi-bin/dout_iphone?otype=json&auto_id=1326";
    private List<SceneParameter> mHallData = new List<SceneParameter>();
    /// <summary>
    /// Subtracted from each item's c_index to get its UI slot, so c_index 2 fills slot 0 and
    /// c_index 5 fills slot 3.
    /// </summary>
    private int mBaseIndex = 2;

    public SceneParameter MGoToTheaterParam
    {
        get { return mGoToTheater; }
        set { mGoToTheater = value; }
    }

    public override void DescriptTransition()
    {
        AddTransition<HallToTheaterTS, TheaterModule>();
    }

    /// <summary>
    /// Creates the plugin object on first use and reuses it for every later intent check.
    /// </summary>
    AndroidJavaObject GetJavaObject() {
      if (javaObj == null) {
        javaObj = new AndroidJavaObject("com.tencent.vrmovie.MovieTexture");
      }

      return javaObj;
    }

    void parseStartInfo() {
      AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
      AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
      GetJavaObject().Call("ParseIntent", ajo, "HallPluginMess");
    }

    /// <summary>
    /// Returns what follows the key and one separator character, assuming the item starts with the
    /// key: for "play_type=2" and "play_type" it takes the text from index 10, giving "2". An item
    /// no longer than the key, such as a bare "action", gives null.
    /// </summary>
    private static string GetParamValue(string item, string key) {
      if (item.Length <= key.Length) {
        return null;
      }
      return item.Substring(key.Length+1, item.Length - key.Length - 1);
    }

    void HallPluginMess(string mess) {
      LogUtil.e("SchemeProtocol PluginMess " + mess);

      SceneParameter param = new SceneParameter();

      string tk_video_id = "video_id";
      string tk_action = "action";
      string tk_play_type = "play_type";
      string tk_scene_type = "scene_type";

      string action = null;
      // Items are matched by containment in the order video_id, action, play_type, scene_type, and
      // only the first matching key is used. Items with none of the keys are ignored, and a
      // repeated key overwrites the earlier value.
      foreach (string item in mess.Split('&')) {
        LogUtil.i("SchemeProtocol PluginMess " + item);
        if (item.IndexOf(tk_video_id) != -1) {
          string vid = GetParamValue(item, tk_video_id);
          if (vid != null) {
            param.m_VID = vid;
          }
        } else if (item.IndexOf(tk_action) != -1) {
          action = GetParamValue(item, tk_action);
        } else if (item.IndexOf(tk_play_type) != -1) {
          int playType;
          // int.TryParse fails on null or non-numeric text, which leaves the default play type in
          // place.
          if (int.TryParse(GetParamValue(item, tk_play_type), out playType)) {
            param.m_PlayType = playType;
          }
        } else if (item.IndexOf(tk_scene_type) != -1) {
          int sceneType;
          if (int.TryParse(GetParamValue(item, tk_scene_type), out sceneType)) {
            param.m_SceneType = sceneType;
          }
        } else {
        }
      }

      // Any action other than 1 is parsed and then discarded.
      if (action != null && action.Equals("1")) {
        MGoToTheaterParam = param;
        LogUtil.i("SchemeProtocol GoToTheaterParam " + MGoToTheaterParam);
      }
    }

    //--------------------------------
    public override void OnEnter(ModuleBase prevModule, TransitionBase tb)
    {
        // The fade runs only when returning from the theater. Entries from any other module skip
        // it.
        if (prevModule is TheaterModule)
        {
            SingletonMonoBehaviour<PrefabMgr>.Instance.mFadeMgr.FadeIn(true);
        }
        SingletonMonoBehaviour<UIMgr>.Instance.mReturnBtn.gameObject.SetActive(false);

        mUIHall = SingletonMonoBehaviour<UIMgr>.Instance.CreateUI<UIHall>();
        // mUIHall must already exist, because the fetch writes no-network tips and item data into
        // it.
        StartCoroutine(UpdateResTableCo());
        mGoToTheater = null;

        SingletonMonoBehaviour<PrefabMgr>.Instance.mSkyEffect.SetActive(true);
        MtaMgr.TrackCustomKVEventDefaultParam("EnterHall");//没有传值的事件使用此方法
        SingletonMonoBehaviour<PrefabMgr>.Instance.SelecterDot.Show(true);
        StartCoroutine("CheckIntentCo");
    }
    public override void OnFadeInFinished()
    {
    }
    public override void OnExit(ModuleBase nextModule)
    {
        if (nextModule is TheaterModule)
        {
            SingletonMonoBehaviour<PrefabMgr>.Instance.mFadeMgr.FadeIn(false);
        }
        mGoToTheater = null;
        SingletonMonoBehaviour<UIMgr>.Instance.CloseUI<UIHall>();
        SingletonMonoBehaviour<PrefabMgr>.Instance.mSkyEffect.SetActive(false);
        StopCoroutine("CheckIntentCo");
        // The wait for a network, the fetch retries and the image downloads end with the hall too;
        // OnEnter starts a new fetch.
        StopAllCoroutines();
    }
    public override void OnFadeOutFinished()
    {
    }

    /// <summary>
    /// Polls forever, two seconds apart, until OnExit stops it by name.
    /// </summary>
    IEnumerator CheckIntentCo() {
        while(true) {
          yield return new WaitForSeconds(2.0f);
          parseStartInfo();
        }
    }

    /// <summary>
    /// On error this waits one second and starts a fresh fetch, with no limit on the number of
    /// retries.
    /// </summary>
    IEnumerator DelayUpdateResTableCo()
    {
        yield return new WaitForSeconds(1.0f);
        StartCoroutine(UpdateResTableCo());
    }

    IEnumerator UpdateResTableCo()
    {
        LogUtil.i("IEnumerator parseResource ");
        // The tip is shown once. The loop below then checks reachability every frame and moves on
        // as soon as a network appears.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            mUIHall.ShowNoNetTips();
            LogUtil.e("Application.internetReachability == NetworkReachability.NotReachable");
        }

        while (Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield return null;
        }

        WWW www = new WWW(mResTableUrl);
        yield return www;
        // On a request error the old item list is kept as it is.
        if (www.error != null)
        {
            LogUtil.i("www.error: " + www.error);
            StartCoroutine(DelayUpdateResTableCo());
            yield break;
        }

        // The list is rebuilt on every successful fetch, one SceneParameter per home_conf entry,
        // in the server's order.
        mHallData.Clear();
        JSONNode dataNode = JSON.Parse(www.text);
        var dataArr = dataNode["home_conf"].AsArray;
        int size = dataArr.Count;
        LogUtil.i("size: " + size);
        for (int i = 0; i < size; i++)
        {
            SceneParameter scene = new SceneParameter();
            scene.m_ItemIndex = dataArr[i]["c_index"].AsInt;
            scene.m_PicUrl = dataArr[i]["c_pic_adr"];
            scene.m_PlayType = dataArr[i]["c_play_type"].AsInt;
            scene.m_SceneType = dataArr[i]["c_video_type"].AsInt;
            scene.m_VID = dataArr[i]["c_video_id"];
            scene.m_Title = dataArr[i]["c_title"];
            mHallData.Add(scene);
            LogUtil.i("DoRender i: " + i + " index:" + scene.m_ItemIndex + " PlayType:" + scene.m_PlayType
              + " m_SceneType:" + scene.m_SceneType + " VID:" + scene.m_VID);

        }
        UpdateHallUI();
    }

    /// <summary>
    /// Each item gets its own image download, so images can arrive in any order.
    /// </summary>
    private void UpdateHallUI()
    {
        for (int i = 0; i < mHallData.Count; i++)
        {
            mUIHall.SetHallItemData(mHallData[i].m_ItemIndex - mBaseIndex, mHallData[i]);
            StartCoroutine(DownloadImg(mHallData[i]));
        }
    }

    private IEnumerator DownloadImg(SceneParameter sp)
    {
        WWW www = new WWW(sp.m_PicUrl);
        yield return www;
        mUIHall.SetHallItemImg(sp.m_ItemIndex - mBaseIndex, www.texture);
    }
}
