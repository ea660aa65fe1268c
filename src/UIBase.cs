using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of every screen. A screen is a plain object that UIManager creates with new, binds to its
/// instantiated prefab root (SetParentUI) and then drives: Create, PostCreate, Update while
/// active, CloseUI on the back key and Release before the root is destroyed. Clicks, presses and
/// checkbox changes come from UIManager for the screen whose root the widget sits under.
/// </summary>
public class UIBase
{
	protected GameObject m_pParent = null;
	public string m_strUIPanelName = string.Empty;
	public float m_fCameraDepth = 0.0f;
	public bool m_bWaitServer = false;
	public bool m_bHideStart = false;

	public GameObject m_pTipNormal = null;
	public GameObject m_pTipLarge = null;
	public GameObject m_pButtonTipSkill = null;

	protected GameObject m_pTipParentAnchor = null;

	public UIBase()
	{
	}

	//Lifecycle--------------------------------------------------------
	public virtual void Create()
	{
	}

	/// <summary>
	/// Runs after UIManager has wired the buttons of the root. Every tooltip holder of the panel
	/// gets this screen as its owner, because the tip panels belong to the screen.
	/// </summary>
	public virtual void PostCreate()
	{
		if (m_pParent == null)
		{
			return;
		}
		UITip[] pTips = m_pParent.GetComponentsInChildren<UITip>(true);
		for (int i = 0; i < pTips.Length; i++)
		{
			if (pTips[i] != null)
			{
				pTips[i].SetParent(this);
			}
		}
	}

	public virtual void InitUI()
	{
	}

	/// <summary>
	/// Called each frame while the screen is active. Returning false stops the frame's pass over
	/// the remaining screens (a screen that removed itself must return false).
	/// </summary>
	public virtual bool Update()
	{
		return true;
	}

	public virtual void Release()
	{
	}

	/// <summary>
	/// Back key on the topmost screen. The base neither hides nor removes; screens that close on
	/// the back key override it.
	/// </summary>
	public virtual bool CloseUI()
	{
		return true;
	}

	public virtual bool IsPossibleClose()
	{
		return true;
	}

	public virtual void SetActive(bool bActive)
	{
		if (m_pParent == null)
		{
			return;
		}
		if (m_pParent.activeSelf != bActive)
		{
			m_pParent.SetActive(bActive);
		}
	}

	public bool GetActive()
	{
		if (m_pParent == null)
		{
			return false;
		}
		return m_pParent.activeSelf;
	}

	public GameObject GetParentUI()
	{
		return m_pParent;
	}

	public void SetParentUI(GameObject pObj)
	{
		m_pParent = pObj;
	}

	public Transform GetRootTransform()
	{
		if (m_pParent == null)
		{
			return null;
		}
		return m_pParent.transform.root;
	}

	//Input------------------------------------------------------------
	public virtual void OnClick(GameObject gs)
	{
	}

	public virtual void OnPress(GameObject gs)
	{
	}

	public virtual void OnRelease(GameObject gs)
	{
	}

	public virtual void OnMouseOver(GameObject gs)
	{
	}

	public virtual void OnMouseOut(GameObject gs)
	{
	}

	public virtual void OnActivate(GameObject gs)
	{
	}

	public virtual void OnSelect(string selString)
	{
	}

	//Engine forwards----------------------------------------------------
	public static void print(object message)
	{
		Debug.Log(message);
	}

	public static void Destroy(Object obj)
	{
		Object.Destroy(obj);
	}

	public static void Destroy(Object obj, float t)
	{
		Object.Destroy(obj, t);
	}

	public static Object Instantiate(Object original)
	{
		return Object.Instantiate(original);
	}

	//Widget helpers-----------------------------------------------------
	public void SetActive(GameObject go, bool bActive)
	{
		if (go == null)
		{
			return;
		}
		if (go.activeSelf != bActive)
		{
			go.SetActive(bActive);
		}
	}

	public void SetActive(Component c, bool bActive)
	{
		if (c == null)
		{
			return;
		}
		SetActive(c.gameObject, bActive);
	}

