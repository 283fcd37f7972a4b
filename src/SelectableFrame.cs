/*
 * Shows one selection-frame effect, shared by every SelectableFrame through a static field. It is
 * created by the first frame to start.
 */
using UnityEngine;

public class SelectableFrame : SelectableBase {
	//选框特效
	public static GameObject mSelectFrameEffect = null;

	// Use this for initialization
	protected override void Start () {
		base.Start();
		
		if (mSelectFrameEffect == null) {
			mSelectFrameEffect = Object.Instantiate(SingletonMonoBehaviour<PrefabMgr>.Instance.mSelectFrameEffect) as GameObject;
		}
	}

	/// <summary>
	/// The shared effect is moved onto this frame and sized to its rect. For example, a 200×100
	/// rect gives a scale of (20, 10, 10).
	/// </summary>
	protected override void OnSelected (Selector s) {
		mSelectFrameEffect.gameObject.SetActive(true);
		mSelectFrameEffect.transform.parent = transform;
		mSelectFrameEffect.transform.localPosition = Vector3.zero;
		mSelectFrameEffect.transform.localEulerAngles = Vector3.zero;
		mSelectFrameEffect.transform.localScale = new Vector3(mRt.rect.width * 0.1f, mRt.rect.height * 0.1f, 10);
	}
	
	protected override void OnUnSelected (Selector s) {
		// The effect is only hidden and stays parented to the last selected frame.
		mSelectFrameEffect.gameObject.SetActive(false);
	}


}
