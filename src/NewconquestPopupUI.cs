/*
 * Shows six recovery stones with tooltips and lets the player spend one refresh through a server
 * request, then plays a staged sequence that ends on the result stone. Create finds the stones,
 * tooltips, label and buttons by GameObject name and fills the tooltip text. OnClick opens a
 * confirm popup whose answer goes to UseDice, which sends the request. OnDiceResult picks a random
 * decoy and queues every other non-result stone in eventList with staggered timers. Update drains
 * that list, waits, shows a white light, then centers the result stone. While this runs, bStart
 * blocks closing and reuse; with no refreshes left, VIP popups lead to the purchase UI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NewconquestPopupUI : UIBase {

	/// <summary>
	/// Pairs one stone object with its tooltip, and holds the countdown before its break plays and
	/// whether it has moved on to fading.
	/// </summary>
	class DiceObject {
		public GameObject goDice;
		public GameObject goTooltip;
		/// <summary>
		/// These arrays are filled in SetTooltipData; AlphaTooltip and Reset read their Length with
		/// no null check, so SetTooltipData must have found a recover row first.
		/// </summary>
		UILabel[] pTooltipLabels;
		UISprite[] pTooltipSprites;

		public int iIndex = -1;
		public bool bAlpha = false;
		public float fTime = 0f;

		public DiceObject() {
		}

		/// <summary>
		/// Lowers each label's alpha by the frame delta, then each sprite's; returns false as soon
		/// as a label reaches zero, and on that frame the later labels and all sprites are not
		/// faded.
		/// </summary>
		public bool AlphaTooltip() {
			for(int i = 0; i < pTooltipLabels.Length; i++) {
				pTooltipLabels[i].alpha -= Time.deltaTime;
				if(pTooltipLabels[i].alpha <= 0f) {
					return false;
				}
			}
			for(int i = 0; i < pTooltipSprites.Length; i++) {
				pTooltipSprites[i].alpha -= Time.deltaTime;
			}
			return true;
		}

		/// <summary>
		/// Restores full opacity and clears bAlpha, so Update would play this stone's break again.
		/// </summary>
		public void Reset() {
			for(int i = 0; i < pTooltipLabels.Length; i++) {
				pTooltipLabels[i].alpha = 1f;
			}
			for(int i = 0; i < pTooltipSprites.Length; i++) {
				pTooltipSprites[i].alpha = 1f;
			}
			bAlpha = false;
		}

		public void SetDicePos(Vector3 vPos) {
			if(goDice != null) {
				goDice.transform.localPosition = vPos;
			}
		}

		public void SetTooltipPos(Vector3 vPos) {
			if(goTooltip != null) {
				goTooltip.transform.localPosition = vPos;
			}
		}

		//0:1, 1:2, 2:3 ...
		public void SetTooltipData(int iIdx) {
			iIndex = iIdx;
			// iIndex is stored even when no row exists; in that case the arrays stay null and the
			// tooltip keeps its scene text.
			ConquestRecoverInfo pInfo = DataManager.Instance().GetConquestRecover(iIdx);
			if(pInfo == null) {
				return;
			}

			if(pTooltipLabels == null) {
				pTooltipLabels = goTooltip.GetComponentsInChildren<UILabel>();
			}
			if(pTooltipSprites == null) {
				pTooltipSprites = goTooltip.GetComponentsInChildren<UISprite>();
			}
			for(int i = 0; i < pTooltipLabels.Length; i++) {
				// Only the label named after the row's m_iIndex is filled: m_iIndex 3 and
				// m_iPercent 20 put the Recover_Stone03_Desc text, formatted with 20, into
				// Tip3Label.
				if(pTooltipLabels[i].name == string.Format("Tip{0}Label", pInfo.m_iIndex)) {
					string str = DataManager.Instance().GetGameText(string.Format("Recover_Stone0{0}_Desc", pInfo.m_iIndex));
					if(str != null) {
						pTooltipLabels[i].text = string.Format(str, pInfo.m_iPercent);
					}
				}
			}
		}
	}
	
	private const int m_iDiceCount = 6;
	private DiceObject[] m_pConquestDice;

	/// <summary>
	/// Filled in Create from the scene; StoneNN and NameNN go to slot NN minus one.
	/// </summary>
	private Vector3[] m_vDefaultDicePos = new Vector3[m_iDiceCount];
	private Vector3[] m_vDefaultTooltipPos = new Vector3[m_iDiceCount];
	/// <summary>
	/// When the sequence ends, the result stone moves to these values in the stone space and its
	/// tooltip to the UI values.
	/// </summary>
	private readonly Vector3 m_vCenterPos = new Vector3(0f, -0.2f, 0f);
	private readonly Vector3 m_vCenterSacle = Vector3.one * 1.3f;
	private readonly Vector3 m_vCenterPosUI = new Vector3(640f, -150f, 0f);
	private readonly Vector3 m_vCenterScaleUI = Vector3.one * 1.2f;

	/// <summary>
	/// Zero-based index of the result stone, taken from the server's one-based result.
	/// </summary>
	private int m_iResultID = 0;
	/// <summary>
	/// Remaining refreshes and the cap from the VIP benefit, shown together by UpdateDiceCount.
	/// </summary>
	private int m_iRefreshCount = 0, m_iRefreshMax = 0;

	private UILabel m_pLabelDiceCount = null;
	private UIButton m_pButtonClose = null;
	private UIButton m_pButtonUse = null;
	private UIButton m_pButtonOk = null;

	private Camera pCam = null;
	private GameObject goRemainCount = null;
	private GameObject goWhitelight = null;

	/// <summary>
	/// Timer for the two one-second waits after the last stone has faded.
	/// </summary>
	private float fEventFrame = 0f;
	/// <summary>
	/// True from OnDiceResult until Update shows the result; CloseUI and the UseButton check it.
	/// </summary>
	private bool bStart = false;
	private List<DiceObject> eventList = new List<DiceObject>();

	public override void Create() {
		base.Create();

		//메인 상단바 숨기기
		AllBGUI pAllBgUi = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
		if(pAllBgUi != null) {
			pAllBgUi.SetActiveTopMenu(false);
		}

		// All six DiceObjects must exist before the scan below, which writes into them by fixed
		// index.
		m_pConquestDice = new DiceObject[m_iDiceCount];
		for(int i=	0; i < m_iDiceCount; i++) {
			m_pConquestDice[i] = new DiceObject();
		}

		Camera[] pCams = m_pParent.GetComponentsInChildren<Camera>(true);
		for(int i = 0; i < pCams.Length; i++) {
			if(pCams[i].name == "Dice_Camera") {
				pCam = pCams[i];
			}
		}

		Transform[] trans = m_pParent.GetComponentsInChildren<Transform>(true);

		for(int i = 0; i < trans.Length; i++) {
			// Stones match only under a parent named ConquestDice; tooltip names match anywhere in
			// the hierarchy.
			if(trans[i].name == "Stone01" && trans[i].parent.name == "ConquestDice") {
				GameObject goDice = m_pConquestDice[0].goDice = trans[i].gameObject;
				m_vDefaultDicePos[0] = goDice.transform.localPosition;

			} else if(trans[i].name == "Stone02" && trans[i].parent.name == "ConquestDice") {
				GameObject goDice = m_pConquestDice[1].goDice = trans[i].gameObject;
				m_vDefaultDicePos[1] = goDice.transform.localPosition;

			} else if(trans[i].name == "Stone03" && trans[i].parent.name == "ConquestDice") {
				GameObject goDice = m_pConquestDice[2].goDice = trans[i].gameObject;
				m_vDefaultDicePos[2] = goDice.transform.localPosition;

			} else if(trans[i].name == "Stone04" && trans[i].parent.name == "ConquestDice") {
				GameObject goDice = m_pConquestDice[3].goDice = trans[i].gameObject;
				m_vDefaultDicePos[3] = goDice.transform.localPosition;

			} else if(trans[i].name == "Stone05" && trans[i].parent.name == "ConquestDice") {
				GameObject goDice = m_pConquestDice[4].goDice = trans[i].gameObject;
				m_vDefaultDicePos[4] = goDice.transform.localPosition;

			} else if(trans[i].name == "Stone06" && trans[i].parent.name == "ConquestDice") {
				GameObject goDice = m_pConquestDice[5].goDice = trans[i].gameObject;
				m_vDefaultDicePos[5] = goDice.transform.localPosition;

			} else if(trans[i].name == "UseCount") {
				goRemainCount = trans[i].gameObject;

			} else if(trans[i].name == "Name01") {
				GameObject goTooltip = m_pConquestDice[0].goTooltip = trans[i].gameObject;
				m_vDefaultTooltipPos[0] = goTooltip.transform.localPosition;

			} else if(trans[i].name == "Name02") {
				GameObject goTooltip = m_pConquestDice[1].goTooltip = trans[i].gameObject;
				m_vDefaultTooltipPos[1] = goTooltip.transform.localPosition;

			} else if(trans[i].name == "Name03") {
				GameObject goTooltip = m_pConquestDice[2].goTooltip = trans[i].gameObject;
				m_vDefaultTooltipPos[2] = goTooltip.transform.localPosition;

			} else if(trans[i].name == "Name04") {
				GameObject goTooltip = m_pConquestDice[3].goTooltip = trans[i].gameObject;
				m_vDefaultTooltipPos[3] = goTooltip.transform.localPosition;

			} else if(trans[i].name == "Name05") {
				GameObject goTooltip = m_pConquestDice[4].goTooltip = trans[i].gameObject;
				m_vDefaultTooltipPos[4] = goTooltip.transform.localPosition;

			} else if(trans[i].name == "Name06") {
				GameObject goTooltip = m_pConquestDice[5].goTooltip = trans[i].gameObject;
				m_vDefaultTooltipPos[5] = goTooltip.transform.localPosition;
			} else if(trans[i].name == "DiceSelet_Whitelight") {
				goWhitelight = trans[i].gameObject;
				// Hidden here; Update shows it as the pause just before the result.
				SetActive(goWhitelight, false);
			}
		}
		
		UILabel[] labels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for(int i = 0; i < labels.Length; i++) {
			if(labels[i].name == "InfoLabel") {
				m_pLabelDiceCount = labels[i];
			}
		}
		
		UIButton[] buttons = m_pParent.GetComponentsInChildren<UIButton>(true);
		for(int i = 0; i < buttons.Length; i++) {
			if(buttons[i].name == "UseButton") {
				m_pButtonUse = buttons[i];
			} else if(buttons[i].name == "OkButton") {
				m_pButtonOk = buttons[i];
			} else if(buttons[i].name == "PopupCloseButton") {
				m_pButtonClose = buttons[i];
			}
		}
		SetActive(m_pButtonOk, false);
		SetActive(m_pButtonUse, true);

		//주사위 갯수
		m_iRefreshCount = JCNetworkManager.Instance.m_ConquestData.m_ConquestRefreshCount;

		//vip
		VIPExpData pVip = DataManager.Instance().GetVIPExpData(JCNetworkManager.Instance.m_VIPLevel);
		if(pVip != null) {
			// Stays 0 when no VIP row exists for the current level.
			m_iRefreshMax = pVip.Benefit[(int)EVIPBenefitType.EVIPBenefitType_ConquestReset];
		}
		//주사위 초기화
		InitializeDice();
		UpdateDiceCount();
		SoundManager.Instance().PlayEffect("RECOVER_ENTER", false);
	}

	public override bool CloseUI() {
		// Returning true without closing keeps the popup open while the sequence plays.
		if(bStart == true) {
			return true;
		}

		NewconquestUI pNewconquest = UIManager.Instance().GetUI("NewconquestUI") as NewconquestUI;
		if(pNewconquest != null) {
			pNewconquest.SetActive(true);
			pNewconquest.m_bBlock = false;
		}

		//메인 상단바 다시 표시
		AllBGUI pAllBgUi = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
		if(pAllBgUi != null) {
			pAllBgUi.SetActiveTopMenu(true);
		}

		UIManager.Instance().RemoveUI("ConquestPopupUI");
		return true;
	}

	//움직였던 주사위만 지우면서 나온주사위만 가운데로 보내기
	//모션을 취할 애들은 모션후 삭제시키기
	public override bool Update() {
		if(bStart) {

			// Once every queued stone is gone, the first one-second expiry shows the white light
			// and restarts the timer; the second ends the sequence.
			if(eventList.Count <= 0) {
				fEventFrame -= Time.deltaTime;
				if(fEventFrame <= 0f) {
					if(goWhitelight.activeSelf == false) {
						SetActive(goWhitelight, true);
						fEventFrame = 1f;
						SoundManager.Instance().PlayEffect("RECOVER_WAITING", false);
						return true;
					}

					//끝났을때
					bStart = false;
					// Only the local count drops; server data is not reread here.
					m_iRefreshCount--;
					UpdateDiceCount();
					SetActive(m_pButtonOk, true);
					SetActive(m_pButtonUse, false);
					ConquestRecoverInfo pInfo = DataManager.Instance().GetConquestRecover(m_iResultID);
					// With no recover row for the result, stones stay where they are and only the
					// generic result sound plays.
					if(pInfo == null) {
						SoundManager.Instance().PlayEffect("RECOVER_RESULT", false);
						return true;
					}

					for(int i = 0; i < m_pConquestDice.Length; i++) {
						DiceObject pCur = m_pConquestDice[i];
						// The result stone is centered and enlarged; every other stone, the
						// unbroken decoy included, is hidden with its tooltip.
						if(m_iResultID == i) {
							GameObject goCurDice = pCur.goDice;
							GameObject goCurTooltip = pCur.goTooltip;
							goCurDice.transform.localPosition = m_vCenterPos;
							goCurDice.transform.localScale = m_vCenterSacle;
							goCurTooltip.transform.localPosition = m_vCenterPosUI;
							goCurTooltip.transform.localScale = m_vCenterScaleUI;
							// A percent of zero or less plays the alternate result sound.
							if(pInfo.m_iPercent <= 0) {
								SoundManager.Instance().PlayEffect("RECOVER_RESULT2", false);
							} else {
								SoundManager.Instance().PlayEffect("RECOVER_RESULT", false);
							}
							
						} else {
							SetActive(pCur.goDice, false);
							SetActive(pCur.goTooltip, false);
						}
					}
				}
				return true;
			}

			for(int i = 0; i < eventList.Count; i++) {
				DiceObject pCur = eventList[i];
				if(pCur.fTime <= 0f) {
					//한번만 플레이해야됨
					if(pCur.bAlpha == false) {
						PlayEvent(pCur);
						// Skipping ahead means fading starts on the next frame after the animation
						// starts.
						continue;
					}

					if(pCur.AlphaTooltip() == false) {
						eventList.RemoveAt(i);
						// RemoveAt shifts later entries down, so stepping i back keeps the next
						// stone from being skipped.
						i--;
					}

				} else {
					pCur.fTime -= Time.deltaTime;
				}
			}

			if(eventList.Count <= 0) {
				// Reached only on the frame the last stone is removed, since the empty-list branch
				// above returns first.
				fEventFrame = 1f;
			}
		}
		
		return true;
	}

	private void InitializeDice() {
		for(int i = 0; i < m_iDiceCount; i++) {
			m_pConquestDice[i].SetTooltipData(i);
		}
	}

	/// <summary>
	/// Confirm-popup callback: sends the refresh request only on OK, with OnDiceResult as its
	/// handler.
	/// </summary>
	private void UseDice(bool bOk) {
		if(bOk == true) {
			//주사위 사서 결과
			JCNetworkManager.Instance.SendConquestRefreshReq(new JCCallbackFunc(OnDiceResult));
		}
	}

	public void OnDiceResult(short Error) {
		// On any error nothing changes, so buttons and count stay as they were.
		if (Error != 0) {
			return;
		}


		//돌때는 뺴놓기
		SetActive(m_pButtonUse, false);
		SetActive(m_pButtonOk, false);
		SetActive(m_pButtonClose, false);
		SetActive(goRemainCount, false);

		// The server result is one-based: a result of 4 gives stone index 3.
		m_iResultID = JCNetworkManager.Instance.m_ConquestData.m_RefreshResult - 1;
		int iSelectID = m_iResultID;
		// Range(0, 6) on ints yields 0 to 5; starting iSelectID at the result forces at least one
		// draw, and the loop repeats until the decoy differs from the result.
		while(m_iResultID == iSelectID) {
			iSelectID = UnityEngine.Random.Range(0, 6);
		}

		bStart = true;

		for(int i = 0; i < m_pConquestDice.Length; i++) {
			if(m_iResultID == i) {
				continue;
			}
			if(iSelectID == i) {
				continue;
			}
			DiceObject pCur = m_pConquestDice[i];
			// Delay grows with the slot, not with queue order: slot 0 breaks after 0.5 s, slot 5
			// after 3 s.
			pCur.fTime = 0.5f * (i + 1);
			eventList.Add(pCur);
		}

		
		SoundManager.Instance().PlayEffect("RECOVER_USE", false);
	}

	//주사위 깨는 이펙트
	private void PlayEvent(DiceObject obj) {
		// Only the first Animator found plays, with a state name built from that Animator's object
		// name.
		Animator[] anims = obj.goDice.GetComponentsInChildren<Animator>(true);
		if(anims != null && anims.Length > 0) {
			anims[0].Play("ConquestDice_ani_" + anims[0].name);
			// Set only when an Animator played, which moves the stone into the fading phase in
			// Update.
			obj.bAlpha = true;
			SoundManager.Instance().PlayEffect("RECOVER_BREAK", false);
		}
	}

	private void UpdateDiceCount() {
		string str = DataManager.Instance().GetGameText("Recover_RemainCount");
		// Missing or empty text falls back to showing the bare count.
		if(str != null && str != string.Empty) {
			str = string.Format(str, m_iRefreshCount, m_iRefreshMax);
			m_pLabelDiceCount.text = str;
		} else {
			m_pLabelDiceCount.text = m_iRefreshCount.ToString();
		}
	}

	public override void OnClick (GameObject gs)
	{
		switch(gs.name)	{
		case "PopupCloseButton":
		case "PopupCancelButton":
		case "OkButton":
			CloseUI();
			break;
		case "UseButton":
			// With no refreshes left: below the top VIP level, an upgrade popup quotes the top
			// level's reset count; at the top level, an OK-only notice appears.
			if(m_iRefreshCount <= 0) {
				int iCurvipLevel = JCNetworkManager.Instance.m_VIPLevel;		//현재 VIP레벨
				int iMaxvipLevel = DataManager.Instance().m_iVipMaxLevel;	//최대 VIP 레벨

				if(iCurvipLevel < iMaxvipLevel) {
					VIPExpData dataVip = DataManager.Instance().GetVIPExpData(iMaxvipLevel);
					int iBuyDiceCount = dataVip != null ? dataVip.Benefit[(int)EVIPBenefitType.EVIPBenefitType_ConquestReset] : 0;	//최대 레벨의 vip에서 얻을수 있는 구매갯수.

					string str = DataManager.Instance().GetGameText("PurchaseUI_Vip1DayInitUp");
					if(str != null) {
						string strText = string.Format(str, iBuyDiceCount);
						UIManager.Instance().OpenPopup(this.PopupCallBack_Err_VipShortage, UICallback_Err_VipShortage, strText, 
						                               ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0, string.Empty);
					}

				} else {
					string strText = DataManager.Instance().GetGameText("Recover_Popup_VIPMAX");
					UIManager.Instance().OpenPopup(null, null, strText, 
					                               ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
				}
			} else {
				// This guard exists only on the branch that can start a new refresh.
				if(bStart == true) {
					return;
				}

				string strTitle = DataManager.Instance().GetGameText("Recover_Popup_Title");
				string strText = DataManager.Instance().GetGameText("Recover_Popup_Content");
				UIManager.Instance().OpenPopup(UseDice, null, strText, ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0, strTitle);
			}
			break;
		}
	}


	//Vip 하나 높으면 구매 갯수 까지 보고 해당 vip 정보로 구매창에 토스해주기
	public void PopupCallBack_Err_VipShortage(bool bOK) {
		// Cancel does nothing; on OK the purchase UI opens only when none is already open, and it
		// is passed the current VIP level plus one.
		if(bOK == false) {
			return;
		}
		//현재 떠있는 구매창이 없는지 체크
		PurchaseGemUI pUI_PurchaseGem = (PurchaseGemUI)UIManager.Instance().GetUI("PurchaseGemUI");
		if(pUI_PurchaseGem == null) {
			int iCur = JCNetworkManager.Instance.m_VIPLevel;
			UIManager.Instance().AddUI("PurchaseGemUI", UICallback_PurchaseGemUI, iCur + 1);
		}
	}

	public void UICallback_Err_VipShortage(UIBase pUi, int nSel) {
		// Relabels the popup's OK button, found as the label whose parent is PopupOKButton, with
		// the VIPBenefitView text.
		UILabel[] pLabels = pUi.GetParentUI().GetComponentsInChildren<UILabel>(true);
		for(int i = 0; i < pLabels.Length; i++) {
			if(pLabels[i].transform.parent.name == "PopupOKButton") {
				pLabels[i].text = DataManager.Instance().GetGameText("VIPBenefitView");
			}
		}
	}

	public void UICallback_PurchaseGemUI(UIBase pUi, int nSel) {
		if(pUi == null) {
			return;
		}
		
		// The cast assumes this callback is only registered for PurchaseGemUI, as in
		// PopupCallBack_Err_VipShortage.
		PurchaseGemUI pGemUI = (PurchaseGemUI)pUi;
		pGemUI.SettingVip(nSel);
	}
}
