/*
 * Drives a loading screen. Create finds the progress bar sprite, the loading label, a random tip
 * label and the background texture under the parent object. After that, SetLabelText sizes the
 * bar, Update shakes the label and SetBGTexture swaps the background.
 */
using UnityEngine;
using System.IO;

public class LoadingUI : UIBase
{
	protected UISprite m_pLoadingPercentSprite = null;
	protected UILabel m_pLabel = null;
	protected Vector3 m_vLabelPos = new Vector3(0f, 0f, 0f);

	protected UITexture m_pBGTex = null;
	protected UITextureInfo m_pBGTexInfo = null;

	protected UIPanel m_pParentPanel = null;
	
	protected UILabel m_pLoadingTip = null;

	public static int MAXCOUNT = 20;
	
	public override void Create()
	{
		base.Create();

		if(m_pParent == null)
		{
			return;
		}

		UISprite[] pSprite = m_pParent.GetComponentsInChildren<UISprite>();
		if(pSprite == null)
		{
			return;
		}

		for(int i=0; i<pSprite.Length; i++)
		{
			if(pSprite[i].name == "LoadingPercent")
			{
				m_pLoadingPercentSprite = pSprite[i];
				// The bar starts at zero width and stays hidden until progress passes 1%.
				m_pLoadingPercentSprite.transform.localScale = new Vector3(0f, 16, 1);
				m_pLoadingPercentSprite.gameObject.SetActive(false);
			}
		}

		UILabel[] pLabel = m_pParent.GetComponentsInChildren<UILabel>();
		if(pLabel == null)
		{
			return;
		}

		for(int i=0 ; i<pLabel.Length ; ++i)
		{
			if(pLabel[i].name == "NowLoading")
			{
				m_pLabel = pLabel[i];
				m_vLabelPos = m_pLabel.transform.localPosition;
			}
			else if(pLabel[i].name == "TipLabel")
			{
				// Integer Random.Range excludes its upper bound, so with MAXCOUNT 20 this picks a
				// tip key numbered 0001 to 0020. The tip label is hidden when that text is
				// missing.
				string str = "LoadingTip" + string.Format("{0:0000}" , Random.Range(1, MAXCOUNT+1));
				string pString = DataManager.Instance().GetGameText(str);
				
				if(pString == null)
				{
					pLabel[i].gameObject.SetActive(false);
				}
				else
				{
					pLabel[i].gameObject.SetActive(true);
					pLabel[i].text = pString;
				}
			}
		}

		UITexture[] pTex = m_pParent.GetComponentsInChildren<UITexture>(true);
		for(int i=0 ; i<pTex.Length ; ++i)
		{
			if(pTex[i].name == "BG")
			{
				m_pBGTex = pTex[i];
			}
		}
		
		UIPanel[] pPanel = m_pParent.GetComponentsInChildren<UIPanel>(true);
		m_pParentPanel = pPanel[0];
	}

	public override void Release()
	{
		base.Release();
	}

	public void SetLabelText(int iPercent)
	{
		if( iPercent<0 )
			iPercent = 0;
		else if( iPercent>= 100 )
			iPercent = 100;
		
        if(m_pLoadingPercentSprite == null)
			return;

		if(iPercent > 1)
		{
			m_pLoadingPercentSprite.gameObject.SetActive(true);
			// Percent is clamped to 0–100 and scaled against a full width of 954, so 50 gives 477.
			m_pLoadingPercentSprite.transform.localScale = new Vector3(954 * (iPercent /  100.0f), 16, 1);
		}
		else
		{
			m_pLoadingPercentSprite.gameObject.SetActive(false);
		}
	}

	public override bool Update()
	{
		// Each call offsets the label from its stored position by a random vector inside a unit
		// sphere, so it jitters in place.
		if( m_pLabel != null)
			m_pLabel.transform.localPosition = m_vLabelPos + Random.insideUnitSphere;
        
        return true;
    }

	public void SetBGTexture(UITextureInfo pTex)
	{
		m_pBGTex.SetCustomTexture(pTex);

		if(m_pParentPanel != null)
		{
			m_pParentPanel.Refresh();
		}
	}
}
