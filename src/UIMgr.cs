/*
 * Keeps one instance of each UI view type under a single root object, cached by type in
 * mAllUIList. CreateUI loads and places a view or reactivates the cached one. OpenUI shows an
 * already created view and hides the previous current one. CloseUI hides or destroys a view.
 * mCurShowUI tracks only what OpenUI last showed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utils;

//UI管理器
public class UIMgr : SingletonMonoBehaviour<UIMgr>
{
    /// <summary>
    /// 当前显示的UI
    /// </summary>
    [HideInInspector]
    public UIViewBase mCurShowUI;

    /// <summary>
    /// 已开启的所有UI
    /// </summary>
    [HideInInspector]
    public Dictionary<Type, UIViewBase> mAllUIList = new Dictionary<Type, UIViewBase>();

    private GameObject mUIRootObj;

    public GameObject MUIRootObj
    {
        get { return mUIRootObj; }
        set { mUIRootObj = value; }
    }

    private SelectorTimer mSelectorTimer;

    public SelectorTimer MSelectorTimer
    {
        get { return mSelectorTimer; }
        set { mSelectorTimer = value; }
    }

    public SelectableSprite mAdjustCameraBtn;
    public SelectableSprite mReturnBtn;

    /// <summary>
    /// Starting with empty delegates lets OpenUI invoke OnUIOpened without a null check when
    /// nothing is subscribed.
    /// </summary>
    public System.Action<UIViewBase> OnUIOpened = delegate (UIViewBase a) { };
    public System.Action<UIViewBase> OnUIClosed = delegate (UIViewBase a) { };

    /// <summary>
    /// Replaces the root that Awake set to this object with the root loaded by ResMgr.
    /// </summary>
    public static void CreateUIMgr()
    {
        Instance.MUIRootObj = SingletonMonoBehaviour<ResMgr>.Instance.LoadUIRoot();
    }

    void Awake()
    {
        Instance.MUIRootObj = this.gameObject;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Types never created report as not visible rather than throwing.
    /// </summary>
    public bool IsVisable<T>()
    {
        Type t = typeof(T);
        if (mAllUIList.ContainsKey(t))
        {
            return mAllUIList[t].IsVisible();
        }

        return false;
    }

    public bool IsVisable(Type type)
    {
        if (mAllUIList.ContainsKey(type))
        {
            return mAllUIList[type].IsVisible();
        }
        return false;
    }

    /// <summary>
    /// 获取UI
    /// </summary>
    public UIViewBase GetUI<T>() where T : UIViewBase
    {
        Type t = typeof(T);
        if (mAllUIList.ContainsKey(t))
        {
            return mAllUIList[t];
        }
        
        return null;
    }

    /// <summary>
    /// 创建UI
    /// </summary>
    public T CreateUI<T>() where T : UIViewBase
    {
        // The as cast gives null if creation fails or if the prefab's view is not a T.
        return CreateUI(typeof(T)) as T;
    }

    public UIViewBase CreateUI(Type type)
    {
        // A cached view is only reactivated. It is not reloaded or repositioned.
        if (mAllUIList.ContainsKey(type))
        {
            mAllUIList[type].gameObject.SetActive(true);
            return mAllUIList[type];
        }

        // The prefab path is ResMgr.UIPrefabsPath followed by the full type name, so prefab names
        // must match class names.
        string name = type.ToString();

        UnityEngine.Object obj = SingletonMonoBehaviour<ResMgr>.Instance.LoadRes(ResMgr.UIPrefabsPath + name);
        if (obj == null)
        {
            LogUtil.e("ERROR  CreateUI:" + name);
            return null;
        }

        GameObject go = GameObject.Instantiate(obj) as GameObject;
        UIViewBase ui_base = go.GetComponent<UIViewBase>();

        RectTransform trans = go.GetComponent<RectTransform>();

        trans.SetParent(MUIRootObj.transform);
        // Zero offsets stretch the view to fill the root's rect. Local position, rotation and
        // scale are then reset.
        trans.offsetMin = Vector2.zero;
        trans.offsetMax = Vector2.zero;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;

        mAllUIList.Add(type, ui_base);
        return ui_base;
    }

    public UIViewBase OpenUI<T>() where T : UIViewBase
    {
        Type t = typeof(T);

        return OpenUI(t);
    }

    public UIViewBase OpenUI(Type type)
    {
        UIViewBase ui;

        if (mAllUIList.ContainsKey(type))
        {
            ui = mAllUIList[type];
        }
        else
        {
            // OpenUI never creates a view: CreateUI must run first, or this returns null.
            LogUtil.e("Should Create it firstly !!" + type.ToString());
            return null;
        }

        // Reopening the current view shows it again and still fires OnUIOpened.
        if (mCurShowUI != null && ui != mCurShowUI)
        {
            mCurShowUI.Hide();
        }

        ui.Show();
        mCurShowUI = ui;
        OnUIOpened(ui);

        return ui;
    }

    public void CloseUI<T>(bool destroy = false) where T : UIViewBase
    {
        Type type = typeof(T);

        CloseUI(type, destroy);
    }

    public void CloseUI(Type type, bool destroy)
    {
        // The current view is cleared only on an exact type match.
        if (mCurShowUI != null && mCurShowUI.GetType() == type)
        {
            mCurShowUI = null;
        }

        if (mAllUIList.ContainsKey(type))
        {
            // Without destroy the view stays cached, and a later CreateUI reactivates it. With
            // destroy, the next CreateUI loads a fresh copy.
            if (destroy)
            {
                Destroy(mAllUIList[type].gameObject);
                mAllUIList.Remove(type);
            }
            else
                mAllUIList[type].Hide();
        }
    }
}