	public void SetEnabled(UIButton btn, bool bEnable, bool bChangeColor = false)
	{
		if (btn == null)
		{
			return;
		}
		btn.isEnabled = bEnable;
		BoxCollider pCollider = btn.GetComponent<BoxCollider>();
		if (pCollider != null)
		{
			pCollider.enabled = bEnable;
		}
		if (bChangeColor)
		{
			// A disabled button is greyed by tinting every widget under it.
			Color pColor = bEnable ? Color.white : Color.gray;
			UIWidget[] pWidgets = btn.GetComponentsInChildren<UIWidget>(true);
			for (int i = 0; i < pWidgets.Length; i++)
			{
				pWidgets[i].color = pColor;
			}
		}
	}

	public void SetColor(UIWidget w, Color c)
	{
		if (w == null)
		{
			return;
		}
		w.color = c;
	}

	public void SetColor(UIButton b, Color c)
	{
		if (b == null)
		{
			return;
		}
		b.defaultColor = c;
		UIWidget[] pWidgets = b.GetComponentsInChildren<UIWidget>(true);
		for (int i = 0; i < pWidgets.Length; i++)
		{
			pWidgets[i].color = c;
		}
	}

	public void SetXY(UIButton btn, float x, float y)
	{
		if (btn == null)
		{
			return;
		}
		SetXY(btn.gameObject, x, y);
	}

	public void SetXY(Object o, float x, float y)
	{
		GameObject go = o as GameObject;
		if (go == null)
		{
			Component c = o as Component;
			if (c != null)
			{
				go = c.gameObject;
			}
		}
		SetXY(go, x, y);
	}

	public static void SetXY(GameObject go, float x, float y)
	{
		if (go == null)
		{
			return;
		}
		Vector3 vPos = go.transform.localPosition;
		go.transform.localPosition = new Vector3(x, y, vPos.z);
	}

	public static void SetZoom(GameObject go, float x, float y, float z)
	{
		if (go == null)
		{
			return;
		}
		go.transform.localScale = new Vector3(x, y, z);
	}

	/// <summary>
	/// The number after strPrefix in a child's name ("MaterialItem3" gives 3), -1 when the name is
	/// not strPrefix and a number.
	/// </summary>
	public static int GetNameIndex(string strName, string strPrefix)
	{
		int iIndex = 0;
		if (!strName.StartsWith(strPrefix) || !int.TryParse(strName.Substring(strPrefix.Length), out iIndex))
		{
			return -1;
		}
		return iIndex;
	}

	/// <summary>
	/// The top bar shows the currencies again after a reply changed them.
	/// </summary>
	public void RefreshTopPoint()
	{
		AllBGUI pBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
		if (pBG != null)
		{
			pBG.RefreshPoint();
		}
	}

	/// <summary>
	/// Position of go relative to the ancestor named strRootName: the local positions from go up
	/// to (not including) that ancestor, scaled by the parents in between.
	/// </summary>
	public Vector3 GetUIPos(GameObject go, string strRootName)
	{
		Vector3 vPos = Vector3.zero;
		if (go == null)
		{
			return vPos;
		}
		Transform pTrans = go.transform;
		while (pTrans != null && pTrans.name != strRootName)
		{
			Vector3 vLocal = pTrans.localPosition;
			Transform pUp = pTrans.parent;
			if (pUp != null && pUp.name != strRootName)
			{
				Vector3 vScale = pUp.localScale;
				vPos = new Vector3(vPos.x * vScale.x, vPos.y * vScale.y, vPos.z * vScale.z);
			}
			vPos += vLocal;
			pTrans = pUp;
		}
		return vPos;
	}

	/// <summary>
	/// Position of go in the panel root's space (every local position up to the root).
	/// </summary>
	public Vector3 GetAbsoluteXY(GameObject go)
	{
		Vector3 vPos = Vector3.zero;
		if (go == null)
		{
			return vPos;
		}
		Transform pTrans = go.transform;
		while (pTrans != null && pTrans.parent != null)
		{
			vPos += pTrans.localPosition;
			pTrans = pTrans.parent;
		}
		return vPos;
	}

