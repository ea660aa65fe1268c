/*
 * Holds lookup helpers for the data manager and two enums naming its data-sheet and config files,
 * each ending in a Max member. The package check searches per-type billing lists for an item ID.
 * The stage-intro check reads season, score and map-mode state from the network manager, then sets
 * the selected stage before opening an intro UI or running an intro talk. The logging methods have
 * empty bodies, and StrtoInt keeps only the digits of a string before parsing it.
 */
using UnityEngine;
public partial class DataManager : MonoBehaviour
{
    public enum DSFiles
    {
        DS_Text,
        DS_Character,
        DS_ItemEquip,
        DS_ItemEtc,
        DS_ItemUpgradeRequirement,
        DS_ItemCostume,
        DS_Skill,
        DS_SkillAdditional,
        DS_ChExp,
        DS_UserExp,
        DS_VIPExp,
        DS_Achievement,
        DS_Billing,
        DS_EquipmentLevel,
        DS_EquipmentOption,
        DS_EquipmentDismantle,
        DS_EquipmentMagical,
        DS_UpgradeCharacterRequirement,
        DS_UprareCharacterRequirement,              
        DS_upcharacter_potential,
        DS_TranscendenceItem,
        DS_ForgeData,
        DS_ForgeUpgrade,
        DS_Stage,
        DS_StageMonster,
        DS_StageDrop,
        DS_MineStage,
        DS_MineStageMonster,
        DS_MineStageDrop,
        DS_EventStage,
        DS_EventStageMonster,
        DS_EventStageDrop,
        DS_Raid,
        DS_RaidReward,
        DS_Tutorial,
        DS_TutorialStage,
        DS_TutorialMonster,
        DS_ClientConfig,
        DS_Summon_character,
        DS_Dungeon,            // 구 DS_Secret
        DS_DungeonMonster,     // 구 DS_SecretMonster
        DS_DungeonDrop,        // 구 DS_SecretDrop   
        DS_DailyDungeon,       // 구 DS_MaterialStage
        DS_DailyDungeonMonster,// 구 DS_MaterialStageMonster
        DS_DailyDungeonDrop,   // 구 DS_MaterialStageDrop
        DS_Skytower,
        DS_SkytowerMonster,
        DS_SkytowerReward,
        DS_SkytowerRaid,
        DS_SkytowerRecover,
        DS_FilteringChat,
        DS_FilteringNickName,
        DS_AttendanceReward,
        DS_DailyReward,
        DS_ExploreEnemy,
        DS_ExploreEnemyMonster,
        DS_ConnectReward,
        DS_GoldRecharge,
        DS_GuildLevel,
        DS_GuildSeasonRewardInfo,
        DS_Event,
        DS_HeroScroll,
        DS_Evolution,
        DS_Postnickname,
        DS_MiniGame_Board,
        DS_MiniGame_Reward,
        DS_MiniGame_Catch,
        DS_SpecialMission,
        DS_SevenDayAttendance,
        DS_WorldArenaRewward,
        DS_MissionPackage,
        DS_InviteReward,
        DS_Max
    }
    public enum GameConfigFiles
    {
        Config_UIList,
        Config_EffectList,
        Config_TrailList,
        Config_ProjectileList,
        Config_2DEffectList,
        Config_SoundList,
        Config_SkillCamera,
        Config_SkillShader,
        Config_Max
    }

