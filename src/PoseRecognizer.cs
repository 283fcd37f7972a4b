/*
 * Detects head shakes from head orientation each frame and raises OnShakeHead, and keeps a wide
 * trigger BoxCollider moved to a reference transform. Two detectors raise the same event.
 * CheckShakeHead counts yaw swings past 30 degrees from a baseline that CheckYaw renews.
 * SamplePitch runs a state machine over pitch changes summed in 0.1 s windows and discards windows
 * with too much yaw. UpdatePlaneCollider moves the collider every 6 s and also clears the yaw
 * swing count, so the two share that counter.
 */
using UnityEngine;

public class PoseRecognizer : MonoBehaviour
{
    public event System.Action OnShakeHead;

    private Transform mTrans;

    private const int mShakeHeadCountConst = 0;
    private const float mShakeHeadCheckTimeConst = 2;//用来检测是否延时

    private int mShakeHeadCount = 0;
    /// <summary>
    /// Seconds left in the current yaw counting window; once it drops below 0, CheckShakeHead
    /// discards the count.
    /// </summary>
    private float mShakeHeadCheckTime = mShakeHeadCheckTimeConst;

    /// <summary>
    /// Is 0 until CheckYaw first returns 1 and stays 1 after that, since nothing resets it.
    /// </summary>
    private int mLastYaw = 0;

    private const float mYawCheckTimeConst = 0.5f;
    private const float mYawOffsetConst = 30;//头部摇动角度

    private const float mPlaneColliderTimeConst = 6;
    /// <summary>
    /// Starts at 0, so the collider is placed on the first Update and then every 6 s.
    /// </summary>
    private float mPlaneColliderTime = 0;

    private float mYawCheckTime;
    private float mYawOffset;

    private BoxCollider mPlaneCollider;

    /// <summary>
    /// Current step of the pitch state machine, stored as an int and compared with
    /// ShakingCheckState values.
    /// </summary>
    private int                     _MatchState      = (int) ShakingCheckState.START;
    private readonly int sampleRate = 3;
    private int sampler = 0;
    /// <summary>
    /// Negated pitch change summed over the current 0.1 s window, so it is positive when pitch
    /// decreased; cleared at each window's end.
    /// </summary>
    private float _Acc = 0;
    /// <summary>
    /// Yaw change summed over the same window; 6 degrees or more either way sends the state machine
    /// back to START.
    /// </summary>
    private float _AccYaw = 0;
    /// <summary>
    /// Windows counted since entering FIRST or SECOND.
    /// </summary>
    private int _AccTime = 0;
    /// <summary>
    /// Running sum of window _Acc values since FIRST began.
    /// </summary>
    private float _Integral = 0;
    /// <summary>
    /// Extreme of _Integral in the first movement's direction: the highest sum if that movement was
    /// positive, the lowest if negative.
    /// </summary>
    private float _IntegralMax = 0;
    private float _AccDelteTime = 0;
    /// <summary>
    /// True when the window that entered FIRST had a positive _Acc.
    /// </summary>
    private bool firstup = true;

    void Start()
    {
        mTrans = transform;

        SingletonMonoBehaviour<ComponentMgr>.Instance.MPoseRecognizer = this;

        // The collider is a separate root object, so it stays where UpdatePlaneCollider last put
        // it; it is a thin trigger 100 units wide, centered slightly below its origin.
        GameObject plane = new GameObject("PlaneCollider");
        plane.AddComponent<PlaneCollider>();
        mPlaneCollider = plane.AddComponent<BoxCollider>();
        mPlaneCollider.center = new Vector3(0, -0.1f, 0);
        mPlaneCollider.size = new Vector3(100, 0.1f, 0.1f);
        mPlaneCollider.isTrigger = true;
    }

    void Update()
    {
        // The collider timer runs first, so on a reset frame CheckShakeHead sees an already
        // cleared count.
        UpdatePlaneCollider();
        CheckShakeHead();
        SamplePitch();
    }

