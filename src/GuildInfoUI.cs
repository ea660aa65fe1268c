/*
 * Shows one guild's details and a scrolling member list, with a join button and a visit button on
 * each member row. Create binds labels, the banner texture and a DragPanel by object name. Init
 * fills the labels from a GuildData and stores the member list, and Update grows the panel and
 * fills each row when it first scrolls into view. Joining chains three network calls: the join or
 * invite reply, then a fetch of the player's own guild, then the full member list, after which
 * this UI removes itself. Closing waits five Update calls before removal.
 */
using UnityEngine;

using System.Collections.Generic;

public class GuildInfoUI : UIBase
{
	public	GuildData			m_pGuildInfo	= null;
	public	EGuildNone			m_eJoinType;
	
	/// <summary>
	/// Scrolling list with one hero icon and one button per row; VisitButton is button index 0.
	/// </summary>
	DragPanel					m_pDragPanel		= null;
	public List<GuildMemberData>	m_lstGuildMember	= new List<GuildMemberData>();
	
	private UILabel				m_pGuildLevelLabel	= null;
	private UILabel				m_pGuildRankingLabel= null;
	private UILabel				m_pGuildPointLabel	= null;
	private UILabel				m_pGuildMemberLabel	= null;
	private UILabel				m_pGuildNameLabel	= null;
	private UILabel				m_pIntroduceLabel	= null;
	private UIButton			m_pJoinButton		= null;
	private UITexture			m_pFragTexture		= null;
	
	/// <summary>
	/// Set by Init so the first resize in Update repositions the list; it is cleared after that one
	/// use.
	/// </summary>
	private bool				m_bReposition		= false;
	/// <summary>
	/// Update calls left before the UI removes itself. While it is above zero, it also blocks
	/// clicks and repeated closes.
	/// </summary>
	private int					m_nRemoveCount		= 0;
	
