// Replacement for NGUI 2.x (UIDrawCall): only its clipping modes are kept, as panels use them.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None,
		HardClip,
		AlphaClip,
		SoftClip,
	}
}
