using UnityEngine;

/// <summary>
/// Gaze-selectable item. A Selector calls Selected when the gaze lands on it, UnSelected when the
/// gaze leaves, and Activated when the dwell time ends.
/// </summary>
public class SelectableBase : MonoBehaviour
{
    public SelectorType selectorType = SelectorType.Normal;
    [SerializeField]//This is for managing in scripts, so there is no warnings
    private bool mCanActivate = true;
    public bool MCanActivate
    { 
        get { 
            return mCanActivate; 
        } 
        set { 
            mCanActivate = value;
        }
    }

    [SerializeField]//This is for managing in scripts, so there is no warnings
    private float mActivateTime = 3;

    public float MActivateTime
    {
        get { return mActivateTime; }
        set { mActivateTime = value; }
    }

    [SerializeField]//This is for managing in scripts, so there is no warnings
    private bool mIsFocused = false;

    public bool IsFocused
    {
        get { return mIsFocused; }
    }

    [SerializeField]//This is for managing in scripts, so there is no warnings
    private bool mIsTriggered = false;

    public bool IsTriggered
    {
        get { return mIsTriggered; }
    }

    /// <summary>
    /// when need zooming the target, set this value
    /// </summary>
    public float zoomValue = 1.3f;
    private Vector3 rawScale = Vector3.one;

    public bool zoomWhenSelect = false;

    public bool mNeedResetCollider = false;
    public float mColliderSizeX = 50.0f;
    public float mColliderSizeY = 50.0f;

    [HideInInspector]
    public Transform mTrans;
    [HideInInspector]
    public RectTransform mRt;

    public event System.Action<SelectableBase> OnSelectedEvent;
    public event System.Action<SelectableBase> OnUnSelectedEvent;
    public event System.Action<SelectableBase> OnActivatedEvent;
    public event System.Action<SelectableBase> OnFocusedEvent;
    public event System.Action<SelectableBase> OnLeaveFocusedEvent;

    protected virtual void Start()
    {
        // A thin trigger box (depth 0.01) lets the gaze raycast hit a flat UI element. A
        // RectTransform is needed unless mNeedResetCollider is set.
        BoxCollider bc = gameObject.AddComponent<BoxCollider>();
        bc.isTrigger = true;
        RectTransform rt = gameObject.GetComponent<RectTransform>();
        if (mNeedResetCollider)
        {
            bc.size = new Vector3(mColliderSizeX, mColliderSizeY, 0.01f);
        }
        else
        {
            bc.size = new Vector3(rt.rect.width, rt.rect.height, 0.01f);
        }
        mTrans = transform;
        mRt = rt;
        // Captured once here. OnSelectorLeaved restores it, so a scale of 1 with zoomValue 1.3
        // goes to 1.3 and back to 1.
        rawScale = transform.localScale;
    }

    public void Selected(Selector s)
    {
        OnSelected(s);
        mIsTriggered = true;
        if (zoomWhenSelect)
        {
            // Scales from the size captured in Start, so a selection that was never unselected
            // does not compound to 1.69 and beyond.
            transform.localScale = rawScale * zoomValue;
        }
        if (null != OnSelectedEvent)
            OnSelectedEvent(this);
    }

    public void UnSelected(Selector s)
    {
        OnUnSelected(s);
        // Leaving also clears focus, the trigger flag and the zoom.
        OnSelectorLeaved(s);

        if (null != OnUnSelectedEvent)
            OnUnSelectedEvent(this);
    }

    public void Activated(Selector s)
    {

        OnActivated(s);
        // Only Focused items record focus on activation.
        if (selectorType == SelectorType.Focused)
        {
            OnSelectorFocused(s);
        }


        if (null != OnActivatedEvent)
            OnActivatedEvent(this);
    }

    public void OnSelectorFocused(Selector s)
    {
        mIsFocused = true;
    }

    public void OnSelectorLeaved(Selector s)
    {
        mIsFocused = false;
        mIsTriggered = false;
        transform.localScale = rawScale;
    }

    protected virtual void OnSelected(Selector s)
    {

    }

    protected virtual void OnUnSelected(Selector s)
    {

    }

    protected virtual void OnActivated(Selector s)
    {

    }
}
