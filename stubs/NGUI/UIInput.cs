// Replacement for NGUI 2.x (UIInput): a text field. While it has the focus (UICamera's selected
// object) typed text arrives as OnInput(string) and is appended; '\n' submits: onSubmit and
// functionName (sent to eventReceiver) get the text, and the field loses the focus.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate void OnSubmit(string inputString);

	// The input being submitted.
	public static UIInput current;

	// Label that shows the text; the first child label when not set.
	public UILabel label;

	// Maximum number of characters; 0 means no limit.
	public int maxChars = 0;

	public string caratChar = "|";

	public bool isPassword = false;

	// Whether the label's text at start is the field's text (otherwise it is the hint shown while
	// the field is empty).
	public bool useLabelTextAtStart = false;

	public Color activeColor = Color.white;

	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	public OnSubmit onSubmit;

	string mText = "";
	string mDefaultText = "";
	Color mDefaultColor = Color.white;
	bool mDoInit = true;

	/// <summary>
	/// The typed text (without the caret or the hint).
	/// </summary>
	public virtual string text
	{
		get
		{
			if (mDoInit) Init();
			return mText;
		}
		set
		{
			if (mDoInit) Init();
			mText = value;

			if (label != null)
			{
				if (string.IsNullOrEmpty(value)) value = mDefaultText;

				label.supportEncoding = false;
				label.text = selected ? value + caratChar : value;
				label.showLastPasswordChar = selected;
				label.color = (selected || value != mDefaultText) ? activeColor : mDefaultColor;
			}
		}
	}

	/// <summary>
	/// Whether the field has the focus.
	/// </summary>
	public bool selected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (!value && UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
			else if (value) UICamera.selectedObject = gameObject;
		}
	}

	protected void Init()
	{
		if (mDoInit)
		{
			mDoInit = false;
			if (label == null) label = GetComponentInChildren<UILabel>();

			if (label != null)
			{
				if (useLabelTextAtStart) mText = label.text;
				mDefaultText = label.text;
				mDefaultColor = label.color;
				label.supportEncoding = false;
				label.password = isPassword;
			}
			else enabled = false;
		}
	}

	protected virtual void OnEnable()
	{
		if (UICamera.IsHighlighted(gameObject)) OnSelect(true);
	}

	protected virtual void OnDisable()
	{
		if (UICamera.IsHighlighted(gameObject)) OnSelect(false);
	}

	void OnSelect(bool isSelected)
	{
		if (mDoInit) Init();

		if (label != null && enabled && NGUITools.GetActive(gameObject))
		{
			if (isSelected)
			{
				mText = (!useLabelTextAtStart && label.text == mDefaultText) ? "" : label.text;
				label.color = activeColor;
				if (isPassword) label.password = true;
				UpdateLabel();
			}
			else
			{
				if (string.IsNullOrEmpty(mText))
				{
					label.text = mDefaultText;
					label.color = mDefaultColor;
					if (isPassword) label.password = false;
				}
				else label.text = mText;

				label.showLastPasswordChar = false;
			}
		}
	}

	void OnInput(string input)
	{
		if (mDoInit) Init();
		if (selected && enabled && NGUITools.GetActive(gameObject))
		{
			Append(input);
		}
	}

	void Append(string input)
	{
		for (int i = 0, imax = input.Length; i < imax; ++i)
		{
			char c = input[i];

			if (c == '\b')
			{
				// Backspace
				if (mText.Length > 0)
				{
					mText = mText.Substring(0, mText.Length - 1);
					SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
				}
			}
			else if (c == '\r' || c == '\n')
			{
				// Submit
				current = this;
				if (onSubmit != null) onSubmit(mText);
				if (eventReceiver == null) eventReceiver = gameObject;
				eventReceiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
				current = null;
				selected = false;
				return;
			}
			else if (c >= ' ')
			{
				// Append the character and notify the receivers
				if (maxChars == 0 || mText.Length < maxChars)
				{
					mText += c;
					SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		UpdateLabel();
	}

	/// <summary>
	/// Shows the text with the caret while the field has the focus.
	/// </summary>
	void UpdateLabel()
	{
		if (label == null) return;
		if (mDoInit) Init();
		if (maxChars > 0 && mText.Length > maxChars) mText = mText.Substring(0, maxChars);

		string processed = selected ? (mText + caratChar) : mText;
		label.supportEncoding = false;
		label.text = processed;
		label.showLastPasswordChar = selected;
	}
}
