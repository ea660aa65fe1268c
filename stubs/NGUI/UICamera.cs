// Replacement for NGUI 2.x (UICamera): the event side of NGUI. Input reaches widgets through
// Notify (a SendMessage to the object), and UICamera keeps the touch state NGUI keeps: the
// pressed and hovered object, the current touch and the selected object.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>
	/// State of one touch (or the mouse), as NGUI keeps it while a press lasts.
	/// </summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;

		public GameObject last;
		public GameObject current;
		public GameObject pressed;
		public GameObject dragged;

		public float clickTime = 0f;
		public bool dragStarted = false;
	}

	// Object that also receives every event sent through Notify.
	public static GameObject genericEventHandler;

	// The UICamera sending the current event (none here: events come from Notify).
	public static UICamera current = null;

	// The touch being processed; kept from press to click.
	public static MouseOrTouch currentTouch = null;

	// The object under the touch: set on press, cleared once the tap has ended with its click.
	public static GameObject hoveredObject;

	static GameObject mSel = null;
	static MouseOrTouch mTouch = new MouseOrTouch();

	/// <summary>
	/// The object with input focus (an input field while typing). Changing it sends
	/// OnSelect(false) to the old object and OnSelect(true) to the new one.
	/// </summary>
	public static GameObject selectedObject
	{
		get { return mSel; }
		set
		{
			if (mSel != value)
			{
				GameObject old = mSel;
				mSel = value;
				if (old != null) Send(old, "OnSelect", false);
				if (mSel != null) Send(mSel, "OnSelect", true);
			}
		}
	}

	/// <summary>
	/// Whether the object is the one under the touch.
	/// </summary>
	public static bool IsHighlighted(GameObject go)
	{
		return go != null && hoveredObject == go;
	}

	/// <summary>
	/// Sends an event to go (and to genericEventHandler) as NGUI does, keeping NGUI's touch
	/// bookkeeping: OnPress(true) makes go the pressed and hovered object and takes the focus
	/// from another object; OnClick gives go the focus first and ends the tap; OnSelect moves
	/// the focus to or from go.
	/// </summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null) return;

		if (funcName == "OnPress" && obj is bool)
		{
			if ((bool)obj)
			{
				currentTouch = mTouch;
				mTouch.pressed = go;
				mTouch.current = go;
				mTouch.dragged = go;
				mTouch.delta = Vector2.zero;
				mTouch.totalDelta = Vector2.zero;
				mTouch.dragStarted = false;
				hoveredObject = go;
				if (mSel != null && mSel != go) selectedObject = null;
			}
		}
		else if (funcName == "OnClick")
		{
			currentTouch = mTouch;
			mTouch.current = go;
			if (mSel != go)
			{
				mSel = go;
				Send(go, "OnSelect", true);
			}
		}
		else if (funcName == "OnSelect" && obj is bool)
		{
			if ((bool)obj)
			{
				if (mSel != go)
				{
					GameObject old = mSel;
					mSel = go;
					if (old != null) Send(old, "OnSelect", false);
				}
			}
			else if (mSel == go)
			{
				mSel = null;
			}
		}
		else if (funcName == "OnDrag" && obj is Vector2)
		{
			currentTouch = mTouch;
			mTouch.delta = (Vector2)obj;
			mTouch.totalDelta += mTouch.delta;
			mTouch.dragStarted = true;
		}

		Send(go, funcName, obj);

		if (funcName == "OnPress" && obj is bool && !(bool)obj)
		{
			mTouch.last = mTouch.pressed;
			mTouch.pressed = null;
		}
		else if (funcName == "OnClick")
		{
			mTouch.clickTime = Time.realtimeSinceStartup;
			mTouch.last = go;
			mTouch.current = null;
			mTouch.dragged = null;
			hoveredObject = null;
			currentTouch = null;
		}
	}

	static void Send(GameObject go, string funcName, object obj)
	{
		if (go == null) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);

		if (genericEventHandler != null && genericEventHandler != go)
		{
			genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}
}
