using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using GameHost;
using StandInServer;
using Xunit;

/// <summary>
/// The stand-in server and the program, started once for the hero and item jobs: a level 30
/// account that has done its lessons, with Mira's costume, the gems for Bran's (500 more than a
/// new account's), three stones of the highest grade to sell, Elka at the end of the hero level
/// cap of level 30 but one potion, a second Copper Ring (the bulk break takes one), a second
/// Leather Armor (Mira puts one on), and an Iron
/// Sword at its upgrade limit with an enchant (the forge takes it), then the lobby. Each job picks its own items, so the jobs may run in any
/// order.
/// </summary>
public class HeroesRun : IDisposable
{
	public const int MIRA = 1029;
	public const int ELKA = 1008;
	public const int COSTUME = 6002;
	public const int BRAN_COSTUME = 6001;
	public const int ENCHANT_BASE = 7;
	public const int RADIANT_STONE = 5004;

	public StandIn m_pServer;
	public Host m_pHost;
	public int m_iForgeUID;

	public HeroesRun()
	{
		ServerSettings pServerSettings = StartRun.MakeServerSettings(true);
		PlayerState pNew = pServerSettings.NewPlayer;
		pNew.UserLevel = 30;
		pNew.CashPoint += 500;
		pNew.Materials.Add(COSTUME, 1);
		pNew.Materials.Add(RADIANT_STONE, 3);
		// Level 30 caps heroes at 40; chexp's level 40 row ends at 50800.
		pNew.Heroes[ELKA].Level = 40;
		pNew.Heroes[ELKA].Exp = 50800 - 100;
		pNew.AddEquipment(4004);
		pNew.AddEquipment(4002);
		EquipmentState pSword = pNew.AddEquipment(4001);
		pSword.Level = 10;
		pSword.ExpandOption[0].m_Type = 1;
		pSword.ExpandOption[0].m_Base = ENCHANT_BASE;
		m_iForgeUID = pSword.UID;

		m_pServer = new StandIn(pServerSettings);
		m_pServer.Start();
		m_pHost = StartRun.StartHost(m_pServer, "heroes-tests");
		StartRun.RegisterName(m_pHost);
		Assert.True(AtLobby(6000), m_pHost.Show());
	}

	/// <summary>
	/// Runs until the lobby is up and takes input (at most iFrames frames).
	/// </summary>
	public bool AtLobby(int iFrames)
	{
		return m_pHost.RunUntil(() => UIManager.Instance() != null && UIManager.Instance().GetUI("LobbyUI") != null
			&& UIManager.Instance().GetUI("LobbyUI").GetActive() && Host.FindWidget("HeroButton") != null && UIManager.Instance().IsInputPossible(), iFrames);
	}

	/// <summary>
	/// Back to the lobby from wherever a job stopped (a failed one): popups and screens closed.
	/// </summary>
	public void Home()
	{
		for (int i = 0; i < 10 && !AtLobby(60); i++)
		{
			if (m_pHost.Run("click PopupOKButton") != string.Empty)
			{
				m_pHost.Run("click CloseButton");
			}
		}
	}

	/// <summary>
	/// Taps each widget in turn (a name, or a name and its row number); every one must be there.
	/// </summary>
	public void Tap(params string[] pNames)
	{
		foreach (string strName in pNames)
		{
			Assert.True(m_pHost.RunUntil(() => UIManager.Instance().IsInputPossible(), 3000), m_pHost.Show());
			Assert.Equal(string.Empty, m_pHost.Run("click " + strName));
		}
	}

	/// <summary>
	/// The inventory's rows as taps, in lines of six (ItemButton1..ItemButton6 on each).
	/// </summary>
	public static List<string> Rows()
	{
		List<string> pRows = new List<string>();
		for (int i = 1; i <= 6; i++)
		{
			for (int j = 1; Host.FindWidget("ItemButton" + i, j) != null; j++)
			{
				pRows.Add("ItemButton" + i + " " + j);
			}
		}
		return pRows;
	}

