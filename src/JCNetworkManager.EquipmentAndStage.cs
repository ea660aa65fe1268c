using System;
using System.Collections.Generic;
using UnityEngine;

public partial class JCNetworkManager : JCNetworkSocket
{
#region : 장비
	public void RecvEquipmentDismantleAck(JPPacket Packet)
	{
		JPPacketEquipmentDismantleAck Recv = Packet as JPPacketEquipmentDismantleAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		// The materials won by dismantling close the break log that SendEquipmentDismantleReq
		// opened. Only the first m_DataCount entries are filled.
		for (int i = 0; i < Recv.m_DataCount; ++i)
		{
			LogManager.CustomMoneyLogAPSP(Recv.m_Data[i].m_ItemTID, Recv.m_Data[i].m_ItemCount, LOG_MONEY_CODE.U_BREAK_ITEM, LOG_MONEY_DETAIL.DISMANTAL);
		}

		LogManager.m_pItemData.StartGetItem(Recv.m_Data);
		LogManager.m_pItemData.EndGetItem(LOG_ITEM_RESULT_CODE.BREAK_RESULT, string.Empty);

		InvenBreakAllUI pUI = UIManager.Instance().GetUI("InvenBreakAllUI") as InvenBreakAllUI;
		if (pUI != null)
		{
			pUI.SetData(Recv.m_Data, Recv.m_DataCount);
		}
	}

	/// <summary>
	/// iTarget is slot + 1 of hero iCharacterTID's equipment, or, with iCharacterTID 0, the UID of
	/// an item in the bag (as for every equipment request).
	/// </summary>
	public void SendEquipmentMagicalReq(JCCallbackFunc Func, int iCharacterTID, int iTarget, int iMagicalType)
	{
		JPPacketEquipmentMagicalReq Send = new JPPacketEquipmentMagicalReq();
		Send.m_CharacterTID = iCharacterTID;
		Send.m_Target = iTarget;
		Send.m_MagicalType = iMagicalType;

		base.Send(Func, Send);
	}

	public void RecvEquipmentMagicalAck(JPPacket Packet)
	{
		JPPacketEquipmentMagicalAck Recv = Packet as JPPacketEquipmentMagicalAck;

		if (Recv.m_Error != 0)
		{
			return;
		}
	}

	/// <summary>
	/// Clears enchant slot iOptionIndex of the item (iTarget as in SendEquipmentMagicalReq).
	/// </summary>
	public void SendEquipmentCancelReq(JCCallbackFunc Func, int iCharacterTID, int iTarget, int iOptionIndex)
	{
		JPPacketEquipmentCancelReq Send = new JPPacketEquipmentCancelReq();
		Send.m_CharacterTID = iCharacterTID;
		Send.m_Target = iTarget;
		Send.m_OptionIndex = iOptionIndex;

		base.Send(Func, Send);
	}

	public void RecvEquipmentCancelAck(JPPacket Packet)
	{
		JPPacketEquipmentCancelAck Recv = Packet as JPPacketEquipmentCancelAck;

		if (Recv.m_Error != 0)
		{
			return;
		}
	}

	public void RecvUnequipItemAck(JPPacket Packet)
	{
		JPPacketUnequipItemAck Recv = Packet as JPPacketUnequipItemAck;

		if (Recv.m_Error != 0)
		{
			return;
		}
	}

	/// <summary>
	/// iReqMaterial is the material the transcend row asks for (iTarget as in
	/// SendEquipmentMagicalReq).
	/// </summary>
	public void SendEquipmentTranscendReq(JCCallbackFunc Func, int iCharacterTID, int iTarget, int iReqMaterial)
	{
		JPPacketEquipmentTranscendReq Send = new JPPacketEquipmentTranscendReq();
		Send.m_CharacterTID = iCharacterTID;
		Send.m_Target = iTarget;
		Send.m_ReqMaterial = iReqMaterial;

		base.Send(Func, Send);
	}

	public void RecvEquipmentTranscendAck(JPPacket Packet)
	{
		JPPacketEquipmentTranscendAck Recv = Packet as JPPacketEquipmentTranscendAck;

		if (Recv.m_Error != 0)
		{
			return;
		}
	}