	public override void Create()
	{
		base.Create();
		
		if( m_pParent == null )
			return;
		
		Transform[] Objs = m_pParent.GetComponentsInChildren <Transform>(true);
		foreach(Transform obj in Objs)
		{
			switch( obj.name )
			{
				case "GuildInfoPanel":
				{
					m_pDragPanel = new DragPanel();
					m_pDragPanel.Create(obj.gameObject);
					
					// One button per row, registered as index 0; OnClick treats button index 0 as
					// a visit request.
					m_pDragPanel.SettingButtonCnt(1);
					m_pDragPanel.SettingIconCnt(1, "HeroIcon");
					m_pDragPanel.SetIconName("unit/icon_");
					
					m_pDragPanel.SettingButtonInfo(0, "VisitButton");
					
					// Starts with zero rows; Update adds rows once members are known.
					m_pDragPanel.ResetUICount(0, true);
				}
				break;
				
				case "GuildLevelLabel":			m_pGuildLevelLabel		= obj.gameObject.GetComponent<UILabel>();	break;
				case "GuildRankingLabel":		m_pGuildRankingLabel	= obj.gameObject.GetComponent<UILabel>();	break;
				case "GuildPointLabel":			m_pGuildPointLabel		= obj.gameObject.GetComponent<UILabel>();	break;
				case "GuildMemberLabel":		m_pGuildMemberLabel		= obj.gameObject.GetComponent<UILabel>();	break;
				case "GuildNameLabel":			m_pGuildNameLabel		= obj.gameObject.GetComponent<UILabel>();	break;
				
				case "JoinButton":				m_pJoinButton			= obj.gameObject.GetComponent<UIButton>();	break;
				
				case "IntroduceLabel":			m_pIntroduceLabel		= obj.gameObject.GetComponent<UILabel>();	break;
				
				// ItemCard is bound only when its parent is GuildBanner; other ItemCard objects
				// are skipped.
				case "ItemCard":
				{
					if( obj.parent != null )
					{
						if( obj.parent.name == "GuildBanner" ) m_pFragTexture = obj.gameObject.GetComponent<UITexture>();
					}
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Must run after Create, because it writes straight into the bound labels; pGuildInfo must be
	/// non-null, since the labels read it directly.
	/// </summary>
	public void Init(EGuildNone eJoingType, GuildData pGuildInfo, List<GuildMemberData> lstGuildUserInfo)
	{
		m_eJoinType = eJoingType;
	
		// Join types at or after E_SortApplyUserList in enum order hide the join button; lower
		// values keep it.
		if( m_eJoinType >= EGuildNone.E_SortApplyUserList && m_pJoinButton != null )
			m_pJoinButton.gameObject.SetActive(false);
		
		m_pGuildInfo		= pGuildInfo;
		m_lstGuildMember	= lstGuildUserInfo;
		
		m_pGuildNameLabel.text			= m_pGuildInfo.m_GuildName;
		m_pGuildLevelLabel.text			= m_pGuildInfo.m_GuildLevel.ToString();
		m_pGuildRankingLabel.text		= m_pGuildInfo.m_GuildRank.ToString();
		m_pGuildPointLabel.text			= m_pGuildInfo.m_GuildExp.ToString();
		// Shown as current/max; for example, 12 members out of 30 gives "12/30".
		m_pGuildMemberLabel.text		= m_pGuildInfo.m_CurrentMemberCount.ToString() + "/" + m_pGuildInfo.m_MaxMemberCount.ToString();
		m_pIntroduceLabel.text			= DataManager.Instance().FilteringChattingMessage(m_pGuildInfo.m_GuildGreeting);
		
		// Clears rows left from an earlier guild; Update rebuilds them from the new list.
		m_pDragPanel.ResetUICount(0, true);
		m_pDragPanel.Refresh( true );
		m_bReposition		= true;
		
		if( m_pGuildInfo != null && m_pFragTexture != null )
		{
			// The mark number is padded to four digits, so mark 7 loads guildbanner/flag_0007.
			UITextureInfo		texInfo		= UIManager.Instance().GetUITex(string.Format("guildbanner/flag_{0:0000}", m_pGuildInfo.m_GuildMark));
			m_pFragTexture.SetCustomTexture( texInfo );
		}
	}
	
	public override bool Update()
	{
		// Starting from 5, removal happens on the fifth Update call, and that call returns false.
		if( m_nRemoveCount > 0 )
		{
			--m_nRemoveCount;
			if( m_nRemoveCount <= 0 )
			{
				UIManager.Instance().RemoveUI("GuildInfoUI");
				return false;
			}
		}
		
		DragPanel	pPanel	= m_pDragPanel;
		// Without a member list, the panel neither grows nor updates.
		if( m_lstGuildMember == null ) return true;
		
		// The panel is resized only when it has fewer rows than there are members.
		if( pPanel.GetPanelCount() < m_lstGuildMember.Count )
		{
			pPanel.ResetUICount(m_lstGuildMember.Count, true);
			pPanel.Refresh( m_bReposition );
			m_bReposition = false;
		}
		
		PanelItemInfo		pInfo = null;

		for(int i=0; i < m_lstGuildMember.Count; ++i)
		{
			pInfo	= pPanel.GetItem(i);
			
			// A row counts as visible when its Y position lies above -170 and below 720. For
			// example, -100 passes and -200 does not.
			float		fpos	= pPanel.GetUIPosY( pInfo.pPanelRootObj.gameObject, 2 );
			if( 0.0f < fpos+170.0f && fpos < 720.0f ) // 화면에 들어갈 경우
			{
				GuildMemberData		pMemberInfo	= m_lstGuildMember[i];
				
				// Each row is filled once, guarded by bSettingUI, and only while its hide object
				// is active.
				if( pInfo.pHideObj.gameObject.activeSelf && !pInfo.bSettingUI )
				{
					if( GuildUI.Instance() != null ) GuildUI.Instance().SettingMemberInfo(pInfo, pMemberInfo, EGUILDMEMBER_ARRAYAL.ELEVEL);
					pInfo.bSettingUI = true;
					
					Transform[] Objs = pInfo.pPanelRootObj.GetComponentsInChildren <Transform>(true);
						
					foreach(Transform obj in Objs)
					{
						switch( obj.name )
						{
							case "GuildMaster": 
							{
								if( pMemberInfo.m_MemberType == (short)EGuildMemberType.eGuildMemberType_Master ) obj.gameObject.SetActive(true);
								else obj.gameObject.SetActive(false);
							}
							break;
							
							case "GuildManager":
							{
								if( pMemberInfo.m_MemberType == (short)EGuildMemberType.eGuildMemberType_SubMaster ) obj.gameObject.SetActive(true);
								else obj.gameObject.SetActive(false);
							}
							break;
							
							case "VisitButton":
							{
								// Visiting is offered for every member except the player, matched
								// by nickname.
								if( pMemberInfo.m_NickName == JCNetworkManager.Instance.GetNickName() )
								{
									obj.gameObject.SetActive(false);
								}
								else
								{
									obj.gameObject.SetActive(true);
								}
							}
							break;
						}
					}
				}
			}
		}
		
		// Runs every frame, after the visible rows have been filled.
		pPanel.Update();
		
		return true;
	}
	
	/// <summary>
	/// On reactivation it reloads the banner texture and refreshes every panel row.
	/// </summary>
	public override void SetActive(bool bActive)
	{
		base.SetActive (bActive);
		
		if( bActive == true )
		{	
			if( m_pGuildInfo != null && m_pFragTexture != null )
			{
				UITextureInfo		texInfo		= UIManager.Instance().GetUITex(string.Format("guildbanner/flag_{0:0000}", m_pGuildInfo.m_GuildMark));
				m_pFragTexture.SetCustomTexture( texInfo );
			}
			
			if( m_pDragPanel != null )
			{
				m_pDragPanel.UpdateAll(true);
			}
		}
	}
	
	/// <summary>
	/// The first call starts the five-call countdown and returns base.CloseUI's result; repeat
	/// calls return true and do nothing.
	/// </summary>
	public override bool CloseUI()
	{
		if( m_nRemoveCount > 0 ) return true;
		m_nRemoveCount = 5;
		
		return base.CloseUI();
	}

	public override void OnClick (GameObject gs)
	{
		if( m_nRemoveCount > 0 ) return;
		
		if( gs.name == "CloseButton" )
		{
			// The close button starts the countdown directly, without calling base.CloseUI.
			m_nRemoveCount = 5;
		}
		else if( gs.name == "JoinButton" )
		{
			string strMessage = null;
			strMessage = DataManager.Instance().GetGameText( "GuildUI_PopupDoEnter" );
			// Uses a built-in format string when the text entry is missing; {0} takes the guild
			// name.
			if( string.IsNullOrEmpty(strMessage) == true )
				strMessage = "[{0}]길드에 가입하시겠습니까?";
			
			string strUserMessage = string.Format( strMessage, m_pGuildInfo.m_GuildName );
			// Pressing OK in this confirmation continues in PopupCallBack_JoinGuild.
			UIManager.Instance().OpenPopup( new PopupCallBack(PopupCallBack_JoinGuild), null, strUserMessage, ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0, string.Empty );		
		}
		else // List
		{
			int nUnitIDX = -1, nButtonIDX = -1;
			string strNickName = string.Empty;
			
			if( m_pDragPanel != null )
			{
				// Turns the clicked object into a row index and a button index. For button 0, that
				// row's member becomes GuildUI's selected member and a visit request is sent by
				// nickname.
				m_pDragPanel.GetButtonByGO(gs, out nUnitIDX, out nButtonIDX);
				if( nButtonIDX == 0 && GuildUI.Instance() != null )
				{
					GuildUI.Instance().m_pSelectMember	= m_lstGuildMember[nUnitIDX];
					strNickName	= GuildUI.Instance().m_pSelectMember.m_NickName;
					JCNetworkManager.Instance.SendUserVisiteReq( strNickName, new JCCallbackFunc(JCRecvFunc_SendUserVisiteReq) );
				}
			}
		}
	}

	/// <summary>
	/// Opens VisitUI only after a reply with error code 0.
	/// </summary>
	public void JCRecvFunc_SendUserVisiteReq(short sError)
	{
		if(sError != 0)
			return;

		UIManager.Instance().AddUI("VisitUI", null, 0);
	}
	
	/// <summary>
	/// Recommended and ranked guilds get a join request, and an accepted invitation gets a positive
	/// reply. Any other join type sends nothing.
	/// </summary>
	public void PopupCallBack_JoinGuild(bool bOK)
	{
		if( bOK )
		{
			switch( m_eJoinType )
			{
				case EGuildNone.E_SortRecommend: 
					JCNetworkManager.Instance.SendJoinGuildReq( m_pGuildInfo.m_GuildName, new JCCallbackFunc(JCRecvFunc_JoinGuild) );
					break;
				
				case EGuildNone.E_SortRanking:
					JCNetworkManager.Instance.SendJoinGuildReq( m_pGuildInfo.m_GuildName, new JCCallbackFunc(JCRecvFunc_JoinGuild) );
					break;
				
				case EGuildNone.E_SortAccept:
					JCNetworkManager.Instance.SendReplyInviteGuildReq( m_pGuildInfo.m_GuildName, true, new JCCallbackFunc(JCRecvFunc_JoinGuild) );
					break;
			}	
		}
	}
	
	/// <summary>
	/// Free and private-free guilds fetch the player's guild at once and continue the chain. For
	/// permit types, the request text is loaded. Recommend and ranking entries then show it
	/// formatted with the guild name, while an accepted invitation continues the chain instead.
	/// </summary>
	public void JCRecvFunc_JoinGuild(short sError) // SendJoinGuildReq;
	{
		if( sError != 0 ) return;

		string strUserMessage = string.Empty;
		string strServerMessage = string.Empty;
		
		switch( (EGuildJoinType) m_pGuildInfo.m_GuildJoinType )
		{
			case EGuildJoinType.EGuildJoinType_Free: case EGuildJoinType.EGuildJoinType_PrivateFree:
				JCNetworkManager.Instance.SendGetMyGuildReq( new JCCallbackFunc(JCCallbackFunc_SendGetMyGuildReq) );
				return;
				
			case EGuildJoinType.EGuildJoinType_Permit: case EGuildJoinType.EGuildJoinType_PrivatePermit:
 				strServerMessage = DataManager.Instance().GetGameText( "GuildUI_PopupRequest" );
				
				break;
		}
		
		switch( m_eJoinType )
		{
			case EGuildNone.E_SortRecommend: case EGuildNone.E_SortRanking:
				strUserMessage	= string.Format( strServerMessage, m_pGuildInfo.m_GuildName );
				break;
			
			case EGuildNone.E_SortAccept:
				JCNetworkManager.Instance.SendGetMyGuildReq( new JCCallbackFunc(JCCallbackFunc_SendGetMyGuildReq) );
				return;
		}
		
		UIManager.Instance().OpenPopup( null, null, strUserMessage, ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty );
	}
	
	/// <summary>
	/// Last step of the join chain: it removes this UI, switches GuildUI to its member panel and
	/// shows the joined message with the guild name from m_pGuildInfo.
	/// </summary>
	public void JCRecvFunc_GuildMemberAllAck(short sError) // SendGuildMemberAllReq
	{
		if( sError != 0 ) return;
		
		UIManager.Instance().RemoveUI("GuildInfoUI");
		
		if( GuildUI.Instance() != null )
			GuildUI.Instance().SetGuild(EGuildUIPanel.E_GuildMemberPanel);
		
		string strGuildName = m_pGuildInfo.m_GuildName;
		
		string strServerMsg;
		strServerMsg = DataManager.Instance().GetGameText( "GuildUI_PopupEnter" );
		
		if( string.IsNullOrEmpty(strServerMsg) == true ) 
			strServerMsg = "[{0}]길드에 가입하였습니다.";
		
		string strUserMessage	= string.Format( strServerMsg, strGuildName );
		UIManager.Instance().OpenPopup( null, null, strUserMessage, ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty );
	}
	
	/// <summary>
	/// Middle step of the join chain: once the player's guild is fetched, it requests the full
	/// member list of this guild.
	/// </summary>
	public void JCCallbackFunc_SendGetMyGuildReq(short sError)
	{
        if( sError != 0 ) return;
				
		JCNetworkManager.Instance.SendGuildMemberAllReq( m_pGuildInfo.m_GuildName, new JCCallbackFunc(JCRecvFunc_GuildMemberAllAck) );
	}
}
