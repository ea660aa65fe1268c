/*
 * Shows up to eight dungeons of one group as buttons and opens the start screen for the one
 * picked. Create binds buttons named DungeonButton1 to DungeonButton8 to slots 0 to 7 and hides
 * them. SetDungeonList fills the slots from the game data for a group, and SetDungeonInfo locks
 * each one by required level. A click records the stage and opens DungeonStartUI, and m_bWait
 * blocks further clicks and closing until the callback runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonSelUI : UIBase
{
	/// <summary>
	/// Parallel arrays: slot i holds a button and the dungeon shown on it, filled by Create and
	/// SetDungeonList respectively.
	/// </summary>
	protected UIButton[]	m_pButtons = new UIButton[MAX_DUNGEON];
	protected DungeonInfo[] m_pDungeon = new DungeonInfo[MAX_DUNGEON];
	protected bool m_bWait;
	protected static int	MAX_DUNGEON = 8;
	
	public override void Create()
	{
		base.Create();
		
		if (m_pParent == null)	
			return;
		
		int i = 0;
		int k = 0;
		
		UIButton[] rsButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
		
		for (k = 0; k < rsButtons.Length; k++)
		{
			for (i = 0; i < MAX_DUNGEON; i++)
			{
				// "DungeonButton3" goes to slot 2, and names outside 1 to 8 match no slot.
				if ("DungeonButton" + (i+1) == rsButtons[k].name)
				{
					m_pButtons[i] = rsButtons[k];
					m_pButtons[i].gameObject.SetActive(false);
					break;
				}
			}
		}
	}
	
	public void	SetDungeonList(int iGroup)
	{
		int i = 0, k = 0;
		
		Dictionary<int, DungeonInfo> dd = DataManager.Instance().GetDungeonDic();
		
		// Matching dungeons fill slots in the dictionary's enumeration order, and the loop stops
		// once all eight are used. Slots without a match stay hidden.
		foreach (DungeonInfo pInfo in dd.Values)
		{
			if (iGroup == pInfo.m_Group )
			{	m_pButtons[i].gameObject.SetActive(true);	
				m_pDungeon[i] = pInfo;
				SetDungeonInfo (m_pButtons[i], pInfo, i+1);
				i++;}
			
			if (i >= MAX_DUNGEON)	
			{	break;	}
		}	
		
		
		UILabel[] rsLabel = m_pParent.GetComponentsInChildren<UILabel>(true);
		
		for (k = 0; k < rsLabel.Length; k++)
		{
			if ("DungeonNameLabel" == rsLabel[k].name)
			{
				DungeonGroupInfo pGroupInfo = DataManager.Instance().GetDungeonGroupInfo(iGroup);
				if (pGroupInfo != null)	
				{	
					rsLabel[k].text = pGroupInfo.m_Name;
				}
				
				break;
			}
		}
		
		// change info
		UISprite[] rsSprite = m_pParent.GetComponentsInChildren<UISprite>(true);
		for (k = 0; k < rsSprite.Length; k++)
		{
			// The active and inactive images both take the group's icon, so group 0 uses
			// "DungeonIcon1". Each is made pixel-perfect and then scaled to 60 percent.
			if (rsSprite[k].name == "AcitveImg" 		|| rsSprite[k].name == "DeacitveImg")
			{
				rsSprite[k].spriteName = "DungeonIcon" + (iGroup+1);
				rsSprite[k].bMakePixelPerfect 	= true;
				rsSprite[k].MakePixelPerfect	();
				rsSprite[k].transform.localScale = new Vector3(rsSprite[k].transform.localScale.x * 0.6f, rsSprite[k].transform.localScale.y * 0.6f, 1);
			}
			else if (rsSprite[k].name == "DungeonRewardSprite")
			{
				// Only groups 0, 1 and 2 set a reward sprite; other groups keep the existing one.
				if(iGroup == 0)			{	rsSprite[k].spriteName = "DungeonRewardGold"; 		}
				else if(iGroup == 1)	{	rsSprite[k].spriteName = "DungeonRewardPotion";		}
				else if(iGroup == 2)	{	rsSprite[k].spriteName = "DungeonRewardItem";		}
			}
		}
	}
	
	
	public void DungeonStartUI_Callback(UIBase pUI, int iSel)
	{
		// The wait flag is cleared first because CloseUI refuses while it is set. The start screen
		// receives the dungeon in the chosen slot, and the dungeon UI is hidden.
		m_bWait = false;
		((DungeonStartUI)pUI).SetInfo(m_pDungeon[iSel], false);
		
		DungeonUI pDungeonUI = UIManager.Instance().GetUI("DungeonUI") as DungeonUI;
		if (pDungeonUI != null)	
		{	pDungeonUI.SetActive(false);}
		
		CloseUI();
	}
	
	public override bool CloseUI()
	{
		// While the start screen is pending, this returns false and the UI stays open.
		if (m_bWait)	{	return false;}
		UIManager.Instance().RemoveUI("DungeonSelUI");
		return true;
	}
	
	public override void OnClick(GameObject gs)
	{
		if (m_bWait)
			return;
		
		if (gs.name == "CloseButton")
		{
			CloseUI();
		}
		else
		{			
			int i = 0;
			for (i = 0; i < MAX_DUNGEON; i++)
			{	
				// The clicked object is matched to its slot to pick the stage index. That slot
				// index is passed on so the callback can return it.
				if (gs == m_pButtons[i].gameObject)
				{
					JCNetworkManager.Instance.SetSelStage(m_pDungeon[i].m_Index);
					UIManager.Instance().AddUI("DungeonStartUI", DungeonStartUI_Callback, i);
					m_bWait = true;
					break;
				}
			}
		}
	}
	
	public void SetDungeonInfo(UIButton pUI, DungeonInfo pInfo, int iNum)
	{
		// ERROR!
		if (pUI == null || pInfo == null)	return;
		
		// A dungeon is locked when its required level exceeds the user's level, and equal levels
		// count as unlocked. For example, a requirement of 10 with user level 8 disables the
		// button and hides the stage label and active image. It then shows "LV.10", the lock
		// label, the inactive image and the lock sprite.
		if (pInfo.m_UserLevel > JCNetworkManager.Instance.m_UserLevel){	pUI.EnableButton(false);}
		
		int k = 0;
		UILabel[] pLabels = pUI.GetComponentsInChildren<UILabel>(true);
		UISprite[] pSprites = pUI.GetComponentsInChildren<UISprite>(true);
		
		// show content
		for (k = 0; k < pLabels.Length; k++)
		{
			if (pLabels[k].name == "StageLabel")
			{
				if (pInfo.m_UserLevel > JCNetworkManager.Instance.m_UserLevel)		{	pLabels[k].gameObject.SetActive(false);}
				else															
				{	
                    pLabels[k].gameObject.SetActive(true);
					// Unlocked entries show the localized "DungeonLevel" text and their 1-based
					// position in the list.
					pLabels[k].text = DataManager.Instance().GetGameText("DungeonLevel") + " " + iNum.ToString();
				}
			}else if (pLabels[k].name == "LevelLockLabel")
			{
				if (pInfo.m_UserLevel > JCNetworkManager.Instance.m_UserLevel)
				{	
					pLabels[k].gameObject.SetActive(true);
					pLabels[k].text = "LV." + pInfo.m_UserLevel;}
				else
				{	pLabels[k].gameObject.SetActive(false);}
			}else if(pLabels[k].name == "LockLabel")
			{
				if (pInfo.m_UserLevel > JCNetworkManager.Instance.m_UserLevel)
				{	pLabels[k].gameObject.SetActive(true);}
				else
				{	pLabels[k].gameObject.SetActive(false);}
			}
		}
		
		for (k = 0; k < pSprites.Length; k++)
		{
			if (pSprites[k].name == "AcitveImg")
			{
				if (pInfo.m_UserLevel > JCNetworkManager.Instance.m_UserLevel)	{	pSprites[k].gameObject.SetActive(false);}
				else														{	pSprites[k].gameObject.SetActive(true);}
			}else if (pSprites[k].name == "DeacitveImg")
			{
				if (pInfo.m_UserLevel > JCNetworkManager.Instance.m_UserLevel)	{	pSprites[k].gameObject.SetActive(true);	}
				else														{	pSprites[k].gameObject.SetActive(false);	}
			}
			else if (pSprites[k].name == "LevelLockSprite")
			{
				if (pInfo.m_UserLevel > JCNetworkManager.Instance.m_UserLevel)	{	pSprites[k].gameObject.SetActive(true);}
				else														{	pSprites[k].gameObject.SetActive(false);}
			}
		}
		
	}

	
	/// <summary>
	/// Does no per-frame work and skips base.Update, unlike the other two screens.
	/// </summary>
	public override bool Update()
	{
		return true;
	}
}
