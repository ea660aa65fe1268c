/*
 * Drives a two-party guild war formation screen. Create finds the Party1 and Party2 groups, hides
 * their OK buttons and has the shared ModeStart fill five hero icons per party from the GuildWar1
 * and GuildWar2 slot types. Clicking a party's edit button, or one of its icons while no
 * FormationUI is open, reopens ModeStart's formation view for that slot type and disables the
 * other party's buttons. Closing needs at least one character across both parties; RemoveUI then
 * starts a two-frame countdown that Update runs down before ReleaseUI removes the screen and
 * unregisters it from GuildWarUIManager.
 */
using UnityEngine;


public class GuildFormationUI : UIBase
{
	/// <summary>
	/// Frames left before the screen is torn down, with zero meaning open. While it is above zero,
	/// OnClick ignores input and RemoveUI does nothing, and Update decrements it and calls
	/// ReleaseUI when it reaches zero.
	/// </summary>
	protected int	m_iCloseCount = 0;
	protected bool	m_bServerWait = false;
	
	public GameObject	m_pObjectParty1;
	public GameObject	m_pObjectParty2;
	
	protected UIButton	m_pButtonParty1;
	protected UIButton	m_pButtonParty2;
	protected UIButton	m_pButtonOk1;
	protected UIButton	m_pButtonOk2;
	
	/// <summary>
	/// One helper serves both parties. Each party switch calls Create on it again with a new slot
	/// type, and it receives the clicks forwarded while the FormationUI is open.
	/// </summary>
	public ModeStart	m_pModeStart = new ModeStart();

	public override void Create()
	{
		// Registers with GuildWarUIManager before base setup; ReleaseUI removes this same
		// registration.
		GuildWarUIManager.Instance().AddGuildSubUI(this);
		
		base.Create();
		
		m_pModeStart.Create( m_pParent, this );
		// Starts on the first party's slot type. The second party's icons below pass GuildWar2
		// explicitly, so they do not depend on this setting.
		m_pModeStart.SetSlotType(EPlaySlotType.EPlaySlotType_GuildWar1, false);
		
        AllBGUI pAllBGUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
		if( pAllBGUI != null )
		{
			// Hides the top menu while this screen is shown; RemoveUI and SetActive(true) set it
			// again.
			pAllBGUI.SetActiveTopMenu( false );
		}

		// Passing true includes inactive objects. Matching is by exact object name, so renaming
		// Party1, Party2 or their button children leaves the matching field null.
		Transform[] objs = m_pParent.GetComponentsInChildren <Transform>(true);		
		for( int i = 0; i < objs.Length; i++ )
		{
			if( objs[i].name == "Party1" )
			{
				m_pObjectParty1 = objs[i].gameObject;
				UIButton[] btn = objs[i].gameObject.GetComponentsInChildren <UIButton>(true);			
				for( int j = 0; j < btn.Length; j++ )
				{
					if( btn[j].name == "PartyEditButton" )
					{
						m_pButtonParty1 = btn[j];
						continue;
					}
					if( btn[j].name == "PartyOkButton" )
					{
						m_pButtonOk1 = btn[j];
						// The OK button stays hidden until ClickParty1 swaps it in for the edit
						// button.
						m_pButtonOk1.gameObject.SetActive(false);
						continue;
					}
					if( btn[j].name == "HeroIcon1" )
					{
						// HeroIcon1 to HeroIcon5 map to slot indices 0 to 4; for example,
						// HeroIcon3 refreshes slot 2 of GuildWar1.
						m_pModeStart.RefreshSlotGuildWar( btn[j].gameObject, EPlaySlotType.EPlaySlotType_GuildWar1, 0 );
						continue;
					}
					if( btn[j].name == "HeroIcon2" )
					{
						m_pModeStart.RefreshSlotGuildWar( btn[j].gameObject, EPlaySlotType.EPlaySlotType_GuildWar1, 1 );
						continue;
					}
					if( btn[j].name == "HeroIcon3" )
					{
						m_pModeStart.RefreshSlotGuildWar( btn[j].gameObject, EPlaySlotType.EPlaySlotType_GuildWar1, 2 );
						continue;
					}
					if( btn[j].name == "HeroIcon4" )
					{
						m_pModeStart.RefreshSlotGuildWar( btn[j].gameObject, EPlaySlotType.EPlaySlotType_GuildWar1, 3 );
						continue;
					}
					if( btn[j].name == "HeroIcon5" )
					{
						m_pModeStart.RefreshSlotGuildWar( btn[j].gameObject, EPlaySlotType.EPlaySlotType_GuildWar1, 4 );
						continue;
					}
				}
			}
			else if( objs[i].name == "Party2" )
			{
				// Mirrors the Party1 branch, using GuildWar2 as the slot type.
				m_pObjectParty2 = objs[i].gameObject;
				UIButton[] btn = objs[i].gameObject.GetComponentsInChildren <UIButton>(true);			
				for( int j = 0; j < btn.Length; j++ )
				{
					if( btn[j].name == "PartyEditButton" )
					{
						m_pButtonParty2 = btn[j];
						continue;
					}
					if( btn[j].name == "PartyOkButton" )
					{
						m_pButtonOk2 = btn[j];
						m_pButtonOk2.gameObject.SetActive(false);
						continue;
					}
					if( btn[j].name == "HeroIcon1" )
					{
						m_pModeStart.RefreshSlotGuildWar( btn[j].gameObject, EPlaySlotType.EPlaySlotType_GuildWar2, 0);
						continue;
					}
					if( btn[j].name == "HeroIcon2" )
					{
						m_pModeStart.RefreshSlotGuildWar( btn[j].gameObject, EPlaySlotType.EPlaySlotType_GuildWar2, 1 );
						continue;
					}
					if( btn[j].name == "HeroIcon3" )
					{
						m_pModeStart.RefreshSlotGuildWar( btn[j].gameObject, EPlaySlotType.EPlaySlotType_GuildWar2, 2 );
						continue;
					}
					if( btn[j].name == "HeroIcon4" )
					{
						m_pModeStart.RefreshSlotGuildWar( btn[j].gameObject, EPlaySlotType.EPlaySlotType_GuildWar2, 3 );
						continue;
					}
					if( btn[j].name == "HeroIcon5" )
					{
						m_pModeStart.RefreshSlotGuildWar( btn[j].gameObject, EPlaySlotType.EPlaySlotType_GuildWar2, 4 );
						continue;
					}
				}
			}
		}
		
		// Runs once, after the icons of both parties have been refreshed.
		m_pModeStart.RefreshSlotGuildPower(this);
	}
	