	/// <summary>
	/// iItem is the slot number the option screen sends: slot + 1 for an equipped item, or the
	/// item UID for an item in the bag. A ticket price type pays with the ticket; any other price
	/// type pays with points.
	/// </summary>
	public void SendEquipmentOptionChangeReq(JCCallbackFunc Func, int iCharacterTID, int iItem, int iPriceType)
	{
		JPPackeEquipmentOptionChangeReq Send = new JPPackeEquipmentOptionChangeReq();
		Send.m_CharacterTID = iCharacterTID;
		Send.m_Target = iItem;
		if (iPriceType == (int)EPriceItemType.ChangeTicket_1 || iPriceType == (int)EPriceItemType.ChangeTicket_2)
		{
			Send.m_UseCashPoint = 0;
		}
		else
		{
			Send.m_UseCashPoint = 1;
		}

		base.Send(Func, Send);
	}

	/// <summary>
	/// The changed item replaces the stored copy, either in the bag or in the slot of the character
	/// that wears it, and the option screen gets the new options to show.
	/// </summary>
	public void RecvEquipmentOptionChangeAck(JPPacket Packet)
	{
		JPPackeEquipmentOptionChangeAck Recv = Packet as JPPackeEquipmentOptionChangeAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		JCItemEquip ItemEquip = null;
		if (m_ItemEquipmentDic.TryGetValue(Recv.m_Data.m_UID, out ItemEquip))
		{
			ItemEquip.m_TID = Recv.m_Data.m_TID;
			ItemEquip.m_Level = Recv.m_Data.m_Level;
			ItemEquip.m_EXP = Recv.m_Data.m_EXP;
			ItemEquip.m_Grade = Recv.m_Data.m_Grade;
			ItemEquip.m_Rare = Recv.m_Data.m_Rare;
			for (int j = 0; j < 3; ++j)
			{
				ItemEquip.m_DefaultOption[j].Set(Recv.m_Data.m_DefaultOption[j]);
				ItemEquip.m_ExpandOption[j].Set(Recv.m_Data.m_ExpandOption[j]);
			}
		}
		else
		{
			foreach (JCItemCharacter ItemCharacter in m_ItemCharacterDic.Values)
			{
				for (int j = 0; j < 4; ++j)
				{
					if (ItemCharacter.m_Equipment[j].m_UID == Recv.m_Data.m_UID)
					{
						ItemCharacter.m_Equipment[j].Set(Recv.m_Data);
					}
				}
			}
		}

		OptionChagneUI pUI = UIManager.Instance().GetUI("OptionChangeUI") as OptionChagneUI;
		if (pUI != null)
		{
			pUI.SetNewOptionData(Recv.m_Data);
		}
	}
#endregion

#region : 재료
	/// <summary>
	/// The packet may carry only the changed materials. A count of 0 or below removes the material,
	/// and materials not in the packet keep their entry.
	/// </summary>
	public void RecvMaterialDataAck(JPPacket Packet)
	{
		JPPacketMaterialDataAck Recv = Packet as JPPacketMaterialDataAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		for (int i = 0; i < Recv.m_DataCount; ++i)
		{
			if (Recv.m_Data[i].m_Count <= 0)
			{
				m_ItemMaterialDic.Remove(Recv.m_Data[i].m_TID);
				continue;
			}

			JCItemMaterial ItemMaterial = null;
			if (m_ItemMaterialDic.TryGetValue(Recv.m_Data[i].m_TID, out ItemMaterial) == false)
			{
				ItemMaterial = new JCItemMaterial();
				m_ItemMaterialDic.Add(Recv.m_Data[i].m_TID, ItemMaterial);
			}

			ItemMaterial.m_TID = Recv.m_Data[i].m_TID;
			ItemMaterial.m_Count = Recv.m_Data[i].m_Count;
		}
	}

	/// <summary>
	/// The list ends at the first TID of 0. At most 50 materials fit in one request.
	/// </summary>
	public void SendMaterialSellReq(JCCallbackFunc Func, int[] MaterialTID, int[] MaterialNumber)
	{
		JPPacketMaterialSellReq Send = new JPPacketMaterialSellReq();
		for (int i = 0; i < MaterialTID.Length; ++i)
		{
			if (i >= 50 || MaterialTID[i] == 0)
			{
				break;
			}
			Send.m_Data[i].m_ItemTID = MaterialTID[i];
			Send.m_Data[i].m_ItemCount = MaterialNumber[i];
		}

		base.Send(Func, Send);
	}

	public void RecvMaterialSellAck(JPPacket Packet)
	{
		JPPacketMaterialSellAck Recv = Packet as JPPacketMaterialSellAck;

		if (Recv.m_Error != 0)
		{
			return;
		}
	}

