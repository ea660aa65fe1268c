// Replacement for NGUI 2.x (UIButtonColor): tints the button's widget while it is hovered or
// pressed (at once; there are no tweens here).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	// The object whose widget is tinted; this object when not set.
	public GameObject tweenTarget;

	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
	public Color pressed = Color.grey;

	protected Color mColor;
	protected bool mStarted = false;
	protected bool mHighlighted = false;

	/// <summary>
	/// The widget's colour when the button is idle.
	/// </summary>
	public Color defaultColor
	{
		get
		{
			if (!mStarted) Init();
			return mColor;
		}
		set
		{
			if (!mStarted) Init();
			mColor = value;
		}
	}

	protected virtual void Start()
	{
		if (!mStarted)
		{
			Init();
			mStarted = true;
		}
	}

	protected virtual void OnEnable()
	{
		if (mStarted && mHighlighted) OnHover(false);
	}

	protected virtual void OnDisable()
	{
		if (mStarted && tweenTarget != null) SetColor(mColor);
	}

	protected void Init()
	{
		mStarted = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		mColor = (widget != null) ? widget.color : Color.white;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (enabled)
		{
			if (!mStarted) Start();
			SetColor(isPressed ? pressed : (mHighlighted ? hover : mColor));
		}
	}

	protected virtual void OnHover(bool isOver)
	{
		if (enabled)
		{
			if (!mStarted) Start();
			SetColor(isOver ? hover : mColor);
			mHighlighted = isOver;
		}
	}

	protected void SetColor(Color c)
	{
		if (tweenTarget == null) return;
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		if (widget != null) widget.color = c;
	}
}
