using UnityEngine;

/// <summary>
/// Instance is the one component of type T in the scene, looked up on first use and again after it
/// was destroyed; null when the scene holds none.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<T>();
            }
            return mInstance;
        }
    }
}
