// Replacement for NGUI 2.x (UIWidget): the base of every drawable UI element. It holds colour,
// pivot, depth and texture state and answers size queries; it draws nothing.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mDepth = 0;
	[SerializeField] protected Material mMat;
	[SerializeField] protected Texture mTex;

	protected bool mChanged = true;
	protected Transform mTrans;
	UIPanel mPanel;

	public Color color
	{
		get { return mColor; }
		set
		{
			if (mColor != value)
			{
				mColor = value;
				mChanged = true;
			}
		}
	}

	public float alpha
	{
		get { return mColor.a; }
		set
		{
			Color c = mColor;
			c.a = value;
			color = c;
		}
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot != value)
			{
				mPivot = value;
				mChanged = true;
			}
		}
	}

	public int depth
	{
		get { return mDepth; }
		set
		{
			if (mDepth != value)
			{
				mDepth = value;
				mChanged = true;
			}
		}
	}

	/// <summary>
	/// Offset of the widget's rectangle for its pivot, in relative units (as NGUI 2.x computes it).
	/// </summary>
	public Vector2 pivotOffset
	{
		get
		{
			Vector2 v = Vector2.zero;
			if (mPivot == Pivot.Top || mPivot == Pivot.Center || mPivot == Pivot.Bottom) v.x = -0.5f;
			else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) v.x = -1f;
			if (mPivot == Pivot.Left || mPivot == Pivot.Center || mPivot == Pivot.Right) v.y = 0.5f;
			else if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) v.y = 1f;
			return v;
		}
	}

	public Transform cachedTransform
	{
		get
		{
			if (mTrans == null) mTrans = transform;
			return mTrans;
		}
	}

	public virtual Material material
	{
		get { return mMat; }
		set
		{
			if (mMat != value)
			{
				mMat = value;
				mChanged = true;
			}
		}
	}

	public virtual Texture mainTexture
	{
		get
		{
			if (mTex != null) return mTex;
			Material mat = material;
			return (mat != null) ? mat.mainTexture : null;
		}
		set
		{
			if (mTex != value)
			{
				mTex = value;
				mChanged = true;
			}
		}
	}

	/// <summary>
	/// The panel this widget belongs to: the nearest UIPanel up the hierarchy.
	/// </summary>
	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
			return mPanel;
		}
		set { mPanel = value; }
	}

	/// <summary>
	/// Size of the widget relative to its scale (1 by 1 for simple widgets).
	/// </summary>
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	public bool hasChanged { get { return mChanged; } set { mChanged = value; } }

	public void MarkAsChanged() { mChanged = true; }

	/// <summary>
	/// Rounds the position and scale to whole pixels, as NGUI 2.x does for a plain widget.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
		Transform t = cachedTransform;
		Vector3 scale = t.localScale;
		int width = Mathf.RoundToInt(scale.x);
		int height = Mathf.RoundToInt(scale.y);
		scale.x = width;
		scale.y = height;
		scale.z = 1f;

		Vector3 pos = t.localPosition;
		pos.z = Mathf.RoundToInt(pos.z);

		if (width % 2 == 1 && (mPivot == Pivot.Top || mPivot == Pivot.Center || mPivot == Pivot.Bottom))
			pos.x = Mathf.Floor(pos.x) + 0.5f;
		else
			pos.x = Mathf.Round(pos.x);

		if (height % 2 == 1 && (mPivot == Pivot.Left || mPivot == Pivot.Center || mPivot == Pivot.Right))
			pos.y = Mathf.Ceil(pos.y) - 0.5f;
		else
			pos.y = Mathf.Round(pos.y);

		t.localPosition = pos;
		t.localScale = scale;
	}

	protected virtual void Awake()
	{
		mTrans = transform;
	}

	protected virtual void OnEnable()
	{
		mChanged = true;
	}

	/// <summary>
	/// Per-frame update; public as in NGUI 2.x, where callers force a refresh by calling it.
	/// </summary>
	public void Update()
	{
		if (OnUpdate()) mChanged = true;
	}

	/// <summary>
	/// Widget-specific update; returns true when the geometry would need rebuilding.
	/// </summary>
	public virtual bool OnUpdate() { return false; }
}