	/// <summary>
	/// Taps the inventory's rows until the selected entry is the one pIs names.
	/// </summary>
	public void Select(Func<InvenUI, bool> pIs)
	{
		InvenUI pInven = UIManager.Instance().GetUI("InvenUI") as InvenUI;
		foreach (string strRow in Rows())
		{
			if (pIs(pInven))
			{
				break;
			}
			Tap(strRow);
		}
		Assert.True(pIs(pInven), m_pHost.Show());
	}

	public bool Until(Func<bool> pCondition)
	{
		return m_pHost.RunUntil(pCondition, 3000);
	}

	public static bool Shown(string strUI)
	{
		UIBase pUI = UIManager.Instance().GetUI(strUI);
		return pUI != null && pUI.GetActive();
	}

	public static UILabel Label(string strName)
	{
		GameObject go = Host.FindWidget(strName);
		return go == null ? null : go.GetComponent<UILabel>();
	}

	public void Dispose()
	{
		m_pServer.Dispose();
	}
}

public class HeroesTests : IClassFixture<HeroesRun>
{
	readonly HeroesRun m_pRun;

	public HeroesTests(HeroesRun pRun)
	{
		m_pRun = pRun;
		m_pRun.Home();
	}

	JCNetworkManager Net
	{
		get { return JCNetworkManager.Instance; }
	}

	int Count(int iTID)
	{
		JCItemMaterial pItem = Net.GetItemMaterialInfo(iTID);
		return pItem == null ? 0 : pItem.m_Count;
	}

