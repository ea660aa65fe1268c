/*
 * Fills a character detail popup from a server unit record, which may be null, and from its
 * client-side data. It scans the popup's child labels, textures and sprites by name and writes
 * text, icon and sprite values into them. SetMainItem does all the work in one pass. The stat
 * numbers are not computed here; they are copied from the m_iNowStat and m_iOptionalStat arrays of
 * whichever CharacterInfoUI or VisitPartyInfoUI is currently open.
 */
using UnityEngine;

public class CharacterPopupUI : UIBase
{
    protected JCItemCharacter m_pServerUnit = null;
    protected CharacterData m_pClientData = null;

    /// <summary>
    /// One slot per stat index from 0 through EUNITSTAT.MOVETIME; the last slot holds the movement
    /// row, which is filled separately from the other stats.
    /// </summary>
    protected UILabel[] m_pStatNameLabel = new UILabel[(int)EUNITSTAT.MOVETIME+1];
    protected UILabel[] m_pOriginStatLabel = new UILabel[(int)EUNITSTAT.MOVETIME + 1];


    public void Create( UIPanel pPanel )
    {

    }


    /// <summary>
    /// Any click, on any control, removes this popup.
    /// </summary>
    public override void OnClick( UnityEngine.GameObject gs )
    {
        UIManager.Instance().RemoveUI("CharacterPopupUI");
    }

    public override bool Update()
    {




        return true;
    }

