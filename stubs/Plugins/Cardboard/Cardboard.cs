// Stand-in for the Cardboard SDK (the headset): the SDK object with VR (two-eye) mode, re-centring,
// and the raw head pose, which the player sets in place of the phone's sensors.
using UnityEngine;

public class Cardboard : MonoBehaviour
{
    private static Cardboard sdk;

    public static Cardboard SDK
    {
        get
        {
            if (sdk == null)
            {
                sdk = FindObjectOfType<Cardboard>();
            }
            return sdk;
        }
    }

    public bool VRModeEnabled { get; set; } = true;

    /// <summary>
    /// The raw head pose; the player sets it in place of the phone's sensors.
    /// </summary>
    public MutablePose3D HeadPose { get; } = new MutablePose3D();

    /// <summary>
    /// No trigger input exists here.
    /// </summary>
    public bool Triggered
    {
        get { return false; }
    }

    /// <summary>
    /// Turns the raw pose about the vertical axis so that Recenter's head direction is forward.
    /// </summary>
    internal Quaternion RecenterRotation = Quaternion.identity;

    private void Awake()
    {
        sdk = this;
    }

    public void Recenter()
    {
        Vector3 fwd = HeadPose.Orientation * Vector3.forward;
        RecenterRotation = Quaternion.AngleAxis(-Mathf.Atan2(fwd.x, fwd.z) * Mathf.Rad2Deg, Vector3.up);
    }
}

public class MutablePose3D
{
    public Vector3 Position { get; private set; }
    public Quaternion Orientation { get; private set; } = Quaternion.identity;

    public void Set(Vector3 position, Quaternion orientation)
    {
        Position = position;
        Orientation = orientation;
    }
}