	public void SetParent(GameObject child, GameObject parent)
	{
		if (child == null)
		{
			return;
		}
		Vector3 vPos = child.transform.localPosition;
		Vector3 vScale = child.transform.localScale;
		child.transform.parent = (parent != null) ? parent.transform : null;
		child.transform.localPosition = vPos;
		child.transform.localScale = vScale;
		if (parent != null)
		{
			child.layer = parent.layer;
		}
	}

	public GameObject CopyObject(GameObject src, GameObject parent)
	{
		if (src == null)
		{
			return null;
		}
		GameObject pObj = Object.Instantiate(src);
		if (pObj == null)
		{
			return null;
		}
		pObj.name = src.name;
		SetParent(pObj, parent);
		pObj.transform.localPosition = src.transform.localPosition;
		pObj.transform.localScale = src.transform.localScale;
		pObj.transform.localRotation = src.transform.localRotation;
		return pObj;
	}

	public UIButton CopyButton(UIButton src, GameObject parent)
	{
		if (src == null)
		{
			return null;
		}
		GameObject pObj = CopyObject(src.gameObject, parent);
		if (pObj == null)
		{
			return null;
		}
		// The copy is wired like the buttons of the prefab so its clicks reach UIManager.
		UIManager.Instance().SettingUIPannel(pObj);
		return pObj.GetComponent<UIButton>();
	}

	public void RefreshUIPanels()
	{
		if (m_pParent == null)
		{
			return;
		}
		UIPanel[] pPanels = m_pParent.GetComponentsInChildren<UIPanel>(true);
		for (int i = 0; i < pPanels.Length; i++)
		{
			pPanels[i].Refresh();
		}
	}

