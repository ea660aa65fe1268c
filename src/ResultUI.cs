using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the battle result screens: the result and score, the mode that was played, and the
/// reward strip (one icon per reward, cloned from the first reward button, fading in one after
/// the other).
/// </summary>
public class ResultUI : UIBase
{
	public EBattleResultType m_eResult;
	public int m_iScore = 0;
	public EPlaySlotType m_ePlaySlotType = EPlaySlotType.EPlaySlotType_Stage;
	public UIGrid m_pGridScroll = null;
	public List<ScrollData> m_pScrollList = new List<ScrollData>();
	public float m_fItemAlphaTimer = 0.0f;
	public int m_iItemAlphaCount = 0;

	public virtual void SetWinResult(EBattleResultType eResult, int iScore)
	{
		m_eResult = eResult;
		m_iScore = iScore;
		GameScene pScene = SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene;
		if (pScene != null)
		{
			m_ePlaySlotType = pScene.GetNowStageType();
		}
		m_iItemAlphaCount = 0;
		m_fItemAlphaTimer = Time.time;
	}

	/// <summary>
	/// The top bar shows the currencies the battle changed.
	/// </summary>
	public void RefreshReward()
	{
		RefreshTopPoint();
	}

	/// <summary>
	/// One icon per reward with a non-zero id: pParent itself shows the first, copies beside it
	/// the others. The reward the player was farming (iSelItem) gets its "SelectSprite" shown.
	/// </summary>
	public void SetScrollList(int[] iItemIDs, int[] iItemCounts, List<ScrollData> pList, int iSelItem, GameObject pParent)
	{
		if (pList == null || pParent == null || iItemIDs == null)
		{
			return;
		}
		pList.Clear();
		int iUsed = 0;
		for (int i = 0; i < iItemIDs.Length; i++)
		{
			if (iItemIDs[i] == 0)
			{
				continue;
			}
			int iCount = (iItemCounts != null && i < iItemCounts.Length) ? iItemCounts[i] : 0;
			GameObject pObj = pParent;
			if (iUsed > 0)
			{
				pObj = CopyObject(pParent, pParent.transform.parent != null ? pParent.transform.parent.gameObject : null);
				pObj.name = pParent.name + "_" + iUsed;
				UIManager.Instance().SettingUIPannel(pObj);
			}
			SetActive(pObj, true);
			SetIconUI(iItemIDs[i], pObj, 0, 0, 0, iCount, 1);
			SetIconTip(iItemIDs[i], pObj, iCount);
			SetNewIcon(pObj, "SelectSprite", iSelItem != 0 && iItemIDs[i] == iSelItem);

			ScrollData pData = new ScrollData();
			pData.pObject = pObj;
			pData.iReward = iItemIDs[i];
			pList.Add(pData);
			iUsed++;
		}
		if (iUsed == 0)
		{
			SetActive(pParent, false);
		}
	}

	/// <summary>
	/// Fades the reward icons in one after the other (each iStep alpha steps after the previous)
	/// and, when there are more than iShowCount, keeps the newest one in view.
	/// </summary>
	public void UpdateScrollX(List<ScrollData> pList, UIGrid pGrid, int iShowCount, int iStep)
	{
		if (pList == null)
		{
			return;
		}
		int iVisible = 0;
		for (int i = 0; i < pList.Count; i++)
		{
			if (pList[i] == null || pList[i].pObject == null)
			{
				continue;
			}
			int iAlpha = m_iItemAlphaCount - i * iStep * 4;
			float fAlpha = Mathf.Clamp01(iAlpha / 255.0f);
			if (fAlpha > 0.0f)
			{
				iVisible = i + 1;
			}
			UIWidget[] pWidgets = pList[i].pObject.GetComponentsInChildren<UIWidget>(true);
			for (int j = 0; j < pWidgets.Length; j++)
			{
				Color c = pWidgets[j].color;
				pWidgets[j].color = new Color(c.r, c.g, c.b, fAlpha);
			}
		}
		if (pGrid != null && iVisible > iShowCount)
		{
			Vector3 vPos = pGrid.transform.localPosition;
			float fTarget = -(iVisible - iShowCount) * pGrid.cellWidth;
			pGrid.transform.localPosition = new Vector3(fTarget, vPos.y, vPos.z);
		}
	}

