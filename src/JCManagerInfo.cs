using System;


//케릭터 기본 정보
public class JCItemCharacter
{
	public int m_TID;
	public byte m_Level;
	public int m_EXP;
	public byte m_Grade;
	public byte m_Rare;
	public byte[] m_PlaySlot = new byte[60];
	public byte[] m_SkillLevel = new byte[8];
	public byte[] m_Requirement = new byte[6];
	public DB_EQUIPMENT_DATA[] m_Equipment = new DB_EQUIPMENT_DATA[4];
	
	public byte m_ConquestHP;
	public byte m_ConquestSP;
	public int m_CostumeTID;

	public int iBeforeExp = 0;
	public int iNextExp = 0;

	public JCItemCharacter()
	{
	}

	/// <summary> 플레이 슬롯에 배치되어있는지 확인 </summary>
	public bool IsSlotUnit(EPlaySlotType eType)
	{
		if (0 < m_PlaySlot[(int)eType])
			return true;
		return false;
	}
	
	/// <summary> 플레이 슬롯 배치의 유닛넘버 반환 </summary>
	public int GetSlotUnitNumber(EPlaySlotType eType)
	{
		return m_PlaySlot[(int)eType];
	}
};

//장비 정보
public class JCItemEquip
{
	public int m_UID;
	public int m_TID;
	public byte m_Level;
	public int m_EXP;
	public byte m_Grade;
	public byte m_Rare;
	public DB_EQUIPMENT_OPTION_DATA[] m_DefaultOption = new DB_EQUIPMENT_OPTION_DATA[3];
	public DB_EQUIPMENT_OPTION_DATA[] m_ExpandOption = new DB_EQUIPMENT_OPTION_DATA[3];
}

//재료 정보
public class JCItemMaterial
{
	public int m_TID;
	public int m_Count;
}

//보상 정보
public class JCItemReceived
{
	public int m_UID;
	public int m_Count;
}

//스테이지 플레이 정보
public class JCStagePlayInfo
{
    /// <summary>
    /// Per-stage arrays of 100 entries, indexed by stage.
    /// </summary>
    public byte[] m_Score = new byte[100];
	
    public byte[] m_PlayCount = new byte[100];

	public byte[] m_ResetCount = new byte[100];
}

public class RandomBoxInfo
{
	public Int64 m_RandomBoxNormalTime;
	public int m_RandomBoxNormalCount;
	public Int64 m_RandomBoxPremiumTime;
}

/// <summary>
/// Five dungeons; each array is indexed by the same dungeon index.
/// </summary>
public class JCDungeonData
{
	public byte[] m_DungeonState = new byte[5];//던전상태{해금,,클리어}
	public Int64[] m_DungeonChangeTime = new Int64[5];//던전상태 변경 시간
	public int[] m_DungeonPlayCount = new int[5];//일퀘스트 던전별 플레이 카운트
	public Int64[] m_DungeonPlayTime = new Int64[5];//일퀘스트 던전별 플레이 시간 변경-리셋체크
}

//데일리던전
public class JCDailyDungeonData
{
	public int m_DailyDungeonPlayCount;//일퀘스트 던전별 플레이 카운트
	public byte[] m_DailyDungeonState = new byte[5];//일퀘스트 던전 상태{해금,, 데이터초기화여부,,}
	public Int64[] m_DailyDungeonChangeTime = new Int64[5];//상태변경,데이터변경시간
	public Int64[] m_DailyDungeonPlayTime = new Int64[5];//일퀘스트 던전별 플레이 시간 변경-리셋체크
}


//Conquest
public class JCConquestData
{
	public int m_ConquestTID;//Conquest 스테이지TID
	public byte[] m_ConquestEnemyHP = new byte[10];//패배 시 변경되는 HP
	public byte[] m_ConquestEnemySP = new byte[10];//패배 시 변경되는 SP
	public int m_ConquestRefreshCount;//리플레이 횟수
	public int m_RaidPlayCount;//총 레이드 횟수
	public int m_RaidDamage;//레이드 당시에 준 데미지
	public int m_RaidBestDamage;//레이드 중에 가장 높은 데미지
	public Int64 m_RaidResetTime;//횟수 리셋시간
	public CONQUEST_RANKING_DATA[] m_RaidRank;// 2-2 레이드 영웅전 랭킹정보
	public int m_RefreshResult;//리플레이 패킷응답에 필요
	/// <summary>
	/// -1 means no entry is active.
	/// </summary>
	public int m_EnterID = -1;

	public bool m_bReplayConquest;//리플레이 가능 체크
	public bool m_bReplayRaid;//리플레이 가능 체크
	
	public int iEnergyPoint; //에너지
	public int iGamePoint;   //겜머니
	public int iCashPoint;   //코인
	public int iSocialPoint; //팬 
}

/// <summary>
/// One raid's state; m_RankingData holds up to 10 ranking rows.
/// </summary>
public class JCRaid
{
	public RAID_DATA pData;
	
	public int m_RaidPlayCount;
	public int m_RaidPlayCountMax;
	public Int64 m_RaidPlayTime;
	public int m_RaidRechargeCount;
	public Int64 m_MyDamage;
	public int m_MyDamagePercent;
	public int m_MyTopRank;
	public RAID_RANKING_DATA[] m_RankingData = new RAID_RANKING_DATA[10];
}
