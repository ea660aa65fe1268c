using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;

#if UNITY_IPHONE && !UNITY_EDITOR
using System.Collections.Generic;
#endif

/***********************************************
 * Desc : 아이템 & 스킬 테이블에서 구조체 스타일로 클래스 정의 
 ***********************************************/
// ItemCostumeData
public class ItemCostumeData : ItemBase
{
    public int iItemDefID;
    public int iItemRare;
    public int iItemMaxCount;
    public int iAcquisitionType;
    public int iDisplayID;       //아이템 월드 Display ID;
    public string pItemNickNameID;
    public string pItemNickName;
    public BillingInfo pBillingInfo;

    public bool m_bSale;
    public int[] iStatType = new int[5];
    public int[] iStatBaseValue = new int[5];

    public ItemCostumeData()
    {
    }
}
public class SummonCharacterData
{
    public int iID;
    public int iTID;
    public int iATKAddV;
    public int iDEFAddV;
    public int iHPAddV;

    public SummonCharacterData()
    {

    }

    public int GetATK(int nLv)
    {
        return 10000 + iATKAddV * (nLv - 1);
    }

    public int GetDEF(int nLv)
    {
        return 10000 + iDEFAddV * (nLv - 1);
    }

    public int GetHP(int nLv)
    {
        return 10000 + iHPAddV * (nLv - 1);
    }
}
public class SkillData
{
    public int iID;                 // 스킬ID
    public int iFamilyID;           // 스킬찜ID
    public string pSkillName;       // 스킬 이름
    public string pSkillNameID;       // 스킬 이름 ID
    public int iMaxLevel;           // 최대 레벨
    public int iBaseLevel;         // 시작 레벨 

    public int byTriggerType;       // 스킬 작동 방식 ( 0 = 수동, 1 = 자식 발동 스킬, 2 = 상태 이상에걸리면 발동, 3 = 특정조건일시 발동)
    public int bySkillType;         // 스킬 타입 ( 0 = 공격(일반), 1 = 버프, 2 = 디버프, 3 = 공격(랜덤타격), 4 = 도발, 5 = 추가타격, 6 = 흡혈, 7 = 리스폰, 8 = 발도술, 9 = 럭키(헤븐즈러브)  )
    public int byIdentityType;      // 스킬의 구분 종류 ( 0 = Active Skill, 1 = Passiveskill, 2 = Additional skill, 3 = updateSkill)
    public int byUseType;           // 시전되는 타입 ( 0 = 슬롯에 장착후 자동 시전, 1 = 스킬 쿨타임 마다 시전, 2 = 몬스터에 의해 시전, 3 = AI제어 상대)        
    protected int iUseRange;            // 스킬 시전 범위
    public int iUseRangeExtend;
    public int iUseDistance;        // 타겟을 잡았을때 타겟으로 붙는 거리
    public int iMaxTarget;          // 최대 타겟 수
    public int byMoveFlag;          // 시전시 무빙가능 여부 ( 0= 가능, 1 = 불가능 )
    public int iIsLoop;             // 반복여부
    public int iLoopCount;          // 반복횟수

    protected int iUseRate;         // 스킬 시전 확율( 중첩 )
    public int iUseRateExtend;
    public int iCastingTime;        // 시전 시간
    public int iAnimationTime;       //애니메이션 타임
    public int iDelayTime;          // 지연 시간
    public int iCoolingTime;        // 재사용 대기 시간( 쿨타임 )
    protected int iHoldingTime;         // 시전 효과 유지 시간
    public int iHoldingTimeExtend;
    public int iHoldingCount;       // 스킬 유지 효과 횟수

    public int byAbnormalType;      //  어빌리티 해제 시킬 속성

