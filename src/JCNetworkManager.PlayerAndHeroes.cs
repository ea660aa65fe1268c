/*
 * Client-side handlers for player, currency, character and equipment packets. Each Send method
 * fills a request packet and hands it, with an optional callback, to the socket base. Each
 * matching Recv method casts the reply and returns at once when m_Error is non-zero. Otherwise it
 * copies the server values into this manager's fields, into GameMoney, or into the owned-character
 * and owned-equipment dictionaries. Several pairs bracket an action with LogManager records that
 * the Send side opens and the Recv side closes only on a successful reply, and server durations
 * become absolute times by adding GetNowTicks().
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class JCNetworkManager : JCNetworkSocket
{
	/// <summary>
	/// On success this stores the account id, platform user id and nickname, saves the connection
	/// info, and finishes by logging a registration app event through the Facebook Unity SDK. On a
	/// non-zero error it only logs the code, so none of the identity fields change.
	/// </summary>
	public void RecvPlayerLoginAck(JPPacket Packet)
	{
		JPPacketPlayerLoginAck Recv = Packet as JPPacketPlayerLoginAck;

		if (Recv.m_Error != 0)
		{
			DataManager.Log("RecvPlayerLoginAck() " + Recv.m_Error);
			return;
		}

		DataManager.Log("RecvPlayerLoginAck() " + Recv.m_AccountID + ", " + Recv.m_UserID + ", " + Recv.m_NickName);
		m_AccountID = Recv.m_AccountID;
		m_PlatformUserID = Recv.m_UserID;
		m_NickName = Recv.m_NickName;

		// Runs on every successful login, so mail kept from an earlier session is dropped before
		// new data can arrive.
		m_NormalMailList.Clear();

		DataManager.Instance().SaveMyConnectInfo();
		// With a null or empty nickname, both joining the chat channel and setting the chat
		// sanction time are skipped.
		if (!string.IsNullOrEmpty(m_NickName))
		{
			// The channel is chosen from the current language setting and ChatUI's stored channel
			// number, with no completion callback.
			Instance.SendEnterChatChannelReq(null, (int)DataManager.Instance().m_eLanguageType, ChatUI.m_nChannel);
			ChatUI.SetSanctionTime(Recv.m_ChatBlockEndTime, SANCTION_TYPE.SYSTEM);
		}
		
		Dictionary<string, object> dicParameters = new Dictionary<string, object>() { };
		// The registration method is "LINE" when LineManager's flag is set and "GUEST" in every
		// other case.
		if(LineManager.Instance().m_bIsLine)
			dicParameters["fb_registration_method"] = "LINE";
		else
			dicParameters["fb_registration_method"] = "GUEST";
		Facebook.Unity.FB.LogAppEvent(
			"fb_mobile_complete_registration", parameters: dicParameters);
		// Reads back the key set just above, so the lookup always finds it.
		DataManager.Log("FB_L : RecvPlayerLoginAck().Facebook.Unity.FB.LogAppEvent()+" + Facebook.Unity.Utilities.ToStringNullOk(dicParameters["fb_registration_method"]));

	}
	/// <summary>
	/// The nickname goes out unchanged, and RecvPlayerRegisterAck handles the reply.
	/// </summary>
	public void SendPlayerRegisterReq(JCCallbackFunc Func, string NickName)
	{
		JPPacketPlayerRegisterReq Send = new JPPacketPlayerRegisterReq();
		Send.m_NickName = NickName;

		base.Send(Func, Send);
	}
	public void RecvPlayerRegisterAck(JPPacket Packet)
	{
		JPPacketPlayerRegisterAck Recv = Packet as JPPacketPlayerRegisterAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		// Only a reply without an error reaches this call.
		LineManager.SendMATRegistration();
	}

	public void RecvGameOptionDataAck(JPPacket Packet)
	{
		JPPacketGameOptionDataAck Recv = Packet as JPPacketGameOptionDataAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		// m_GameOption is kept as a bit field, and GetPushAlaram reads its lowest bit.
		m_GameOption = Recv.m_GameOption;
	}
	/// <summary>
	/// The whole option value is sent with no callback, and m_GameOption is not changed here; only
	/// RecvGameOptionDataAck writes it.
	/// </summary>
	public void SendGameOptionReq(int GameOption)
	{
		JPPacketGameOptionReq Send = new JPPacketGameOptionReq();
		Send.m_GameOption = GameOption;

		base.Send(null, Send);
	}
	public void RecvGameOptionAck(JPPacket Packet)
	{
		JPPacketGameOptionAck Recv = Packet as JPPacketGameOptionAck;

		if (Recv.m_Error != 0)
		{
			return;
		}
	}
	/// <summary>
	/// Tests only bit 0 of m_GameOption. For example, 5 (binary 101) gives 1 and 4 (binary 100)
	/// gives 0, and higher bits never affect the result.
	/// </summary>
	public byte GetPushAlaram()
	{
		if ((m_GameOption & 1) == 0)
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}
	public void RecvTutorialDataAck(JPPacket Packet)
	{
		JPPacketTutorialDataAck Recv = Packet as JPPacketTutorialDataAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		m_Tutorial = Recv.m_Tutorial;
	}
	public void SendTutorialClearReq(ETutorialType TutorialType, JCCallbackFunc Func)
	{
		JPPacketTutorialClearReq Send = new JPPacketTutorialClearReq();
		// The enum travels as its int value, so reordering ETutorialType changes what is sent.
		Send.m_TutorialType = (int)TutorialType;

		base.Send(Func, Send);
	}
	public void RecvTutorialClearAck(JPPacket Packet)
	{
		JPPacketTutorialClearAck Recv = Packet as JPPacketTutorialClearAck;

		if (Recv.m_Error != 0)
		{
			return;
		}
	}

	public void RecvDailyRewardDataAck(JPPacket Packet)
	{
		JPPacketDailyRewardDataAck Recv = Packet as JPPacketDailyRewardDataAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		// Exactly five entries are copied, so both arrays need at least five. Each m_RecvTime gets
		// GetNowTicks() added: if now is 1000 and the received value is 300, the stored time is
		// 1300.
		for (int i = 0; i < 5; i++)
		{
			m_DailyReward[i] = Recv.m_DailyReward[i];
			m_DailyReward[i].m_RecvTime += GetNowTicks();
		}

		m_MonthlyCardType = Recv.m_MonthlyCardType;
		// Both times are stored as GetNowTicks() plus the received amount, putting them on the
		// local tick scale like the reward times above.
		m_MonthlyCardTime = GetNowTicks() + Recv.m_MonthlyCardTime;
		m_ContentResetTime = GetNowTicks() + Recv.m_DailyResetTime;

		// The open reward window, if any, is redrawn with the new data; without one, only the
		// fields are updated.
		RewardUI kUI = UIManager.Instance().GetUI("RewardUI") as RewardUI;
		if (kUI != null)
		{
			kUI.RefreshUI();
		}
	}
	public void SendDailyRewardReceiveReq(EDailyRewardType DailyRewardType, JCCallbackFunc Func)
	{
		JPPacketDailyRewardReceiveReq Send = new JPPacketDailyRewardReceiveReq();
		Send.m_DailyRewardType = (int)DailyRewardType;

		base.Send(Func, Send);
	}
	public void RecvDailyRewardReceiveAck(JPPacket Packet)
	{
		JPPacketDailyRewardReceiveAck Recv = Packet as JPPacketDailyRewardReceiveAck;

		if (Recv.m_Error != 0)
		{
			return;
		}
		// Reward type 3 goes to PurchaseGemUI and every other type goes to RewardUI.
		if (Recv.m_DailyRewardType == 3)
		{
			PurchaseGemUI kUI = (PurchaseGemUI)UIManager.Instance().GetUI("PurchaseGemUI");
			// Both the UI update and the item log depend on the window being present; if GetUI
			// returns null, nothing is logged.
			if (kUI != null)
			{
				kUI.SettingDailyReward(Recv);

				LogManager.m_pItemData.StartGetItem(Recv.m_Data);
				LogManager.m_pItemData.EndGetItem(LOG_ITEM_RESULT_CODE.DAILY_REWARD, string.Empty);
			}
		}
		else
		{
			RewardUI kUI = UIManager.Instance().GetUI("RewardUI") as RewardUI;
			if (kUI != null)
			{
				// A zero TID in the second slot is treated as a one-item reward shown by
				// SetRecvReward. Any other value shows both slots through SetRecvRewardTwo.
				if (Recv.m_Data[1].m_ItemTID == 0)
				{
					kUI.SetRecvReward(Recv.m_Data[0].m_ItemTID, Recv.m_Data[0].m_ItemCount);
					LogManager.CustomMoneyLogAPSP(Recv.m_Data[0].m_ItemTID, Recv.m_Data[0].m_ItemCount, LOG_MONEY_CODE.G_DAILY_REWARD, string.Empty);
				}
				else
				{
					kUI.SetRecvRewardTwo(Recv.m_Data[0].m_ItemTID, Recv.m_Data[0].m_ItemCount, Recv.m_Data[1].m_ItemTID, Recv.m_Data[1].m_ItemCount);
					// The money log skips the three listed item TIDs. Each slot is checked on its
					// own, so one slot can be logged while the other is not.
					if (Recv.m_Data[0].m_ItemTID != 2004 && Recv.m_Data[0].m_ItemTID != 2005 && Recv.m_Data[0].m_ItemTID != 2279)
						LogManager.CustomMoneyLogAPSP(Recv.m_Data[0].m_ItemTID, Recv.m_Data[0].m_ItemCount, LOG_MONEY_CODE.G_DAILY_REWARD, string.Empty);
					if (Recv.m_Data[1].m_ItemTID != 2004 && Recv.m_Data[1].m_ItemTID != 2005 && Recv.m_Data[1].m_ItemTID != 2279)
						LogManager.CustomMoneyLogAPSP(Recv.m_Data[1].m_ItemTID, Recv.m_Data[1].m_ItemCount, LOG_MONEY_CODE.G_DAILY_REWARD, string.Empty);
				}

				// The item log always receives the whole m_Data array, including any TIDs that the
				// money log skipped.
				LogManager.m_pItemData.StartGetItem(Recv.m_Data);
				LogManager.m_pItemData.EndGetItem(LOG_ITEM_RESULT_CODE.DAILY_REWARD, string.Empty);
			}
		}
	}

	public void RecvUserLevelDataAck(JPPacket Packet)
	{
		JPPacketUserLevelDataAck Recv = Packet as JPPacketUserLevelDataAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		// While m_UserLevel is still 0, the first received level becomes UserLevelUpUI's default
		// level.
		if (m_UserLevel == 0)
		{
			UserLevelUpUI.m_nDefaultLevel = Recv.m_UserLevel;
		}

		// While the tutorial is visible at step 4 or below, the received EXP is discarded and
		// m_UserEXP keeps its old value. The level itself is still taken from the reply further
		// down.
		if (TutorialManager.IsVisible() && (int)TutorialManager.m_iStep <= 4)
		{
		}
		else 
		{
			m_UserEXP = Recv.m_UserEXP;
		}

        // The previous and next level EXP bounds are recomputed from m_UserEXP, whether it was
        // just updated or kept.
        DataManager.Instance().GetUserLV(m_UserEXP, out m_iBeforeLVEXP, out m_iNextLVEXP);

		// A level change is logged only once a level is already known. The check must run before
		// m_UserLevel is overwritten below, or the change could never be seen.
		if (m_UserLevel > 0 && m_UserLevel != Recv.m_UserLevel)
		{
			LogManager.CustomUserInfoLevel();
		}

        m_UserLevel = Recv.m_UserLevel;
	}
	public void RecvVIPLevelDataAck(JPPacket Packet)
	{
		JPPacketVIPLevelDataAck Recv = Packet as JPPacketVIPLevelDataAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		m_VIPLevel = Recv.m_VIPLevel;
		m_VIPEXP = Recv.m_VIPEXP;
	}
	public void RecvCashPointDataAck(JPPacket Packet)
	{
		JPPacketCashPointDataAck Recv = Packet as JPPacketCashPointDataAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		// The single total is written directly, without the real/free split that
		// RecvBalanceCoinAck keeps.
		GameMoney.Instance().CashPoint = Recv.m_CashPoint;
	}
	public void RecvGamePointDataAck(JPPacket Packet)
	{
		JPPacketGamePointDataAck Recv = Packet as JPPacketGamePointDataAck;
		if (Recv.m_Error != 0)
		{
			return;
		}
		GameMoney.Instance().GamePoint = Recv.m_GamePoint;
		// Kept with the game points so that later recharge requests can read how many recharges
		// were used.
		m_GamePointRechargeCount = Recv.m_GamePointRechargeCount;
	}
    /// <summary>
    /// The request carries no fields; the server works out the recharge, and the reply only returns
    /// the multiple.
    /// </summary>
    public void SendGamePointRechargeReq(JCCallbackFunc pFunc)
    {
        JPPacketGamePointRechargeReq Send = new JPPacketGamePointRechargeReq();
        base.Send(pFunc, Send);
    }
    public void RecvGamePointRechargeAck(JPPacket Packet)
    {
        JPPacketGamePointRechargeAck Recv = Packet as JPPacketGamePointRechargeAck;

        if (Recv.m_Error != 0)
        {
            return;
        }

        m_GamePointRechargeMultiple = Recv.m_Multiple;
    }
    /// <summary>
    /// Logs both sides of a cash-to-game-point exchange: the amount spent and the balance, first in
    /// FC and then in SC, followed by a cash snapshot. Each coin value is reported as real coins
    /// plus a free part summed from bonus, CpFree and NotUsed coins, so 10, 5 and 0 give a free
    /// part of 15. No balance field is stored here.
    /// </summary>
    public void RecvExchangeCoinAck(JPPacket Packet)
	{
		JPPacketExchangeCoinAck Recv = Packet as JPPacketExchangeCoinAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		LogManager.CustomMoneyLog(LOG_MONEY_TYPE.FC, LOG_MONEY_CODE.U_BUY_GOLD, string.Empty,
			Recv.m_UseCashPoint.m_RealCoin, Recv.m_UseCashPoint.m_BonusCoin + Recv.m_UseCashPoint.m_CpFreeCoin + Recv.m_UseCashPoint.m_NotUsedCoin,
			Recv.m_BalanceCashPoint.m_RealCoin, Recv.m_BalanceCashPoint.m_BonusCoin + Recv.m_BalanceCashPoint.m_CpFreeCoin + Recv.m_BalanceCashPoint.m_NotUsedCoin);
		LogManager.CustomMoneyLog(LOG_MONEY_TYPE.SC, LOG_MONEY_CODE.G_BUY_BY_1ST, string.Empty,
			Recv.m_UseGamePoint.m_RealCoin, Recv.m_UseGamePoint.m_BonusCoin + Recv.m_UseGamePoint.m_CpFreeCoin + Recv.m_UseGamePoint.m_NotUsedCoin,
			Recv.m_BalanceGamePoint.m_RealCoin, Recv.m_BalanceGamePoint.m_BonusCoin + Recv.m_BalanceGamePoint.m_CpFreeCoin + Recv.m_BalanceGamePoint.m_NotUsedCoin);

		LogManager.CustomUserInfoCash(Recv.m_BalanceCashPoint.m_RealCoin, Recv.m_BalanceCashPoint.m_BonusCoin + Recv.m_BalanceCashPoint.m_CpFreeCoin + Recv.m_BalanceCashPoint.m_NotUsedCoin,
							 Recv.m_BalanceGamePoint.m_RealCoin, Recv.m_BalanceGamePoint.m_BonusCoin + Recv.m_BalanceGamePoint.m_CpFreeCoin + Recv.m_BalanceGamePoint.m_NotUsedCoin);
	}
	public void RecvRechargeCoinAck(JPPacket Packet)
	{
		// A direct cast is used here instead of as, so a packet of the wrong type throws
		// InvalidCastException before the error check runs.
		JPPacketRechargeCoinAck Recv = (JPPacketRechargeCoinAck)Packet;
		if (Recv.m_Error != 0)
		{
			return;
		}

		// Coin type, money code and detail all come from the packet, so this one handler logs
		// recharges for any currency.
		LogManager.CustomMoneyLog(Recv.m_CoinType, Recv.m_MoneyCode, Recv.m_CodeDetail,
			Recv.m_UseCoin.m_RealCoin, Recv.m_UseCoin.m_BonusCoin + Recv.m_UseCoin.m_CpFreeCoin + Recv.m_UseCoin.m_NotUsedCoin,
			Recv.m_BalanceCoin.m_RealCoin, Recv.m_BalanceCoin.m_BonusCoin + Recv.m_BalanceCoin.m_CpFreeCoin + Recv.m_BalanceCoin.m_NotUsedCoin);
	}
	public void RecvUseCoinAck(JPPacket Packet)
	{
		JPPacketUseCoinAck Recv = Packet as JPPacketUseCoinAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		// Same reporting as RecvRechargeCoinAck, with used and remaining amounts each split into a
		// real part and a summed free part.
		LogManager.CustomMoneyLog(Recv.m_CoinType, Recv.m_MoneyCode, Recv.m_CodeDetail,
			Recv.m_UseCoin.m_RealCoin, Recv.m_UseCoin.m_BonusCoin + Recv.m_UseCoin.m_CpFreeCoin + Recv.m_UseCoin.m_NotUsedCoin,
			Recv.m_BalanceCoin.m_RealCoin, Recv.m_BalanceCoin.m_BonusCoin + Recv.m_BalanceCoin.m_CpFreeCoin + Recv.m_BalanceCoin.m_NotUsedCoin);
	}
	/// <summary>
	/// Asks for fresh balances, and RecvBalanceCoinAck applies them. The request has no fields.
	/// </summary>
	public void SendBalanceCoinReq(JCCallbackFunc Func)
	{
		JPPacketBalanceCoinReq Send = new JPPacketBalanceCoinReq();

		base.Send(Func, Send);
	}
	public void RecvBalanceCoinAck(JPPacket Packet)
	{
		JPPacketBalanceCoinAck Recv = Packet as JPPacketBalanceCoinAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		// Totals are captured before anything is overwritten, so the end of the method can tell
		// whether either balance changed.
		int PreCash = GameMoney.Instance().RealCashPoint + GameMoney.Instance().FreeCashPoint;
		int PreGold = GameMoney.Instance().RealGoldPoint + GameMoney.Instance().FreeGoldPoint;

		GameMoney.Instance().RealCashPoint = Recv.m_CashPoint.m_RealCoin;
		GameMoney.Instance().FreeCashPoint = Recv.m_CashPoint.m_BonusCoin + Recv.m_CashPoint.m_CpFreeCoin + Recv.m_CashPoint.m_NotUsedCoin;
		GameMoney.Instance().CashPoint = GameMoney.Instance().RealCashPoint + GameMoney.Instance().FreeCashPoint;
        if (GameMoney.Instance().CashPoint < 0)
        {
            GameMoney.Instance().CashPoint = 99999999;
        }
        else if (GameMoney.Instance().CashPoint > 99999999)
        {
            // Only the combined total is held at 99999999; RealCashPoint and FreeCashPoint keep
            // their received values. For example, parts of 99999990 and 20 leave CashPoint at
            // 99999999.
            GameMoney.Instance().CashPoint = 99999999;
        }

        GameMoney.Instance().RealGoldPoint = Recv.m_GamePoint.m_RealCoin;
		GameMoney.Instance().FreeGoldPoint = Recv.m_GamePoint.m_BonusCoin + Recv.m_GamePoint.m_CpFreeCoin + Recv.m_GamePoint.m_NotUsedCoin;
		GameMoney.Instance().GamePoint = GameMoney.Instance().RealGoldPoint + GameMoney.Instance().FreeGoldPoint;
        if (GameMoney.Instance().GamePoint < 0)
        {
            GameMoney.Instance().GamePoint = 99999999;
        }
        else if (GameMoney.Instance().GamePoint > 99999999)
        {
            // Same cap for game points, which again leaves the real and free parts untouched.
            GameMoney.Instance().GamePoint = 99999999;
        }

        // The comparison sums the parts rather than reading the capped totals. For example, cash
        // going from 100 real plus 20 free to 100 plus 25 triggers one snapshot log, and a reply
        // with unchanged balances logs nothing.
        if (PreCash != GameMoney.Instance().RealCashPoint + GameMoney.Instance().FreeCashPoint
			|| PreGold != GameMoney.Instance().RealGoldPoint + GameMoney.Instance().FreeGoldPoint)
		{
			LogManager.CustomUserInfoCash(GameMoney.Instance().RealCashPoint, GameMoney.Instance().FreeCashPoint,
										 GameMoney.Instance().RealGoldPoint, GameMoney.Instance().FreeGoldPoint);
		}
	}
	public void RecvSocialPointDataAck(JPPacket Packet)
	{
		JPPacketSocialPointDataAck Recv = Packet as JPPacketSocialPointDataAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		// The old value is taken before the overwrite. Any change logs user info, but only a
		// decrease also logs spending, for the difference: going from 50 to 30 logs 20 used with
		// 30 remaining.
		int PreData = m_SocialPoint;
		m_SocialPoint = Recv.m_SocialPoint;

		if (m_SocialPoint != PreData)
		{
			if (m_SocialPoint < PreData)
			{
				LogManager.CustomMoneyLog(LOG_MONEY_TYPE.FP, LOG_MONEY_CODE.U_USE_GACHA, string.Empty,
					0, -(m_SocialPoint - PreData),
					0, Instance.m_SocialPoint);
			}
			LogManager.CustomUserInfoSocialPoint();
		}
	}
	public void RecvArenaPointDataAck(JPPacket Packet)
	{
		JPPacketArenaPointDataAck Recv = Packet as JPPacketArenaPointDataAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		int PreData = m_ArenaPoint;
		// Only a decrease is logged, as an item use of PreData minus the new value under a fixed
		// item TID. For example, 12 down to 9 logs 3, and an increase only updates the field.
		if(PreData > Recv.m_ArenaPoint)
		{
			LogManager.m_pItemData.StartUseItem(2007, PreData - Recv.m_ArenaPoint);
			LogManager.m_pItemData.EndUseItem(string.Empty);
		}
		m_ArenaPoint = Recv.m_ArenaPoint;
	}

	public void RecvRaidPointDataAck(JPPacket Packet)
	{
		JPPacketRaidPointDataAck Recv = Packet as JPPacketRaidPointDataAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		int PreData = m_RaidPoint;
		// Same decrease-only item-use logging as the arena handler, under its own item TID.
		if (PreData > Recv.m_RaidPoint)
		{
			LogManager.m_pItemData.StartUseItem(2008, PreData - Recv.m_RaidPoint);
			LogManager.m_pItemData.EndUseItem(string.Empty);
		}
		m_RaidPoint = Recv.m_RaidPoint;
	}

	public void RecvConquestPointDataAck(JPPacket Packet)
	{
		JPPacketConquestPointDataAck Recv = Packet as JPPacketConquestPointDataAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		int PreData = m_ConquestPoint;
        // Same decrease-only item-use logging as the arena handler, under its own item TID.
        if (PreData > Recv.m_ConquestPoint)
        {
            LogManager.m_pItemData.StartUseItem(2009, PreData - Recv.m_ConquestPoint);
            LogManager.m_pItemData.EndUseItem(string.Empty);
        }
        m_ConquestPoint = Recv.m_ConquestPoint;
	}
	public void RecvGuildPointDataAck(JPPacket Packet)
	{
		JPPacketGuildPointDataAck Recv = Packet as JPPacketGuildPointDataAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		int PreData = m_GuildPoint;
        // Same decrease-only logging, after which the guild point field is overwritten.
        if (PreData > Recv.m_GuildPoint)
        {
            LogManager.m_pItemData.StartUseItem(3349, PreData - Recv.m_GuildPoint);
            LogManager.m_pItemData.EndUseItem(string.Empty);
        }
        m_GuildPoint = Recv.m_GuildPoint;

		// Guild EXP is applied only when a guild object is loaded; otherwise the received value is
		// discarded.
		if (m_pMyGuild != null)
		{
			m_pMyGuild.m_GuildExp = Recv.m_GuildExp;
		}
	}
	public void RecvEnergyDataAck(JPPacket Packet)
	{
		JPPacketEnergyDataAck Recv = Packet as JPPacketEnergyDataAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		int PreData = m_Energy;
		m_Energy = Recv.m_Energy;
		// The recovery time is stored as an absolute tick: now 2000 plus 600 received gives 2600.
		m_EnergyRecoveryTime = GetNowTicks() + Recv.m_EnergyRecoveryTime;
		m_EnergyRechargeCount = Recv.m_EnergyRechargeCount;

		// This compares against the value captured before the overwrite. A drop from 10 to 7 logs
		// 3 used with 7 remaining under the scenario play code, and any change at all refreshes
		// the user-info log.
		if (PreData != Recv.m_Energy)
		{
			LogManager.CustomUserInfoEnergy();
			if (m_Energy < PreData)
			{
				LogManager.CustomMoneyLog(LOG_MONEY_TYPE.AP, LOG_MONEY_CODE.U_GAME_PLAY, LOG_MONEY_DETAIL.SCENARIO,
					0, -(m_Energy - PreData),
					0, Instance.m_Energy);
			}
		}
	}
    public void SendEnergyRechargeReq(JCCallbackFunc pFunc)
    {
        JPPacketEnergyRechargeReq Send = new JPPacketEnergyRechargeReq();
        base.Send(pFunc, Send);
    }
    /// <summary>
    /// The energy fields are not touched here; they change only when RecvEnergyDataAck runs.
    /// </summary>
    public void RecvEnergyRechargeAck(JPPacket Packet)
    {
        JPPacketEnergyRechargeAck Recv = Packet as JPPacketEnergyRechargeAck;

        if (Recv.m_Error != 0)
        {
            return;
        }

        //*로그 요청 : AP 충전은 획득 또는 소비 로그 남기지 않도록 함
        LogManager.CustomUserInfoEnergy();
    }
    public void RecvSkillPointDataAck(JPPacket Packet)
	{
		JPPacketSkillPointDataAck Recv = Packet as JPPacketSkillPointDataAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		m_SkillPoint = Recv.m_SkillPoint;
		// Converted to an absolute tick in the same way as the energy recovery time.
		m_SkillPointRecoveryTime = GetNowTicks() + Recv.m_SkillPointRecoveryTime;
		m_SkillPointRechargeCount = Recv.m_SkillPointRechargeCount;
	}
    public void SendSkillPointRechargeReq(JCCallbackFunc pFunc)
    {
        JPPacketSkillPointRechargeReq Send = new JPPacketSkillPointRechargeReq();
        base.Send(pFunc, Send);
    }
    public void RecvSkillPointRechargeAck(JPPacket Packet)
	{
		JPPacketSkillPointRechargeAck Recv = Packet as JPPacketSkillPointRechargeAck;

		if (Recv.m_Error != 0)
		{
			return;
		}
	}
	/// <summary>
	/// Applies a partial update to m_ItemCharacterDic, keyed by character TID. An entry with
	/// m_State of 0 or less is removed, and any other entry is created if missing and then
	/// overwritten. Characters not listed in the packet keep their current data.
	/// </summary>
	public void RecvCharacterDataAck(JPPacket Packet)
	{
		JPPacketCharacterDataAck Recv = Packet as JPPacketCharacterDataAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		m_iLeaderIndex = 0;
		// Only the first m_DataCount entries of m_Data are read, so anything beyond that count is
		// ignored.
		for (int i = 0; i < Recv.m_DataCount; ++i)
		{
			if (Recv.m_Data[i].m_State <= 0)
			{
				// Dictionary.Remove returns false and does nothing when the key is absent, so
				// removing an unknown character is harmless.
				m_ItemCharacterDic.Remove(Recv.m_Data[i].m_TID);
				continue;
			}

			JCItemCharacter ItemCharacter = null;
			if (m_ItemCharacterDic.TryGetValue(Recv.m_Data[i].m_TID, out ItemCharacter) == false)
			{
				ItemCharacter = new JCItemCharacter();
				m_ItemCharacterDic.Add(Recv.m_Data[i].m_TID, ItemCharacter);
			}

			ItemCharacter.m_TID = Recv.m_Data[i].m_TID;
			ItemCharacter.m_Level = Recv.m_Data[i].m_Level;
			ItemCharacter.m_Grade = Recv.m_Data[i].m_Grade;
			ItemCharacter.m_Rare = Recv.m_Data[i].m_Rare;
			ItemCharacter.m_EXP = Recv.m_Data[i].m_EXP;

			// The copy counts are fixed at 60 play slots, 8 skill levels, 6 requirements and 4
			// equipment slots. Both the packet arrays and JCItemCharacter's arrays must be at
			// least that long.
			for (int j = 0; j < 60; ++j)
			{
				ItemCharacter.m_PlaySlot[j] = Recv.m_Data[i].m_PlaySlot[j];
			}
			// These two values are read from fixed positions of the play-slot array copied just
			// above.
			ItemCharacter.m_ConquestHP = Recv.m_Data[i].m_PlaySlot[28];
			ItemCharacter.m_ConquestSP = Recv.m_Data[i].m_PlaySlot[48];

			for (int j = 0; j < 8; ++j)
			{
				ItemCharacter.m_SkillLevel[j] = Recv.m_Data[i].m_SkillLevel[j];
			}

			for (int j = 0; j < 6; ++j)
			{
				ItemCharacter.m_Requirement[j] = Recv.m_Data[i].m_Requirement[j];
			}

			for (int j = 0; j < 4; ++j)
			{
				ItemCharacter.m_Equipment[j].Set(Recv.m_Data[i].m_Equipment[j]);
			}

			ItemCharacter.m_CostumeTID = Recv.m_Data[i].m_CostumeTID;

            // This must run after m_EXP is assigned, because the bounds are derived from the new
            // EXP value.
            DataManager.Instance().GetChLV(ItemCharacter.m_EXP, out ItemCharacter.iBeforeExp, out ItemCharacter.iNextExp);
        }
	}
	/// <summary>
	/// The item-use log for the material opens before sending, and RecvCharacterLevelAck closes it
	/// with the character-upgrade detail only on success.
	/// </summary>
	public void SendCharacterLevelReq(JCCallbackFunc Func, int MaterialTID, int CharacterTID, int iItemCount)
	{
		JPPacketCharacterLevelReq Send = new JPPacketCharacterLevelReq();
		Send.m_CharacterTID = CharacterTID;
		Send.m_Item.m_ItemTID = MaterialTID;
		Send.m_Item.m_ItemCount = iItemCount;
		LogManager.m_pItemData.StartUseItem(MaterialTID, iItemCount);

		base.Send(Func, Send);
	}
	public void RecvCharacterLevelAck(JPPacket Packet)
	{
		JPPacketCharacterLevelAck Recv = Packet as JPPacketCharacterLevelAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		LogManager.m_pItemData.EndUseItem(LOG_ITEM_RESULT_DETAIL.UPGRADE_CHAR);
	}
	public void SendCharacterGradeReq(JCCallbackFunc Func, int CharacterTID)
	{
		JPPacketCharacterGradeReq Send = new JPPacketCharacterGradeReq();
		Send.m_CharacterTID = CharacterTID;

		base.Send(Func, Send);
		// The character record is opened after the send, and RecvCharacterGradeAck closes it on a
		// successful reply.
		LogManager.m_pCharData.Start(CharacterTID, LOG_CHARINFO_STATUS.OWN);
	}
	public void RecvCharacterGradeAck(JPPacket Packet)
	{
		JPPacketCharacterGradeAck Recv = Packet as JPPacketCharacterGradeAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		LogManager.m_pCharData.End();
	}
	/// <summary>
	/// With no stone passed, default(ITEM_BASE_DATA) is sent. Two log records open here, an evolve
	/// record and a character record, and RecvCharacterRareAck closes both.
	/// </summary>
	public void SendCharacterRareReq(JCCallbackFunc Func, int CharacterTID, ITEM_BASE_DATA pEvolutionStone = default(ITEM_BASE_DATA))
	{
		JPPacketCharacterRareReq Send = new JPPacketCharacterRareReq();
		Send.m_CharacterTID = CharacterTID;
		Send.m_EvolutionStone.Set(pEvolutionStone);

		base.Send(Func, Send);

		LogManager.m_pItemData.StartEvolveChar(CharacterTID);
		LogManager.m_pCharData.Start(CharacterTID, LOG_CHARINFO_STATUS.OWN);
	}
	public void RecvCharacterRareAck(JPPacket Packet)
	{
		JPPacketCharacterRareAck Recv = Packet as JPPacketCharacterRareAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		// The close order mirrors the order in which SendCharacterRareReq opened the records.
		LogManager.m_pItemData.EndEvolveChar();
		LogManager.m_pCharData.End();
	}
	public void SendCharacterSkillLevelReq(JCCallbackFunc Func, int CharacterTID, int Index)
	{
		JPPacketCharacterSkillLevelReq Send = new JPPacketCharacterSkillLevelReq();
		Send.m_CharacterTID = CharacterTID;
		Send.m_Index = Index;

		base.Send(Func, Send);

		// RecvCharacterSkillLevelAck closes this record only when the reply carries no error.
		LogManager.m_pCharData.Start(CharacterTID, LOG_CHARINFO_STATUS.OWN);
	}
	public void RecvCharacterSkillLevelAck(JPPacket Packet)
	{
		JPPacketCharacterSkillLevelAck Recv = Packet as JPPacketCharacterSkillLevelAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		LogManager.m_pCharData.End();
	}
	public void SendCharacterRequirementReq(JCCallbackFunc Func, int Index, int CharacterTID)
	{
		JPPacketCharacterRequirementReq Send = new JPPacketCharacterRequirementReq();
		Send.m_CharacterTID = CharacterTID;
		Send.m_Index = Index;

		base.Send(Func, Send);
	}
	public void RecvCharacterRequirementAck(JPPacket Packet)
	{
		JPPacketCharacterRequirementAck Recv = Packet as JPPacketCharacterRequirementAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		// This closes whatever item-use record LogManager.m_pItemData currently holds, with an
		// empty detail.
		LogManager.m_pItemData.EndUseItem(string.Empty);
	}
	public void SendCharacterEquipmentReq(JCCallbackFunc Func, int Index, int CharacterTID, int EquipmentUID)
	{
		JPPacketCharacterEquipmentReq Send = new JPPacketCharacterEquipmentReq();
		Send.m_CharacterTID = CharacterTID;
		Send.m_Index = Index;
		Send.m_EquipmentUID = EquipmentUID;

		base.Send(Func, Send);

		// The equip record stores character, slot index and equipment UID, and
		// RecvCharacterEquipmentAck closes it.
		LogManager.m_pItemData.StartEquip(CharacterTID, Index, EquipmentUID);
	}
	public void RecvCharacterEquipmentAck(JPPacket Packet)
	{
		JPPacketCharacterEquipmentAck Recv = Packet as JPPacketCharacterEquipmentAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		LogManager.m_pItemData.EndEquip();
	}
	public void SendCharacterCostumeReq(JCCallbackFunc Func, int CharacterTID, int MaterialTID)
	{
		JPPacketCharacterCostumeReq Send = new JPPacketCharacterCostumeReq();
		Send.m_CharacterTID = CharacterTID;
		Send.m_MaterialTID = MaterialTID;

		base.Send(Func, Send);

		// RecvCharacterCostumeAck closes this costume record on success.
		LogManager.m_pItemData.StartCostume(CharacterTID, MaterialTID);
	}
	public void RecvCharacterCostumeAck(JPPacket Packet)
	{
		JPPacketCharacterCostumeAck Recv = Packet as JPPacketCharacterCostumeAck;

		if (Recv.m_Error != 0)
		{
			return;
		}

		LogManager.m_pItemData.EndCostume();
	}
	public void SendCharacterLeaderReq(int CharacterTID, JCCallbackFunc Func)
	{
		JPPacketCharacterLeaderReq Send = new JPPacketCharacterLeaderReq();
		Send.m_CharacterTID = CharacterTID;

		base.Send(Func, Send);
	}
	public void RecvCharacterLeaderAck(JPPacket Packet)
	{
		JPPacketCharacterLeaderAck Recv = Packet as JPPacketCharacterLeaderAck;

		if (Recv.m_Error != 0)
		{
			return;
		}
	}
    /// <summary>
    /// Updates m_ItemEquipmentDic, keyed by equipment UID rather than TID, so several copies of one
    /// item type can coexist. A state of 0 or less removes the entry.
    /// </summary>
    public void RecvEquipmentDataAck(JPPacket Packet)
    {
        JPPacketEquipmentDataAck Recv = Packet as JPPacketEquipmentDataAck;

        if (Recv.m_Error != 0)
        {
            return;
        }

        for (int i = 0; i < Recv.m_DataCount; ++i)
        {
            if (Recv.m_Data[i].m_State <= 0)
            {
                m_ItemEquipmentDic.Remove(Recv.m_Data[i].m_UID);
				continue;
            }

            JCItemEquip ItemEquip = null;
            if (false == m_ItemEquipmentDic.TryGetValue(Recv.m_Data[i].m_UID, out ItemEquip))
            {
                // A new entry is created only when the item TID has equipment data, and unknown
                // TIDs are skipped. Entries that already exist are updated without this check.
                ItemEquipData pItemData = DataManager.Instance().GetItemEquipData(Recv.m_Data[i].m_TID);
                if (pItemData == null)
                    continue;

                ItemEquip = new JCItemEquip();
                m_ItemEquipmentDic.Add(Recv.m_Data[i].m_UID, ItemEquip);
            }

            ItemEquip.m_UID = Recv.m_Data[i].m_UID;
            ItemEquip.m_TID = Recv.m_Data[i].m_TID;
            ItemEquip.m_Level = Recv.m_Data[i].m_Level;
            ItemEquip.m_EXP = Recv.m_Data[i].m_EXP;
            ItemEquip.m_Grade = Recv.m_Data[i].m_Grade;
            ItemEquip.m_Rare = Recv.m_Data[i].m_Rare;

            // Three default and three expanded options are copied per item, so both arrays need at
            // least three entries.
            for (int j = 0; j < 3; ++j)
            {
                ItemEquip.m_DefaultOption[j].Set(Recv.m_Data[i].m_DefaultOption[j]);
                ItemEquip.m_ExpandOption[j].Set(Recv.m_Data[i].m_ExpandOption[j]);
            }
        }
    }
    /// <summary>
    /// Only the first 50 UIDs fit in the packet, and any extra ones are dropped. The sell log
    /// receives Send.m_UID, the truncated copy.
    /// </summary>
    public void SendEquipmentSellReq(JCCallbackFunc Func, int[] EquipmentUID)
    {
        JPPacketEquipmentSellReq Send = new JPPacketEquipmentSellReq();
        for (int i = 0; i < EquipmentUID.Length; ++i)
        {
            if (i >= 50)
            {
                break;
            }
            Send.m_UID[i] = EquipmentUID[i];
        }

        LogManager.m_pItemData.StartSellEquip(Send.m_UID);
        base.Send(Func, Send);
    }
    public void RecvEquipmentSellAck(JPPacket Packet)
    {
        JPPacketEquipmentSellAck Recv = Packet as JPPacketEquipmentSellAck;

        if (Recv.m_Error != 0)
        {
            return;
        }
        LogManager.m_pItemData.EndSellEquip();
    }
    /// <summary>
    /// MaterialNumber is read with the same index as MaterialTID, so it needs at least as many
    /// entries, up to 50. Pairs past the fiftieth are not sent.
    /// </summary>
    public void SendEquipmentLevelReq(JCCallbackFunc Func, int CharacterTID, int Target, int[] MaterialTID, int[] MaterialNumber)
    {
        JPPacketEquipmentLevelReq Send = new JPPacketEquipmentLevelReq();
        Send.m_CharacterTID = CharacterTID;
        Send.m_Target = Target;
        for (int i = 0; i < MaterialTID.Length; ++i)
        {
            if (i >= 50)
            {
                break;
            }
            Send.m_Data[i].m_ItemTID = MaterialTID[i];
            Send.m_Data[i].m_ItemCount = MaterialNumber[i];
        }

        base.Send(Func, Send);
    }
    public void RecvEquipmentLevelAck(JPPacket Packet)
    {
        JPPacketEquipmentLevelAck Recv = Packet as JPPacketEquipmentLevelAck;

        if (Recv.m_Error != 0)
        {
            return;
        }
		LogManager.m_pItemData.EndUpgradeEquip();
	}
    public void SendEquipmentDismantleReq(JCCallbackFunc Func, int[] EquipmentUID)
    {
        JPPacketEquipmentDismantleReq Send = new JPPacketEquipmentDismantleReq();
        for (int i = 0; i < EquipmentUID.Length; ++i)
        {
            if (i >= 50)
            {
                break;
            }
            Send.m_UID[i] = EquipmentUID[i];
        }

        // The break log receives the caller's EquipmentUID array, while the packet carries at most
        // its first 50 UIDs.
        LogManager.m_pItemData.StartBreakEquip(EquipmentUID);
        base.Send(Func, Send);
    }
}