	/// <summary>
	/// Enters edit mode for party 1. Its buttons are enabled and party 2's are disabled, so only
	/// one party is edited at a time, and the edit button is swapped for the OK button. Both party
	/// objects and party 1's buttons must have been found by Create.
	/// </summary>
	public void ClickParty1()
	{
		UIButton[] btn = m_pObjectParty1.GetComponentsInChildren <UIButton>(true);			
		for( int i = 0; i < btn.Length; i++ )
		{
			SetEnabled( btn[i], true, true );	// 버튼
		}
		UIButton[] btn2 = m_pObjectParty2.GetComponentsInChildren <UIButton>(true);			
		for( int i = 0; i < btn2.Length; i++ )
		{
			SetEnabled( btn2[i], false, true );	// 버튼
		}
		m_pButtonParty1.gameObject.SetActive(false);
		m_pButtonOk1.gameObject.SetActive(true);
	}

	/// <summary>
	/// Counterpart of ClickParty1 for party 2.
	/// </summary>
	public void ClickParty2()
	{
		UIButton[] btn = m_pObjectParty1.GetComponentsInChildren <UIButton>(true);			
		for( int i = 0; i < btn.Length; i++ )
		{
			SetEnabled( btn[i], false, true );	// 버튼
		}
		UIButton[] btn2 = m_pObjectParty2.GetComponentsInChildren <UIButton>(true);			
		for( int i = 0; i < btn2.Length; i++ )
		{
			SetEnabled( btn2[i], true, true );	// 버튼
		}
		m_pButtonParty2.gameObject.SetActive(false);
		m_pButtonOk2.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Leaves party 1 edit mode only if a character sits in any slot of either party. bEmpty turns
	/// true at the first character found; if none is found, the method returns and changes nothing.
	/// On success it re-enables party 2's buttons, restores the edit button and shows the
	/// guild_warpopup01 text.
	/// </summary>
	public void ClickOk1()
	{
		int ii;
		bool bEmpty = false;
		
		// GetSlotCount is evaluated on each pass. Both parties are scanned, so one character in
		// either party is enough.
		for( ii = 0; ii < JCNetworkManager.Instance.GetSlotCount( EPlaySlotType.EPlaySlotType_GuildWar1 ); ii++)
		{
			JCItemCharacter pItem = null;
			pItem = JCNetworkManager.Instance.FindSlotCharacter( EPlaySlotType.EPlaySlotType_GuildWar1, ii );
			if( pItem != null )
			{
				bEmpty = true;
			}
		}
		
		for( ii = 0; ii < JCNetworkManager.Instance.GetSlotCount( EPlaySlotType.EPlaySlotType_GuildWar2 ); ii++)
		{
			JCItemCharacter pItem = null;
			pItem = JCNetworkManager.Instance.FindSlotCharacter( EPlaySlotType.EPlaySlotType_GuildWar2, ii );
			if( pItem != null )
			{
				bEmpty = true;
			}
		}
		
		if( bEmpty == false )
		{
			return;
		}
		
		UIButton[] btn = m_pObjectParty2.GetComponentsInChildren <UIButton>(true);			
		for( ii = 0; ii < btn.Length; ii++ )
		{
			SetEnabled( btn[ii], true, true );	// 버튼
		}
		
		m_pButtonParty1.gameObject.SetActive(true);
		m_pButtonOk1.gameObject.SetActive(false);
		
		string strMessage = DataManager.Instance().GetGameText( "guild_warpopup01" );
		UIManager.Instance().OpenPopup( null, null, strMessage, ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty );
	}
	
	/// <summary>
	/// Counterpart of ClickOk1 for party 2; it re-enables party 1's buttons instead.
	/// </summary>
	public void ClickOk2()
	{
		int ii;
		bool bEmpty = false;
		
		for( ii = 0; ii < JCNetworkManager.Instance.GetSlotCount( EPlaySlotType.EPlaySlotType_GuildWar1 ); ii++)
		{
			JCItemCharacter pItem = null;
			pItem = JCNetworkManager.Instance.FindSlotCharacter( EPlaySlotType.EPlaySlotType_GuildWar1, ii );
			if( pItem != null )
			{
				bEmpty = true;
			}
		}
		
		for( ii = 0; ii < JCNetworkManager.Instance.GetSlotCount( EPlaySlotType.EPlaySlotType_GuildWar2 ); ii++)
		{
			JCItemCharacter pItem = null;
			pItem = JCNetworkManager.Instance.FindSlotCharacter( EPlaySlotType.EPlaySlotType_GuildWar2, ii );
			if( pItem != null )
			{
				bEmpty = true;
			}
		}
		
		if( bEmpty == false )
		{
			return;
		}
		
		UIButton[] btn = m_pObjectParty1.GetComponentsInChildren <UIButton>(true);			
		for( ii = 0; ii < btn.Length; ii++ )
		{
			SetEnabled( btn[ii], true, true );	// 버튼
		}
		m_pButtonParty2.gameObject.SetActive(true);
		m_pButtonOk2.gameObject.SetActive(false);
		
		string strMessage = DataManager.Instance().GetGameText( "guild_warpopup01" );
		UIManager.Instance().OpenPopup( null, null, strMessage, ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty );
	}
	
	/// <summary>
	/// Handles clicks in priority order. A pending close blocks all input, then come the close
	/// button, the two edit buttons, the two OK buttons and finally everything else. The OK
	/// branches only close FormationUI.
	/// </summary>
	public override void OnClick (GameObject gs)
	{
		if( m_bServerWait == true )
		{
			return;
		}
		
		if( m_iCloseCount > 0 )
		{
			return;
		}
		
		if( gs.name == "CloseButton" )
		{
			CloseUI();
		}
		else if( gs == m_pButtonParty1.gameObject )
		{
			// Creating ModeStart again binds it to this screen before the slot type changes, so
			// the formation view opens for GuildWar1.
			m_pModeStart.Create( m_pParent , this);
			m_pModeStart.SetSlotType( EPlaySlotType.EPlaySlotType_GuildWar1, false );
			m_pModeStart.OpenFormationUI();
			ClickParty1();
		}
		else if( gs == m_pButtonParty2.gameObject )
		{
			m_pModeStart.Create( m_pParent , this);
			m_pModeStart.SetSlotType( EPlaySlotType.EPlaySlotType_GuildWar2, false );
			m_pModeStart.OpenFormationUI();
			ClickParty2();
		}
		else if( gs == m_pButtonOk1.gameObject )
		{
			FormationUI formationUI = UIManager.Instance().GetUI("FormationUI") as FormationUI;
			if( formationUI != null )
			{
				formationUI.CloseUI();
			}
		}
		else if( gs == m_pButtonOk2.gameObject )
		{
			FormationUI formationUI = UIManager.Instance().GetUI("FormationUI") as FormationUI;
			if( formationUI != null )
			{
				formationUI.CloseUI();
			}
		}
		else
		{
			// Any other click is either a hero icon or a formation control. With no FormationUI
			// open, a click whose direct parent is a party object opens that party for editing.
			// Otherwise the click goes to ModeStart.
			FormationUI formationUI = UIManager.Instance().GetUI("FormationUI") as FormationUI;
			if( formationUI == null )
			{
				if( gs.transform.parent.gameObject == m_pObjectParty1 )
				{
					m_pModeStart.Create( m_pParent , this);
					m_pModeStart.SetSlotType( EPlaySlotType.EPlaySlotType_GuildWar1, false );
					m_pModeStart.OpenFormationUI();
					ClickParty1();
				}
				else if( gs.transform.parent.gameObject == m_pObjectParty2 )
				{
					m_pModeStart.Create( m_pParent , this);
					m_pModeStart.SetSlotType( EPlaySlotType.EPlaySlotType_GuildWar2, false );
					m_pModeStart.OpenFormationUI();
					ClickParty2();
				}
			}
			else
			{
				m_pModeStart.OnClick( gs );
			}
		}
	}
	
	/// <summary>
	/// ModeStart updates every frame, even during the countdown. Starting from 2, the first call
	/// lowers the count to 1 and carries on. The second call reaches 0, calls ReleaseUI and returns
	/// false without running base.Update.
	/// </summary>
	public override bool Update()
	{
		m_pModeStart.Update();
		
		if( m_iCloseCount > 0 )
		{
			m_iCloseCount--;
			if( m_iCloseCount == 0 )
			{
				ReleaseUI();
				return false;
			}
		}
		
		base.Update();
		
		return true;
	}
	
	public override void Release()
	{
		base.Release();
	}

	/// <summary>
	/// Removes the FormationUI if it is still open, then this screen, then the GuildWarUIManager
	/// registration made in Create.
	/// </summary>
	public void ReleaseUI()
	{
		if( UIManager.Instance().GetUI("FormationUI") != null )
		{
			UIManager.Instance().RemoveUI("FormationUI");
		}
		
		UIManager.Instance().RemoveUI("GuildFormationUI");
		GuildWarUIManager.Instance().RemoveGuildSubUI(this);
	}
	
	/// <summary>
	/// Starts a deferred close instead of removing the screen at once. A second call during the
	/// countdown is ignored, and the top menu is restored right away.
	/// </summary>
	public void RemoveUI()
	{
		if( m_iCloseCount > 0 )
		{
			return;
		}
		m_iCloseCount = 2;
		
        AllBGUI pAllBGUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
		if( pAllBGUI != null )
		{
			pAllBGUI.SetActiveTopMenu( true );
		}
	}

    /// <summary>
    /// Refuses to close when both parties are empty. In that case it shows the NeedOneParty text,
    /// or an English fallback when that text is missing, and still returns true. Otherwise it
    /// starts the deferred close through RemoveUI; base.CloseUI is not called.
    /// </summary>
    public override bool CloseUI()
	{
		bool bEmpty = false;
		
		for( int ii = 0; ii < JCNetworkManager.Instance.GetSlotCount( EPlaySlotType.EPlaySlotType_GuildWar1 ); ii++)
		{
			JCItemCharacter pItem = null;
			pItem = JCNetworkManager.Instance.FindSlotCharacter( EPlaySlotType.EPlaySlotType_GuildWar1, ii );
			if( pItem != null )
			{
				bEmpty = true;
			}
		}
		
		for( int ii = 0; ii < JCNetworkManager.Instance.GetSlotCount( EPlaySlotType.EPlaySlotType_GuildWar2 ); ii++)
		{
			JCItemCharacter pItem = null;
			pItem = JCNetworkManager.Instance.FindSlotCharacter( EPlaySlotType.EPlaySlotType_GuildWar2, ii );
			if( pItem != null )
			{
				bEmpty = true;
			}
		}
		
		if( bEmpty == false )
		{
			string strMessage = DataManager.Instance().GetGameText( "NeedOneParty" );
			if( string.IsNullOrEmpty( strMessage ) == true )
			{
				strMessage = "Need One More Member.";
			}
			UIManager.Instance().OpenPopup( null, null, strMessage, ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty );
			return true;
		}
		
		RemoveUI();
		
		return true;
	}

	/// <summary>
	/// Delegates to ModeStart, which uses whatever slot type it was last given.
	/// </summary>
	public bool ChangeUnitSlot(int iUID)
	{
		return m_pModeStart.ChangeUnitSlot(iUID);
	}
	
	/// <summary>
	/// On reactivation it hides the top menu again, flags ModeStart for a refresh and calls its
	/// parameterless SetSlotType.
	/// </summary>
	public override void SetActive(bool bActive)
	{
		base.SetActive (bActive);
		
		if( bActive == true )
		{
	        AllBGUI pAllBGUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
			if( pAllBGUI != null )
			{
				pAllBGUI.SetActiveTopMenu( false );
			}
		
			m_pModeStart.m_bRefresh = true;
		
			m_pModeStart.SetSlotType();
		}
	}
}