    public int byTagetClassType;    // 타겟팅 종류( 0 = 본인, 1 = 적(전체), 2 = 아군, 3= 본인제외 아군, 4 = 자신이 소속된 그룹(몬스터와 캐릭터는 서로 다른 종족, 몬스터는 몬스터 Idx에 따라 종족 차이만을 가진다), 5 = 소환체, 6 = 소환체제외 주인, 7 = 펫, 8 = 자신, 자신을 포함한 소환체, 9 = 펫을 포함한 주인)

    public int bySeachType;         // 탐색 방식( 0 = 지정형, 1 = 구형 , 2 = 부채꼴형, 3 = 직선(몬스터 종류 쿼드러플만 사용), 4 = 주인을 위한 디버프(자신반경 8미터),  5 = 파티 공격 ( 직선 ), 6 = 파티 버프( 구형 ANY ) )  
    public int byisBuff;            // 버프 체크( 0 = 버프 아님, 1 = 버프 맞음)

    protected int iActionPlayRate;      // 스킬 발동 확율( 다른 스킬 발동 조건 충족시 연쇄로 연관된 스킬 발동 확율 )
    public int iActionPlayRateExtend;
    public int iUseHP;              // 필요 HP
    public int iUseRagePoint;       // 필요 분노 포인트
    public int iUseForcePoint;      // 필요 기력 포인트
    protected int iActionBaseParam; //  0-1 사이 확율( iSkillSeachType 에 따라서 범위or확율 값으로 사용됨 )
    public int iActionBaseParamExtend;
    protected int iActionBaseParam2;// 두번째 파라미터
    public int iActionBaseParam2Extend;
    public int iLinkSkillTID;       // 연쇄로 발동되는 스킬
    public int iSkillAdditionalTID; // 발동조건
    public int iIconID;             // 스킬 Icon ID


    public int byEffectType;        // Skill Effect Type ( 0 = none, 1 = Instant skill  , 2 = 타겟 지속형 , 3 = 투사체형 )
    public int bySkillAnimationID;  // Create에서 매칭한다.
    public string pTargetEffectName;// 타겟 스킬 Effect 이름
    public string pProjectileName;  // 투사체형 Effect 이름
    public string pHitEffectName;   // 적중 Effect 이름
    public string pBuffEffectName;  //버프 이펙트 네임
    public int byHitEffectPosition; //     적중 위치 ( 0 = 머리, 1 = 가슴, 2= 팔, 3 = 다리,  4 = 땅 )
    public int byBuffEffectPosition;    // 버프 이펙트 위치  ( 0 = 머리, 1 = 가슴, 2= 팔, 3 = 다리,  4 = 땅 )

    public float fProjectileMoveTime;      // 투사체 이동 시간
    public string pSkillDesc;       // 스킬 설명
    public string pSkillDescID;       // 스킬 설명 ID
    public int byCameraShake;       // 카메라 흔들림 (0 = 없음, 1 ~)

    public CharacterData pSummonChar;    // 소환
    public SummonCharacterData pSummonData;    // 소환


    public SkillData()
    {
        
    }


    public void SetUseRange(int iRange)
    {
        iUseRange = iRange;
    }

    public int GetUseRange(int iLevel)
    {
        return iUseRange + iUseRangeExtend * (iLevel - 1);
    }

    public void SetUseRate(int iRate)
    {
        iUseRate = iRate;
    }

    public int GetUseRate(int iLevel)
    {
        return iUseRate + iUseRateExtend * (iLevel - 1);
    }

    public void SetHoldingTime(int iTime)
    {
        iHoldingTime = iTime;
    }

    public int GetHoldingTime(int iLevel)
    {
        return iHoldingTime + iHoldingTimeExtend * (iLevel - 1);
    }

    public void SetActionPlayRate(int iPlayRate)
    {
        iActionPlayRate = iPlayRate;
    }

    public int GetActionPlayRate(int iLevel)
    {
        return iActionPlayRate + iActionPlayRateExtend * (iLevel - 1);
    }

    public void SetActionBaseParam(int iParam)
    {
        iActionBaseParam = iParam;
    }

