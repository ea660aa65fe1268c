/*
 * Fills a view of another player's party from the character records held by the friend manager. It
 * builds one arena deck and three raid decks, two of which are cloned from the first raid
 * template. Create finds the templates and builds each deck, then shows the first placed hero's
 * details through the parent. Each deck pass matches records to hero icons by slot position, draws
 * the icons, records the filled ones and adds their power into a sprite digit counter. OnClick
 * maps a pressed icon back to its character. It only finds slots that Create has already recorded.
 */
using UnityEngine;
using System.Collections.Generic;

public class VisitPartySlotList
{
	VisitPartyInfoUI	m_pParent;
	/// <summary>
	/// Holds one entry per hero icon that found a character, in deck order Arena, Raid1, Raid2,
	/// Raid3, and in icon order within each deck. Entries are only ever added.
	/// </summary>
	List<VisitPartySlot>	m_pSlotList = new List<VisitPartySlot>();
	
	public VisitPartySlotList()
	{
	}
	
	public void Create(VisitPartyInfoUI pParent)
	{
		m_pParent = pParent;
		GameObject oArena = null;
		GameObject[] oRaid = new GameObject[3];
		UIGrid pGrid = null;
		
		// The true argument also searches inactive children. The last object named Deck0 or Item1
		// wins.
		UIDragPanelContents[] contents = pParent.GetParentUI().GetComponentsInChildren<UIDragPanelContents>(true);
		for(int i = 0; i < contents.Length; ++i)
		{
			if(contents[i].name == "Deck0")
			{
				oArena = contents[i].gameObject;
			}
			else if(contents[i].name == "Item1")
			{
				oRaid[0] = contents[i].gameObject;
				pGrid = oRaid[0].transform.parent.GetComponent<UIGrid>();
			}
		}
		
		for(int i = 1; i <= 2; ++i)
		{
			// The clones become Item2 and Item3 under the template's parent. Local position and
			// scale are reset after reparenting, and the grid then lays out all three in a row.
			oRaid[i] = Object.Instantiate(oRaid[0]);
			oRaid[i].transform.parent = oRaid[0].transform.parent;
			oRaid[i].transform.localPosition = Vector3.zero;
			oRaid[i].transform.localScale = Vector3.one;
			oRaid[i].name = "Item" + (i + 1);
		}
		
		if(pGrid != null)
			pGrid.Reposition();
		
		SetDeckList(oArena, EPlaySlotType.EPlaySlotType_Arena);
		SetDeckList(oRaid[0], EPlaySlotType.EPlaySlotType_Raid1);
		SetDeckList(oRaid[1], EPlaySlotType.EPlaySlotType_Raid2);
		SetDeckList(oRaid[2], EPlaySlotType.EPlaySlotType_Raid3);
		
		// Opens the detail view on the first recorded hero, which is the first filled arena icon
		// when the arena deck has one.
		if(m_pSlotList.Count > 0)
			m_pParent.CreateCharacterInfo(m_pSlotList[0].m_pInfo);
	}
	
	public void OnClick(GameObject gs)
	{
		for(int i = 0; i < m_pSlotList.Count; ++i)
		{
			VisitPartySlot slot = m_pSlotList[i];
			// The first slot whose button object is the clicked object is shown. A click on an
			// empty icon finds nothing and leaves the view unchanged.
			if(slot.m_pButton.gameObject == gs)
			{
				m_pParent.CreateCharacterInfo(slot.m_pInfo);
				break;
			}
		}
	}
	
