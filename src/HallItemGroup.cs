/*
 * Moves the whole group one unit toward smaller world Z while any child frame is selected, and
 * moves it back when that frame is deselected. For example, a group at z = 5 tweens to z = 4 over
 * 0.1 s. X and Y are taken from the current position.
 */
using UnityEngine;

public class HallItemGroup : MonoBehaviour {

	private const float mOffsetZConst = 1f;
	private float mOriginalZ;
	private float mDestZ;

	// Use this for initialization
	void Start () {
		mOriginalZ = this.transform.position.z;
		mDestZ = mOriginalZ - mOffsetZConst;
		// The true argument includes inactive frames, so they are subscribed too.
		SelectableFrame[] items = GetComponentsInChildren<SelectableFrame>(true);
		foreach (SelectableFrame item in items) {
			item.OnSelectedEvent += OnSelectHallItem;
			item.OnUnSelectedEvent += OnUnSelectHallItem;
		}
	}

	void OnSelectHallItem(SelectableBase sb) {
		Vector3 destVec = transform.position;
		destVec.z = mDestZ;
		LeanTween.move(this.gameObject, destVec, 0.1f);
	}

	void OnUnSelectHallItem(SelectableBase sb) {
		Vector3 destVec = transform.position;
		destVec.z = mOriginalZ;
		LeanTween.move(this.gameObject, destVec, 0.1f);
	}
}