    public float GetActionBaseParam(int iLevel)
    {
        return Get_LocalActionBaseParam(iLevel, iActionBaseParam, iActionBaseParamExtend);
    }

    public void SetActionBaseParam2(int iParam)
    {
        iActionBaseParam2 = iParam;
    }

    public float GetActionBaseParam2(int iLevel)
    {
        return Get_LocalActionBaseParam(iLevel, iActionBaseParam2, iActionBaseParam2Extend);
    }

    protected float Get_LocalActionBaseParam(int iLevel, int iBaseParam, int iBaseParamExtend)
    {
        if (bySkillType == 9)
        {
            return iBaseParam + (iBaseParamExtend * (iLevel - 1));
        }
        else
        {
            int iLocalLevel = iLevel - 1; //1레벨을 0으로 가정한다.
            float fLinearExtendValue = iBaseParamExtend * 5.0f / (4.0f + DataManager.Instance().m_pClientCofing.m_fSkillLv5ExtendRate);
            fLinearExtendValue *= iLocalLevel - (iLevel / 5); // 1레벨을 0레벨로 가정하면 5레벨부터 1레벨을 빼주고 6레벨, 11레벨, 16레벨 마다 5레벨과 같은 계수를 가지게 된다.
            float fLv5ExtendValue = iBaseParamExtend * 5.0f * DataManager.Instance().m_pClientCofing.m_fSkillLv5ExtendRate / (4.0f + DataManager.Instance().m_pClientCofing.m_fSkillLv5ExtendRate);
            fLv5ExtendValue *= iLevel / 5; // 5로 나눈 몫
            int iCalcValue = (int)((iBaseParam + fLinearExtendValue + fLv5ExtendValue) * 100);
            return iCalcValue / 100.0f;
        }
    }
}
// SkillAdditionalData
public class SkillAdditionalData
{
    public int iID;
    public int iLinkSkillID;        //연결된 스킬 ID
    public float fTime;             // Ability 시간
    public float fUpTime;           // Ability 가중치( 레벨당 할당 값 )
    public float fDownTime;         // Ability 가중치( 레벨당 감소 값 )
    public float fDist;             // Ability 범위 ( 기본 적용 반경 )

    public SkillAdditionalData()
    {

    }
}

/************************************************************************/
/* Shop Data                                                            */
/************************************************************************/
public class BillingInfo
{
    // TID
    public int m_TID;
    // Market
    public EDeviceType m_MarketID;
    // 품목명
    public string m_Name;
    public string m_NameID;
    // 액션타입
    public EUserActionType m_eActionType;
    // 보여지는 아이템
    public int m_DisplayID;
    // 구입 가격 아이템 TID
    public int m_PriceItemID;
    // 구입금액 표시용
    public string m_PriceString;
    // 구입금액 적용값
    public int m_PriceValue;
    // 마켓상품아이디
    public string m_ProductID;
    // Limit 정보
    public LimitItemInfo m_pLimitData;
    // 상품레벨리미트 ( 0이면 무시, 이보다 작으면 비활성화 )
    public int m_iMinVipLevel;
    // 상품레벨리미트
    public int m_iMinLevel;
    // 상품레벨리미트
    public int m_iMaxLevel;
    // 퍼센티지 0이면 무시
    public int m_iPer;
    // 뒷판 텍스쳐 ID
    public string m_pBackTextureID;

    public int m_SendMail;

    // VIP포인트
    public int m_VIPEXP;

    public byte m_byViewType;

    // 기본 아이템 스프라이트 네임
    public string[] m_ItemSpriteName = new string[6];
    // 구입시 들어있는 아이템
    public ITEM_BASE_DATA[] m_ContainItem = new ITEM_BASE_DATA[6];

    private ItemCostumeData m_pCostumData;

    public BillingInfo()
    {
    }

    public void SetCostumData( ItemCostumeData pCostumData)
    {
        m_pCostumData = pCostumData;
        m_pCostumData.pBillingInfo = this;
    }

