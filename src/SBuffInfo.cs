using LitJson;
using UnityEngine;

/// <summary>
/// One active buff on a unit, with its timing and stack count.
/// </summary>
public class SBuffInfo {
	//버프의 스킬 데이타
	public SkillData pBuffSkill;
	public int iSkillLevel;

	public GameUnitInfo pActor;

	// 버프 단계
	public int iBuffValue;

	// 버프 남은 시간
	public float fBuffRemainTime;

	// 버프 현재 경과한 시간
	public float fBuffPlayTime;

	// 버프 중첩 카운트
	public int iBuffHoldingCount;
}
