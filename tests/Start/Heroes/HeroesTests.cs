using System;
using UnityEngine;
using GameHost;
using StandInServer;
using Xunit;

/// <summary>
/// The stand-in server and the program, started once for the hero and item jobs: a level 30
/// account that has done its lessons, with Mira's costume, Elka at the end of the hero level cap
/// of level 30 but one potion, and an Iron Sword at its upgrade limit with an enchant (the forge
/// takes it), then the lobby.
/// </summary>
public class HeroesRun : IDisposable
{
	public const int MIRA = 1029;
	public const int ELKA = 1008;
	public const int COSTUME = 6002;
	public const int ENCHANT_BASE = 7;

	public StandIn m_pServer;
	public Host m_pHost;
	public int m_iForgeUID;

	public HeroesRun()
	{
		ServerSettings pServerSettings = StartRun.MakeServerSettings(true);
		PlayerState pNew = pServerSettings.NewPlayer;
		pNew.UserLevel = 30;
		pNew.Materials.Add(COSTUME, 1);
		// Level 30 caps heroes at 40; chexp's level 40 row ends at 50800.
		pNew.Heroes[ELKA].Level = 40;
		pNew.Heroes[ELKA].Exp = 50800 - 100;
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
	/// Taps each widget in turn (a name, or a name and its row number); every one must be there.
	/// </summary>
	public void Tap(params string[] pNames)
	{
		foreach (string strName in pNames)
		{
			Assert.True(m_pHost.RunUntil(() => UIManager.Instance().IsInputPossible(), 300), m_pHost.Show());
			Assert.Equal(string.Empty, m_pHost.Run("click " + strName));
		}
	}

	public bool Until(Func<bool> pCondition)
	{
		return m_pHost.RunUntil(pCondition, 600);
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

	// Job 40: a hero not owned, whose shards the player holds, is summoned from the hero list.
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
		Assert.True(iShards > Count(VEY));
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("HeroUI") && UIManager.Instance().GetUI("SummonCharacterUI") == null), m_pRun.m_pHost.Show());
		Assert.Equal("2 / 2", HeroesRun.Label("QuantityLabel").text);
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.AtLobby(300), m_pRun.m_pHost.Show());
	}

	// Job 41: an empty equipment slot of a hero opens the inventory's equipment tab; the piece
	// picked there goes on the hero when it closes, and its stat shows beside the hero's.
	[Fact]
	public void HeroDetailPutsThePickedPieceOnAnEmptySlot()
	{
		OpenMira();
		m_pRun.Tap("EquipTab", "EquipSlot1");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("InvenUI") && Host.FindWidget("ItemButton1") != null), m_pRun.m_pHost.Show());
		InvenUI pInven = UIManager.Instance().GetUI("InvenUI") as InvenUI;
		m_pRun.Tap("ItemButton1");
		int iUID = pInven.GetSelectItemUID();
		int iTID = Net.GetEquipItemMaterialDic()[iUID].m_TID;
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.Until(() => Net.GetCharacterItemTID(HeroesRun.MIRA).m_Equipment[0].m_UID == iUID), m_pRun.m_pHost.Show());
		Assert.Equal(iTID, Net.GetCharacterItemTID(HeroesRun.MIRA).m_Equipment[0].m_TID);
		Assert.False(Net.GetEquipItemMaterialDic().ContainsKey(iUID));
		m_pRun.Tap("InfoTab");
		Assert.Contains("(+", m_pRun.m_pHost.Show());
		CloseHero();
	}

	// Job 42: the costume shop from the hero screen comes up; Mira's costume the player holds is
	// worn from its card, and back on the hero screen the skin tab lists it, checked.
	[Fact]
	public void CostumeShopFromTheHeroScreenPutsOnAHeldCostume()
	{
		string strCostume = DataManager.Instance().GetItemCostumeData(HeroesRun.COSTUME).pItemName;
		OpenMira();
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
		CloseHero();
	}

	// The hero list's mages, then Mira's detail.
	void OpenMira()
	{
		m_pRun.Tap("HeroButton");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("HeroUI") && Host.FindWidget("SortSorcerer") != null), m_pRun.m_pHost.Show());
		m_pRun.Tap("SortSorcerer", "ItemButton1");
		Assert.True(m_pRun.Until(() => HeroesRun.Shown("CharacterInfoUI")), m_pRun.m_pHost.Show());
		Assert.Contains("Mira", HeroesRun.Label("NameLabel").text);
	}

	void CloseHero()
	{
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.Until(() => UIManager.Instance().GetUI("CharacterInfoUI") == null && HeroesRun.Shown("HeroUI")), m_pRun.m_pHost.Show());
		m_pRun.Tap("CloseButton");
		Assert.True(m_pRun.AtLobby(300), m_pRun.m_pHost.Show());
	}
}