    public ItemCostumeData GetCostumData()
    {
        return m_pCostumData;
    }
}
// LimitItemInfo
public class LimitItemInfo
{
    // 메인
    public int m_pMainID;
    // 확장
    public int m_iSubID;
    // 일일구매가능량
    public int m_iDayBuyCount;
    // 최대구매가
    public int m_iMaxBuyCount;
    // 리스트
    public BillingInfo m_pBillingInfo;
    // 구매처리되었는지 체크
    public bool m_bBuy;
    // 한정 판매 종류 (ELimitType)
    public int m_iType;
    public int m_iID;
    // 노출 레벨 범위 (m_iMaxLevel 이 0 이하이면 제한 없음)
    public int m_iMinLevel;
    public int m_iMaxLevel;
    // 아직 구매 가능한지 (구매하면 false)
    public bool m_bOk = true;
}
public class UpgradeCharacterRequirement		// 레벨업 재료.
{
	public int [,] m_ReqLevel = new int[21, 6];
	public int [,] m_iItems = new int[21, 6];
}
public class UpRareCharacterRequirement		// 등급업 재료.
{
	public int m_ChangeCount;
	public int[] m_ReqCount = new int[5];
}
// ConnectServerInfo
public class ConnectServerInfo
{
	public string strIP;
	public string strPort;
	public string strName;
    public string strServerCode;
    public string strServerStat;
	public string strServerNew;
    public string strServerCharLV;
    
    public int iServerNO;
    public ServerGroupType eServerGroup = ServerGroupType.EGroup_Korea;

    public string strServerDefault;

	//게스트 접속 가뉴성
	public string strGuest;
	//아이콘 인덱스추가
	public int iIconIdx;
}
// TutorialData
public class TutorialData
{
    public List<TUTORIAL_REWARD_DATA> m_RewardList = new List<TUTORIAL_REWARD_DATA>();
}
// TutorialStageIfno 튜토리얼용
public class TutorialStageIfno
{
    static public int TUTORREWARDCOUNT = 5;

    public int m_Index;
    public string m_StageMapName;

    public int m_PhaseTime;
    public int m_PhaseEndSkill;
    
    public string m_Bgm;
    public int[] m_iItemID = new int[TUTORREWARDCOUNT];
    public int[] m_iItemCount = new int[TUTORREWARDCOUNT];
    
    public List<SPAWN_DATA> m_SpawnList = new List<SPAWN_DATA>();
    
    public List<int> m_SpawnHP = new List<int>();
    public List<int> m_SpawnSP = new List<int>();
}
// StageInfo (구버전 . 이전에 사용되던 임시 스테이지(지금도 쓰는곳에 따라서는 있다.))
public class StageInfo
{
    public int m_Index;             // 스테이지 Index
    public int m_World;             // 0. Domestic. 1. Foreign, etc.
    public int m_Theme;             // 0. Forest. 1. Desert, etc.
    public int m_UserLevel;         // 레벨 제한             
    public string m_StageName;      // 서브 스테이지명
    public string m_StageStory;     // 스테이지 스토리
    public string m_ChapterName;    // 챕터명
    public string m_StageNameID;      // 서브 스테이지명ID
    public string m_StageStoryID;     // 스테이지 스토리ID
    public string m_ChapterNameID;    // 챕터명ID
    public string m_StageThumbnail; // 썸네일
    public string m_StageMapName;   // 맵 Prefab명
    public int m_x;                 // Stage x
    public int m_y;                 // Stage y
    public int m_Energy;            // Stage 기력치
    public int m_PhaseEndSkill;     // Phase Complete時出るSkill.
    public int m_PhaseTime;
    public string m_Bgm;            // Back Ground Music

