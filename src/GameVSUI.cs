

using LitJson;
using UnityEngine;

//VS
public class GameVSUI
{
	/// <summary>
	/// Arena widgets bound by name in SettingUIInfo.
	/// </summary>
	public UISprite pArenaMyHp;
	public UISprite pArenaEnemyHp;
	public GameObject pArenaObj;
	public UILabel pArenaEnemyLabel;
}

//! 예약 스킬 UI
public class ReserveSkillInfo
{
    /// <summary>
    /// Slot index into m_pSkillUIs.
    /// </summary>
    public int iCount; // 예약 스킬 슬롯

    public ReserveInfo pInfo; // 예약된 스킬 정보 (게임씬에 있는 것을 UI에서 참조하게 함)
}
