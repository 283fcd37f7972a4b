// Stand-in for the Cardboard SDK (the headset): the head object, turned by the head pose in VR mode.
using UnityEngine;

public class CardboardHead : MonoBehaviour
{
    public Ray Gaze
    {
        get { return new Ray(transform.position, transform.forward); }
    }

    /// <summary>
    /// In single-eye mode the app's SingleEyeCtrl moves the head instead.
    /// </summary>
    private void LateUpdate()
    {
        Cardboard sdk = Cardboard.SDK;
        if (sdk.VRModeEnabled)
        {
            transform.localRotation = sdk.RecenterRotation * sdk.HeadPose.Orientation;
        }
    }
}
