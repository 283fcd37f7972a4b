/*
 * Shows the startup screen. Entry creates the init UI and starts a coroutine that waits four
 * end-of-frame steps, spawns the logo effect, waits five seconds, then marks the module finished
 * and removes the logo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InitModule : ModuleBase
{
    UIInit mUIInit;

    GameObject logoObj;

    public override void DescriptTransition()
    {
        AddTransition<InitToGuideTS, GuideModule>();
        AddTransition<InitToHallTS, HallModule>();
    }

    public override void OnEnter(ModuleBase prevModule, TransitionBase tb)
    {
        base.OnEnter(prevModule, tb);

        mUIInit = SingletonMonoBehaviour<UIMgr>.Instance.CreateUI<UIInit>();
        StartCoroutine(UpdateCo());
    }

    public override void OnFadeInFinished()
    {
        base.OnFadeInFinished();
    }

    public override void OnExit(ModuleBase nextModule)
    {
        base.OnExit(nextModule);

        // Stopping the coroutine here means that leaving early skips OnInitFinished.
        StopAllCoroutines();

        SingletonMonoBehaviour<UIMgr>.Instance.CloseUI<UIInit>();
        mUIInit = null;
    }

    public override void OnFadeOutFinished()
    {
        base.OnFadeOutFinished();
    }

    IEnumerator UpdateCo()
    {
        // The logo appears only after four frames have rendered, and finishing comes five seconds
        // after that.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        logoObj = Instantiate(SingletonMonoBehaviour<PrefabMgr>.Instance.mLogoEffect) as GameObject;

        yield return new WaitForSeconds(5f);

        OnInitFinished();
    }

    private void OnInitFinished()
    {
        MModuleFinished = true;
        if (logoObj != null)
        {
            // DestroyImmediate removes the logo at once rather than at the end of the frame.
            DestroyImmediate(logoObj);
        }
    }
}
