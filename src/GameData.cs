// Price and costume types of the costume shop info screen, and the server result codes it checks.
namespace GameData
{
	public static class PROTOCOL
	{
		public enum eExpendables
		{
			CASH			= 2281,		//!< 현금 결제 (the store price item that PayManager sends to the store)
			GOLD			= 2004,
			GEM				= 2005,
			ARENA_POINT		= 2007,
			RAID_POINT		= 2008,
			CONQUEST_POINT	= 2009,
			TICKET			= 2010,
			COSTUMETOKEN	= 2012,
			GUILD_POINT		= 3394,
			GUILD_GOLD		= 3350,
		};

		public enum eItemCostumeType
		{
			Normal			= 0,
			Limited			= 1,
			EvolveFourth	= 2,
		};

		public enum BillingInfoViewType
		{
			None	= 0,
			New		= 1,
			Sale	= 2,
		};
	}

	public static class GlobalDefine
	{
		public enum RetrunSC
		{
			RS_Success	= 0,
		};
	}
}