	void SetDeckList(GameObject pDeck, EPlaySlotType slot)
	{
		int				iPower = 0;

        // When this is null, every icon in the deck is drawn empty and the power counter shows 0.
        DB_CHARACTER_DATA[] oTables = JCNetworkManager.Instance.m_FriendManager.m_VisitSlot;
        UILabel[] labels = pDeck.GetComponentsInChildren<UILabel>(true);
        for(int i = 0; i < labels.Length; ++i)
        {
            // Only the first label with this name is set.
            if(labels[i].name == "DeckNameLabel")
            {
                if (slot == EPlaySlotType.EPlaySlotType_Arena)
                    labels[i].text = DataManager.Instance().GetGameText("Visit_Partyinfo_Tab1");
                else if (slot == EPlaySlotType.EPlaySlotType_WorldArena)
                    labels[i].text = "Visit_Partyinfo_Tab5";
                else if (slot == EPlaySlotType.EPlaySlotType_Raid1)
                    labels[i].text = DataManager.Instance().GetGameText("Visit_Partyinfo_Tab2");
                else if (slot == EPlaySlotType.EPlaySlotType_Raid2)
                    labels[i].text = DataManager.Instance().GetGameText("Visit_Partyinfo_Tab3");
                else if (slot == EPlaySlotType.EPlaySlotType_Raid3)
                    labels[i].text = DataManager.Instance().GetGameText("Visit_Partyinfo_Tab4");
                break;
            }
        }

        UIButton[] heros = pDeck.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < heros.Length; ++i)
        {
            // The i-th button found is used only if it is named HeroIcon followed by i+1, so the
            // child order must match the names. That number is also the deck position looked up
            // below.
            if (heros[i].name == "HeroIcon" + (i + 1))
            {
                bool bFind = false;
                if (oTables != null)
                {
                    for (int j = 0; j < oTables.Length; ++j)
                    {
                        // m_PlaySlot is indexed by slot type and holds the hero's 1-based position
                        // in that deck. The first record at that position wins.
                        if (oTables[j].m_PlaySlot[(int)slot] == (i + 1))
                        {
                            DB_CHARACTER_DATA tInfo = oTables[j];
                            VisitPartySlot visit_slot = new VisitPartySlot();
                            visit_slot.m_iIndex = i + 1;
                            visit_slot.m_iPlaySlot = (int)slot;
                            visit_slot.m_pButton = heros[i];
                            visit_slot.m_pInfo = tInfo;
                            m_pSlotList.Add(visit_slot);

                            // Only matched heroes add to the deck power and become clickable.
                            SetInfo(heros[i].gameObject, tInfo);
                            iPower += DataManager.Instance().CalcPower(tInfo);
                            bFind = true;
                            break;
                        }
                    }
                }
                if (!bFind)
                {
                    // Draws a default-constructed record, which SetInfo treats as empty wherever
                    // its TID is 0.
                    SetInfo(heros[i].gameObject, new DB_CHARACTER_DATA());    
                }
            }
        }
        UISprite[] powerNumbers = new UISprite[6];
        UISprite[] sprites = pDeck.GetComponentsInChildren<UISprite>(true);
        
        if(sprites != null)
        {
            for (int i = 0; i < sprites.Length; ++i)
            {
                // The arena deck keeps its authored icon, because only the raid slot types change
                // the sprite.
                if (sprites[i].name == "DeckIconImg")
                {
                    if (slot == EPlaySlotType.EPlaySlotType_Raid1)
                    {
                        sprites[i].spriteName = "RaidImg1";
                    }
                    else if (slot == EPlaySlotType.EPlaySlotType_Raid2)
                    {
                        sprites[i].spriteName = "RaidImg2";
                    }
                    else if (slot == EPlaySlotType.EPlaySlotType_Raid3)
                    {
                        sprites[i].spriteName = "RaidImg3";
                    }
                }
                else if (sprites[i].name == "Number1")
                {
                    powerNumbers[0] = sprites[i];
                }
                else if (sprites[i].name == "Number2")
                {
                    powerNumbers[1] = sprites[i];
                }
                else if (sprites[i].name == "Number3")
                {
                    powerNumbers[2] = sprites[i];
                }
                else if (sprites[i].name == "Number4")
                {
                    powerNumbers[3] = sprites[i];
                }
                else if (sprites[i].name == "Number5")
                {
                    powerNumbers[4] = sprites[i];
                }
                else if (sprites[i].name == "Number6")
                {
                    powerNumbers[5] = sprites[i];
                }

            }
        }

