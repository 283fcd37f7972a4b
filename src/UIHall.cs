/*
 * Drives the hall screen. OnStart wires selection and activation events from the film items and
 * the two eye-mode buttons. The mode buttons' tint and colliders are kept in step with the camera
 * type, and each choice is broadcast as a global event. Activating a film's play button hands its
 * data to the current HallModule once the network state allows it. Tip fades run as coroutines
 * whose handles are kept so they can be stopped or restarted, and Update refreshes the clock label
 * every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class UIHall : UIViewBase
{
    public SelectableBase mEyes;
    public SelectableBase mSingleEye;
    public GameObject SwitchEyeTips;
    public GameObject WifiTips;
    public CanvasGroup NoNetTips;
    public SelectableBase mWifiOk;
    public SelectableBase mWifiCancel;
    public UnityEngine.UI.Text mTime;

    /// <summary>
    /// Tint for the active mode button; the other button is set to white.
    /// </summary>
    private Color32 mSelectedColor = new Color32(49, 165, 248, 255);
    /// <summary>
    /// Each entry's selection and play-button activation are subscribed in OnStart. The index
    /// arguments of SetHallItemData and SetHallItemImg refer to positions in this list.
    /// </summary>
    public List<HallItem> mHallItems = new List<HallItem>();

    private Coroutine mSwitchEyeTipsCo;
    private Coroutine mNoNetTipsCo;

    private void Awake()
    {
        WifiTips.SetActive(false);
        NoNetTips.gameObject.SetActive(false);
    }

    public override void OnStart()
    {
        for (int i = 0; i < mHallItems.Count; i++)
        {
            mHallItems[i].OnSelectedEvent += OnItemSelected;
            mHallItems[i].mPlay.OnActivatedEvent += OnItemActivated;
        }
        mWifiOk.OnActivatedEvent += OnWifiOk;
        mWifiCancel.OnActivatedEvent += OnWifiCancel;

        mEyes.OnActivatedEvent += OnEyesActivated;
        mSingleEye.OnActivatedEvent += OnSingleEyeActivated;
        mSingleEye.OnSelectedEvent += OnSingleEyeSelected;
        mSingleEye.OnUnSelectedEvent += OnSingleEyeUnSelected;

        // Both mode buttons are shown. The colliders are set half a second later, after the
        // button's own start-up has run.
        mEyes.gameObject.SetActive(true);
        mSingleEye.gameObject.SetActive(true);
        StartCoroutine("DelayEnableCollider");
    }

    IEnumerator DelayEnableCollider()
    {
        yield return new WaitForSeconds(0.5f);

        // The null checks let buttons without a BoxCollider pass. The result matches
        // OnEyesActivated: the double-mode button cannot be hit again while it is active.
        if (mEyes.GetComponent<BoxCollider>() != null)
        {
            mEyes.GetComponent<BoxCollider>().enabled = false;
        }

        if (mSingleEye.GetComponent<BoxCollider>() != null)
        {
            mSingleEye.GetComponent<BoxCollider>().enabled = true;
        }
    }

    void OnEnable()
    {
        // Restores the highlight from the app's camera type every time the view is enabled. Any
        // other camera type leaves the buttons unchanged, and single mode still goes through the
        // two-second delay.
        if (AppMain.Instance.mCameraType == CameraType.CT_Double)
        {
            OnEyesActivated(mEyes);
        }
        else if (AppMain.Instance.mCameraType == CameraType.CT_Single)
        {
            OnSingleEyeActivated(mSingleEye);
        }
    }

    private void OnEyesActivated(SelectableBase s)
    {
        mEyes.GetComponent<CanvasRenderer>().SetColor(mSelectedColor);
        mSingleEye.GetComponent<CanvasRenderer>().SetColor(Color.white);

        // Disabling the active button's collider prevents re-activating the mode that is already
        // chosen, while enabling the other button's collider allows switching back.
        if (mEyes.GetComponent<BoxCollider>() != null)
        {
            mEyes.GetComponent<BoxCollider>().enabled = false;
        }

        if (mSingleEye.GetComponent<BoxCollider>() != null)
        {
            mSingleEye.GetComponent<BoxCollider>().enabled = true;
        }

        GlobalEventMgr.Instance.FireEvent(GlobalEventList.SelectEyeModule, CameraType.CT_Double);

        MtaMgr.TrackCustomKVEventDefaultParam("EnableVRMode");
    }

    private void OnSingleEyeActivated(SelectableBase s)
    {
        // Single mode is applied only after SwitchEyeCo waits two seconds, while the tip started
        // on selection is showing.
        StartCoroutine(SwitchEyeCo());
    }

    IEnumerator SwitchEyeCo()
    {
        yield return new WaitForSeconds(2);

        mEyes.GetComponent<CanvasRenderer>().SetColor(Color.white);
        mSingleEye.GetComponent<CanvasRenderer>().SetColor(mSelectedColor);

        GlobalEventMgr.Instance.FireEvent(GlobalEventList.SelectEyeModule, CameraType.CT_Single);

        // Unlike DelayEnableCollider, there is no null check here, so both buttons are expected to
        // carry a BoxCollider.
        mEyes.GetComponent<BoxCollider>().enabled = true;
        mSingleEye.GetComponent<BoxCollider>().enabled = false;

        SwitchEyeTips.SetActive(false);
    }

    private void OnSingleEyeSelected(SelectableBase s)
    {
        // The handle is kept so OnSingleEyeUnSelected can stop the fade partway through.
        mSwitchEyeTipsCo = StartCoroutine(SwitchEyeTipsCo());
    }

    IEnumerator SwitchEyeTipsCo()
    {
        SwitchEyeTips.SetActive(true);
        CanvasRenderer[] renders = SwitchEyeTips.GetComponentsInChildren<CanvasRenderer>();
        float alpha = 0.0f;
        while (true)
        {
            // Alpha rises by frame time, so the fade-in takes about one second. The last value set
            // may slightly exceed 1.
            alpha += Time.deltaTime;
            for (int i = 0; i < renders.Length; i++)
            {
                renders[i].SetAlpha(alpha);
            }
            if (alpha >= 1f)
            {
                break;
            }
            yield return null;
        }
    }

    private void OnSingleEyeUnSelected(SelectableBase s)
    {
        if (mSwitchEyeTipsCo != null)
        {
            // Stopping leaves the renderers at whatever alpha they had reached. The next selection
            // restarts the fade from 0.
            StopCoroutine(mSwitchEyeTipsCo);
            mSwitchEyeTipsCo = null;
        }
        SwitchEyeTips.SetActive(false);
    }

    /// <summary>
    /// 设置影片条目，影片名，影片背景
    /// </summary>
    /// <param name="index"></param>
    /// <param name="sp"></param>
    public void SetHallItemData(int index, SceneParameter sp)
    {
        // The index must be within mHallItems. The image fades to full opacity over 0.5 s
        // regardless of time scale.
        HallItem item = mHallItems[index];
        item.mTitle.text = sp.m_Title;
        item.mItemData = sp;
        item.mImage.CrossFadeAlpha(1, 0.5f, true);
    }

    public void SetHallItemImg(int index, Texture tex)
    {
        HallItem item = mHallItems[index];
        item.mImage.gameObject.SetActive(true);
        RectTransform rt = item.mImage.rectTransform;
        // Sizes the image to the item's mRt rectangle so the texture fills the item.
        rt.sizeDelta = new Vector2(item.mRt.rect.width, item.mRt.rect.height);
        item.mImage.texture = tex;
    }
    /// <summary>
    /// 根据HallItem获取下标
    /// </summary>
    /// <param name="hi"></param>
    /// <returns></returns>
    public int GetIndexByItem(HallItem hi)
    {
        for (int i = 0; i < mHallItems.Count; i++)
        {
            if (hi == mHallItems[i])
            {
                return i;
            }
        }
        // Returns -1 when the item is not in the list.
        return -1;
    }

    private void OnItemSelected(SelectableBase sb)
    {
        // Resets the play image of every other item. If the sender is not a HallItem, the cast
        // gives null and all items are reset.
        HallItem item = sb as HallItem;
        for (int i = 0; i < mHallItems.Count; i++)
        {
            if (mHallItems[i] != item)
            {
                mHallItems[i].ResetPlayImage();
            }
        }
    }

    private void OnItemActivated(SelectableBase sb)
    {
        // The sender is expected to be a SelectableSprite linked to an item. That item is
        // remembered in _HallItem so the Wi-Fi prompt's OK can use it later.
        SelectableSprite s = sb as SelectableSprite;
        HallItem hi = s.mRalatedHallItem;
        if (hi != null)
        {
            _HallItem = hi;
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                ShowNoNetTips();
            }
            // With no network the hall stays. On mobile data the theater is entered only after the
            // user confirms in the prompt.
            else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                WifiTips.SetActive(true);
            }
            else
            {
                // Any other reachable connection proceeds straight to the theater parameter.
                this.OnWifiOk();
            }
        }
    }

    void OnWifiOk(SelectableBase s)
    {
        WifiTips.SetActive(false);
        this.OnWifiOk();
    }

    void OnWifiCancel(SelectableBase s)
    {
        WifiTips.SetActive(false);
    }

    /// <summary>
    /// Shared by the direct path and the prompt's OK. The current module must be a HallModule,
    /// since the cast yields null otherwise.
    /// </summary>
    void OnWifiOk()
    {
        if (_HallItem == null)
        {
            return;
        }
        HallModule md = ModuleMgr.Instance.MCurModule as HallModule;
        LogUtil.e("" + ModuleMgr.Instance.MCurModule);
        md.MGoToTheaterParam = _HallItem.mItemData;
    }

    /// <summary>
    /// The last activated item. While it is null, OnWifiOk returns early.
    /// </summary>
    private HallItem _HallItem;

    public void ShowNoNetTips()
    {
        // Stops any running fade first, so that two coroutines never set the alpha at the same
        // time.
        if (mNoNetTipsCo != null)
        {
            StopCoroutine(mNoNetTipsCo);
        }
        mNoNetTipsCo = StartCoroutine(NoNetTipsCo());
    }

    IEnumerator NoNetTipsCo()
    {
        NoNetTips.gameObject.SetActive(true);
        // Counts down from 3 seconds, and alpha / 3 maps that to full to zero opacity. For
        // example, after 1.5 s the opacity is 0.5, and the tip hides once the count drops below
        // zero.
        float alpha = 3f;
        while (true)
        {
            alpha -= Time.deltaTime;
            NoNetTips.alpha = alpha / 3.0f;
            if (alpha < 0f)
                break;
            yield return null;
        }
        NoNetTips.gameObject.SetActive(false);
    }

    void Update()
    {
        DateTime now = DateTime.Now;
        // The d2 format pads to two digits, so 9 hours and 5 minutes shows as "09:05".
        mTime.text = string.Format("{0:d2}:{1:d2}", now.Hour, now.Minute);
    }
}
