/*
 * Holds a screen's left and right halves, its player offset and its mType mode code.
 */
using UnityEngine;
public class ScreenBase : MonoBehaviour
{
    public Vector3 VideoPlayerOffset;
    public GameObject LeftScreen;
    public GameObject RightScreen;
    public int mType = 0;//3d:0, 3dlrvr:1, 3dudvr:2,2dlrvr:3

    void Start()
    {
    }
}