	/// <summary>
	/// Shows or hides the child named strChildName of go (the "new" badge of a button).
	/// </summary>
	public void SetNewIcon(GameObject go, string strChildName, bool bShow)
	{
		if (go == null)
		{
			return;
		}
		Transform[] pTrans = go.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < pTrans.Length; i++)
		{
			if (pTrans[i].name == strChildName)
			{
				SetActive(pTrans[i].gameObject, bShow);
			}
		}
	}

	/// <summary>
	/// Writes iPower into digit sprites, most significant first; sprites past the digit count are
	/// hidden.
	/// </summary>
	public void SetPowerLabel(UISprite[] pNumberSprites, int iPower)
	{
		if (pNumberSprites == null || iPower < 0)
		{
			return;
		}
		int iMax = pNumberSprites.Length;
		int iDigit = 1;
		int iRange = 10;
		while (iDigit < iMax && iPower >= iRange)
		{
			iDigit++;
			iRange *= 10;
		}
		for (int i = 0; i < iMax; i++)
		{
			if (pNumberSprites[i] == null)
			{
				continue;
			}
			pNumberSprites[i].gameObject.SetActive(i < iDigit);
		}
		for (int i = iDigit - 1; i >= 0; i--)
		{
			if (pNumberSprites[i] != null)
			{
				pNumberSprites[i].bMakePixelPerfect = true;
				pNumberSprites[i].spriteName = (iPower % 10).ToString();
			}
			iPower /= 10;
		}
	}

	/// <summary>
	/// Puts pLabel's text and the following lines into pExpandLabels: the first line stays on
	/// pLabel, each further line goes to the next expand label, and unused labels are hidden.
	/// </summary>
	public void SettingLabelLines(UILabel pLabel, List<UILabel> pExpandLabels, List<string> lines)
	{
		if (lines == null)
		{
			return;
		}
		if (pLabel != null)
		{
			pLabel.text = (lines.Count > 0) ? lines[0] : string.Empty;
		}
		if (pExpandLabels == null)
		{
			return;
		}
		for (int i = 0; i < pExpandLabels.Count; i++)
		{
			if (pExpandLabels[i] == null)
			{
				continue;
			}
			if (i + 1 < lines.Count)
			{
				pExpandLabels[i].text = lines[i + 1];
				SetActive(pExpandLabels[i], true);
			}
			else
			{
				pExpandLabels[i].text = string.Empty;
				SetActive(pExpandLabels[i], false);
			}
		}
	}

	/// <summary>
	/// Language art: sprite names carry a suffix per language (_kor, _eng, _jpn, _twn, _tha).
	/// </summary>
	public void SpriteNameLocalLanguage(UISprite pSprite)
	{
		if (pSprite == null || string.IsNullOrEmpty(pSprite.spriteName))
		{
			return;
		}
		string strSuffix = "_eng";
		switch (DataManager.Instance().m_eLanguageType)
		{
		case ELanguageType.ELanguageType_Korea:
			strSuffix = "_kor";
			break;
		case ELanguageType.ELanguageType_Japan:
			strSuffix = "_jpn";
			break;
		case ELanguageType.ELanguageType_Taiwan:
			strSuffix = "_twn";
			break;
		case ELanguageType.ELanguageType_Thailand:
			strSuffix = "_tha";
			break;
		}
		string strName = pSprite.spriteName;
		string[] pSuffixes = { "_kor", "_eng", "_jpn", "_twn", "_tha" };
		for (int i = 0; i < pSuffixes.Length; i++)
		{
			if (strName.EndsWith(pSuffixes[i]))
			{
				strName = strName.Substring(0, strName.Length - pSuffixes[i].Length);
				break;
			}
		}
		pSprite.spriteName = strName + strSuffix;
	}

	//Progress-----------------------------------------------------------
	public void SetProgress(bool bLevelUp, UISprite pSprite, float fWidth, float fHeight, float fPercent, bool bSmooth, float fSpeed = 0.01f)
	{
		if (pSprite == null)
		{
			return;
		}
		UIProgress pProgress = pSprite.gameObject.GetComponent<UIProgress>();
		if (pProgress == null)
		{
			pProgress = pSprite.gameObject.AddComponent<UIProgress>();
		}
		pProgress.SetPosition(bLevelUp, pSprite, fWidth, fHeight, fPercent, bSmooth, fSpeed);
	}

	/// <summary>
	/// Hero EXP bar: the fraction of the current level reached; with bSmooth the bar runs from the
	/// before state over each gained level to the new one.
	/// </summary>
	public void SetCharExpProgress(UISprite pSprite, float fWidth, int iBeforeLv, int iBeforeExp, int iLv, int iExp, bool bSmooth)
	{
		if (pSprite == null)
		{
			return;
		}
		float fHeight = pSprite.transform.localScale.y;
		float fPercent = GetCharExpPercent(iLv, iExp);
		if (bSmooth && iLv > iBeforeLv)
		{
			// Each level gained is one full pass of the bar (UIProgress wraps above 1).
			fPercent += (iLv - iBeforeLv);
		}
		SetProgress(iLv > iBeforeLv, pSprite, fWidth, fHeight, fPercent, bSmooth);
	}

	protected float GetCharExpPercent(int iLv, int iExp)
	{
		// Hero exp is cumulative: the level's share runs from its begin exp to its next exp.
		CharacterExpData pData = DataManager.Instance().GetCharacterExpData(iLv);
		if (pData == null || pData.iNextExp <= pData.iBeginExp)
		{
			return 1.0f;
		}
		float fPercent = (float)(iExp - pData.iBeginExp) / (pData.iNextExp - pData.iBeginExp);
		return Mathf.Clamp01(fPercent);
	}

	//Tooltips-----------------------------------------------------------
	internal UITip GetTipComponent(GameObject go)
	{
		if (go == null)
		{
			return null;
		}
		UITip pTip = go.GetComponent<UITip>();
		if (pTip == null)
		{
			pTip = go.AddComponent<UITip>();
		}
		pTip.SetParent(this);
		pTip.m_pObject = go;
		return pTip;
	}

	public void SetTip(string strObjName, string strName, string strDesc, float fx = 0, float fy = 0, float fDelay = 0.5f)
	{
		if (m_pParent == null)
		{
			return;
		}
		Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < pTrans.Length; i++)
		{
			if (pTrans[i].name == strObjName)
			{
				SetTip(pTrans[i].gameObject, strName, strDesc, fx, fy, fDelay);
				return;
			}
		}
	}

	public void SetTip(GameObject go, string strName, string strDesc, float fx = 0, float fy = 0, float fDelay = 0.5f)
	{
		UITip pTip = GetTipComponent(go);
		if (pTip == null)
		{
			return;
		}
		pTip.m_iType = UITip.TYPE_HELP;
		pTip.m_sName = strName;
		pTip.m_sDesc = strDesc;
		pTip.m_sTime = string.Empty;
		pTip.m_fx = fx;
		pTip.m_fy = fy;
		pTip.m_fTipDelay = fDelay;
	}

	public void SetTip(GameObject go, SkillData pSkill, int iLevel, int ix, int iy, float fDelay)
	{
		if (pSkill == null)
		{
			return;
		}
		UITip pTip = GetTipComponent(go);
		if (pTip == null)
		{
			return;
		}
		pTip.m_iType = UITip.TYPE_SKILL;
		pTip.m_sName = pSkill.pSkillName + " Lv." + iLevel;
		pTip.m_sDesc = pSkill.pSkillDesc;
		pTip.m_sTime = string.Empty;
		pTip.m_fx = ix;
		pTip.m_fy = iy;
		pTip.m_fTipDelay = fDelay;
	}

	public void SetIconTip(int iTID, GameObject go, int iCount = 0, float fDelay = 0.5f)
	{
		ItemBase pItem = DataManager.Instance().GetItemData(iTID);
		if (pItem == null)
		{
			return;
		}
		UITip pTip = GetTipComponent(go);
		if (pTip == null)
		{
			return;
		}
		pTip.m_iType = UITip.TYPE_ITEM;
		pTip.m_sName = pItem.pItemName;
		pTip.m_sDesc = pItem.pItemDescription;
		pTip.m_sTime = (iCount > 0) ? ("x" + iCount) : string.Empty;
		pTip.m_fTipDelay = fDelay;
	}

	public void SetTipParentAnchor(GameObject go)
	{
		m_pTipParentAnchor = go;
	}

	public bool IsTip()
	{
		return UITip.IsVisible();
	}

	//Icons--------------------------------------------------------------
	public void SetIconUI(int iTID, GameObject go, int iLevel = 0, int iGrade = 0, int iRare = 0, int iCount = 0, int iCountType = 0, object pExtra = null, float fScale = 1.0f, bool bFlag = false, float fFontSize = 0.0f)
	{
		ItemBase pItem = DataManager.Instance().GetItemData(iTID);
		SetIconUI(pItem, go, iLevel, iGrade, iRare, iCount, iCountType, pExtra, fScale, bFlag, fFontSize);
	}

	/// <summary>
	/// Fills an item or hero icon under go: the "ItemCard" texture, the "BoxSprite" frame, the
	/// "RareImg" star bar, "QuantityLabel" (iCountType 1 writes "x" + count) and "EnhanceLabel".
	/// </summary>
	public void SetIconUI(ItemBase pItem, GameObject go, int iLevel = 0, int iGrade = 0, int iRare = 0, int iCount = 0, int iCountType = 0, object pExtra = null, float fScale = 1.0f, bool bFlag = false, float fFontSize = 0.0f)
	{
		if (go == null || pItem == null)
		{
			return;
		}
		CharacterData pChar = pItem as CharacterData;
		bool bHero = (pChar != null && bFlag);

		UITexture[] pTextures = go.GetComponentsInChildren<UITexture>(true);
		for (int i = 0; i < pTextures.Length; i++)
		{
			if (pTextures[i].name != "ItemCard")
			{
				continue;
			}
			UITextureInfo pTex = UIManager.Instance().GetUITex(pItem.GetIconFileName(false, !bHero, 1));
			pTextures[i].m_OriginColor = (pTex != null && pTex.IsLoad()) ? Color.white : Color.clear;
			pTextures[i].SetCustomTexture(pTex);
			SetActive(pTextures[i], true);
		}

		UISprite[] pSprites = go.GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < pSprites.Length; i++)
		{
			if (pSprites[i].name == "BoxSprite")
			{
				if (pChar != null)
				{
					pSprites[i].spriteName = bHero ? "HeroIcon" : "CharIcon";
				}
				else if (pItem.iItemGroup == ITEM_GROUP.EQUIP)
				{
					pSprites[i].spriteName = "EquipIcon" + DataManager.Instance().GetGradeIconIndex(iRare > 0 ? iRare : 1);
				}
				else
				{
					pSprites[i].spriteName = "SourceIcon" + DataManager.Instance().GetGradeIconIndex(iGrade > 0 ? iGrade : 1);
				}
			}
			else if (pSprites[i].name == "RareImg")
			{
				int iStar = iRare;
				if (pChar != null && iStar == 0)
				{
					iStar = pChar.iStartRare;
				}
				if (pChar != null && iStar > 0)
				{
					pSprites[i].gameObject.SetActive(true);
					pSprites[i].transform.localScale = new Vector3(16 * iStar, 16, 1);
				}
				else
				{
					pSprites[i].gameObject.SetActive(false);
				}
			}
		}

		UILabel[] pLabels = go.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			if (pLabels[i].name == "QuantityLabel")
			{
				if (iCount <= 0)
				{
					pLabels[i].text = string.Empty;
				}
				else if (iCountType == 1)
				{
					pLabels[i].text = "x" + iCount;
				}
				else
				{
					pLabels[i].text = string.Empty + iCount;
				}
				if (fFontSize > 0.0f)
				{
					pLabels[i].transform.localScale = new Vector3(fFontSize, fFontSize, 1.0f);
				}
			}
			else if (pLabels[i].name == "EnhanceLabel")
			{
				pLabels[i].text = (iLevel > 0 && pItem.iItemGroup == ITEM_GROUP.EQUIP) ? ("+" + iLevel) : string.Empty;
			}
			else if (pLabels[i].name == "LevelLabel" && pChar != null)
			{
				pLabels[i].text = (iLevel > 0) ? ("Lv." + iLevel) : string.Empty;
			}
		}

		if (fScale != 1.0f)
		{
			go.transform.localScale = new Vector3(fScale, fScale, 1.0f);
		}
	}

	/// <summary>
	/// A party slot button of a player: the hero icon with level, rarity and, with bShowHP, the
	/// hp/sp bars ("HpBar", "SpBar") of modes that carry hp over (conquest, guild war).
	/// </summary>
	public void SetUnitSlot(GameObject go, DB_CHARACTER_DATA pData, int iHP, int iSP, bool bShowHP)
	{
		if (go == null)
		{
			return;
		}
		if (pData.m_TID <= 0)
		{
			SetUnitSlotEmpty(go);
			return;
		}
		SetUnitIcon(go, pData.m_TID, pData.m_Level, pData.m_Grade, pData.m_Rare, pData.m_CostumeTID);
		UISprite[] pSprites = go.GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < pSprites.Length; i++)
		{
			if (pSprites[i].name == "HpBar" || pSprites[i].name == "SpBar")
			{
				SetActive(pSprites[i], bShowHP);
				if (bShowHP)
				{
					int iValue = (pSprites[i].name == "HpBar") ? iHP : iSP;
					pSprites[i].fillAmount = Mathf.Clamp01(iValue / 100.0f);
				}
			}
		}
	}

	public void SetUnitSlot(EPlaySlotType eType, GameObject go, JCItemCharacter pChar, bool bBan = false)
	{
		if (go == null)
		{
			return;
		}
		if (pChar == null)
		{
			SetUnitSlotEmpty(go);
			return;
		}
		SetUnitIcon(go, pChar.m_TID, pChar.m_Level, pChar.m_Grade, pChar.m_Rare, pChar.m_CostumeTID);
		SetNewIcon(go, "BanSprite", bBan);
		if (eType == EPlaySlotType.EPlaySlotType_Conquest)
		{
			UISprite[] pSprites = go.GetComponentsInChildren<UISprite>(true);
			for (int i = 0; i < pSprites.Length; i++)
			{
				if (pSprites[i].name == "HpBar")
				{
					pSprites[i].fillAmount = Mathf.Clamp01(pChar.m_ConquestHP / 100.0f);
				}
				else if (pSprites[i].name == "SpBar")
				{
					pSprites[i].fillAmount = Mathf.Clamp01(pChar.m_ConquestSP / 100.0f);
				}
			}
		}
	}

	/// <summary>
	/// An enemy slot of a stage preview: the boss frame for bosses, the unit icon otherwise.
	/// </summary>
	public void SetEnemySlot(EPlaySlotType eType, GameObject go, int iUnit, int iBoss, int iDisplayID, int iRare, int iGrade, int iLevel, int iHP, int iSP)
	{
		if (go == null)
		{
			return;
		}
		if (iUnit <= 0)
		{
			SetUnitSlotEmpty(go);
			return;
		}
		SetUnitIcon(go, iUnit, iLevel, iGrade, iRare, iDisplayID);
		SetNewIcon(go, "BossSprite", iBoss > 0);
		UISprite[] pSprites = go.GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < pSprites.Length; i++)
		{
			if (pSprites[i].name == "HpBar")
			{
				pSprites[i].fillAmount = Mathf.Clamp01(iHP / 100.0f);
			}
			else if (pSprites[i].name == "SpBar")
			{
				pSprites[i].fillAmount = Mathf.Clamp01(iSP / 100.0f);
			}
		}
	}

	protected void SetUnitSlotEmpty(GameObject go)
	{
		UITexture[] pTextures = go.GetComponentsInChildren<UITexture>(true);
		for (int i = 0; i < pTextures.Length; i++)
		{
			if (pTextures[i].name == "ItemCard")
			{
				SetActive(pTextures[i], false);
			}
		}
		UILabel[] pLabels = go.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			if (pLabels[i].name == "LevelLabel")
			{
				pLabels[i].text = string.Empty;
			}
		}
		UISprite[] pSprites = go.GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < pSprites.Length; i++)
		{
			if (pSprites[i].name == "RareImg")
			{
				SetActive(pSprites[i], false);
			}
		}
	}

	protected void SetUnitIcon(GameObject go, int iTID, int iLevel, int iGrade, int iRare, int iCostume)
	{
		CharacterData pChar = DataManager.Instance().GetItemData(iTID) as CharacterData;
		if (pChar == null)
		{
			SetUnitSlotEmpty(go);
			return;
		}
		int iDisplay = 1;
		ItemBase pCostume = (iCostume > 0) ? DataManager.Instance().GetItemData(iCostume) : null;
		if (pCostume != null)
		{
			iDisplay = pCostume.iIconID % 10;
			if (iDisplay == 0)
			{
				iDisplay = 1;
			}
		}
		UITexture[] pTextures = go.GetComponentsInChildren<UITexture>(true);
		for (int i = 0; i < pTextures.Length; i++)
		{
			if (pTextures[i].name != "ItemCard")
			{
				continue;
			}
			UITextureInfo pTex = UIManager.Instance().GetUITex(pChar.GetIconFileName(false, false, iDisplay));
			pTextures[i].m_OriginColor = (pTex != null && pTex.IsLoad()) ? Color.white : Color.clear;
			pTextures[i].SetCustomTexture(pTex);
			SetActive(pTextures[i], true);
		}
		UILabel[] pLabels = go.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			if (pLabels[i].name == "LevelLabel")
			{
				pLabels[i].text = "Lv." + iLevel;
			}
		}
		UISprite[] pSprites = go.GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < pSprites.Length; i++)
		{
			if (pSprites[i].name == "RareImg")
			{
				int iStar = (iRare > 0) ? iRare : pChar.iStartRare;
				SetActive(pSprites[i], iStar > 0);
				pSprites[i].transform.localScale = new Vector3(16 * iStar, 16, 1);
			}
			else if (pSprites[i].name == "BoxSprite")
			{
				pSprites[i].spriteName = "HeroIcon";
			}
		}
	}
}
