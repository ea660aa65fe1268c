using UnityEngine;

/// <summary>
/// Party editor over a mode's start screen: the owned heroes are listed (cards "ItemButton1..4"
/// in "ListPanel"); tapping one puts it into the party of the mode (ModeStart.ChangeUnitSlot),
/// tapping a party slot on the start screen takes the hero out (ModeStart). A hero that changes
/// place is shown flying to its slot ("MoveIcon"). "PartyQuitButton" (or the bottom collider
/// "BoxColliderBottom") sends a changed party, whose reply closes the editor.
/// </summary>
public class FormationUI : UIBase
{
	public UIButton m_pPartyQuitButton = null;
	public BoxCollider m_pBoxColliderBottom = null;

	protected UnitListPanel m_pUnitPanel = new UnitListPanel();
	protected ModeStart m_pModeStart = null;
	protected EPlaySlotType m_eSlotType = EPlaySlotType.EPlaySlotType_Stage;
	protected bool m_bCreatePanel = false;

	protected GameObject m_pMoveIcon = null;
	protected Vector3 m_vMoveStart = Vector3.zero;
	protected Vector3 m_vMoveEnd = Vector3.zero;
	protected float m_fMoveTime = 0.0f;
	protected const float MOVE_TIME = 0.2f;

	public FormationUI()
	{
	}

	public override void Create()
	{
		base.Create();
		if (m_pParent == null)
		{
			return;
		}
		UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < pButtons.Length; i++)
		{
			if (pButtons[i].name == "PartyQuitButton")
			{
				m_pPartyQuitButton = pButtons[i];
			}
		}
		BoxCollider[] pColliders = m_pParent.GetComponentsInChildren<BoxCollider>(true);
		for (int i = 0; i < pColliders.Length; i++)
		{
			if (pColliders[i].name == "BoxColliderBottom")
			{
				m_pBoxColliderBottom = pColliders[i];
			}
		}
		Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < pTrans.Length; i++)
		{
			if (pTrans[i].name == "MoveIcon")
			{
				m_pMoveIcon = pTrans[i].gameObject;
				m_pMoveIcon.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Lists the heroes for the party of eSlotType edited through pModeStart.
	/// </summary>
	public void OpenHeroUI(EPlaySlotType eSlotType, ModeStart pModeStart)
	{
		m_eSlotType = eSlotType;
		m_pModeStart = pModeStart;
		m_pUnitPanel.Create(this, false, true, true, 0, null, 4, eSlotType);
		m_bCreatePanel = true;
	}

	public void Refresh(bool bReposition)
	{
		if (m_bCreatePanel)
		{
			m_pUnitPanel.Refresh(bReposition, 0);
		}
	}

	/// <summary>
	/// Shows pChar's icon flying from vPos to its card in the list (bIn false) or from its card to
	/// the slot at vPos (bIn true).
	/// </summary>
	public void MoveIcon(JCItemCharacter pChar, Vector3 vPos, bool bIn = true)
	{
		if (m_pMoveIcon == null || pChar == null)
		{
			return;
		}
		Vector3 vCard = vPos;
		for (int i = 0; i < m_pUnitPanel.GetNowSortUnitCount(); i++)
		{
			UnitSortInfo pInfo = m_pUnitPanel.GetUnitSortInfo(i);
			if (pInfo != null && pInfo.pServerData == pChar)
			{
				GameObject pCard = m_pUnitPanel.GetUnitUI(i);
				if (pCard != null)
				{
					vCard = GetAbsoluteXY(pCard);
				}
				break;
			}
		}
		m_vMoveStart = bIn ? vCard : vPos;
		m_vMoveEnd = bIn ? vPos : vCard;
		m_fMoveTime = MOVE_TIME;
		SetIconUI(pChar.m_TID, m_pMoveIcon, pChar.m_Level, pChar.m_Grade, pChar.m_Rare);
		m_pMoveIcon.transform.localPosition = m_vMoveStart;
		m_pMoveIcon.SetActive(true);
	}

	public override bool Update()
	{
		if (m_bCreatePanel)
		{
			m_pUnitPanel.Update();
		}
		if (m_fMoveTime > 0.0f && m_pMoveIcon != null)
		{
			m_fMoveTime -= Time.deltaTime;
			float t = 1.0f - Mathf.Clamp01(m_fMoveTime / MOVE_TIME);
			m_pMoveIcon.transform.localPosition = Vector3.Lerp(m_vMoveStart, m_vMoveEnd, t);
			if (m_fMoveTime <= 0.0f)
			{
				m_pMoveIcon.SetActive(false);
				if (m_pModeStart != null)
				{
					m_pModeStart.RefreshUnitSlotImg();
				}
			}
		}
		return true;
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null || IsTip())
		{
			return;
		}
		if (gs.name == "PartyQuitButton" || gs.name == "BoxColliderBottom" || gs.name == "CloseButton")
		{
			// A changed party is saved first; the reply (ModeStart.OnChangeSlot) closes the editor.
			if (m_pModeStart != null && m_pModeStart.m_bChangeUnit && !IsGuildWarSlot())
			{
				m_pModeStart.SendChangeSlot(null);
			}
			else
			{
				CloseUI();
			}
			return;
		}
		UnitSortInfo pInfo = m_pUnitPanel.OnClick(gs);
		if (pInfo == null || pInfo.pServerData == null || m_pModeStart == null)
		{
			return;
		}
		if (pInfo.pServerData.IsSlotUnit(m_eSlotType))
		{
			m_pModeStart.RemoveUnit(pInfo.pServerData.GetSlotUnitNumber(m_eSlotType) - 1);
		}
		else
		{
			m_pModeStart.ChangeUnitSlot(pInfo.pServerData.m_TID);
		}
		Refresh(false);
	}

	protected bool IsGuildWarSlot()
	{
		return m_eSlotType == EPlaySlotType.EPlaySlotType_GuildWar1 || m_eSlotType == EPlaySlotType.EPlaySlotType_GuildWar2;
	}

	/// <summary>
	/// A guild war party's screen closes this editor itself (its Ok buttons): a changed party is
	/// saved first (the reply closes the editor), then that screen confirms the party
	/// (GuildFormationUI.ClickOk1/ClickOk2).
	/// </summary>
	public override bool CloseUI()
	{
		if (IsGuildWarSlot() && m_pModeStart != null && m_pModeStart.m_bChangeUnit)
		{
			m_pModeStart.m_bChangeUnit = false;
			m_pModeStart.SendChangeSlot(null);
			return false;
		}
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		GuildFormationUI pGuildFormation = UIManager.Instance().GetUI("GuildFormationUI") as GuildFormationUI;
		if (pGuildFormation != null && m_eSlotType == EPlaySlotType.EPlaySlotType_GuildWar1)
		{
			pGuildFormation.ClickOk1();
		}
		else if (pGuildFormation != null && m_eSlotType == EPlaySlotType.EPlaySlotType_GuildWar2)
		{
			pGuildFormation.ClickOk2();
		}
		return false;
	}
}
