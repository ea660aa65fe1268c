using UnityEngine;

/// <summary>
/// Extra spacing after one grid cell, read when the cells are laid out (chat lines and rule
/// texts of several lines are taller than one cell).
/// </summary>
public class UIGridOffset : MonoBehaviour
{
	public float cellOffset = 0.0f;
}
