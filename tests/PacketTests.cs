/*
 * Checks the packet codec: packets written with Write and read back with Read keep their fields.
 * RoundTrip sets the header size from Size(), writes into a buffer of exactly that size, and
 * requires Write and Read to report the same byte count. Other tests check the width and NUL of
 * MUtil string fields, that a second Read leaves records from a first Read alone, and a reflection
 * pass over every concrete packet class.
 */
using System;
using System.Linq;
using System.Reflection;
using Xunit;

public class PacketTests
{
	static T RoundTrip<T>(T pOut) where T : JPPacket, new()
	{
		// The size field travels in the header, so it is set before Write and compared after Read.
		pOut.m_Size = (short)pOut.Size();
		byte[] Buffer = new byte[pOut.Size()];
		int iWritten = pOut.Write(Buffer, 0);
		Assert.Equal(pOut.Size(), iWritten);

		T pIn = new T();
		int iRead = pIn.Read(Buffer, 0);
		Assert.Equal(iWritten, iRead);
		Assert.Equal(pOut.m_Size, pIn.m_Size);
		return pIn;
	}

	static DB_CHARACTER_DATA MakeCharacter(int iTID)
	{
		DB_CHARACTER_DATA pChar = new DB_CHARACTER_DATA();
		pChar.m_TID = iTID;
		pChar.m_Level = 30;
		pChar.m_Rare = 4;
		pChar.Size();
		// Fresh arrays of 60, 8 and 6 bytes; slot 28 gets 77 so its survival can be checked after
		// the round trip.
		pChar.m_PlaySlot = new byte[60];
		pChar.m_PlaySlot[28] = 77;
		pChar.m_SkillLevel = new byte[8];
		pChar.m_Requirement = new byte[6];
		pChar.m_Equipment[2].m_UID = iTID * 10;
		pChar.m_CostumeTID = 9000 + iTID;
		return pChar;
	}

	[Fact]
	public void HeaderAndRequestsSurviveWriteAndRead()
	{
		JPPacketArenaReservedBattleReq pNick = new JPPacketArenaReservedBattleReq();
		pNick.m_Type = JPPacketArenaReservedBattleReq.g_Type;
		pNick.m_Error = 25;
		pNick.m_CallbackID = 1234;
		// Mixed Hangul and ASCII makes the string field carry multi-byte UTF-8; error and callback
		// check the header's two short fields.
		pNick.m_TargetNickName = "용사 Hero";
		JPPacketArenaReservedBattleReq pNickIn = RoundTrip(pNick);
		Assert.Equal("용사 Hero", pNickIn.m_TargetNickName);
		Assert.Equal((short)25, pNickIn.m_Error);
		Assert.Equal((short)1234, pNickIn.m_CallbackID);
		Assert.Equal(JPPacketArenaReservedBattleReq.g_Type, pNickIn.m_Type);

		JPPacketEquipmentLevelReq pLevel = new JPPacketEquipmentLevelReq();
		pLevel.m_CharacterTID = 101;
		pLevel.m_Target = 2;
		pLevel.m_Data[0].m_ItemTID = 3001;
		pLevel.m_Data[0].m_ItemCount = 5;
		// Index 49 checks an entry far from the first, not just entry 0.
		pLevel.m_Data[49].m_ItemTID = 3049;
		JPPacketEquipmentLevelReq pLevelIn = RoundTrip(pLevel);
		Assert.Equal(101, pLevelIn.m_CharacterTID);
		Assert.Equal(2, pLevelIn.m_Target);
		Assert.Equal(5, pLevelIn.m_Data[0].m_ItemCount);
		Assert.Equal(3049, pLevelIn.m_Data[49].m_ItemTID);

		JPPacketStageStartReq pStart = new JPPacketStageStartReq();
		pStart.m_StageTID = 1207;
		// 1L << 40 does not fit in 32 bits, so the value only survives if the field is written as
		// eight bytes.
		pStart.m_FriendAccountUID = 1L << 40;
		pStart.m_BoostItem = 1;
		JPPacketStageStartReq pStartIn = RoundTrip(pStart);
		Assert.Equal(1207, pStartIn.m_StageTID);
		Assert.Equal(1L << 40, pStartIn.m_FriendAccountUID);
		Assert.Equal((byte)1, pStartIn.m_BoostItem);
	}

