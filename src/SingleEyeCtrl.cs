/*
 * Steers the Cardboard head from input. Each Update turns a touch drag into yaw and pitch, and
 * Ctrl plus mouse movement into roll. Roll eases back to zero when not held. The resulting
 * rotation and a neck-pivot position are written to PrefabMgr's mCardboardHead, and Recenter
 * zeroes all three angles.
 */
using UnityEngine;

public class SingleEyeCtrl : MonoBehaviour
{
    static readonly Vector3 neckOffset = new Vector3(0.0f, +0.075f, -0.08f);

    protected MutablePose3D headPose = new MutablePose3D();

    float mouseX = 0.0f;
    float mouseY = 0.0f;
    float mouseZ = 0.0f;

    public bool autoUntiltHead = true;

    private void Start()
    {
    }

    private void Update()
    {
        Quaternion localRotation;

        bool tilting = false;
        bool touchMoved = false;
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                touchMoved = true;
                Touch touch = Input.GetTouch(0);
                Utils.LogUtil.e("Input.touchCount:" + Input.touchCount + "  touch.deltaPosition:" + touch.deltaPosition);
                mouseX += touch.deltaPosition.x;
                // Yaw wraps into (-180, 180], so 170 plus a drag of 20 becomes -170.
                if (mouseX <= -180)
                {
                    mouseX += 360;
                }
                else if (mouseX > 180)
                {
                    mouseX -= 360;
                }
                mouseY -= touch.deltaPosition.y;
                // Pitch is clamped to ±85 degrees so the view cannot flip over the poles.
                mouseY = Mathf.Clamp(mouseY, -85.0f, +85.0f);
            }
        }
        if (!touchMoved && (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)))
        {
            tilting = true;
            mouseZ += Input.GetAxis("Mouse X") * 5.0f;
            mouseZ = Mathf.Clamp(mouseZ, -85.0f, +85.0f);
        }

        if (!tilting && autoUntiltHead)
        {
            // The blend factor dt/(dt+0.1) is about 0.14 at 60 fps, so roll loses roughly 14% of
            // itself each frame.
            mouseZ = Mathf.Lerp(mouseZ, 0.0f, Time.deltaTime / (Time.deltaTime + 0.1f));
        }

        localRotation = Quaternion.Euler(mouseY, mouseX, mouseZ);
        // Rotating the offset and then subtracting its height makes the head pivot around a point
        // below and behind it; with zero rotation the position is (0, 0, -0.08).
        Vector3 localPosition = localRotation * neckOffset - neckOffset.y * Vector3.up;

        PrefabMgr.Instance.mCardboardHead.transform.localRotation = localRotation;
        PrefabMgr.Instance.mCardboardHead.transform.localPosition = localPosition;

    }

    public virtual void Recenter()
    {
        mouseX = mouseY = mouseZ = 0.0f;
    }
}
