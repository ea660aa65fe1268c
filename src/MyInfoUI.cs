/*
 * Fills a player info panel from values held by JCNetworkManager and, when its close button is
 * pressed, removes itself and turns the lobby back on. Create looks up child labels by name and
 * writes the level, nickname and experience text, then shrinks the experience bar sprite by the
 * experience fraction.
 */
using UnityEngine;




public class MyInfoUI : UIBase {
	
	public MyInfoUI()
	{

	}
	
	public override void Create()
	{
		base.Create();
		if( m_pParent ==  null )
		return;

		// Labels are matched by GameObject name. Only the level, name and experience labels get
		// text.
		UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>();
		for( int i = 0; i < pLabels.Length; i++ )
		{
			if( pLabels[i].name == "LevelLabel" )
			{
				pLabels[i].text = "LV." + JCNetworkManager.Instance.GetLV();
			}
			else if( pLabels[i].name == "NameLabel" )
			{
				pLabels[i].text = JCNetworkManager.Instance.GetNickName();
			}
			else if( pLabels[i].name == "ExpLabel" )
			{
				// Example: current 150, next 300 and a fraction of 0.5 give "150/300(50%)". The
				// int cast truncates, so 0.999 shows as 99%.
				pLabels[i].text = JCNetworkManager.Instance.GetNowLevelExp()+ "/" + JCNetworkManager.Instance.GetNextLevelExp()+"(" +(int)( JCNetworkManager.Instance.GetEXPPercent()*100.0f ) + "%" + ")";
			}
			else if( pLabels[i].name == "GuildLabel"  )
			{
			}
			else if( pLabels[i].name == "PowerScoreLabel"  )
			{
			}
			else if( pLabels[i].name == "PowerRankingLabel"  )
			{
			}
			else if( pLabels[i].name == "BattleScoreLabel" )
			{
			}
			else if( pLabels[i].name == "BattleRankingLabel" )
			{
			}

		}


		UISprite[] pSprite =
			m_pParent.GetComponentsInChildren<UISprite>();

		if( pSprite == null )
			return;

		for( int i = 0; i < pSprite.Length; i++ )
		{
			if( pSprite[i].name == "ExpImg" )
			{
				float fPercent = JCNetworkManager.Instance.GetEXPPercent();
				// The sprite's current x scale is multiplied by the fraction, so 1.0 at 0.25
				// becomes 0.25. z is forced to 0.
				pSprite[i].transform.localScale = new Vector3(pSprite[i].transform.localScale.x * fPercent,pSprite[i].transform.localScale.y,0);
			}

		}

	}
	
	
	public override void OnClick( GameObject gs )
	{
		if( gs.name == "CloseButton" )
		{
			UIManager.Instance().RemoveUI("MyInfoUI");
			// The lobby lookup can return null, so the lobby is only reactivated when it exists.
			LobbyUI pUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
			if( pUI != null )
			{
				pUI.SetActive(true);
			}
		
		}

	}
	

	
	public override bool Update()
	{
	
		
		return true;
	}
	

	public override void Release()
	{
		base.Release();
	}
	

}
