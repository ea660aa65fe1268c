// Replacement for NGUI 2.x (NGUITools): the hierarchy functions the code calls.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Whether the object is active in the hierarchy.
	/// </summary>
	public static bool GetActive(GameObject go)
	{
		return go && go.activeInHierarchy;
	}

	/// <summary>
	/// The first component of type T on the object or on one of its parents.
	/// </summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		T comp = go.GetComponent<T>();

		if (comp == null)
		{
			Transform t = go.transform.parent;

			while (t != null && comp == null)
			{
				comp = t.gameObject.GetComponent<T>();
				t = t.parent;
			}
		}
		return comp;
	}
}