    public List<SPAWN_DATA> m_SpawnList = new List<SPAWN_DATA>();               // 몬스터 소환 목록
    public List<DROP_PROBABILITY_DATA> m_DropList = new List<DROP_PROBABILITY_DATA>();     // 드랍 목록(테이블에 등록되어있는 보상, 보물상자에 해당).
    public List<DROP_PROBABILITY_DATA> m_RewardList = new List<DROP_PROBABILITY_DATA>();   // 보상 목록(테이블에 등록도어있지 않은 일회성 보상).
    public List<DROP_PROBABILITY_DATA> m_ImmediatelyList = new List<DROP_PROBABILITY_DATA>();   // 획득 즉시 사용되는 보상 목록
}
/// <summary>
/// 광산.
/// </summary>
public class MineStageInfo : StageInfo
{
    public bool m_bImmidiateClear;    // 대쉬 Stage의 경우.. 클리어시 클리어 표시를 주기 위함.
    public int m_iCheckClearStage;  // 해당 스테이지를 Clear한 경우 Clear 예외처리.
}
// UpCharacterpotential
public class UpCharacterpotential
{
    public float m_fUpLevelPoten;
    public float[] m_fUpGradePoten = new float[21];
    public float[] m_fUpRarePoten = new float[5];
    public float[] m_fTearPoten = new float[5];
}
// define.h::RAID_DESTROY_MONSTER
public class RaidReward
{
    public int iIndex;  //[ 단계][기여 등급]
    public int iRaid;   //[ 단계][기여 등급]
    public int iType;   //[ 단계]
    public int iMin;    //[ 기여 방식별 기여 값]
    public int iMax;    //[ 기여 방식별 기여 값]
    public int[] iRewardType = new int[2];
    public int[] iRewardAmount = new int[2];
}
// RaidInfo
// define.h::RAID_DESTROY_MONSTER
public class RaidInfo
{
    public int m_Index;                 // 레이드 Index
    public string m_RaidName;            // 레이드 이름
    public string m_RaidDesc;            // 레이드 스토리
    public string m_RaidNameID;            // 레이드 이름ID
    public string m_RaidDescID;            // 레이드 스토리ID
    public string m_RaidThumbnail;    // 썸네일
    public string m_RaidMapName;        // 맵 이름
    public string m_Bgm;                // BGM
    public int m_PlayCountMax; // 도전 가능 횟수
    public int m_SpawnTime;             // 몬스터 등장까지 딜레이
    public int m_WaitTime;              // 도전후 몬스터 등장까지 딜레이
    public int m_RaidHP;                // 몬스터 HP
    public int m_RaidHPUpPerLevel;      // 초과 레벨별 HP 증가량
    public int m_iMinLevel;             // 초과 레벨
    public int m_iMaxLevel;             // 초과 레벨
    public int m_RaidBasicReward;       // 기여도에 상관없이 참가시 보상되는 골드
    public int m_RaidBasicAmount;       // 기여도에 상관없이 참가시 보상되는 골드
    public int m_RaidPointPerPoint;     // 1200% 기여시 1.0배, 퍼센트 증가
    public int m_RaidPointMax;          // 최대 배율
    public int[] m_WDay = new int[7];   // { 일,…,월 }    주 7일.. 해당 요일에 대응되며 1 = 가능. 0 = 불가.
    public List<SPAWN_DATA> m_SpawnList = new List<SPAWN_DATA>();         // 몬스터 소환 리스트    
    public int[] m_AdditionalPassive = new int[9];
    public int[] m_AdditionalPassiveTime = new int[9];

