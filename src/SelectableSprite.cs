/*
 * A SelectableBase whose selection overrides only forward to the base class.
 */
using UnityEngine;

public class SelectableSprite : SelectableBase {
	public HallItem mRalatedHallItem;

	protected override void OnSelected(Selector s) {
		base.OnSelected(s);
		if (mRalatedHallItem != null) {

		}
	}

	protected override void OnUnSelected(Selector s) {
		base.OnUnSelected(s);
		if (mRalatedHallItem != null) {
		}
	}
}
