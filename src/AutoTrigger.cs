/*
 * Colors this object green while the Cardboard head's gaze ray hits its collider and red
 * otherwise, and recenters the view on a trigger press or after two seconds of steady gaze.
 */
using UnityEngine;

public class AutoTrigger : MonoBehaviour
{
    private CardboardHead head;
    private Cardboard cd;
    private float delay;
    // Use this for initialization
    void Start()
    {
        head = Camera.main.GetComponent<StereoController>().Head;
        cd = gameObject.GetComponent<Cardboard>();
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;
        var active = GetComponent<Collider>().Raycast(head.Gaze, out hit, Mathf.Infinity);

        GetComponent<Renderer>().material.color = active ? Color.green : Color.red;
        if (!active)
        {
            delay = Time.time + 2f;
        }
        if ((Cardboard.SDK.Triggered && active) || (active && Time.time > delay))
        {
            // Pushing the deadline forward again means a held gaze recenters at most every two
            // seconds.
            delay = Time.time + 2f;
            cd.Recenter();
        }
    }
}
