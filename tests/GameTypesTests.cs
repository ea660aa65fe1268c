/*
 * Unit tests for game-side types that need no server. They cover the friend list keyed by
 * nickname, the world arena ban check, the inventory equipment and material comparers, the hero
 * list sort, the item log queue, and the animation enum aliases. Helpers build plain instances
 * with only the fields each comparison reads.
 */
using System.Collections.Generic;
using Xunit;

public class GameTypesTests
{
	/// <summary>
	/// m_State holds the state as a byte, so the enum is cast on the way in.
	/// </summary>
	static JCFriend MakeFriend(long lUID, string sNick, EFriendState eState)
	{
		JCFriend pFriend = new JCFriend();
		pFriend.m_FriendAccountUID = lUID;
		pFriend.m_FriendNickName = sNick;
		pFriend.m_State = (byte)eState;
		return pFriend;
	}

	[Fact]
	public void FriendList_KeysByNickname_AndFindsByUidOrNickname()
	{
		JCFriendManager pManager = new JCFriendManager();
		pManager.AddFriend(MakeFriend(10, "Aria", EFriendState.EFriendState_Complete));
		pManager.AddFriend(MakeFriend(11, "Aria", EFriendState.EFriendState_Invite));	// same nickname replaces
		pManager.AddFriend(MakeFriend(12, "", EFriendState.EFriendState_Complete));		// no nickname: not kept

		// Of three adds only one entry remains, under "Aria".
		Assert.Single(pManager.m_MyFriends);

		JCFriend pFound;
		// UID 11 finds the replacing entry; UID 10 belonged to the replaced one, so it gives None
		// and a null friend.
		Assert.Equal(EFriendState.EFriendState_Invite, pManager.GetFriend(11, out pFound));
		Assert.Equal("Aria", pFound.m_FriendNickName);
		Assert.Equal(EFriendState.EFriendState_Invite, pManager.GetFriend("Aria", out pFound));
		Assert.Equal(EFriendState.EFriendState_None, pManager.GetFriend(10, out pFound));
		Assert.Null(pFound);
		Assert.Equal(EFriendState.EFriendState_None, pManager.GetFriend("Nobody", out pFound));
		Assert.Null(pFound);
	}

	[Fact]
	public void FriendList_AcceptRemoveAndClearRecommend()
	{
		JCFriendManager pManager = new JCFriendManager();
		pManager.AddFriend(MakeFriend(1, "A", EFriendState.EFriendState_Accept));
		pManager.AddFriend(MakeFriend(2, "B", EFriendState.EFriendState_Recommend));
		pManager.AddFriend(MakeFriend(3, "C", EFriendState.EFriendState_Recommend));
		pManager.AddFriend(MakeFriend(4, "D", EFriendState.EFriendState_Complete));

		// Accepting UID 1 turns A's state from Accept to Complete.
		pManager.AccectFriend(1);
		Assert.Equal((byte)EFriendState.EFriendState_Complete, pManager.m_MyFriends["A"].m_State);

		// Only the two Recommend entries go; A and D keep their order.
		pManager.ClearRecommendFriends();
		Assert.Equal(new[] { "A", "D" }, new List<string>(pManager.m_MyFriends.Keys).ToArray());

		pManager.RemoveFriend(4L);
		pManager.RemoveFriend(99L);		// unknown UID: nothing happens
		Assert.Equal(new[] { "A" }, new List<string>(pManager.m_MyFriends.Keys).ToArray());
		// With one friend left, index 1 returns it, so this index does not start at zero.
		Assert.Same(pManager.m_MyFriends["A"], pManager.GetMyFriendByIndex(1));
	}