    public List<RaidReward> m_pRaidRewards = new List<RaidReward>();
}
// define.h::RAID_DESTROY_MONSTER
public class DungeonGroupInfo
{
    public int m_Index;                 // 던전 Index
    public string m_Name;                // 이름
    public string m_Desc;                // 설명
    public string m_EnemyDesc;           // 적군 대사
    public string m_NameID;                // 이름
    public string m_DescID;                // 설명
    public string m_EnemyDescID;           // 적군 대사
    public int[] m_WDay = new int[7];   // { 일,…,월 }    주 7일.. 해당 요일에 대응되며 1 = 가능. 0 = 불가
}
// DungeonInfo
// define.h::RAID_DESTROY_MONSTER
public class DungeonInfo
{
    public int m_Index;                 // 던전 Index
    public int m_Group;                 // 그룹 Index
    public string m_MapName;            // 맵 이름
    public int m_UserLevel;             // 레벨 제한
    public int m_Energy;                // Stage 기력치
    public int m_PhaseEndSkill;         // Phase Complete時出るSkill.
    public int m_PhaseTime;
    public string m_Bgm;                // BGM
    public string m_DungeonEffectDesc;      // 필드 환경 효과
    public string m_DungeonEffectDescID;      // 필드 환경 효과ID

    public List<SPAWN_DATA> m_SpawnList = new List<SPAWN_DATA>();         // 몬스터 소환 목록
    public List<DROP_PROBABILITY_DATA> m_DropList = new List<DROP_PROBABILITY_DATA>();   // 보상 목록
}
// 아레나.
public class ConquestInfo
{
    public int TID;
    public int LevelLimit;
	//맵 정보
    public string ConquestName;      // 서브 스테이지명
    public string ConquestStory;     // 스테이지 스토리   
	public string ConquestNameID;      // 서브 스테이지명ID
    public string ConquestStoryID;     // 스테이지 스토리ID  
    public string ConquestThumbnail; // 썸네일
    public string ConquestMapName;   // 맵 Prefab명
	public int PhaseEndSkill;     // Phase Complete時出るSkill.
    public int PhaseTime;

    public string m_Bgm;                // BGM    
	//몬스터 소환 목록
	public List<SPAWN_DATA> m_SpawnList = new List<SPAWN_DATA>();      
    // 보상		
	public List<DROP_PROBABILITY_DATA> m_RewardList = new List<DROP_PROBABILITY_DATA>();  
}
// conquestRaidInfo
public class ConquestRaidInfo
{
	 public int m_Index;                 // 레이드 Index
    public string m_RaidName;            // 레이드 이름
    public string m_RaidDesc;            // 레이드 스토리
    public string m_RaidNameID;            // 레이드 이름ID
    public string m_RaidDescID;            // 레이드 스토리ID
    public string m_RaidThumbnail;    // 썸네일
    public string m_RaidMapName;        // 맵 이름
    public string m_Bgm;                // BGM
    public int m_PlayCountMax; // 도전 가능 횟수
    public int m_iSpawnTime;             // 몬스터 등장까지 딜레이
    public int m_RaidHP;                // 몬스터 HP
    public int m_RaidHPUpPerLevel;      // 초과 레벨별 HP 증가량
    public int m_iMinLevel;             // 초과 레벨
    public int m_iMaxLevel;             // 초과 레벨
    public int m_RaidBasicReward;       // 기여도에 상관없이 참가시 보상되는 골드
    public int m_RaidBasicAmount;       // 기여도에 상관없이 참가시 보상되는 골드
    public int m_RaidPointPerPoint;     // 1200% 기여시 1.0배, 퍼센트 증가
    public int m_RaidPointMax;          // 최대 배율
    public List<SPAWN_DATA> m_SpawnList = new List<SPAWN_DATA>();         // 몬스터 소환 리스트    
    public int[] m_AdditionalPassive = new int[9];
    public int[] m_AdditionalPassiveTime = new int[9];


}
public class ConquestRecoverInfo
{
	public int m_iIndex;
	public int m_iEffect;
    public int m_iPercent;
    public int m_iPPM;
}
// RewardInfo
public class RewardInfo
{
    public int m_TID;
    public int m_Count;

