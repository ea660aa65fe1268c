
/// <summary>
/// Skill table constants: use_range values compare with SkillData.byUseType (1 self, 3 and 9
/// aimed in a direction, 4 the whole team, 5 dragged, 6 around the caster); target_type picks the
/// level GetUseRange reads for an aimed skill's circle.
/// </summary>
public static class TABLE
{
	public static class skill
	{
		public static class use_range
		{
			public const int RECT_MOVE = 7;
			public const int ALL = 8;
			public const int ENEMY_STRONGEST_DEFENCE = 10;
			public const int FRONT = 11;
			public const int MAIN_TEAM = 12;
		}

		public enum target_type
		{
			E_TARGET = 1,
		}
	}
}
