/*
 * Fills and runs the popup shown after a character's grade or rarity goes up. SetCharInfo plays a
 * sound, works out the stats before and after the rise, and fills the level, description, stat
 * labels, cards and frame sprites. It also starts the completion effects. When a rarity rise
 * reaches 4, it picks a costume for that character that is not yet in CharacterInfoUI's previous
 * costume list. Update then shows it in the new-skin panel about 0.3 seconds later. Each button
 * closes the popup through CloseUI and then hands off to CharacterInfoUI, which is looked up by
 * name each time.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterEnhanceUI : UIBase
{
    /// <summary>
    /// Set only by SetNewSkinPanel when it finds the panel, so being non-null means a new skin was
    /// shown. OnClick and Update both check it.
    /// </summary>
    private UIPanel m_pPanelNewCostume;
    private JCItemCharacter m_pServer;
    /// <summary>
    /// The costume chosen in SetCharInfo, later given to SetNewSkinPanel and, on EquipButton, to
    /// ChangeCostume.
    /// </summary>
    private ItemCostumeData m_pGetCostume;
    private UI2DEffect m_pBackEffect;
    private UI2DEffect m_pEffect;
    /// <summary>
    /// Created the first time SetNewSkinPanel runs; CloseUI destroys it and sets it back to null.
    /// </summary>
    private UI2DEffect m_pEffectCostume;

    /// <summary>
    /// Set together with m_fTimerNew by SetCharInfo; Update clears it once the delay has passed.
    /// </summary>
    private bool m_bNewCostumeMode;

    private float m_fTimerNew;

    /// <summary>
    /// Stats after the rise, filled by SetOriginStat. It is read at status type minus one, so types
    /// 1 to 9 fit its nine slots.
    /// </summary>
    private int[] m_UpStat = new int[9];
    /// <summary>
    /// Stats before the rise, computed with the raised grade or rarity lowered by one.
    /// </summary>
    private int[] m_OriginStat = new int[9];

    public CharacterEnhanceUI()
    {
    }

	public override void Create()
	{
		base.Create();

        // Placed relative to the parent's local position, so it sits 175 units lower after
        // Get2DEffectPosY maps the offset.
        m_pBackEffect = UIManager.Instance().Create2DEffect("FxBack", true);
        UIManager.Instance().SetUI2DEffectPos(m_pBackEffect, new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(0), m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(-175), 1));
	}

	public override bool Update()
	{
        // Waits more than 0.3 seconds of Time.time after SetCharInfo chose a costume. Clearing the
        // flag first makes the panel get built only once.
        if (m_bNewCostumeMode && Time.time - m_fTimerNew > 0.3f)
        {
            m_bNewCostumeMode = false;
            SetNewSkinPanel(m_pGetCostume);
        }

        // The new-skin effect is moved every frame so it keeps following the parent's position,
        // offset 444 along x.
        if (m_pPanelNewCostume != null)
        {
            if (m_pEffectCostume != null)
            {
                if (m_pEffectCostume.m_pEffect != null)
                {
                    UIManager.Instance().SetUI2DEffectPos(m_pEffectCostume, new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(444), m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(0), 1));
                }
            }
        }

		return true;
	}

    public override void OnClick(GameObject gs)
    {
        // Closes first, then refreshes the costume panel only if the info UI is on tab 3. If a new
        // skin was shown, it also marks the skin as new there.
        if (gs.name == "ConfirmButton")
        {
            CloseUI();
            CharacterInfoUI pInfoUI = UIManager.Instance().GetUI("CharacterInfoUI") as CharacterInfoUI;
            if (pInfoUI != null)
            {
                if (pInfoUI.m_iTabIndex == 3)
                    pInfoUI.RefreshCostumePanel(true);
            }
            if(m_pPanelNewCostume != null && pInfoUI != null)
            {
                pInfoUI.SetSkinNew(true);
            }
        }
        else if(gs.name == "EquipButton")
        {
            CloseUI();
            CharacterInfoUI pInfoUI = UIManager.Instance().GetUI("CharacterInfoUI") as CharacterInfoUI;
            if (pInfoUI != null)
            {
                if(m_pGetCostume != null)
                {
                    pInfoUI.ChangeCostume(m_pGetCostume);
                }
            }
        }
        else if (gs.name == "GoButton")
        {
            CloseUI();
            CharacterInfoUI pInfoUI = UIManager.Instance().GetUI("CharacterInfoUI") as CharacterInfoUI;
            if (pInfoUI != null)
            {
                pInfoUI.GoSkinMenu();
                pInfoUI.SetSkinNew(true);
            }
        }

    }

    /// <summary>
    /// The costume effect is set to null here so Update stops moving it after the popup closes.
    /// </summary>
    public override bool CloseUI()
    {
        if (m_pEffectCostume != null)
        {
            UIManager.Instance().Destroy2DEffect(m_pEffectCostume);
            m_pEffectCostume = null;
        }

        UIManager.Instance().RemoveUI("CharacterEnhanceUI");
        UIManager.Instance().Destroy2DEffect(m_pBackEffect);
        UIManager.Instance().Destroy2DEffect(m_pEffect);
        return true;
    }
    /// <summary>
    /// Looks through every UIPanel under the parent, inactive ones included, for one named
    /// NewSkinPanel and turns it on. The effect is created only if it does not exist yet, so repeat
    /// calls reuse it.
    /// </summary>
    public void SetNewSkinPanel(ItemCostumeData pData)
    {
        if (m_pEffectCostume == null)
        {
            m_pEffectCostume = UIManager.Instance().Create2DEffect("FxNewSkin", true);
        }
        UIPanel[] pPanelList = m_pParent.GetComponentsInChildren<UIPanel>(true);

        for(int i = 0; i < pPanelList.Length; i++)
        {
            if(pPanelList[i].name == "NewSkinPanel")
            {
                m_pPanelNewCostume = pPanelList[i];
                pPanelList[i].gameObject.SetActive(true);

                UITextureInfo pInfo = null;
                UITexture[] pTexs = pPanelList[i].GetComponentsInChildren<UITexture>(true);
                for (int j = 0; j < pTexs.Length; j++)
                {
                    if (pTexs[j].name == "ItemCard")
                    {
                        // The card uses the display ID of the costume itself. For example, icon ID
                        // 12 with display ID 3 gives 123, which becomes "unit/icon_0123". If the
                        // character data is missing, the texture stays as it was.
                        CharacterData data = DataManager.Instance().GetCharacterData(pData.iItemDefID);
                        if (data != null)
                        {
                            pInfo = UIManager.Instance().GetUITex("unit/icon_" + string.Format("{0:0000}", data.iIconID * 10 + pData.iDisplayID));
                            pTexs[j].SetCustomTexture(pInfo);
                        }
                    }
                }
                UILabel[] pLabels = pPanelList[i].GetComponentsInChildren<UILabel>(true);

                for (int j = 0; j < pLabels.Length; j++)
                {
                    if (pLabels[j].name == "SkinNameLabel")
                    {
                        pLabels[j].text = DataManager.Instance().GetGameText(pData.pItemNameID);
                    }
                    else if (pLabels[j].name == "SkinInfoLabel")
                    {
                        pLabels[j].text = DataManager.Instance().GetGameText("GetSkin");
                    }
                }

            }
        }

    }

    /// <summary>
    /// pServerUnit must already hold the raised grade and rarity, because the values before the
    /// rise are made by counting down by one. If the character data is missing, it returns before
    /// any sound, label or effect.
    /// </summary>
    public void SetCharInfo(JCItemCharacter pServerUnit, bool bUpRare)
    {
        m_pServer = pServerUnit;
        CharacterData pData = DataManager.Instance().GetCharacterData(m_pServer.m_TID);
        if (pData == null)
            return;
        if(bUpRare)
        {
            SoundManager.Instance().PlayEffect("POPUP_RAREUP", false);
        }
        else
        {
            SoundManager.Instance().PlayEffect("POPUP_GRADEUP", false);
        }
        int iUpRare = pServerUnit.m_Rare;
        int iUpGrade = pServerUnit.m_Grade;

        // Runs only for a rarity rise to 4. It checks each costume that belongs to this character
        // and has a material entry, and takes the first one whose material TID is not in the
        // previous costume list. If several qualify, the dictionary's enumeration order decides
        // which one is used.
        if(bUpRare && iUpRare == 4)
        {
            CharacterInfoUI pUI = UIManager.Instance().GetUI("CharacterInfoUI") as CharacterInfoUI;
            if (pUI != null)
            {
                Dictionary<int, ItemCostumeData> pDic = DataManager.Instance().GetItemCostumeDic();
                foreach (ItemCostumeData pTempCostume in pDic.Values)
                {
                    if (pTempCostume.iItemDefID != pData.iID)
                        continue;

                    JCItemMaterial pMaterialList = JCNetworkManager.Instance.GetItemMaterialInfo(pTempCostume.iID);
                    if (pMaterialList != null)
                    {
                        bool bAdd = true;
                        for(int i = 0; i < pUI.m_pPrevCostumeList.Count; i++)
                        {
                            if(pMaterialList.m_TID == pUI.m_pPrevCostumeList[i].iID)
                            {
                                bAdd = false;
                                break;
                            }

                        }
                        if(bAdd == true)
                        {
                            m_pGetCostume = pTempCostume;
                            m_bNewCostumeMode = true;
                            m_fTimerNew = Time.time;
                            break;
                        }
                    }
                }
            }
        }

        // Computes the stats twice with the same level and requirement, first at the new values
        // and then with only the raised value lowered by one. For example, a grade rise to 5
        // compares grade 5 against grade 4 at the same rarity.
        DataManager.Instance().SetOriginStat(m_UpStat, pData, pServerUnit.m_Requirement, iUpGrade, iUpRare, pServerUnit.m_Level, 0, 0, 0);
        if (bUpRare)
        {
            iUpRare--;
        }
        else
        {
            iUpGrade--;
        }

        DataManager.Instance().SetOriginStat(m_OriginStat, pData, pServerUnit.m_Requirement, iUpGrade, iUpRare, pServerUnit.m_Level, 0, 0, 0);


		// Maps stat slot j to a status type; slot j is shown on the labels SLabel(j+1) and
		// StatLabel(j+1).
		int[] iMask = new int[8];
		iMask[0] = (int)JC.EUNIT_SPECIAL_STATUS_TYPE.EUSST_HP;
        iMask[1] = (int)JC.EUNIT_SPECIAL_STATUS_TYPE.EUSST_AT;
        iMask[2] = (int)JC.EUNIT_SPECIAL_STATUS_TYPE.EUSST_LK;
        iMask[3] = (int)JC.EUNIT_SPECIAL_STATUS_TYPE.EUSST_LV;
        iMask[4] = (int)JC.EUNIT_SPECIAL_STATUS_TYPE.EUSST_SP;
        iMask[5] = (int)JC.EUNIT_SPECIAL_STATUS_TYPE.EUSST_DF;
        iMask[6] = (int)JC.EUNIT_SPECIAL_STATUS_TYPE.EUSST_CI;
        iMask[7] = (int)JC.EUNIT_SPECIAL_STATUS_TYPE.EUSST_CV;

        UILabel[] pLabelList = m_pParent.GetComponentsInChildren<UILabel>(true);
        for(int i = 0; i < pLabelList.Length; i++)
        {
            if (pLabelList[i].name == "LevelLabel")
            {
                // The level does not change here, so it is shown as it is.
                pLabelList[i].text = "Lv." + pServerUnit.m_Level;

            }
            else if (pLabelList[i].name == "DescriptionLabel")
            {
                if(bUpRare)
                {
                    string pString = DataManager.Instance().GetGameText("UpRare");
                    if (pString != null)
                    {
                        pLabelList[i].text = string.Format(pString, pServerUnit.m_Rare);
                    }
                }
                else
                {
                    // Grades 2 to 21 map to letter ranks, for example 8 gives "B" and 14 gives
                    // "S". Grade 1, and any value outside 2 to 21, shows "E".
                    string sGrade = "E";
                    if (pServerUnit.m_Grade == 2)
                        sGrade = "D";
                    else if(pServerUnit.m_Grade == 3)
                        sGrade = "D+";
                    else if(pServerUnit.m_Grade == 4)
                        sGrade = "D++";
                    else if(pServerUnit.m_Grade == 5)
                        sGrade = "C";
                    else if(pServerUnit.m_Grade == 6)
                        sGrade = "C+";
                    else if(pServerUnit.m_Grade == 7)
                        sGrade = "C++";
                    else if(pServerUnit.m_Grade == 8)
                        sGrade = "B";
                    else if(pServerUnit.m_Grade == 9)
                        sGrade = "B+";
                    else if(pServerUnit.m_Grade == 10)
                        sGrade = "B++";
                    else if(pServerUnit.m_Grade == 11)
                        sGrade = "A";
                    else if(pServerUnit.m_Grade == 12)
                        sGrade = "A+";
                    else if(pServerUnit.m_Grade == 13)
                        sGrade = "A++";
                    else if(pServerUnit.m_Grade == 14)
                        sGrade = "S";
                    else if(pServerUnit.m_Grade == 15)
                        sGrade = "S+";
                    else if(pServerUnit.m_Grade == 16)
                        sGrade = "S++";
                    else if(pServerUnit.m_Grade == 17)
                        sGrade = "R";
                    else if(pServerUnit.m_Grade == 18)
                        sGrade = "R+";
                    else if(pServerUnit.m_Grade == 19)
                        sGrade = "R++";
                    else if(pServerUnit.m_Grade == 20)
                        sGrade = "R+++";
                    else if(pServerUnit.m_Grade == 21)
                        sGrade = "R++++";
                    
                    // The game text is used as a format string with the rank as {0}; if the text
                    // is missing, the label keeps its old text.
                    string pString = DataManager.Instance().GetGameText("UpGrade");
                    if(pString != null)
                    {
                        pLabelList[i].text = string.Format(pString, sGrade);
                    }
                }
            }
           
            else
            {
                // Each label is checked against all eight slot names. The stat label shows the
                // gain, so an after value of 150 and a before value of 120 show "+30".
                for(int j = 0; j < 8; j++)
                {
                    if(pLabelList[i].name == "SLabel" + (j + 1))
                    {
                        pLabelList[i].text = DataManager.Instance().GetStatString(iMask[j]);
                    }
                    else if (pLabelList[i].name == "StatLabel" + (j + 1))
                    {
                        pLabelList[i].text = "+" + (m_UpStat[iMask[j] -1] - m_OriginStat[iMask[j] -1]);
                    }
                }
            }
        }

        // The default skin display ID is 1. It is replaced only when the unit wears a costume
        // whose data is found.
        int iSkin = 1;
        if (pServerUnit != null)
        {
            //스킨정보리프레쉬
            if (pServerUnit.m_CostumeTID != 0)
            {

                ItemCostumeData pCostumeData = DataManager.Instance().GetItemCostumeData(pServerUnit.m_CostumeTID);
                if (pCostumeData != null)
                {
                    iSkin = pCostumeData.iDisplayID;
                }
            }
        }
        UITextureInfo pInfo = null;

        UITexture[] pTexList = m_pParent.GetComponentsInChildren<UITexture>(true);
        for(int i = 0; i < pTexList.Length; i++)
        {
            // Both the before card and the after card show the current skin, since the skin does
            // not change with the rise.
            if (pTexList[i].name == "ItemCard1" || pTexList[i].name == "ItemCard2")
            {

                pInfo = UIManager.Instance().GetUITex("unit/icon_" + string.Format("{0:0000}", pData.iIconID * 10 + iSkin));
                pTexList[i].SetCustomTexture(pInfo);
            }
        }
        UISprite[] pSpriteList = m_pParent.GetComponentsInChildren<UISprite>(true);

        // Sprites ending in 1 show the state before the rise and those ending in 2 the state after
        // it. The rarity image is 20 units wide per rarity, so rarity 4 gives a width of 80.
        for(int i = 0; i < pSpriteList.Length; i++)
        {
            if (pSpriteList[i].name == "RareImg2")
            {
                if (pServerUnit != null)
                {
                    pSpriteList[i].gameObject.SetActive(true);
                    pSpriteList[i].transform.localScale = new Vector3(20 * pServerUnit.m_Rare, 20, 1);
                }
                else
                {
                    pSpriteList[i].gameObject.SetActive(false);
                }
            }
            else if (pSpriteList[i].name == "BoxSprite2")
            {
                if (pServerUnit != null)
                {
                    pSpriteList[i].spriteName = "HeroIcon" + pServerUnit.m_Grade;
                }
                else
                {
                    pSpriteList[i].spriteName = "HeroIcon1";
                }
            }
            else if (pSpriteList[i].name == "RareImg1")
            {
                if (pServerUnit != null)
                {
                    pSpriteList[i].gameObject.SetActive(true);
                    if (bUpRare)
                    {
                        // On a rarity rise the before image shows one rarity less; on a grade rise
                        // both images show the same rarity.
                        pSpriteList[i].transform.localScale = new Vector3(20 * (pServerUnit.m_Rare - 1), 20, 1);
                    }
                    else
                    {
                        pSpriteList[i].transform.localScale = new Vector3(20 * pServerUnit.m_Rare, 20, 1);
                    }
                }
                else
                {
                    pSpriteList[i].gameObject.SetActive(false);
                }
            }
            else if (pSpriteList[i].name == "BoxSprite1")
            {
                if (pServerUnit != null)
                {
                    // On a grade rise the before frame uses the previous grade's icon; on a rarity
                    // rise both frames use the current grade.
                    if (!bUpRare)
                    {
                        pSpriteList[i].spriteName = "HeroIcon" + (pServerUnit.m_Grade - 1);
                    }
                    else
                    {
                        pSpriteList[i].spriteName = "HeroIcon" + pServerUnit.m_Grade;
                    }
                }
                else
                {
                    pSpriteList[i].spriteName = "HeroIcon1";
                }
            }

        }

        // The first effect is placed but not kept; only the second one is stored in m_pEffect,
        // where CloseUI destroys it.
        UI2DEffect pUp = null;
        if(bUpRare == false)
        {
            // The promote effects belong to grade rises and the evolve effects to rarity rises;
            // both are placed 191 units below the parent.
            pUp = UIManager.Instance().Create2DEffect("FxPromoteComplete1", false);

        }
        else
        {
            pUp = UIManager.Instance().Create2DEffect("FxEvolveComplete1", false);
        }
        if (pUp != null)
        {
            UIManager.Instance().SetUI2DEffectPos(pUp, new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(0), m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(-191), 1));
        }
        if (!bUpRare)
        {
            m_pEffect = UIManager.Instance().Create2DEffect("FxPromoteComplete2", true);

        }
        else
        {
            m_pEffect = UIManager.Instance().Create2DEffect("FxEvolveComplete2", true);
        }
        if (m_pEffect != null)
        {
            UIManager.Instance().SetUI2DEffectPos(m_pEffect, new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(0), m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(-191), 1));
        }
          
    }
    public void SetUIInfo(JCItemCharacter pServerUnit, CharacterData pData, bool bUpRare)
    {
    }
    public void SetStatInfo()
    {
    }
}
