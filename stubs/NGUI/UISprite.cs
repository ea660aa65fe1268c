// Replacement for NGUI 2.x (UISprite), with the game's own addition bMakePixelPerfect. It keeps
// the atlas and sprite name; it draws nothing.
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
	}

	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	[SerializeField] Type mType = Type.Simple;
	[SerializeField] float mFillAmount = 1.0f;

	/// <summary>
	/// The game's addition: when set, the sprite resizes itself to its atlas image whenever its
	/// sprite changes, as MakePixelPerfect does.
	/// </summary>
	public bool bMakePixelPerfect = false;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set
		{
			if (mAtlas != value)
			{
				mAtlas = value;
				hasChanged = true;
				if (bMakePixelPerfect) MakePixelPerfect();
			}
		}
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			if (string.IsNullOrEmpty(value))
			{
				if (string.IsNullOrEmpty(mSpriteName)) return;
				mSpriteName = "";
				hasChanged = true;
			}
			else if (mSpriteName != value)
			{
				mSpriteName = value;
				hasChanged = true;
				if (bMakePixelPerfect) MakePixelPerfect();
			}
		}
	}

	public virtual Type type
	{
		get { return mType; }
		set
		{
			if (mType != value)
			{
				mType = value;
				hasChanged = true;
			}
		}
	}

	/// <summary>
	/// Filled part of a filled sprite, 0 to 1.
	/// </summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mFillAmount != val)
			{
				mFillAmount = val;
				hasChanged = true;
			}
		}
	}

	/// <summary>
	/// The atlas entry for spriteName, or null when the atlas does not hold it.
	/// </summary>
	public UIAtlas.Sprite GetAtlasSprite()
	{
		if (mAtlas == null || string.IsNullOrEmpty(mSpriteName)) return null;
		return mAtlas.GetSprite(mSpriteName);
	}

	public override Material material
	{
		get { return (mAtlas != null) ? mAtlas.spriteMaterial : null; }
		set { }
	}

	/// <summary>
	/// A simple or filled sprite is pixel-perfect at the size of its atlas image.
	/// </summary>
	public override void MakePixelPerfect()
	{
		UIAtlas.Sprite sp = GetAtlasSprite();
		if (sp != null && (mType == Type.Simple || mType == Type.Filled))
		{
			Vector3 scale = cachedTransform.localScale;
			scale.x = Mathf.RoundToInt(sp.outer.width) + sp.paddingLeft + sp.paddingRight;
			scale.y = Mathf.RoundToInt(sp.outer.height) + sp.paddingTop + sp.paddingBottom;
			scale.z = 1f;
			cachedTransform.localScale = scale;
		}
		base.MakePixelPerfect();
	}
}