	/// <summary>
	/// Makes one upgrade material iMaterialTID from the materials its recipe names.
	/// </summary>
	public void SendMakingRequirementReq(JCCallbackFunc Func, int iMaterialTID)
	{
		JPPacketMakingRequirementReq Send = new JPPacketMakingRequirementReq();
		Send.m_MaterialTID = iMaterialTID;

		base.Send(Func, Send);
	}

	public void RecvMakingRequirementAck(JPPacket Packet)
	{
		JPPacketMakingRequirementAck Recv = Packet as JPPacketMakingRequirementAck;

		if (Recv.m_Error != 0)
		{
			return;
		}
	}
#endregion

#region : 채팅
	public void SendEnterChatChannelReq(JCCallbackFunc Func, int iLanguage, int iChannel)
	{
		JPPacketEnterChatChannelReq Send = new JPPacketEnterChatChannelReq();
		Send.m_Language = (Int16)iLanguage;
		Send.m_Channel = (Int16)iChannel;

		base.Send(Func, Send);
	}

	public void RecvEnterChatChannelAck(JPPacket Packet)
	{
		JPPacketEnterChatChannelAck Recv = Packet as JPPacketEnterChatChannelAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		ChatUI.SetChannelChange(Recv.m_Channel);
	}

	public void SendChatReq(JCCallbackFunc Func, EChatType eType, string strMessage)
	{
		JPPacketChatReq Send = new JPPacketChatReq();
		Send.m_ChatType = (Int16)eType;
		Send.m_Message = strMessage;

		base.Send(Func, Send);
	}

	/// <summary>
	/// Guild lines go to the guild tab and every other line to the normal tab.
	/// </summary>
	public void RecvChatAck(JPPacket Packet)
	{
		JPPacketChatAck Recv = Packet as JPPacketChatAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		EChatType eType = (EChatType)Recv.m_ChatType;
		ECHARTUI eUI = ECHARTUI.ENORMAL;
		switch (eType)
		{
		case EChatType.EChatType_Guild:
		case EChatType.EChatType_Guild_Master:
		case EChatType.EChatType_Guild_Member:
		case EChatType.EChatType_Guild_Login:
		case EChatType.EChatType_Guild_Logout:
		case EChatType.EChatType_Guild_Notice:
			eUI = ECHARTUI.EGUiLD;
			break;
		}

		string filteringText = DataManager.Instance().FilteringChattingMessage(Recv.m_Message);
		ChatUI.AddChatInfo(Recv.m_LeaderTID, Recv.m_NickName, filteringText, eType, eUI);
	}

	public void RecvChatItemAck(JPPacket Packet)
	{
		JPPacketChatItemAck Recv = Packet as JPPacketChatItemAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		ChatUI.AddChatInfo(0, Recv.m_NickName, Recv.m_Message, EChatType.EChatType_GetItem, ECHARTUI.ENORMAL);
	}

	public void RecvChatRankAck(JPPacket Packet)
	{
		JPPacketChatRankAck Recv = Packet as JPPacketChatRankAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		ChatUI.AddChatInfo(0, Recv.m_NickName, Recv.m_Message, EChatType.EChatType_Notice, ECHARTUI.ENORMAL);
	}
#endregion

#region : 전투
	/// <summary>
	/// Called on every lobby entry: forgets the battle of the last play.
	/// </summary>
	public void ResetBattleInfo()
	{
		for (int i = 0; i < m_StartBattleInfo.Length; ++i)
		{
			m_StartBattleInfo[i] = new BATTLEINFO();
		}
		m_EnemyStartIndex = -1;
		m_ServerBattleUniqueKey = 0;
		m_eBattleResult = EBattleResultType.EBattleResultType_None;
	}

	public void RecvBattlInfoAck(JPPacket Packet)
	{
		JPPacketBattleInfoAck Recv = Packet as JPPacketBattleInfoAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		// Allies come first; m_EnemyStartIndex is where the enemies begin.
		for (int i = 0; i < Recv.m_DataCount && i < m_StartBattleInfo.Length; ++i)
		{
			m_StartBattleInfo[i].Set(Recv.m_Data[i]);
		}
		m_EnemyStartIndex = Recv.m_EnemyStartIndex;
	}

	public void RecvBattlePlayAck(JPPacket Packet)
	{
		JPPacketBattlePlayAck Recv = Packet as JPPacketBattlePlayAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		m_ServerBattleUniqueKey = Recv.m_BattleUniqueKey;
	}

