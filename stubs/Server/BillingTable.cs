// Stand-in for the game's game server: the prices it charges for the recharges, from the same
// billing table the client shows them from (Assets/StreamingAssets/ds/billing.bytes, read in the
// order and with the market filter of DataManager.ReadBillingDS). The n-th row of an action type
// is the price of its n-th recharge of the day.
using System;
using System.Collections.Generic;
using System.IO;

namespace StandInServer
{
	public class BillingRow
	{
		public int TID;
		public EUserActionType Action;
		public int PriceItemID;
		public int Price;
		// The buy limit: its group (main, sub) and the most buys (0: no limit).
		public int LimitMainID;
		public int LimitSubID;
		public int LimitMaxBuyCount;
		public List<ITEM_BASE_DATA> Items = new List<ITEM_BASE_DATA>();
	}

	public class BillingTable
	{
		readonly Dictionary<EUserActionType, List<BillingRow>> m_Rows = new Dictionary<EUserActionType, List<BillingRow>>();

		public static BillingTable Load(string file)
		{
			BillingTable table = new BillingTable();
			if (file == null || !File.Exists(file))
			{
				Log.Write("no billing table at " + file + "; recharges are refused");
				return table;
			}

			DSDataFile ds = new DSDataFile();
			ds.loadFileName = file;
			ds.SetData(File.ReadAllBytes(file));

			int cnt;
			ds.ReadNumber(out cnt);
			byte[] skipped;
			ds.ReadBinary(out skipped, cnt);
			int count;
			ds.ReadNumber(out count);

			HashSet<int> seen = new HashSet<int>();
			for (int i = 0; i < count && ds.m_ReadSuccess; i++)
			{
				BillingRow row = new BillingRow();
				int value;
				string text;
				ds.ReadNumber(out row.TID);
				int market;
				ds.ReadNumber(out market);
				ds.ReadString(out text);			// name
				ds.ReadNumber(out value);
				row.Action = (EUserActionType)value;
				ds.ReadNumber(out value);			// display id
				ds.ReadNumber(out row.PriceItemID);
				ds.ReadString(out text);			// price text
				row.Price = DataManager.StrtoInt(text);
				ds.ReadString(out text);			// store product id
				ds.ReadNumber(out row.LimitMainID);
				ds.ReadNumber(out row.LimitSubID);
				ds.ReadNumber(out row.LimitMaxBuyCount);
				for (int j = 0; j < 5; j++)
					ds.ReadNumber(out value);		// levels, rate, view type
				ds.ReadString(out text);			// background texture
				ds.ReadNumber(out value);			// send mail
				ds.ReadNumber(out value);			// VIP exp
				for (int j = 0; j < 6; j++)
				{
					ITEM_BASE_DATA item = new ITEM_BASE_DATA();
					ds.ReadNumber(out item.m_ItemTID);
					ds.ReadString(out text);		// sprite
					ds.ReadNumber(out item.m_ItemCount);
					if (item.m_ItemTID != 0)
						row.Items.Add(item);
				}

				if (row.Action >= EUserActionType.EUserActionType_Max || !seen.Add(row.TID))
					continue;
				if (market != (int)EDeviceType.EDeviceType_Common)
					continue;
				List<BillingRow> list;
				if (!table.m_Rows.TryGetValue(row.Action, out list))
				{
					list = new List<BillingRow>();
					table.m_Rows.Add(row.Action, list);
				}
				list.Add(row);
			}
			return table;
		}

		// The row of a billing TID, or null.
		public BillingRow Find(int tid)
		{
			foreach (List<BillingRow> list in m_Rows.Values)
				foreach (BillingRow row in list)
					if (row.TID == tid)
						return row;
			return null;
		}

		// The price of the n-th recharge of an action, or null when the table has no such row.
		public BillingRow Get(EUserActionType action, int n)
		{
			List<BillingRow> list;
			if (!m_Rows.TryGetValue(action, out list) || n < 0 || n >= list.Count)
				return null;
			return list[n];
		}
	}
}