    public RewardInfo()
    {

    }
}
// SevenDayAttendanceData
public class SevenDayAttendanceData
{
    public int m_iType;
    public int m_iDay;
    public int[] m_iRewardID = new int[3];
    public int[] m_iRewardCount = new int[3];
}
// SevenDayAttendance
public class SevenDayAttendance
{
    public List< SevenDayAttendanceData > pData = new List<SevenDayAttendanceData>();
}
// InviteReward
public class InviteReward
{
    public InviteReward()
    {
    }
    public int m_iIndex;
    public int m_iInviteCount;
    public int m_iItemTID;
    public int m_iRewardCount;
}
// ClientConfig
public class ClientConfig
{
    public static int STAGE_SKILLNUM = 3;

    public static int DMGIMU_BUFF = 0;          // Normal + Magical Immu.
    public static int PDMGIMU_BUFF = 1;     // Normal
    public static int MDMGIMU_BUFF = 2;     // Magical

    public static int BLEEDINGIMMU_BUFF = 3;
    public static int BURNIMMU_BUFF = 4;
    public static int POISONIMMU_BUFF = 5;

    public static int BARRIERPHYSICAL_BUFF = 6;
    public static int BARRIERMAGICAL_BUFF = 7;
    public static int BARRIERALL_BUFF = 8;

    public static int BLOOD_BUFF = 9;
    public static int MESIMU_BUFF = 10;
    
    public static int STURNIMMU_BUFF = 11;
    public static int SHOCKIMMU_BUFF = 12;
    public static int FREEZEIMMU_BUFF = 13;
    public static int STONEIMMU_BUFF = 14;
    public static int SILENTIMMU_BUFF = 15;
    public static int CHARMIMMU_BUFF = 16;
    public static int PANICIMMU_BUFF = 17;

    public static int ALL_REFLECTION = 18;      // Normal + Magical Reflection
    public static int PHYSIC_REFLECTION = 19;   // Normal
    public static int MAGIC_REFLECTION = 20;    // Magical

    public string[] m_BuffEffectID = new string[MAGIC_REFLECTION+1];
    public float m_fCriPoison;
    public float m_fCriBleeding;
    public float m_fCriBurn;
    public float m_fCriDefaultAttack;

    public int m_iCriticalMax;
    public int m_iDodgeMax;

    public int m_iRageHitPoint = 5;
    public int m_iRageCriticalHitPoint = 8;
    public int m_iRageSkillHitPoint = 15;
    public int m_iRageAttackPoint = 5;
    public int m_iRageDeadPoint = 5;

    public int m_iForceAttackPoint = 10;
    public int m_iForceCriticalAttackPoint = 15;
    public int m_iForceDeadPoint = 35;

    public float m_fAggravationCheckTime = 1.0f;
    public int m_iAggravationSubValue = 2;

    public float m_fFriendUnitRemainTime = 30.0f;
    public float m_fDragEff_TimeRate = 0.1f;
    public float m_fSkillLv5ExtendRate = 1.0f;

    public int[] m_iArenaSkillID = new int[ STAGE_SKILLNUM ];
    public int[] m_iConquestSkillID = new int[STAGE_SKILLNUM];

    public int[] m_iBattleTime = new int[25];
}
// EquipmentDismantleInfo
public class EquipmentDismantleInfo
{
    public int m_Rare;
    public int m_ItemType;
    public int m_ReqLevelMin;
    public int m_ReqLevelMax;
    public int m_GamePoint;
    public DROP_PROBABILITY_DATA[] m_DropItem = new DROP_PROBABILITY_DATA[5];
}
// EquipmentMagicalInfo
public class EquipmentMagicalInfo
{
	// TID
	public int m_TID;
	// 타입
	public int m_MagicalType;
	// 요구골드
	public int m_GamePoint;
	// 요구레벨
	public int m_ReqLevel;
	// 요구 장비타입
	public int m_EquipmentType;
	// 아이템
    public ITEM_BASE_DATA[] m_ReqMaterial = new ITEM_BASE_DATA[3];
	// 옵션
	public int m_OptionTID;
}
// ExploreEnemyInfo
public class ExploreEnemyInfo
{
    public int iStage;
    public int iUserMinLevel;
    public int iUserMaxLevel;
    public string strMapName;
    public List<SPAWN_DATA> m_SpawnList = new List<SPAWN_DATA>();         // 몬스터 소환 목록
    public string strBgmName;
    public int iMinGold;
    public int iMaxGold;
    public int iReward1;
    public int iReward2;
}

