// Stand-in for the game's game server: payments and gains in the currencies the client knows by
// item TID (2004 gold, 2005 gems, 2006 friend points, 2007 arena, 2008 raid and 2009 conquest
// points, 2011 energy, 3394 guild points); any other item is a material.
namespace StandInServer
{
	public static class Wallet
	{
		public static bool IsCurrency(int itemTID)
		{
			switch (itemTID)
			{
				case 2004: case 2005: case 2006: case 2007: case 2008: case 2009: case 2011: case 3394:
					return true;
			}
			return false;
		}

		// Takes the price; 0, or the shortage error when the player has less.
		public static short Pay(PlayerState p, int itemTID, int amount)
		{
			if (amount <= 0)
				return 0;
			switch (itemTID)
			{
				case 2004:
					if (p.GamePoint < amount) return (short)EErrorType.EErrorType_GamePointShortage;
					p.GamePoint -= amount;
					return 0;
				case 2005:
					if (p.CashPoint < amount) return (short)EErrorType.EErrorType_CashPointShortage;
					p.CashPoint -= amount;
					return 0;
				case 2006:
					if (p.SocialPoint < amount) return (short)EErrorType.EErrorType_NotEnoughSocialPoint;
					p.SocialPoint -= amount;
					return 0;
				case 2007:
					if (p.ArenaPoint < amount) return (short)EErrorType.EErrorType_NotEnoughArenaPoint;
					p.ArenaPoint -= amount;
					return 0;
				case 2008:
					if (p.RaidPoint < amount) return (short)EErrorType.EErrorType_NotEnoughRaidPoint;
					p.RaidPoint -= amount;
					return 0;
				case 2009:
					if (p.ConquestPoint < amount) return (short)EErrorType.EErrorType_PaymentShortage;
					p.ConquestPoint -= amount;
					return 0;
				case 2011:
					if (p.Energy < amount) return (short)EErrorType.EErrorType_EnergyShortage;
					p.Energy -= amount;
					return 0;
				case 3394:
					if (p.GuildPoint < amount) return (short)EErrorType.EErrorType_NotEnoughGuildPoint;
					p.GuildPoint -= amount;
					return 0;
			}
			if (p.GetMaterial(itemTID) < amount)
				return (short)EErrorType.EErrorType_MaterialShortage;
			p.AddMaterial(itemTID, -amount);
			return 0;
		}

		// Adds a currency; false when the item is not one (the caller adds it as a material and
		// tells the client).
		public static bool Give(PlayerState p, int itemTID, int amount)
		{
			switch (itemTID)
			{
				case 2004: p.GamePoint += amount; return true;
				case 2005: p.CashPoint += amount; return true;
				case 2006: p.SocialPoint += amount; return true;
				case 2007: p.ArenaPoint += amount; return true;
				case 2008: p.RaidPoint += amount; return true;
				case 2009: p.ConquestPoint += amount; return true;
				case 2011: p.Energy += amount; return true;
				case 3394:
					// The guild points a member gains are given to the guild as its experience.
					p.GuildPoint += amount;
					if (p.Guild != null)
					{
						p.Guild.Exp += amount;
						p.GuildDonatePoint += amount;
						p.GuildTodayDonatePoint += amount;
					}
					return true;
			}
			p.AddMaterial(itemTID, amount);
			return false;
		}
	}
}