	/// <summary>
	/// The rewards of the lists (in order, the same item summed) into iRewardID/iRewardCount;
	/// returns how many items there are.
	/// </summary>
	protected int MergeRewards(ITEM_BASE_DATA[][] pLists, int[] iRewardID, int[] iRewardCount)
	{
		int iCount = 0;
		for (int l = 0; l < pLists.Length; l++)
		{
			ITEM_BASE_DATA[] pList = pLists[l];
			for (int i = 0; pList != null && i < pList.Length; i++)
			{
				if (pList[i].m_ItemTID == 0)
				{
					continue;
				}
				int iIndex = System.Array.IndexOf(iRewardID, pList[i].m_ItemTID, 0, iCount);
				if (iIndex < 0)
				{
					if (iCount >= iRewardID.Length)
					{
						continue;
					}
					iIndex = iCount++;
					iRewardID[iIndex] = pList[i].m_ItemTID;
				}
				iRewardCount[iIndex] += pList[i].m_ItemCount;
			}
		}
		return iCount;
	}

	/// <summary>
	/// After a win the reward icons fade in, one alpha step every frame of 1/30 s.
	/// </summary>
	protected void UpdateRewardFade()
	{
		if (m_eResult == EBattleResultType.EBattleResultType_Win)
		{
			UpdateScrollX(m_pScrollList, m_pGridScroll, 6, 15);
			if (Time.time - m_fItemAlphaTimer > 0.033f)
			{
				m_iItemAlphaCount += 16;
				m_fItemAlphaTimer = Time.time;
			}
		}
	}

	/// <summary>
	/// The battle's rewards (random and fixed, the same item summed) as one icon each under the
	/// reward template, and "NoneRewardLabel" when there are none.
	/// </summary>
	protected void MakeBattleRewardList(GameObject pTemplate)
	{
		int[] iRewardID = new int[100];
		int[] iRewardCount = new int[100];
		ITEM_BASE_DATA[][] pLists = { JCNetworkManager.Instance.m_RandomReward, JCNetworkManager.Instance.m_FixedReward };
		int iCount = MergeRewards(pLists, iRewardID, iRewardCount);
		if (pTemplate != null)
		{
			m_pGridScroll = (pTemplate.transform.parent != null) ? pTemplate.transform.parent.GetComponent<UIGrid>() : null;
			SetScrollList(iRewardID, iRewardCount, m_pScrollList, UIManager.Instance().m_pReplayInfo.iSelItem, pTemplate);
			if (m_pGridScroll != null)
			{
				m_pGridScroll.Reposition();
			}
		}
		if (m_pParent != null)
		{
			UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
			for (int i = 0; i < pLabels.Length; i++)
			{
				if (pLabels[i].name == "NoneRewardLabel")
				{
					SetActive(pLabels[i], iCount == 0);
				}
			}
		}
		RefreshReward();
	}

	/// <summary>
	/// "Victory" or "Defeat" of the result and the child named strTemplate used as the reward
	/// template.
	/// </summary>
	protected void ShowBattleResult(string strTemplate)
	{
		if (m_pParent == null)
		{
			return;
		}
		GameObject pTemplate = null;
		Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < pTrans.Length; i++)
		{
			if (pTrans[i].name == "Victory")
			{
				SetActive(pTrans[i], m_eResult == EBattleResultType.EBattleResultType_Win);
			}
			else if (pTrans[i].name == "Defeat")
			{
				SetActive(pTrans[i], m_eResult != EBattleResultType.EBattleResultType_Win);
			}
			else if (pTrans[i].name == strTemplate && pTemplate == null)
			{
				pTemplate = pTrans[i].gameObject;
			}
		}
		MakeBattleRewardList(pTemplate);
	}

	public EBattleResultType GetResultType()
	{
		return m_eResult;
	}

	/// <summary>
	/// Back to the lobby, which reopens the content eReplay names.
	/// </summary>
	protected void GoLobby(EPlaySlotType eReplay)
	{
		SceneManager pSceneManager = SceneManager.Instance();
		pSceneManager.ChangeScene(SceneType.EScene_Lobby);
		LobbyScene pLobbyScene = pSceneManager.GetScene(SceneType.EScene_Lobby) as LobbyScene;
		if (pLobbyScene != null)
		{
			pLobbyScene.m_iReplayStageType = eReplay;
		}
	}
}