    private float _LastPitch = 0;
    private float _LastYaw = 0;
    void SamplePitch()
    {
        var pitch =
       SingletonMonoBehaviour<PrefabMgr>.Instance.PlaneColliderPos.transform.eulerAngles
            .x;
        // Euler angles arrive in 0..360; values above 180 are shifted to negatives, so 350 becomes
        // -10 and a small move across 0 gives a small delta.
        if (pitch > 180)
        {
            pitch = -(360 - pitch);
        }

        var deltaPitch = pitch - _LastPitch;
        _Acc -= deltaPitch;


        var yaw =
      SingletonMonoBehaviour<PrefabMgr>.Instance.PlaneColliderPos.transform.eulerAngles
           .y;
        if (yaw > 180)
        {
            yaw = -(360 - yaw);
        }

        var deltaYaw = yaw - _LastYaw;
        _AccYaw += deltaYaw;


        _AccDelteTime += Time.deltaTime;
        // Evaluated once per 0.1 s window; for example, pitch going from 5 to 2 over a window
        // gives _Acc 3.
        if (_AccDelteTime >= 0.1f)
        {

            _AccDelteTime = 0;
            if (_AccYaw < 6 && _AccYaw > -6)

            {
                if (_MatchState == (int) ShakingCheckState.START)
                {
                    // The int cast truncates toward zero, so any _Acc strictly between -1 and 1
                    // counts as still.
                    if ((int) _Acc == 0)
                    {
                        _MatchState = (int) ShakingCheckState.STABLE;
                    }
                }
                else if (_MatchState == (int) ShakingCheckState.STABLE)
                {
                    // A window moving 1 degree or more enters FIRST as the first sample, and its
                    // sign sets the expected direction.
                    if (_Acc >= 1 || _Acc <= -1)
                    {
                        _MatchState = (int) ShakingCheckState.FIRST;
                        _AccTime = 0;
                        _Integral = _Acc;
                        _IntegralMax = _Acc;
                        firstup = _Integral > 0;
                    }
                }
                else if (_MatchState == (int) ShakingCheckState.FIRST)
                {
                    // Upward trace: entering at 2, windows of 2, 1 and -3 give sums 4, 5 and 2
                    // with a peak of 5. At the third window the sum is 3 or less after peaking at
                    // 3 or more, so the state moves to SECOND.
                    _AccTime++;
                    _Integral += _Acc;
                    if (firstup)
                    {
                        _IntegralMax = _Integral > _IntegralMax ? _Integral : _IntegralMax;
                        if (_AccTime >= 3)
                        {
                            if (_Integral <= 3 && _IntegralMax >= 3)
                            {
                                _MatchState = (int) ShakingCheckState.SECOND;
                                _AccTime = 0;
                            }
                            else if (_AccTime >= 8)
                            {
                                // Without that rise and return by the eighth window, the match is
                                // abandoned.
                                _MatchState = (int)ShakingCheckState.START;
                            }
                        }
                    }
                    else
                    {
                        _IntegralMax = _Integral < _IntegralMax ? _Integral : _IntegralMax;
                        if (_AccTime >= 3)
                        {
                            // Mirror of the upward case with the signs reversed.
                            if (_Integral >= -3 && _IntegralMax <= -3)
                            {
                                _MatchState = (int) ShakingCheckState.SECOND;
                                _AccTime = 0;
                            }
                            else if (_AccTime >= 8)
                            {
                                _MatchState = (int)ShakingCheckState.START;
                            }
                        }
                    }
                }
                else if (_MatchState == (int) ShakingCheckState.SECOND)
                {
                    _AccTime++;
                    // Reaches END on the first window that is still or moves in the original
                    // direction. Windows moving against it hold SECOND until the third; at that
                    // point a near-zero window still ends in END, and anything else restarts.
                    if ((firstup && _Acc >= 0) || (!firstup && _Acc <= 0))
                    {
                        _MatchState = (int) ShakingCheckState.END;
                    }
                    else if (_AccTime >= 3)
                    {
                        if ((int) _Acc == 0)
                        {
                            _MatchState = (int) ShakingCheckState.END;
                        }
                        else
                        {
                            _MatchState = (int)ShakingCheckState.START;
                        }
                    }
                }
                else if (_MatchState == (int) ShakingCheckState.END)
                {
                    // The event fires on the window after END is reached, and only if that
                    // window's yaw also stays under 6 degrees.
                    if (OnShakeHead != null)
                    {
                        OnShakeHead();
                    }
                    _MatchState = (int) ShakingCheckState.START;
                }
            }
            else
            {
                // Too much yaw in a window abandons any partial match.
                _MatchState = (int) ShakingCheckState.START;
            }
            // Set to -1 so the increment below leaves it at 0 for the new window.
            sampler = -1;
            _Acc = 0;
            _AccYaw = 0;
        }
        sampler++;
        // The last angles are stored every frame, so each delta covers only the change since the
        // previous frame.
        _LastPitch = pitch;
        _LastYaw = yaw;
    }


