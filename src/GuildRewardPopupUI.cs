/*
 * Fills a guild reward popup. Create finds the GuildRankingPanel drag panel and reads the reward
 * list from DataManager. It lays the rewards out two per row, giving each button a grade icon, a
 * rank text and up to two reward lines. The close button removes the popup from UIManager before
 * the base close runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildRewardPopupUI : UIBase
{
	protected DragPanel m_pDragPanel = null;

	public GuildRewardPopupUI()
	{
		
	}
	
	public override void Create()
	{
		base.Create();
	
		// Inactive children are searched too. If no object is named GuildRankingPanel,
		// m_pDragPanel stays null and Create returns with nothing filled.
		Transform[] t = m_pParent.GetComponentsInChildren<Transform>(true);
		
		for (int i = 0; i < t.Length; i++)		
		{
			if (t[i].name == "GuildRankingPanel")
			{
				m_pDragPanel = new DragPanel();		
				
				m_pDragPanel.Create(t[i].gameObject);
				
				break;
			}		
		}
		
		if (null == m_pDragPanel)
		{
			return;
		}
			
		List<GuildRewardInfoData> pGuildRewardData = DataManager.Instance().GetGuildRewardInfoList();
		
		if(null == pGuildRewardData || 0 >= pGuildRewardData.Count)
		{
			return;
		}	
		m_pDragPanel.SettingButtonCnt(2);
		m_pDragPanel.SettingButtonInfo(0, "ItemButton1");
		m_pDragPanel.SettingButtonInfo(1, "ItemButton2");
		
		// Rows needed is the reward count halved and rounded up: 5 rewards give 5 / 2 = 2 with
		// remainder 1, so 3 rows.
		int pGuildListCount = pGuildRewardData.Count;
		int iGuildListCount = pGuildListCount;
		
		pGuildListCount /= 2;
		
		if(0 < iGuildListCount % 2)
		{
			pGuildListCount++;
		}
		
		m_pDragPanel.ResetUICount(pGuildListCount, true);
		m_pDragPanel.Refresh(true);
		
		Transform[] childTr = null;
		UISprite sprite;
		UILabel label;

		// j walks the reward list across rows, so with two buttons per row, row i button k shows
		// reward 2i + k.
		int j = 0;
		for(int i = 0; i < pGuildListCount; i++) 
		{
			PanelItemInfo pPanel = m_pDragPanel.GetPanel(i);
			
			for(int k = 0; k < pPanel.pButtons.Length; k++)
			{
				// When rewards run out, as on the second button of the last row for an odd count,
				// that button is hidden and the row loop stops.
				if(j >= iGuildListCount)
				{
					pPanel.pButtons[k].gameObject.SetActive(false);
					break;
				}
				
				childTr = pPanel.pButtons[k].GetComponentsInChildren<Transform>(true);
				
				for(int q = 0; q < childTr.Length; q++)
				{
					if(null != (sprite = childTr[q].GetComponent<UISprite>())) 
					{
						switch(sprite.name) 
						{
						case "RankingSimbolSprite":
							sprite.spriteName = string.Format("GradeIcon{0}", (pGuildRewardData[j].iSimbolID));
							sprite.MakePixelPerfect();
							break;
						}
					}
					else if(null != (label = childTr[q].GetComponent<UILabel>())) 
					{
						switch(label.name) 
						{
						case "RewardRankLabel":
							label.text = DataManager.Instance().GetGameText("guild_seasonrank" + pGuildRewardData[j].iID);
							break;								
						case "Reward1Label":
							GetInfoLabelString(label, pGuildRewardData[j].pInfo[0]);
							break;
						case "Reward2Label":
							GetInfoLabelString(label, pGuildRewardData[j].pInfo[1]);
							break;
						}
					}
				}
				
				j++;
			}			
		}  
	}
    
	public override bool CloseUI()
	{	
		UIManager.Instance().RemoveUI("GuildRewardPopupUI");		
		return base.CloseUI ();
	}
	
	public override void Release()
	{
        base.Release();
	}
	
	public override void OnClick(GameObject gs) 
	{
		if(gs.name == "CloseButton")
		{			
			CloseUI();
		}

		base.OnClick (gs);
	} 
	
	public override bool Update() 
	{	 
		return base.Update();
	}
	
	/// <summary>
	/// Writes one reward line from the guild_seasonrewarditem format, filled with the item name and
	/// count. A null reward or an empty format leaves the label unchanged.
	/// </summary>
	private void GetInfoLabelString(UILabel pLabel, RewardInfo pInfo)
	{
		if(null == pInfo)
		{
			return;
		}
		
		string pText = DataManager.Instance().GetGameText("guild_seasonrewarditem");
		
		if(string.IsNullOrEmpty(pText))
		{
			return;
		}
		
		string name = DataManager.Instance().GetItemData(pInfo.m_TID).pItemName;
		
		pLabel.text = string.Format(pText, name, pInfo.m_Count);
	}	
}
