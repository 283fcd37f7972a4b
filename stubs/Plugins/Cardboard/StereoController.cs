// Stand-in for the Cardboard SDK (the headset): the stereo camera rig, which names its head.
using UnityEngine;

public class StereoController : MonoBehaviour
{
    public CardboardHead Head;
}