    /// <summary>
    /// Casts the package type to int to pick one list from m_PackageItemInfo, then returns true at
    /// the first package containing an item with a matching TID; null packages are skipped, and a
    /// missing table returns false.
    /// </summary>
    public bool SetFindItemInPackageShop(EPackageProductType eType, int iID )
    {
        if(Instance().m_PackageItemInfo == null ) {
            return false;
        }

        System.Collections.Generic.List<BillingInfo> pPackageInfo = Instance().m_PackageItemInfo[(int)eType];

        for ( int i = 0; i < pPackageInfo.Count; i++ ) 
        {
            if( pPackageInfo[i] == null ) {
                continue;
            }

            for(int j = 0; j < pPackageInfo[i].m_ContainItem.Length; j++ ) 
            { 
                if( pPackageInfo[i].m_ContainItem[j].m_ItemTID == iID ) 
                {
                    return true;
                }
            }
        }

        return false;
    }
    //! 튜토리얼 관련 스테이지 정보
    public bool CheckStageIntro( StageInfo info, UICallback pCallback = null )
    {
        if(info == null)return false;

        SeasonMapType eMapType = SeasonMapType.SeasonOneMap;
        int iSeasonID = 0;
        JCNetworkManager pClient = JCNetworkManager.Instance;
        // If the stage is in neither season, iSeasonID stays 0 and eMapType stays SeasonOneMap, so
        // the intro path can then only run for stages whose m_World is 0.
        if (pClient.IsSeaonType(info, SeasonMapType.SeasonOneMap))
        {
            eMapType = SeasonMapType.SeasonOneMap;
            iSeasonID = 1;
        }
        else if (pClient.IsSeaonType(info, SeasonMapType.SeasonTwoMap))
        {
            eMapType = SeasonMapType.SeasonTwoMap;
            iSeasonID = 2;
        }

        int iStageScore = pClient.GetStageScore(info.m_Index);
        // An intro is offered only outside mine map mode, for a stage with a score of 0 in the
        // matching world, and never for stage index 1.
        if (pClient.m_bMineMapMode == false && iStageScore == 0 && info.m_World == iSeasonID && info.m_Index > 1)    
        {
            if (eMapType == SeasonMapType.SeasonOneMap)
            {
                // Season one opens IntroUI only at the first stage of each block of ten; for
                // example, index 11 qualifies because 11 % 10 == 1.
                if (info.m_Index % 10 == 1)
                {
                    pClient.m_eStagePlayType = eSelStageType.NormalStage;
                    pClient.SetSelStage(info.m_Index);
                    UIManager.Instance().AddUI( "IntroUI", pCallback);
                    return true;
                }
            }
            else if (eMapType == SeasonMapType.SeasonTwoMap)
            {
                // The selected stage is set before the talk is tried, so it stays set even when
                // ExecuteIntroTalk returns false and the method returns false.
                pClient.m_eStagePlayType = eSelStageType.NormalStage;
                pClient.SetSelStage(info.m_Index);

                int iWorld = 12 + info.m_Theme; // 12 ~ 15
                // Maps the index to its position in a block of ten; index 25 gives (24 % 10) + 1 =
                // 5.
                int iStage = ((info.m_Index - 1) % 10) + 1; // 1~10
                if(TutorialManager.ExecuteIntroTalk(iWorld, iStage) == true)
                    return true;
            }
        }
        return false;
    }

    #region Debug

    /// <summary>
    /// The body is empty, so log calls through this class, including the warning and error
    /// variants, have no effect.
    /// </summary>
    public static void Log(string sLog)
    {
    }

    public static void LogWarning(string sLog)
    {
    }

    public static void LogError(string sLog)
    {
    }

    #endregion
    #region TOOLS
    //! 텍스트를 정수로 변환
    //! \param text 문자열
    public static int StrtoInt(string text)
    {
        string result = string.Empty;
        for (int i = 0; i < text.Length; i++)
        {
            // Keeps only the digits 0 to 9 and '.', dropping signs, letters and spaces; for
            // example, "-5" becomes "5".
            if (text[i] == '0' || text[i] == '1' || text[i] == '2' || text[i] == '3' || text[i] == '4' || text[i] == '5' || text[i] == '6' || text[i] == '7' || text[i] == '8' || text[i] == '9' || text[i] == '.')
            {
                result += text[i];
            }
        }

        int iValue = 0;
        // The TryParse result is ignored, so an empty string, an overflow or any kept '.' (as in
        // "1.5") leaves iValue at 0.
        int.TryParse(result, out iValue);
        return iValue;
    }
    #endregion
}