public class LimitMonthItem
{
    public int iItemCount;
    public LimitItemInfo[] pMonthItem = new LimitItemInfo[4];
}

public class DailyReward
{
    public int iID;
    public int iReRecvTime;             // 제작 사유상 보정 값 1
    public int iRecvPossibleCount;      // 제작 사유상 보정 값 2
    public string strName;
    public string strDesc;
    public int[] iRewardType = new int[2];
    public int[] iRewardCount = new int[2];
}

public class ConnectionReward
{
    public int iID;
    public int iReqTime;             // 최소 접속 시간(분단위라고 가정)
    public int[] iRewardItems = new int[2];
    public int[] iRewardItemCounts = new int[2];
}

public class GoldRechageData
{
    public int m_iID;
    public int m_iMulti;
    public int m_iPer;
}

public class GuildLevelData
{
    public int m_iLevel;
    public int m_iExpl;
    public int m_iSp;
}

// GuildRewardInfoData
// 길드전 보상 리스트
public class GuildRewardInfoData
{
    public int iID;
    public int iGuildWarSeasonRewardType;
    public int iTypeValue;
    public int iSimbolID;
    // 보상 정보
    public RewardInfo[] pInfo = new RewardInfo[ 2 ];
}

/// <summary>
/// EventInfo.
/// </summary>
public class EventData
{
	public int m_iEventIndex;
	public int m_iGoodsIndex;
	public int m_iDisplayIndex;
    public int m_iBuyCount;
	public int m_iSellTID;
	public int m_iPrice;
    public int m_iItemTID;
    public int m_iNumber;
	public int m_iIconID;

	public string m_sNameID;
	public string m_sDescID;
}

// POST이벤트용 뽑기수 가져오기
public class PostNicknameSpr
{
    public int Idx = 0;
    public string name;
    public string sprname;
	public string[] postnickname = new string[ 3 ];
}

// 보물찾기
public class MiniGameBoard
{
    public int Idx; 

    public int[] m_itemTID = new int[2];
    public int[] m_iItemCount = new int[2];	
}

// 미니게임버튼 보상 연구소
public class MiniGameReward
{
	public int m_iFinishCount;

	public int[] m_itemTID = new int[2];
    public int[] m_iItemCount = new int[2];	
}

// 미니게임 잡기
public class MiniGameCatch
{
	public int m_Idx;
	
	public int[] m_itemTID = new int[2];
    public int[] m_iItemCount = new int[2];

}

// spmission
public class SpecialMission
{
    public int m_iID;
    public int m_iMission;
    public int m_iMissionType;
    public int[] m_iReq = new int[4];
    public int m_iIconID;
    public int m_iItemID;
    public int m_iItemCount;
    public string m_MissionNameID;
    public string m_MissionDescID;
    public string m_MissionName;
    public string m_MissionDesc;
}

// missionpack
public class MissionPackage
{
	// TID
	public int m_iPackageID;
	// 인덱스
	public int m_iID;
	// 미션명
	public int m_iMissionType;
	// 조건값
	public int[] m_iReq = new int[4];
	// 아이콘ID
	public int m_iIconID;
	// 보상
	public int[] m_iItemTID = new int[6];
	public int[] m_iItemCount = new int[6];
	// 미션명
	public string m_MissionNameID;
	public string m_MissionName;

	// 스프라이트
	public string[] m_MissionImg = new string[6];

} 
// WorldArenaRewardData
public class WorldArenaRewardData
{
    public int iGrade;
    public int iRankMin;
    public int iRankMax;
    public int iScore;
    public PriceData pPrice;
}
