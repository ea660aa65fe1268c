// Replacement for NGUI 2.x (UISlider): a value from 0 to 1, optionally in steps; a change is
// reported to onValueChange and to the eventReceiver.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public static UISlider current;

	public delegate void OnValueChange(float val);

	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public OnValueChange onValueChange;

	// 0 or 1 for a continuous slider, otherwise the number of positions.
	public int numberOfSteps = 0;

	[SerializeField] float rawValue = 1f;

	public float sliderValue
	{
		get
		{
			float val = rawValue;
			if (numberOfSteps > 1) val = Mathf.Round(val * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return val;
		}
		set { Set(value, false); }
	}

	void Set(float input, bool force)
	{
		float val = Mathf.Clamp01(input);
		if (val < 0.001f) val = 0f;

		float prevStep = sliderValue;
		rawValue = val;
		float nextStep = sliderValue;

		if (force || prevStep != nextStep)
		{
			current = this;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, nextStep, SendMessageOptions.DontRequireReceiver);
			}
			if (onValueChange != null) onValueChange(nextStep);
			current = null;
		}
	}
}
