// Stand-in for the game's game server: the rows of the client's data tables it needs for its
// plain rules (items, heroes, level steps, dismantling, forging, options), read from their readable
// sources (Assets/StreamingAssets/src/*.json, beside the ds folder of the billing table).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace StandInServer
{
	public class Tables
	{
		readonly Dictionary<string, List<JsonElement>> m_Rows = new Dictionary<string, List<JsonElement>>();

		// dsFolder: the folder of billing.bytes (null: no tables, every rule that needs one refuses).
		public static Tables Load(string dsFolder)
		{
			Tables t = new Tables();
			string src = dsFolder == null ? null : Path.Combine(dsFolder, "..", "src");
			if (src == null || !Directory.Exists(src))
			{
				Log.Write("no data table sources at " + src);
				return t;
			}
			foreach (string file in Directory.GetFiles(src, "*.json"))
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
				{
					List<JsonElement> rows = new List<JsonElement>();
					JsonElement list;
					if (doc.RootElement.TryGetProperty("rows", out list))
						foreach (JsonElement row in list.EnumerateArray())
							rows.Add(row.Clone());
					t.m_Rows[Path.GetFileNameWithoutExtension(file)] = rows;
				}
			}
			return t;
		}

		public List<JsonElement> Rows(string table)
		{
			List<JsonElement> rows;
			return m_Rows.TryGetValue(table, out rows) ? rows : new List<JsonElement>();
		}

		// The first row of a table whose field has that value (null when none).
		public JsonElement? Find(string table, string field, int value)
		{
			foreach (JsonElement row in Rows(table))
				if (Int(row, field) == value)
					return row;
			return null;
		}

		public static int Int(JsonElement row, string field)
		{
			JsonElement v;
			if (!row.TryGetProperty(field, out v))
				return 0;
			if (v.ValueKind == JsonValueKind.Number)
				return v.GetInt32();
			int n;
			return v.ValueKind == JsonValueKind.String && int.TryParse(v.GetString(), out n) ? n : 0;
		}

		public static int Int(JsonElement row, string field, int index)
		{
			JsonElement v;
			if (!row.TryGetProperty(field, out v) || v.ValueKind != JsonValueKind.Array || index >= v.GetArrayLength())
				return 0;
			return v[index].GetInt32();
		}

		// Level of a hero's cumulative exp (the chexp steps, as DataManager.GetChLV).
		public int HeroLevel(int exp)
		{
			return Level("chexp", exp);
		}

		// Level of a cumulative exp in a sheet of level steps (chexp, userexp).
		public int Level(string table, int exp)
		{
			int level = 1;
			foreach (JsonElement row in Rows(table))
			{
				level = Int(row, "Level");
				if (exp < Int(row, "NextExp"))
					break;
			}
			return level;
		}

		// The cumulative exp a level starts at: the step below it ends there (0 at level 1).
		public int LevelExp(string table, int level)
		{
			JsonElement? below = Find(table, "Level", level - 1);
			return below == null ? 0 : Int(below.Value, "NextExp");
		}

		// Rarity and options of a new piece of equipment: its default option tables' first rows at
		// their lowest base value.
		public void Fill(EquipmentState e)
		{
			JsonElement? item = Find("itemequip", "ID", e.TID);
			if (item == null)
				return;
			e.Rare = (byte)Int(item.Value, "Rare");
			for (int i = 0; i < 3; i++)
			{
				JsonElement? option = Find("equipmentoption", "ID", Int(item.Value, "DefaultOptionTID", i));
				if (option == null)
					continue;
				JsonElement first = option.Value.GetProperty("Option")[0];
				e.DefaultOption[i].m_Type = (byte)Int(first, "Type");
				e.DefaultOption[i].m_Base = Int(first, "BaseMin");
			}
		}

		// One of an option table's rows, drawn by its probabilities (in 1/10000).
		public JsonElement? DrawOption(int optionTID, Random random)
		{
			JsonElement? option = Find("equipmentoption", "ID", optionTID);
			if (option == null)
				return null;
			JsonElement list = option.Value.GetProperty("Option");
			int total = 0;
			foreach (JsonElement o in list.EnumerateArray())
				total += Int(o, "Probability");
			int roll = random.Next(Math.Max(1, total));
			foreach (JsonElement o in list.EnumerateArray())
			{
				roll -= Int(o, "Probability");
				if (roll < 0)
					return o;
			}
			return list.GetArrayLength() > 0 ? list[0] : null;
		}
	}
}