	// A hero not owned, whose shards the player holds, is summoned from the hero list.
	[Fact]
	public void HeroListSummonsAHeroFromItsShards()
	{
		const int VEY = 1045;
		Assert.Null(Net.GetCharacterItemTID(VEY));
		int iShards = Count(VEY);
		m_pRun.Tap("HeroButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("HeroUI") && Host.FindWidget("SortSorcerer") != null), m_pRun.m_pHost.Show());
		m_pRun.Tap("SortSorcerer");
		Assert.Equal("1 / 2", HeroesRun.Label("QuantityLabel").text);
		// Mira first, then Vey, whom the player does not have.
		m_pRun.Tap("ItemButton2");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("SummonCharacterUI") && Net.GetCharacterItemTID(VEY) != null), m_pRun.m_pHost.Show());
		int iNeed = DataManager.Instance().GetCharacterUpRareRequirement(DataManager.Instance().GetCharacterData(VEY).iTear).m_ReqCount[0];
		Assert.Equal(iShards - iNeed, Count(VEY));
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("HeroUI") && UIManager.Instance().GetUI("SummonCharacterUI") == null), m_pRun.m_pHost.Show());
		Assert.Equal("2 / 2", HeroesRun.Label("QuantityLabel").text);
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.AtLobby(3000), m_pRun.m_pHost.Show());
	}

	// An empty equipment slot of a hero opens the inventory's equipment tab; the piece
	// picked there goes on the hero when it closes, and its stat shows beside the hero's. A piece
	// above the hero's level (level 1 Mira, the level 30 Relic Blade) or of another slot (a ring on
	// the weapon slot) is refused with the game's error, and stays in the bag. Leather Armor goes
	// on the armour slot (the third).
	[Fact]
	public void HeroDetailPutsThePickedPieceOnAnEmptySlot()
	{
		OpenHero("SortSorcerer", "Mira");
		m_pRun.Tap("EquipTab");
		string[] pErrors = { "EErrorType_EquipmentReqLevel", "EErrorType_EquipmentReqEquipType", null };
		int[] pTIDs = { 4031, 4004, 4001 };
		int iUID = 0;
		int iTID = 0;
		for (int i = 0; i < pTIDs.Length; i++)
		{
			m_pRun.Tap("EquipSlot1");
			Assert.True(m_pRun.Until(() => HeroesRun.Shown("InvenUI") && Host.FindWidget("ItemButton1") != null), m_pRun.m_pHost.Show());
			InvenUI pInven = UIManager.Instance().GetUI("InvenUI") as InvenUI;
			// The Relic Blade (the transcend keeps it), a Copper Ring and an Iron Sword other than
			// the forge's.
			iTID = pTIDs[i];
			m_pRun.Select(p => p.GetSelectItemTID() == iTID && p.GetSelectItemUID() != m_pRun.m_iForgeUID);
			iUID = pInven.GetSelectItemUID();
			m_pRun.Tap("CloseButton");
			if (pErrors[i] != null)
			{
				Assert.True(m_pRun.Until(() => HeroesRun.Shown("PopupUI") && HeroesRun.Label("Text") != null), m_pRun.m_pHost.Show());
				Assert.Equal(DataManager.Instance().GetGameText(pErrors[i]), HeroesRun.Label("Text").text);
				m_pRun.Tap("PopupOKButton");
				Assert.Equal(0, Net.GetCharacterItemTID(HeroesRun.MIRA).m_Equipment[0].m_UID);
				Assert.True(Net.GetEquipItemMaterialDic().ContainsKey(iUID));
			}
		}
		Assert.True(m_pRun.Until(() => Net.GetCharacterItemTID(HeroesRun.MIRA).m_Equipment[0].m_UID == iUID), m_pRun.m_pHost.Show());
		Assert.Equal(iTID, Net.GetCharacterItemTID(HeroesRun.MIRA).m_Equipment[0].m_TID);
		Assert.False(Net.GetEquipItemMaterialDic().ContainsKey(iUID));
		m_pRun.Tap("EquipSlot3");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("InvenUI") && Host.FindWidget("ItemButton1") != null), m_pRun.m_pHost.Show());
		m_pRun.Select(p => p.GetSelectItemTID() == 4002);
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.Until(() => Net.GetCharacterItemTID(HeroesRun.MIRA).m_Equipment[2].m_TID == 4002), m_pRun.m_pHost.Show());
		// The info tab (a tap before the ack is dropped) shows the piece's stat beside the hero's.
		Assert.True(m_pRun.Until(() => m_pRun.m_pHost.Run("click InfoTab") == string.Empty && m_pRun.m_pHost.Show().Contains("(+")), m_pRun.m_pHost.Show());
		CloseHero();
	}

	// The costume shop from the hero screen comes up; Mira's costume the player holds is
	// worn from its card, and back on the hero screen the skin tab lists it, checked, and the info
	// tab adds its stat.
	[Fact]
	public void CostumeShopFromTheHeroScreenPutsOnAHeldCostume()
	{
		ItemCostumeData pCostume = DataManager.Instance().GetItemCostumeData(HeroesRun.COSTUME);
		string strCostume = pCostume.pItemName;
		OpenHero("SortSorcerer", "Mira");
		string strStat = "StatLabel" + pCostume.iStatType[0];
		string strBefore = HeroesRun.Label(strStat).text;
		m_pRun.Tap("SkinTab");
		Assert.Equal(strCostume, HeroesRun.Label("SkinNameLabel").text);
		Assert.Null(Host.FindWidget("CheckSprite"));
		m_pRun.Tap("CostumeShopButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("CostumeShopUI") && !HeroesRun.Shown("CharacterInfoUI")), m_pRun.m_pHost.Show());
		m_pRun.Tap("SortSorcerer", "ItemButton1");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("CostumeShopInfoUI") && Host.FindWidget("itembutton2") != null), m_pRun.m_pHost.Show());
		// Slot 1 is Mira's own look, slot 2 her costume.
		m_pRun.Tap("itembutton2", "EquipButton");
		Assert.True(m_pRun.Until(() => Net.GetCharacterItemTID(HeroesRun.MIRA).m_CostumeTID == HeroesRun.COSTUME), m_pRun.m_pHost.Show());
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("CostumeShopUI")), m_pRun.m_pHost.Show());
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("CharacterInfoUI") && UIManager.Instance().GetUI("CostumeShopUI") == null), m_pRun.m_pHost.Show());
		Assert.Equal(strCostume, HeroesRun.Label("SkinNameLabel").text);
		Assert.NotNull(Host.FindWidget("CheckSprite"));
		m_pRun.Tap("InfoTab");
		Assert.Equal(strBefore + " (+" + pCostume.iStatBaseValue[0] + ")", HeroesRun.Label(strStat).text);
		CloseHero();
	}

	// A costume bought in the costume shop that the hero screen opened is in its skin tab
	// on return; the hero screen closed and opened again from the same list shows the hero again.
	[Fact]
	public void HeroScreenReopensAndListsACostumeBoughtFromIt()
	{
		string strCostume = DataManager.Instance().GetItemCostumeData(HeroesRun.BRAN_COSTUME).pItemName;
		OpenHero("SortWarrior", "Bran");
		m_pRun.Tap("SkinTab", "CostumeShopButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("CostumeShopUI") && !HeroesRun.Shown("CharacterInfoUI")), m_pRun.m_pHost.Show());
		m_pRun.Tap("SortWarrior", "ItemButton1");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("CostumeShopInfoUI") && Host.FindWidget("itembutton2") != null), m_pRun.m_pHost.Show());
		m_pRun.Tap("itembutton2", "BuyButton", "PopupOKButton");
		Assert.True(m_pRun.Until(() => Count(HeroesRun.BRAN_COSTUME) == 1), m_pRun.m_pHost.Show());
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("CostumeShopUI")), m_pRun.m_pHost.Show());
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("CharacterInfoUI") && UIManager.Instance().GetUI("CostumeShopUI") == null), m_pRun.m_pHost.Show());
		Assert.Equal(strCostume, HeroesRun.Label("SkinNameLabel").text);
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.Until(() => !HeroesRun.Shown("CharacterInfoUI") && HeroesRun.Shown("HeroUI")), m_pRun.m_pHost.Show());
		m_pRun.Tap("ItemButton1");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("CharacterInfoUI")), m_pRun.m_pHost.Show());
		Assert.Contains("Bran", HeroesRun.Label("NameLabel").text);
		m_pRun.Tap("SkinTab");
		Assert.Equal(strCostume, HeroesRun.Label("SkinNameLabel").text);
		CloseHero();
	}

	// Each tab of the inventory lists what the player holds; a row shows its entry.
	[Fact]
	public void InventoryListsWhatThePlayerHolds()
	{
		OpenInventory();
		InvenUI pInven = UIManager.Instance().GetUI("InvenUI") as InvenUI;
		m_pRun.Tap("SortEquip");
		Assert.Equal(Net.GetEquipItemMaterialDic().Count, HeroesRun.Rows().Count);
		m_pRun.Tap("ItemButton2");
		string strName = DataManager.Instance().GetItemEquipData(Net.GetEquipItemMaterialDic()[pInven.GetSelectItemUID()].m_TID).pItemName;
		Assert.Contains(strName, HeroesRun.Label("ItemNameLabel").text);
		m_pRun.Tap("SortItem", "ItemButton2");
		Assert.Equal("Quantity : " + Count(pInven.GetSelectItemTID()), HeroesRun.Label("ItemQuantityLabel").text);
		CloseInventory();
	}

	// A stack picked on the bulk sell screen sells whole, for its price times its count.
	[Fact]
	public void BulkSellSellsThePickedStack()
	{
		int iGold = GameMoney.Instance().GamePoint;
		int iPrice = DataManager.Instance().GetItemUpgradeRequirementData(HeroesRun.RADIANT_STONE).iMoney * 3;
		OpenInventory();
		m_pRun.Tap("SellAllButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("InvenPopupUI") && Host.FindWidget("ItemButton1") != null), m_pRun.m_pHost.Show());
		Pick(HeroesRun.RADIANT_STONE);
		Assert.Contains(DataManager.Instance().GetItemData(HeroesRun.RADIANT_STONE).pItemName, HeroesRun.Label("ItemNameLabel").text);
		Assert.Contains("PriceLabel: " + iPrice + "\n", m_pRun.m_pHost.Show());
		m_pRun.Tap("SellButton", "PopupOKButton");
		Assert.True(m_pRun.Until(() => Count(HeroesRun.RADIANT_STONE) == 0), m_pRun.m_pHost.Show());
		Assert.Equal(iGold + iPrice, GameMoney.Instance().GamePoint);
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.Until(() => UIManager.Instance().GetUI("InvenPopupUI") == null), m_pRun.m_pHost.Show());
		CloseInventory();
	}

	// The equipment tab's bulk break popup lists the pieces held; one picked there breaks, and the
	// result popup lists the materials got.
	[Fact]
	public void BulkBreakListsThePiecesAndBreaksThePickedOne()
	{
		const int PIECE = 4004;
		const int STONE = 5001;
		int iStones = Count(STONE);
		OpenInventory();
		m_pRun.Tap("SortEquip", "BreakAllButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("InvenPopupUI") && Host.FindWidget("ItemButton1") != null), m_pRun.m_pHost.Show());
		int iCount = Net.GetEquipItemMaterialDic().Count;
		int iPieces = Net.GetEquipItemMaterialDic().Values.Count(p => p.m_TID == PIECE);
		Pick(PIECE);
		m_pRun.Tap("BreakButton", "PopupOKButton");
		Assert.True(m_pRun.Until(() => Net.GetEquipItemMaterialDic().Count == iCount - 1), m_pRun.m_pHost.Show());
		Assert.Equal(iPieces - 1, Net.GetEquipItemMaterialDic().Values.Count(p => p.m_TID == PIECE));
		string strGot = "\n  NameLabel: " + DataManager.Instance().GetItemData(STONE).pItemName + "\n";
		Assert.True(m_pRun.Until(() => m_pRun.m_pHost.Show().Contains("InvenBreakAllUI\n  QuantityLabel: x" + (Count(STONE) - iStones) + strGot)), m_pRun.m_pHost.Show());
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.Until(() => UIManager.Instance().GetUI("InvenBreakAllUI") == null && HeroesRun.Shown("InvenPopupUI")), m_pRun.m_pHost.Show());
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.Until(() => UIManager.Instance().GetUI("InvenPopupUI") == null), m_pRun.m_pHost.Show());
		CloseInventory();
	}

	// In the bulk break popup, a piece picked and then moved by the part sort is unpicked by the
	// select-all button: no piece stays checked and the break's total is back to 0.
	[Fact]
	public void BulkBreakSelectAllUnpicksAPieceMovedByTheSort()
	{
		OpenInventory();
		m_pRun.Tap("SortEquip", "BreakAllButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("InvenPopupUI") && Host.FindWidget("ItemButton1") != null), m_pRun.m_pHost.Show());
		InvenPopupUI pPopup = UIManager.Instance().GetUI("InvenPopupUI") as InvenPopupUI;
		// The Relic Blade heads the list by level; by part the armour and rings come before it.
		Pick(4031);
		int iSlot = pPopup.GetSelectItemSlot();
		m_pRun.Tap("SortPart");
		Assert.NotEqual(iSlot, pPopup.GetSelectItemSlot());
		Assert.NotNull(Host.FindWidget("CheckSprite"));
		// The tap is watched, so a select-all that never returns fails here instead of hanging.
		Assert.True(Task.Run(() => m_pRun.Tap("AllSellButton")).Wait(30000), "the select-all tap did not return");
		Assert.Null(Host.FindWidget("CheckSprite"));
		Assert.Contains("PriceLabel: 0\n  Label: " + DataManager.Instance().GetGameText("Total_Break_Money") + "\n", m_pRun.m_pHost.Show());
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.Until(() => UIManager.Instance().GetUI("InvenPopupUI") == null), m_pRun.m_pHost.Show());
		CloseInventory();
	}

	// An EXP potion fed to a hero one potion short of the level cap of the player's level
	// takes it to the cap and no further; another then meets the cap's popup.
	[Fact]
	public void ExpPotionStopsAHeroAtTheLevelCap()
	{
		const int POTION = 2102;
		int iPotions = Count(POTION);
		OpenInventory();
		m_pRun.Tap("SortItem");
		m_pRun.Select(p => p.GetSelectItemTID() == POTION);
		m_pRun.Tap("UseButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("InvenExpUI") && Host.FindWidget("ItemButton1") != null), m_pRun.m_pHost.Show());
		// Elka, the highest level of the party, is the first card of the first line of three.
		string strElka = "ItemButton1 1";
		m_pRun.Tap(strElka);
		Assert.True(m_pRun.Until(() => Count(POTION) == iPotions - 1), m_pRun.m_pHost.Show());
		JCItemCharacter pElka = Net.GetCharacterItemTID(HeroesRun.ELKA);
		Assert.Equal(40, pElka.m_Level);
		Assert.Equal(50800, pElka.m_EXP);
		m_pRun.m_pHost.RunFrames(60);
		m_pRun.Tap(strElka);
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("PopupUI")), m_pRun.m_pHost.Show());
		Assert.Equal(DataManager.Instance().GetGameText("InvenExpMaxExp"), HeroesRun.Label("Text").text);
		Assert.Equal(iPotions - 1, Count(POTION));
		m_pRun.Tap("PopupOKButton", "CloseButton");
		Assert.True(m_pRun.Until(() => UIManager.Instance().GetUI("InvenExpUI") == null), m_pRun.m_pHost.Show());
		CloseInventory();
	}

	// A potion tapped on a hero (Bran, the second card) with the screen closed at once, before
	// the server's answer: the potion is used and its answer is taken without an error.
	[Fact]
	public void ExpPotionScreenClosedBeforeTheAnswerTakesItCleanly()
	{
		const int POTION = 2102;
		int iPotions = Count(POTION);
		int iErrors = EngineLoop.ExceptionCount;
		OpenInventory();
		m_pRun.Tap("SortItem");
		m_pRun.Select(p => p.GetSelectItemTID() == POTION);
		m_pRun.Tap("UseButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("InvenExpUI") && Host.FindWidget("ItemButton2") != null), m_pRun.m_pHost.Show());
		// The hero's tap, with no frames run after it: the close comes before the answer.
		m_pRun.m_pHost.Click(Host.FindWidget("ItemButton2", 1));
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.Until(() => Count(POTION) == iPotions - 1 && UIManager.Instance().GetUI("InvenExpUI") == null), m_pRun.m_pHost.Show());
		m_pRun.m_pHost.RunFrames(30);
		Assert.Equal(iErrors, EngineLoop.ExceptionCount);
		CloseInventory();
	}

	// A piece sold alone brings its price, and the inventory no longer lists it.
	[Fact]
	public void SingleSellTakesThePieceOffTheList()
	{
		int iGold = GameMoney.Instance().GamePoint;
		OpenInventory();
		InvenUI pInven = UIManager.Instance().GetUI("InvenUI") as InvenUI;
		m_pRun.Tap("SortEquip");
		m_pRun.Select(p => p.GetSelectItemTID() == 4003);
		int iUID = pInven.GetSelectItemUID();
		m_pRun.Tap("SellButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("InvenSellUI")), m_pRun.m_pHost.Show());
		m_pRun.Tap("SellButton");
		Assert.True(m_pRun.Until(() => UIManager.Instance().GetUI("InvenSellUI") == null && HeroesRun.Shown("InvenUI")), m_pRun.m_pHost.Show());
		Assert.False(Net.GetEquipItemMaterialDic().ContainsKey(iUID));
		Assert.Equal(iGold + DataManager.Instance().GetItemEquipData(4003).iMoney, GameMoney.Instance().GamePoint);
		// The selection and every row are pieces still held.
		Assert.True(Net.GetEquipItemMaterialDic().ContainsKey(pInven.GetSelectItemUID()));
		foreach (string strRow in HeroesRun.Rows())
		{
			m_pRun.Tap(strRow);
			Assert.NotEqual(iUID, pInven.GetSelectItemUID());
		}
		CloseInventory();
	}

	// A name change ticket; a one-letter name meets its popup, then the name (typed on
	// after it) takes the ticket and shows in the lobby.
	[Fact]
	public void NameChangeTicketRenamesThePlayer()
	{
		const int TICKET = 3661;
		OpenInventory();
		m_pRun.Tap("SortItem");
		m_pRun.Select(p => p.GetSelectItemTID() == TICKET);
		m_pRun.Tap("UseButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("NickChangeUI") && Host.FindWidget("NickInput") != null), m_pRun.m_pHost.Show());
		Assert.Equal(string.Empty, m_pRun.m_pHost.Run("type NickInput A"));
		m_pRun.Tap("PopupOKButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("PopupUI")), m_pRun.m_pHost.Show());
		Assert.Equal(DataManager.Instance().GetGameText("EErrorType_AccountIDLength"), HeroesRun.Label("Text").text);
		m_pRun.Tap("PopupOKButton");
		Assert.Equal(1, Count(TICKET));
		Assert.Equal(string.Empty, m_pRun.m_pHost.Run("type NickInput Hero2"));
		m_pRun.Tap("PopupOKButton");
		Assert.True(m_pRun.Until(() => UIManager.Instance().GetUI("NickChangeUI") == null && HeroesRun.Shown("PopupUI")), m_pRun.m_pHost.Show());
		Assert.Equal(0, Count(TICKET));
		m_pRun.Tap("PopupOKButton");
		CloseInventory();
		Assert.Contains("NickNameLabel: AHero2\n", m_pRun.m_pHost.Show());
	}

	// An Iron Sword at its upgrade limit, forged with a fixed option: the gauge filled
	// with stones, the popup's gem price paid, the sword becomes the next grade's piece with the
	// sword's enchant.
	[Fact]
	public void ForgeWithFixedOptionKeepsTheEnchant()
	{
		int iGems = GameMoney.Instance().CashPoint;
		int iGold = GameMoney.Instance().GamePoint;
		int iFixed = DataManager.Instance().GetBillingInfo(EUserActionType.EUserActionType_FixedOptionEquipmentUpgradeWeapon)[0].m_PriceValue;
		OpenInventory();
		m_pRun.Tap("SortEquip");
		m_pRun.Select(p => p.GetSelectItemUID() == m_pRun.m_iForgeUID);
		m_pRun.Tap("EnhanceButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("ForgeUI") && Host.FindWidget("Material ItemButton") != null), m_pRun.m_pHost.Show());
		m_pRun.Tap("Material ItemButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("ForgeMaterialSelectUI") && Host.FindWidget("MaterialItem1") != null), m_pRun.m_pHost.Show());
		for (int i = 0; i < 12 && HeroesRun.Label("GaugeLabel").text != "100%"; i++)
		{
			m_pRun.Tap("MaterialItem1");
		}
		Assert.Equal("100%", HeroesRun.Label("GaugeLabel").text);
		m_pRun.Tap("ChoiceButton", "CreatButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("ForgePopupUI") && Host.FindWidget("PopupOKButton") != null), m_pRun.m_pHost.Show());
		Assert.Equal(iFixed.ToString(), HeroesRun.Label("PriceLabel").text);
		m_pRun.Tap("PopupOKButton");
		Assert.True(m_pRun.Until(() => !Net.GetEquipItemMaterialDic().ContainsKey(m_pRun.m_iForgeUID) && Host.FindWidget("OKButton") != null), m_pRun.m_pHost.Show());
		JCItemEquip pMade = null;
		foreach (JCItemEquip pEquip in Net.GetEquipItemMaterialDic().Values)
		{
			if (pEquip.m_UID > m_pRun.m_iForgeUID)
			{
				pMade = pEquip;
			}
		}
		Assert.Equal(4011, pMade.m_TID);
		Assert.Equal(HeroesRun.ENCHANT_BASE, pMade.m_ExpandOption[0].m_Base);
		Assert.Equal(iGems - iFixed, GameMoney.Instance().CashPoint);
		Assert.Equal(iGold - 1000, GameMoney.Instance().GamePoint);
		m_pRun.Tap("OKButton", "CloseButton");
		Assert.True(m_pRun.Until(() => UIManager.Instance().GetUI("ForgeUI") == null && HeroesRun.Shown("InvenUI")), m_pRun.m_pHost.Show());
		CloseInventory();
	}

	// A transcend of the tower sword (rarity 17, grade 1): the screen tells its result in words,
	// success when the grade went up, failure when it stayed.
	[Fact]
	public void TranscendTellsItsResult()
	{
		const int STONE = 5002;
		int iStones = Count(STONE);
		OpenInventory();
		InvenUI pInven = UIManager.Instance().GetUI("InvenUI") as InvenUI;
		m_pRun.Tap("SortEquip");
		m_pRun.Select(p => p.GetSelectItemTID() == 4031);
		int iUID = pInven.GetSelectItemUID();
		m_pRun.Tap("EnhanceButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("EquipEnhanceTranscendUI") && Host.FindWidget("TranscendButton") != null), m_pRun.m_pHost.Show());
		m_pRun.Tap("TranscendButton");
		Assert.True(m_pRun.Until(() => Count(STONE) == iStones - 3 && Host.FindWidget("ResultLabel") != null), m_pRun.m_pHost.Show());
		Assert.Equal(Net.GetEquipItemInfo(iUID).m_Grade == 2 ? "Transcend succeeded! The grade went up." : "The transcend failed. The grade stays.", HeroesRun.Label("ResultLabel").text);
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.Until(() => UIManager.Instance().GetUI("EquipEnhanceTranscendUI") == null), m_pRun.m_pHost.Show());
		CloseInventory();
	}

	// An option reroll at its gem price; the piece then holds the option the screen shows.
	[Fact]
	public void OptionRerollPaysGemsAndShowsTheNewOption()
	{
		int iGems = GameMoney.Instance().CashPoint;
		int iPrice = DataManager.Instance().GetBillingInfo(EUserActionType.EUserActionType_EquipmentOptionChange_S)[0].m_PriceValue;
		OpenInventory();
		InvenUI pInven = UIManager.Instance().GetUI("InvenUI") as InvenUI;
		m_pRun.Tap("SortEquip");
		m_pRun.Select(p => p.GetSelectItemTID() == 4002);
		int iUID = pInven.GetSelectItemUID();
		m_pRun.Tap("OptionChangeButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("OptionChangeUI") && Host.FindWidget("ConfirmButton") != null), m_pRun.m_pHost.Show());
		m_pRun.Tap("OptionChangeButton");
		Assert.True(m_pRun.Until(() => GameMoney.Instance().CashPoint == iGems - iPrice), m_pRun.m_pHost.Show());
		// The reroll's show ends after three seconds; then the new option is on the screen.
		m_pRun.m_pHost.RunFrames(100);
		Assert.Contains(string.Empty + Net.GetEquipItemMaterialDic()[iUID].m_DefaultOption[0].m_Base, HeroesRun.Label("AfterStatLabel1").text);
		m_pRun.Tap("ConfirmButton");
		Assert.True(m_pRun.Until(() => UIManager.Instance().GetUI("OptionChangeUI") == null), m_pRun.m_pHost.Show());
		CloseInventory();
	}

	void OpenInventory()
	{
		m_pRun.Tap("InvenButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("InvenUI") && Host.FindWidget("SortEquip") != null), m_pRun.m_pHost.Show());
	}

	void CloseInventory()
	{
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.AtLobby(3000), m_pRun.m_pHost.Show());
	}

	// The hero list's class strSort, then the detail of its first hero, strName.
	void OpenHero(string strSort, string strName)
	{
		m_pRun.Tap("HeroButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("HeroUI") && Host.FindWidget(strSort) != null), m_pRun.m_pHost.Show());
		m_pRun.Tap(strSort, "ItemButton1");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("CharacterInfoUI")), m_pRun.m_pHost.Show());
		Assert.Contains(strName, HeroesRun.Label("NameLabel").text);
	}

	// Taps the bulk popup's rows until the one of iTID is picked (a row picked by the way is
	// tapped again, which unpicks it).
	void Pick(int iTID)
	{
		InvenPopupUI pPopup = UIManager.Instance().GetUI("InvenPopupUI") as InvenPopupUI;
		foreach (string strRow in HeroesRun.Rows())
		{
			m_pRun.Tap(strRow);
			if (pPopup.GetSelectItemTID() == iTID)
			{
				break;
			}
			m_pRun.Tap(strRow);
		}
		Assert.Equal(iTID, pPopup.GetSelectItemTID());
	}

	void CloseHero()
	{
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.Until(() => !HeroesRun.Shown("CharacterInfoUI") && HeroesRun.Shown("HeroUI")), m_pRun.m_pHost.Show());
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.AtLobby(3000), m_pRun.m_pHost.Show());
	}
}
