/*
 * A hall entry that fades its background frame and play button in when selected and out when
 * deselected or re-enabled. The SelectableSprite on the play image is turned on only while the
 * entry is selected. All fades take 0.5 s and ignore time scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class HallItem : SelectableFrame {
	public Text mTitle = null;
	public RawImage mImage = null;
	public SelectableBase mPlay = null;
	public SceneParameter mItemData = null;
	public Image mPlayImage = null;
	public Image mBgFrame = null;

	protected override void Start () {
		base.Start();
		//自动设置标题样式
		mTitle.color = Color.white;
		// If no play image is assigned, it is taken from mPlay's Image.
		if (mPlayImage == null)
			mPlayImage = mPlay.gameObject.GetComponent<Image>();
		// A duration of 0 hides the play image at once instead of fading it.
		mPlayImage.CrossFadeAlpha(0, 0, true);
	}

	/// <summary>
	/// Unity calls OnEnable before Start, so the play image lookup is repeated here. This keeps it
	/// from being null the first time the entry is enabled.
	/// </summary>
	void OnEnable() {
		mBgFrame.CrossFadeAlpha(0, 0.5f, true);
		if (mPlayImage == null)
			mPlayImage = mPlay.gameObject.GetComponent<Image>();
		mPlayImage.CrossFadeAlpha(0, 0.5f, true);
		mPlayImage.GetComponent<SelectableSprite>().enabled = false;
	}
	
	protected override void OnSelected(Selector s) {
		base.OnSelected(s);
		mBgFrame.CrossFadeAlpha(1f, 0.5f, true);
		mPlayImage.CrossFadeAlpha(1, 0.5f, true);
		mPlayImage.GetComponent<SelectableSprite>().enabled = true;
	}

	protected override void OnUnSelected(Selector s) {
		base.OnUnSelected(s);
		mBgFrame.CrossFadeAlpha(0, 0.5f, true);
		mPlayImage.CrossFadeAlpha(0f, 0.5f, true);
		mPlayImage.GetComponent<SelectableSprite>().enabled = false;
	}

	/// <summary>
	/// Does the same as deselection, but without notifying the base class.
	/// </summary>
	public void ResetPlayImage() {
		mBgFrame.CrossFadeAlpha(0, 0.5f, true);
		mPlayImage.CrossFadeAlpha(0f, 0.5f, true);
		mPlayImage.GetComponent<SelectableSprite>().enabled = false;
	}

}
