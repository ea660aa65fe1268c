// Replacement for NGUI 2.x (UIAtlas): a named list of sprite rectangles on one texture.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name = "Unity Bug";
		public Rect outer = new Rect(0f, 0f, 1f, 1f);

		public float paddingLeft = 0f;
		public float paddingRight = 0f;
		public float paddingTop = 0f;
		public float paddingBottom = 0f;
	}

	public Material material;
	public List<Sprite> sprites = new List<Sprite>();

	/// <summary>
	/// Always returns the material field; NGUI's atlas instead forwards this, and GetSprite, to its
	/// replacement atlas when one is set.
	/// </summary>
	public Material spriteMaterial
	{
		get { return material; }
		set { material = value; }
	}

	public Sprite GetSprite(string name)
	{
		if (!string.IsNullOrEmpty(name))
		{
			for (int i = 0, imax = sprites.Count; i < imax; ++i)
			{
				Sprite s = sprites[i];
				if (!string.IsNullOrEmpty(s.name) && name == s.name) return s;
			}
		}
		return null;
	}
}
