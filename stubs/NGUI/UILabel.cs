// Replacement for NGUI 2.x (UILabel), with the game's own additions (eFontRefType, eRefType,
// ReLocalizeString). It keeps the text and works out the printed size; it draws nothing.
using System.Text;
using UnityEngine;

public class UILabel : UIWidget
{
	/// <summary>
	/// The game's shared fonts, in the order of UIManager's font slots.
	/// </summary>
	public enum eFontRefType
	{
		SmallFont,
		MediumFont,
		LargeFont,
		MoneyFont,
	}

	// Which of UIManager's shared fonts this label uses; the font follows it when re-localised.
	public eFontRefType eRefType = eFontRefType.SmallFont;

	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";
	[SerializeField] int mMaxLineWidth = 0;
	[SerializeField] int mLineHeight = 0;
	[SerializeField] bool mEncoding = true;
	[SerializeField] bool mPassword = false;
	[SerializeField] bool mShowLastChar = false;

	bool mShouldBeProcessed = true;
	string mProcessedText = null;
	Vector2 mSize = Vector2.zero;
	Vector3 mLastScale = Vector3.one;

	/// <summary>
	/// The font: the one set on the label, or else UIManager's shared font for eRefType.
	/// </summary>
	public UIFont font
	{
		get
		{
			if (mFont == null)
			{
				UIManager pManager = UIManager.Instance();
				if (pManager != null) return pManager.GetUIFont(eRefType);
			}
			return mFont;
		}
		set
		{
			if (mFont != value)
			{
				mFont = value;
				hasChanged = true;
			}
		}
	}

	public string text
	{
		get { return mText; }
		set
		{
			if (string.IsNullOrEmpty(value))
			{
				if (!string.IsNullOrEmpty(mText)) mText = "";
				hasChanged = true;
			}
			else if (mText != value)
			{
				mText = value;
				hasChanged = true;
			}
		}
	}

	public bool supportEncoding
	{
		get { return mEncoding; }
		set
		{
			if (mEncoding != value)
			{
				mEncoding = value;
				hasChanged = true;
			}
		}
	}

	/// <summary>
	/// Maximum width of a line in pixels; 0 means no wrapping.
	/// </summary>
	public int lineWidth
	{
		get { return mMaxLineWidth; }
		set
		{
			if (mMaxLineWidth != value)
			{
				mMaxLineWidth = value;
				hasChanged = true;
			}
		}
	}

	public int lineHeight
	{
		get { return mLineHeight; }
		set
		{
			if (mLineHeight != value)
			{
				mLineHeight = value;
				hasChanged = true;
			}
		}
	}

	public bool password
	{
		get { return mPassword; }
		set
		{
			if (mPassword != value)
			{
				mPassword = value;
				hasChanged = true;
			}
		}
	}

	public bool showLastPasswordChar
	{
		get { return mShowLastChar; }
		set
		{
			if (mShowLastChar != value)
			{
				mShowLastChar = value;
				hasChanged = true;
			}
		}
	}

	/// <summary>
	/// Printed size in units of the font size: x is the widest line, y the number of lines.
	/// </summary>
	public override Vector2 relativeSize
	{
		get
		{
			if (hasChanged || mShouldBeProcessed || mLastScale != cachedTransform.localScale) ProcessText();
			return mSize;
		}
	}

	/// <summary>
	/// The game's addition: after a language change the label takes the current shared font for
	/// its eRefType and prints its text again.
	/// </summary>
	public void ReLocalizeString()
	{
		UIManager pManager = UIManager.Instance();
		if (pManager != null)
		{
			UIFont pFont = pManager.GetUIFont(eRefType);
			if (pFont != null) font = pFont;
		}
		mShouldBeProcessed = true;
		hasChanged = true;
	}