	[Fact]
	public void WorldArena_OnlyCurrentLeagueBansBlock()
	{
		WorldArenaInfo pInfo = new WorldArenaInfo();
		// With no ban arrays set, the check answers false instead of failing.
		Assert.False(pInfo.IsBanCharacter(1001));		// no ban data yet

		WORLD_ARENA_BAN_DATA pAll = new WORLD_ARENA_BAN_DATA();
		pAll.m_CharacterTID = 1001;
		WORLD_ARENA_BAN_DATA pNow = new WORLD_ARENA_BAN_DATA();
		pNow.m_CharacterTID = 1002;
		pNow.m_State = 1;
		pInfo.m_BanCharacterInfo = new[] { pAll, pNow };
		pInfo.m_NowLeagueBanCharacterInfo = new[] { pNow };

		// 1001 is only in the full ban list and 1002 is in the current league's list; only the
		// current list counts.
		Assert.False(pInfo.IsBanCharacter(1001));
		Assert.True(pInfo.IsBanCharacter(1002));
	}

	static JCItemEquip MakeEquip(int iUID, int iTID, byte byLevel)
	{
		JCItemEquip pEquip = new JCItemEquip();
		pEquip.m_UID = iUID;
		pEquip.m_TID = iTID;
		pEquip.m_Level = byLevel;
		return pEquip;
	}

	static ItemEquipData MakeEquipData(int iPart, int iRare)
	{
		ItemEquipData pData = new ItemEquipData();
		pData.iItemType = iPart;
		pData.iRare = iRare;
		return pData;
	}

	[Fact]
	public void InvenSort_EquipByKeyThenRarityLevelTid()
	{
		// a: level 3, rarity 8, TID 500; b: level 7, rarity 5, TID 400; c: level 7, rarity 5, TID
		// 300.
		JCItemEquip a = MakeEquip(1, 500, 3), b = MakeEquip(2, 400, 7), c = MakeEquip(3, 300, 7);
		ItemEquipData da = MakeEquipData(1, 8), db = MakeEquipData(3, 5), dc = MakeEquipData(3, 5);

		// Level, highest first; equal level falls back to rarity, then TID (lower first).
		Assert.True(ListPanelInven.CompareEquip(b, db, a, da, ListPanelInven.SORT_LEVEL, true) < 0);
		// c and b tie on level 7 and rarity 5, so TID 300 below 400 puts c first.
		Assert.True(ListPanelInven.CompareEquip(c, dc, b, db, ListPanelInven.SORT_LEVEL, true) < 0);
		// Ascending turns only the key around.
		Assert.True(ListPanelInven.CompareEquip(a, da, b, db, ListPanelInven.SORT_LEVEL, false) < 0);
		// Grade sorts by the item's rarity.
		Assert.True(ListPanelInven.CompareEquip(a, da, b, db, ListPanelInven.SORT_GRADE, true) < 0);
		// An item compared with itself gives 0.
		Assert.Equal(0, ListPanelInven.CompareEquip(a, da, a, da, ListPanelInven.SORT_PART, true));
	}

	[Fact]
	public void InvenSort_MaterialByCountOrGrade()
	{
		JCItemMaterial a = new JCItemMaterial(), b = new JCItemMaterial();
		a.m_TID = 3001; a.m_Count = 5;
		b.m_TID = 3002; b.m_Count = 20;

		// b's count 20 beats a's 5 when sorting by number, highest first. The second argument is
		// what grade compares: 4 comes before 1 descending, and 1 before 4 ascending.
		Assert.True(ListPanelInven.CompareMaterial(b, 1, 0, a, 4, 0, ListPanelInven.SORT_NUMBER, true) < 0);
		Assert.True(ListPanelInven.CompareMaterial(a, 4, 0, b, 1, 0, ListPanelInven.SORT_GRADE, true) < 0);
		Assert.True(ListPanelInven.CompareMaterial(b, 1, 0, a, 4, 0, ListPanelInven.SORT_GRADE, false) < 0);
	}

