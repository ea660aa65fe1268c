
/// <summary>
/// Skill table constants: use_range values compare with SkillData.byUseType, target_type picks the
/// level that GetUseRange reads for an aimed skill.
/// </summary>
public static class TABLE
{
	public static class skill
	{
		public static class use_range
		{
			public const int TARGET = 0;
			public const int SELF = 1;
			public const int CIRCLE = 2;
			public const int RECT_MOVE = 3;
			public const int ALL = 4;
			public const int FRONT = 5;
			public const int MAIN_TEAM = 6;
			public const int ENEMY_STRONGEST_DEFENCE = 7;
		}

		public enum target_type
		{
			E_SELF = 0,
			E_TARGET = 1,
		}
	}
}
