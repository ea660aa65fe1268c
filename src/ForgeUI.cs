/// <summary>
/// Runs an equipment forge screen in which the player picks a piece of equipment, fills its
/// material requirement and pays gold to upgrade it on the server. Create binds child objects by
/// name, then ForgeInit clears the selection state and ModelInit builds the shopkeeper model. The
/// equipment and material pickers call back into SelectEquipComplete, SetForgeInfo and
/// SelectMaterialComplete, and SetActive(true) re-checks whether the create button can be used.
/// Creating sends SendForgeUpgradeReq; on success OnEquipmentProduce starts the result effect, and
/// Update swaps it for the result popup after 2.8 seconds. m_bServerWait blocks clicks and
/// m_bCreateMode blocks closing while a request or result is in progress.
/// </summary>
public class ForgeUI : UIBase
{
	protected const int MENU_HEIGHT = 65;
	protected const int SUB_HEIGHT = 60;
	protected UIButton m_pButtonEquip;
	protected UIButton m_pButtonStone;
	protected UIButton m_pButtonCube;
	protected UIButton m_pButtonCreate;
	protected UIButton m_pButtonOk;
	protected UILabel m_pLabelStoneCount;
	protected UILabel m_pLabelStep0;
	protected UILabel m_pLabelStep1;
	protected UILabel m_pLabelPrice;
	protected UILabel m_pLabelGaugePercent;
	protected UISprite m_pSpriteEquipEmpty;
	protected UISprite m_pSpriteStoneEmpty;
	protected UnityEngine.GameObject m_pObjectMessage;
	protected UnityEngine.GameObject m_pObjectTable;
	protected UnityEngine.GameObject m_pEffectSelectFire;
	protected UnityEngine.GameObject m_pEffectCreateFire;
	protected UnityEngine.GameObject m_pEffectResult;
	protected UnityEngine.GameObject m_pCopyCreateFire;
	protected UnityEngine.GameObject m_pCopyResult;
	protected UnityEngine.GameObject m_pEffectStep1_1;
	protected UnityEngine.GameObject m_pEffectStep1_2;
	protected UnityEngine.GameObject m_pEffectStep2;
	protected UnityEngine.GameObject m_pObjectResultBG;
	protected UnityEngine.GameObject m_pObjectResultPanel;
	protected UnityEngine.GameObject m_pObjectResultIcon;
	protected UnityEngine.GameObject m_pObjectSelectEquip;
	protected UnityEngine.GameObject m_pObjectSelectStone;
	protected UnityEngine.GameObject m_pObjectCaution;
	protected UnityEngine.GameObject m_pObjectCube;
	protected UnityEngine.GameObject m_pObjectStoneDisable;
	protected UnityEngine.GameObject m_pObjectGaugeBox;
	protected UnityEngine.GameObject m_pObjectGaugeBar;
	protected UnityEngine.MeshRenderer m_pMeshCube;
	protected bool m_bResultPopupCreate;
	protected UILabel m_pResultNameLabel;
	protected UILabel m_pLabelAccSkill;
	protected UILabel[] m_pResultStatLabel;
	protected UILabel[] m_pResultEnchantLabel;
	protected UISprite m_pResultSpriteRare;
	protected UISprite[] m_pResultSpriteEnchant;
	private JCItemEquip m_pItem;
	public int m_iMaterialTID;
	public int m_iMaterialCount;
	public int m_iUpgradePrice;
	protected bool m_bResultEffectMode;
	protected bool m_bResultPopupMode;
	protected bool m_bSelectEquipComplete;
	protected bool m_bSelectMaterialComplete;
	protected float m_fResultTimer;
	private bool m_bServerWait;
	private bool m_bCreateMode;
	protected GameUnit m_pUnit;
	protected CharacterData m_pClientData;
	protected SpeechBoxUI m_pSpeechBoxUI;
	protected System.Collections.Generic.List<UILabel> m_plstLabelExpand0 = new System.Collections.Generic.List<UILabel>();
	/// <summary>
	/// UID of the selected equipment; -1 means nothing is selected. Update and the material cube
	/// only react when it is above 0.
	/// </summary>
	protected int m_iEquipUID = -1;
	/// <summary>
	/// UID of the forged item whose stats the result popup shows, stored through SetResultEquipUID
	/// and reset to -1 by HideResultPopup.
	/// </summary>
	protected int m_iResultUID = -1;
	/// <summary>
	/// Parallel arrays of material item IDs and counts that are sent with the upgrade request,
	/// sized by MAX_SACRIFICEITEM; every reset fills both with 0.
	/// </summary>
	protected int[] m_pSendItemsID = new int[10];
	protected int[] m_pSendNumber = new int[10];
	/// <summary>
	/// Cleared by SetForgeInfo when the recipe needs no gauge, so clicking the material cube does
	/// nothing in that case.
	/// </summary>
	protected bool m_bCubeClickPossable = true;
	protected const int MAX_SACRIFICEITEM = 10;
	/// <summary>
	/// Create returns before ForgeInit when there is no parent, so the m_pMeshCube and label
	/// lookups below must have succeeded before ForgeInit dereferences them.
	/// </summary>
	public override void Create()
	{
		base.Create();
		if (m_pParent == null)
		{
			return;
		}
		UnityEngine.Transform[] pTransforms = null;
		UIButton[] pButtons = null;
		UILabel[] pLabels = null;
		// Passing true to GetComponentsInChildren also returns inactive children, so effects that
		// start hidden can still be bound by name.
		pTransforms = m_pParent.GetComponentsInChildren<UnityEngine.Transform>(true);
		for (int i = 0; i < pTransforms.Length; i++)
		{
			if (pTransforms[i].name == "eff_forge_fire")
			{
				m_pEffectSelectFire = pTransforms[i].gameObject;
				// The selection fire and the create fire are hidden at once; ShowResultEffect
				// later shows only copies of the create effect.
				SetActive(m_pEffectSelectFire, false);
				continue;
			}
			if (pTransforms[i].name == "eff_forge_create_fire")
			{
				m_pEffectCreateFire = pTransforms[i].gameObject;
				SetActive(m_pEffectCreateFire, false);
				continue;
			}
			if (pTransforms[i].name == "eff_forge_result")
			{
				m_pEffectResult = pTransforms[i].gameObject;
				continue;
			}
			if (pTransforms[i].name == "EffBg")
			{
				m_pObjectResultBG = pTransforms[i].gameObject;
				continue;
			}
			if (pTransforms[i].name == "CompleteItemInfo")
			{
				m_pObjectResultPanel = pTransforms[i].gameObject;
				continue;
			}
			if (pTransforms[i].name == "GetItemIcon")
			{
				m_pObjectResultIcon = pTransforms[i].gameObject;
				continue;
			}
			if (pTransforms[i].name == "Material ItemBox")
			{
				m_pObjectCube = pTransforms[i].gameObject;
				m_pMeshCube = m_pObjectCube.GetComponent<UnityEngine.MeshRenderer>();
				continue;
			}
			if (pTransforms[i].name == "Gauge")
			{
				m_pObjectGaugeBox = pTransforms[i].gameObject;
				SetActive(m_pObjectGaugeBox, false);
				continue;
			}
			if (pTransforms[i].name == "EnhanceBar")
			{
				m_pObjectGaugeBar = pTransforms[i].gameObject;
				continue;
			}
			if (pTransforms[i].name == "messege")
			{
				m_pObjectMessage = pTransforms[i].gameObject;
				continue;
			}
			if (pTransforms[i].name == "TableBackSprite")
			{
				m_pObjectTable = pTransforms[i].gameObject;
				SetActive(m_pObjectTable, true);
				continue;
			}
			if (pTransforms[i].name == "eff_forge_item_select")
			{
				m_pEffectStep1_1 = pTransforms[i].gameObject;
				continue;
			}
			if (pTransforms[i].name == "eff_forge_item_arrow")
			{
				m_pEffectStep1_2 = pTransforms[i].gameObject;
				continue;
			}
			if (pTransforms[i].name == "eff_forge_item_make")
			{
				m_pEffectStep2 = pTransforms[i].gameObject;
				continue;
			}
			if (pTransforms[i].name == "CautionLabel")
			{
				m_pObjectCaution = pTransforms[i].gameObject;
				SetActive(m_pObjectCaution, false);
			}
		}
		pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < pButtons.Length; i++)
		{
			if (pButtons[i].name == "EquipItem")
			{
				m_pButtonEquip = pButtons[i];
				// The EquipItem button's children are searched for the icon and empty-slot sprite;
				// if several children share a name, the last one found is kept.
				UnityEngine.Transform[] pChildTransforms = pButtons[i].GetComponentsInChildren<UnityEngine.Transform>(true);
				foreach (UnityEngine.Transform transform in pChildTransforms)
				{
					if (transform.name == "ItemIcon")
					{
						m_pObjectSelectEquip = transform.gameObject;
					}
				}
				UISprite[] pChildSprites = pButtons[i].GetComponentsInChildren<UISprite>(true);
				foreach (UISprite uISprite in pChildSprites)
				{
					if (uISprite.name == "EmptySlot")
					{
						m_pSpriteEquipEmpty = uISprite;
					}
				}
			}
			else if (pButtons[i].name == "StoneItemIcon")
			{
				m_pButtonStone = pButtons[i];
				UnityEngine.Transform[] pChildTransforms = pButtons[i].GetComponentsInChildren<UnityEngine.Transform>(true);
				foreach (UnityEngine.Transform transform2 in pChildTransforms)
				{
					if (transform2.name == "StoneIcon")
					{
						m_pObjectSelectStone = transform2.gameObject;
					}
				}
				UISprite[] pChildSprites = pButtons[i].GetComponentsInChildren<UISprite>(true);
				foreach (UISprite uISprite2 in pChildSprites)
				{
					if (uISprite2.name == "EmptyStone")
					{
						m_pSpriteStoneEmpty = uISprite2;
					}
					else if (uISprite2.name == "DisabledSprite")
					{
						m_pObjectStoneDisable = uISprite2.gameObject;
					}
					else if (uISprite2.name == "BlankX")
					{
						// The BlankX sprite under the stone button is only hidden and is not kept
						// in a field.
						SetActive(uISprite2, false);
					}
				}
				UILabel[] pChildLabels = pButtons[i].GetComponentsInChildren<UILabel>(true);
				foreach (UILabel uILabel in pChildLabels)
				{
					if (uILabel.name == "QuantityLabel")
					{
						m_pLabelStoneCount = uILabel;
					}
				}
			}
			else if (pButtons[i].name == "CreatButton")
			{
				m_pButtonCreate = pButtons[i];
				// The create button starts disabled and stays so until SetActive(true) finds the
				// materials complete and in stock.
				SetEnabled(m_pButtonCreate, false);
			}
			else if (pButtons[i].name == "OKButton")
			{
				m_pButtonOk = pButtons[i];
			}
			else if (pButtons[i].name == "Material ItemButton")
			{
				m_pButtonCube = pButtons[i];
			}
		}
		pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			if (pLabels[i].name == "PriceLabel")
			{
				m_pLabelPrice = pLabels[i];
				continue;
			}
			if (pLabels[i].name == "Step0Label")
			{
				m_pLabelStep0 = pLabels[i];
				continue;
			}
			if (pLabels[i].name == "Step1Label")
			{
				m_pLabelStep1 = pLabels[i];
				continue;
			}
			if (pLabels[i].name == "GaugeLabel")
			{
				m_pLabelGaugePercent = pLabels[i];
				// The gauge label starts at 0%; SetActive sets it to 0% or 100% depending on
				// whether materials are complete.
				m_pLabelGaugePercent.text = "0%";
				continue;
			}
			if (pLabels[i].name == "SkillLabel1")
			{
				m_pLabelAccSkill = pLabels[i];
				continue;
			}
		}
		ForgeInit();
		ModelInit();
	}
	private void ForgeInit()
	{
		m_iEquipUID = -1;
		for (int i = 0; i < MAX_SACRIFICEITEM; i++)
		{
			m_pSendItemsID[i] = 0;
			m_pSendNumber[i] = 0;
		}
		SetActive(m_pSpriteEquipEmpty, true);
		SetActive(m_pSpriteStoneEmpty, true);
		m_bSelectMaterialComplete = false;
		SetEnabled(m_pButtonCreate, false);
		SetActive(m_pObjectSelectEquip, false);
		SetActive(m_pObjectSelectStone, false);
		SetActive(m_pEffectSelectFire, false);
		// _Bias 0, a white tint and unit scale undo the pulse that Update applies to the cube
		// while an item is selected.
		m_pMeshCube.material.SetFloat("_Bias", 0.0f);
		m_pMeshCube.material.SetColor("_TintColor", UnityEngine.Color.white);
		m_pButtonCube.transform.localScale = UnityEngine.Vector3.one;
		SetActive(m_pEffectStep1_1, true);
		SetActive(m_pEffectStep1_2, false);
		SetActive(m_pEffectStep2, false);
		if (UIManager.Instance().GetUI("ForgeMaterialSelectUI") != null)
		{
			UIManager.Instance().RemoveUI("ForgeMaterialSelectUI");
		}
		m_pLabelPrice.text = string.Empty;
		SetActive(m_pObjectGaugeBox, false);
		m_pLabelStep0.text = DataManager.Instance().GetGameText("EquipmentUpgrade_Info_Text6");
		m_pLabelStep1.text = DataManager.Instance().GetGameText("EquipmentUpgrade_Info_Text1");
	}
	private void ModelInit()
	{
		// The speech box is created before the character data check, so Release and Update can
		// call it even when no model is loaded.
		m_pSpeechBoxUI = new SpeechBoxUI(m_pParent);
		m_pClientData = DataManager.Instance().GetCharacterData(DataManager.FORGESHOPMODEL);
		if (m_pClientData == null)
		{
			return;
		}
		ModelInfo model = ModelManager.Instance().GetModel(m_pClientData.pResoureceFileName);
		if (model != null)
		{
			m_pUnit = new GameUnit();
			m_pUnit.Create();
			// The data index 1 passed to the three Prepare calls is also passed to
			// CreateModelDrawData, so the model data stays consistent.
			int iDataIndex = 1;
			model.PrepareLoadAniData(false);
			model.PrepareLoadData(iDataIndex);
			model.PrepareDataDefAni(iDataIndex);
			m_pUnit.CreateModelDrawData(m_pClientData.iID, 0.9f, iDataIndex);
			UnityEngine.Vector3 vector = new UnityEngine.Vector3(-1995.52f, -1031.4f, 10f);
			m_pUnit.SetPosition(vector.x, vector.y, vector.z);
			m_pUnit.SetRotation(180);
			// The unit starts inactive; Update polls SetActiveCount until it reports active, then
			// plays the appearance animation.
			m_pUnit.SetActive(false);
		}
	}
	public override void Release()
	{
		// Extra skill label objects are destroyed before the speech box and unit, then the base
		// class finishes the release.
		ReleasePlstLabel();
		m_pSpeechBoxUI.Release();
		if (m_pUnit != null)
		{
			m_pUnit.Release();
			m_pUnit = null;
		}
		base.Release();
	}
	public bool IsExistEquipment()
	{
		// Counts inventory equipment whose level has reached its upgrade cap and which has forge
		// upgrade data. Only the result against 0 is used, so the loop could stop at the first
		// match without changing the outcome.
		int iCount = 0;
		System.Collections.Generic.Dictionary<int, JCItemEquip> equipItemMaterialDic = JCNetworkManager.Instance.GetEquipItemMaterialDic();
		foreach (JCItemEquip value in equipItemMaterialDic.Values)
		{
			ItemEquipData itemEquipData = DataManager.Instance().GetItemEquipData(value.m_TID);
			if (itemEquipData != null && value.m_Level >= itemEquipData.iUpgradeMaxLevel)
			{
				ForgeBase equipForgeUpgradeInfo = DataManager.Instance().GetEquipForgeUpgradeInfo(itemEquipData);
				if (equipForgeUpgradeInfo != null)
				{
					iCount++;
				}
			}
		}
		return iCount > 0;
	}
	public void SetResultEquipUID(int iUID)
	{
		m_iResultUID = iUID;
	}
	public override void OnPress(UnityEngine.GameObject gs)
	{
		// Tapping the model area plays a reaction only while the model is in its idle pose, but
		// the click speech plays on every tap.
		if (gs.name == "TouchUI" && m_pUnit != null && m_pUnit.GetDraw() != null)
		{
			if (m_pUnit.GetDraw().GetAnimType() == eAniType.eAni_AttackIdle)
			{
				// Range(0, 100) gives 0 to 99, so even and odd values each occur 50 times, giving
				// an equal chance of Skill1 or Skill2.
				if (UnityEngine.Random.Range(0, 100) % 2 == 0)
				{
					m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_Skill1);
				}
				else
				{
					m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_Skill2);
				}
			}
			m_pSpeechBoxUI.SetSpeech(SpeechBoxUI.ESPEECH.E_CLICK);
		}
	}
	public override void OnClick(UnityEngine.GameObject gs)
	{
		if (gs == null)
		{
			return;
		}
		// While an upgrade request is pending, every click, including close and OK, is ignored
		// until the callback or popup clears m_bServerWait.
		if (m_bServerWait)
		{
			return;
		}
		if (gs.name == "CloseButton")
		{
			if (UIManager.Instance().GetUI("ForgeMaterialSelectUI") != null)
			{
				UIManager.Instance().RemoveUI("ForgeMaterialSelectUI");
			}
			CloseUI();
		}
		else if (gs.name == "EquipItem")
		{
			// When no equipment can be forged, a notice popup opens instead of the selection
			// screen.
			if (!IsExistEquipment())
			{
				UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("EquipmentUpgrade_Popup3"), ePopupType.ePopup_Basic, ePopupButtonType.eOK);
			}
			else
			{
				UIManager.Instance().AddUI("ForgeEquipSelectUI", OnForgeEquipSelectUI);
			}
		}
		else if (gs.name != "StoneItemIcon")
		{
			if (gs.name == "Material ItemButton")
			{
				if (!m_bCubeClickPossable)
				{
					return;
				}
				// The material cube needs a selected item and enough gold. A shortfall opens the
				// money popup, and an already open material picker is refilled instead of being
				// added again.
				if (m_iEquipUID > 0)
				{
					if (m_iUpgradePrice > GameMoney.Instance().GamePoint)
					{
						UIManager.Instance().OpenPopup(null, null, string.Empty, ePopupType.ePopup_EnoughMoney, ePopupButtonType.eOKCancel, 2004);
					}
					else
					{
						UIBase uI = UIManager.Instance().GetUI("ForgeMaterialSelectUI");
						if (uI != null)
						{
							OnForgeMaterialSelectUI(uI, 0);
						}
						else
						{
							UIManager.Instance().AddUI("ForgeMaterialSelectUI", OnForgeMaterialSelectUI);
						}
					}
				}
			}
			else if (gs.name == "CreatButton")
			{
				// Creating needs a selected UID, both completion flags and a loaded item. Items
				// with an upper item open ForgePopupUI and leave the request to it; other items
				// send the request at once with both option flags false.
				if (m_iEquipUID >= 0 && m_bSelectEquipComplete && m_bSelectMaterialComplete && m_pItem != null)
				{
					ItemEquipData itemEquipData = DataManager.Instance().GetItemEquipData(m_pItem.m_TID);
					if (itemEquipData != null)
					{
						EItemRankType iRare = (EItemRankType)itemEquipData.iRare;
						if (itemEquipData.iUpperItem > 0)
						{
							UIManager.Instance().AddUI("ForgePopupUI", OnForgePopup);
						}
						else
						{
							m_bServerWait = true;
							m_bCreateMode = true;
							JCNetworkManager.Instance.SendForgeUpgradeReq(OnEquipmentProduce, m_iEquipUID, m_pSendItemsID, m_pSendNumber, false, false);
						}
					}
				}
			}
		}
		// Checked after the chain above, so the OK button closes the result popup whenever popup
		// mode is on, whatever other branch ran.
		if (m_bResultPopupMode && gs.name == "OKButton")
		{
			HideResultPopup();
			m_pSpeechBoxUI.SetSpeech(SpeechBoxUI.ESPEECH.E_BUY);
			m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_Skill4);
		}
	}
	public override bool CloseUI()
	{
		// While creating, the screen refuses to close and only hides the result popup if it is
		// showing; true is still returned.
		if (m_bCreateMode)
		{
			if (m_bResultPopupMode)
			{
				HideResultPopup();
			}
			return true;
		}
		UIManager.Instance().RemoveUI("ForgeUI");
		InvenUI invenUI = (InvenUI)UIManager.Instance().GetUI("InvenUI");
		if (invenUI != null)
		{
			invenUI.SetActive(true);
			invenUI.RefreshEquip(false);
			// The inventory reselects the item it had selected before, or slot 0 when GetFindSlot
			// returns a negative slot.
			int selectItemUID = invenUI.GetSelectItemUID();
			int iSlot = invenUI.GetFindSlot(selectItemUID);
			if (iSlot < 0)
			{
				iSlot = 0;
			}
			invenUI.SelectEquipSlot(iSlot);
		}
		CharacterInfoUI characterInfoUI = (CharacterInfoUI)UIManager.Instance().GetUI("CharacterInfoUI");
		if (characterInfoUI != null)
		{
			characterInfoUI.SetActive(true);
			characterInfoUI.RefreshNowChInfo(true);
		}
		// The lobby is reactivated only when neither the inventory nor the character info screen
		// exists to return to.
		if (invenUI == null && characterInfoUI == null)
		{
			LobbyUI lobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
			if (lobbyUI != null)
			{
				lobbyUI.SetActive(true);
			}
		}
		return true;
	}
	public override bool Update()
	{
		// Pulses the cube while an item is selected. The hundredths of time modulo 58 give 0.00 to
		// 0.57, folded around 0.29 into a triangle wave from 0 to 0.29 with a 0.58 second period.
		// For example, time 1.00 gives 42, so 0.42 becomes 0.13 and the scale becomes 1.065; time
		// 0.10 gives 0.10, which becomes 0.19.
		if (m_iEquipUID > 0 && !m_bResultEffectMode)
		{
			float fBias = (int)(UnityEngine.Time.time * 100f % 58f) / 100f;
			if (fBias > 0.29f)
			{
				fBias -= 0.29f;
			}
			else
			{
				fBias = System.Math.Abs(fBias - 0.29f);
			}
			m_pMeshCube.material.SetFloat("_Bias", fBias);
			m_pButtonCube.transform.localScale = new UnityEngine.Vector3(1f + fBias / 2f, 1f + fBias / 2f, 1f + fBias / 2f);
		}
		// The result effect lasts 2.8 seconds from m_fResultTimer; after that it is torn down,
		// which also runs ForgeInit, and the result popup opens.
		if (m_bResultEffectMode && UnityEngine.Time.time - m_fResultTimer >= 2.8f)
		{
			HideResultEffect();
			ShowResultPopup();
		}
		if (m_pUnit != null)
		{
			if (!m_pUnit.GetActive())
			{
				m_pUnit.SetActiveCount();
				if (m_pUnit.GetActive())
				{
					m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_Appearance, false, false, 0.2f);
					m_pUnit.SetActive(true);
					m_pSpeechBoxUI.SetSpeech(SpeechBoxUI.ESPEECH.E_INN);
				}
			}
			// Whenever the model has finished its current animation, it falls back to a looping
			// idle, so one-shot actions such as Skill1 to Skill4 return to idle by themselves.
			if (m_pUnit.GetDraw().GetOwnwerModel() != null && !m_pUnit.GetDraw().IsPlayAnimation())
			{
				m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_AttackIdle, true, false, 0.5f);
			}
			m_pUnit.Update();
		}
		m_pSpeechBoxUI.Updata();
		return true;
	}
	public override void SetActive(bool bActive)
	{
		base.SetActive(bActive);
		if (bActive)
		{
			// Re-evaluates the screen from the stored UID each time it is shown again, for example
			// after the equipment or material picker closes. A missing item leaves the screen as
			// it was.
			JCItemMaterial itemMaterialInfo = JCNetworkManager.Instance.GetItemMaterialInfo(m_iMaterialTID);
			int iHaveCount = ((itemMaterialInfo != null) ? itemMaterialInfo.m_Count : 0);
			m_pItem = JCNetworkManager.Instance.GetEquipItemInfo(m_iEquipUID);
			if (m_pItem != null)
			{
				SetStoneIcon(m_iMaterialTID, m_iMaterialCount);
				m_pMeshCube.material.SetColor("_TintColor", new UnityEngine.Color32(128, 32, 32, byte.MaxValue));
				SetActive(m_pObjectGaugeBox, true);
				SetActive(m_pObjectGaugeBar, false);
				m_pLabelGaugePercent.text = "0%";
				SetActive(m_pObjectSelectEquip, true);
				SetIconUI(m_pItem.m_TID, m_pButtonEquip.gameObject, m_pItem.m_Level, m_pItem.m_Grade, m_pItem.m_Rare);
				SetActive(m_pEffectSelectFire, true);
				if (m_bSelectMaterialComplete)
				{
					SetActive(m_pObjectGaugeBar, true);
					m_pLabelGaugePercent.text = "100%";
					// The create button depends on stock as well as on the completion flag. With 3
					// owned and 5 required it stays disabled and the step-two effect stays hidden.
					if (iHaveCount >= m_iMaterialCount)
					{
						SetEnabled(m_pButtonCreate, true);
						SetActive(m_pEffectStep2, true);
						m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_Skill3);
						m_pSpeechBoxUI.SetSpeech(SpeechBoxUI.ESPEECH.E_READY);
					}
					else
					{
						SetEnabled(m_pButtonCreate, false);
						SetActive(m_pEffectStep2, false);
					}
					SetActive(m_pEffectStep1_2, false);
				}
				else
				{
					SetEnabled(m_pButtonCreate, false);
					SetActive(m_pEffectStep2, false);
				}
			}
		}
	}
	public void SetStoneIcon(int iMatID, int iMatCount)
	{
		SetIconUI(iMatID, m_pObjectSelectStone);
		JCItemMaterial itemMaterialInfo = JCNetworkManager.Instance.GetItemMaterialInfo(iMatID);
		if (itemMaterialInfo != null)
		{
			m_pLabelStoneCount.text = itemMaterialInfo.m_Count + "/" + iMatCount;
			SetActive(m_pSpriteEquipEmpty, false);
			SetActive(m_pObjectStoneDisable, itemMaterialInfo.m_Count < iMatCount);
			SetActive(m_pObjectCaution, itemMaterialInfo.m_Count < iMatCount);
			SetActive(m_pLabelStoneCount, true);
		}
		else
		{
			SetActive(m_pLabelStoneCount, true);
			m_pLabelStoneCount.text = string.Format("0/{0}", iMatCount);
			SetActive(m_pObjectStoneDisable, true);
			SetActive(m_pObjectCaution, true);
		}
		// A material ID of 0 or below means the recipe needs no stone, so the empty sprite returns
		// and the caution is hidden.
		if (iMatID <= 0)
		{
			SetActive(m_pSpriteStoneEmpty, true);
			SetActive(m_pObjectCaution, false);
		}
	}
	public void SetForgeInfo()
	{
		m_pItem = JCNetworkManager.Instance.GetEquipItemInfo(m_iEquipUID);
		if (m_pItem == null)
		{
			return;
		}
		m_bCubeClickPossable = true;
		// Looks up the recipe in GetForgeData first and falls back to GetForgeUpgrade. Each sets
		// the material, count and price; the first picks a tip by equipment type, the second uses
		// the recipe's own info text and item tip.
		ItemEquipData itemEquipData = DataManager.Instance().GetItemEquipData(m_pItem.m_TID);
		ForgeBase forgeBase = null;
		forgeBase = DataManager.Instance().GetForgeData(m_pItem.m_TID);
		if (forgeBase != null)
		{
			m_iMaterialTID = forgeBase.iRequiredMaterial;
			m_iMaterialCount = forgeBase.iRequiredMaterialCount;
			m_iUpgradePrice = forgeBase.iPayGoldAmount;
			m_pLabelStep0.text = DataManager.Instance().GetGameText("EquipmentUpgrade_Info_Text5");
			EEquipType iItemType = (EEquipType)itemEquipData.iItemType;
			if (iItemType == EEquipType.EEquipType_Weapon)
			{
				SetTip("StoneItemIcon", DataManager.Instance().GetGameText("TEMP513"), DataManager.Instance().GetGameText("TEMPDESC513"));
			}
			else if (iItemType == EEquipType.EEquipType_SubWeapon)
			{
				SetTip("StoneItemIcon", DataManager.Instance().GetGameText("TEMP515"), DataManager.Instance().GetGameText("TEMPDESC515"));
			}
			else if (iItemType == EEquipType.EEquipType_Armor)
			{
				SetTip("StoneItemIcon", DataManager.Instance().GetGameText("TEMP514"), DataManager.Instance().GetGameText("TEMPDESC514"));
			}
			else if (iItemType == EEquipType.EEquipType_Accessory)
			{
				SetTip("StoneItemIcon", DataManager.Instance().GetGameText("TEMP514"), DataManager.Instance().GetGameText("TEMPDESC514"));
			}
		}
		else
		{
			forgeBase = DataManager.Instance().GetForgeUpgrade(m_pItem.m_TID);
			if (forgeBase != null)
			{
				m_iMaterialTID = forgeBase.iRequiredMaterial;
				m_iMaterialCount = forgeBase.iRequiredMaterialCount;
				m_iUpgradePrice = forgeBase.iPayGoldAmount;
				m_pLabelStep0.text = DataManager.Instance().GetGameText(forgeBase.InfoDesc);
				if (m_iMaterialTID > 0)
				{
					SetIconTip(m_iMaterialTID, m_pButtonStone.gameObject);
				}
				UITip component = m_pButtonStone.GetComponent<UITip>();
				if (component != null)
				{
					// The stone tooltip is turned off when the recipe names no material, so it
					// never shows data for ID 0.
					component.enabled = ((m_iMaterialTID > 0) ? true : false);
				}
				// A recipe with no required gauge counts as already supplied: cube clicks are
				// disabled, the material flag is set and SetActive(true) re-checks the create
				// button right away.
				if (forgeBase.iRequiredGuage <= 0)
				{
					m_pLabelStep1.text = DataManager.Instance().GetGameText("FORGE_Info1_Text1");
					m_bCubeClickPossable = false;
					m_bSelectMaterialComplete = true;
					SetActive(true);
				}
			}
		}
		// Runs for both recipe sources and also when neither is found, in which case the material
		// fields keep their earlier values.
		SetStoneIcon(m_iMaterialTID, m_iMaterialCount);
		m_pLabelPrice.text = m_iUpgradePrice.ToString();
	}
	public void SelectEquipComplete(int iEquipUID)
	{
		// Picking different equipment drops any materials chosen for the previous one; picking the
		// same UID again keeps them.
		if (m_iEquipUID != iEquipUID)
		{
			m_bSelectMaterialComplete = false;
			for (int i = 0; i < MAX_SACRIFICEITEM; i++)
			{
				m_pSendItemsID[i] = 0;
				m_pSendNumber[i] = 0;
			}
		}
		m_iEquipUID = iEquipUID;
		m_bSelectEquipComplete = true;
		m_pLabelStep1.text = DataManager.Instance().GetGameText("EquipmentUpgrade_Info_Text2");
		SetActive(m_pSpriteEquipEmpty, false);
		SetActive(m_pSpriteStoneEmpty, false);
		SetActive(m_pEffectStep1_1, false);
		if (!m_bSelectMaterialComplete)
		{
			SetActive(m_pEffectStep1_2, true);
		}
		// SetActive(true) runs before SetForgeInfo, so it still sees the previous material fields;
		// SetForgeInfo then refreshes the stone icon and price.
		SetActive(true);
		SetForgeInfo();
	}
	public void SelectMaterialComplete(int[] MaterialTID, int[] MaterialNumber)
	{
		// Copies only MaterialTID.Length entries, so both arrays must have at most
		// MAX_SACRIFICEITEM (10) entries and MaterialNumber must be at least as long. Slots past
		// that length keep their earlier values.
		for (int i = 0; i < MaterialTID.Length; i++)
		{
			m_pSendItemsID[i] = MaterialTID[i];
			m_pSendNumber[i] = MaterialNumber[i];
		}
		m_bSelectMaterialComplete = true;
		m_pLabelStep1.text = DataManager.Instance().GetGameText("FORGE_Info1_Text1");
	}
	public void ShowResultEffect()
	{
		SoundManager.Instance().PlayEffect("FORGE_MAKE");
		// The effects are played from copies made under the same parent; HideResultPopup later
		// hides those copies, not the originals.
		m_pCopyCreateFire = CopyObject(m_pEffectCreateFire, m_pEffectCreateFire.transform.parent.gameObject);
		m_pCopyResult = CopyObject(m_pEffectResult, m_pEffectResult.transform.parent.gameObject);
		SetActive(m_pCopyCreateFire, true);
		SetActive(m_pCopyResult, true);
		m_pMeshCube.material.SetFloat("_Bias", 0f);
		m_pMeshCube.material.SetColor("_TintColor", UnityEngine.Color.white);
		m_pButtonCube.transform.localScale = UnityEngine.Vector3.one;
		// Stores the start time that Update checks against 2.8 seconds; setting the mode flag also
		// stops Update's cube pulse.
		m_fResultTimer = UnityEngine.Time.time;
		m_bResultEffectMode = true;
	}
	public void HideResultEffect()
	{
		SetActive(m_pEffectSelectFire, false);
		m_bResultEffectMode = false;
		// ForgeInit resets the selection, so the screen is empty by the time the result popup
		// appears.
		ForgeInit();
	}
	public void ShowResultPopup()
	{
		// Destroys skill labels left from an earlier popup before new ones may be created below.
		ReleasePlstLabel();
		m_bServerWait = false;
		m_bResultPopupMode = true;
		UIManager.Instance().SetUIInteractiveEnable(true);
		SoundManager.Instance().PlayEffect("FORGE_COMPLETE");
		SetActive(m_pObjectResultBG, true);
		SetActive(m_pObjectResultPanel, true);
		SetActive(m_pButtonOk, true);
		SetActive(m_pObjectSelectEquip, false);
		SetActive(m_pObjectMessage, false);
		SetActive(m_pEffectStep1_1, false);
		SetActive(m_pEffectStep1_2, false);
		SetActive(m_pEffectStep2, false);
		SetActive(m_pObjectStoneDisable, true);
		JCItemEquip equipItemInfo = JCNetworkManager.Instance.GetEquipItemInfo(m_iResultUID);
		// The panel is already visible at this point; if the result UID has no item, it stays up
		// without stats.
		if (equipItemInfo == null)
		{
			return;
		}
		int level = equipItemInfo.m_Level;
		DB_EQUIPMENT_OPTION_DATA[] defaultOption = equipItemInfo.m_DefaultOption;
		DB_EQUIPMENT_OPTION_DATA[] expandOption = equipItemInfo.m_ExpandOption;
		ItemEquipData itemEquipData = DataManager.Instance().GetItemEquipData(equipItemInfo.m_TID);
		if (itemEquipData != null)
		{
			SetIconUI(itemEquipData.iID, m_pObjectResultIcon, equipItemInfo.m_Level, equipItemInfo.m_Grade, equipItemInfo.m_Rare);
			// The panel's labels and sprites are looked up once and cached; later results reuse
			// the cached references.
			if (!m_bResultPopupCreate)
			{
				m_pResultStatLabel = new UILabel[3];
				m_pResultEnchantLabel = new UILabel[3];
				m_pResultSpriteEnchant = new UISprite[3];
				UILabel[] pLabels = m_pObjectResultPanel.GetComponentsInChildren<UILabel>(true);
				for (int i = 0; i < pLabels.Length; i++)
				{
					if (pLabels[i].name == "ItemNameLabel")
					{
						m_pResultNameLabel = pLabels[i];
					}
					else if (pLabels[i].name == "StatLabel1")
					{
						m_pResultStatLabel[0] = pLabels[i];
					}
					else if (pLabels[i].name == "StatLabel2")
					{
						m_pResultStatLabel[1] = pLabels[i];
					}
					else if (pLabels[i].name == "StatLabel3")
					{
						m_pResultStatLabel[2] = pLabels[i];
					}
					else if (pLabels[i].name == "EnchantStatLabel1")
					{
						m_pResultEnchantLabel[0] = pLabels[i];
					}
					else if (pLabels[i].name == "EnchantStatLabel2")
					{
						m_pResultEnchantLabel[1] = pLabels[i];
					}
					else if (pLabels[i].name == "EnchantStatLabel3")
					{
						m_pResultEnchantLabel[2] = pLabels[i];
					}
				}
				UISprite[] pSprites = m_pObjectResultPanel.GetComponentsInChildren<UISprite>(true);
				for (int j = 0; j < pSprites.Length; j++)
				{
					if (pSprites[j].name == "BoxSprite")
					{
						m_pResultSpriteRare = pSprites[j];
					}
					else if (pSprites[j].name == "EnchantSlot1")
					{
						m_pResultSpriteEnchant[0] = pSprites[j];
					}
					else if (pSprites[j].name == "EnchantSlot2")
					{
						m_pResultSpriteEnchant[1] = pSprites[j];
					}
					else if (pSprites[j].name == "EnchantSlot3")
					{
						m_pResultSpriteEnchant[2] = pSprites[j];
					}
				}
				m_bResultPopupCreate = true;
			}
			if (m_pResultNameLabel != null)
			{
				m_pResultNameLabel.text = itemEquipData.GetItemColorName();
			}
			if (m_pResultSpriteRare != null)
			{
				m_pResultSpriteRare.spriteName = "EquipIcon" + DataManager.Instance().GetGradeIconIndex(itemEquipData.iRare);
			}
			// Reads three default options, so m_DefaultOption must have at least three entries.
			// The bonus is base × expand × 0.0001 × level, truncated. For example, base 200,
			// expand 500, level 3 gives 200 × 500 × 0.0001 × 3, which shows as "+30". Level 0 or
			// expand 0 shows the base only.
			for (int k = 0; k < 3; k++)
			{
				if (defaultOption[k].m_Type > 0)
				{
					if (defaultOption[k].m_Expand == 0 || level == 0)
					{
						m_pResultStatLabel[k].text = "[FFFFFF]" + DataManager.Instance().GetStatString(defaultOption[k].m_Type) + " : " + defaultOption[k].m_Base;
					}
					else
					{
						m_pResultStatLabel[k].text = "[FFFFFF]" + DataManager.Instance().GetStatString(defaultOption[k].m_Type) + " : " + defaultOption[k].m_Base + " [1FFFFC]+" + (int)((float)defaultOption[k].m_Base * defaultOption[k].m_Expand * 0.0001f * level);
					}
					SetActive(m_pResultStatLabel[k], true);
				}
				else
				{
					SetActive(m_pResultStatLabel[k], false);
				}
				// Item type 4 hides every enchant row and instead shows the additive skill text
				// below.
				if (itemEquipData.iItemType == 4)
				{
					SetActive(m_pResultEnchantLabel[k], false);
					SetActive(m_pResultSpriteEnchant[k], false);
				}
				else if (k < itemEquipData.iExpandOptionCount)
				{
					SetActive(m_pResultEnchantLabel[k], true);
					SetActive(m_pResultSpriteEnchant[k], true);
					// An unused enchant slot shows a numbered placeholder at half alpha (128); a
					// filled slot shows its stat at full alpha.
					if (expandOption[k].m_Type == 0)
					{
						m_pResultEnchantLabel[k].text = DataManager.Instance().GetGameText("EnchantSlot") + (k + 1);
						SetColor(m_pResultEnchantLabel[k], new UnityEngine.Color32(byte.MaxValue, 189, 41, 128));
					}
					else
					{
						m_pResultEnchantLabel[k].text = DataManager.Instance().GetStatString(expandOption[k].m_Type) + " : " + expandOption[k].m_Base;
						SetColor(m_pResultEnchantLabel[k], new UnityEngine.Color32(byte.MaxValue, 189, 41, byte.MaxValue));
					}
				}
				else
				{
					SetActive(m_pResultEnchantLabel[k], false);
					SetActive(m_pResultSpriteEnchant[k], false);
				}
			}
			if (itemEquipData.iItemType == 4)
			{
				SkillData skillData = DataManager.Instance().GetSkillData(itemEquipData.iAddtiveSkill);
				if (skillData != null && m_pLabelAccSkill != null)
				{
					SetActive(m_pLabelAccSkill, true);
					// Skill ability lines are collected first with the description appended, then
					// SettingLabelLines lays them out using the m_plstLabelExpand0 list.
					System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
					TooTip_SkillInfo.AddSkillAbilityText(list, skillData, 1);
					if (!string.IsNullOrEmpty(skillData.pSkillDesc))
					{
						list.Add(skillData.pSkillDesc);
					}
					SettingLabelLines(m_pLabelAccSkill, m_plstLabelExpand0, list);
				}
				else
				{
					SetActive(m_pLabelAccSkill, false);
				}
			}
			else
			{
				SetActive(m_pLabelAccSkill, false);
			}
		}
	}
	public void HideResultPopup()
	{
		m_bResultPopupMode = false;
		SetActive(m_pObjectGaugeBox, false);
		SetActive(m_pCopyCreateFire, false);
		SetActive(m_pCopyResult, false);
		SetActive(m_pObjectResultBG, false);
		SetActive(m_pObjectResultPanel, false);
		SetActive(m_pButtonOk, false);
		SetActive(m_pObjectMessage, true);
		SetActive(m_pEffectStep1_1, true);
		SetActive(m_pObjectStoneDisable, false);
		m_pMeshCube.material.SetFloat("_Bias", 0f);
		m_pMeshCube.material.SetColor("_TintColor", UnityEngine.Color.white);
		m_pButtonCube.transform.localScale = UnityEngine.Vector3.one;
		m_pLabelStep0.text = DataManager.Instance().GetGameText("EquipmentUpgrade_Info_Text6");
		m_pLabelStep1.text = DataManager.Instance().GetGameText("EquipmentUpgrade_Info_Text1");
		m_iEquipUID = -1;
		m_iResultUID = -1;
		m_bCreateMode = false;
		UIManager.Instance().SetUIInteractiveEnable(true);
	}
	private void OnForgeEquipSelectUI(UIBase pUI, int iSel)
	{
		// After the equipment picker opens, the current item is highlighted in it when found, and
		// this screen is hidden until it is reactivated.
		ForgeEquipSelectUI forgeEquipSelectUI = (ForgeEquipSelectUI)pUI;
		if (forgeEquipSelectUI == null)
		{
			return;
		}
		int iSlot = forgeEquipSelectUI.GetFindSlot(m_iEquipUID);
		if (iSlot >= 0)
		{
			((ForgeEquipSelectUI)pUI).SelectEquipSlot(iSlot);
		}
		SetActive(false);
	}
	private void OnForgeMaterialSelectUI(UIBase pUI, int iSel)
	{
		// Gives the material picker the current equipment and this screen's send arrays so it can
		// show the earlier picks, then hides this screen.
		ForgeMaterialSelectUI forgeMaterialSelectUI = pUI as ForgeMaterialSelectUI;
		if (forgeMaterialSelectUI != null)
		{
			forgeMaterialSelectUI.SetMainItem(m_iEquipUID, m_pSendItemsID, m_pSendNumber);
			forgeMaterialSelectUI.SetActive(true);
		}
		SetActive(false);
	}
	public void OnEquipmentProduce(short sError)
	{
		// Any nonzero error code ends the wait and resets both the popup and the effect state,
		// which includes ForgeInit, with no result shown.
		if (sError != 0)
		{
			m_bServerWait = false;
			HideResultPopup();
			HideResultEffect();
			return;
		}
		// On success the selection is cleared before the effect starts, so Update stops the cube
		// pulse. UI input stays off until ShowResultPopup turns it back on.
		m_iEquipUID = -1;
		for (int i = 0; i < m_pSendItemsID.Length; i++)
		{
			m_pSendItemsID[i] = 0;
			m_pSendNumber[i] = 0;
		}
		ShowResultEffect();
		m_bSelectEquipComplete = false;
		m_bSelectMaterialComplete = false;
		if (UIManager.Instance().GetUI("ForgeMaterialSelectUI") != null)
		{
			UIManager.Instance().RemoveUI("ForgeMaterialSelectUI");
		}
		UIManager.Instance().SetUIInteractiveEnable(false);
	}
	public void ReleasePlstLabel()
	{
		if (m_plstLabelExpand0 != null && m_plstLabelExpand0.Count > 0)
		{
			// Each entry's game object is destroyed and its slot nulled before the list is
			// emptied; the list itself is kept for reuse.
			for (int i = 0; i < m_plstLabelExpand0.Count; i++)
			{
				UnityEngine.Object.Destroy(m_plstLabelExpand0[i].gameObject);
				m_plstLabelExpand0[i] = null;
			}
			m_plstLabelExpand0.Clear();
		}
	}
	public void Creat(bool FixedOption, bool UseCashPoint = false)
	{
		// The flags are set before the item lookup; the request goes out only when the item data
		// is found. FixedOption and UseCashPoint are passed to the server unchanged.
		m_bServerWait = true;
		m_bCreateMode = true;
		ItemEquipData itemEquipData = DataManager.Instance().GetItemEquipData(m_pItem.m_TID);
		if (itemEquipData != null)
		{
			EItemRankType iRare = (EItemRankType)itemEquipData.iRare;
			JCNetworkManager.Instance.SendForgeUpgradeReq(OnEquipmentProduce, m_iEquipUID, m_pSendItemsID, m_pSendNumber, FixedOption, UseCashPoint);
		}
		SetActive(m_pEffectStep1_1, false);
		SetActive(m_pEffectStep2, false);
	}
	private void OnForgePopup(UIBase pUI, int iSel)
	{
		// Gives the popup the template ID of the selected item; nothing is set when the cast fails
		// or no item is loaded.
		ForgePopupUI forgePopupUI = pUI as ForgePopupUI;
		if (forgePopupUI != null && m_pItem != null)
		{
			forgePopupUI.SetItemId(m_pItem.m_TID);
		}
	}
}