	/// <summary>
	/// An unowned hero gets null server data; an owned one gets its level and the Stage play slot
	/// value.
	/// </summary>
	static UnitSortInfo MakeUnit(int iTID, bool bOwned, byte byLevel, byte byStageSlot)
	{
		UnitSortInfo pInfo = new UnitSortInfo();
		CharacterData pClient = new CharacterData();
		pClient.iID = iTID;
		JCItemCharacter pServer = null;
		if (bOwned)
		{
			pServer = new JCItemCharacter();
			pServer.m_TID = iTID;
			pServer.m_Level = byLevel;
			pServer.m_PlaySlot[(int)EPlaySlotType.EPlaySlotType_Stage] = byStageSlot;
		}
		pInfo.SetServerData(pServer, pClient);
		return pInfo;
	}

	[Fact]
	public void HeroList_OwnedFirst_PartyFirst_ThenLevel()
	{
		List<UnitSortInfo> pList = new List<UnitSortInfo>
		{
			MakeUnit(1005, false, 0, 0),
			MakeUnit(1004, true, 10, 0),
			MakeUnit(1003, true, 30, 0),
			MakeUnit(1002, true, 5, 2),
			MakeUnit(1001, false, 0, 0),
		};
		pList.Sort(delegate (UnitSortInfo a, UnitSortInfo b) { return UnitListPanel.SortUnit(a, b, EPlaySlotType.EPlaySlotType_Stage); });

		int[] iOrder = new int[pList.Count];
		for (int i = 0; i < pList.Count; i++) iOrder[i] = pList[i].iTID;
		// 1002 is first as the only one with a Stage slot. The other owned heroes follow by level
		// (30, then 10). The unowned ones follow by TID, 1001 before 1005, whatever their input
		// order.
		Assert.Equal(new[] { 1002, 1003, 1004, 1001, 1005 }, iOrder);
	}

	[Fact]
	public void ItemLog_SendsOnlyStartedItemsWithATid()
	{
		LogManager.Init(true, false);
		// The queue may hold entries from earlier tests, so counts are taken relative to iBefore.
		int iBefore = LogManager.GetQueue().Count;

		LogManager.m_pItemData.EndGetItem(LOG_ITEM_RESULT_CODE.GACHA, string.Empty);		// no Start: nothing
		Assert.Equal(iBefore, LogManager.GetQueue().Count);

		// Pairs (3001,2), (0,5) and (3002,0): TID 0 and count 0 both drop a pair, so only 3001 x2
		// is logged.
		LogManager.m_pItemData.StartSynthItem(new[] { 3001, 0, 3002 }, new[] { 2, 5, 0 });
		LogManager.m_pItemData.EndSynthItem(new ITEM_BASE_DATA());		// no result item
		Assert.Equal(iBefore + 1, LogManager.GetQueue().Count);		// TID 0 and count 0 are left out
		// Consumed materials are logged with a negative count, so 2 appears as COUNT=-2.
		Assert.StartsWith("ITEM|TYPE=" + LOG_ITEM_TYPE.SYNTHESIS + "|ID=3001|UID=0|COUNT=-2|", LogManager.GetQueue()[iBefore]);

		LogManager.m_pItemData.EndSynthItem(new ITEM_BASE_DATA());		// already sent: nothing more
		Assert.Equal(iBefore + 1, LogManager.GetQueue().Count);
	}

	[Fact]
	public void AnimationNames_OfBothFilesShareTheSlots()
	{
		// The alias names share the same enum values, so code using either name hits the same
		// slot.
		Assert.Equal(eAniType.eAni_AttackIdle, eAniType.eAni_FightIdle);
		Assert.Equal(eAniType.eAni_Skill3Ready, eAniType.eAni_Skill3r);
		Assert.Equal(eAniType.eAni_Skill2Cast, eAniType.eAni_Skill2c);
		Assert.Equal(24, (int)eAniType.eAnimMax);
		Assert.True((int)eAniType.eAni_DeathWait1 > (int)eAniType.eAni_Max);
		Assert.Equal(eAniGroupType.eAni_GroupMax, eAniGroupType.eAniGroup_Max);
	}
}
