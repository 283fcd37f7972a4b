/*
 * Owns the app's modules as components on its own GameObject and switches between them. Init
 * registers the four modules, has each describe its transitions and set its variables, then starts
 * a loop. At each frame end, the loop asks the current module for a transition and, if it gets
 * one, runs ChangeToModule. That method exits the current module, waits one second and enters the
 * target. The same loop drives the adjust-camera button. A head shake places and shows the button,
 * and a countdown hides it again unless it is being selected or has been forced visible.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Utils;

public class ModuleMgr : SingletonMonoBehaviour<ModuleMgr>
{
    [SerializeField]
    private ModuleBase mCurModule;

    private bool mForceToShowAdjustCameraBtn;

    /// <summary>
    /// Countdown value in seconds restored on head shake, select and unselect; the button hides
    /// when mAdjustCameraBtnDisappearTime drops below zero.
    /// </summary>
    private float mAdjustCameraBtnDisappearTimeConst = 6f;
    private float mAdjustCameraBtnDisappearTime = 2f;
    private bool mSelectingAdjustCameraBtn = false;
    
    private List<ModuleBase> mAllModule = new List<ModuleBase>();
    public ModuleBase MCurModule
    {
        get
        {
            return mCurModule;
        }
    }

    void RegistAllModule()
    {
        RegistModule<InitModule>();
        RegistModule<GuideModule>();
        RegistModule<TheaterModule>();
        RegistModule<HallModule>();
    }

    void ResetAllCondition()
    {

    }

    protected ModuleBase RegistModule<T>() where T : ModuleBase
    {
        // If a T component already exists it is returned as is, without being added to mAllModule
        // or given a manager and name, so Init would skip it.
        ModuleBase module = gameObject.GetComponent<T>();
        if (module == null)
        {
            module = gameObject.AddComponent<T>();
            module.MModuleMgr = this;
            // IsCurModule<T> compares against this same typeof(T) string.
            module.MModuleName = typeof(T).ToString();
            mAllModule.Add(module);
            return module;
        }
        else
        {
            return module;
        }
    }

    public ModuleBase GetModule<T>() where T : ModuleBase
    {
        ModuleBase module = gameObject.GetComponent<T>();
        return module;
    }

    /// <summary>
    /// Switches immediately with no delay and passes a null transition; nothing happens if the T
    /// component is missing.
    /// </summary>
    public void ForceChangeToModule<T>() where T : ModuleBase
    {
        ModuleBase module = gameObject.GetComponent<T>();
        if (module != null)
        {
            if (MCurModule != null)
            {
                MCurModule.OnExit(module);
            }
            module.OnEnter(MCurModule, null);
            mCurModule = module;
        }
    }

    protected virtual void ChangeToModule(TransitionBase t)
    {
        // Nothing happens while there is no current module; use ForceChangeToModule to set the
        // first one.
        if (MCurModule != null)
        {
            MCurModule.OnExit(t.MTargetModules);
            MCurModule.MModuleFinished = false;
            StartCoroutine(ChangeToModuleCo(t));
        }
    }

    /// <summary>
    /// During this one-second wait mCurModule still refers to the exiting module, and UpdateCo
    /// keeps polling it.
    /// </summary>
    IEnumerator ChangeToModuleCo(TransitionBase t)
    {
        yield return new WaitForSeconds(1f);
        t.MTargetModules.OnEnter(MCurModule, t);
        mCurModule = t.MTargetModules;

    }

    public bool IsCurModule<T>() where T : ModuleBase
    {
        if (MCurModule == null)
        {
            return false;
        }

        string type = typeof(T).ToString();

        if (type == MCurModule.MModuleName)
        {
            return true;
        }

        return false;
    }

    public bool IsCurModule(string stateName)
    {
        if (MCurModule == null)
        {
            return false;
        }

        if (stateName.Equals(MCurModule.MModuleName))
        {
            return true;
        }

        return false;
    }

    public void Init()
    {
        // Registration must come first, since the loop below walks mAllModule.
        RegistAllModule();
        for (int i = 0; i < mAllModule.Count; i++)
        {
            ModuleBase mPeekModule = mAllModule[i];
            mPeekModule.DescriptTransition();
            mPeekModule.SetVar();
        }

        UIMgr.Instance.mAdjustCameraBtn.OnSelectedEvent += OnSelectAdjustCameraBtn;
        UIMgr.Instance.mAdjustCameraBtn.OnUnSelectedEvent += OnUnSelectAdjustCameraBtn;
        UIMgr.Instance.mAdjustCameraBtn.OnActivatedEvent += OnActivatedAdjustCameraBtn;
        UIMgr.Instance.mAdjustCameraBtn.gameObject.SetActive(false);
        StartCoroutine(UpdateCo());
    }

    IEnumerator UpdateCo()
    {
        yield return new WaitForEndOfFrame();
        // The pose recognizer subscription is made only after the first frame end.
        ComponentMgr.Instance.MPoseRecognizer.OnShakeHead += OnShakeHead;

        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (mCurModule != null)
            {
                TransitionBase tb = MCurModule.CheckCondition();
                if (tb != null)
                {
                    ChangeToModule(tb);
                }
            }
            ResetAllCondition();
            UpdateAdjustCameraBtn();
        }
    }

    public void ForceToShowAdjustCameraBtn()
    {
        mForceToShowAdjustCameraBtn = true;
        UIMgr.Instance.mAdjustCameraBtn.gameObject.SetActive(true);
    }

    void UpdateAdjustCameraBtn()
    {
        // The timer is not clamped and keeps falling below zero. Example: after a head shake it is
        // 6, so after six seconds without selection or force the button is hidden.
        mAdjustCameraBtnDisappearTime -= TimeMgr.GetDeltaTime();
        if (mAdjustCameraBtnDisappearTime < 0
         && mSelectingAdjustCameraBtn == false
         && mForceToShowAdjustCameraBtn == false)
        {
            UIMgr.Instance.mAdjustCameraBtn.gameObject.SetActive(false);
        }
    }

    void OnSelectAdjustCameraBtn(SelectableBase sb)
    {
        mSelectingAdjustCameraBtn = true;
        mAdjustCameraBtnDisappearTime = mAdjustCameraBtnDisappearTimeConst;
    }

    void OnUnSelectAdjustCameraBtn(SelectableBase sb)
    {
        mSelectingAdjustCameraBtn = false;
        // Leaving the button gives it a fresh six seconds before it hides.
        mAdjustCameraBtnDisappearTime = mAdjustCameraBtnDisappearTimeConst;
    }

    void OnActivatedAdjustCameraBtn(SelectableBase sb)
    {
        // Clears the force set by ForceToShowAdjustCameraBtn, so the countdown can hide the button
        // again.
        mForceToShowAdjustCameraBtn = false;
        PrefabMgr.Instance.mCardboard.Recenter();
        MtaMgr.TrackCustomKVEventDefaultParam("ResetView");
    }

    void OnShakeHead()
    {
        // Head shakes are ignored entirely while InitModule is current.
        if (IsCurModule<InitModule>()) return;
        if (!UIMgr.Instance.mAdjustCameraBtn.gameObject.activeSelf)
        {
            mAdjustCameraBtnDisappearTime = mAdjustCameraBtnDisappearTimeConst;

            Vector3 camDir = PrefabMgr.Instance.mGameObjAdjustCameraDummy.transform.eulerAngles;
            // The offset is 4.5 units along the dummy's yaw, tilted 20 degrees upward by the -20
            // pitch.
            Vector3 vec = Quaternion.Euler(new Vector3(-20f, camDir.y, camDir.z)) * (Vector3.forward * 4.5f);
            UIMgr.Instance.mAdjustCameraBtn.transform.position = PrefabMgr.Instance.mCardboard.transform.position + vec;
            UIMgr.Instance.mAdjustCameraBtn.transform.eulerAngles = new Vector3(0f, camDir.y, camDir.z);

            // In GuideModule the button is only positioned here; GuideModule shows it through
            // ForceToShowAdjustCameraBtn.
            if (IsCurModule<GuideModule>()) return;
            UIMgr.Instance.mAdjustCameraBtn.gameObject.SetActive(true);
        }
    }


}