    /// <summary>
    /// A null pClientData leaves the popup untouched. A null pServerUnit shows defaults instead:
    /// level 1, a hidden rarity bar, the HeroIcon1 frame and no costume icon offset.
    /// </summary>
    public void SetMainItem(JCItemCharacter pServerUnit, CharacterData pClientData)
    {
        if (pClientData == null)
        {
            return;
        }
        int i = 0;

        m_pServerUnit = pServerUnit;
        m_pClientData = pClientData;

        UILabel[] pAllActiveLabel = m_pParent.GetComponentsInChildren<UILabel>(true);
        int iNameCount = 0;
        for ( i  = 0; i < pAllActiveLabel.Length; i++ )
        {
            if (pAllActiveLabel[i].name == "HeroStoryLabel")
            {
                pAllActiveLabel[i].text = m_pClientData.pItemDescription;
            }
            else if ( pAllActiveLabel[i].name == "TitleLabel")
            {
                pAllActiveLabel[i].text = m_pClientData.pItemName;
            }
            else if (pAllActiveLabel[i].name == "LevelLabel")
            {
                if (pServerUnit == null)
                {
                    pAllActiveLabel[i].text = "Lv.1";
                }
                else
                {
                    pAllActiveLabel[i].text = "Lv." + pServerUnit.m_Level;
                }
            }
            else
            {
                // A label named "StatLabelN" or "SLabelN" is bound to slot N-1, so StatLabel1 maps
                // to index 0. Stat-name text comes from GetStatString(N) for every slot except the
                // movement slot, which gets its name further down.
                for (iNameCount = 0; iNameCount < (int)EUNITSTAT.MOVETIME + 1; iNameCount++)
                {
                    if (pAllActiveLabel[i].name == "StatLabel" + (iNameCount + 1))
                    {
                        m_pOriginStatLabel[iNameCount] = pAllActiveLabel[i];
                    }
                    
                    if (pAllActiveLabel[i].name == "SLabel" + (iNameCount + 1))
                    {
                        m_pStatNameLabel[iNameCount] = pAllActiveLabel[i];
                        if (iNameCount < (int)EUNITSTAT.MOVETIME)
                        {
                            pAllActiveLabel[i].text = DataManager.Instance().GetStatString(iNameCount + 1);
                        }                        
                    }
                }
            }
        }

        int[] iStat = null;
        int[] iOptional = null;

        CharacterInfoUI CharUI = UIManager.Instance().GetUI("CharacterInfoUI") as CharacterInfoUI;
        if (CharUI != null)
        {
            iStat = CharUI.m_iNowStat;
            iOptional = CharUI.m_iOptionalStat;
        }

        // Checked after CharacterInfoUI, so when both UIs are open the visit party's stat arrays
        // are the ones used.
        VisitPartyInfoUI VisitPartyUI = UIManager.Instance().GetUI("VisitPartyInfoUI") as VisitPartyInfoUI;
        if (VisitPartyUI != null)
        {
            iStat = VisitPartyUI.m_iNowStat;
            iOptional = VisitPartyUI.m_iOptionalStat;
        }


        // Stops before the movement slot. A nonzero optional value is appended to the base stat
        // after an inline tag; for example, base 50 with bonus 7 shows 50 followed by the tagged
        // +7.
        for (i = 0; i < (int)EUNITSTAT.MOVETIME; i++)
        {
            if (m_pOriginStatLabel[i] != null )
            {
                if (iOptional[i] == 0)
                {
                    m_pOriginStatLabel[i].text = iStat[i].ToString();
                }
                else
                {
                    m_pOriginStatLabel[i].text = iStat[i].ToString() + "[1ffffc] +" + iOptional[i];
                }
            }
        }

        // 이동력
        if (m_pOriginStatLabel[(int)EUNITSTAT.MOVETIME] != null)
        {
            m_pStatNameLabel[(int)EUNITSTAT.MOVETIME].text = DataManager.Instance().GetGameText("Movement");
            // The displayed movement is 200 minus iMoveTime, so an iMoveTime of 80 shows as 120.
            m_pOriginStatLabel[(int)EUNITSTAT.MOVETIME].text = (200 - m_pClientData.iMoveTime).ToString();
        }

        // The icon offset is 1 by default. It is replaced by the costume's iDisplayID only when
        // the unit has a nonzero costume TID that resolves to costume data.
        int iAddIcon = 1;

        if (m_pServerUnit != null && m_pServerUnit.m_CostumeTID != 0)
        {
            ItemCostumeData pCostumeData = DataManager.Instance().GetItemCostumeData(m_pServerUnit.m_CostumeTID);
            if (pCostumeData != null)
            {
                iAddIcon = pCostumeData.iDisplayID;
            }            
        }

        UITextureInfo pTex = null;
        UITexture[] pAllActiveTex = m_pParent.GetComponentsInChildren<UITexture>(true);
        for ( i = 0; i < pAllActiveTex.Length; i++ )
        {
            if (pAllActiveTex[i].name == "ItemCard")
            {
                // The icon number is iIconID*10 plus the offset, padded to four digits. For
                // example, iIconID 12 with no costume gives icon_0121, and with costume display ID
                // 3 gives icon_0123.
                pTex = UIManager.Instance().GetUITex("unit/icon_" + string.Format("{0:0000}", m_pClientData.iIconID*10 + iAddIcon));
                pAllActiveTex[i].SetCustomTexture(pTex);    
            } 
        }

        UISprite[] pAllActiveSprites = m_pParent.GetComponentsInChildren<UISprite>(true);
        for ( i  = 0; i < pAllActiveSprites.Length; i++ )
        {
            if (pAllActiveSprites[i].name == "RareImg")
            {
                if (m_pServerUnit != null)
                {
                    pAllActiveSprites[i].gameObject.SetActive(true);
                    // Width scales with rarity: m_Rare 3 gives an x scale of 60, while the height
                    // stays fixed at 20.
                    pAllActiveSprites[i].transform.localScale = new Vector3(20 * m_pServerUnit.m_Rare, 20, 1);
                }
                else
                {
                    pAllActiveSprites[i].gameObject.SetActive(false);
                }               
            }
            else if ( pAllActiveSprites[i].name == "BoxSprite")
            {
                if (m_pServerUnit != null)
                {
                    // The frame sprite name follows the unit's grade; for example, grade 2 uses
                    // HeroIcon2.
                    pAllActiveSprites[i].spriteName = "HeroIcon" + pServerUnit.m_Grade;
                }
                else
                {
                    pAllActiveSprites[i].spriteName = "HeroIcon1"; // 디폴트 이미지
                }
                
            } 
        }
    }
}
