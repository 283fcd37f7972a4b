/*
 * Runs a five-step head-tracking tutorial as one module and reports each step to analytics. A
 * coroutine waits a few frames and then creates the guide UI. Each step's finish handler advances
 * mCurrentStep, swaps which step panel is visible, detaches its own trigger and attaches the next
 * one. The triggers are, in order, a UI event, a head shake, a video play event, the adjust-camera
 * button and the return button. The last step saves FinishedStep to PlayerPrefs and sets
 * MModuleFinished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Utils;

public class GuideModule : ModuleBase
{
    /// <summary>
    /// PlayerPrefs key; OnStep5Finished stores (int)GuideState.FinishedStep under it.
    /// </summary>
    public const string KeyGuideState = "key_guidestate";

    /// <summary>
    /// Each step handler sets this before calling OnCurrentStepFinished, which sends it to
    /// analytics.
    /// </summary>
    private GuideState mCurrentStep;
    private UIGuide mUIGuide;
    public GuideState CurrentStep
    {
        get
        {
            return mCurrentStep;
        }
        set
        {
            mCurrentStep = value;
        }
    }

    public override void DescriptTransition()
    {
        // HallModule is the only destination this module declares.
        AddTransition<GuideToHallTS, HallModule>();
    }

    public override void OnEnter(ModuleBase prevModule, TransitionBase tb)
    {
        base.OnEnter(prevModule, tb);
        
        // The guide UI is created inside the coroutine, not here, so it exists only after the
        // frame waits in UpdateCo.
        StartCoroutine(UpdateCo());
    }

    public override void OnFadeInFinished()
    {

    }

    /// <summary>
    /// mUIGuide is assigned in UpdateCo, so the unsubscribe lines below expect that coroutine to
    /// have run.
    /// </summary>
    public override void OnExit(ModuleBase nextModule)
    {
        Utils.LogUtil.i("leave guide module");
        UIMgr.Instance.CloseUI<UIGuide>(false);

        PrefabMgr.Instance.mGameObjTheater.gameObject.SetActive(false);
        mUIGuide.OnStep1Finished -= OnStep1Finished;
        mUIGuide.OnStep2Finished -= OnStep2Finished;
    }

    public override void OnFadeOutFinished()
    {

    }


    IEnumerator UpdateCo()
    {
        // Four end-of-frame waits pass before the guide UI is created.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        mUIGuide = UIMgr.Instance.CreateUI<UIGuide>();
        mUIGuide.OnStep1Finished += OnStep1Finished;

        mCurrentStep = GuideState.Step1;
        ShowStep1UI();
    }
    
    void ShowStep1UI()
    {
        // The parent of each step text is toggled, so the whole panel around the text shows or
        // hides.
        mUIGuide.mStep1Text.transform.parent.gameObject.SetActive(true);
        mUIGuide.mStep1Button.gameObject.SetActive(true);
    }

    void OnStep1Finished()
    {

        LogUtil.w("step 1 over");

        mCurrentStep = GuideState.Step2;
        PrefabMgr.Instance.mGameObjScreenPlane.gameObject.SetActive(true);
        // The cardboard rig moves to the 2D-screen position before the theater is shown, so the
        // video is seen from that spot.
        PrefabMgr.Instance.mCardboard.transform.position = PrefabMgr.Instance.mCardboardPos.SCENE_2DSCREEN_POS;
        PrefabMgr.Instance.mGameObjTheater.gameObject.SetActive(true);

        SceneParameter param = new SceneParameter();
        param.m_VID = "j0144p4soul";
        param.m_SceneType = MediaPlayerType.GUIDE_THEATER;
        // Only loads the guide video; playback starts in DelayPlay once the player reports it is
        // ready.
        mUIGuide.MVideoPlayerPanel.Load(param);

        StartCoroutine(DelayPlay());
        
    }

    IEnumerator DelayPlay()
    {
        // Polls once per frame until the player is READY or PLAYING; there is no timeout, so this
        // waits for as long as neither state is reached.
        while (true)
        {
            if (mUIGuide.MVideoPlayerPanel.GetCurState() == MediaPlayerState.READY
             || mUIGuide.MVideoPlayerPanel.GetCurState() == MediaPlayerState.PLAYING)
            {
                break;
            }
            yield return 0;
        }
        // Plays for one second and then pauses, leaving a still frame while the guide waits for a
        // head shake.
        mUIGuide.MVideoPlayerPanel.Play();
        yield return new WaitForSeconds(1f);
        mUIGuide.MVideoPlayerPanel.Pause();

        // A head shake ends step 2, and OnStep2Finished removes this subscription itself.
        ComponentMgr.Instance.MPoseRecognizer.OnShakeHead += OnStep2Finished;

        mUIGuide.mStep1Text.transform.parent.gameObject.SetActive(false);
        mUIGuide.mStep2Text.transform.parent.gameObject.SetActive(true);

        mUIGuide.mStep1Button.gameObject.SetActive(false);

        // mCurrentStep is already Step2 here, so Step2 is reported.
        OnCurrentStepFinished();
    }

    void OnStep2Finished()
    {
        LogUtil.w("step 2 over");

        mCurrentStep = GuideState.Step3;

        ComponentMgr.Instance.MPoseRecognizer.OnShakeHead -= OnStep2Finished;

        // Flips the player's main panel: it is shown if hidden and hidden if shown.
        if (!mUIGuide.MVideoPlayerPanel.mMain.activeSelf)
        {
            mUIGuide.MVideoPlayerPanel.mMain.SetActive(true);
        }
        else
        {
            mUIGuide.MVideoPlayerPanel.mMain.SetActive(false);
        }

        mUIGuide.mStep2Text.transform.parent.gameObject.SetActive(false);
        mUIGuide.mStep3Text.transform.parent.gameObject.SetActive(true);
        // Step 3 ends when the player raises OnPlayEvent.
        mUIGuide.MVideoPlayerPanel.OnPlayEvent += OnStep3Finished;

        OnCurrentStepFinished();
    }

    void OnStep3Finished()
    {
        mUIGuide.mStep3Text.transform.parent.gameObject.SetActive(false);
        mUIGuide.MVideoPlayerPanel.OnPlayEvent -= OnStep3Finished;
        mUIGuide.MVideoPlayerPanel.mMain.SetActive(false);
        LogUtil.w("step 3 over");

        // Step 4 starts three seconds later, so the report below still sends Step3.
        StartCoroutine("DelayEnterStep4");
        OnCurrentStepFinished();
    }

    IEnumerator DelayEnterStep4()
    {
        yield return new WaitForSeconds(3f);
        mCurrentStep = GuideState.Step4;

        mUIGuide.MVideoPlayerPanel.mMain.SetActive(false);

        mUIGuide.gameObject.SetActive(true);
        mUIGuide.mStep4Text.transform.parent.gameObject.SetActive(true);
        // During step 4, a head shake forces the adjust-camera button to show, and activating that
        // button ends the step.
        ComponentMgr.Instance.MPoseRecognizer.OnShakeHead += ShowCompassMark;
        UIMgr.Instance.mAdjustCameraBtn.OnActivatedEvent += OnStep4Finished;
    }

    private void ShowCompassMark()
    {
        // The force flag keeps ModuleMgr's timer from hiding the button, and ShowCompassMark
        // detaches itself so it runs once.
        ModuleMgr.Instance.ForceToShowAdjustCameraBtn();
        ComponentMgr.Instance.MPoseRecognizer.OnShakeHead -= ShowCompassMark;
    }

    void OnStep4Finished(SelectableBase sb)
    {
        LogUtil.w("step 4 over");
        mCurrentStep = GuideState.Step5;

        mUIGuide.mStep4Text.transform.parent.gameObject.SetActive(false);
        UIMgr.Instance.mAdjustCameraBtn.OnActivatedEvent -= OnStep4Finished;

        mUIGuide.mStep5Text.transform.parent.gameObject.SetActive(true);

        // The adjust button is swapped for the return button, which is placed at a fixed world
        // offset from the rig: 0.6 down and 0.3 along z.
        UIMgr.Instance.mAdjustCameraBtn.gameObject.SetActive(false);
        UIMgr.Instance.mReturnBtn.gameObject.SetActive(true);
        UIMgr.Instance.mReturnBtn.gameObject.transform.position = PrefabMgr.Instance.mCardboard.transform.position + new Vector3(0f, -0.6f, 0.3f);
        UIMgr.Instance.mReturnBtn.OnActivatedEvent += OnStep5Finished;

        OnCurrentStepFinished();
    }

    void OnStep5Finished(SelectableBase sb)
    {
        LogUtil.w("step 5 over");

        mCurrentStep = GuideState.FinishedStep;

        UIMgr.Instance.mReturnBtn.gameObject.SetActive(false);
        mUIGuide.mStep5Text.transform.parent.gameObject.SetActive(false);

        UIMgr.Instance.mReturnBtn.OnActivatedEvent -= OnStep5Finished;
        // Recenters the head-tracked view before the module ends.
        Cardboard.SDK.Recenter();

        // Persists the finished state, so other code can read this key to learn that the guide was
        // completed.
        PlayerPrefs.SetInt(KeyGuideState, (int)mCurrentStep);

        // ModuleMgr.ChangeToModule clears this flag again when the module exits.
        MModuleFinished = true;
        OnCurrentStepFinished();
    }

    /// <summary>
    /// Sends an "EnterGuide" event with one pair, guide_step set to the name of the current step.
    /// </summary>
    void OnCurrentStepFinished()
    {
        Dictionary<string, string> kv = new Dictionary<string, string>();
        kv.Add("guide_step", mCurrentStep.ToString());
        MtaMgr.TrackCustomKVEvent("EnterGuide", kv);
    }

}
