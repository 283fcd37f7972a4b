using System.Collections;
using UnityEngine;

/// <summary>
/// Fades a black cover over the view: FadeIn(true) clears it, FadeIn(false) darkens the view.
/// </summary>
public class FadeMgr : MonoBehaviour
{
    public CanvasGroup mFadeGroup;

    private float mFadeTime = 0.5f;

    public void FadeIn(bool fadeIn)
    {
        StopAllCoroutines();
        StartCoroutine(FadeCo(fadeIn ? 1f : 0f, fadeIn ? 0f : 1f));
    }

    IEnumerator FadeCo(float from, float to)
    {
        float passed = 0f;
        while (passed < mFadeTime)
        {
            mFadeGroup.alpha = Mathf.Lerp(from, to, passed / mFadeTime);
            passed += Time.deltaTime;
            yield return null;
        }
        mFadeGroup.alpha = to;
    }
}
