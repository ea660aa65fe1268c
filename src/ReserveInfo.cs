using UnityEngine;

/// <summary>
/// A delayed skill, summon skill or order; the static values index the reservation kinds, with
/// RESERVEMAX as their count.
/// </summary>
public class ReserveInfo {
	// 예약 타입은 스킬발동 소환스킬발동 오더
	public static int RESERVESKILL = 0;
	public static int RESERVESUMMONSKILL = 1;
	public static int RESERVEORDER = 2;

	public static int MEMORYSKILLINFO = 3;

	public static int RESERVEMAX = 4;

	// 예약됐나요?
	public bool bActive;

	// 딜레이 될 때 쓰는 변수들

	// 스킬 아이디
	public int m_iSkillID;
	// 타겟 설정 0 = Self, 1 = Monster 2 = Hero
	public int m_iTarget;
	// X,Z좌표
	public float m_fTargetPosX;
	public float m_fTargetPosZ;
	public bool m_bPosition;
}