	/// <summary>
	/// A label is pixel-perfect at a scale equal to its font size.
	/// </summary>
	public override void MakePixelPerfect()
	{
		UIFont f = font;
		if (f != null && f.size > 0)
		{
			Vector3 scale = cachedTransform.localScale;
			scale.x = f.size;
			scale.y = f.size;
			scale.z = 1f;
			cachedTransform.localScale = scale;
			mShouldBeProcessed = true;
		}
		base.MakePixelPerfect();
	}

	public override bool OnUpdate()
	{
		if (mLastScale != cachedTransform.localScale)
		{
			mLastScale = cachedTransform.localScale;
			mShouldBeProcessed = true;
			return true;
		}
		return false;
	}

	void ProcessText()
	{
		hasChanged = false;
		mShouldBeProcessed = false;
		mLastScale = cachedTransform.localScale;

		string s = mEncoding ? StripSymbols(mText) : mText;
		if (mPassword)
		{
			StringBuilder hidden = new StringBuilder();
			int keep = (mShowLastChar && s.Length > 0) ? 1 : 0;
			for (int i = 0; i < s.Length - keep; ++i) hidden.Append('*');
			if (keep == 1) hidden.Append(s[s.Length - 1]);
			s = hidden.ToString();
		}

		// Wrapping works in font units: a line may be lineWidth pixels wide, and one unit is one
		// font size (the label's scale), as in NGUI 2.x.
		float scale = Mathf.Abs(mLastScale.x);
		float maxWidth = (mMaxLineWidth > 0) ? mMaxLineWidth / Mathf.Max(scale, 1f) : 0f;
		StringBuilder output = new StringBuilder();
		int lines = 1;
		float widest = 0f;
		float width = 0f;
		for (int i = 0; i < s.Length; ++i)
		{
			char c = s[i];
			if (c == '\n')
			{
				output.Append(c);
				widest = Mathf.Max(widest, width);
				width = 0f;
				++lines;
				continue;
			}
			float w = CharWidth(c);
			if (maxWidth > 0f && width > 0f && width + w > maxWidth)
			{
				output.Append('\n');
				widest = Mathf.Max(widest, width);
				width = 0f;
				++lines;
			}
			output.Append(c);
			width += w;
		}
		widest = Mathf.Max(widest, width);
		mProcessedText = output.ToString();

		if (string.IsNullOrEmpty(mProcessedText))
		{
			mSize = Vector2.one;
		}
		else
		{
			UIFont f = font;
			float spacing = (f != null && f.size > 0 && mLineHeight > 0) ? (float)mLineHeight / f.size : 1f;
			mSize = new Vector2(widest, 1f + (lines - 1) * spacing);
		}
		if (mMaxLineWidth > 0 && scale > 1f) mSize.x = Mathf.Max(mSize.x, mMaxLineWidth / scale);
	}

	// Width of one character in font units: full width for CJK and Hangul, half for the rest.
	static float CharWidth(char c)
	{
		if (c >= 0x1100 && (c <= 0x115F || (c >= 0x2E80 && c <= 0xA4CF) || (c >= 0xAC00 && c <= 0xD7A3) ||
			(c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFE30 && c <= 0xFE4F) || (c >= 0xFF00 && c <= 0xFF60) ||
			(c >= 0xFFE0 && c <= 0xFFE6)))
			return 1f;
		return 0.5f;
	}

	/// <summary>
	/// Removes NGUI colour markup: [rrggbb] and [-].
	/// </summary>
	static string StripSymbols(string text)
	{
		if (string.IsNullOrEmpty(text) || text.IndexOf('[') < 0) return text;
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (c == '[')
			{
				if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']')
				{
					i += 2;
					continue;
				}
				if (i + 7 < text.Length && text[i + 7] == ']' && IsHex(text, i + 1, 6))
				{
					i += 7;
					continue;
				}
			}
			sb.Append(c);
		}
		return sb.ToString();
	}

	static bool IsHex(string s, int start, int count)
	{
		for (int i = start; i < start + count; ++i)
		{
			char c = s[i];
			bool hex = (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
			if (!hex) return false;
		}
		return true;
	}
}
