/*
 * Runs a package shop screen whose four tabs filter one product table by category and player
 * level. The filtered rows go into a scrolling drag panel, and each card is filled lazily once it
 * scrolls into view. Refresh marks the panel for a rebuild and the per-frame ItemUpdate carries it
 * out. A buy button stores the chosen row, opens a buy popup and, through ItemBuy, starts a
 * payment. A result popup and the payment callback then share flags so that the reward list is
 * filled exactly once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PackageShopUI : UIBase
{
	/// <summary>
	/// Create replaces this instance when it finds the child named ListPanel.
	/// </summary>
	private DragPanel m_pDragPanel = new DragPanel();

	/// <summary>
	/// VIP level the cards were last drawn with; ItemUpdate compares it to the live level to spot a
	/// change.
	/// </summary>
	private int m_nVIPLV;

	/// <summary>
	/// Rows that passed Refresh's filter; index i here is the row shown by drag panel card i.
	/// </summary>
	private List<BillingInfo> m_lstSelPackageItemInfo;

	private EPackageProductType m_eProductType = EPackageProductType.EPackageProductType_Period;

	/// <summary>
	/// Create fills slots 1 to 4 from the children List1 to List4, and slot 0 is never assigned;
	/// SetPanel indexes this array by the tab enum's integer value.
	/// </summary>
	private UICheckbox[] m_pListCheckBox = new UICheckbox[5];

	/// <summary>
	/// The card and row picked by the last buy button click, read later by the popup and payment
	/// callbacks.
	/// </summary>
	private PanelItemInfo m_pSelectDragpItem;

	private BillingInfo m_pSelectItem;

	/// <summary>
	/// True from the start of a payment until PayResultCallBack_PackageItemBuy runs; while it is
	/// set, a freshly opened result popup is hidden rather than filled.
	/// </summary>
	private bool m_bIsSending;

	/// <summary>
	/// One-shot guard: set by ItemBuy and cleared by the first SetPackageResultUI call, so only one
	/// of the two callbacks fills the rewards.
	/// </summary>
	private bool m_bResultReward;

	/// <summary>
	/// Set by Refresh and consumed by the next ItemUpdate, which resizes the panel to the new row
	/// count.
	/// </summary>
	private bool m_bPanelReset;

	private UILabel m_InfoText1Label;

	private UILabel m_InfoText2Label;

	private UILabel m_VatLabel;

	public override void Create()
	{
		// Nothing is built without a parent object or loaded package data, and the object is then
		// not registered through base.Create.
		if (base.m_pParent == null)
		{
			return;
		}
		if (DataManager.Instance().m_PackageItemInfo == null)
		{
			return;
		}
		// Passing true includes inactive children, so hidden labels and checkboxes are found too.
		Transform[] componentsInChildren = base.m_pParent.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Transform transform = componentsInChildren[i];
			string name = transform.name;
			if (name != null)
			{
				if (!(name == "ListPanel"))
				{
					if (!(name == "InfoText1Label"))
					{
						if (!(name == "InfoText2Label"))
						{
							if (name == "VatLabel")
							{
								UILabel label = transform.GetComponent<UILabel>();
								if (label != null)
								{
									this.m_VatLabel = label;
								}
							}
						}
						else
						{
							UILabel label = transform.GetComponent<UILabel>();
							if (label != null)
							{
								this.m_InfoText2Label = label;
							}
						}
					}
					else
					{
						UILabel label = transform.GetComponent<UILabel>();
						if (label != null)
						{
							this.m_InfoText1Label = label;
						}
					}
				}
				else
				{
					this.m_pDragPanel = new DragPanel();
					this.m_pDragPanel.Create(transform.gameObject);
					// Five icon textures per card, named ItemCard, and four buttons; OnClick
					// treats button 0 ("package") as not being a buy button.
					this.m_pDragPanel.SettingIconCnt(5, "ItemCard");
					this.m_pDragPanel.SettingButtonCnt(4);
					this.m_pDragPanel.SettingButtonInfo(0, "package");
					this.m_pDragPanel.SettingButtonInfo(1, "VipBuyButton");
					this.m_pDragPanel.SettingButtonInfo(2, "NoneBuyButton");
					this.m_pDragPanel.SettingButtonInfo(3, "CashBuyButton");
					this.m_pDragPanel.SetIconName(string.Empty);
					// Starts with zero cards; the real count is set after Refresh raises
					// m_bPanelReset.
					this.m_pDragPanel.ResetUICount(0, true);
				}
			}
			UICheckbox checkBox = transform.GetComponent<UICheckbox>();
			if (checkBox != null)
			{
				name = checkBox.name;
				if (name != null)
				{
					if (!(name == "List1"))
					{
						if (!(name == "List2"))
						{
							if (!(name == "List3"))
							{
								if (name == "List4")
								{
									this.m_pListCheckBox[4] = checkBox;
								}
							}
							else
							{
								this.m_pListCheckBox[3] = checkBox;
							}
						}
						else
						{
							this.m_pListCheckBox[2] = checkBox;
						}
					}
					else
					{
						this.m_pListCheckBox[1] = checkBox;
					}
				}
			}
		}
		this.m_lstSelPackageItemInfo = new List<BillingInfo>();
		// Snapshot of the VIP level so ItemUpdate can tell when it changes later.
		this.m_nVIPLV = JCNetworkManager.Instance.m_VIPLevel;
		// The Period tab is the starting view, and Refresh needs the info labels that the loop
		// above has just found.
		this.Refresh(EPackageProductType.EPackageProductType_Period);
		base.Create();
	}

	public void Refresh(EPackageProductType eProductType)
	{
		this.m_eProductType = eProductType;
		// Rows are rebuilt from the data table on each call, so switching tabs never mixes
		// categories.
		this.m_lstSelPackageItemInfo.Clear();
		if (DataManager.Instance().m_PackageItemInfo[(int)this.m_eProductType] != null)
		{
			LimitItemInfo pLimitItemInfo = null;
			for (int i = 0; i < DataManager.Instance().m_PackageItemInfo[(int)this.m_eProductType].Count; i++)
			{
				pLimitItemInfo = DataManager.Instance().m_PackageItemInfo[(int)this.m_eProductType][i].m_pLimitData;
				if (pLimitItemInfo != null)
				{
					// A row is kept if both level bounds are zero (no restriction) or the user's
					// level lies inside the inclusive range; for example, with min 10 and max 20,
					// level 15 is kept and level 25 is dropped.
					if ((pLimitItemInfo.m_pBillingInfo.m_iMinLevel == 0 && pLimitItemInfo.m_pBillingInfo.m_iMaxLevel == 0) || (pLimitItemInfo.m_pBillingInfo.m_iMinLevel <= JCNetworkManager.Instance.m_UserLevel && pLimitItemInfo.m_pBillingInfo.m_iMaxLevel >= JCNetworkManager.Instance.m_UserLevel))
					{
						this.m_lstSelPackageItemInfo.Add(DataManager.Instance().m_PackageItemInfo[(int)this.m_eProductType][i]);
					}
				}
				else
				{
					// Rows without limit data skip the level check and are always listed.
					this.m_lstSelPackageItemInfo.Add(DataManager.Instance().m_PackageItemInfo[(int)this.m_eProductType][i]);
				}
			}
		}
		EPackageProductType ePackageProductType = this.m_eProductType;
		if (ePackageProductType != EPackageProductType.EPackageProductType_Period)
		{
			if (ePackageProductType != EPackageProductType.EPackageProductType_Equipment)
			{
				if (ePackageProductType != EPackageProductType.EPackageProductType_Etc)
				{
					if (ePackageProductType == EPackageProductType.EPackageProductType_Limit)
					{
						this.m_InfoText2Label.text = DataManager.Instance().GetGameText("Totalshop_dailylimitinfo01");
						this.m_InfoText1Label.text = DataManager.Instance().GetGameText("Totalshop_dailylimitinfo02");
					}
				}
				else
				{
					this.m_InfoText2Label.text = DataManager.Instance().GetGameText("Totalshop_etcinfo01");
					this.m_InfoText1Label.text = string.Empty;
				}
			}
			else
			{
				this.m_InfoText2Label.text = DataManager.Instance().GetGameText("Totalshop_equipinfo01");
				this.m_InfoText1Label.text = string.Empty;
			}
		}
		else
		{
			this.m_InfoText2Label.text = DataManager.Instance().GetGameText("Totalshop_heroinfo01");
			this.m_InfoText1Label.text = DataManager.Instance().GetGameText("Totalshop_heroinfo02");
		}
		switch (this.m_eProductType)
		{
		case EPackageProductType.EPackageProductType_Period:
		case EPackageProductType.EPackageProductType_Equipment:
		case EPackageProductType.EPackageProductType_Etc:
			this.m_VatLabel.gameObject.SetActive(true);
			break;
		// Only the Limit tab hides the VAT note.
		case EPackageProductType.EPackageProductType_Limit:
			this.m_VatLabel.gameObject.SetActive(false);
			break;
		}
		// Deferred rebuild: the drag panel is resized in ItemUpdate, not here.
		this.m_bPanelReset = true;
	}

	public override void SetActive(bool bActive)
	{
		if (bActive)
		{
			// The lobby is hidden while the shop is open; Release shows it again.
			LobbyUI lobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
			if (lobbyUI != null)
			{
				lobbyUI.SetActive(false);
			}
		}
		base.SetActive(bActive);
	}

	public override void Release()
	{
		// On close, the map start screen takes priority; its timer and both booster checkboxes are
		// refreshed. The lobby is shown only when no map start screen exists.
		MapStartUI mapStartUI = UIManager.Instance().GetUI("MapStartUI") as MapStartUI;
		LobbyUI lobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
		if (mapStartUI != null)
		{
			mapStartUI.SetActive(true);
			int nTimeNumber = 0;
			mapStartUI.RefreshTimeNumber(out nTimeNumber);
			mapStartUI.BoosterItemCheakChange(MapStartUI.EBOOSTERITEM.E_EXP, true);
			mapStartUI.BoosterItemCheakChange(MapStartUI.EBOOSTERITEM.E_ITEM, true);
		}
		else if (lobbyUI != null)
		{
			lobbyUI.SetActive(true);
			lobbyUI.CheckNewIcon();
		}
		base.Release();
	}

	/// <summary>
	/// Clearing bSettingUI on every card makes ItemUpdate fill each visible card again on its next
	/// pass.
	/// </summary>
	public void RefleshList()
	{
		PanelItemInfo panelItemInfo = null;
		for (int i = 0; i < this.m_pDragPanel.GetPanelCount(); i++)
		{
			panelItemInfo = this.m_pDragPanel.GetItem(i);
			panelItemInfo.bSettingUI = false;
		}
		this.m_pDragPanel.Refresh(false);
	}

	public void ItemUpdate()
	{
		// On the Limit tab, a VIP level change alters discounts and prices, so all cards are
		// marked for redraw.
		if (this.m_eProductType == EPackageProductType.EPackageProductType_Limit && JCNetworkManager.Instance.m_VIPLevel != this.m_nVIPLV)
		{
			this.m_nVIPLV = JCNetworkManager.Instance.m_VIPLevel;
			this.RefleshList();
		}
		if (this.m_bPanelReset)
		{
			// Sizes the panel to the filtered rows; this keeps card index i in step with
			// m_lstSelPackageItemInfo[i], which the loop below relies on.
			this.m_pDragPanel.ResetUICount(this.m_lstSelPackageItemInfo.Count, true);
			this.m_pDragPanel.Reposition(true, true);
			this.RefleshList();
			this.m_bPanelReset = false;
		}
		for (int i = 0; i < this.m_pDragPanel.GetPanelCount(); i++)
		{
			PanelItemInfo item = this.m_pDragPanel.GetItem(i);
			// Only cards inside the clip area are filled, and each card only once until it is
			// marked dirty again.
			if (this.m_pDragPanel.IsClipIn(item.pPanelRootObj))
			{
				BillingInfo pPackageItem = this.m_lstSelPackageItemInfo[i];
				if (!item.bSettingUI)
				{
					this.SettingPackageItem(item, pPackageItem);
					item.bSettingUI = true;
				}
			}
		}
	}

	/// <summary>
	/// Runs every frame: lazy card filling first, then panel scrolling, then grid layout.
	/// </summary>
	public override bool Update()
	{
		this.ItemUpdate();
		this.m_pDragPanel.Update();
		this.m_pDragPanel.m_pOwnerGrid.Reposition();
		return base.Update();
	}

	public void SetPanel(EPackageProductType eType)
	{
		// The enum value doubles as the checkbox slot, so a type whose slot is empty or unassigned
		// is ignored; ticking a box leads to OnActivate and then Refresh.
		if (this.m_pListCheckBox == null || this.m_pListCheckBox[(int)eType] == null)
		{
			return;
		}
		this.m_pListCheckBox[(int)eType].isChecked = true;
	}

	public override void OnActivate(GameObject gs)
	{
		// Each tab checkbox maps to one product category; unknown names fall through to the base
		// handler only.
		string name = gs.name;
		if (name != null)
		{
			if (!(name == "List1"))
			{
				if (!(name == "List2"))
				{
					if (!(name == "List3"))
					{
						if (name == "List4")
						{
							this.Refresh(EPackageProductType.EPackageProductType_Limit);
						}
					}
					else
					{
						this.Refresh(EPackageProductType.EPackageProductType_Etc);
					}
				}
				else
				{
					this.Refresh(EPackageProductType.EPackageProductType_Equipment);
				}
			}
			else
			{
				this.Refresh(EPackageProductType.EPackageProductType_Period);
			}
		}
		base.OnActivate(gs);
	}

	private void ShowLimitedUICallbackFunc_GiftAllButton(bool bShow)
	{
		if (!bShow)
		{
			UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("Totalshop_popup_noitem"), ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
		}
	}

	public override void OnClick(GameObject gs)
	{
		if (gs.name == "GiftAllButton")
		{
			// The gift-all flow starts only when no limited edition is currently held; the
			// callback shows a "no item" popup when nothing is displayed.
			if (LimitedItemManager.Instance().GetLimitedEdition() == null)
			{
				LimitedItemManager.Instance().AllItemShow();
				LimitedItemManager.Instance().ShowLimitedUI(new ShowLimitedUICallbackFunc(this.ShowLimitedUICallbackFunc_GiftAllButton), 1);
			}
		}
		else if (gs.name == "CloseButton")
		{
			this.CloseUI();
		}
		else
		{
			int nOwnerIndex = -1;
			int nButtonIndex = -1;
			this.m_pDragPanel.GetButtonByGO(gs, out nOwnerIndex, out nButtonIndex);
			// nButtonIndex > 0 skips button 0, so only the three buy buttons open the popup; the
			// row and card are stored for UICallback_BuyPopupUI and ItemBuy.
			if (nOwnerIndex >= 0 && nButtonIndex > 0)
			{
				this.m_pSelectItem = this.m_lstSelPackageItemInfo[nOwnerIndex];
				this.m_pSelectDragpItem = this.m_pDragPanel.GetItem(nOwnerIndex);
				UIManager.Instance().AddUI("BuyPopupUI", new UICallback(this.UICallback_BuyPopupUI), 0);
			}
		}
		base.OnClick(gs);
	}

	/// <summary>
	/// Called once the buy popup exists; it hands the popup the current tab and the stored row.
	/// </summary>
	public void UICallback_BuyPopupUI(UIBase pUI, int iSel)
	{
		BuyPopupUI buyPopupUI = pUI as BuyPopupUI;
		if (buyPopupUI == null)
		{
			return;
		}
		buyPopupUI.Setting(this.m_eProductType, this.m_pSelectItem);
	}

	public void ItemBuy()
	{
		if (this.m_pSelectItem == null)
		{
			return;
		}
		// Only rows priced in item 2005 get the in-game checks below; other rows go straight to
		// payment.
		if (this.m_pSelectItem.m_PriceItemID == 2005)
		{
			PriceData priceData = new PriceData();
			priceData.m_Amount = this.m_pSelectItem.m_PriceValue;
			priceData.m_Type = this.m_pSelectItem.m_PriceItemID;
			if (priceData.m_Amount == 0)
			{
				return;
			}
			VIPExpData vipExpData = DataManager.Instance().GetVIPExpData(JCNetworkManager.Instance.m_VIPLevel);
			// The VIP benefit is in hundredths of a percent; for example, amount 1000 with benefit
			// 1500 gives 1000 - 150 = 850, truncated to int.
			int nDiscount = vipExpData.Benefit[(int)EVIPBenefitType.EVIPBenefitType_ShopPackage];
			int nPrice = (int)(priceData.m_Amount - priceData.m_Amount * nDiscount / 10000f);
			if (GameMoney.Instance().CashPoint < nPrice)
			{
				// Not enough currency opens the top-up style popup and stops the purchase.
				UIManager.Instance().OpenPopup(null, null, string.Empty, ePopupType.ePopup_EnoughMoney, ePopupButtonType.eOKCancel, 2005, 0, string.Empty);
				return;
			}
			// A max count of 0 means unlimited; otherwise reaching the daily count blocks the
			// purchase.
			if (this.m_pSelectItem.m_pLimitData.m_iDayBuyCount >= this.m_pSelectItem.m_pLimitData.m_iMaxBuyCount && this.m_pSelectItem.m_pLimitData.m_iMaxBuyCount != 0)
			{
				UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("EErrorType_EventItemMax"), ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
				return;
			}
		}
		this.m_bIsSending = true;
		this.m_bResultReward = true;
		// Rows delivered in-game (m_SendMail 0) open the result popup now;
		// Callback_PackageResultUI hides it while m_bIsSending is still true.
		if (this.m_pSelectItem.m_SendMail == 0)
		{
			UIManager.Instance().AddUI("PackageResultUI", new UICallback(this.Callback_PackageResultUI), 0);
		}
		PayManager.Intance().Pay(this.m_pSelectItem, new PayResultCallBack(this.PayResultCallBack_PackageItemBuy));
	}

	/// <summary>
	/// A null result removes the pending result popup and leaves the flags as they are apart from
	/// m_bIsSending.
	/// </summary>
	public void PayResultCallBack_PackageItemBuy(BillingInfo pBillingInfo)
	{
		PackageResultUI packageResultUI = UIManager.Instance().GetUI("PackageResultUI") as PackageResultUI;
		this.m_bIsSending = false;
		if (pBillingInfo == null)
		{
			if (packageResultUI != null)
			{
				UIManager.Instance().RemoveUI("PackageResultUI");
			}
			return;
		}
		// Marks every card dirty so counts and sold-out states redraw.
		this.RefleshList();
		// Mail-delivered rows get a completion popup instead of the reward list.
		if (this.m_pSelectItem != null && this.m_pSelectItem.m_SendMail != 0)
		{
			if (packageResultUI != null)
			{
				UIManager.Instance().RemoveUI("PackageResultUI");
			}
			UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("Totalshop_popup_Complete"), ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
		}
		else
		{
			// With no returned items there is nothing to list, so the popup is removed.
			if (JCNetworkManager.Instance.m_lstBillingItem == null || JCNetworkManager.Instance.m_lstBillingItem.Count == 0)
			{
				if (packageResultUI != null)
				{
					UIManager.Instance().RemoveUI("PackageResultUI");
				}
				return;
			}
			if (this.m_pSelectDragpItem != null)
			{
				// Marks the bought card for redraw again, on top of RefleshList, in case the list
				// refresh ran before the data changed.
				this.m_pSelectDragpItem.bSettingUI = false;
			}
			// If the popup is not created yet, Callback_PackageResultUI fills it when it arrives,
			// since m_bIsSending is now false.
			if (packageResultUI == null)
			{
				return;
			}
			this.SetPackageResultUI(packageResultUI);
		}
	}

	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI("PackageShopUI");
		return true;
	}

	/// <summary>
	/// Second half of the race with the payment callback: whichever runs after the payment
	/// completes fills the popup.
	/// </summary>
	public void Callback_PackageResultUI(UIBase pUI, int nSel)
	{
		if (pUI == null)
		{
			return;
		}
		if (this.m_bIsSending)
		{
			pUI.SetActive(false);
			return;
		}
		this.SetPackageResultUI(pUI);
	}

	public void SetPackageResultUI(UIBase pUI)
	{
		if (!this.m_bResultReward)
		{
			return;
		}
		// Cleared before any checks, so a failed or empty fill is not retried by the other
		// callback.
		this.m_bResultReward = false;
		PackageResultUI packageResultUI = pUI as PackageResultUI;
		if (packageResultUI == null)
		{
			return;
		}
		if (JCNetworkManager.Instance.m_lstBillingItem == null || JCNetworkManager.Instance.m_lstBillingItem.Count == 0 || this.m_pSelectItem == null)
		{
			UIManager.Instance().RemoveUI("PackageResultUI");
			return;
		}
		packageResultUI.SetActive(true);
		// The title text is looked up by the row's m_Name, and the count is the number of returned
		// billing items.
		packageResultUI.SetRewardAllCount(JCNetworkManager.Instance.m_lstBillingItem.Count, DataManager.Instance().GetGameText(this.m_pSelectItem.m_Name), null, null);
		for (int i = 0; i < JCNetworkManager.Instance.m_lstBillingItem.Count; i++)
		{
			RewardInfo rewardInfo = new RewardInfo();
			rewardInfo.m_TID = JCNetworkManager.Instance.m_lstBillingItem[i].m_ItemTID;
			rewardInfo.m_Count = JCNetworkManager.Instance.m_lstBillingItem[i].m_ItemCount;
			packageResultUI.AddItem(rewardInfo, false);
		}
	}

	/// <summary>
	/// Fills up to six slot objects named Item1 to Item6 from the row's contained items.
	/// </summary>
	public void SettingSlotItem(PanelItemInfo pItem, BillingInfo pPackageItem)
	{
		Transform[] slots = new Transform[6];
		Transform[] componentsInChildren = pItem.pPanelRootObj.GetComponentsInChildren<Transform>(true);
		if (pPackageItem == null)
		{
			return;
		}
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Transform transform = componentsInChildren[i];
			for (int slot = 0; slot < 6; slot++)
			{
				// The parent test leaves out the root card itself; if several descendants share a
				// slot name, the last one found wins.
				if (transform.parent != pItem.pPanelRootObj.transform.parent && transform.name == string.Format("Item{0}", slot + 1))
				{
					slots[slot] = transform;
					break;
				}
			}
		}
		for (int slot = 0; slot < 6; slot++)
		{
			if (slots[slot] == null)
			{
				continue;
			}
			// Slots past the contained-item count, and items with no item data, are hidden.
			if (slot >= pPackageItem.m_ContainItem.Length)
			{
				slots[slot].gameObject.SetActive(false);
				continue;
			}
			ITEM_BASE_DATA containItem = pPackageItem.m_ContainItem[slot];
			ItemBase itemData = DataManager.Instance().GetItemData(containItem.m_ItemTID);
			if (itemData == null)
			{
				slots[slot].gameObject.SetActive(false);
				continue;
			}
			base.SetIconTip(containItem.m_ItemTID, slots[slot].gameObject, containItem.m_ItemCount, 0.5f);
			slots[slot].gameObject.SetActive(true);
			componentsInChildren = slots[slot].GetComponentsInChildren<Transform>(true);
			for (int j = 0; j < componentsInChildren.Length; j++)
			{
				Transform child = componentsInChildren[j];
				if (child.name == "ItemIcon")
				{
					// A custom sprite name for the slot replaces the item icon; ItemIcon and
					// ImgSprite are never both shown.
					if (string.IsNullOrEmpty(pPackageItem.m_ItemSpriteName[slot]))
					{
						child.gameObject.SetActive(true);
						// Group 1 items with a count of 999 or more pass the count into the icon.
						if (itemData.iItemGroup == 1 && containItem.m_ItemCount >= 999)
						{
							base.SetIconUI(itemData, child.gameObject, 0, 0, 0, containItem.m_ItemCount, 1, null, 1f, false, 20f);
						}
						else
						{
							base.SetIconUI(itemData, child.gameObject, 0, 0, 0, 0, 1, null, 1f, false, 20f);
						}
						UITexture[] textures = child.GetComponentsInChildren<UITexture>(true);
						for (int k = 0; k < textures.Length; k++)
						{
							if (textures[k].name == "ItemCard")
							{
								// Records the slot's ItemCard texture and icon file name on the
								// card entry, one per slot index.
								pItem.pIconTexture[slot] = textures[k];
								break;
							}
						}
						bool bShowCount = true;
						// Counts of 999 or more request the icon file without a count.
						if (containItem.m_ItemCount >= 999)
						{
							bShowCount = false;
						}
						string iconFileName = itemData.GetIconFileName(false, bShowCount, 1);
						pItem.strIconID[slot] = iconFileName;
					}
					else
					{
						child.gameObject.SetActive(false);
					}
				}
				else if (child.name == "ImgSprite")
				{
					UISprite sprite = child.GetComponent<UISprite>();
					if (sprite == null)
					{
						continue;
					}
					if (!string.IsNullOrEmpty(pPackageItem.m_ItemSpriteName[slot]))
					{
						sprite.gameObject.SetActive(true);
						sprite.spriteName = pPackageItem.m_ItemSpriteName[slot];
						sprite.bMakePixelPerfect = true;
						sprite.MakePixelPerfect();
					}
					else
					{
						sprite.gameObject.SetActive(false);
					}
				}
				else if (child.name == "ItemNameLabel")
				{
					UILabel label = child.GetComponent<UILabel>();
					if (label == null)
					{
						continue;
					}
					label.text = itemData.pItemName;
				}
				else if (child.name == "NumberLabel")
				{
					UILabel label = child.GetComponent<UILabel>();
					if (label == null)
					{
						continue;
					}
					// Large group 1 stacks read "x 1"; item 2004 shows the bare count; all others
					// show "x count".
					if (itemData.iItemGroup == 1 && containItem.m_ItemCount >= 999)
					{
						label.text = string.Format("x {0}", 1);
					}
					else if (itemData.iID == 2004)
					{
						label.text = string.Format("{0}", containItem.m_ItemCount);
					}
					else
					{
						label.text = string.Format("x {0}", containItem.m_ItemCount);
					}
				}
			}
		}
	}

	/// <summary>
	/// Fills a VIP or non-VIP buy button with prices, discount, VIP level digits and sold-out
	/// state.
	/// </summary>
	public void SettingVipButton(Transform pButtonTrs, BillingInfo pPackageItem)
	{
		if (pPackageItem == null)
		{
			return;
		}
		VIPExpData vipExpData = DataManager.Instance().GetVIPExpData(JCNetworkManager.Instance.m_VIPLevel);
		VIPExpData nextVipData = PurchaseUI.GetNextVipData(JCNetworkManager.Instance.m_VIPLevel, EVIPBenefitType.EVIPBenefitType_ShopPackage);
		// The Etc tab never advertises the next VIP level's discount.
		if (this.m_eProductType == EPackageProductType.EPackageProductType_Etc)
		{
			nextVipData = null;
		}
		int nDiscount = vipExpData.Benefit[(int)EVIPBenefitType.EVIPBenefitType_ShopPackage];
		UILabel[] labels = pButtonTrs.GetComponentsInChildren<UILabel>(true);
		PriceData priceData = DataManager.Instance().GetPriceData(pPackageItem);
		// A zero price leaves the button's labels and sprites as they were.
		if (priceData.m_Amount == 0)
		{
			return;
		}
		for (int i = 0; i < labels.Length; i++)
		{
			UILabel label = labels[i];
			// Each label is wrapped in try/catch, so a bad format string is logged and the other
			// labels still update.
			try
			{
				switch (label.name)
				{
				case "OneDayCountLabel":
				case "NoneOneDayCountLabel":
				{
					string gameText = DataManager.Instance().GetGameText("Totalshop_tap04_purchase_info");
					string text;
					if (!string.IsNullOrEmpty(gameText))
					{
						// The format receives today's buy count and the daily maximum.
						text = string.Format(gameText, pPackageItem.m_pLimitData.m_iDayBuyCount, pPackageItem.m_pLimitData.m_iMaxBuyCount);
					}
					else
					{
						text = null;
					}
					label.text = text;
					break;
				}
				case "PriceLabel1":
					// "#,###" groups thousands, so 12000 shows as "12,000".
					label.text = string.Format("{0:#,###}", priceData.m_Amount);
					break;
				case "PriceLabel2":
				{
					// For example, 12000 with benefit 2000 gives 12000 - 2400 = 9600, shown as
					// "9,600".
					float fPrice = priceData.m_Amount - priceData.m_Amount * (nDiscount / 10000f);
					label.text = string.Format("{0:#,###}", (int)fPrice);
					break;
				}
				case "NextVipLabel":
					if (nextVipData != null)
					{
						// Integer division by 100 turns hundredths of a percent into whole
						// percent, so 1550 shows as 15.
						label.text = string.Format(DataManager.Instance().GetGameText("VIP_discountbenefitnext"), nextVipData.iID, nextVipData.Benefit[(int)EVIPBenefitType.EVIPBenefitType_ShopPackage] / 100);
					}
					else
					{
						label.text = string.Empty;
					}
					break;
				case "DiscountLabel":
					if (nDiscount > 0)
					{
						label.text = (nDiscount / 100).ToString();
					}
					else
					{
						label.text = "0";
					}
					break;
				}
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
		}
		UISprite[] sprites = pButtonTrs.GetComponentsInChildren<UISprite>(true);
		for (int j = 0; j < sprites.Length; j++)
		{
			UISprite sprite = sprites[j];
			switch (sprite.name)
			{
			// Levels 10 and up use sprites 1 and 2 for tens and units, so 12 gives VipNum1 and
			// VipNum2; levels below 10 use sprite 3 alone.
			case "VipNumSprite1":
				if (vipExpData.iID < 10)
				{
					sprite.gameObject.SetActive(false);
				}
				else
				{
					sprite.gameObject.SetActive(true);
					sprite.spriteName = "VipNum" + vipExpData.iID / 10;
				}
				break;
			case "VipNumSprite2":
				if (vipExpData.iID < 10)
				{
					sprite.gameObject.SetActive(false);
				}
				else
				{
					sprite.gameObject.SetActive(true);
					sprite.spriteName = "VipNum" + vipExpData.iID % 10;
				}
				break;
			case "VipNumSprite3":
				if (vipExpData.iID < 10)
				{
					sprite.gameObject.SetActive(true);
					sprite.spriteName = "VipNum" + vipExpData.iID % 10;
				}
				else
				{
					sprite.gameObject.SetActive(false);
				}
				break;
			case "SoldOUtSprite":
				// Sold out means the daily count reached a nonzero maximum; the same rule disables
				// VipBuyButton below.
				if (pPackageItem.m_pLimitData.m_iDayBuyCount >= pPackageItem.m_pLimitData.m_iMaxBuyCount && pPackageItem.m_pLimitData.m_iMaxBuyCount != 0)
				{
					sprite.gameObject.SetActive(true);
				}
				else
				{
					sprite.gameObject.SetActive(false);
				}
				break;
			}
		}
		UIButton[] buttons = pButtonTrs.GetComponentsInChildren<UIButton>(true);
		for (int k = 0; k < buttons.Length; k++)
		{
			UIButton button = buttons[k];
			if (button.name == "VipBuyButton")
			{
				if (pPackageItem.m_pLimitData.m_iDayBuyCount >= pPackageItem.m_pLimitData.m_iMaxBuyCount && pPackageItem.m_pLimitData.m_iMaxBuyCount != 0)
				{
					button.EnableButton(false);
				}
				else
				{
					button.EnableButton(true);
				}
			}
		}
	}

	/// <summary>
	/// Fills the cash purchase button; rows without limit data are left untouched.
	/// </summary>
	public void SettingCashButton(Transform pButtonTrs, BillingInfo pPackageItem)
	{
		Transform[] componentsInChildren = pButtonTrs.GetComponentsInChildren<Transform>(true);
		if (pPackageItem.m_pLimitData == null)
		{
			return;
		}
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (componentsInChildren[i].name == "Price")
			{
				// The previous price and discount blocks appear only when m_iPer is nonzero.
				if (pPackageItem.m_iPer == 0)
				{
					componentsInChildren[i].gameObject.SetActive(false);
				}
				else
				{
					componentsInChildren[i].gameObject.SetActive(true);
				}
			}
			else if (componentsInChildren[i].name == "DiscountInfo")
			{
				if (pPackageItem.m_iPer == 0)
				{
					componentsInChildren[i].gameObject.SetActive(false);
				}
				else
				{
					componentsInChildren[i].gameObject.SetActive(true);
				}
			}
			else
			{
				UILabel label = componentsInChildren[i].GetComponent<UILabel>();
				if (!(label == null))
				{
					if (label.name == "DiscountLabel")
					{
						label.text = pPackageItem.m_iPer.ToString();
					}
					else if (label.name == "PriceLabel2")
					{
						// On Android and iPhone, rows priced in item 2281 show the price returned
						// by LineManager for the product ID; every other case uses m_PriceString.
						if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
						{
							label.text = pPackageItem.m_PriceString;
						}
						else if (pPackageItem.m_PriceItemID == 2281)
						{
							label.text = LineManager.Instance().GetProductPrice(pPackageItem.m_ProductID);
						}
						else
						{
							label.text = pPackageItem.m_PriceString;
						}
					}
					else if (label.name == "PriceLabel1")
					{
						label.text = LimitedItemPanel.GetPrvPrice(pPackageItem.m_pLimitData);
					}
					else if (label.name == "VipPointValueLabel")
					{
						label.text = "+" + pPackageItem.m_VIPEXP;
					}
					else if (label.name == "VipPointLabel")
					{
						string gameText = DataManager.Instance().GetGameText("Totalshop_VIP_plus");
						string text;
						if (!string.IsNullOrEmpty(gameText))
						{
							text = string.Format(gameText, pPackageItem.m_VIPEXP);
						}
						else
						{
							text = string.Empty;
						}
						label.text = text;
					}
				}
			}
		}
	}

	/// <summary>
	/// Draws one card: slots first, then each named child is shown, hidden or filled according to
	/// price type, limit data and VIP discount.
	/// </summary>
	public void SettingPackageItem(PanelItemInfo pItem, BillingInfo pPackageItem)
	{
		if (pItem == null || pItem.pPanelRootObj == null || pPackageItem == null)
		{
			return;
		}
		this.SettingSlotItem(pItem, pPackageItem);
		VIPExpData vipExpData = DataManager.Instance().GetVIPExpData(JCNetworkManager.Instance.m_VIPLevel);
		int nDiscount = vipExpData.Benefit[(int)EVIPBenefitType.EVIPBenefitType_ShopPackage];
		Transform[] componentsInChildren = pItem.pPanelRootObj.GetComponentsInChildren<Transform>(true);
		bool bVipDiscount = false;
		// The VIP button is used only with a positive discount, and never on the Etc tab.
		if (nDiscount > 0)
		{
			bVipDiscount = true;
		}
		if (this.m_eProductType == EPackageProductType.EPackageProductType_Etc)
		{
			bVipDiscount = false;
		}
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Transform transform = componentsInChildren[i];
			string name = transform.name;
			if (name != null)
			{
				if (!(name == "OneDayCount"))
				{
					if (!(name == "Impossible"))
					{
						if (!(name == "Soldout"))
						{
							if (!(name == "ListTitleNameLabel"))
							{
								if (!(name == "Vipnone"))
								{
									if (!(name == "Vip"))
									{
										if (name == "Cash")
										{
											// The cash button is used only for rows priced in item
											// 2281, and it is hidden once m_bBuy is set.
											if (pPackageItem.m_PriceItemID == 2281)
											{
												if (pPackageItem.m_pLimitData.m_bBuy)
												{
													transform.gameObject.SetActive(false);
												}
												else
												{
													transform.gameObject.SetActive(true);
													this.SettingCashButton(transform, pPackageItem);
												}
											}
											else
											{
												transform.gameObject.SetActive(false);
											}
										}
									}
									else if ((pPackageItem.m_pLimitData != null && pPackageItem.m_pLimitData.m_iDayBuyCount >= pPackageItem.m_pLimitData.m_iMaxBuyCount && pPackageItem.m_pLimitData.m_iMaxBuyCount != 0) || pPackageItem.m_PriceItemID == 2281)
									{
										transform.gameObject.SetActive(false);
									}
									else if (bVipDiscount)
									{
										transform.gameObject.SetActive(true);
										this.SettingVipButton(transform, pPackageItem);
									}
									else
									{
										transform.gameObject.SetActive(false);
									}
								}
								else if ((pPackageItem.m_pLimitData != null && pPackageItem.m_pLimitData.m_iDayBuyCount >= pPackageItem.m_pLimitData.m_iMaxBuyCount && pPackageItem.m_pLimitData.m_iMaxBuyCount != 0) || pPackageItem.m_PriceItemID == 2281)
								{
									transform.gameObject.SetActive(false);
								}
								else if (!bVipDiscount)
								{
									transform.gameObject.SetActive(true);
									this.SettingVipButton(transform, pPackageItem);
								}
								else
								{
									transform.gameObject.SetActive(false);
								}
							}
							else
							{
								UILabel label = transform.GetComponent<UILabel>();
								if (label != null)
								{
									// The title uses the raw m_Name, while the result popup runs
									// it through GetGameText.
									label.text = pPackageItem.m_Name;
								}
							}
						}
						else if (pPackageItem.m_PriceItemID != 2281 && pPackageItem.m_pLimitData != null && pPackageItem.m_pLimitData.m_iDayBuyCount >= pPackageItem.m_pLimitData.m_iMaxBuyCount && pPackageItem.m_pLimitData.m_iMaxBuyCount != 0)
						{
							transform.gameObject.SetActive(true);
						}
						else
						{
							transform.gameObject.SetActive(false);
						}
					}
					else if (pPackageItem.m_PriceItemID == 2281 && pPackageItem.m_pLimitData != null && pPackageItem.m_pLimitData.m_bBuy)
					{
						transform.gameObject.SetActive(true);
					}
					else
					{
						transform.gameObject.SetActive(false);
					}
				}
				else if (pPackageItem.m_PriceItemID == 2281 || (pPackageItem.m_pLimitData != null && pPackageItem.m_pLimitData.m_iMaxBuyCount != 0))
				{
					transform.gameObject.SetActive(true);
				}
				else
				{
					transform.gameObject.SetActive(false);
				}
			}
		}
	}
}