	public void RecvBattleResultAck(JPPacket Packet)
	{
		JPPacketBattleResultAck Recv = Packet as JPPacketBattleResultAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		m_eBattleResult = (EBattleResultType)Recv.m_BattleResult;
		m_iEndGameScore = Recv.m_Score;
	}
#endregion

#region : 스테이지
	/// <summary>
	/// One row of 100 stages per packet: row m_StartIndex holds stages m_StartIndex * 100 to
	/// m_StartIndex * 100 + 99.
	/// </summary>
	public void RecvStageDataAck(JPPacket Packet)
	{
		JPPacketStageDataAck Recv = Packet as JPPacketStageDataAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		JCStagePlayInfo pInfo = CreateStagePlayInfo(Recv.m_StartIndex);
		for (int i = 0; i < 100; ++i)
		{
			pInfo.m_Score[i] = Recv.m_Score[i];
			pInfo.m_PlayCount[i] = Recv.m_PlayCount[i];
			pInfo.m_ResetCount[i] = Recv.m_ResetCount[i];
		}

		m_ClearWorldID = Recv.m_ClearWorldID;
		m_ClearThemeID = Recv.m_ClearThemeID;
		m_ClearStageID = Recv.m_ClearStageID;
	}

	public void SendStageResetReq(JCCallbackFunc Func)
	{
		JPPacketStageResetReq kPacket = new JPPacketStageResetReq();
		kPacket.m_StageTID = GetSelStage();

		Send(Func, kPacket);
	}

	public void RecvStageResetAck(JPPacket Packet)
	{
		JPPacketStageResetAck Recv = Packet as JPPacketStageResetAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		SetStagePlayCount(Recv.m_StageTID, Recv.m_PlayCount, Recv.m_ResetCount);
	}

	/// <summary>
	/// Writes the boss play and reset counts of one stage, with the row and slot split of
	/// GetStageScore.
	/// </summary>
	void SetStagePlayCount(int StageTID, byte PlayCount, byte ResetCount)
	{
		if (StageTID <= 0)
			return;
		JCStagePlayInfo pInfo = CreateStagePlayInfo(StageTID / 100);
		pInfo.m_PlayCount[StageTID % 100] = PlayCount;
		pInfo.m_ResetCount[StageTID % 100] = ResetCount;
	}

	public void SendStageSlotReq(JCCallbackFunc Func)
	{
		JPPacketStageSlotReq kPacket = new JPPacketStageSlotReq();

		int iSlot = 0;

		foreach (JCItemCharacter pChar in m_ItemCharacterDic.Values)
		{
			iSlot = pChar.m_PlaySlot[(int)EPlaySlotType.EPlaySlotType_Stage];

			if (iSlot == 0)
				continue;

			// Stage teams have five slots. A character in slot 6 or higher is left out.
			if (iSlot - 1 >= 5)
				continue;

			kPacket.m_Slot[iSlot - 1] = pChar.m_TID;
		}

		Send(Func, kPacket);
	}

	public void RecvStageSlotAck(JPPacket Packet)
	{
		JPPacketStageSlotAck kPacket = (JPPacketStageSlotAck)Packet;

		if (kPacket.m_Error != 0)
			return;
	}

	public void SendStageStartReq(JCCallbackFunc Func, long FriendAccountUID, bool bBoostExp, bool bBoostItem)
	{
		JPPacketStageStartReq kPacket = new JPPacketStageStartReq();
		kPacket.m_StageTID = GetSelStage();
		kPacket.m_FriendAccountUID = FriendAccountUID;
		kPacket.m_BoostExp = (byte)(bBoostExp ? 1 : 0);
		kPacket.m_BoostItem = (byte)(bBoostItem ? 1 : 0);

		m_FriendAccountUID = FriendAccountUID;

		Send(Func, kPacket);
	}

	public void RecvStageStartAck(JPPacket Packet)
	{
		JPPacketStageStartAck kPacket = (JPPacketStageStartAck)Packet;

		if (kPacket.m_Error != 0)
			return;

		// The rewards come with the start reply and are kept until the end reply, where they are
		// logged as earned.
		for (int i = 0; i < 50; i++)
		{
			m_RandomReward[i] = kPacket.m_RandomReward[i];
			m_FixedReward[i] = kPacket.m_FixedReward[i];
		}

		RewardFilter();
	}