    /// <summary>
    /// A count is added when CheckYaw returns 2 after a 1 has been seen. With two counts inside the
    /// 2 s window, the next frame raises OnShakeHead and starts a new window, provided a handler is
    /// attached.
    /// </summary>
    private void CheckShakeHead()
    {
        int stata = CheckYaw();
        // When the window has run out, the count is discarded and a new 2 s window begins; the yaw
        // result is ignored on that frame.
        if (mShakeHeadCheckTime < 0)
        {
            mShakeHeadCount = 0;
            mShakeHeadCheckTime = mShakeHeadCheckTimeConst;
        }
        else
        {
            mShakeHeadCheckTime -= TimeMgr.GetDeltaTime();
            if (mShakeHeadCount >= 2 && OnShakeHead != null)
            {
                mShakeHeadCheckTime = -1;
                mShakeHeadCount = 0;
                mShakeHeadCheckTime = mShakeHeadCheckTimeConst;
                OnShakeHead();
                return;
            }
            if (stata == 1)
            {
                // Only remembers the 1; because mLastYaw never returns to 0, every later 2 adds a
                // count.
                mLastYaw = stata;
                return;
            }
            if (stata == 2 && mLastYaw == 1)
            {
                mShakeHeadCount++;
            }
        }
    }

    /// <summary>
    /// Takes a new yaw baseline every 0.5 s and returns 0 on that frame. Returns 1 when yaw is more
    /// than 30 degrees above the baseline and 2 when more than 30 below, measured the short way round
    /// so that a small turn across 0 stays small; either result forces a new baseline on the next
    /// frame.
    /// </summary>
    private int CheckYaw()
    {
        mYawCheckTime -= TimeMgr.GetDeltaTime();
        if (mYawCheckTime < 0)
        {
            mYawCheckTime = mYawCheckTimeConst;
            mYawOffset = mTrans.localEulerAngles.y;
            return 0;
        }

        // DeltaAngle gives the signed shortest difference in -180..180; for example, baseline 350
        // and current 25 give 35, which returns 1.
        if (Mathf.DeltaAngle(mYawOffset, mTrans.localEulerAngles.y) > mYawOffsetConst)
        {
            mYawCheckTime = -1;
            return 1;
        }

        if (Mathf.DeltaAngle(mTrans.localEulerAngles.y, mYawOffset) > mYawOffsetConst)
        {
            mYawCheckTime = -1;
            return 2;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Every 6 s, copies PlaneColliderPos's world position and rotation to the collider and clears
    /// the yaw swing count and window, so swings before and after that moment are not counted
    /// together.
    /// </summary>
    private void UpdatePlaneCollider()
    {

        mPlaneColliderTime -= TimeMgr.GetDeltaTime();
        if (mPlaneColliderTime < 0)
        {
            mPlaneCollider.transform.position = SingletonMonoBehaviour<PrefabMgr>.Instance.PlaneColliderPos.transform.position;
            mPlaneCollider.transform.eulerAngles = SingletonMonoBehaviour<PrefabMgr>.Instance.PlaneColliderPos.transform.eulerAngles;
            mPlaneColliderTime = mPlaneColliderTimeConst;

            mShakeHeadCount = 0;
            mShakeHeadCheckTime = mShakeHeadCheckTimeConst;
        }
    }


    void OnTriggerEnter(Collider c)
    {

    }
}
