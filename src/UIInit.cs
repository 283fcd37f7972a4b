/*
 * Runs the splash sequence. It waits 3 s, waits 2 s more, then fades mTestObj's RawImage to
 * transparent over 2 s before raising OnInitFinished, about 7 s in total. Handlers must be
 * attached to OnInitFinished before that point or they miss the event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIInit : UIViewBase
{
    public event Action OnInitFinished;
    public GameObject mTestObj;

    public override void OnStart()
    {
        StartCoroutine(SplashScreenCo());
    }

    public override void OnShow()
    {
    }
    public override void OnHide()
    {
    }

    IEnumerator SplashScreenCo()
    {
        yield return new WaitForSeconds(3);
        OnMoveComplete();
    }

    void OnMoveComplete()
    {
        StartCoroutine(OnMoveCompleteCo());
    }

    IEnumerator OnMoveCompleteCo()
    {
        yield return new WaitForSeconds(2.0f);
        StartCoroutine(CrossFadeAlphaCo());

    }

    IEnumerator CrossFadeAlphaCo()
    {
        RawImage ri = mTestObj.GetComponent<RawImage>();
        ri.CrossFadeAlpha(0, 2.0f, false);
        yield return new WaitForSeconds(2.0f);

        // The check avoids invoking the event when it has no subscribers.
        if (OnInitFinished != null)
        {
            OnInitFinished();
        }
    }
}
