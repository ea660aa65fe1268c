// Stand-in for the game's game server: the rules of heroes, items, equipment and random boxes.
// Each request changes the player's state; the changed heroes, items and currencies go back as
// pushes before the ack. Costs, gains and draws follow plain rules from the client's data tables
// (Tables); anything the tables do not say is refused or costs nothing, as each rule notes.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace StandInServer
{
	public partial class GameServer
	{
		Tables m_Tables;
		readonly Random m_Random = new Random();

		void AddItemRules()
		{
			Add<JPPacketCharacterLevelReq>(OnCharacterLevel);
			Add<JPPacketCharacterRareReq>(OnCharacterRare);
			Add<JPPacketCharacterGradeReq>(OnCharacterGrade);
			Add<JPPacketCharacterSkillLevelReq>(OnCharacterSkillLevel);
			Add<JPPacketCharacterRequirementReq>(OnCharacterRequirement);
			Add<JPPacketCharacterEquipmentReq>(OnCharacterEquipment);
			Add<JPPacketCharacterCostumeReq>(OnCharacterCostume);
			Add<JPPacketCharacterLeaderReq>(OnCharacterLeader);
			Add<JPPacketEquipmentSellReq>(OnEquipmentSell);
			Add<JPPacketEquipmentDismantleReq>(OnEquipmentDismantle);
			Add<JPPacketEquipmentLevelReq>(OnEquipmentLevel);
			Add<JPPackeEquipmentOptionChangeReq>(OnEquipmentOptionChange);
			Add<JPPacketForgeUpgradeReq>(OnForgeUpgrade);
			Add<JPPacketForgeComposeReq>(OnForgeCompose);
			Add<JPPacketRandomBoxBuyReq>(OnRandomBoxBuy);
			Add<JPPacketEquipmentMagicalReq>(OnEquipmentMagical);
			Add<JPPacketEquipmentCancelReq>(OnEquipmentCancel);
			Add<JPPacketEquipmentTranscendReq>(OnEquipmentTranscend);
			Add<JPPacketMakingRequirementReq>(OnMakingRequirement);
			Add<JPPacketBillingReserveReq>(OnBillingReserve);
			Add<JPPacketMakingHeroesScrollReq>(OnMakingHeroesScroll);
			Add<JPPacketMakingEvolutionStoneReq>(OnMakingEvolutionStone);
		}

		// Equipment pushes (state 1 = held, 0 = gone), 200 a packet.
		static void SendEquipment(Session session, List<EquipmentState> items, byte state)
		{
			JPPacketEquipmentDataAck ack = new JPPacketEquipmentDataAck();
			int n = 0;
			foreach (EquipmentState e in items)
			{
				if (n == ack.m_Data.Length)
				{
					ack.m_DataCount = (short)n;
					session.Send(ack, 0, 0);
					ack = new JPPacketEquipmentDataAck();
					n = 0;
				}
				ack.m_Data[n++] = e.ToData(state);
			}
			ack.m_DataCount = (short)n;
			session.Send(ack, 0, 0);
		}

		void Refuse(Session session, JPPacket request, short callbackID, EErrorType error)
		{
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode(request.GetType()), callbackID, (short)error);
		}

		void Done(Session session, JPPacket request, short callbackID)
		{
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode(request.GetType()), callbackID);
		}

		HeroState Hero(Session session, int tid)
		{
			HeroState h;
			session.Player.Heroes.TryGetValue(tid, out h);
			return h;
		}

		// The piece a request names: slot target-1 of hero heroTID, or the bag's UID target.
		static EquipmentState Target(PlayerState p, int heroTID, int target)
		{
			if (heroTID != 0)
			{
				HeroState h;
				if (!p.Heroes.TryGetValue(heroTID, out h) || target < 1 || target > 4)
					return null;
				return h.Equipment[target - 1];
			}
			EquipmentState e;
			p.Equipment.TryGetValue(target, out e);
			return e;
		}

		// Tells the client of a changed piece: its hero, or the bag.
		static void SendChanged(Session session, int heroTID, EquipmentState e)
		{
			if (heroTID != 0)
				SendHeroes(session, session.Player, new int[] { heroTID });
			else
				SendEquipment(session, new List<EquipmentState> { e }, 1);
		}

		// ---------------------------------------------------------------- heroes

		// EXP potions: the item's EXP (item table) times the count; the level follows the exp steps,
		// up to the hero level cap of the player's level (the user exp table's Benefit), where the
		// exp stops at the end of that level, as InvenExpUI.IsMaxLevel reads it.
		void OnCharacterLevel(Session session, JPPacket request, short callbackID)
		{
			JPPacketCharacterLevelReq req = (JPPacketCharacterLevelReq)request;
			PlayerState p = session.Player;
			HeroState h = Hero(session, req.m_CharacterTID);
			JsonElement? item = m_Tables.Find("itemetc", "ID", req.m_Item.m_ItemTID);
			if (h == null || item == null || Tables.Int(item.Value, "EXP") <= 0 || req.m_Item.m_ItemCount <= 0)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_MaterialUseTarget);
				return;
			}
			JsonElement? user = m_Tables.Find("userexp", "Level", p.UserLevel);
			int cap = user == null ? 0 : Tables.Int(user.Value, "Benefit", (int)EUserBenefitType.EUserBenefitType_CharacterLevelMax);
			JsonElement? last = m_Tables.Find("chexp", "Level", cap);
			int maxExp = last == null ? int.MaxValue : Tables.Int(last.Value, "NextExp");
			if (h.Level > cap || h.Exp >= maxExp)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_CharacterLevelMax);
				return;
			}
			short error = Wallet.Pay(p, req.m_Item.m_ItemTID, req.m_Item.m_ItemCount);
			if (error != 0)
			{
				Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode(request.GetType()), callbackID, error);
				return;
			}
			h.Exp = (int)Math.Min((long)h.Exp + Tables.Int(item.Value, "EXP") * req.m_Item.m_ItemCount, maxExp);
			h.Level = (byte)Math.Min(m_Tables.HeroLevel(h.Exp), cap);
			SendHeroes(session, p, new int[] { h.TID });
			SendMaterials(session, p, new int[] { req.m_Item.m_ItemTID });
			Done(session, request, callbackID);
		}

		// Summon (a hero not owned) or evolve (one owned): paid with the hero's shards (material of
		// the hero's TID), as many as the rarity table asks of its tier: the first step to summon,
		// the step of its rarity to evolve.
		void OnCharacterRare(Session session, JPPacket request, short callbackID)
		{
			JPPacketCharacterRareReq req = (JPPacketCharacterRareReq)request;
			PlayerState p = session.Player;
			JsonElement? ch = m_Tables.Find("character", "ID", req.m_CharacterTID);
			JsonElement? step = ch == null ? null : m_Tables.Find("uprarecharacterrequirement", "Tear", Tables.Int(ch.Value, "Tear"));
			HeroState h = Hero(session, req.m_CharacterTID);
			int index = h == null ? 0 : h.Rare;
			int need = step == null ? 0 : Tables.Int(step.Value, "ReqCount", index);
			if (need <= 0)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_CharacterRare);
				return;
			}
			short error = Wallet.Pay(p, req.m_CharacterTID, need);
			if (error != 0)
			{
				Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode(request.GetType()), callbackID, error);
				return;
			}
			if (h == null)
			{
				h = new HeroState();
				h.TID = req.m_CharacterTID;
				h.Rare = (byte)Math.Max(1, Tables.Int(ch.Value, "StartRare"));
				for (int j = 0; j < h.SkillLevel.Length; j++)
					h.SkillLevel[j] = 1;
				p.Heroes.Add(h.TID, h);
			}
			else
				h.Rare++;
			SendHeroes(session, p, new int[] { h.TID });
			SendMaterials(session, p, new int[] { req.m_CharacterTID });
			Done(session, request, callbackID);
		}

		// The next grade once all six requirement slots of this grade are filled; they empty again.
		void OnCharacterGrade(Session session, JPPacket request, short callbackID)
		{
			HeroState h = Hero(session, ((JPPacketCharacterGradeReq)request).m_CharacterTID);
			if (h == null)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_CharacterInfo);
				return;
			}
			for (int i = 0; i < h.Requirement.Length; i++)
			{
				if (h.Requirement[i] == 0)
				{
					Refuse(session, request, callbackID, EErrorType.EErrorType_CharacterGradeRequirement);
					return;
				}
			}
			h.Grade++;
			Array.Clear(h.Requirement, 0, h.Requirement.Length);
			SendHeroes(session, session.Player, new int[] { h.TID });
			Done(session, request, callbackID);
		}

		// A skill level costs one skill point and stays at or below the hero's level.
		void OnCharacterSkillLevel(Session session, JPPacket request, short callbackID)
		{
			JPPacketCharacterSkillLevelReq req = (JPPacketCharacterSkillLevelReq)request;
			HeroState h = Hero(session, req.m_CharacterTID);
			if (h == null || req.m_Index < 0 || req.m_Index >= h.SkillLevel.Length)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_NotExistSkill);
				return;
			}
			if (h.SkillLevel[req.m_Index] >= h.Level)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_SkillLevelMax);
				return;
			}
			if (session.Player.SkillPoint <= 0)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_SkillPointShortage);
				return;
			}
			session.Player.SkillPoint--;
			h.SkillLevel[req.m_Index]++;
			SendPoints(session, session.Player);
			SendHeroes(session, session.Player, new int[] { h.TID });
			CountAchievement(session, EAchievementSubType.EAchievementSubType_SkillUpgrade);
			Done(session, request, callbackID);
		}

		// Fills a requirement slot with the item the grade table names for the hero's class and
		// grade (the row of its SubJob and Step, as DataManager.GetCombineItem reads it), from the
		// bag.
		void OnCharacterRequirement(Session session, JPPacket request, short callbackID)
		{
			JPPacketCharacterRequirementReq req = (JPPacketCharacterRequirementReq)request;
			HeroState h = Hero(session, req.m_CharacterTID);
			JsonElement? ch = m_Tables.Find("character", "ID", req.m_CharacterTID);
			JsonElement? row = null;
			foreach (JsonElement r in m_Tables.Rows("upgradecharacterrequirement"))
				if (h != null && ch != null && Tables.Int(r, "SubJob") == Tables.Int(ch.Value, "SubJobType") && Tables.Int(r, "Step") == h.Grade)
					row = r;
			if (h == null || row == null || req.m_Index < 0 || req.m_Index >= 6)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_CharacterGradeRequirement);
				return;
			}
			if (h.Requirement[req.m_Index] != 0)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_CharacterRequirementExists);
				return;
			}
			JsonElement slot = row.Value.GetProperty("Req")[req.m_Index];
			if (h.Level < Tables.Int(slot, "Level"))
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_CharacterRequirementLevel);
				return;
			}
			int item = Tables.Int(slot, "ItemID");
			short error = Wallet.Pay(session.Player, item, 1);
			if (error != 0)
			{
				Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode(request.GetType()), callbackID, error);
				return;
			}
			h.Requirement[req.m_Index] = 1;
			SendHeroes(session, session.Player, new int[] { h.TID });
			SendMaterials(session, session.Player, new int[] { item });
			Done(session, request, callbackID);
		}

		// Puts a piece from the bag on a hero's slot (UID 0 takes it off); what was there goes back
		// to the bag.
		void OnCharacterEquipment(Session session, JPPacket request, short callbackID)
		{
			JPPacketCharacterEquipmentReq req = (JPPacketCharacterEquipmentReq)request;
			PlayerState p = session.Player;
			HeroState h = Hero(session, req.m_CharacterTID);
			EquipmentState e = null;
			if (h == null || req.m_Index < 0 || req.m_Index >= 4 || (req.m_EquipmentUID != 0 && !p.Equipment.TryGetValue(req.m_EquipmentUID, out e)))
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_EquipItemError);
				return;
			}
			// A piece fits a hero of its level (ReqLevel) and class (ReqSubJob, bit SubJobType - 1),
			// on the slot of its item type (slot n: ItemType n + 1).
			JsonElement? item = e == null ? null : m_Tables.Find("itemequip", "ID", e.TID);
			JsonElement? ch = m_Tables.Find("character", "ID", h.TID);
			EErrorType error = EErrorType.EErrorType_None;
			if (item != null && ch != null)
			{
				if (Tables.Int(item.Value, "ReqLevel") > h.Level)
					error = EErrorType.EErrorType_EquipmentReqLevel;
				else if ((Tables.Int(item.Value, "ReqSubJob") & (1 << (Tables.Int(ch.Value, "SubJobType") - 1))) == 0)
					error = EErrorType.EErrorType_EquipmentReqSubJob;
				else if (Tables.Int(item.Value, "ItemType") != req.m_Index + 1)
					error = EErrorType.EErrorType_EquipmentReqEquipType;
			}
			if (error != EErrorType.EErrorType_None)
			{
				Refuse(session, request, callbackID, error);
				return;
			}
			List<EquipmentState> gone = new List<EquipmentState>();
			List<EquipmentState> back = new List<EquipmentState>();
			if (h.Equipment[req.m_Index] != null)
			{
				back.Add(h.Equipment[req.m_Index]);
				p.Equipment.Add(h.Equipment[req.m_Index].UID, h.Equipment[req.m_Index]);
			}
			if (e != null)
			{
				p.Equipment.Remove(e.UID);
				gone.Add(e);
			}
			h.Equipment[req.m_Index] = e;
			if (gone.Count > 0)
				SendEquipment(session, gone, 0);
			if (back.Count > 0)
				SendEquipment(session, back, 1);
			SendHeroes(session, p, new int[] { h.TID });
			Done(session, request, callbackID);
		}

		// A costume the player holds (or 0, the hero's own look).
		void OnCharacterCostume(Session session, JPPacket request, short callbackID)
		{
			JPPacketCharacterCostumeReq req = (JPPacketCharacterCostumeReq)request;
			HeroState h = Hero(session, req.m_CharacterTID);
			if (h == null || (req.m_MaterialTID != 0 && session.Player.GetMaterial(req.m_MaterialTID) <= 0))
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_MaterialShortage);
				return;
			}
			h.CostumeTID = req.m_MaterialTID;
			SendHeroes(session, session.Player, new int[] { h.TID });
			Done(session, request, callbackID);
		}

		// The leader slot moves to this hero.
		void OnCharacterLeader(Session session, JPPacket request, short callbackID)
		{
			HeroState h = Hero(session, ((JPPacketCharacterLeaderReq)request).m_CharacterTID);
			if (h == null)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_CharacterInfo);
				return;
			}
			int slot = (int)EPlaySlotType.EPlaySlotType_Leader;
			List<int> changed = new List<int>();
			foreach (HeroState other in session.Player.Heroes.Values)
			{
				byte value = (byte)(other == h ? 1 : 0);
				if (other.PlaySlot[slot] != value)
				{
					other.PlaySlot[slot] = value;
					changed.Add(other.TID);
				}
			}
			SendHeroes(session, session.Player, changed);
			Done(session, request, callbackID);
		}

		// ---------------------------------------------------------------- equipment

		// Bag pieces leave for their price (the item table's Money) in gold.
		void OnEquipmentSell(Session session, JPPacket request, short callbackID)
		{
			JPPacketEquipmentSellReq req = (JPPacketEquipmentSellReq)request;
			List<EquipmentState> sold = TakeFromBag(session.Player, req.m_UID);
			if (sold == null)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_EquipmentInfo);
				return;
			}
			foreach (EquipmentState e in sold)
			{
				JsonElement? item = m_Tables.Find("itemequip", "ID", e.TID);
				if (item != null)
					session.Player.GamePoint += Tables.Int(item.Value, "Money");
			}
			SendEquipment(session, sold, 0);
			SendCurrencies(session, session.Player);
			Done(session, request, callbackID);
		}

		// The named bag pieces, removed; null (and nothing removed) when one is not in the bag.
		static List<EquipmentState> TakeFromBag(PlayerState p, int[] uids)
		{
			List<EquipmentState> list = new List<EquipmentState>();
			foreach (int uid in uids)
			{
				if (uid == 0)
					continue;
				EquipmentState e;
				if (!p.Equipment.TryGetValue(uid, out e))
					return null;
				if (!list.Contains(e))
					list.Add(e);
			}
			if (list.Count == 0)
				return null;
			foreach (EquipmentState e in list)
				p.Equipment.Remove(e.UID);
			return list;
		}

		// Each piece costs the gold of the dismantle row of its rarity and gives that row's drops
		// (their least count).
		void OnEquipmentDismantle(Session session, JPPacket request, short callbackID)
		{
			JPPacketEquipmentDismantleReq req = (JPPacketEquipmentDismantleReq)request;
			PlayerState p = session.Player;
			PlayerState before = p.Clone();
			List<EquipmentState> broken = TakeFromBag(p, req.m_UID);
			if (broken == null)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_EquipmentInfo);
				return;
			}
			int price = 0;
			Dictionary<int, int> gains = new Dictionary<int, int>();
			foreach (EquipmentState e in broken)
			{
				JsonElement? row = m_Tables.Find("equipmentdismantle", "Rare", e.Rare);
				if (row == null)
					continue;
				price += Tables.Int(row.Value, "GamePoint");
				foreach (JsonElement drop in row.Value.GetProperty("Drop").EnumerateArray())
				{
					int tid = Tables.Int(drop, "ItemTID");
					int count;
					gains.TryGetValue(tid, out count);
					gains[tid] = count + Tables.Int(drop, "Min");
				}
			}
			short error = Wallet.Pay(p, 2004, price);
			if (error != 0)
			{
				RestoreBag(p, before);
				Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode(request.GetType()), callbackID, error);
				return;
			}
			JPPacketEquipmentDismantleAck ack = new JPPacketEquipmentDismantleAck();
			List<int> materials = new List<int>();
			foreach (KeyValuePair<int, int> kv in gains)
			{
				if (!Wallet.Give(p, kv.Key, kv.Value))
					materials.Add(kv.Key);
				if (ack.m_DataCount < ack.m_Data.Length)
				{
					ack.m_Data[ack.m_DataCount].m_ItemTID = kv.Key;
					ack.m_Data[ack.m_DataCount].m_ItemCount = kv.Value;
					ack.m_DataCount++;
				}
			}
			SendEquipment(session, broken, 0);
			SendCurrencies(session, p);
			if (materials.Count > 0)
				SendMaterials(session, p, materials);
			session.Send(ack, 0, callbackID);
		}

		static void RestoreBag(PlayerState p, PlayerState before)
		{
			p.Equipment = before.Equipment;
		}

		// Enhancing: the materials' EXP (upgrade material table) raises the piece's exp; each level
		// takes the level table's ExpLegacy (the column of items with a required level, as all are here),
		// up to the item's upgrade limit. Gold: the materials' EXPMoney each.
		void OnEquipmentLevel(Session session, JPPacket request, short callbackID)
		{
			JPPacketEquipmentLevelReq req = (JPPacketEquipmentLevelReq)request;
			PlayerState p = session.Player;
			EquipmentState e = Target(p, req.m_CharacterTID, req.m_Target);
			JsonElement? item = e == null ? null : m_Tables.Find("itemequip", "ID", e.TID);
			if (item == null)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_EquipmentInfo);
				return;
			}
			if (e.Level >= Tables.Int(item.Value, "UpgradeMaxLevel"))
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_EquipmentLevelMax);
				return;
			}
			int exp = 0, gold = 0;
			List<int> used = new List<int>();
			foreach (ITEM_BASE_DATA m in req.m_Data)
			{
				if (m.m_ItemTID == 0 || m.m_ItemCount <= 0)
					continue;
				JsonElement? mat = m_Tables.Find("itemupgraderequirement", "ID", m.m_ItemTID);
				if (mat == null || p.GetMaterial(m.m_ItemTID) < m.m_ItemCount)
				{
					Refuse(session, request, callbackID, EErrorType.EErrorType_MaterialShortage);
					return;
				}
				exp += Tables.Int(mat.Value, "EXP") * m.m_ItemCount;
				gold += Tables.Int(mat.Value, "EXPMoney") * m.m_ItemCount;
				used.Add(m.m_ItemTID);
			}
			if (exp <= 0)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_EquipmentEXPShortage);
				return;
			}
			short error = Wallet.Pay(p, 2004, gold);
			if (error != 0)
			{
				Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode(request.GetType()), callbackID, error);
				return;
			}
			foreach (ITEM_BASE_DATA m in req.m_Data)
				if (m.m_ItemTID != 0 && m.m_ItemCount > 0)
					p.AddMaterial(m.m_ItemTID, -m.m_ItemCount);
			e.Exp += exp;
			int max = Tables.Int(item.Value, "UpgradeMaxLevel");
			while (e.Level < max)
			{
				JsonElement? step = m_Tables.Find("equipmentlevel", "Level", e.Level);
				if (step == null || e.Exp < Tables.Int(step.Value, "ExpLegacy"))
					break;
				e.Exp -= Tables.Int(step.Value, "ExpLegacy");
				e.Level++;
			}
			SendChanged(session, req.m_CharacterTID, e);
			SendMaterials(session, p, used);
			SendCurrencies(session, p);
			CountAchievement(session, EAchievementSubType.EAchievementSubType_EquipmentUpgrade);
			session.Send(new JPPacketEquipmentLevelAck(), 0, callbackID);
		}

		// A new draw of each default option from its option table (values from BaseMin to
		// BaseMax), paid with a change ticket or at the billing price of an option change.
		void OnEquipmentOptionChange(Session session, JPPacket request, short callbackID)
		{
			JPPackeEquipmentOptionChangeReq req = (JPPackeEquipmentOptionChangeReq)request;
			PlayerState p = session.Player;
			EquipmentState e = Target(p, req.m_CharacterTID, req.m_Target);
			JsonElement? item = e == null ? null : m_Tables.Find("itemequip", "ID", e.TID);
			if (item == null)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_NotEquipmentOptionChange);
				return;
			}
			// As the option screen: ranks up to ePerfect take ticket 1 (or the _S price), from eMirac
			// ticket 2 (or the _R price).
			bool high = e.Rare >= (int)EItemRankType.eMirac;
			short error;
			if (req.m_UseCashPoint != 0)
			{
				BillingRow row = m_Billing.Get(high ? EUserActionType.EUserActionType_EquipmentOptionChange_R : EUserActionType.EUserActionType_EquipmentOptionChange_S, 0);
				error = row == null ? (short)EErrorType.EErrorType_RechargeInfo : Wallet.Pay(p, row.PriceItemID, row.Price);
			}
			else
			{
				int ticket = high ? (int)EPriceItemType.ChangeTicket_2 : (int)EPriceItemType.ChangeTicket_1;
				error = Wallet.Pay(p, ticket, 1);
				if (error == 0)
					SendMaterials(session, p, new int[] { ticket });
			}
			if (error != 0)
			{
				Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode(request.GetType()), callbackID, error);
				return;
			}
			for (int i = 0; i < 3; i++)
			{
				JsonElement? o = m_Tables.DrawOption(Tables.Int(item.Value, "DefaultOptionTID", i), m_Random);
				if (o == null)
					continue;
				e.DefaultOption[i].m_Type = (byte)Tables.Int(o.Value, "Type");
				e.DefaultOption[i].m_Base = m_Random.Next(Tables.Int(o.Value, "BaseMin"), Tables.Int(o.Value, "BaseMax") + 1);
			}
			SendCurrencies(session, p);
			if (req.m_CharacterTID != 0)
				SendHeroes(session, p, new int[] { req.m_CharacterTID });
			JPPackeEquipmentOptionChangeAck ack = new JPPackeEquipmentOptionChangeAck();
			ack.m_Data = e.ToData(1);
			session.Send(ack, 0, callbackID);
		}

		// The forge turns a bag piece into its result item by the forge row of the piece (the
		// forge data row that names it, or the upgrade row of its rarity and equipment type, as
		// DataManager.GetEquipForgeUpgradeInfo finds it): the row's gold and stones, and the
		// picked materials whose EXP fills the row's gauge.
		void OnForgeUpgrade(Session session, JPPacket request, short callbackID)
		{
			JPPacketForgeUpgradeReq req = (JPPacketForgeUpgradeReq)request;
			PlayerState p = session.Player;
			EquipmentState e;
			p.Equipment.TryGetValue(req.m_ItemUID, out e);
			JsonElement? item = e == null ? null : m_Tables.Find("itemequip", "ID", e.TID);
			JsonElement? row = e == null ? null : m_Tables.Find("forgedata", "RequiredItem", e.TID);
			if (row == null && item != null)
			{
				foreach (JsonElement r in m_Tables.Rows("forgeupgrade"))
					if (Tables.Int(r, "RequiredRare") == e.Rare && Tables.Int(r, "RequiredType") == Tables.Int(item.Value, "EquipmentType"))
						row = r;
			}
			if (row == null || e.Level < Tables.Int(item.Value, "UpgradeMaxLevel"))
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_ForgeUpgradeInfo);
				return;
			}
			List<ITEM_BASE_DATA> pay = new List<ITEM_BASE_DATA>();
			int gauge = 0;
			foreach (ITEM_BASE_DATA m in req.m_Data)
			{
				JsonElement? mat = m.m_ItemTID == 0 ? null : m_Tables.Find("itemupgraderequirement", "ID", m.m_ItemTID);
				if (mat == null || m.m_ItemCount <= 0)
					continue;
				gauge += Tables.Int(mat.Value, "EXP") * m.m_ItemCount;
				pay.Add(m);
			}
			if (gauge < Tables.Int(row.Value, "RequiredGauge"))
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_EquipmentEXPShortage);
				return;
			}
			ITEM_BASE_DATA stone = new ITEM_BASE_DATA();
			stone.m_ItemTID = Tables.Int(row.Value, "RequiredMaterial");
			stone.m_ItemCount = Tables.Int(row.Value, "RequiredMaterialCount");
			pay.Add(stone);
			// A fixed option (the made piece keeps this piece's options) costs the billing price of
			// its item type as ForgePopupUI picks it: a held material that covers its row, else
			// the gem row.
			int gems = 0;
			EUserActionType fixedAction = EUserActionType.EUserActionType_FixedOptionEquipmentUpgradeWeapon + Tables.Int(item.Value, "ItemType") - 1;
			for (int n = 0; req.m_FixedOption != 0 && m_Billing.Get(fixedAction, n) != null; n++)
			{
				BillingRow b = m_Billing.Get(fixedAction, n);
				if (p.Materials.ContainsKey(b.PriceItemID) && p.GetMaterial(b.PriceItemID) >= b.Price)
				{
					ITEM_BASE_DATA m = new ITEM_BASE_DATA();
					m.m_ItemTID = b.PriceItemID;
					m.m_ItemCount = b.Price;
					pay.Add(m);
					break;
				}
				if (!p.Materials.ContainsKey(b.PriceItemID) && b.PriceItemID == 2005)
				{
					gems = b.Price;
					break;
				}
			}
			if (p.CashPoint < gems)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_CashPointShortage);
				return;
			}
			// The same material may be both a pick and the stone: summed, it must be held.
			Dictionary<int, int> total = new Dictionary<int, int>();
			foreach (ITEM_BASE_DATA m in pay)
			{
				int n;
				total.TryGetValue(m.m_ItemTID, out n);
				total[m.m_ItemTID] = n + m.m_ItemCount;
			}
			List<ITEM_BASE_DATA> sum = new List<ITEM_BASE_DATA>();
			foreach (KeyValuePair<int, int> kv in total)
			{
				ITEM_BASE_DATA m = new ITEM_BASE_DATA();
				m.m_ItemTID = kv.Key;
				m.m_ItemCount = kv.Value;
				sum.Add(m);
			}
			short error = PayList(session, Tables.Int(row.Value, "PayGold"), sum);
			if (error != 0)
			{
				Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode(request.GetType()), callbackID, error);
				return;
			}
			if (gems > 0)
			{
				p.CashPoint -= gems;
				SendCurrencies(session, p);
			}
			p.Equipment.Remove(e.UID);
			EquipmentState made = p.AddEquipment(Tables.Int(row.Value, "ResultItem"));
			m_Tables.Fill(made);
			if (req.m_FixedOption != 0)
			{
				made.DefaultOption = (DB_EQUIPMENT_OPTION_DATA[])e.DefaultOption.Clone();
				made.ExpandOption = (DB_EQUIPMENT_OPTION_DATA[])e.ExpandOption.Clone();
			}
			SendEquipment(session, new List<EquipmentState> { e }, 0);
			SendEquipment(session, new List<EquipmentState> { made }, 1);
			JPPacketForgeUpgradeAck ack = new JPPacketForgeUpgradeAck();
			ack.m_ItemUID = made.UID;
			ack.m_Data.m_ItemTID = made.TID;
			ack.m_Data.m_ItemCount = 1;
			session.Send(ack, 0, callbackID);
		}

		// Composing a piece: the client's tables hold no compose recipe and the billing table no
		// compose price, so it is refused (nothing is made or taken).
		void OnForgeCompose(Session session, JPPacket request, short callbackID)
		{
			Refuse(session, request, callbackID, EErrorType.EErrorType_ForgeComposeInfo);
		}

		// A table row's list of {ItemTID, Count} objects.
		static List<ITEM_BASE_DATA> Items(JsonElement list)
		{
			List<ITEM_BASE_DATA> items = new List<ITEM_BASE_DATA>();
			foreach (JsonElement m in list.EnumerateArray())
			{
				ITEM_BASE_DATA item = new ITEM_BASE_DATA();
				item.m_ItemTID = Tables.Int(m, "ItemTID");
				item.m_ItemCount = Tables.Int(m, "Count");
				items.Add(item);
			}
			return items;
		}

		// Pays the gold and the materials, or nothing when one is short.
		short PayList(Session session, int gold, List<ITEM_BASE_DATA> items)
		{
			PlayerState p = session.Player;
			if (p.GamePoint < gold)
				return (short)EErrorType.EErrorType_GamePointShortage;
			foreach (ITEM_BASE_DATA m in items)
				if (p.GetMaterial(m.m_ItemTID) < m.m_ItemCount)
					return (short)EErrorType.EErrorType_MaterialShortage;
			p.GamePoint -= gold;
			List<int> used = new List<int>();
			foreach (ITEM_BASE_DATA m in items)
			{
				p.AddMaterial(m.m_ItemTID, -m.m_ItemCount);
				used.Add(m.m_ItemTID);
			}
			SendCurrencies(session, p);
			if (used.Count > 0)
				SendMaterials(session, p, used);
			return 0;
		}

		// Enchanting: the magical row of that type (gold and materials) puts a drawn option of its
		// option table in the first empty enchant slot (as many as the item's ExpandOptionCount).
		void OnEquipmentMagical(Session session, JPPacket request, short callbackID)
		{
			JPPacketEquipmentMagicalReq req = (JPPacketEquipmentMagicalReq)request;
			EquipmentState e = Target(session.Player, req.m_CharacterTID, req.m_Target);
			JsonElement? item = e == null ? null : m_Tables.Find("itemequip", "ID", e.TID);
			JsonElement? row = m_Tables.Find("equipmentmagical", "MagicalType", req.m_MagicalType);
			if (item == null || row == null)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_EquipmentMagicalInfo);
				return;
			}
			int slot = -1;
			for (int i = 0; i < 3 && i < Tables.Int(item.Value, "ExpandOptionCount"); i++)
			{
				if (e.ExpandOption[i].m_Type == 0)
				{
					slot = i;
					break;
				}
			}
			JsonElement? option = m_Tables.DrawOption(Tables.Int(row.Value, "OptionTID"), m_Random);
			if (slot < 0 || option == null)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_EquipmentMagicalOver);
				return;
			}
			short error = PayList(session, Tables.Int(row.Value, "GamePoint"), Items(row.Value.GetProperty("Material")));
			if (error != 0)
			{
				Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode(request.GetType()), callbackID, error);
				return;
			}
			e.ExpandOption[slot].m_Type = (byte)Tables.Int(option.Value, "Type");
			e.ExpandOption[slot].m_Base = m_Random.Next(Tables.Int(option.Value, "BaseMin"), Tables.Int(option.Value, "BaseMax") + 1);
			e.ExpandOption[slot].m_Expand = Tables.Int(option.Value, "Expand");
			SendChanged(session, req.m_CharacterTID, e);
			JPPacketEquipmentMagicalAck ack = new JPPacketEquipmentMagicalAck();
			ack.m_OptionIndex = slot;
			ack.m_OptionType = e.ExpandOption[slot].m_Type;
			ack.m_OptionBase = e.ExpandOption[slot].m_Base;
			ack.m_OptionExpand = e.ExpandOption[slot].m_Expand;
			session.Send(ack, 0, callbackID);
		}

		// Clears one enchant slot (free: the tables name no price).
		void OnEquipmentCancel(Session session, JPPacket request, short callbackID)
		{
			JPPacketEquipmentCancelReq req = (JPPacketEquipmentCancelReq)request;
			EquipmentState e = Target(session.Player, req.m_CharacterTID, req.m_Target);
			if (e == null || req.m_OptionIndex < 0 || req.m_OptionIndex >= 3 || e.ExpandOption[req.m_OptionIndex].m_Type == 0)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_EquipmentCancel);
				return;
			}
			e.ExpandOption[req.m_OptionIndex] = new DB_EQUIPMENT_OPTION_DATA();
			SendChanged(session, req.m_CharacterTID, e);
			Done(session, request, callbackID);
		}

		// Transcending: the row of the item's rarity and next grade (its equipment type, or type 0)
		// takes its gold and materials; the grade goes up at the row's RateOfSuccess (a percent, as
		// the transcend screen shows it).
		void OnEquipmentTranscend(Session session, JPPacket request, short callbackID)
		{
			JPPacketEquipmentTranscendReq req = (JPPacketEquipmentTranscendReq)request;
			EquipmentState e = Target(session.Player, req.m_CharacterTID, req.m_Target);
			JsonElement? item = e == null ? null : m_Tables.Find("itemequip", "ID", e.TID);
			JsonElement? row = null;
			if (item != null)
			{
				foreach (JsonElement r in m_Tables.Rows("transcendenceitem"))
				{
					if (Tables.Int(r, "EquipItemGrade") != e.Rare || Tables.Int(r, "Grade") != e.Grade + 1)
						continue;
					if (Tables.Int(r, "Type") == Tables.Int(item.Value, "EquipmentType"))
					{
						row = r;
						break;
					}
					if (Tables.Int(r, "Type") == 0 && row == null)
						row = r;
				}
			}
			if (row == null || Tables.Int(row.Value, "RequiredItem") != req.m_ReqMaterial)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_TranscendenceItemInfo);
				return;
			}
			ITEM_BASE_DATA need = new ITEM_BASE_DATA();
			need.m_ItemTID = Tables.Int(row.Value, "RequiredItem");
			need.m_ItemCount = Tables.Int(row.Value, "RequiredItemCount");
			short error = PayList(session, Tables.Int(row.Value, "GoldAmount"), new List<ITEM_BASE_DATA> { need });
			if (error != 0)
			{
				Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode(request.GetType()), callbackID, error);
				return;
			}
			JPPacketEquipmentTranscendAck ack = new JPPacketEquipmentTranscendAck();
			if (m_Random.Next(100) < Tables.Int(row.Value, "RateOfSuccess"))
			{
				e.Grade = (byte)Tables.Int(row.Value, "Grade");
				ack.m_Result = 1;
			}
			SendChanged(session, req.m_CharacterTID, e);
			session.Send(ack, 0, callbackID);
		}

		// Making one upgrade material from its recipe (the material table's Req list and
		// CombineMoney).
		void OnMakingRequirement(Session session, JPPacket request, short callbackID)
		{
			JPPacketMakingRequirementReq req = (JPPacketMakingRequirementReq)request;
			JsonElement? row = m_Tables.Find("itemupgraderequirement", "ID", req.m_MaterialTID);
			if (row == null || row.Value.GetProperty("Req").GetArrayLength() == 0)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_MaterialInfo);
				return;
			}
			short error = PayList(session, Tables.Int(row.Value, "CombineMoney"), Items(row.Value.GetProperty("Req")));
			if (error != 0)
			{
				Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode(request.GetType()), callbackID, error);
				return;
			}
			session.Player.AddMaterial(req.m_MaterialTID, 1);
			SendMaterials(session, session.Player, new int[] { req.m_MaterialTID });
			Done(session, request, callbackID);
		}

		// Hero scrolls and evolution stones: made from hero shards (materials of hero TIDs), as
		// many in all as the recipe of that table and make item asks (the screen sends exactly that
		// count).
		void OnMakingHeroesScroll(Session session, JPPacket request, short callbackID)
		{
			JPPacketMakingHeroesScrollReq req = (JPPacketMakingHeroesScrollReq)request;
			JPPacketMakingHeroesScrollAck ack = new JPPacketMakingHeroesScrollAck();
			short error = Make(session, "heroscroll", req.m_MaterialTID, req.m_Data, EErrorType.EErrorType_MakingHeroesScrollNeedItem);
			ack.m_Data.m_ItemTID = req.m_MaterialTID;
			ack.m_Data.m_ItemCount = error == 0 ? 1 : 0;
			session.Send(ack, error, callbackID);
		}

		void OnMakingEvolutionStone(Session session, JPPacket request, short callbackID)
		{
			JPPacketMakingEvolutionStoneReq req = (JPPacketMakingEvolutionStoneReq)request;
			JPPacketMakingEvolutionStoneAck ack = new JPPacketMakingEvolutionStoneAck();
			short error = Make(session, "evolution", req.m_MaterialTID, req.m_Data, EErrorType.EErrorType_MakingEvolutionStoneNeedItem);
			ack.m_Data.m_ItemTID = req.m_MaterialTID;
			ack.m_Data.m_ItemCount = error == 0 ? 1 : 0;
			session.Send(ack, error, callbackID);
		}

		short Make(Session session, string table, int makeItem, ITEM_BASE_DATA[] shards, EErrorType needItem)
		{
			PlayerState p = session.Player;
			int total = 0;
			List<ITEM_BASE_DATA> pay = new List<ITEM_BASE_DATA>();
			foreach (ITEM_BASE_DATA m in shards)
			{
				if (m.m_ItemTID == 0 || m.m_ItemCount <= 0)
					continue;
				if (m_Tables.Find("character", "ID", m.m_ItemTID) == null)
					return (short)needItem;
				total += m.m_ItemCount;
				pay.Add(m);
			}
			bool found = false;
			foreach (JsonElement row in m_Tables.Rows(table))
				if (Tables.Int(row, "MakeItem") == makeItem && Tables.Int(row, "ReqCount") == total)
					found = true;
			if (!found)
				return (short)needItem;
			short error = PayList(session, 0, pay);
			if (error != 0)
				return error;
			p.AddMaterial(makeItem, 1);
			SendMaterials(session, p, new int[] { makeItem });
			return 0;
		}

		// ---------------------------------------------------------------- purchases

		// A purchase starts with its billing row; the order ID names it.
		void OnBillingReserve(Session session, JPPacket request, short callbackID)
		{
			JPPacketBillingReserveReq req = (JPPacketBillingReserveReq)request;
			BillingRow row = m_Billing.Find(req.m_BillingTID);
			if (row == null)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_BillingFailed);
				return;
			}
			if (row.LimitMaxBuyCount > 0 && LimitBuyCount(session.Player, row) >= row.LimitMaxBuyCount)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_BillingAlreadyLimitCash);
				return;
			}
			session.Player.ReservedBillingTID = req.m_BillingTID;
			JPPacketBillingReserveAck ack = new JPPacketBillingReserveAck();
			ack.m_ReservedOrderID = "order-" + session.Player.AccountID + "-" + req.m_BillingTID;
			session.Send(ack, 0, callbackID);
		}

		// The reserved purchase, when its price is in an in-game currency or item (not 2281, real
		// money): paid from the player's state, its items given and listed in the ack. False (the
		// caller refuses it) for a real-money price or nothing reserved.
		bool VerifyInGamePurchase(Session session, short callbackID)
		{
			PlayerState p = session.Player;
			BillingRow row = m_Billing.Find(p.ReservedBillingTID);
			p.ReservedBillingTID = 0;
			if (row == null || row.PriceItemID == 2281)
				return false;
			short error = Wallet.Pay(p, row.PriceItemID, row.Price);
			JPPacketBillingVerifyAck ack = new JPPacketBillingVerifyAck();
			if (error != 0)
			{
				session.Send(ack, error, callbackID);
				return true;
			}
			List<int> materials = new List<int>();
			if (!Wallet.IsCurrency(row.PriceItemID))
				materials.Add(row.PriceItemID);
			foreach (ITEM_BASE_DATA item in row.Items)
			{
				if (!Wallet.Give(p, item.m_ItemTID, item.m_ItemCount) && !materials.Contains(item.m_ItemTID))
					materials.Add(item.m_ItemTID);
				if (ack.m_DataCount < ack.m_Data.Length)
					ack.m_Data[ack.m_DataCount++] = item;
			}
			SendCurrencies(session, p);
			SendPoints(session, p);
			if (materials.Count > 0)
				SendMaterials(session, p, materials);
			if (row.LimitMainID != 0 || row.LimitSubID != 0)
			{
				Shops(p).LimitBuyCount[(row.LimitMainID, row.LimitSubID)] = LimitBuyCount(p, row) + 1;
				SendBillingHistory(session, p);
			}
			session.Send(ack, 0, callbackID);
			return true;
		}

		// ---------------------------------------------------------------- random boxes

		// Paid at the billing price of the box's x1/x10 action, with one of the box's tickets, or
		// free when the box's free draw is due (the normal and premium boxes). What comes out, one
		// a draw: hero shards (5 of a hero of the hero table) from the hero box, equipment
		// (accessories from the accessory box) from the equipment boxes, an upgrade stone from the
		// normal box and equipment or shards from the premium box.
		void OnRandomBoxBuy(Session session, JPPacket request, short callbackID)
		{
			JPPacketRandomBoxBuyReq req = (JPPacketRandomBoxBuyReq)request;
			PlayerState p = session.Player;
			ERandomBoxType box = (ERandomBoxType)req.m_RandomBoxType;
			EOpenType open = (EOpenType)req.m_OpenType;
			int draws = (open == EOpenType.EOpenType_Ten || open == EOpenType.EOpenType_Ticket_Ten) ? 10 : 1;
			bool ticket = open == EOpenType.EOpenType_Ticket_One || open == EOpenType.EOpenType_Ticket_Ten;
			int ticketTID = BoxTicket(box) + (draws == 10 ? 1 : 0);
			if ((ticket && BoxTicket(box) == 0) || box >= ERandomBoxType.ERandomBoxType_Max)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_NotExistRandomBox);
				return;
			}
			List<int> materials = new List<int>();
			if (open == EOpenType.EOpenType_Free)
			{
				if (!TakeFreeDraw(p, box))
				{
					Refuse(session, request, callbackID, EErrorType.EErrorType_CannotOpenFreeRandomBox);
					return;
				}
				SendRandomBoxData(session, p);
			}
			else if (ticket)
			{
				short error = Wallet.Pay(p, ticketTID, 1);
				if (error != 0)
				{
					Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode(request.GetType()), callbackID, error);
					return;
				}
				materials.Add(ticketTID);
			}
			else
			{
				BillingRow row = m_Billing.Get(BoxAction(box, draws == 10), 0);
				if (row == null)
				{
					Refuse(session, request, callbackID, EErrorType.EErrorType_NotExistRandomBox);
					return;
				}
				short error = Wallet.Pay(p, row.PriceItemID, row.Price);
				if (error != 0)
				{
					Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode(request.GetType()), callbackID, error);
					return;
				}
			}

			JPPacketRandomBoxBuyAck ack = new JPPacketRandomBoxBuyAck();
			List<EquipmentState> equipment = new List<EquipmentState>();
			for (int i = 0; i < draws; i++)
			{
				ITEM_BASE_DATA got = Draw(box);
				if (got.m_ItemTID == 0)
					continue;
				if (m_Tables.Find("itemequip", "ID", got.m_ItemTID) != null)
				{
					EquipmentState e = p.AddEquipment(got.m_ItemTID);
					m_Tables.Fill(e);
					equipment.Add(e);
				}
				else if (!Wallet.Give(p, got.m_ItemTID, got.m_ItemCount) && !materials.Contains(got.m_ItemTID))
					materials.Add(got.m_ItemTID);
				ack.m_Data[ack.m_DataCount++] = got;
			}
			SendCurrencies(session, p);
			SendPoints(session, p);
			if (equipment.Count > 0)
				SendEquipment(session, equipment, 1);
			if (materials.Count > 0)
				SendMaterials(session, p, materials);
			CountAchievement(session, EAchievementSubType.EAchievementSubType_RandomBox);
			session.Send(ack, 0, callbackID);
		}

		// The one-draw ticket of a box (material; the ten-draw ticket is the next TID), 0 for the
		// boxes without tickets.
		static int BoxTicket(ERandomBoxType box)
		{
			switch (box)
			{
				case ERandomBoxType.ERandomBoxType_Character: return 3794;
				case ERandomBoxType.ERandomBoxType_Equipment: return 3796;
				case ERandomBoxType.ERandomBoxType_Accessory: return 3800;
			}
			return 0;
		}

		// A new day gives the normal box its 5 free draws again.
		static void NewRandomBoxDay(PlayerState p)
		{
			if (p.RandomBoxDay == DateTime.Today)
				return;
			p.RandomBoxDay = DateTime.Today;
			p.RandomBoxNormalCount = 5;
		}

		// The free draw of the normal box (5 a day, 10 minutes apart) or of the premium box (one a
		// day), when it is due; false when it is not.
		static bool TakeFreeDraw(PlayerState p, ERandomBoxType box)
		{
			long now = NowSeconds();
			NewRandomBoxDay(p);
			if (box == ERandomBoxType.ERandomBoxType_Normal && p.RandomBoxNormalCount > 0 && p.RandomBoxNormalTime <= now)
			{
				p.RandomBoxNormalCount--;
				p.RandomBoxNormalTime = now + 600;
				return true;
			}
			if (box == ERandomBoxType.ERandomBoxType_Premium && p.RandomBoxPremiumTime <= now)
			{
				p.RandomBoxPremiumTime = now + 86400;
				return true;
			}
			return false;
		}

		// The free draws: the time left to the next one of each box and the normal box's count.
		static void SendRandomBoxData(Session session, PlayerState p)
		{
			long now = NowSeconds();
			NewRandomBoxDay(p);
			JPPacketRandomBoxDataAck ack = new JPPacketRandomBoxDataAck();
			ack.m_RandomBoxNormalTime = Math.Max(0, p.RandomBoxNormalTime - now);
			ack.m_RandomBoxNormalCount = p.RandomBoxNormalCount;
			ack.m_RandomBoxPremiumTime = Math.Max(0, p.RandomBoxPremiumTime - now);
			session.Send(ack, 0, 0);
		}

		static EUserActionType BoxAction(ERandomBoxType box, bool ten)
		{
			switch (box)
			{
				case ERandomBoxType.ERandomBoxType_Normal: return ten ? EUserActionType.EUserActionType_RandomBoxNormalTen : EUserActionType.EUserActionType_RandomBoxNormalOne;
				case ERandomBoxType.ERandomBoxType_Premium: return ten ? EUserActionType.EUserActionType_RandomBoxPremiumTen : EUserActionType.EUserActionType_RandomBoxPremiumOne;
				case ERandomBoxType.ERandomBoxType_Character: return ten ? EUserActionType.EUserActionType_RandomBoxCharacterTen : EUserActionType.EUserActionType_RandomBoxCharacterOne;
				case ERandomBoxType.ERandomBoxType_Equipment: return ten ? EUserActionType.EUserActionType_RandomBoxEquipmentTen : EUserActionType.EUserActionType_RandomBoxEquipmentOne;
			}
			return ten ? EUserActionType.EUserActionType_RandomBoxAccessoryTen : EUserActionType.EUserActionType_RandomBoxAccessoryOne;
		}

		ITEM_BASE_DATA Draw(ERandomBoxType box)
		{
			List<int> pool = new List<int>();
			int count = 1;
			bool shards = box == ERandomBoxType.ERandomBoxType_Character || (box == ERandomBoxType.ERandomBoxType_Premium && m_Random.Next(2) == 0);
			if (shards)
			{
				// Heroes: the rows with a class (SubJob); without one, those below the NPC range.
				foreach (JsonElement row in m_Tables.Rows("character"))
				{
					int id = Tables.Int(row, "ID");
					if (id < 1100)
						pool.Add(id);
				}
				count = 5;
			}
			else if (box == ERandomBoxType.ERandomBoxType_Normal)
			{
				foreach (JsonElement row in m_Tables.Rows("itemupgraderequirement"))
					pool.Add(Tables.Int(row, "ID"));
			}
			else
			{
				foreach (JsonElement row in m_Tables.Rows("itemequip"))
				{
					bool accessory = Tables.Int(row, "ItemType") == 4;
					if (accessory == (box == ERandomBoxType.ERandomBoxType_Accessory))
						pool.Add(Tables.Int(row, "ID"));
				}
			}
			ITEM_BASE_DATA got = new ITEM_BASE_DATA();
			if (pool.Count > 0)
			{
				got.m_ItemTID = pool[m_Random.Next(pool.Count)];
				got.m_ItemCount = count;
			}
			return got;
		}
	}
}
