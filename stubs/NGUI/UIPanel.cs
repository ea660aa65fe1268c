// Replacement for NGUI 2.x (UIPanel): holds the alpha and clipping of the widgets below it; it
// draws nothing.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = Vector4.zero;
	[SerializeField] Vector2 mClipSoftness = new Vector2(40f, 40f);

	public float alpha
	{
		get { return mAlpha; }
		set
		{
			mAlpha = Mathf.Clamp01(value);
		}
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set
		{
			mClipping = value;
		}
	}

	/// <summary>
	/// Clipping rectangle: x, y are its centre and z, w its width and height, in panel space.
	/// </summary>
	public Vector4 clipRange
	{
		get { return mClipRange; }
		set
		{
			mClipRange = value;
		}
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set
		{
			mClipSoftness = value;
		}
	}

	/// <summary>
	/// Marks every widget under the panel for a rebuild.
	/// </summary>
	public void Refresh()
	{
		UIWidget[] wds = GetComponentsInChildren<UIWidget>(true);
		for (int i = 0, imax = wds.Length; i < imax; ++i) wds[i].MarkAsChanged();
	}

	/// <summary>
	/// How far a rectangle (min, max in panel space) must move to lie within the clipped area.
	/// </summary>
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		float offsetX = mClipRange.z * 0.5f;
		float offsetY = mClipRange.w * 0.5f;

		Vector2 minRect = new Vector2(min.x, min.y);
		Vector2 maxRect = new Vector2(max.x, max.y);
		Vector2 minArea = new Vector2(mClipRange.x - offsetX, mClipRange.y - offsetY);
		Vector2 maxArea = new Vector2(mClipRange.x + offsetX, mClipRange.y + offsetY);

		if (mClipping == UIDrawCall.Clipping.SoftClip)
		{
			minArea.x += mClipSoftness.x;
			minArea.y += mClipSoftness.y;
			maxArea.x -= mClipSoftness.x;
			maxArea.y -= mClipSoftness.y;
		}
		return NGUIMath.ConstrainRect(minRect, maxRect, minArea, maxArea);
	}
}
