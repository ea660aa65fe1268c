// Replacement for NGUI 2.x (UIPopupList): a list of items with one selected. Setting selection
// shows it on textLabel and reports it to onSelectionChange and to the eventReceiver. Clicking
// opens or closes the list; no list is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public delegate void OnSelectionChange(string item);

	// Label that shows the selected item.
	public UILabel textLabel;

	public List<string> items = new List<string>();

	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	public OnSelectionChange onSelectionChange;

	[SerializeField] string mSelectedItem;

	bool mOpen = false;

	public bool isOpen { get { return mOpen; } }

	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem != value)
			{
				mSelectedItem = value;
				if (mSelectedItem == null) return;
				if (textLabel != null) textLabel.text = value;

				current = this;
				if (onSelectionChange != null) onSelectionChange(mSelectedItem);

				if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				{
					eventReceiver.SendMessage(functionName, mSelectedItem, SendMessageOptions.DontRequireReceiver);
				}
				current = null;
			}
		}
	}

	protected virtual void Start()
	{
		if (textLabel != null)
		{
			if (string.IsNullOrEmpty(mSelectedItem))
			{
				if (items.Count > 0) selection = items[0];
			}
			else
			{
				string s = mSelectedItem;
				mSelectedItem = null;
				selection = s;
			}
		}
	}

	void OnClick()
	{
		mOpen = !mOpen && items.Count > 0;
	}

	void OnSelect(bool isSelected)
	{
		if (!isSelected) mOpen = false;
	}
}
