/*
 * A countdown indicator that registers itself with UIMgr in Start and then hides. ShowTimer
 * attaches it in front of the head, RunTimer changes the material's _Cutoff, and ResetTimer
 * returns it to the UI root and hides it. Registration happens before it hides, so the object must
 * start active.
 */
using UnityEngine;

public class SelectorTimer : MonoBehaviour {

	private Renderer mRenderer;
	private Transform mTrans;

	private Vector3 mRPos = new Vector3(0, 0, 20);
	private Vector3 mRScale = new Vector3(3, 3, 1);

	
	void Start () {
		SingletonMonoBehaviour<UIMgr>.Instance.MSelectorTimer = this;
		mRenderer = this.GetComponent<Renderer>();
		mTrans = this.GetComponent<Transform>();
		this.gameObject.SetActive(false);
	}

	public void ShowTimer(SelectableBase sb) {
		this.gameObject.SetActive(true);
		mTrans.parent = SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboardHead.transform;
		// The timer sits 20 units ahead of the head, scaled 3×3.
		mTrans.localPosition = mRPos;
		mTrans.localScale = mRScale;
		mTrans.localEulerAngles = Vector3.zero;
		// A cutoff of 1 resets the fill before RunTimer starts changing it. Reading .material
		// gives this renderer its own material copy.
		mRenderer.material.SetFloat("_Cutoff", 1);
	}

	public void RunTimer(SelectableBase sb, float f) {
		mRenderer.material.SetFloat("_Cutoff", f);
	}

	public void ResetTimer() {
		mTrans.parent = SingletonMonoBehaviour<UIMgr>.Instance.MUIRootObj.transform;
		mTrans.localPosition = Vector3.zero;
		mTrans.localEulerAngles = Vector3.zero;
		mTrans.localScale = Vector3.one;
		this.gameObject.SetActive(false);
	}
}
