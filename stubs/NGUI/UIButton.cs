// Replacement for NGUI 2.x (UIButton), with the game's own addition EnableButton. A button is
// enabled while its collider is (or, with no collider, while its own flag is set).
using UnityEngine;

public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.grey;

	// Used when the button has no collider to switch.
	bool mEnabled = true;

	/// <summary>
	/// Whether the button takes input: its collider's enabled flag.
	/// </summary>
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return (col != null) ? col.enabled : mEnabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			bool current = (col != null) ? col.enabled : mEnabled;
			if (current != value)
			{
				if (col != null) col.enabled = value;
				mEnabled = value;
				UpdateColor(value, false);
			}
		}
	}

	/// <summary>
	/// The game's addition: enables or disables the button (collider and colour).
	/// </summary>
	public void EnableButton(bool bEnable)
	{
		isEnabled = bEnable;
	}

	protected override void OnEnable()
	{
		if (isEnabled) base.OnEnable();
		else UpdateColor(false, true);
	}

	protected override void OnHover(bool isOver)
	{
		if (isEnabled) base.OnHover(isOver);
	}

	protected override void OnPress(bool isPressed)
	{
		if (isEnabled) base.OnPress(isPressed);
	}

	/// <summary>
	/// Shows the default colour when enabled and disabledColor when not.
	/// </summary>
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		if (!mStarted) Init();
		SetColor(shouldBeEnabled ? defaultColor : disabledColor);
	}
}
