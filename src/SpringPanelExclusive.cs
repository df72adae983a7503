using UnityEngine;

/// <summary>
/// 特定の位置にスクロール表示を強制移動する際に使用される。 
/// </summary> 

public class SpringPanelExclusive : MonoBehaviour {
	static public SpringPanelExclusive current;
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	public delegate void OnFinished ();

	public OnFinished onFinished;

	UIPanel mPanel;
	Transform mTrans;
	UIScrollView mDrag;
	Vector3 mLocalPosition;
	Vector2 mClipOffset;

	void LateUpdate () {
		// Stops NGUI's own spring each frame so it cannot fight this forced movement.
		if (mDrag != null) mDrag.DisableSpring();
		AdvanceTowardsPosition();
	}

	/// <summary>
	/// Advance toward the specified target.
	/// </summary>

	protected virtual void AdvanceTowardsPosition() {
		// Smoothly interpolate to the target position
		float delta = RealTime.deltaTime;

		// Remember the current clipping offset and position
		bool trigger = false;
		Vector3 before = mLocalPosition;
		Vector3 after = NGUIMath.SpringLerp(mLocalPosition, target, strength, delta);

		// Is the movement insignificant?
		if ((after - target).sqrMagnitude < 0.01f) {
			after = target;
			enabled = false;
			trigger = true;
		}

		// Update the position
		mLocalPosition = after;
		mTrans.localPosition = after;

		// Update the clipping offset by the same amount the object got moved by
		Vector3 diff = after - before;
		Vector2 offset = mClipOffset;
		// The clip offset moves opposite to the panel, so the content appears to scroll while the
		// window stays fixed.
		offset.x -= diff.x;
		offset.y -= diff.y;
		mClipOffset = offset;
		mPanel.clipOffset = offset;

		// Update the scroll bars
		if (mDrag != null) mDrag.UpdateScrollbars(false);

		// Notify the listener delegates
		if (trigger && onFinished != null) {
			// current is set only during the callback, so a handler can find out which spring has
			// finished.
			current = this;
			onFinished();
			current = null;
		}
	}

	/// <summary>
	/// Start the tweening process.
	/// </summary>

	static public SpringPanelExclusive Begin (GameObject go, Vector3 pos
			, float strength) {
		SpringPanelExclusive sp = go.GetComponent<SpringPanelExclusive>();
		if (sp == null) sp = go.AddComponent<SpringPanelExclusive>();
		sp.mPanel = go.GetComponent<UIPanel>();
		sp.mDrag = go.GetComponent<UIScrollView>();
		sp.mTrans = go.transform;
		// The position and offset are cached here, so outside changes to the panel during the
		// tween are overwritten.
		sp.mLocalPosition = sp.mTrans.localPosition;
		sp.mClipOffset = sp.mPanel.clipOffset;
		sp.target = pos;
		sp.strength = strength;
		// Clears any earlier callback; the caller has to attach its own after Begin.
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	/// <summary>
	/// Disable the spring movement.
	/// </summary>

	static public void DisableSpring(GameObject go) {
		SpringPanelExclusive sp = go.GetComponent<SpringPanelExclusive>();
		// Stopping early still fires onFinished, so waiting clip work always runs.
		if (sp != null && sp.enabled) {
			sp.enabled = false;
			if (sp.onFinished != null) {
				current = sp;
				sp.onFinished();
				current = null;
			}
		}
	}

	static public bool isEnableSpring(GameObject go) {
		SpringPanelExclusive sp = go.GetComponent<SpringPanelExclusive>();
		return sp != null && sp.enabled;
	}
}
