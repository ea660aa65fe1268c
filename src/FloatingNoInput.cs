using UnityEngine;

/// <summary>
/// Floating input blocker: a full-screen collider panel that swallows taps while it is shown.
/// It has no behaviour of its own beyond showing and hiding (LoginScene hides it at once).
/// </summary>
public class FloatingNoInput : UIBase
{
	public FloatingNoInput()
	{
	}
}
