/*
 * Casts a ray every frame from the head object along this object's forward direction against the
 * UI layer, and runs a look-to-activate cycle on the SelectableBase it hits. When the ray reaches
 * a different collider, the previous target is reset first; the new one becomes the single entry
 * of mSelectedObjects, is selected, and a CountDown coroutine drives the on-screen timer until the
 * target's activation time runs out, then activates it. When the ray hits nothing, the current
 * target is unselected and the list emptied. The pointer turns red while hovering an activatable
 * target and yellow otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// This script allow you to interact with in-game objects simply by looking at them.
/// </summary>

public class Selector : MonoBehaviour {

    public RaycastHit mHit;
    public List<GameObject> mSelectedObjects = new List<GameObject>();

    [HideInInspector]
    public bool mOnButton;

    public Color mColorOnHover = Color.red;
    public float mRayLength = 2.0f;

    public float mGazeTime = 3;

    private GameObject mCurrentGameObject;
    private SelectableBase mCurrentSelectable;
    private Vector3 mForward;

    private Transform mTrans;
    private Renderer mRenderer;

    private LayerMask mLayeMask;

    void Start()
    {
        mIsShow = true;
        // Mask holding only the layer named UI, used to filter the raycast.
        mLayeMask = 1 << LayerMask.NameToLayer("UI");
        mOnButton = false;
        mTrans = transform;
        mRenderer = GetComponent<Renderer>();
        SetSelectorNormal();
    }

    void Update()
    {
        // Only the direction comes from this transform; the ray origin is the head object's
        // position.
        mForward = mTrans.TransformDirection(Vector3.forward);
        CastRay(mForward);
    }

    private void ResetOtherAsSelected()
    {
        // Stopping by name works because CountDown is also started by name in DoHit.
        StopCoroutine("CountDown");
        mOnButton = false;
        UIMgr.Instance.MSelectorTimer.ResetTimer();
        if (mCurrentSelectable != null)
        {
            // Only Normal targets are unselected when the gaze moves to another object, unlike
            // ResetSelectEmpty, which unselects any type; Show restores the visibility saved in
            // DoHit.
            if (mCurrentSelectable.selectorType == SelectorType.Normal) {
                mCurrentSelectable.UnSelected(this);            
            }
            Show(mIsShow);
        }
        SetSelectorNormal();
        mCurrentGameObject = null;
        mCurrentSelectable = null;
        // Emptying the one-slot list lets the next hit register a target again.
        if (mSelectedObjects.Count > 0)
        {
            mSelectedObjects.RemoveAt(0);
        }
    }

    private void ResetSelectEmpty()
    {
        StopCoroutine("CountDown");
        mOnButton = false;
        UIMgr.Instance.MSelectorTimer.ResetTimer();
        if (mCurrentSelectable != null)
        {
            mCurrentSelectable.UnSelected(this);
            Show(mIsShow);
        }
        SetSelectorNormal();
        mCurrentGameObject = null;
        mCurrentSelectable = null;
        if (mSelectedObjects.Count > 0)
        {
            mSelectedObjects.RemoveAt(0);
        }
    }
    /// <summary>
    /// RayCast to detect if there is a button under the gazePointer object
    /// </summary>
    private void CastRay(Vector3 fwd) {
        if (Physics.Raycast(PrefabMgr.Instance.mCardboardHead.transform.position, fwd, out mHit, 1000, mLayeMask.value))
        {
            if (mCurrentGameObject != mHit.collider.gameObject)
            {
                ResetOtherAsSelected();
            }
            
            mOnButton = true;
            mCurrentGameObject = mHit.collider.gameObject;
            // The list acts as a one-slot guard, so Selected and the countdown start once per gaze
            // rather than every frame.
            if (mSelectedObjects.Count < 1)
            {
                mSelectedObjects.Add(mCurrentGameObject);
                mCurrentSelectable = mSelectedObjects[0].GetComponent<SelectableBase>();
                DoHit(mHit, mCurrentSelectable);
           
            }
        }
        else
        {        
            if (mSelectedObjects.Count > 0)
            {
                ResetSelectEmpty();
            }
        }
    }

    private void DoHit(RaycastHit hitInfo, SelectableBase sb)
    {
        // A target that cannot activate is dropped from the list, so each later frame on it
        // retries DoHit until MCanActivate becomes true.
        if (sb.MCanActivate)
        {
            // Saves the renderer state before it is forced on below, so resets can restore it.
            mIsShow = mRenderer.enabled;
            SetSelectorHover();
            UIMgr.Instance.MSelectorTimer.ShowTimer(mCurrentSelectable);
            sb.Selected(this);

            StartCoroutine("CountDown");
            mRenderer.enabled = true;
            
        }
        else
        {
            SetSelectorNormal();
            if (mSelectedObjects.Count > 0)
            {
                mSelectedObjects.RemoveAt(0);
            }
        }
    }

    private void SetSelectorHover() {
        mRenderer.material.SetColor("_Color", Color.red);
    }

    private void SetSelectorNormal() {
        mRenderer.material.SetColor("_Color", Color.yellow);
    }

    IEnumerator CountDown()
    {
        if (mCurrentSelectable.selectorType == SelectorType.HallItem)
        {            
            StopCoroutine("CountDown");
            yield return true;            
        }
        if (mCurrentSelectable != null)
        {
            mGazeTime = mCurrentSelectable.MActivateTime;
        }

        // The fraction passed to RunTimer falls from 1 toward 0, e.g. with a time of 3 it is about
        // 0.5 once 1.5 seconds have passed.
        var deltaTime = mGazeTime;

        while (deltaTime > 0)
        {
            UIMgr.Instance.MSelectorTimer.RunTimer(mCurrentSelectable, deltaTime / mGazeTime);
            deltaTime -= TimeMgr.GetDeltaTime();
            yield return 0;
        }
        UIMgr.Instance.MSelectorTimer.ResetTimer();
        // A Focused target also marks itself focused inside Activated.
        mCurrentSelectable.Activated(this);
    }

    /// <summary>
    /// Renderer visibility from before the last hover, restored when a target is reset.
    /// </summary>
    private bool mIsShow = false;
    public void Show(bool b) {
        mRenderer.enabled = b;
    }
}
