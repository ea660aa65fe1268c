// Replacement for NGUI 2.x (UIAnchor): keeps an object at a side of the screen. Here it only marks
// the object (the code stops position walks at it); nothing is moved.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Side side = Side.Center;
}