	[Fact]
	public void AcksWithNestedRecordsSurviveWriteAndRead()
	{
		JPPacketArenaRevengeAck pRevenge = new JPPacketArenaRevengeAck();
		pRevenge.m_NickName = "Rival";
		pRevenge.m_Rank = 12;
		pRevenge.m_LoseCount = 3;
		pRevenge.m_LeaderSlot = MakeCharacter(7);
		pRevenge.m_DefenseSlot[4] = MakeCharacter(8);
		JPPacketArenaRevengeAck pRevengeIn = RoundTrip(pRevenge);
		Assert.Equal("Rival", pRevengeIn.m_NickName);
		Assert.Equal(12, pRevengeIn.m_Rank);
		Assert.Equal((short)3, pRevengeIn.m_LoseCount);
		Assert.Equal(9007, pRevengeIn.m_LeaderSlot.m_CostumeTID);
		Assert.Equal((byte)77, pRevengeIn.m_LeaderSlot.m_PlaySlot[28]);
		Assert.Equal(80, pRevengeIn.m_DefenseSlot[4].m_Equipment[2].m_UID);
		// An untouched defence slot reads back as TID 0.
		Assert.Equal(0, pRevengeIn.m_DefenseSlot[0].m_TID);

		JPPacketRaidDetailAck pRaid = new JPPacketRaidDetailAck();
		pRaid.m_RaidData.m_RaidTID = 3;
		// 5000000000 is past int.MaxValue (2147483647), so the HP field must be 64-bit.
		pRaid.m_RaidData.m_HPMax = 5000000000L;
		pRaid.m_RankingData[9].m_NickName = "Last";
		pRaid.m_RankingData[9].m_Damage = 42;
		JPPacketRaidDetailAck pRaidIn = RoundTrip(pRaid);
		Assert.Equal(3, pRaidIn.m_RaidData.m_RaidTID);
		Assert.Equal(5000000000L, pRaidIn.m_RaidData.m_HPMax);
		Assert.Equal("Last", pRaidIn.m_RankingData[9].m_NickName);
		Assert.Equal(42L, pRaidIn.m_RankingData[9].m_Damage);
		// An unset nickname reads back as an empty string, not null.
		Assert.Equal("", pRaidIn.m_RankingData[0].m_NickName);

		JPPacketArenaRecommendListAck pList = new JPPacketArenaRecommendListAck();
		// Count 2 with only entry 1 filled; entry 0 travels as defaults.
		pList.m_DataCount = 2;
		pList.m_Data[1].m_NickName = "Second";
		pList.m_Data[1].m_ArenaRank = 40;
		pList.m_Data[1].m_DefenseSlot[0] = MakeCharacter(11);
		JPPacketArenaRecommendListAck pListIn = RoundTrip(pList);
		Assert.Equal((short)2, pListIn.m_DataCount);
		Assert.Equal("Second", pListIn.m_Data[1].m_NickName);
		Assert.Equal(40, pListIn.m_Data[1].m_ArenaRank);
		Assert.Equal(11, pListIn.m_Data[1].m_DefenseSlot[0].m_TID);

		JPPacketEventAck pEvent = new JPPacketEventAck();
		pEvent.m_EventCount = 1;
		pEvent.m_EventItem[0].m_EventID = 5;
		pEvent.m_EventItem[0].m_Item = new ITEM_BASE_DATA[10];
		pEvent.m_EventItem[0].m_Item[9].m_ItemTID = 2004;
		JPPacketEventAck pEventIn = RoundTrip(pEvent);
		Assert.Equal(5, pEventIn.m_EventItem[0].m_EventID);
		Assert.Equal(2004, pEventIn.m_EventItem[0].m_Item[9].m_ItemTID);
	}

