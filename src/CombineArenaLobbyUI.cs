/*
 * Builds the combined arena lobby screen from a prefab hierarchy and fills it from
 * JCNetworkManager.Instance.m_pWorldArenaInfo. Three helper views each find their widgets by
 * GameObject name and then fill them: the player's own record, the three most-voted ban
 * characters, and the top three rankers. The ranker view also spawns GameUnit models.
 * CombineArenaLobbyUI builds all three views on its first activation; later activations refresh
 * only the ban-vote view, and Update drives the ranker models every frame. Closing starts a
 * five-frame countdown that blocks input, after which the lobby removes itself and shows LobbyUI
 * again.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Shows the player's own arena panel: tier frame, tier icon and name, rank and score, win-lose
/// record, and weekly win rate.
/// </summary>
public class CombineArenaLobbyUI_MyInfoView
{
	private UISprite	m_pTearFrame;
	private UISprite	m_pTearSimbol;
	private UILabel		m_pTearNameLabel;
	private UILabel		m_pMyRankingLabel;
	private UILabel		m_pWinLoseLabel;
	private UILabel		m_pWinRate;
	private UILabel		m_pFreeSeasonLabel;

	public CombineArenaLobbyUI_MyInfoView()
	{

	}

	/// <summary>
	/// Walks every descendant, inactive ones included, because the layout group that will be hidden
	/// must still be found and toggled. All widgets are bound in the loop before any text is
	/// written.
	/// </summary>
	public void Create( GameObject pParent )
	{
		Transform[] pChildArr = pParent.GetComponentsInChildren<Transform>( true );
		
		UISprite pSpriteComponent = null;
		UILabel	pLabel = null;
		
		CWorldArenaPlayerData pMyData = JCNetworkManager.Instance.m_pWorldArenaInfo.m_MyData;
		
		for ( int i = 0; i < pChildArr.Length; ++i )
		{
			// A child with a UISprite is handled only as a sprite. The label branch runs only when
			// there is no sprite, and the name-only branch runs only when neither component is
			// present.
			if ( (pSpriteComponent = pChildArr[ i ].GetComponent<UISprite>()) != null )
			{
				switch ( pSpriteComponent.name )
				{
				case "MyRankIcon":
					m_pTearSimbol = pSpriteComponent;
					break;
				case "BackSprite":
					// Other objects are also named "BackSprite", so only the one directly under
					// "MyInfo" is taken as the tier frame.
					if (pSpriteComponent.transform.parent != null && pSpriteComponent.transform.parent.name == "MyInfo" )
					{
						m_pTearFrame = pSpriteComponent;
					}
					break;
				}
			}
			else if ( ( pLabel = pChildArr[ i ].GetComponent<UILabel>() ) != null )
			{
				switch ( pLabel.name )
				{
				case "Rank1ServerLabel":
					m_pTearNameLabel = pLabel;
					break;
				case "MyRankLabel":
					// Each of these labels exists in both the "3Line" and "4Line" groups. With 10
					// or more weekly games the "3Line" copy is bound; otherwise the "4Line" copy
					// is. This matches which group is made visible below.
					if (pMyData.m_WeeklyTotal >= 10)
					{
						if (pLabel.transform.parent != null && pLabel.transform.parent.name == "3Line")
						{
							m_pMyRankingLabel = pLabel;
						}
					}
					else
					{
						if (pLabel.transform.parent != null && pLabel.transform.parent.name == "4Line")
						{
							m_pMyRankingLabel = pLabel;
						}
					}
					break;
				case "MyWinLoseLabel":
					if (pMyData.m_WeeklyTotal >= 10)
					{
						if (pLabel.transform.parent != null && pLabel.transform.parent.name == "3Line")
						{
							m_pWinLoseLabel = pLabel;
						}
					}
					else
					{
						if (pLabel.transform.parent != null && pLabel.transform.parent.name == "4Line")
						{
							m_pWinLoseLabel = pLabel;
						}
					}
					break;
				case "MyWinningRateLabel":
					if (pMyData.m_WeeklyTotal >= 10)
					{
						if (pLabel.transform.parent != null && pLabel.transform.parent.name == "3Line")
						{
							m_pWinRate = pLabel;
						}
					}
					else
					{
						if (pLabel.transform.parent != null && pLabel.transform.parent.name == "4Line")
						{
							m_pWinRate = pLabel;
						}
					}
					break;
				case "DispositionLabel":
					m_pFreeSeasonLabel = pLabel;
					break;
				}
			}
			else
			{
				switch (pChildArr[ i ].name)
				{
				// These are plain transforms with neither component. They are toggled so that only
				// the group holding the bound labels is shown.
				case "4Line":
					if (pMyData.m_WeeklyTotal >= 10)
					{
						pChildArr[ i ].gameObject.SetActive (false);
					}
					else
					{
						pChildArr[ i ].gameObject.SetActive (true);
					}
					break;
				case "3Line":
					if (pMyData.m_WeeklyTotal >= 10)
					{
						pChildArr[ i ].gameObject.SetActive (true);
					}
					else
					{
						pChildArr[ i ].gameObject.SetActive (false);
					}
					break;
				}
			}
		}
		
		string strText = string.Empty;
		
		// An unranked player (rank 0) gets the Rank9Frame, a hidden icon, an empty tier name, and
		// "-" or zero values. The method returns before the grade is read.
		if ( pMyData == null || pMyData.m_Rank == 0 )
		{
			m_pTearFrame.spriteName = "Rank9Frame";
			
			m_pTearSimbol.gameObject.SetActive( false );
			
			m_pTearNameLabel.text = string.Empty;
			
			strText = DataManager.Instance().GetGameText("Warofhonor_grade");
			if( string.IsNullOrEmpty( strText ) == true )
			{
				// "NonText" is shown when the game-text key yields nothing; every text below
				// follows the same fallback.
				m_pMyRankingLabel.text = "NonText";
			}
			else
			{				
				m_pMyRankingLabel.text = string.Format( strText, "-", "-" );
			}
			
			strText = DataManager.Instance().GetGameText("Warofhonor_winlose");
			if( string.IsNullOrEmpty( strText ) == true )
			{
				m_pWinLoseLabel.text = "NonText";
			}
			else
			{				
				m_pWinLoseLabel.text = string.Format( strText, 0, 0, 0 );
			}
			
			strText = DataManager.Instance().GetGameText("Warofhonor_winningrate");
			if( string.IsNullOrEmpty( strText ) == true )
			{
				m_pWinRate.text = "NonText";
			}
			else
			{				
				m_pWinRate.text = string.Format( strText, 0 );
			}
			
			return;
		}
		
		int iGrade = pMyData.m_Grade;
		
		// Grades outside 1..9 are clamped to 9, so sprite names stay within Rank1Frame..Rank9Frame
		// and GradeIcon1..GradeIcon9. For example, grade 0 and grade 12 both show tier 9.
		if( iGrade <= 0 || iGrade >= 10 )
		{
			iGrade = 9;
		}
		
		m_pTearFrame.spriteName = string.Format( "Rank{0}Frame", iGrade );
		
		m_pTearSimbol.spriteName = string.Format( "GradeIcon{0}", iGrade );
		
		
		
		// The icon is resized to the native size of the sprite just assigned, since tier icons can
		// differ in size.
		m_pTearSimbol.MakePixelPerfect();
		
		strText = string.Format( "ArenaGrade{0}", iGrade );
		if ( string.IsNullOrEmpty( strText ) == true )
		{
			m_pTearNameLabel.text = "NonText";
		}
		else
		{
			m_pTearNameLabel.text = DataManager.Instance().GetGameText( strText);
		}
		
		
		strText = DataManager.Instance().GetGameText("Warofhonor_grade");
		if( string.IsNullOrEmpty( strText ) == true )
		{
			m_pMyRankingLabel.text = "NonText";
		}
		else
		{			
			m_pMyRankingLabel.text = string.Format( strText, pMyData.m_Rank, pMyData.m_Score );
		}
		
		strText = DataManager.Instance().GetGameText("Warofhonor_winlose");
		if( string.IsNullOrEmpty( strText ) == true )
		{
			m_pWinLoseLabel.text = "NonText";
		}
		else
		{			
			// Losses are derived as total minus wins, so 7 wins in 12 games shows 7 and 5,
			// followed by the current win streak.
			m_pWinLoseLabel.text = string.Format( strText, pMyData.m_WeeklyWin, pMyData.m_WeeklyTotal - pMyData.m_WeeklyWin, pMyData.m_SuccessiveWin );
		}
		
		float fWinPer = 0.0f;
		
		if( pMyData.m_WeeklyTotal == 0 )
		{
			fWinPer = 0;
		}
		else
		{
			// The percentage is truncated, not rounded, to two decimals. For 2 wins in 3 games:
			// 0.6667*10000 = 6666.67, the int cast gives 6666, and dividing by 100 gives 66.66.
			// The zero-total branch avoids division by zero.
			fWinPer = (int)(((float)pMyData.m_WeeklyWin/pMyData.m_WeeklyTotal)*10000.0f)/100.0f;
		}
		
		strText = DataManager.Instance().GetGameText("Warofhonor_winningrate");
		if( string.IsNullOrEmpty( strText ) == true )
		{
			m_pWinRate.text = "NonText";
		}
		else
		{			
			m_pWinRate.text = string.Format( strText, fWinPer );
		}
		
	}
}

/// <summary>
/// Shows the three characters with the most ban votes, each with its 1-based place and its share of
/// all active votes.
/// </summary>
public class CombineArenaLobbyUI_BanVolePresentView 
{ 
	/// <summary>
	/// One ranking slot, made of a character card texture, a place label and a vote-percentage
	/// label.
	/// </summary>
	public class WorldArenaBan
	{
		private int							m_iRank;
		private WORLD_ARENA_BAN_DATA		m_pBanData;

		private UIBase						m_pUIBase;
		
		private GameObject					m_pIconObject;
		private UITexture					m_pItemCard;
		private UILabel						m_pRankLabel;
		private UILabel						m_pPerLabel;

		public WorldArenaBan()
		{

		}
		
		/// <summary>
		/// iRank is the 1-based place that Refresh writes into the Warofhonor_votegrade text.
		/// </summary>
		public void Create( UIBase pUIBase, GameObject pParent, int iRank )
		{
			m_iRank = iRank;

			m_pUIBase = pUIBase;
			
			m_pIconObject = pParent;

			Transform[] pChildArr = pParent.GetComponentsInChildren<Transform>( true );
			
			UITexture	pTextureComponent = null;
			UILabel		pLabel = null;
			
			for( int i = 0; i < pChildArr.Length; ++ i )
			{
				if( ( pTextureComponent = pChildArr[ i ].GetComponent<UITexture>() ) != null )
				{
					if( pTextureComponent.name == "ItemCard" )
					{
						m_pItemCard = pTextureComponent;
					}
				}
				else if ((pLabel=pChildArr[i].GetComponent<UILabel>()) != null )
				{
					switch( pLabel.name )
					{
					case "PercentLabel":
						m_pPerLabel = pLabel;
						break;
					case "NumLabel":
						m_pRankLabel = pLabel;
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Copies the entry into the slot and displays it. iTotalCnt is the summed vote count of
		/// all active entries, not just the top three.
		/// </summary>
		public void Refresh( WORLD_ARENA_BAN_DATA pBanData, int iTotalCnt )
		{
			float fPer = 0.0f;
			
			m_pBanData.Set( pBanData );
			
			if ( iTotalCnt == 0 )
			{
				fPer = 0.0f;	
			}
			else
			{
				// This uses the same two-decimal truncation as the win rate: 3 votes out of 8
				// gives 0.375*10000 = 3750, and 3750/100 = 37.5.
				fPer = (int)(((float)pBanData.m_Count/iTotalCnt)*10000.0f)/100.0f;
			}


			string strText = string.Empty;

			
			// A TID of 0 means no candidate filled this place. The card and place label are hidden
			// and the percentage shows "-".
			if ( m_pBanData.m_CharacterTID == 0 )
			{
				m_pItemCard.gameObject.SetActive( false );
				m_pRankLabel.gameObject.SetActive( false );
				
				strText = DataManager.Instance().GetGameText( "Warofhonor_voteper");
				if ( string.IsNullOrEmpty( strText ) == true )
				{
					m_pPerLabel.text = "NonText";
				}
				else
				{
					m_pPerLabel.text = string.Format( strText,"-" );
				}
			}
			else
			{
				m_pItemCard.gameObject.SetActive( true );
				

				
				CharacterData pCharData = DataManager.Instance().GetCharacterData( m_pBanData.m_CharacterTID );
				
				UITextureInfo stInfo = null;
				if( pCharData != null )
				{
					// The icon path is "unit/icon_" plus iIconID*10+iDisplayID padded to four
					// digits; icon 12 with display 3 gives "unit/icon_0123".
					stInfo = UIManager.Instance().GetUITex( "unit/icon_" + string.Format("{0:0000}", pCharData.iIconID*10+pCharData.iDisplayID) );
					
					// GetComponentsInChildren includes m_pItemCard itself, so the name match can
					// hit the card or a same-named descendant. When the texture lookup fails, the
					// match is hidden rather than left with an earlier image.
					UITexture[] pTexture = m_pItemCard.GetComponentsInChildren<UITexture>( true );
					
					if( pTexture != null )
					{
						for( int j = 0; j < pTexture.Length; ++ j )
						{
							if( pTexture[ j ].name == "ItemCard" )
							{
								if( stInfo != null )
								{
									pTexture[ j ].gameObject.SetActive( true );
									pTexture[ j ].SetCustomTexture( stInfo );
								}
								else
								{
									pTexture[ j ].gameObject.SetActive( false );
								}
							}
						}
					}
				}
				
				m_pRankLabel.gameObject.SetActive( true );
				
				strText = DataManager.Instance().GetGameText("Warofhonor_votegrade");
				if( string.IsNullOrEmpty( strText ) == true )
				{
					m_pRankLabel.text = "NonText";
				}
				else
				{
					m_pRankLabel.text = string.Format(strText, m_iRank );
				}
				
				strText = DataManager.Instance().GetGameText("Warofhonor_voteper");
				if( string.IsNullOrEmpty( strText ) == true )
				{
					m_pPerLabel.text = "NonText";
				}
				else
				{
					m_pPerLabel.text = string.Format(strText, fPer );
				}
			}
		}
	}

	UIButton				m_pBanButton;
	
	/// <summary>
	/// Places 1 to 3 use indexes 0 to 2. An entry stays null when Create finds no matching "Hero"
	/// object.
	/// </summary>
	WorldArenaBan[ ] 		m_pBanTopInfo = new WorldArenaBan[ 3 ];


	public CombineArenaLobbyUI_BanVolePresentView()
	{

	}

	/// <summary>
	/// Binds "VoteButton" and the "Hero1".."Hero3" objects that are direct children of "Vote". It
	/// then refreshes at once, so the ban data should already be on the network manager.
	/// </summary>
	public void Create( UIBase pUIBase, GameObject pParent )
	{
		GameObject[] pObj = new GameObject[3];
		Transform[] pChildArr = pParent.GetComponentsInChildren<Transform>( true );
		for ( int i = 0; i < pChildArr.Length; ++ i )
		{
			if ( pChildArr[ i ].name == "VoteButton" )
			{
				m_pBanButton = pChildArr[ i ].GetComponent<UIButton>();
			}
			else 
			{
				for ( int j = 0; j < 3; ++ j )
				{
					if ( pChildArr[ i ].parent != null && pChildArr[ i ].parent.name == "Vote" 
					    && pChildArr[ i ].name == "Hero" + ( j + 1 ) )
					{
						pObj[ j ] = pChildArr[ i ].gameObject;
					}
				}
			}
		}

		for ( int i = 0; i < 3; ++ i )
		{
			if ( pObj[ i ] == null )
				continue;
			
			m_pBanTopInfo[ i ] = new WorldArenaBan( );
			m_pBanTopInfo[ i ].Create(pUIBase, pObj[i], (i + 1));
		}
		
		Refresh();

	}

	/// <summary>
	/// Selects the top three without sorting the source array. Pass i scans every entry with
	/// m_State 0, skips characters already taken by earlier places, and keeps the highest m_Count.
	/// For example, counts A5, B9, C5 give B, A, C; ties keep the earlier entry.
	/// </summary>
	public void Refresh()
	{
		WORLD_ARENA_BAN_DATA[ ] banData = new WORLD_ARENA_BAN_DATA[ ]{ default(WORLD_ARENA_BAN_DATA ), default(WORLD_ARENA_BAN_DATA ), default(WORLD_ARENA_BAN_DATA ) };
		int nTotalCnt = 0;

		// Voting is enabled only for players whose rank is positive.
		if (JCNetworkManager.Instance.m_pWorldArenaInfo.m_MyData.m_Rank <= 0)
		{
			m_pBanButton.EnableButton( false );
		}
		else
		{
			m_pBanButton.EnableButton( true );
		}

		for(int i =0; i< 3; ++i)
		{
			banData[i] = default(WORLD_ARENA_BAN_DATA);
			if (JCNetworkManager.Instance.m_pWorldArenaInfo.m_BanCharacterInfo != null
			    && JCNetworkManager.Instance.m_pWorldArenaInfo.m_BanCharacterInfo.Length > 0 )
			{
				for ( int j = 0; j < JCNetworkManager.Instance.m_pWorldArenaInfo.m_BanCharacterInfo.Length; ++ j )
				{
					if ( JCNetworkManager.Instance.m_pWorldArenaInfo.m_BanCharacterInfo[ j ].m_State != 0 )
					{
						continue;
					}

					// The total is summed only during the first pass, so each active entry is
					// counted once. Entries with a nonzero m_State are left out of both the total
					// and the ranking.
					if (i == 0 )
						nTotalCnt += JCNetworkManager.Instance.m_pWorldArenaInfo.m_BanCharacterInfo[ j ].m_Count;


					bool bProgress = false;

					for(int k =0; k<i; ++k)
					{
						if(banData[k].m_CharacterTID == JCNetworkManager.Instance.m_pWorldArenaInfo.m_BanCharacterInfo[j].m_CharacterTID)
						{
							bProgress=true;
						}
					}

					if ( bProgress == true )
						continue;

					// An empty place takes the first eligible entry; after that, only a strictly
					// larger count replaces it.
					if (banData[i].m_CharacterTID == 0 || banData[i].m_Count < JCNetworkManager.Instance.m_pWorldArenaInfo.m_BanCharacterInfo[j].m_Count )
					{
						banData[i].Set( JCNetworkManager.Instance.m_pWorldArenaInfo.m_BanCharacterInfo[j]);
					}
				}
			}
		}

		for(int i =0; i<3; ++i)
		{
			// Every slot gets the same total, so the three percentages need not add up to 100.
			m_pBanTopInfo[i].Refresh( banData[i], nTotalCnt );
		}

	}
};


/// <summary>
/// Shows the top three rankers, each with a label panel ("Rank1".."Rank3") and a 3D model of that
/// ranker's leader character.
/// </summary>
public class CombineArenaLobbyUI_GameUnitView
{

	private GameObject[ ]		m_pRankerInfoPanel = new GameObject[ 3 ]{ null, null, null };
	/// <summary>
	/// Records which ranker each model was built from, so Release knows which leader model to
	/// unload.
	/// </summary>
	private CWorldArenaPlayerData[ ] m_pTop3Data = new CWorldArenaPlayerData[ 3 ]{ null, null, null };

	public CombineArenaLobbyUI_GameUnitView()
	{
		
	}

	public void Create( GameObject pParent )
	{
		Transform[] pChildArr = pParent.GetComponentsInChildren<Transform>( true );
		for ( int i = 0; i < pChildArr.Length; ++ i )
		{
			for( int j = 0; j< 3; ++j)
			{
				if( pChildArr[ i ].name == "Rank" + ( j + 1 ) )
				{
					m_pRankerInfoPanel[ j ] = pChildArr[ i ].gameObject;
				}
			}
		}

		Refresh();
	}

	GameUnit[ ] m_pUnits = new GameUnit[3]{ null, null, null  };
	/// <summary>
	/// First rewrites all three label panels, where missing rankers show "-". It then releases the
	/// previous models before building new ones, so repeated refreshes do not stack units. Model
	/// building stops when there is no ranker data.
	/// </summary>
	public void Refresh()
	{
		int i = 0;
		for( i = 0; i < 3; ++ i )
		{
			CWorldArenaPlayerData m_pTopData = null;
			if( JCNetworkManager.Instance.m_pWorldArenaInfo.m_pRankerData != null
			   && JCNetworkManager.Instance.m_pWorldArenaInfo.m_pRankerData.Length > i )
			{
				m_pTopData = JCNetworkManager.Instance.m_pWorldArenaInfo.m_pRankerData[ i ];
			}
			// The panel receives null when fewer than i+1 rankers exist.
			SettingRankerInfo( m_pRankerInfoPanel[ i ], m_pTopData );
		}
		
		Release( );

		if ( JCNetworkManager.Instance.m_pWorldArenaInfo != null )
		{
			if ( JCNetworkManager.Instance.m_pWorldArenaInfo.m_pRankerData == null
			    || JCNetworkManager.Instance.m_pWorldArenaInfo.m_pRankerData.Length <= 0 )
				return;
		}

		for ( i = 0; i < 3; ++ i )
		{
			if ( JCNetworkManager.Instance.m_pWorldArenaInfo.m_pRankerData.Length <= i
			    || JCNetworkManager.Instance.m_pWorldArenaInfo.m_pRankerData[ i ] == null )
				continue;
			
			SetModel( JCNetworkManager.Instance.m_pWorldArenaInfo.m_pRankerData[ i ], i );
		}


	}

	/// <summary>
	/// Fills the guild, server and "rank + nickname" labels under pObj. Null ranker data, or a
	/// missing server or text, shows "-".
	/// </summary>
	public void SettingRankerInfo( GameObject pObj, CWorldArenaPlayerData m_pTopData )
	{
		Transform[] pChildArr = pObj.GetComponentsInChildren<Transform>( true );
		
		UILabel		pLabel = null;

		string strText = string.Empty;

		for ( int i = 0; i < pChildArr.Length; ++ i )
		{
			if ( ( pLabel = pChildArr[ i ].GetComponent<UILabel>() ) != null )
			{
				switch ( pLabel.name )
				{
				case "RankGuildLabel":
					//길드이름..없으면 "-"
					if( m_pTopData == null || string.IsNullOrEmpty(m_pTopData.m_GuildName) == true )	
					{
						pLabel.text = "-";						
					}
					else
					{
						pLabel.text = m_pTopData.m_GuildName;
					}

					break;
				case "RankServerLabel":
					//서버이름...
					if( m_pTopData == null )
					{
						pLabel.text = "-";
					}
					else
					{
						// The server is looked up by the world code converted to a string; an
						// unknown code shows "-".
						ConnectServerInfo pServerInfo = DataManager.Instance().FindServerByCode(m_pTopData.m_WorldCode.ToString() );

						if( pServerInfo == null )
						{
							pLabel.text = "-";
						}
						else
						{
							pLabel.text = pServerInfo.strName;
						}
						
						break;
					}
					break;
				case "RankNameLabel":
					{
						if( m_pTopData == null )
						{
							pLabel.text = "-";
						}
						else
						{
							strText = DataManager.Instance().GetGameText( "Warofhonor_bestnumber3" );
							if( string.IsNullOrEmpty( strText ) == true )
							{
								pLabel.text = "-";
							}
							else
							{
								pLabel.text = string.Format( strText, m_pTopData.m_Rank, m_pTopData.m_NickName ); 
							}

						}
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Per-place model positions, given as the x, y, z passed to SetPosition: first place at x 0
	/// and z -1.5, second and third at x -1.6 and 1.6 with z 0.
	/// </summary>
	float[,] pUnitPos = new float[3,3] { { 0, 5.5f, -1.5f }, { -1.6f, 5.5f , 0}, { 1.6f, 5.5f, 0 } };

	/// <summary>
	/// Builds the leader model for place iRank (0..2). It returns with no unit when the leader slot
	/// is empty or when the character or its model is unknown. The costume display id falls back to
	/// 0 when there is no costume data.
	/// </summary>
	public void SetModel( CWorldArenaPlayerData pRank, int iRank )
	{
		if ( iRank < 0 || iRank >= 3 )
			return;

		m_pTop3Data[ iRank ] = pRank;

		DB_CHARACTER_DATA leaderSlot = pRank.m_LeaderSlot;
		
		if( leaderSlot.m_TID == 0 )
			return;
		
		int nDisplayID = 0;
		
		CharacterData pCharData = DataManager.Instance().GetCharacterData(leaderSlot.m_TID);
		if ( pCharData == null )
			return;
		
		ItemCostumeData pItemData = DataManager.Instance().GetItemCostumeData( leaderSlot.m_CostumeTID );
		
		if( pItemData != null )
		{
			nDisplayID = pItemData.iDisplayID;
		}
		
		ModelInfo pKingModelInfo =  ModelManager.Instance().GetModel( pCharData.pResoureceFileName );
		
		if( pKingModelInfo == null )
		{
			return;
		}


		// Animation data, model data and the default animation are prepared for the display id
		// before CreateModelDrawData builds the drawable from them.
		m_pUnits[ iRank ] = new GameUnit();
		m_pUnits[ iRank ].Create( );
		
		pKingModelInfo.PrepareLoadAniData( true );
		pKingModelInfo.PrepareLoadData( nDisplayID );
		pKingModelInfo.PrepareDataDefAni( nDisplayID );
		
		m_pUnits[ iRank ].CreateModelDrawData( pCharData.iID, 1, nDisplayID );

		m_pUnits[ iRank ].SetPosition(pUnitPos[iRank, 0], pUnitPos[iRank, 1], pUnitPos[iRank, 2]);
		m_pUnits[ iRank ].SetRotation( 180 );
		m_pUnits[ iRank ].GetDraw().PlayAnimAction( eAniType.eAni_Idle1, false, false, 0.2f );
		
		// The unit starts hidden; Update begins its looping idle once the model is ready.
		m_pUnits[ iRank ].GetDraw().SetActive( false );
		m_pUnits[ iRank ].SetActive( false );
	}

	/// <summary>
	/// Runs each frame for each built unit. Once its draw has an owner model, the idle is restarted
	/// in loop mode whenever nothing is playing. While the unit is still inactive, SetActiveCount
	/// is also called every frame. GameUnit.Update runs for every built unit either way.
	/// </summary>
	public void Update()
	{
		if (m_pUnits==null)
			return;

		int i = 0;


		for(i=0; i<3;++i)
		{
			if (m_pUnits[i]==null)
				continue;
			
			if( m_pUnits[i].GetDraw().GetOwnwerModel() != null )
			{
				if ( m_pUnits[i].GetActive() == false )
				{
					if ( m_pUnits[i].GetDraw().IsPlayAnimation() == false )
					{
						m_pUnits[i].GetDraw().PlayAnimAction( eAniType.eAni_Idle1, true, false, 0.2f );	
					}
					
					m_pUnits[i].SetActiveCount();
				}
				else
				{
					if ( m_pUnits[i].GetDraw().IsPlayAnimation() == false )
					{
						m_pUnits[i].GetDraw().PlayAnimAction( eAniType.eAni_Idle1, true, false, 0.2f );
					}
				}
			}
			
			m_pUnits[ i ].Update( );
		}
	}


	/// <summary>
	/// For each built unit, the leader's model resource is handed to RemoveModel, then the unit is
	/// released and its slot cleared; empty slots are skipped.
	/// </summary>
	public void Release()
	{
		int i = 0;
		for(i=0; i<3;++i)
		{
			if (m_pUnits[i]==null)
				continue;

			if (m_pTop3Data[i]!=null)
			{
				RemoveModel( m_pTop3Data[i].m_LeaderSlot.m_TID );
			}
			
			m_pUnits[ i ].Release();
			m_pUnits[i]=null;
		}

	}

	//메모리 관리
	public void RemoveModel( int iID )
	{
		// TID 0 means there was no leader. A model whose TID matches any stage-slot character is
		// left loaded; otherwise its resource file is unloaded through ModelManager.
		if ( iID == 0 )
		{
			return;
		}
		
		int nMax = JCNetworkManager.Instance.GetSlotCount( EPlaySlotType.EPlaySlotType_Stage );
		
		for( int i = 0; i < nMax; ++ i )
		{
			JCItemCharacter item = JCNetworkManager.Instance.FindSlotCharacter( EPlaySlotType.EPlaySlotType_Stage, i );
			
			if ( item != null && iID == item.m_TID)
			{
				return;
			}
		}
		
		CharacterData pCharData = DataManager.Instance().GetCharacterData( iID );
		
		if( pCharData == null )
		{
			return;
		}
		
		ModelManager.Instance().RemoveModel( pCharData.pResoureceFileName );
	}
}


/// <summary>
/// The lobby UI, which owns the three views and handles buttons, background music, the coin label
/// and the delayed close.
/// </summary>
public class CombineArenaLobbyUI : UIBase
{
	/// <summary>
	/// Set by the first InitUI, so later activations only refresh instead of rebuilding.
	/// </summary>
	bool m_bInit = false;

	CombineArenaLobbyUI_MyInfoView					m_pMyInfoView = new CombineArenaLobbyUI_MyInfoView();
	CombineArenaLobbyUI_BanVolePresentView				m_pBanVolePresentView  = new CombineArenaLobbyUI_BanVolePresentView();
	CombineArenaLobbyUI_GameUnitView					m_pGameUnitView = new CombineArenaLobbyUI_GameUnitView();

	/// <summary>
	/// Frames remaining before the lobby removes itself. Any value above 0 also blocks clicks and
	/// activations.
	/// </summary>
	public int m_iRemoveCount = 0;

	public CombineArenaLobbyUI()
	{
		
	}

	public override void Create()
	{
		base.Create();
	}

	/// <summary>
	/// The ban view gets this UI as its UIBase. Background music and the world-arena coin label are
	/// set after the views are built.
	/// </summary>
	public override void InitUI()
	{	
		m_bInit = true;
		
		base.InitUI();

		m_pMyInfoView.Create( m_pParent );

		m_pBanVolePresentView.Create( this, m_pParent );

		m_pGameUnitView.Create( m_pParent );	

		SoundManager.Instance().PlayBGM( "Warofhonor" );

		ChangeEnergyIcon();
	}
	
	/// <summary>
	/// Switches the shared background's coin label back to energy, undoing ChangeEnergyIcon, then
	/// frees the ranker models.
	/// </summary>
	public override void Release()
	{
		//에너지 복구
		AllBGUI ui = (AllBGUI)UIManager.Instance().GetUI( "ALLBG" );
		if ( ui != null )
		{
			ui.SetPlayCoinLabel( E_PLAYCOINKIND.E_PLAYCOIN_ENERGY );
		}

		m_pGameUnitView.Release();
		
		base.Release();
	}
	
	/// <summary>
	/// The first call arms a five-frame countdown. A call made while counting does not restart it,
	/// and both paths still call base.CloseUI.
	/// </summary>
	public override bool CloseUI()
	{
		if (m_iRemoveCount > 0)
		{
			return base.CloseUI();
		}
		
		m_iRemoveCount = 5;
		return base.CloseUI();
	}
	
	public void ChangeEnergyIcon()
	{
		AllBGUI ui = (AllBGUI)UIManager.Instance().GetUI( "ALLBG" );
		if ( ui != null )
		{
			ui.SetPlayCoinLabel( E_PLAYCOINKIND.E_PLAYCOIN_WORLDARENA );
		}
	}
	
	/// <summary>
	/// The first activation builds everything through InitUI. Later activations refresh the panels,
	/// the coin label and the ban votes, but do not rebuild the player info or ranker views.
	/// </summary>
	public override void SetActive( bool bActive )
	{
		base.SetActive( bActive );

		if ( bActive == true && m_bInit == false )
		{
			InitUI();
		}
		else if( bActive == true )
		{
			RefreshUIPanels();
			ChangeEnergyIcon();
			Refresh();
		}
	}

	public void Refresh()
	{
		m_pBanVolePresentView.Refresh();
	}
	
	public override void OnActivate( GameObject gs )
	{
		// Activations are ignored while the close countdown runs.
		if (m_iRemoveCount > 0)
		{
			return;
		}
		
		base.OnActivate( gs );
	}
	
	public override void OnClick( GameObject gs )
	{
		// Clicks are ignored while the close countdown runs.
		if (m_iRemoveCount > 0)
		{
			return;
		}
		
		switch( gs.name )
		{
		case "CloseButton":
			CloseUI();
			break;
		case "ReadyButton":
			// The start screen opens only when IsPlayWorldArena allows it; otherwise a basic OK
			// popup shows the matching error text.
			if( JCNetworkManager.Instance.IsPlayWorldArena() == true )
			{
				UIManager.Instance().AddUI("CombineArenaStartUI", new UICallback(UICallback_CombineArenaStartUI) );
			}
			else
			{
				UIManager.Instance().OpenPopup( null, null, DataManager.Instance().GetGameText( "EErrorType_havenotherosixover" ), ePopupType.ePopup_Basic, ePopupButtonType.eOK );
			}
			break;
		case "VoteButton":
			UIManager.Instance().AddUI("VotePopupUI");
			break;
		case "RuleButton":
			UIManager.Instance().AddUI("RuleUI", new UICallback(UICallback_RuleUI) );
			break;
		case "ListButton":
			UIManager.Instance().AddUI("CombineArenaPopupUI");
			break;
		}
		
		base.OnClick(gs);
	}

	public override bool Update()
	{
		// Starting from 5, the first four frames still update the models and the base UI. On the
		// fifth frame the lobby removes itself, reactivates LobbyUI, and returns false without
		// calling base.Update.
		if (m_iRemoveCount > 0)
		{
			-- m_iRemoveCount;
			
			if ( m_iRemoveCount <= 0 )
			{
				UIManager.Instance().RemoveUI("CombineArenaLobbyUI");
				
				LobbyUI pLobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
				if( pLobbyUI != null )
				{
					pLobbyUI.SetActive( true );
				}
				
				return false;
			}
		}
		
		m_pGameUnitView.Update();
				
		return base.Update();
	}

	
	/// <summary>
	/// Hides the lobby once the start UI calls back with a non-null UI.
	/// </summary>
	public void UICallback_CombineArenaStartUI( UIBase pUi, int iSel )
	{
		if (pUi == null)
			return;
		
		SetActive(false);
	}

	
	/// <summary>
	/// Passes this lobby to the opened RuleUI through SettingMainUI; a null UI is ignored.
	/// </summary>
	public void UICallback_RuleUI( UIBase pUi, int nSel )
	{
		if (pUi == null)
		{
			return;
		}

		((RuleUI)pUi).SettingMainUI(this);
	}
}
