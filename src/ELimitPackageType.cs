using UnityEngine;

public enum ELimitPackageType
{
	ELimitPackageType_None = 0,
	ELimitPackageType_Monthly = 1, // 월정액
	/// <summary>
	/// The numeric suffixes do not follow the values: _5 is 7 and _7 is 10, placed after Period.
	/// </summary>
	ELimitPackageType_1 = 2, // 초반
	ELimitPackageType_2 = 3, // 4별성장
	ELimitPackageType_3 = 4, // 초월/진성
	ELimitPackageType_4 = 5, // 초강
	ELimitPackageType_Period = 6, // period
	ELimitPackageType_5 = 7, // 파 <= 신규추가
	ELimitPackageType_6 = 8, // 룰렛 <= 신규추가

	ELimitPackageType_Single = 9, // 단독 구매
	ELimitPackageType_7 = 10, // 첫달 1개	

	ELimitPackageType_Set_1 		= 11,	// 세트 1
	ELimitPackageType_Set_2 		= 12,	// 세트 2
	ELimitPackageType_Set_3 		= 13,	// 세트 3

	ELimitPackageType_Set2_1		= 14,	// 2.0 회차 세트 1
	ELimitPackageType_Set2_2		= 15,	// 2.0 회차 세트 2
	ELimitPackageType_Set2_3		= 16,	// 2.0 회차 세트 3
	ELimitPackageType_Set2_4		= 17,	// 2.0 회차 세트 3 - 2

	ELimitPackageType_Set3_1		= 18,	// 3.0 회차 세트 1
	ELimitPackageType_Set3_2		= 19,	// 3.0 회차 세트 2
	ELimitPackageType_Set3_3		= 20,	// 3.0 회차 세트 3

	/// <summary>
	/// Max is one past the last kind, Set3_3 at 20.
	/// </summary>
	ELimitPackageType_Max = 21
}
