using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 视图基类
/// </summary>
public class UIViewBase : MonoBehaviour
{
    /// <summary>
    /// 视图类型
    /// </summary>
    [SerializeField]
    private ViewType mViewType;

    /// <summary>
    /// Set in the Inspector and read-only at runtime.
    /// </summary>
    public ViewType MViewType
    {
        get { return mViewType; }
    }

    /// <summary>
    /// Show and Hide only toggle activation, so OnShow and OnHide run through these hooks;
    /// overrides must call base to keep them.
    /// </summary>
    protected virtual void OnEnable()
    {
        OnShow();
    }
    protected virtual void OnDisable()
    {
        OnHide();
    }

    /// <summary>
    /// Unity calls Start once, after the first OnEnable, so OnStart always follows the first
    /// OnShow.
    /// </summary>
    protected virtual void Start()
    {
        OnStart();
    }

    virtual public void OnShow()
    {

    }
    virtual public void OnHide()
    {

    }
    virtual public void OnStart()
    {

    }
    /// <summary>
    /// 视图类型
    /// </summary>
    public enum ViewType
    {
        /// <summary>
        /// 普通视图
        /// </summary>
        VT_NORMAL,
        /// <summary>
        /// 场景界面
        /// </summary>
        VT_SCREEN,
        /// <summary>
        /// 弹出框
        /// </summary>
        VT_POPUP,
        /// <summary>
        /// 新手引导
        /// </summary>
        VT_GUIDE,
        /// <summary>
        /// 加载界面
        /// </summary>
        VI_LOADING,
        /// <summary>
        /// 文字提示
        /// </summary>
        VI_TOPTEXT
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 界面是否可见
    /// </summary>
    /// <returns></returns>
    public bool IsVisible()
    {
        // activeSelf ignores parents, so this returns true even when an inactive parent hides the
        // view.
        return gameObject.activeSelf;
    }

}