	public void SendStageEndReq(JCCallbackFunc Func)
	{
		JPPacketStageEndReq kPacket = new JPPacketStageEndReq();
		kPacket.m_StageTID = GetSelStage();
		kPacket.m_BattleUniqueKey = m_ServerBattleUniqueKey;
		kPacket.m_Score = m_iEndGameScore;

		Send(Func, kPacket);
	}

	/// <summary>
	/// A better score replaces the stored one; a lower one is kept out.
	/// </summary>
	public void RecvStageEndAck(JPPacket Packet)
	{
		JPPacketStageEndAck kPacket = (JPPacketStageEndAck)Packet;

		if (kPacket.m_Error != 0)
			return;

		m_iEndGameScore = kPacket.m_Score;

		if (GetStageScore(kPacket.m_StageTID) < kPacket.m_Score)
		{
			CreateStagePlayInfo(kPacket.m_StageTID / 100);
			SetStageScore(kPacket.m_StageTID, kPacket.m_Score);
		}
		SetStagePlayCount(kPacket.m_StageTID, kPacket.m_PlayCount, GetBossStageResetCount(kPacket.m_StageTID));

		for (int iCur = 0; iCur < 50; iCur++)
		{
			LogManager.CustomMoneyLogAPSP(m_RandomReward[iCur].m_ItemTID, m_RandomReward[iCur].m_ItemCount, LOG_MONEY_CODE.G_GAME_PLAY, LOG_MONEY_DETAIL.SCENARIO);
			LogManager.CustomMoneyLogAPSP(m_FixedReward[iCur].m_ItemTID, m_FixedReward[iCur].m_ItemCount, LOG_MONEY_CODE.G_GAME_PLAY, LOG_MONEY_DETAIL.SCENARIO);
		}

		LogManager.m_pItemData.StartGetItem(m_RandomReward);
		LogManager.m_pItemData.EndGetItem(LOG_ITEM_RESULT_CODE.GAME_PLAY_REWARD, LOG_ITEM_RESULT_DETAIL.GAME_PLAY_REWARD_ADV);
		LogManager.m_pItemData.StartGetItem(m_FixedReward);
		LogManager.m_pItemData.EndGetItem(LOG_ITEM_RESULT_CODE.GAME_PLAY_REWARD, LOG_ITEM_RESULT_DETAIL.GAME_PLAY_REWARD_ADV);
	}

	/// <summary>
	/// iUseCashPoint is 1 when the clear is paid with gems and 0 when an instant-clear item is
	/// used; iCount is the number of clears.
	/// </summary>
	public void SendStageImmediatelyReq(JCCallbackFunc Func, int iUseCashPoint, int iCount, bool bBoostExp, bool bBoostItem)
	{
		JPPacketStageImmediatelyReq kPacket = new JPPacketStageImmediatelyReq();
		kPacket.m_StageTID = GetSelStage();
		kPacket.m_UseCashPoint = (byte)iUseCashPoint;
		kPacket.m_Count = iCount;
		kPacket.m_BoostExp = (byte)(bBoostExp ? 1 : 0);
		kPacket.m_BoostItem = (byte)(bBoostItem ? 1 : 0);

		Send(Func, kPacket);
	}

	/// <summary>
	/// An instant clear fills the same reward slots as a played stage, for the clear screen.
	/// </summary>
	public void RecvStageImmediatelyAck(JPPacket Packet)
	{
		JPPacketStageImmediatelyAck kPacket = (JPPacketStageImmediatelyAck)Packet;

		if (kPacket.m_Error != 0)
			return;

		for (int i = 0; i < 50; i++)
		{
			m_RandomReward[i] = kPacket.m_RandomReward[i];
			m_FixedReward[i] = kPacket.m_FixedReward[i];
		}

		m_iEndGameScore = kPacket.m_Score;
		SetStagePlayCount(kPacket.m_StageTID, kPacket.m_PlayCount, GetBossStageResetCount(kPacket.m_StageTID));

		RewardFilter();

		LogManager.m_pItemData.StartGetItem(m_RandomReward);
		LogManager.m_pItemData.EndGetItem(LOG_ITEM_RESULT_CODE.ADV_IMMEDIATE_REWARD, string.Empty);
		LogManager.m_pItemData.StartGetItem(m_FixedReward);
		LogManager.m_pItemData.EndGetItem(LOG_ITEM_RESULT_CODE.ADV_IMMEDIATE_REWARD, string.Empty);
	}
#endregion

#region : 광산
	/// <summary>
	/// iUseCashPoint is 1 when the clear is paid with gems and 0 when an instant-clear item is
	/// used; iPlayCount is the number of clears.
	/// </summary>
	public void SendMineImmediatelyReq(JCCallbackFunc Func, int iUseCashPoint, int iPlayCount)
	{
		JPPacketMineImmediatelyReq kPacket = new JPPacketMineImmediatelyReq();
		kPacket.m_MineTID = GetSelStage();
		kPacket.m_UseCashPoint = (byte)iUseCashPoint;
		kPacket.m_PlayCount = iPlayCount;

		Send(Func, kPacket);
	}

