// Replacement for NGUI 2.x (UIFont): a bitmap font. Only its pixel size is kept; glyphs are not.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	[SerializeField] int mSize = 20;

	/// <summary>
	/// Pixel height of one line of the font.
	/// </summary>
	public int size
	{
		get { return mSize; }
		set { mSize = value; }
	}
}
