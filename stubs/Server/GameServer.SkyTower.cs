// Stand-in for the game's game server: the sky tower outside its fights. Entering sends the
// tower's state (the floor reached, the recovery rolls left, the Beholder raid's entries, damage
// and ranking); opening a treasure floor's box, as winning a fight floor, gives the floor's rewards
// (sky tower reward sheet) and opens the next floor; a recovery roll takes one roll and draws one
// of the six stones of the recovery table (all equally likely); the raid ranking lists the players
// with Beholder damage, most first.
using System;
using System.Collections.Generic;

namespace StandInServer
{
	public partial class GameServer
	{
		readonly Random m_Dice = new Random();

		void AddSkyTowerRules()
		{
			Add<JPPacketConquestEnterReq>(OnConquestEnter);
			Add<JPPacketConquestRefreshReq>(OnConquestRefresh);
			Add<JPPacketConquestRaidRankerReq>(OnConquestRaidRanker);
			Add<JPPacketConquestOpenReq>(OnConquestOpen);
		}

		void SendConquestData(Session session, PlayerState p)
		{
			JPPacketConquestDataAck data = new JPPacketConquestDataAck();
			data.m_ConquestTID = p.ConquestTID;
			data.m_ConquestResetCount = p.ConquestRefreshCount;
			data.m_ConquestRaidPlayCount = p.ConquestRaidPlayCount;
			data.m_ConquestRaidBestDamage = p.ConquestRaidBestDamage;
			data.m_ConquestRaidDamage = p.ConquestRaidDamage;
			List<PlayerState> ranked = new List<PlayerState>();
			foreach (PlayerState other in m_Players.Values)
				if (other.ConquestRaidBestDamage > 0)
					ranked.Add(other);
			ranked.Sort((a, b) => b.ConquestRaidBestDamage.CompareTo(a.ConquestRaidBestDamage));
			for (int i = 0; i < data.m_RankingData.Length; i++)
			{
				data.m_RankingData[i].m_NickName = string.Empty;
				if (i < ranked.Count)
				{
					data.m_RankingData[i].m_NickName = ranked[i].NickName;
					data.m_RankingData[i].m_UserLevel = ranked[i].UserLevel;
					data.m_RankingData[i].m_Damage = ranked[i].ConquestRaidBestDamage;
				}
			}
			for (int i = 0; i < data.m_ConquestEnemyHP.Length; i++)
			{
				data.m_ConquestEnemyHP[i] = 100;
				data.m_ConquestEnemySP[i] = 0;
			}
			session.Send(data, 0, 0);
		}

		void OnConquestEnter(Session session, JPPacket request, short callbackID)
		{
			SendConquestData(session, session.Player);
			Empty<JPPacketConquestEnterReq>(session, callbackID, 0);
		}

		// A roll of the recovery dice (stones 1..6).
		void OnConquestRefresh(Session session, JPPacket request, short callbackID)
		{
			PlayerState p = session.Player;
			JPPacketConquestRefreshAck ack = new JPPacketConquestRefreshAck();
			if (p.ConquestRefreshCount <= 0)
			{
				session.Send(ack, (short)EErrorType.EErrorType_ConquestResetCountOver, callbackID);
				return;
			}
			p.ConquestRefreshCount--;
			SendConquestData(session, p);
			ack.m_EffectIdx = m_Dice.Next(1, 7);
			session.Send(ack, 0, callbackID);
		}

		// The floor's rewards (its row of the sky tower reward sheet), given and written into
		// rewards; their count.
		int GiveFloorReward(Session session, PlayerState p, ITEM_BASE_DATA[] rewards)
		{
			int count = 0;
			System.Text.Json.JsonElement? row = m_Tables.Find("skytowerreward", "Conquest", p.ConquestTID);
			if (row != null)
				foreach (System.Text.Json.JsonElement item in row.Value.GetProperty("Reward").EnumerateArray())
					if (count < rewards.Length)
						rewards[count++] = Item(Tables.Int(item, "ItemTID"), Tables.Int(item, "Count"));
			GiveItems(session, p, new ArraySegment<ITEM_BASE_DATA>(rewards, 0, count));
			return count;
		}

		// A treasure floor (every third): its box gives the floor's rewards and the next floor opens.
		void OnConquestOpen(Session session, JPPacket request, short callbackID)
		{
			PlayerState p = session.Player;
			JPPacketConquestOpenAck ack = new JPPacketConquestOpenAck();
			ack.m_RandomRewardCount = GiveFloorReward(session, p, ack.m_RandomReward);
			p.ConquestTID++;
			SendConquestData(session, p);
			session.Send(ack, 0, callbackID);
		}

		void OnConquestRaidRanker(Session session, JPPacket request, short callbackID)
		{
			SendConquestData(session, session.Player);
			Empty<JPPacketConquestRaidRankerReq>(session, callbackID, 0);
		}
	}
}
