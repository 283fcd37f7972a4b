// Stand-in for the LeanTween tween library: move and rotateAroundLocal tweens, optionally looping,
// advanced every frame by a hidden runner object "~LeanTween", and cancel.
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal GameObject mTarget;
    internal bool mRotate;
    internal Vector3 mFrom;
    internal Vector3 mTo;
    internal Quaternion mStartRotation;
    internal Vector3 mAxis;
    internal float mDegrees;
    internal float mTime;
    internal float mElapsed;
    internal bool mLoop;

    /// <summary>
    /// The tween starts again from its start each time it ends, forever.
    /// </summary>
    public LTDescr setLoopClamp()
    {
        mLoop = true;
        return this;
    }

    /// <summary>
    /// Applies the tween after dt more seconds; false once it has ended.
    /// </summary>
    internal bool Advance(float dt)
    {
        mElapsed += dt;
        if (mLoop && mElapsed >= mTime)
        {
            mElapsed %= mTime;
        }
        float t = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
        if (mRotate)
        {
            mTarget.transform.localRotation = mStartRotation * Quaternion.AngleAxis(mDegrees * t, mAxis);
        }
        else
        {
            mTarget.transform.position = Vector3.Lerp(mFrom, mTo, t);
        }
        return mLoop || t < 1f;
    }
}

public class LeanTween : MonoBehaviour
{
    private static LeanTween runner;
    private static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr move(GameObject go, Vector3 to, float time)
    {
        LTDescr d = new LTDescr();
        d.mFrom = go.transform.position;
        d.mTo = to;
        return Add(d, go, time);
    }

    public static LTDescr rotateAroundLocal(GameObject go, Vector3 axis, float degrees, float time)
    {
        LTDescr d = new LTDescr();
        d.mRotate = true;
        d.mStartRotation = go.transform.localRotation;
        d.mAxis = axis;
        d.mDegrees = degrees;
        return Add(d, go, time);
    }

    public static void cancel(GameObject go)
    {
        tweens.RemoveAll(d => d.mTarget == go);
    }

    private static LTDescr Add(LTDescr d, GameObject go, float time)
    {
        if (runner == null)
        {
            runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        }
        d.mTarget = go;
        d.mTime = time;
        tweens.Add(d);
        return d;
    }

    private void Update()
    {
        float dt = Time.deltaTime;
        tweens.RemoveAll(d => d.mTarget == null || !d.Advance(dt));
    }
}
