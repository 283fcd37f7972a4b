/*
 * A slider that tracks the selector's hit point while selected and shows the time under the handle
 * as text. Selection stores the selector, and Update runs only while it is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectableProgressBar : SelectableBase {
	private Slider mSlide;
	public GameObject mHandle;
	private RectTransform mSlideRect;
	private Selector mCurrentSelector;
	public Text mText;

	private float mValue = 1;
	public float mRate = 0;

	public float MValue
	{
		get { return mValue;}
		// The setter also logs the new value.
		set { mValue = value; Utils.LogUtil.i(MValue + "dangqian"); }

	}

	protected override void Start () {
		base.Start();
		mSlide = GetComponent<Slider>();
		mSlideRect = mSlide.GetComponent<RectTransform>();
		mHandle.SetActive(false);
	}

	protected override void OnSelected (Selector s) {
		mCurrentSelector = s;
	}

	protected override void OnUnSelected (Selector s) {
		mHandle.SetActive(false);
		mCurrentSelector = null;
	}

	protected override void OnActivated (Selector s) {
	}

	void Update() {
		if (mCurrentSelector != null) {
			if (!mHandle.activeSelf) {
				mHandle.SetActive(true);
			}

			Vector3 worldHitPoint = mTrans.position;
			// Only X follows the hit point. Y and Z stay on the bar, so the handle slides along
			// it.
			worldHitPoint.x = mCurrentSelector.mHit.point.x;
			mHandle.transform.position = worldHitPoint;

			Vector3 localPoint = mHandle.transform.parent.InverseTransformPoint(worldHitPoint);
			// Local x values of -w/2, 0 and +w/2 map to rates of 0, 0.5 and 1.
			mRate = (localPoint.x + mSlideRect.rect.width * 0.5f) / mSlideRect.rect.width;
			int t = (int)(mRate * mValue);
			// Example: mValue 7,200,000 at a rate of 0.25 gives t = 1800, which uses the Minute
			// format. A t of 3600 or more uses the Hour format. A negative t leaves the text
			// unchanged.
			t /= 1000;
			if (t >= 3600) {
				mText.text = UnixTime.ConvertoStringTime(t, TimeType.Hour);
			} else if (t >= 0) {
				mText.text = UnixTime.ConvertoStringTime(t, TimeType.Minute);
			}
		}
	}

}
