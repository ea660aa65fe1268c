/*
 * Costume shop screen: it hosts a CostumeListPanel, a per-language banner texture and a 3D shop
 * character with a speech box. Create finds the banner parts by name and moves the shared
 * RenderDepth01 object aside, saving its position for Release to restore. SetActive drives the
 * rest: showing builds the model and banner and refreshes the list without re-sorting, and hiding
 * releases them. Clicking a card opens CostumeShopInfoUI through a callback that hands it the
 * picked entry and hides this screen. Job filter buttons re-sort the list only when the filter
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class CostumeShopUI : UIBase
{	
	private CostumeListPanel				m_pUnitPanel	= new CostumeListPanel();
	private List <CostumeUnitInfo>			m_pSlots		= new List <CostumeUnitInfo>();
	private CostumeUnitInfo 				m_pPickInfo		= null;
	/// <summary>
	/// Current job filter passed to the list; -1 means all jobs.
	/// </summary>
	protected int							m_iRefreshSubJob = -1;

	private GameObject 						m_pLobbyRenderDepth = null;
	/// <summary>
	/// Original local position of RenderDepth01, restored in Release after Create moves it to
	/// (-300, 0, -300).
	/// </summary>
	private Vector3 						m_pLobbyRenderDepthPostion;

	private UITexture						m_pBannerTexture    = null;
	private UILabel							m_pLabelBanner		= null;
	private UITextureInfo					m_pTexInfoBG		= null;
	/// <summary>
	/// True once the banner texture has been applied, so Update does not apply it again every
	/// frame.
	/// </summary>
	protected bool 							m_bBannerSetting	= false;

	protected GameUnit      				m_pUnit				= null;
	protected CharacterData 				m_pClientData		= null;
	protected SpeechBoxUI					m_pSpeechBoxUI		= null;

	public override void Create ()
	{
		base.Create();

		UILabel[] 	 buttonComponents  = m_pParent.GetComponentsInChildren < UILabel >(true);
		for ( int i = 0 ; i < buttonComponents.Length ; i++ )
		{
			if( buttonComponents[i].name == "BannerImg" )
			{
				m_pLabelBanner = buttonComponents[i];
				break;
			}
		}

		UITexture [] 	texture = m_pParent.GetComponentsInChildren < UITexture >(true);
		for ( int i = 0; i < texture.Length; i++ )
		{
			if ( texture[i].name == "BannerImg" )
			{
				m_pBannerTexture = texture[i];
				break;
			}
		}

	// 3d 렌더.
		m_pLobbyRenderDepth = GameObject.Find("RenderDepth01");
		m_pLobbyRenderDepthPostion = new Vector3(m_pLobbyRenderDepth.transform.localPosition.x,			
			                                 m_pLobbyRenderDepth.transform.localPosition.y,			
			                                 m_pLobbyRenderDepth.transform.localPosition.z);
		
		m_pLobbyRenderDepth.transform.localPosition = new Vector3(-300, 0, -300);
		BannerInit();
		CostumeSlotInit();
		ModelInit();
		// Hiding at the end of Create also runs ModelRelease and BannerRelease, so the model and
		// banner built just above exist only until the screen is next shown.
		SetActive(false);
	}

	public override bool Update()
	{
		m_pUnitPanel.Update();

		if (m_pUnit != null)
		{
			// The model appears once SetActiveCount reports it ready; it then plays its appearance
			// animation once and starts the greeting speech.
			if (!m_pUnit.GetActive())
			{
				m_pUnit.SetActiveCount();

				if(m_pUnit.GetActive())
				{
					m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_Appearance, false, false, 0.2f);
					m_pUnit.SetActive(true);

					m_pSpeechBoxUI.SetSpeech(SpeechBoxUI.ESPEECH.E_INN);
				}
			}

			// When no animation is playing, the model falls back to a looping idle animation.
			if (m_pUnit.GetDraw().GetOwnwerModel() != null && !m_pUnit.GetDraw().IsPlayAnimation())
			{
				m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_AttackIdle, true, false, 0.5f);
			}
			m_pUnit.Update();
		}

		if(m_pSpeechBoxUI != null) 
		{
			m_pSpeechBoxUI.Updata ();
		}

		// The banner texture may load after BannerInit, so it is applied here the first frame it
		// is ready.
		if(m_pTexInfoBG != null && !m_bBannerSetting && m_pTexInfoBG.IsLoad() && m_pBannerTexture != null)
		{
			SetActive(m_pBannerTexture, true);
			m_pBannerTexture.SetCustomTexture(m_pTexInfoBG);
			m_bBannerSetting = true;
		}
		
		return true;
	}

	public override void Release()
	{
		m_pLobbyRenderDepth.transform.localPosition = m_pLobbyRenderDepthPostion;
		BannerRelease();
		ModelRelease();
		base.Release();
	}

	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI("CostumeShopUI");
		UIManager.Instance().RemoveUI("CostumeShopInfoUI");

		// Returns to the character info screen if it exists, otherwise to the lobby.
		CharacterInfoUI characterInfoUI = UIManager.Instance().GetUI("CharacterInfoUI") as CharacterInfoUI;
		if(characterInfoUI == null)
		{
			LobbyUI lobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
			if(lobbyUI != null)
				lobbyUI.SetActive(true);	
		
		}
		else
		{
			characterInfoUI.BackCostumeShopUI();
			characterInfoUI.SetActive(true);
		}

		return base.CloseUI();
	}

	public override void OnActivate(GameObject gs)
	{
		// -99 marks a control that is not a job filter; "SortAll" maps to -1, which SortItems
		// treats as no filter.
		int iSubJob = -99;
		if( gs.name == "SortSorcerer" ) iSubJob =4;
		else if( gs.name == "SortCrusader" ) iSubJob = 2;
		else if( gs.name == "SortWarrior" ) iSubJob = 1;
		else if( gs.name == "SortAssassin" ) iSubJob = 3;
		else if( gs.name == "SortPriest" ) iSubJob = 5;
		else if( gs.name == "SortAll" ) iSubJob = -1;

		// Re-sorts only when the filter actually changes, so repeated taps on the same tab do
		// nothing.
		if(iSubJob != -99 && m_iRefreshSubJob != iSubJob)
		{
			m_iRefreshSubJob = iSubJob;
			m_pUnitPanel.Refresh ( true, m_iRefreshSubJob);
		}
	}
	
	public override void SetActive(bool bActive)
	{
		base.SetActive(bActive);
		if(bActive)
		{
			ModelInit();
			BannerInit();
			// Shows the list again with the current filter but no re-sort or reposition, keeping
			// the existing order.
			m_pUnitPanel.Refresh(false, m_iRefreshSubJob, false);
		}
		else
		{ 
			ModelRelease();
			BannerRelease();
		}
	}

	private void CostumeSlotInit()
	{
		m_pUnitPanel.Create( this, 4);

		int i = 0;
		// Adds one placeholder entry with iTID 0 for each sorted costume, but only the first time,
		// while m_pSlots is still empty.
		if ( m_pSlots.Count == 0 )
		{
			int		Count = m_pUnitPanel.GetNowSortUnitCount();
			for ( i = 0; i < Count; i++ )
			{
				CostumeUnitInfo cInfo = m_pUnitPanel.GetUnitSortInfo(i);
				if(cInfo == null)
					continue;

				CostumeUnitInfo info = new CostumeUnitInfo();
				info.iTID = 0;
				m_pSlots.Add(info);
			}
		}
	}

	private void BannerInit()
	{
		SetActive(m_pLabelBanner, true);
		
		BannerRelease();
		
		// Banner path ends with the lowercased language code.
		m_pTexInfoBG = UIManager.Instance().GetUITex("costumeshop/costumeshop1_"+DataManager.Instance().m_Language.ToLower());
		if(m_pTexInfoBG.IsLoad())
		{
			if(m_pBannerTexture != null)
			{
				SetActive(m_pBannerTexture, true);	
				m_pBannerTexture.SetCustomTexture(m_pTexInfoBG);
			}
		}
	}

	private void BannerRelease()
	{
		if(m_pTexInfoBG != null) 
		{
			m_pTexInfoBG.ReleaseData();
		}
		
		SetActive(m_pBannerTexture, false);
		m_bBannerSetting = false;
	}

	/// <summary>
	/// The speech box is created once and kept. The unit is rebuilt only after ModelRelease has set
	/// it to null, and it starts inactive so Update can play its appearance animation when it is
	/// ready.
	/// </summary>
	private void ModelInit()
	{
		if (m_pSpeechBoxUI == null)
		{
			m_pSpeechBoxUI = new SpeechBoxUI(m_pParent);
		}
		
		m_pClientData	  = DataManager.Instance().GetCharacterData(DataManager.COSTUMESHOPMODEL);
		if(m_pClientData == null)
		{	
			return;
		}
		
		ModelInfo model = ModelManager.Instance().GetModel(m_pClientData.pResoureceFileName);
		if(model != null)
		{
			if (m_pUnit == null)
			{
				m_pUnit = new GameUnit();
				m_pUnit.Create();

				int iLodCount = 1;
				model.PrepareLoadAniData (false);
				model.PrepareLoadData(iLodCount);
				model.PrepareDataDefAni(iLodCount);
				m_pUnit.CreateModelDrawData(m_pClientData.iID, 0.9f , iLodCount);

				Vector3 v = new Vector3(50.0f, 50.0f, 50.0f);
				m_pUnit.SetPosition(v.x, v.y, v.z);
				m_pUnit.SetRotation(180);

				m_pUnit.SetActive(false);
			}
		}
	}

	private void ModelRelease()
	{
		if(m_pSpeechBoxUI != null) 
		{
			m_pSpeechBoxUI.Release();
		}
		
		if (m_pUnit != null)
		{
			m_pUnit.Release();
			m_pUnit = null;
		}
	}

	public void CheckLoadModelPossible()
	{
		// Already-visible screens return at once; otherwise the screen is shown and the lobby
		// hidden only when asset and model loading have both finished.
		if ( GetActive() ) return;
		if (m_pUnit != null)
		{
			m_pUnit.Update();
		}
		
		if (AssetManager.Instance().IsLoadComplete() && ModelManager.Instance().IsLoadComplete())
		{
			SetActive(true);
			
			// 로비 UI 윈도우 오프!
			LobbyUI lui = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
			if(lui != null)
			{
				lui.SetActive(false);
			}
		}
		else
		{
			SetActive(false);
		}
	}

	public override void OnClick(GameObject gs)
	{
		if ( gs.name == "CloseButton" )
		{
			CloseUI();
			return;
		}

		m_pPickInfo = m_pUnitPanel.OnClick ( gs );
		
		if ( m_pPickInfo != null )
		{
			UIManager.Instance().AddUI("CostumeShopInfoUI", OnCostumeShopInfoUI,0);		
		}
	}
	
	public void OnCostumeShopInfoUI ( UIBase pUI, int iSel )
	{
		CostumeShopInfoUI cUI = pUI as CostumeShopInfoUI;
		if ( cUI != null ) 
		{
			cUI.SetActive (true);
			cUI.SetCostumInitialize ( m_pPickInfo );
			SetActive(false);
		}
	}

	public override void OnPress(GameObject gs)
	{
		if( gs.name == "TouchUI")
		{
			if( m_pUnit != null && m_pUnit.GetDraw() != null)
			{
				if(m_pUnit.GetDraw().GetAnimType() == eAniType.eAni_AttackIdle)
				{
					// Pressing the character while it is idle plays one of two skill animations,
					// chosen by whether a random number from 0 to 99 is even.
					if(UnityEngine.Random.Range(0, 100) % 2 == 0)
					{
						m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_Skill1, true, false, 0.2f);
					}
					else
					{
						m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_Skill2, true, false, 0.2f);
					}
				}

				m_pSpeechBoxUI.SetSpeech(SpeechBoxUI.ESPEECH.E_CLICK);
			}
		}
	}
}
