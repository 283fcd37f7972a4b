using UnityEngine;

/// <summary>
/// Where the Cardboard rig stands for each kind of screen; set in the scene.
/// </summary>
public class CardboaedPosition : MonoBehaviour
{
    public Vector3 SCENE_2DSCREEN_POS;
    public Vector3 SCENE_3DLR_POS;
    public Vector3 DEFAULT_POS;
}