	/// <summary>
	/// A mine instant clear fills the same reward slots as a played mine stage, for the clear
	/// screen.
	/// </summary>
	public void RecvMineImmediatelyAck(JPPacket Packet)
	{
		JPPacketMineImmediatelyAck kPacket = (JPPacketMineImmediatelyAck)Packet;

		if (kPacket.m_Error != 0)
			return;

		for (int i = 0; i < 50; i++)
		{
			m_RandomReward[i] = kPacket.m_RandomReward[i];
			m_FixedReward[i] = kPacket.m_FixedReward[i];
		}

		m_iEndGameScore = kPacket.m_Score;

		RewardFilter();

		LogManager.m_pItemData.StartGetItem(m_RandomReward);
		LogManager.m_pItemData.EndGetItem(LOG_ITEM_RESULT_CODE.ADV_IMMEDIATE_REWARD, string.Empty);
		LogManager.m_pItemData.StartGetItem(m_FixedReward);
		LogManager.m_pItemData.EndGetItem(LOG_ITEM_RESULT_CODE.ADV_IMMEDIATE_REWARD, string.Empty);
	}

	public void SendMineStartReq(JCCallbackFunc Func, long FriendAccountUID)
	{
		JPPacketMineStartReq kPacket = new JPPacketMineStartReq();
		kPacket.m_MineTID = GetSelStage();
		kPacket.m_FriendAccountUID = FriendAccountUID;

		m_FriendAccountUID = FriendAccountUID;

		Send(Func, kPacket);
	}

	public void RecvMineStartAck(JPPacket Packet)
	{
		JPPacketMineStartAck kPacket = (JPPacketMineStartAck)Packet;

		if (kPacket.m_Error != 0)
			return;

		for (int i = 0; i < 50; i++)
		{
			m_RandomReward[i] = kPacket.m_RandomReward[i];
			m_FixedReward[i] = kPacket.m_FixedReward[i];
		}

		RewardFilter();
	}

	public void SendMineEndReq(JCCallbackFunc Func)
	{
		JPPacketMineEndReq kPacket = new JPPacketMineEndReq();
		kPacket.m_MineTID = GetSelStage();
		kPacket.m_BattleUniqueKey = m_ServerBattleUniqueKey;
		kPacket.m_Score = m_iEndGameScore;

		Send(Func, kPacket);
	}

	public void RecvMineEndAck(JPPacket Packet)
	{
		JPPacketMineEndAck kPacket = (JPPacketMineEndAck)Packet;

		if (kPacket.m_Error != 0)
			return;

		m_iEndGameScore = kPacket.m_Score;

		for (int iCur = 0; iCur < 50; iCur++)
		{
			LogManager.CustomMoneyLogAPSP(m_RandomReward[iCur].m_ItemTID, m_RandomReward[iCur].m_ItemCount, LOG_MONEY_CODE.G_MINE_REWEARD, string.Empty);
			LogManager.CustomMoneyLogAPSP(m_FixedReward[iCur].m_ItemTID, m_FixedReward[iCur].m_ItemCount, LOG_MONEY_CODE.G_MINE_REWEARD, string.Empty);
		}

		LogManager.m_pItemData.StartGetItem(m_RandomReward);
		LogManager.m_pItemData.EndGetItem(LOG_ITEM_RESULT_CODE.GAME_PLAY_REWARD, LOG_ITEM_RESULT_DETAIL.GAME_PLAY_REWARD_MINE);
		LogManager.m_pItemData.StartGetItem(m_FixedReward);
		LogManager.m_pItemData.EndGetItem(LOG_ITEM_RESULT_CODE.GAME_PLAY_REWARD, LOG_ITEM_RESULT_DETAIL.GAME_PLAY_REWARD_MINE);
	}
#endregion
}
