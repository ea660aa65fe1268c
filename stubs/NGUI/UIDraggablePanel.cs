// Replacement for NGUI 2.x (UIDraggablePanel): scrolls a clipped panel by moving it and shifting
// its clip range the other way, keeps the content within bounds, and resets to a set position.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	// Whether the content is pulled back within the panel's bounds on release.
	public bool restrictWithinPanel = true;

	// Whether dragging is refused when the content fits inside the panel.
	public bool disableDragIfFits = false;

	public DragEffect dragEffect = DragEffect.MomentumAndSpring;

	// Drag axis weights: (1,0,0) scrolls horizontally, (0,1,0) vertically.
	public Vector3 scale = Vector3.one;

	public float momentumAmount = 35f;

	// Relative position (0 to 1 on each axis) that ResetPosition moves to.
	public Vector2 relativePositionOnReset = Vector2.zero;

	Transform mTrans;
	UIPanel mPanel;
	bool mPressed = false;
	Vector3 mMomentum = Vector3.zero;
	bool mCalculatedBounds = false;
	Vector3 mBoundsMin = Vector3.zero;
	Vector3 mBoundsMax = Vector3.zero;
	bool mShouldMove = false;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	protected virtual void Awake()
	{
		mTrans = transform;
		mPanel = GetComponent<UIPanel>();
	}

	Transform cachedTransform
	{
		get
		{
			if (mTrans == null) mTrans = transform;
			return mTrans;
		}
	}

	void CalculateBounds()
	{
		if (!mCalculatedBounds)
		{
			mCalculatedBounds = true;
			NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, cachedTransform, out mBoundsMin, out mBoundsMax);
		}
	}

	/// <summary>
	/// Whether the content is larger than the clipped area on an axis that scrolls.
	/// </summary>
	public bool shouldMove
	{
		get
		{
			if (!disableDragIfFits) return true;
			UIPanel p = panel;
			if (p == null) return true;
			CalculateBounds();
			Vector4 clip = p.clipRange;
			float hx = clip.z * 0.5f;
			float hy = clip.w * 0.5f;

			if (!Mathf.Approximately(scale.x, 0f))
			{
				if (mBoundsMin.x < clip.x - hx) return true;
				if (mBoundsMax.x > clip.x + hx) return true;
			}
			if (!Mathf.Approximately(scale.y, 0f))
			{
				if (mBoundsMin.y < clip.y - hy) return true;
				if (mBoundsMax.y > clip.y + hy) return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Moves the content back within the clipped area: at once, or with a spring.
	/// </summary>
	public bool RestrictWithinBounds(bool instant)
	{
		UIPanel p = panel;
		if (p == null) return false;
		CalculateBounds();
		Vector3 constraint = p.CalculateConstrainOffset(mBoundsMin, mBoundsMax);

		if (constraint.magnitude > 0.001f)
		{
			if (!instant && dragEffect == DragEffect.MomentumAndSpring)
			{
				SpringPanel.Begin(p.gameObject, cachedTransform.localPosition + constraint, 13f);
			}
			else
			{
				MoveRelative(constraint);
				mMomentum = Vector3.zero;
			}
			return true;
		}
		return false;
	}

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	/// <summary>
	/// Without scroll bars this only marks the content bounds for recalculation when asked.
	/// </summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
		if (recalculateBounds) mCalculatedBounds = false;
	}

	/// <summary>
	/// Scrolls to a relative position: 0 is the left/top end of the content, 1 the right/bottom.
	/// </summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null) return;
		DisableSpring();
		CalculateBounds();
		if (mBoundsMin.x == mBoundsMax.x || mBoundsMin.y == mBoundsMax.y) return;

		Vector4 cr = p.clipRange;
		float hx = cr.z * 0.5f;
		float hy = cr.w * 0.5f;
		float left = mBoundsMin.x + hx;
		float right = mBoundsMax.x - hx;
		float bottom = mBoundsMin.y + hy;
		float top = mBoundsMax.y - hy;

		if (p.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= p.clipSoftness.x;
			right += p.clipSoftness.x;
			bottom -= p.clipSoftness.y;
			top += p.clipSoftness.y;
		}

		float ox = Mathf.Lerp(left, right, x);
		float oy = Mathf.Lerp(top, bottom, y);

		if (!updateScrollbars)
		{
			Vector3 pos = cachedTransform.localPosition;
			if (scale.x != 0f) pos.x += cr.x - ox;
			if (scale.y != 0f) pos.y += cr.y - oy;
			cachedTransform.localPosition = pos;
		}

		cr.x = ox;
		cr.y = oy;
		p.clipRange = cr;

		if (updateScrollbars) UpdateScrollbars(false);
	}

	/// <summary>
	/// Recalculates the bounds and scrolls to relativePositionOnReset.
	/// </summary>
	public void ResetPosition()
	{
		mCalculatedBounds = false;
		SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, false);
		SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, true);
	}

	/// <summary>
	/// Moves the content by an offset in panel space, keeping the clip area where it was.
	/// </summary>
	public void MoveRelative(Vector3 relative)
	{
		cachedTransform.localPosition += relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector4 cr = p.clipRange;
			cr.x -= relative.x;
			cr.y -= relative.y;
			p.clipRange = cr;
		}
		UpdateScrollbars(false);
	}

	/// <summary>
	/// Start or end of a drag on the contents (from UIDragPanelContents).
	/// </summary>
	public void Press(bool pressed)
	{
		if (enabled && NGUITools.GetActive(gameObject))
		{
			if (!pressed && disableDragIfFits && !shouldMove) return;
			mPressed = pressed;
			mCalculatedBounds = false;

			if (pressed)
			{
				mMomentum = Vector3.zero;
				DisableSpring();
			}
			else if (restrictWithinPanel && mPanel != null && mPanel.clipping != UIDrawCall.Clipping.None &&
				dragEffect == DragEffect.MomentumAndSpring)
			{
				RestrictWithinBounds(false);
			}
		}
	}

	/// <summary>
	/// Drag on the contents by the current touch's delta, weighted by scale.
	/// </summary>
	public void Drag()
	{
		if (enabled && NGUITools.GetActive(gameObject) && mShouldMove)
		{
			UICamera.MouseOrTouch touch = UICamera.currentTouch;
			if (touch == null) return;
			Vector2 delta = touch.delta;
			Vector3 offset = new Vector3(delta.x * scale.x, delta.y * scale.y, 0f);
			mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset * (0.01f * momentumAmount), 0.67f);
			MoveRelative(offset);

			if (restrictWithinPanel && mPanel != null && mPanel.clipping != UIDrawCall.Clipping.None &&
				dragEffect != DragEffect.MomentumAndSpring)
			{
				RestrictWithinBounds(true);
			}
		}
	}

	protected virtual void Start()
	{
		mShouldMove = shouldMove;
	}

	/// <summary>
	/// After a release the content keeps its momentum and slows down, as NGUI 2.x does.
	/// </summary>
	protected virtual void LateUpdate()
	{
		if (!mPressed && mMomentum.magnitude > 0.0001f)
		{
			float delta = Time.unscaledDeltaTime;
			mMomentum = Vector3.Lerp(mMomentum, Vector3.zero, NGUIMath.SpringLerp(9f, delta));
			MoveRelative(mMomentum * (delta * 0.05f));
			if (restrictWithinPanel && mPanel != null && mPanel.clipping != UIDrawCall.Clipping.None)
				RestrictWithinBounds(false);
			if (mMomentum.magnitude < 0.0001f) mMomentum = Vector3.zero;
		}
	}
}
