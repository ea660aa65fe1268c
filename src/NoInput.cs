/*
 * Shows a loading effect only after this UI has been active for CREATEEFFECTTIME seconds.
 * SetActive(true) starts the countdown, Update counts it down each frame and creates "FxLoading"
 * once, and SetActive(false) destroys the effect.
 */
using UnityEngine;

public class NoInput : UIBase {

	protected static float CREATEEFFECTTIME = 2.0f;
	protected float m_fTime = 0.0f;
	protected UI2DEffect m_pEffect = null;
	protected bool m_bEffectView = true;

	public NoInput()
	{
	
	}
	
	public override bool Update()
	{
		// A false flag cancels any running countdown once, then re-arms itself.
		if(m_bEffectView == false )
		{
			m_fTime = 0.0f;
			m_bEffectView = true;
		}

		if( m_fTime > 0.0f )
		{
			m_fTime -= Time.deltaTime;
			// The null check keeps a second effect from being created while one exists.
			if( m_fTime <= 0.0f && m_pEffect == null)
			{
				m_pEffect =  UIManager.Instance().Create2DEffect("FxLoading",true);
				if( m_pEffect != null )
				{
					Vector3 vec = m_pParent.transform.localPosition;
					// The effect is placed at the parent's local position, offset by values
					// converted through UIManager's helpers.
					UIManager.Instance().SetUI2DEffectPos( m_pEffect , new Vector3( vec.x + UIManager.Get2DEffectPosX( -640 ), vec.y + UIManager.Get2DEffectPosY( -360 ), vec.z ) );
				}
			}
		}


		return true;
	}


	public void SetEffectView( bool bEffectView )
	{
		m_bEffectView = bEffectView;
	}

	public override void SetActive( bool bActive  )
	{
		if(bActive == true )
		{

			m_fTime = CREATEEFFECTTIME;
		}
		else
		{
			if( m_pEffect != null )
			{
				// Clearing the reference lets the next activation create a fresh effect.
				UIManager.Instance().Destroy2DEffect(m_pEffect);
				m_pEffect = null;
			}
		}

		base.SetActive(bActive);
	}

}