        // Number1 to Number6 fill slots 0 to 5 in that order, and slot 0 becomes the most
        // significant digit.
        SetPowerLabel(powerNumbers, iPower);
	}
	
	void SetInfo(GameObject pObj, DB_CHARACTER_DATA pData)
	{
		UITexture[]		textures = pObj.gameObject.GetComponentsInChildren<UITexture>(true);
		UITextureInfo	pTexInfo = null;
		CharacterData	pChar = DataManager.Instance().GetCharacterData(pData.m_TID);
		int[] iOP1 = new int[9];
		int[] iOP2 = new int[9];
        int iLevel = pData.m_Level;
		int iRare = pData.m_Rare;
		int iGrade = pData.m_Grade;
		int iSkillCount = DataManager.Instance().GetSkillLevelCount(pData.m_SkillLevel, iGrade, pChar);
		int iPower = DataManager.Instance().GetPowerValue(iOP1, iOP2, iLevel, iRare, iGrade, iSkillCount);			
		
		for( int i=0; i<textures.Length; ++i )
		{
			if( textures[i].name == "ItemCard" )
			{
                // A record is drawn only when it has a TID and that TID resolves to character
                // data. Otherwise the card texture is hidden.
                if (pData.m_TID != 0 && pChar != null)
                {
                    // Display variant 1 is the default. It is replaced by the costume's variant
                    // when the costume record is found.
                    int iDisplayID = 1;
                    if ( pData.m_CostumeTID != 0)
                    {
                        ItemCostumeData pCostumeData = DataManager.Instance().GetItemCostumeData(pData.m_CostumeTID);
                        if (pCostumeData != null)
                        {
                            iDisplayID = pCostumeData.iDisplayID;
                        }
                    }
                    // The number is formatted to at least four digits. For example, icon ID 12
                    // with variant 3 gives 123 and loads unit/icon_0123.
                    pTexInfo = UIManager.Instance().GetUITex("unit/icon_" + string.Format ("{0:0000}", pChar.iIconID* 10 + iDisplayID));
                    if (pTexInfo != null)
                    {
                        textures[i].SetCustomTexture(pTexInfo);
                    }
                    else
                    {
                        textures[i].gameObject.SetActive( false );
                    }
                }
                else
                {
                    textures[i].gameObject.SetActive(false);
                }
			}
		}
		
		UILabel[]	labels = pObj.gameObject.GetComponentsInChildren<UILabel>(true);
		for(int i = 0; i < labels.Length; ++i)
		{
			if(labels[i].name == "LevelLabel")
			{
				// A blank space is shown for empty slots, so no level appears.
				if(pData.m_TID == 0)
				{
					labels[i].text = " ";
				}
				else
				{
					labels[i].text = "Lv." + pData.m_Level;
                }
			}
		}

        UISprite[] sprites = pObj.gameObject.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < sprites.Length; ++i)
        {
            if (sprites[i].name == "RareImg")
            {
                if (pChar == null)
                {
                    sprites[i].gameObject.SetActive(false);
                }
                else
                {
                    sprites[i].gameObject.SetActive(true);
                    // The bar's width scales with rarity, 20 units per step. For example, rarity 3
                    // gives an x scale of 60.
                    sprites[i].transform.localScale = new Vector3(pData.m_Rare * 20, 20, 1);
                }
            }
            else if (sprites[i].name == "BoxSprite" && pData.m_TID != 0)
            {
                // The frame sprite is chosen by grade only for filled slots. Empty slots keep
                // whatever frame the sprite already had.
                sprites[i].spriteName = "HeroIcon" + pData.m_Grade;
            }
        }
	}	
	void SetPowerLabel(UISprite[] sprites, int iPower)
	{
		int i;
		int iIndex = 1;
		int iValue = 1;
		int iUICount = 1;
		
		// Counts the decimal digits, up to six. For example, 4321 passes the checks against 1, 10,
		// 100 and 1000 and stops at 10000, so it gets 4 digits. A power of 0 keeps one digit.
		for(i = 1; i <= 6; ++i)
		{
			if(iPower >= iValue)
			{
				iUICount = i;
				iValue *= 10;
			}
			else
				break;
		}
		// Fills digits from the last used sprite backwards, taking the ones digit first. For 4321,
		// sprites 3 to 0 get 1, 2, 3 and 4. A value of a million or more shows only its lowest six
		// digits.
		for(i = iUICount - 1; i >= 0; --i)
		{
			iValue = 10;
			sprites[i].gameObject.SetActive(true);
			sprites[i].bMakePixelPerfect = true;
			sprites[i].spriteName = (iPower % iValue).ToString();
			sprites[i].transform.localPosition = new Vector3(0, 0, 0);
			// The sprite is resized to its digit image, so the widths used below come from
			// localScale.x.
			sprites[i].MakePixelPerfect();
			iPower /= iValue;
		}
		if(iUICount > 1)
		{
			float fTotalWidth = 0;
			float fCurrentOffsetX = 0;
			// Places digit centres edge to edge starting at 0. fTotalWidth ends as the distance
			// from the first centre to the last. For three digits 10 wide, the centres are 0, 10
			// and 20, and the distance is 20.
			for(i = 0; i < iUICount; ++i)
			{
				if(i == 0 || i == iUICount - 1)
					fTotalWidth += sprites[i].transform.localScale.x * 0.5f;
				else
					fTotalWidth += sprites[i].transform.localScale.x;
				
				if(i > 0)
					fCurrentOffsetX += sprites[i].transform.localScale.x * 0.5f;
				
				sprites[i].transform.localPosition = new Vector3(fCurrentOffsetX, 0, 0);
				fCurrentOffsetX += sprites[i].transform.localScale.x * 0.5f;
			}
			// Shifts every digit left by half that distance so the number is centred on 0. In the
			// example, the centres become -10, 0 and 10.
			for(i = 0; i < iUICount; ++i)
				sprites[i].transform.localPosition = new Vector3(sprites[i].transform.localPosition.x - fTotalWidth * 0.5f, 0, 0);
		}
		// Hides the digit sprites above the count so leftover digits from a longer number do not
		// show.
		for(i = iUICount; i < 6; ++i)
			sprites[i].gameObject.SetActive(false);		
	}
}
