/*
 * Holds one skill hit: actor, skill, level, target, position, and ten parallel slots of target ID,
 * damage, damage type and first-strike flag, of which iTargetCount are used. ResetDmg clears the
 * actor and slots, first-strike back to true, for reuse; DataCopy copies array contents rather
 * than sharing arrays.
 */
using UnityEngine;

public class SkillDmgInfo {
	// 유닛
	public GameUnitInfo pActor;
	// 스킬
	public SkillData pSkill;
	public int iSkillLevel;

	// 적용 타겟
	public int SkillTarget;

	public float SkillTargetX;
	public float SkillTargetZ;

	// 이번에 데미지가 들어가는 타겟 유닛
	public int iTargetCount;
	public int[] iTargetIDs = new int[10];
	public int[] iTargetDmgs = new int[10];
	public byte[] byTargetDmgTypes = new byte[10];
	public bool[] bFirstStrike = new bool[10];

	public void ResetDmg()
	{
		pActor = null;
		iTargetCount = 0;

		for (int i = 0; i < 10; ++i)
		{
			iTargetIDs[i] = 0;
			iTargetDmgs[i] = 0;
			byTargetDmgTypes[i] = 0;
			bFirstStrike[i] = true;
		}
	}

	public void DataCopy(SkillDmgInfo pInfo)
	{
		// A null source leaves every field unchanged.
		if (pInfo == null)
			return;
		
		pActor = pInfo.pActor;
		pSkill = pInfo.pSkill;
		SkillTarget = pInfo.SkillTarget;
		SkillTargetX = pInfo.SkillTargetX;
		SkillTargetZ = pInfo.SkillTargetZ;
		iSkillLevel = pInfo.iSkillLevel;
		iTargetCount = pInfo.iTargetCount;
		
		for (int i = 0; i < 10; ++i)
		{
			iTargetIDs[i] = pInfo.iTargetIDs[i];
			iTargetDmgs[i] = pInfo.iTargetDmgs[i];
			byTargetDmgTypes[i] = pInfo.byTargetDmgTypes[i];
			bFirstStrike[i] = pInfo.bFirstStrike[i];
		}

	}
}
