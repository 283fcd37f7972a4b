/*
 * Runs the theater screen for one video. On entry it copies the SceneParameter carried by the
 * transition into the theater UI, hooks the return button and head-shake gestures, shows the
 * return button and records an EnterTheater event with the video id. The return button marks the
 * module finished, and a head shake hides or reshows the player controls. Like the hall, it asks
 * the Android plugin every two seconds to parse the launch intent and keeps an action-1 request in
 * MGoToTheaterParam. OnExit undoes the hooks and hides the theater objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class TheaterModule : ModuleBase
{
    private UITheater mUITheater;
    private SceneParameter mGoToTheater;
    AndroidJavaObject javaObj;

    public SceneParameter MGoToTheaterParam
    {
        get { return mGoToTheater; }
        set { mGoToTheater = value; }
    }


    public override void DescriptTransition()
    {
        AddTransition<TheaterToHallTS, HallModule>();
        AddTransition<TheaterToTheaterTS, TheaterModule>();
    }

    AndroidJavaObject GetJavaObject() {
      if (javaObj == null) {
        javaObj = new AndroidJavaObject("com.tencent.vrmovie.MovieTexture");
      }

      return javaObj;
    }

    void parseStartInfo() {
      AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
      AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
      GetJavaObject().Call("ParseIntent", ajo, "TheaterPluginMess");
    }

    IEnumerator CheckIntentCo() {
        while(true) {
          yield return new WaitForSeconds(2.0f);
          parseStartInfo();
        }
    }

    /// <summary>
    /// Uses the same extraction as the hall: for "scene_type=3" it skips the key and one separator,
    /// giving "3". An item no longer than the key gives null.
    /// </summary>
    private static string GetParamValue(string item, string key) {
      if (item.Length <= key.Length) {
        return null;
      }
      return item.Substring(key.Length+1, item.Length - key.Length - 1);
    }

    void TheaterPluginMess(string mess) {
      LogUtil.e("SchemeProtocol PluginMess " + mess);

      SceneParameter param = new SceneParameter();

      string tk_video_id = "video_id";
      string tk_action = "action";
      string tk_play_type = "play_type";
      string tk_scene_type = "scene_type";

      string action = null;
      // Keys are matched by containment in the order video_id, action, play_type, scene_type, and
      // the first match wins for each item. Only action 1 keeps the result.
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

      if (action != null && action.Equals("1")) {
        MGoToTheaterParam = param;
        LogUtil.i("SchemeProtocol GoToTheaterParam " + MGoToTheaterParam);
      }
    }

    //--------------------------------
    public override void OnEnter(ModuleBase prevModule, TransitionBase tb)
    {
        // A request left from an earlier visit is dropped before polling restarts.
        mGoToTheater = null;
        StartCoroutine("CheckIntentCo");

        if (prevModule is HallModule)
        {
            SingletonMonoBehaviour<PrefabMgr>.Instance.mFadeMgr.FadeIn(true);
        }
        SingletonMonoBehaviour<UIMgr>.Instance.mReturnBtn.gameObject.SetActive(true);

        mUITheater = SingletonMonoBehaviour<UIMgr>.Instance.CreateUI<UITheater>();
        // tb.MParam0 must hold a SceneParameter, because the tracking code below reads its m_VID.
        mUITheater.MVideoData = tb.MParam0 as SceneParameter;
        // OnExit removes both subscriptions. Without that, each new entry would add another
        // handler to the shared button and recognizer.
        SingletonMonoBehaviour<UIMgr>.Instance.mReturnBtn.OnActivatedEvent += OnReturn;
        SingletonMonoBehaviour<ComponentMgr>.Instance.MPoseRecognizer.OnShakeHead += OnShakeHead;
        mUITheater.WifiPrompt.SetActive(false);

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("video_id", mUITheater.MVideoData.m_VID);
        MtaMgr.TrackCustomKVEvent("EnterTheater", dic);
    }
    public override void OnFadeInFinished()
    {
    }
    public override void OnExit(ModuleBase nextModule)
    {
        mGoToTheater = null;
        StopCoroutine("CheckIntentCo");

        if (nextModule is HallModule)
        {
            SingletonMonoBehaviour<PrefabMgr>.Instance.mFadeMgr.FadeIn(false);
        }
        SingletonMonoBehaviour<ComponentMgr>.Instance.MPoseRecognizer.OnShakeHead -= OnShakeHead;
        SingletonMonoBehaviour<UIMgr>.Instance.mReturnBtn.OnActivatedEvent -= OnReturn;

        SingletonMonoBehaviour<UIMgr>.Instance.mReturnBtn.gameObject.SetActive(false);

        SingletonMonoBehaviour<PrefabMgr>.Instance.mGameObjTheater.gameObject.SetActive(false);
        SingletonMonoBehaviour<UIMgr>.Instance.CloseUI<UITheater>();
    }
    public override void OnFadeOutFinished()
    {
    }
    //---------------------------------

    private void OnReturn(SelectableBase sb)
    {
        MModuleFinished = true;
    }

    /// <summary>
    /// A head shake toggles the player controls. A live video ignores shakes.
    /// </summary>
    private void OnShakeHead()
    {
        if (mUITheater.MVideoData.m_PlayType == SceneParameter.PLAYER_LIVING)
        {
            return;
        }

        if (mUITheater.MVideoPlayerPanel.mMain.activeSelf == false)
        {
            mUITheater.MVideoPlayerPanel.ReshowMainNode();

            // Only these four VR scene names move the panel. Other scenes leave it where it was.
            if (mUITheater.MVideoData.getScene(mUITheater.MVideoData.m_SceneType) == "VRPlayer" 
                || mUITheater.MVideoData.getScene(mUITheater.MVideoData.m_SceneType) == "3DLRVRPlayer"
                || mUITheater.MVideoData.getScene(mUITheater.MVideoData.m_SceneType) == "3DUDVRPlayer"
                || mUITheater.MVideoData.getScene(mUITheater.MVideoData.m_SceneType) == "Half3DLRVRPlayer")
            {
                // The panel is placed 3 units from the Cardboard object along the dummy's yaw,
                // with pitch dropped. Roll does not change the forward vector, so with ea.y = 90
                // the offset is (3, 0, 0) whatever ea.z is.
                Vector3 ea = SingletonMonoBehaviour<PrefabMgr>.Instance.mGameObjAdjustCameraDummy.transform.eulerAngles;

                Vector3 dir = Quaternion.Euler(new Vector3(0f, ea.y, ea.z)) * Vector3.forward * 3f;

                mUITheater.MVideoPlayerPanel.transform.position = SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboard.transform.position + dir;
                mUITheater.MVideoPlayerPanel.transform.eulerAngles = new Vector3(0f, ea.y, ea.z);

                mUITheater.MVideoPlayerPanel.transform.localScale = Vector3.one * 0.006f;
            }
        }
        else
        {
            // Hiding the controls also hides the selector dot. Reshowing them above does not turn
            // the dot back on.
            mUITheater.MVideoPlayerPanel.mMain.SetActive(false);

            SingletonMonoBehaviour<PrefabMgr>.Instance.SelecterDot.Show(false);
        }
    }
}