	[Fact]
	public void ReadingARecordTwiceDoesNotChangeAnEarlierCopy()
	{
		// Two encodings of one event that differ only in the first item's TID (1, then 2).
		JPPacketEventAck pEvent = new JPPacketEventAck();
		pEvent.m_EventItem[0].m_Item = new ITEM_BASE_DATA[10];
		pEvent.m_EventItem[0].m_Item[0].m_ItemTID = 1;
		byte[] First = new byte[pEvent.Size()];
		pEvent.Write(First, 0);
		pEvent.m_EventItem[0].m_Item[0].m_ItemTID = 2;
		byte[] Second = new byte[pEvent.Size()];
		pEvent.Write(Second, 0);

		JPPacketEventAck pShared = new JPPacketEventAck();
		pShared.Read(First, 0);
		EVENT_ITEM_DATA pKept = pShared.m_EventItem[0];
		pShared.Read(Second, 0);
		// pKept must still show 1 after the second Read into the same packet, so Read may not
		// write into the item array the first read produced.
		Assert.Equal(1, pKept.m_Item[0].m_ItemTID);
		Assert.Equal(2, pShared.m_EventItem[0].m_Item[0].m_ItemTID);
	}

	[Fact]
	public void StringFieldsKeepTheirWidthAndANul()
	{
		// Every byte starts as 0xEE so any write outside the field shows.
		byte[] Buffer = new byte[12];
		for (int i = 0; i < Buffer.Length; ++i)
			Buffer[i] = 0xEE;

		MUtil.WriteString(Buffer, "가나다라", 1, 10);
		// Three three-byte characters fit in 9 bytes; the fourth would leave no NUL, so it is dropped.
		Assert.Equal("가나다", MUtil.ReadString(Buffer, 1, 10));
		// The field spans bytes 1 to 10: the three characters fill 1 to 9 and byte 10 is the NUL,
		// while bytes 0 and 11 stay 0xEE.
		Assert.Equal(0, Buffer[10]);
		Assert.Equal(0xEE, Buffer[0]);
		Assert.Equal(0xEE, Buffer[11]);

		// A null string writes as empty and still stays inside the field.
		MUtil.WriteString(Buffer, null, 1, 10);
		Assert.Equal("", MUtil.ReadString(Buffer, 1, 10));
		Assert.Equal(0xEE, Buffer[11]);

		// The int and long overloads must match BitConverter's layout, here for a negative int and
		// a value near long.MinValue.
		MUtil.Write(Buffer, -2, 0);
		Assert.Equal(-2, BitConverter.ToInt32(Buffer, 0));
		MUtil.Write(Buffer, long.MinValue + 5, 0);
		Assert.Equal(long.MinValue + 5, BitConverter.ToInt64(Buffer, 0));
	}

	[Fact]
	public void EveryPacketClassHasAShortTypeFirstAndAFixedSizeThatFits()
	{
		// Every concrete JPPacket subclass with a public parameterless constructor in the
		// assembly.
		Type[] PacketTypes = typeof(JPPacket).Assembly.GetTypes()
			.Where(t => t.IsSubclassOf(typeof(JPPacket)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
			.ToArray();
		Assert.NotEmpty(PacketTypes);

		foreach (Type t in PacketTypes)
		{
			// The socket takes the type code from the first public static field and unboxes it as short.
			FieldInfo[] Statics = t.GetFields(BindingFlags.Public | BindingFlags.Static);
			// Each assertion carries the type name, so a failure names the packet.
			Assert.True(Statics.Length > 0, t.Name);
			Assert.Equal(typeof(short), Statics[0].FieldType);
			Assert.True((short)Statics[0].GetValue(null) > 0, t.Name);

			JPPacket pPacket = (JPPacket)Activator.CreateInstance(t);
			// A default-built packet must write and read exactly Size() bytes, with nothing left
			// over and nothing past the buffer.
			int iSize = pPacket.Size();
			byte[] Buffer = new byte[iSize];
			Assert.True(iSize == pPacket.Write(Buffer, 0), t.Name + " Write");
			Assert.True(iSize == pPacket.Read(Buffer, 0), t.Name + " Read");
			// The receive buffer closes the connection on anything longer than 16384 bytes.
			if (t.Name.EndsWith("Ack"))
				Assert.True(iSize <= 16384, t.Name + " " + iSize);
		}
	}
}
