/*
 * On enable, shows RightScreen only when the camera type is CT_Double.
 */
using UnityEngine;

public class VrScreen : ScreenBase
{


    private void OnEnable()
    {
        if (RightScreen != null)
        {
            RightScreen.SetActive(AppMain.Instance.mCameraType == CameraType.CT_Double);
        }
    }


}
