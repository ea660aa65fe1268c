// Replacement for NGUI 2.x (UICheckbox), as the game uses it: a click toggles it, checkboxes that
// share a radioButtonRoot act as one radio group, and a change sends functionName to the
// eventReceiver with the checkbox's own GameObject (the game's receivers take a GameObject and
// read isChecked back); in a radio group only the checked one sends it.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public static UICheckbox current;

	public delegate void OnStateChange(bool state);

	// Sprite shown while checked.
	public UISprite checkSprite;

	public bool startsChecked = true;

	// Checkboxes under the same root form a radio group.
	public Transform radioButtonRoot;

	// Whether a radio group may have no checkbox checked.
	public bool optionCanBeNone = false;

	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;

	// When set, the parent object becomes the radio group root on Awake.
	[SerializeField] bool option = false;

	bool mChecked = true;
	bool mStarted = false;
	Transform mTrans;

	public bool isChecked
	{
		get { return mChecked; }
		set { if (radioButtonRoot == null || value || optionCanBeNone || !mStarted) Set(value); }
	}

	protected virtual void Awake()
	{
		mTrans = transform;
		if (checkSprite != null) checkSprite.alpha = startsChecked ? 1f : 0f;

		if (option)
		{
			option = false;
			if (radioButtonRoot == null) radioButtonRoot = mTrans.parent;
		}
	}

	protected virtual void Start()
	{
		if (eventReceiver == null) eventReceiver = gameObject;
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}

	void Set(bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
			if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
		}
		else if (mChecked != state)
		{
			// Uncheck the other checkboxes of the radio group.
			if (radioButtonRoot != null && state)
			{
				UICheckbox[] cbs = radioButtonRoot.GetComponentsInChildren<UICheckbox>(true);

				for (int i = 0, imax = cbs.Length; i < imax; ++i)
				{
					UICheckbox cb = cbs[i];
					if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
				}
			}

			mChecked = state;
			if (checkSprite != null) checkSprite.alpha = mChecked ? 1f : 0f;

			current = this;
			if (onStateChange != null) onStateChange(mChecked);

			// A radio group member reports only its selection; the game's receivers act on the
			// sender's name alone.
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName) && (mChecked || radioButtonRoot == null))
			{
				eventReceiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			}
			current = null;
		}
	}
}
