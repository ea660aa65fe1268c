/*
 * Builds the rows of a scrollable mail list from mailbox records or friend point entries, and
 * fills the label, sprite and texture widgets of a DragPanel as rows scroll into view. A Refresh
 * method clears all state, turns each record into a MailNode in the total list, copies the first
 * batch into the view list and sets m_bFirstSetting. Update, called every frame, then sizes the
 * panel to the view list and fills each visible, not yet filled row through SetInfo and SetIcon.
 * When the last viewed row is filled, Update appends another batch. RemoveAt trims both lists and
 * marks the affected rows for refilling.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class MailPanelList
{
	/// <summary>
	/// Display data for one row, built from either source. iItemID and iNumber are parallel arrays
	/// of length iCount.
	/// </summary>
	public class MailNode
	{
		/// <summary>
		/// Attachment item IDs in slot order, with empty slots dropped.
		/// </summary>
		public int[] iItemID;
		public int[] iNumber;			// 아이템 갯수 : [2006] 은 하트갯수로 사용
		/// <summary>
		/// Number of non-empty attachments, and the length of both arrays above.
		/// </summary>
		public int iCount;

		/// <summary>
		/// Raw sender key, kept so SetInfo can look up the sender sprite; sNickName holds the text
		/// shown.
		/// </summary>
		public string sNickNameID;
		public string sNickName;
		public string sText;
		public string sRemainTime;		// 남은시간
		/// <summary>
		/// Constructors leave this false; the outer class's add methods set it after construction.
		/// </summary>
		public bool bNew = false;

		public MailNode(MAIL_BOX_DATA pData)
		{
			string strTempMsg;

			int[] iTempItemTID = new int[9];
			int[] iTempItemCount = new int[9];
			iCount = 0;
			// Slots with a count of zero or less are skipped. For example, counts {0,3,0,5,0,...}
			// give iCount 2, with the IDs from slots 1 and 3. Both source arrays are read at nine
			// entries.
			for(int i = 0 ; i < 9 ; ++i)
			{
				if(pData.m_ItemCount[ i ] > 0)
				{
					iTempItemTID[iCount] = pData.m_ItemTID[i];
					iTempItemCount[iCount] = pData.m_ItemCount[i];
					++iCount;
				}
			}

			// Sized exactly to iCount, so SetInfo can index both arrays for any j below iCount.
			iItemID = new int[iCount];
			iNumber = new int[iCount];

			for(int i = 0 ; i < iCount ; ++i)
			{
				iItemID[i] = iTempItemTID[i];
				iNumber[i] = iTempItemCount[i];
			}

			sNickNameID = pData.m_Sender;
			// The sender string is tried as a text key; when no text comes back, the raw sender is
			// shown.
			strTempMsg = DataManager.Instance().GetGameText(sNickNameID);
			if (string.IsNullOrEmpty(strTempMsg) == true)
			{
				sNickName = pData.m_Sender;

			}
			else
			{
				sNickName = strTempMsg;
			}


			strTempMsg = DataManager.Instance().GetGameText(pData.m_Message);
			// Mail type 1 passes the looked-up message as {0} of the "cash_reward_text" format.
			// With no message text, the raw message is used unformatted; with no wrapper text, the
			// looked-up message is used alone.
			if(pData.m_MailType == 1)
			{
				string strFirstTempMsg = DataManager.Instance().GetGameText("cash_reward_text");
				if (string.IsNullOrEmpty(strTempMsg) == true)
				{
					sText = pData.m_Message;
				}
				else if (string.IsNullOrEmpty(strFirstTempMsg) == false)
				{
					sText = string.Format(strFirstTempMsg, strTempMsg);
				}
				else
				{
					sText = strTempMsg;
				}
			}
			else
			{
				if (string.IsNullOrEmpty(strTempMsg) == true)
				{
					sText = pData.m_Message;
				}
				else
				{
					sText = strTempMsg;
				}
			}

			sRemainTime = GetRemainTimeString(pData.m_RemoveTime);
			bNew = false;
		}

		/// <summary>
		/// A friend point entry becomes a single attachment of item 2006, with the point count as
		/// its number, and shows the no-expiry text.
		/// </summary>
		public MailNode(UIMailFriendPoint pData)
		{
			iCount = 1;
			iItemID = new int[iCount];
			iItemID[0] = 2006;
			iNumber = new int[iCount];
			iNumber[0] = pData.m_sLoveNumber;

			sNickNameID = pData.m_Name;
			sNickName = pData.m_Name;

			// Type 0 shows the give-point text; any other value shows the help-point text.
			if (pData.m_sLoveType == 0)
			{
				sText = DataManager.Instance().GetGameText("MailUI_GivePoint");
			}
			else
			{
				sText = DataManager.Instance().GetGameText("MailUI_HelpPoint");
			}


			sRemainTime = DataManager.Instance().GetGameText("MailUI_InfiniteDay");
			bNew = false;
		}

		/// <summary>
		/// Treats the value from GetRemainTime as seconds and shows only the largest non-zero unit:
		/// days, else hours, else minutes.
		/// </summary>
		public string GetRemainTimeString(long ToTime)
		{
			long lCurrntTime = DataManager.Instance().GetRemainTime(ToTime);
			// Negative remainders clamp to zero, so expired mail reaches the minute branch and
			// shows 0 minutes.
			if (lCurrntTime <= 0)
			{
				lCurrntTime = 0;
			}

			// Placeholder only; every branch below overwrites it.
			string strTime = string.Format("{0:D2}:{1:D2}", 0, 0);

			long lDay = lCurrntTime / (24*3600);
			// This is total hours, not hours within the day. It is used only when lDay is zero, so
			// it is below 24 there.
			long lHour = lCurrntTime / 3600;
			long lMin = (lCurrntTime % 3600) / 60;
			long lSec = lCurrntTime % 60;

			// A target time of zero or less means no expiry, whatever the remainder is.
			if (ToTime <= 0)
			{
				strTime = DataManager.Instance().GetGameText("MailUI_InfiniteDay");
			}
			else
			{
				string tempText;
				if(lDay > 0)
				{
					tempText = DataManager.Instance().GetGameText("MailUI_RemainDay");
					if (string.IsNullOrEmpty(tempText) == true)
					{
						// Fallback format when the text table has no entry. The hour and minute
						// branches use the same pattern.
						tempText = "{0}일 남음";
					}
					strTime = string.Format(tempText, lDay);
				}
				else if(lHour > 0)
				{
					tempText = DataManager.Instance().GetGameText("MailUI_RemainHour");
					if (string.IsNullOrEmpty(tempText) == true)
					{
						tempText = "{0}시간 남음";
					}
					strTime = string.Format(tempText, lHour);
				}
				else
				{
					// A partial first minute rounds up: 45 seconds shows 1 minute. Past the first
					// minute, seconds are dropped: 90 seconds also shows 1.
					if(lMin == 0 && lSec > 0)
						++lMin;
					tempText = DataManager.Instance().GetGameText("MailUI_RemainMin");
					if (string.IsNullOrEmpty(tempText) == true)
					{
						tempText = "{0}분 남음";
					}
					strTime = string.Format(tempText, lMin);
				}
			}
			return strTime;
		}
	}

	/// <summary>
	/// Number of nodes that each AddViewList call moves from the total list into the view list.
	/// </summary>
	private const int ADD_COUNT = 10;

	/// <summary>
	/// Set by the Refresh methods and by RemoveAt when the view empties. The next Update skips the
	/// resize, arms m_bReposition, appends a batch and then clears this flag.
	/// </summary>
	public bool m_bFirstSetting = false;
	/// <summary>
	/// Carries the first-setting state into the next resize, so the panel is repositioned once.
	/// </summary>
	private bool m_bReposition = false;

	private UIBase m_pMailUI;

	/// <summary>
	/// Every node is held here. The view list is always a prefix of this list, so a row index means
	/// the same node in both lists.
	/// </summary>
	private System.Collections.Generic.List<MailNode> m_pTotalMailList = new System.Collections.Generic.List<MailNode>(); // 전체 쪽지리스트
	private System.Collections.Generic.List<MailNode> m_pViewMailList = new System.Collections.Generic.List<MailNode>(); // 출력중인 쪽지리스트

	private DragPanel m_pDragPanel = new DragPanel();

	/// <summary>
	/// Read by SetInfo to show or hide each row's "Remain" object.
	/// </summary>
	public bool m_bShowRemainTime = true;

	public MailPanelList()
	{
	}

	/// <summary>
	/// Configures two buttons and nine item icons per row and starts with zero rows. Must run
	/// before Update or any Refresh.
	/// </summary>
	public void Create(UIBase pUi, GameObject pObject)
	{
		m_pDragPanel.Create(pObject);

		m_pDragPanel.SettingButtonCnt(2);
		m_pDragPanel.SettingIconCnt(9, "Item");
		m_pDragPanel.SettingButtonInfo(0, "ItemButton1");
		m_pDragPanel.SettingButtonInfo(1, "CompleteButton");
		m_pDragPanel.SetIconName("");
		m_pDragPanel.ResetUICount(0, true);
		m_bFirstSetting = false;
		m_pMailUI = pUi;
	}

	/// <summary>
	/// Does nothing until the panel has a parent object.
	/// </summary>
	public void SetActive(bool bActive)
	{
		if(m_pDragPanel == null || m_pDragPanel.GetParent() == null)
			return;

		m_pDragPanel.GetParent().gameObject.SetActive(bActive);
	}

	/// <summary>
	/// The panel's row count is not changed here. Rows are only marked unfilled, so the next Update
	/// resizes the panel and rewrites them.
	/// </summary>
	public void Clear()
	{
		m_pTotalMailList.Clear();
		m_pViewMailList.Clear();

		for(int i = 0 ; i < m_pDragPanel.GetPanelCount() ; ++i)
		{
			if(m_pDragPanel.GetItem(i) != null)
				m_pDragPanel.GetItem(i).bSettingUI = false;
		}
	}

	/// <summary>
	/// Counts every node, not only the rows created so far.
	/// </summary>
	public int GetListCount()
	{
		return m_pTotalMailList.Count;
	}

	/// <summary>
	/// The three Refresh methods differ only in the add method used, which decides the source type
	/// and which seen-ID set sets bNew.
	/// </summary>
	public void RefreshMail( List<MAIL_BOX_DATA> lstGift )
	{
		Clear();
		for(int i = 0 ; i < lstGift.Count ; ++i )
		{
			AddMail( lstGift[i] );	// 메세지 우편함에 있는 최대 개수가 그다지 많지 않을 것으로 생각됨.
		}
		AddViewList();
		
		m_bFirstSetting = true;		
	}
	
	public void RefreshPayMail( List<MAIL_BOX_DATA> lstPayItem )
	{
		Clear();
		for( int i = 0 ; i < lstPayItem.Count ; ++i)
		{
			AddPayItem( lstPayItem[i] );	// 메세지 우편함에 있는 최대 개수가 그다지 많지 않을 것으로 생각됨.
		}
		AddViewList();

		m_bFirstSetting = true;		
	}

	public void RefreshFriend( List<UIMailFriendPoint> lstFrined )
	{
		Clear();
		for( int i = 0 ; i < lstFrined.Count ; ++i)
		{
			AddFriend( lstFrined[i] );	// 메세지 우편함에 있는 최대 개수가 그다지 많지 않을 것으로 생각됨.
		}
		AddViewList();

		m_bFirstSetting = true;
		
	}

	// 총리스트에서 그 다음부터는 출력리스트에 남기지않고, 뷰리스트에서도 제외시킴.
	public void RemoveAt(int iIdx)
	{
		// An index past the end leaves the total list unchanged. View rows from iIdx onward are
		// dropped and come back in later batches; for example, removing index 3 from a ten-row
		// view keeps rows 0 to 2.
		if(m_pTotalMailList.Count>0 && m_pTotalMailList.Count > iIdx )
		{
			m_pTotalMailList.RemoveAt(iIdx);
		}


		if(m_pViewMailList.Count>0 && m_pViewMailList.Count > iIdx)
		{
			m_pViewMailList.RemoveRange(iIdx, m_pViewMailList.Count-iIdx);
		}
		// With no rows left, the panel is set to zero and first setting is armed, so the next
		// Update appends a batch from the total list.
		if(m_pViewMailList.Count <= 0)
		{
			m_pDragPanel.ResetUICount(0, true);
			m_bFirstSetting = true;
		}
		if (m_pDragPanel != null)
		{
			// Row iIdx-1 is now the last viewed row. Marking it unfilled lets Update refill it,
			// which also triggers the next batch.
			for (int i = 0; i < 2; i++) //대표지우기때 2개정보가 뜰수 있음... 
			{
				if (iIdx - i >= 0)
				{
					PanelItemInfo pItem = m_pDragPanel.GetItem(iIdx - i);
					
					if (pItem != null)
						pItem.bSettingUI = false;
				}
			}
		}
	}

	/// <summary>
	/// The mail counts as new when its UID is not among the normal mail IDs seen before.
	/// </summary>
	private void AddMail(MAIL_BOX_DATA pData)
	{
		MailNode pNode = new MailNode(pData);

		if(DataManager.Instance().FindPrvNormalMailID(pData.m_UID) == false)
		{
			pNode.bNew = true;
		}


		m_pTotalMailList.Add(pNode);
	}

	private void AddPayItem(MAIL_BOX_DATA pData)
	{
		MailNode pNode = new MailNode(pData);

		// Same rule as AddMail, but checked against the paid mail ID set.
		if (DataManager.Instance().FindPrvPayMailID(pData.m_UID) == false)
		{
			pNode.bNew = true;
		}

		m_pTotalMailList.Add(pNode);
	}

	private void AddFriend(UIMailFriendPoint pData)
	{
		MailNode pNode = new MailNode(pData);

		// Types 0 and 1 check separate seen sets keyed by friend index. Entries of any other type
		// are never marked new.
		if (pData.m_sLoveType == 0) //이쪽은 GivePoint Send 쪽을 위한 것이다.
		{
			if (DataManager.Instance().FindPrvSendGivePointFriendID(pData.m_lFriendIndex) == false)
				pNode.bNew = true;
		}
		else if (pData.m_sLoveType == 1) //이쪽은 HelpPoint Send 쪽을 위한 것이다.
		{
			if (DataManager.Instance().FindPrvSendHelpPointFriendID(pData.m_lFriendIndex) == false)
				pNode.bNew = true;
		}

		m_pTotalMailList.Add(pNode);
	}

	/// <summary>
	/// Appends up to ADD_COUNT nodes after the current end. For example, a view of 10 with a total
	/// of 14 adds indices 10 to 13.
	/// </summary>
	private void AddViewList()
	{
		int iNowListCount = m_pViewMailList.Count;
		for(int i = iNowListCount ; i < iNowListCount + ADD_COUNT ; ++i)
		{
			if(m_pTotalMailList.Count <= i)
				break;

			m_pViewMailList.Add(m_pTotalMailList[i]);
		}
	}

	/// <summary>
	/// The returned index matches a position in both lists, so callers can pass it to RemoveAt.
	/// </summary>
	public int OnClick(GameObject gs)
	{
		int iIdx = -1;
		int iSubIdx = -1;

		m_pDragPanel.GetButtonByGO(gs, out iIdx, out iSubIdx);
		return iIdx;
	}

	public void Update()
	{
		// The first-setting frame skips the resize; the resize happens on the following frame,
		// with repositioning.
		if(m_bFirstSetting)
		{
			m_bReposition = true;
		}
		else if(m_pDragPanel.GetPanelCount() != m_pViewMailList.Count)
		{
			m_pDragPanel.ResetUICount(m_pViewMailList.Count, true);
			m_pDragPanel.Refresh(m_bReposition);
			m_bReposition = false;
		}

		bool bAdd = false;
		PanelItemInfo pTempItem = null;
		MailNode pNode = null;

		for(int i = 0 ; i < m_pDragPanel.GetPanelCount() ; ++i)
		{
			pTempItem = m_pDragPanel.GetItem(i);

			if(pTempItem == null)
				continue;

			// Only rows clipped into view are filled, so off-screen rows keep their old content
			// until they scroll in.
			if(m_pDragPanel.IsClipIn(pTempItem.pPanelRootObj) == true)
			{
				if(m_pViewMailList.Count <= i) continue;

				pNode = m_pViewMailList[i];

				// bSettingUI stops a row from being refilled every frame. Clear and RemoveAt reset
				// it to force a rewrite.
				if(pNode != null && pTempItem.pHideObj.gameObject.activeSelf == true && pTempItem.bSettingUI == false)
				{
					SetInfo(m_pMailUI, pTempItem, pNode);
					pTempItem.bSettingUI = true;

					// Filling the last viewed row means the list has scrolled to its end, so the
					// next batch is appended.
					if(i == m_pViewMailList.Count - 1)
						bAdd = true;
				}
			}
		}

		if(bAdd || m_bFirstSetting)
		{
			AddViewList();
			m_bFirstSetting = false;
		}
		
		m_pDragPanel.Update();
	}

	/// <summary>
	/// Fills one attachment button: the quantity label, the frame sprite chosen by item group, the
	/// rarity sprite and the icon texture. The texture is stored in slot iIdx of pPanelItem.
	/// </summary>
	public void SetIcon(PanelItemInfo pPanelItem, int iIdx, UIButton pBtn, ItemBase pData, int iItemCount)
	{
		UILabel[] pLabelList = pBtn.gameObject.GetComponentsInChildren<UILabel>(true);
		UISprite[] pSpriteList = pBtn.gameObject.GetComponentsInChildren<UISprite>(true);
		UITexture[] pTextureList = pBtn.gameObject.GetComponentsInChildren<UITexture>(true);
		UIButton[] pButtonList = pBtn.gameObject.GetComponentsInChildren<UIButton>(true);

        ItemUpgradeRequirementData pSource = null;

		ItemEquipData pEquip = null;
		CharacterData pCharData = null;
		ItemEtcData pEtcData = null;
		
		if(pData == null)
		{
			Debug.Log("ListPanelMail.SetIcon() NoItem");
		}
		else
		{
			pSource = pData as ItemUpgradeRequirementData;
			pEquip = pData as ItemEquipData; 
			pCharData = pData as CharacterData;		
			pEtcData = pData as ItemEtcData;
		}

		for(int i = 0 ; i < pLabelList.Length ; ++i)
		{
			if(pLabelList[i].name == "QuantityLabel")
			{
				// Quantity is blank for no data, a zero count, group 3, or group 1 with a count of
				// 999 or more. Item 2004 shows the bare number; all others show "x" first, so 5
				// becomes "x5".
				if(pData == null || iItemCount == 0 || pData.iItemGroup == 3 )
				{
					pLabelList[i].text = "";
				}
				else if(pData.iItemGroup == 1 && iItemCount >= 999)
				{
					pLabelList[i].text = "";
				}
				else if (pData.iID == 2004)
				{
					pLabelList[i].text = "" + iItemCount;
				}
				else
				{
					pLabelList[i].text = "x" + iItemCount;
				}
			}
			else if(pLabelList[i].name == "EnhanceLabel")
			{
				pLabelList[i].text = "";
				pLabelList[i].gameObject.SetActive(false);
			}
		}

		for(int i = 0 ; i < pSpriteList.Length ; ++i)
		{
            if (pSpriteList[i].name == "BoxSprite")
            {
                if(pData != null)
                {
                    pSpriteList[i].gameObject.SetActive(true);
                    // Group 4 uses the requirement grade, group 3 the equip rarity, group 2 the
                    // etc rarity (0 maps to SourceIcon1), and group 1 picks CharIcon or HeroIcon
                    // by count. Other groups show the sprite with its name unchanged.
                    if (pData.iItemGroup == 4)
                    {
                        if (pSource != null)
                        {
                            pSpriteList[i].spriteName = "SourceIcon" + DataManager.Instance().GetGradeIconIndex(pSource.iGrade);
                        }
                        else
                        {
                            pSpriteList[i].spriteName = "SourceIcon1";
                        }
                    }
                    else if (pData.iItemGroup == 3)
                    {
                        if (pEquip != null)
                        {
                            pSpriteList[i].spriteName = "EquipIcon" + DataManager.Instance().GetGradeIconIndex(pEquip.iRare);
                        }
                        else
                        {
                            pSpriteList[i].spriteName = "EquipIcon1";
                        }
                    }
                    else if (pData.iItemGroup == 2)
                    {
                        if (pEtcData != null)
                        {                           
                            if (pEtcData.iRare == 0)
                            {
                                pSpriteList[i].spriteName = "SourceIcon1";      
                            }
                            else
                            {
                                pSpriteList[i].spriteName = "SourceIcon" + DataManager.Instance().GetGradeIconIndex(pEtcData.iRare);
                            }
                        }
                        else
                        {
                            pSpriteList[i].spriteName = "SourceIcon1";
                        }
                    }
                    else if (pData.iItemGroup == 1)
                    {
                        if (iItemCount < 999)
                        {
                            pSpriteList[i].spriteName = "CharIcon";
                        }
                        else
                        {
                            pSpriteList[i].spriteName = "HeroIcon";
                        }
                    }
                }
                else
                {
                    pSpriteList[i].gameObject.SetActive(false);
                }
            }
			else if(pSpriteList[i].name == "RareImg")
			{
				if(pData != null)
				{
					if(pData.iItemGroup == 1 && iItemCount >= 999)
					{
						int iStartRare = 1;
						if(pCharData != null)
						    iStartRare = pCharData.iStartRare;
						
						pSpriteList[i].gameObject.SetActive(true);
						// Width grows by 16 units per starting rarity, so rarity 3 gives 48. Data
						// that is not CharacterData counts as rarity 1.
						pSpriteList[i].transform.localScale = new Vector3(16 * iStartRare, 16, 1.0f);
					}
					else
					{
						pSpriteList[i].gameObject.SetActive(false);
					}				
				}
				else
				{
					pSpriteList[i].gameObject.SetActive(false);
				}
			}
		}

		for(int i = 0 ; i < pTextureList.Length ; ++i)
		{
			if(pTextureList[i].name == "ItemCard")
			{
				if(pData != null)
				{
					// The icon file name is cached per slot and its texture looked up; when the
					// texture is missing, the widget is hidden.
					pPanelItem.strIconID[iIdx] = pData.GetIconFileName(false, true, 1);
					UITextureInfo pTex = UIManager.Instance().GetUITex(pPanelItem.strIconID[iIdx]);

					if(pTex != null)
					{
						pPanelItem.bIconLoad[iIdx] = true;
						pPanelItem.pIconTexture[iIdx] = pTextureList[i];
						pPanelItem.pIconTexture[iIdx].m_OriginColor = Color.white;
						pPanelItem.pIconTexture[iIdx].SetCustomTexture(pTex);
						if(pData.iItemGroup == 1 && iItemCount >= 999)
						{
							pPanelItem.pIconTexture[0].gameObject.transform.localPosition = new Vector3 (0.0f, 4.0f, 0.0f); //hero MIN4 MAX24
						}
						else
						{
							pPanelItem.pIconTexture[0].gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f); //source MIN0 MAX20
						}
					}
					else
					{
						pTextureList[i].gameObject.SetActive(false);
					}
				}
				else
				{
					pTextureList[i].gameObject.SetActive(false);
				}
			}
		}

		// A loaded icon whose object is inactive gets one direct Update call.
		if(pPanelItem.pIconTexture[iIdx] != null && pPanelItem.pIconTexture[iIdx].gameObject.activeSelf == false
		   && pPanelItem.bIconLoad[iIdx] == true)
		{
			pPanelItem.pIconTexture[iIdx].Update();
		}
	}

	/// <summary>
	/// Writes one node into one row: title, message and remaining time labels, the new mark, the
	/// sender sprite, the attachment buttons and the visibility of the remaining time object.
	/// </summary>
	public void SetInfo(UIBase pUi, PanelItemInfo pPanelItem, MailNode pNode)
	{
		UILabel[] pLabelList = pPanelItem.pPanelRootObj.GetComponentsInChildren<UILabel>(true);
		UISprite[] pSpriteList = pPanelItem.pPanelRootObj.GetComponentsInChildren<UISprite>(true);
		UIButton[] pButtonList = pPanelItem.pPanelRootObj.GetComponentsInChildren<UIButton>(true);

		for(int i = 0 ; i < pLabelList.Length ; ++i)
		{
			if(pLabelList[i].name == "MailTitleLabel")
			{
				// An inline color code is placed before the nickname inside the brackets.
				pLabelList[i].text = "[" + "[ffffff]" + pNode.sNickName + "]";
			}
			else if(pLabelList[i].name == "MailContentLabel")
			{
				pLabelList[i].text = pNode.sText;
			}
			else if(pLabelList[i].name == "RemainLabel")
			{
				pLabelList[i].text = pNode.sRemainTime;
			}
		}

		for(int i = 0 ; i < pSpriteList.Length ; ++i)
		{
			if(pSpriteList[i].name == "NewImg")
			{
				pSpriteList[i].gameObject.SetActive(pNode.bNew);
			}
			else if(pSpriteList[i].name == "ChaSprite")
			{
				string strSpr = string.Empty;
				strSpr = DataManager.Instance().FindPostNicknameSpr(pNode.sNickNameID);
				// The sprite is replaced only when the sender key maps to a sprite name.
				if(string.IsNullOrEmpty(strSpr) == false)
					pSpriteList[i].spriteName = strSpr;
			}
		}
				
		ItemBase pItem = null;
		
		for(int i = 0 ; i < pButtonList.Length ; ++i)
		{
			// Buttons named Item1 to Item9 map to slot j (digit minus one). A button named just
			// "Item" maps to slot 0 and ends the scan. Each matched button is hidden first and
			// shown only when its slot has item data and pUi is set.
			for(int j = 0 ; j < 9 ; ++j)
			{
				if(pButtonList[i].name == "Item" + (j+1) ||
				   pButtonList[i].name == "Item")
				{
					pButtonList[i].gameObject.SetActive(false);
					
					if(j < pNode.iCount)
					{
						pItem = DataManager.Instance().GetItemData(pNode.iItemID[j]);
						if(pItem != null && pUi != null)
						{
							pButtonList[i].gameObject.SetActive(true);
							SetIcon(pPanelItem, j, pButtonList[i], pItem, pNode.iNumber[j]);
							pUi.SetIconTip(pItem.iID, pButtonList[i].gameObject, pNode.iNumber[j], 0.5f);
						}
					}

					break;
				}
			}

			if(pButtonList[i].name == "Item")
				break;
		}

		// Only the first "Remain" object is toggled, and only when its state differs from
		// m_bShowRemainTime.
		Transform[] aList = pPanelItem.pPanelRootObj.GetComponentsInChildren<Transform>(true);
		for(int i = 0 ; i < aList.Length ; ++i)
		{
			if(aList[i].name == "Remain")
			{
				if(m_bShowRemainTime == true)
				{
					if(aList[i].gameObject.activeSelf == false)
						aList[i].gameObject.SetActive(true);
				}
				else
				{
					if(aList[i].gameObject.activeSelf == true)
						aList[i].gameObject.SetActive(false);
				}
				break;
			}
		}
	}
}

/// <summary>
/// Holds one friend point entry for RefreshFriend. m_sLoveType picks the text and the seen-ID set,
/// and m_sLoveNumber becomes the attachment count.
/// </summary>
public class UIMailFriendPoint
{
	public string m_Name;
	public long m_lFriendIndex;
	public int m_sLoveType;
	public int m_sLoveNumber;

	public UIMailFriendPoint(string Name, long lFriendIndex, int sLoveType, int sLoveNumber)
	{
		m_Name = Name;
		m_lFriendIndex = lFriendIndex;
		m_sLoveType = sLoveType;
		m_sLoveNumber = sLoveNumber;
	}
}
