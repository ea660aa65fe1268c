// Replacement for NGUI 2.x (UITexture), with the game's own additions (SetCustomTexture,
// m_pCustomTex, m_OriginColor). It keeps the texture, shader and colour; it draws nothing.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] Shader mShader;

	/// <summary>
	/// The game's addition: the colour the texture shows once its custom texture is in place.
	/// </summary>
	public Color m_OriginColor = Color.white;

	/// <summary>
	/// The game's addition: the loaded-or-loading texture entry this widget shows.
	/// </summary>
	public UITextureInfo m_pCustomTex = null;

	public Shader shader
	{
		get
		{
			if (mShader == null)
			{
				Material mat = material;
				if (mat != null) mShader = mat.shader;
			}
			return mShader;
		}
		set
		{
			if (mShader != value)
			{
				mShader = value;
				Material mat = material;
				if (mat != null) mat.shader = value;
				hasChanged = true;
			}
		}
	}

	/// <summary>
	/// The game's addition: shows the texture of pInfo. An entry that is still loading is kept and
	/// shown as soon as its texture arrives (checked on every update).
	/// </summary>
	public void SetCustomTexture(UITextureInfo pInfo)
	{
		m_pCustomTex = pInfo;
		ApplyCustomTexture();
	}

	void ApplyCustomTexture()
	{
		if (m_pCustomTex == null)
		{
			return;
		}
		Texture2D pTex = m_pCustomTex.m_pUITex;
		if (pTex == null)
		{
			return;
		}
		if (mainTexture != pTex)
		{
			mainTexture = pTex;
			color = m_OriginColor;
		}
	}

	public override bool OnUpdate()
	{
		ApplyCustomTexture();
		return false;
	}

	/// <summary>
	/// A texture is pixel-perfect at its own pixel size.
	/// </summary>
	public override void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		if (tex != null && tex.width > 0 && tex.height > 0)
		{
			Vector3 scale = cachedTransform.localScale;
			scale.x = tex.width;
			scale.y = tex.height;
			scale.z = 1f;
			cachedTransform.localScale = scale;
		}
		base.MakePixelPerfect();
	}
}
