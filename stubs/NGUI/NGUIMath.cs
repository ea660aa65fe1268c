// Replacement for NGUI 2.x (NGUIMath): colour and hex conversions, spring interpolation and the widget
// bounds and rectangle constraint that scrolling panels use.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>
	/// Value of one hexadecimal digit; anything that is not a digit counts as 0xF.
	/// </summary>
	public static int HexToDecimal(char ch)
	{
		switch (ch)
		{
			case '0': return 0x0;
			case '1': return 0x1;
			case '2': return 0x2;
			case '3': return 0x3;
			case '4': return 0x4;
			case '5': return 0x5;
			case '6': return 0x6;
			case '7': return 0x7;
			case '8': return 0x8;
			case '9': return 0x9;
			case 'a':
			case 'A': return 0xA;
			case 'b':
			case 'B': return 0xB;
			case 'c':
			case 'C': return 0xC;
			case 'd':
			case 'D': return 0xD;
			case 'e':
			case 'E': return 0xE;
			case 'f':
			case 'F': return 0xF;
		}
		return 0xF;
	}

	/// <summary>
	/// The low 24 bits of num as six upper-case hex digits.
	/// </summary>
	public static string DecimalToHex(int num)
	{
		num &= 0xFFFFFF;
		return num.ToString("X6");
	}

	/// <summary>
	/// The colour packed as 0xRRGGBBAA.
	/// </summary>
	public static int ColorToInt(Color c)
	{
		int retVal = 0;
		retVal |= Mathf.RoundToInt(c.r * 255f) << 24;
		retVal |= Mathf.RoundToInt(c.g * 255f) << 16;
		retVal |= Mathf.RoundToInt(c.b * 255f) << 8;
		retVal |= Mathf.RoundToInt(c.a * 255f);
		return retVal;
	}

	/// <summary>
	/// Fraction of the way a spring of this strength travels in deltaTime (framerate-independent).
	/// </summary>
	public static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		deltaTime = 0.001f * strength;
		float cumulative = 0f;
		for (int i = 0; i < ms; ++i) cumulative = Mathf.Lerp(cumulative, 1f, deltaTime);
		return cumulative;
	}

	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
	}

	/// <summary>
	/// Offset that moves the rectangle (minRect, maxRect) inside the area (minArea, maxArea); a
	/// rectangle larger than the area is allowed to overhang it by the difference.
	/// </summary>
	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		Vector2 offset = Vector2.zero;

		float contentX = maxRect.x - minRect.x;
		float contentY = maxRect.y - minRect.y;

		float areaX = maxArea.x - minArea.x;
		float areaY = maxArea.y - minArea.y;

		if (contentX > areaX)
		{
			float diff = contentX - areaX;
			minArea.x -= diff;
			maxArea.x += diff;
		}

		if (contentY > areaY)
		{
			float diff = contentY - areaY;
			minArea.y -= diff;
			maxArea.y += diff;
		}

		if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
		if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
		if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
		if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;

		return offset;
	}

	/// <summary>
	/// Bounds of every active widget below child, in the space of root. Returns false (and zero
	/// bounds) when there is no widget.
	/// </summary>
	public static bool CalculateRelativeWidgetBounds(Transform root, Transform child, out Vector3 min, out Vector3 max)
	{
		min = Vector3.zero;
		max = Vector3.zero;
		bool found = false;
		UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>(false);

		for (int i = 0, imax = widgets.Length; i < imax; ++i)
		{
			UIWidget w = widgets[i];
			if (!w.enabled) continue;

			Vector2 size = w.relativeSize;
			Vector2 offset = w.pivotOffset;
			float x0 = (offset.x) * size.x;
			float y0 = (offset.y - 1f) * size.y;
			float x1 = x0 + size.x;
			float y1 = y0 + size.y;

			// Corners in the widget's space, then up the parent chain to root. Rotation is ignored:
			// NGUI 2.x lists are laid out with positions and scales only.
			Vector3 a = ToRoot(root, w.cachedTransform, new Vector3(x0, y0, 0f));
			Vector3 b = ToRoot(root, w.cachedTransform, new Vector3(x1, y1, 0f));
			Vector3 lo = Vector3.Min(a, b);
			Vector3 hi = Vector3.Max(a, b);

			if (!found)
			{
				min = lo;
				max = hi;
				found = true;
			}
			else
			{
				min = Vector3.Min(min, lo);
				max = Vector3.Max(max, hi);
			}
		}
		return found;
	}

	static Vector3 ToRoot(Transform root, Transform t, Vector3 p)
	{
		while (t != null && t != root)
		{
			Vector3 s = t.localScale;
			p = new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + t.localPosition;
			t = t.parent;
		}
		return p;
	}
}
