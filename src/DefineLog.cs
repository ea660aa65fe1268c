/*
 * Holds the fixed strings used to label the game's analytics logs, plus LogPlayEndData, which
 * records one battle and sends it as a "PLAYEND" log. Callers first call Start with the slot type.
 * Start takes a snapshot of the user's level, cash, gold and EXP and of the party. During the
 * fight, AddSkill, AddKillCount, SetPlayTime, SetAutoPlay and SetFirstPlay add to that record. End
 * then reads the same sources again and passes the differences and the lists to
 * LogManager.CustomPlayEndLog. End sends nothing unless Start ran for a non-tutorial slot and
 * saved at least one character.
 */
using System.Collections.Generic;
using LitJson;


/// <summary>
/// Currency codes for money logs. Each value is the short code itself.
/// </summary>
public class LOG_MONEY_TYPE
{
    public static string FC = "FC";
    public static string SC = "SC";
    public static string FP = "FP";
    public static string AP = "AP";
}

/// <summary>
/// Reason codes for money logs, grouped by a G_ or U_ prefix. The value is what reaches the log,
/// not the field name, and several values differ from their names in case or spelling. For example,
/// G_RAID_PLAY logs "G_Raid_PLAY", G_GUILD_REWEARD logs "G_Guild_REWARD" and U_MAGIC_BIND logs
/// "U_magic_Bind". Any matching on the server side must use the values.
/// </summary>
public class LOG_MONEY_CODE
{
    public static string G_BUY_AT_SHOP = "G_BUY_AT_SHOP";
    public static string G_BUY_BY_1ST = "G_BUY_BY_1ST";
    public static string G_BUY_BY_2ND = "G_BUY_BY_2ND";
    public static string G_FREE_CHARGE = "G_FREE_CHARGE";
    public static string G_GAME_PLAY = "G_GAME_PLAY";
    public static string G_RAID_PLAY = "G_Raid_PLAY";
    public static string G_FIRST_USE_REWARD = "G_FIRST_USE_REWARD";
    public static string G_ATTENDANCE_REWARD = "G_ATTENDANCE_REWARD";
    public static string G_REVIEW_REWARD = "G_REVIEW_REWARD";
    public static string G_SOCIAL_REWARD = "G_SOCIAL_REWARD";
    public static string G_LEVEL_UP_REWARD = "G_LEVEL_UP_REWARD";
    public static string G_PVP_REWARD = "G_PVP_REWARD";
    public static string G_EVENT_REWARD = "G_EVENT_REWARD";
    public static string G_OPERATOR_REWARD = "G_OPERATOR_REWARD";
    public static string G_COUPON_REGISTER = "G_COUPON_REGISTER";
    public static string G_AUTO_REGENERATION = "G_AUTO_REGENERATION";
    public static string G_SELL_CHAR = "G_SELL_CHAR";
    public static string G_QUEST_REWARD = "G_QUEST_REWARD";
    public static string G_GUILD_REWEARD = "G_Guild_REWARD";
    public static string G_MINE_REWEARD = "G_MINE_REWARD";
    public static string G_EXPLORE_REWARD = "G_EXPLORE_REWARD";
    public static string G_CONQUEST_REWARD = "G_CONQUEST_REWARD";
    public static string G_ITEM_SELL = "G_ITEM_SELL";
    public static string G_MATERIAL_SELL = "G_MATERIAL_SELL";
    public static string G_CONNECT_REWARD = "G_CONNECT_REWARD";
    public static string G_DAILY_REWARD = "G_DAILY_REWARD";
    public static string G_DUNGEON_REWARD = "G_DUNGEON_REWARD";

    public static string U_BUY_GOLD = "U_BUY_GOLD";
    public static string U_BUY_AP = "U_BUY_AP";
    public static string U_GAME_PLAY = "U_GAME_PLAY";
    public static string U_RAID_PLAY = "U_Raid_PLAY";
    public static string U_BUY_ITEM = "U_BUY_ITEM";
    public static string U_BUY_CHARACTER = "U_BUY_CHARACTER";
    public static string U_UPGRADE_CHARACTER = "U_UPGRADE_CHARACTER";
    public static string U_USE_GACHA = "U_USE_GACHA";
    public static string U_EVOLUTION_ITEM = "U_EVOLUTION_ITEM";
    public static string U_REINFORCE_ITEM = "U_REINFORCE_ITEM";
    public static string U_EVOLUTION_CHARACTER = "U_EVOLUTION_CHARACTER";
    public static string U_REINFORCE_CHARACTER = "U_REINFORCE_CHARACTER";
    public static string U_SYNTHESIS_CHARACTER = "U_SYNTHESIS_CHARACTER";
    public static string U_PVP_PLAY = "U_PVP_PLAY";
    public static string U_CHARCTER_SKILL = "U_CHARCTER_SKILL";
    public static string U_SYNTHESIS_UPGRADE = "U_SYNTHESIS_UPGRADE";
    public static string U_MAGIC_BIND = "U_magic_Bind";
    public static string U_BREAK_ITEM = "U_BREAK_ITEM";
    public static string U_GUILD = "U_GUILD";
}

/// <summary>
/// Detail tags for money logs, mixing all-caps values with capitalised ones. ANCIENT through
/// EXPLORATION and WORLDARENA use the same strings as LOG_PLAYEND_MODE, so money and play-end logs
/// can be joined on them.
/// </summary>
public class LOG_MONEY_DETAIL
{
    public static string DAILY_REWARD = "DAILY_REWARD";
    public static string CONNECT_REWARD = "CONNECT_REWARD";
    public static string SCENARIO = "SCENARIO";
    public static string EVENT = "EVENT";
    public static string PVP = "PVP";
    public static string GUILD = "GUILD";
    public static string RAID = "RAID";

    /// <summary>
    /// These five values are title-cased, unlike the all-caps entries above.
    /// </summary>
    public static string ANCIENT = "Ancient";
    public static string FORTRESS = "Fortress";
    public static string OPAL = "Opal";
    public static string GOLD = "Gold";
    public static string EXPLORATION = "Exploration";

    public static string EXPLORATIONMONEY = "ExplorationMoney";
    public static string EXPLORATIONBATTLE = "ExplorationBattle";
    public static string LOBBYSHOP = "LobbyShop";
    public static string REFRESHSHOPITEM = "RefreshShopItem";
    public static string DUNGEON = "DUNGEON";
    public static string WORLDARENA = "WORLDARENA";

    public static string ENERGY = "Energy";
    public static string COMPASS = "Compass";
    /// <summary>
    /// The logged text is exactly the value shown; changing it would split existing log data.
    /// </summary>
    public static string PICKAX = "Pixkax";
    public static string SKILLPOINT = "SkillPoint";
    public static string ENTERTICKET = "EnterTicket";
    public static string UNLIMITTICKET = "UnlimitTicket";

    public static string UNEQUIPMENT = "UnEquipment";
    public static string MAGICAL = "Magical";
    public static string MAGICALCANCEL = "MagicalCancel";
    public static string EQUMENTLEVELUP = "EqumentLevelup";
    public static string CHANGEOPTION = "ChangeOption";
    public static string DISMANTAL = "Dismantal";
}


/// <summary>
/// Social action tags, split by where the action happens: the in-game set or the LINE set.
/// </summary>
public class LOG_SOCIAL_ACTIVITY_TYPE
{
    public static string INGAME_SEND_INVITE = "INGAME_SEND_INVITE";
    public static string INGAME_ACCEPT_INVITE = "INGAME_ACCEPT_INVITE";
    public static string INGAME_GET_HELP = "INGAME_GET_HELP";
    public static string INGAME_SEND_PRESENT = "INGAME_SEND_PRESENT";

    public static string LINE_SEND_INVITE = "LINE_SEND_INVITE";
    public static string LINE_SEND_PRESENT = "LINE_SEND_PRESENT";
}

/// <summary>
/// Item action tags. MAGIC_BIND and CHANGE_OPTION contain a space rather than an underscore.
/// </summary>
public class LOG_ITEM_TYPE
{
    public static string CHANGE = "CHANGE";
    public static string EVOLUTION = "EVOLUTION";
    public static string REINFORCE = "REINFORCE";
    public static string SYNTHESIS = "SYNTHESIS";
    public static string MAGIC_BIND = "MAGIC BIND";
    public static string CHANGE_OPTION = "CHANGE OPTION";
    public static string BREAK = "BREAK"; // 장비 파괴
    public static string REVERT = "REVERT"; // 장비 되돌리기
    public static string REPLACE = "REPLACE"; // 장비 교체
}

/// <summary>
/// Item categories for item-change logs. These do not match LOG_ITEMINFO_CATEGORY: UPGRADE_MATERIAL
/// here is "Upgrade material" and SUB_ARMOR is "SUB_ARMOR". Use the class that belongs to the log
/// being written.
/// </summary>
public class LOG_ITEM_CATEGORY
{
    public static string WEAPON = "WEAPON";
    public static string ARMOR = "ARMOR";
    public static string CONSUMPTION = "CONSUMPTION";
    public static string UPGRADE_MATERIAL = "Upgrade material";
    public static string CHARACTER = "CHARACTER";
    public static string SUB_ARMOR = "SUB_ARMOR";
    public static string COSTUME = "COSTUME"; // 코스튬 내역
}

/// <summary>
/// Outcome of an item operation.
/// </summary>
public class LOG_ITEM_RESULT
{
    public static string SUCCESS = "SUCCESS";
    public static string FAIL = "FAIL";
    public static string DESTRUCTION = "DESTRUCTION";
}

/// <summary>
/// Reason codes for item results. Values are as written, so MAGIC_BIND_ITEM logs "MAGIC BIND_ITEM",
/// with both a space and an underscore.
/// </summary>
public class LOG_ITEM_RESULT_CODE
{
    public static string SOCIAL_REWARD = "SOCIAL_REWARD";
    public static string BUY_ITEM = "BUY_ITEM";
    public static string GAME_PLAY_REWARD = "GAME_PLAY_REWARD";
    public static string GACHA = "GACHA";

    public static string EVOLUTION_RESULT = "EVOLUTION_RESULT";
    public static string REINFORCE_RESULT = "REINFORCE_RESULT";
    public static string SYNTHESIS_RESULT = "SYNTHESIS_RESULT";
    public static string BREAK_RESULT = "BREAK_RESULT";

    public static string USE_ITEM = "USE_ITEM";
    public static string SELL_ITEM = "SELL_ITEM";
    public static string EVENT_ADMIN = "EVENT_ADMIN";
    public static string DELETE_ITEM = "DELETE_ITEM";
    public static string EVOLUTION_MATARIAL = "EVOLUTION_MATARIAL";
    public static string REINFORCE_MATARIAL = "REINFORCE_MATARIAL";
    public static string SYNTHESIS_MATERIAL = "SYNTHESIS_MATERIAL";
    public static string MAGIC_BIND_ITEM = "MAGIC BIND_ITEM";
    public static string BREAK_ITEM = "BREAK_ITEM";
    public static string REPLACE_ITEM = "REPLACE_ITEM";
    public static string REVERT_ITEM = "REVERT_ITEM";
    public static string ACHIEVEMENT_REWARD = "ACHIEVEMENT_REWARD";
    public static string SPECIAL_REWARD = "SPECIAL_REWARD";
    public static string CONNECT_REWARD = "CONNECT_REWARD";
    public static string ADV_IMMEDIATE_REWARD = "ADV_IMMEDIATE_REWARD";
    public static string MINE_IMMEDIATE_REWARD = "MINE_IMMEDIATE_REWARD";
    public static string MAIL_REWARD = "MAIL_REWARD";
    public static string EXPLORE_SEARCH_REWARD = "EXPLORE_SEARCH_REWARD";
    public static string EXPLORE_END_REWARD = "EXPLORE_END_REWARD";
    public static string DAILY_REWARD = "DAILY_REWARD";

    public static string HEIENBLESS = "HEIENBLESS"; // 신의 가호

}

/// <summary>
/// Finer detail for item results: which shop a purchase came from, which mode a reward came from,
/// and which kind of synthesis was done.
/// </summary>
public class LOG_ITEM_RESULT_DETAIL
{
    public static string BUY_ITEM_SHOP = "BUY_ITEM_SHOP";
    public static string BUY_ITEM_GUILD = "BUY_ITEM_GUILD";
    public static string BUY_ITEM_ARENA = "BUY_ITEM_ARENA";
    public static string BUY_ITEM_RAID = "BUY_ITEM_RAID";
    public static string BUY_ITEM_CONQUEST = "BUY_ITEM_CONQUEST";
    public static string BUY_ITEM_EVENT = "BUY_ITEM_EVENT";
    public static string BUY_ITEM_COSTUME = "BUY_ITEM_COSTUME";
    public static string GAME_PLAY_REWARD_ADV = "GAME_PLAY_REWARD_ADV";
    public static string GAME_PLAY_REWARD_EXPLORE = "GAME_PLAY_REWARD_EXPLORE";
    public static string GAME_PLAY_REWARD_MINE = "GAME_PLAY_REWARD_MINE";
    public static string GAME_PLAY_REWARD_CONQUEST = "GAME_PLAY_REWARD_CONQUEST";
    public static string GAME_PLAY_REWARD_DUNGEON = "GAME_PLAY_REWARD_DUNGEON";
    public static string GAME_PLAY_REWARD_DAILY = "GAME_PLAY_REWARD_DAILY";
    public static string GAME_PLAY_REWARD_GUILD = "GAME_PLAY_REWARD_GUILD";
    public static string GAME_PLAY_REWARD_PVP = "GAME_PLAY_REWARD_PVP";
    public static string GAME_PLAY_REWARD_RAID = "GAME_PLAY_REWARD_RAID";
    public static string SYNTHESIS_TYPE_UPGRADE = "SYNTHESIS_TYPE_UPGRADE";
    public static string SYNTHESIS_TYPE_SUMMON = "SYNTHESIS_TYPE_SUMMON";
    public static string SYNTHESIS_TYPE_EQUIP = "SYNTHESIS_TYPE_EQUIP";
    public static string UPGRADE_CHAR = "UPGRADE_CHAR";
}

/// <summary>
/// Mode names that Start picks from for m_sPlayType. End compares this field against RAID to decide
/// whether a loss counts as a time-out.
/// </summary>
public class LOG_PLAYEND_MODE
{
    public static string TUTORIAL = "TUTORIAL";
    public static string SCENARIO = "SCENARIO";
    public static string EVENT = "EVENT";
    public static string PVP = "PVP";
    public static string GUILD = "GUILD";
    public static string RAID = "RAID";

    public static string ANCIENT = "Ancient";
    public static string FORTRESS = "Fortress";
    public static string OPAL = "Opal";
    public static string GOLD = "Gold";
    public static string EXPLORATION = "Exploration";
    public static string WORLDARENA = "WORLDARENA";
}

/// <summary>
/// Result strings End writes into m_sResultType.
/// </summary>
public class LOG_PLAYEND_RESULT
{
    public static string WIN = "WIN";
    public static string LOSE = "LOSE";
    public static string DRAW = "DRAW";
    /// <summary>
    /// Contains a space. End uses it only for a raid loss where m_iPlayTime is still 0.
    /// </summary>
    public static string TIMEOUT = "Time Out";
}



/// <summary>
/// Star labels in the same "STAR" + number form that End builds itself. End can also produce
/// "STAR0", which has no entry here.
/// </summary>
public class LOG_PLAYEND_RESULT_DETAIL
{
    public static string STAR1 = "STAR1";
    public static string STAR2 = "STAR2";
    public static string STAR3 = "STAR3";
}
/// <summary>
/// STAR1 holds "SUCCESS" and STAR2 holds "FAIL", whatever the field names suggest.
/// </summary>
public class LOG_ACHIEVEMENT_RESULT
{
    public static string STAR1 = "SUCCESS";
    public static string STAR2 = "FAIL";
}

/// <summary>
/// Tutorial progress markers for user-info logs. N is the only single-letter value.
/// </summary>
public class LOG_USERINFO_TUTORIAL
{
    public static string N = "N";
    public static string STAGE_0 = "STAGE_0";
    public static string STAGE_1 = "STAGE_1";
    public static string STAGE_2 = "STAGE_2";
    public static string STAGE_3 = "STAGE_3";
    public static string GETHERO = "GETHERO";
    public static string UPGRADE = "UPGRADE";
    public static string ARENA = "ARENA";
    public static string SKILL = "SKILL";
    public static string DUNGEON = "DUNGEON";
    public static string EQUIP = "EQUIP";
    public static string REINFORCE = "REINFORCE";
    public static string CONQUEST = "CONQUEST";
    public static string RAID = "RAID";
    public static string EVOLVE = "EVOLVE";
    public static string USEEXP = "USEEXP";
    public static string USETIME = "USETIME";

}

/// <summary>
/// Guild membership states for user-info logs.
/// </summary>
public class LOG_USERINFO_GUILD_STATE
{
    public static string REQUEST = "REQUEST";
    public static string COMPLETE = "COMPLETE";
    public static string LEAVE = "LEAVE";
    public static string NONE = "NONE";
}

/// <summary>
/// Character ownership states for character-info logs.
/// </summary>
public class LOG_CHARINFO_STATUS
{
    public static string OWN = "OWN";
    public static string EQUIP = "EQUIP";
    public static string USE = "USE";
    public static string DELETE = "DELETE";
}

/// <summary>
/// Item categories for item-info logs. UPGRADE_MATERIAL and SUB_ARMOR are spelled differently from
/// LOG_ITEM_CATEGORY ("UPGRADE_MATERIAL" and "Sub-Armor").
/// </summary>
public class LOG_ITEMINFO_CATEGORY
{
    public static string WEAPON = "WEAPON";
    public static string ARMOR = "ARMOR";
    public static string CONSUMPTION = "CONSUMPTION";
    public static string UPGRADE_MATERIAL = "UPGRADE_MATERIAL";
    public static string CHARACTER = "CHARACTER";
    public static string SUB_ARMOR = "Sub-Armor";
}

/// <summary>
/// Item ownership states for item-info logs. Unlike LOG_CHARINFO_STATUS, there is no USE.
/// </summary>
public class LOG_ITEMINFO_STATUS
{
    public static string OWN = "OWN";
    public static string EQUIP = "EQUIP";
    public static string DELETE = "DELETE";
}


/// <summary>
/// One character in a play log. Start fills it for each party slot and for the friend leader, with
/// the template id written as a decimal string and the character's level.
/// </summary>
public class LOG_PLAY_CHAR
{
    public string m_sID;
    public int m_iLevel;
}
/// <summary>
/// Same id-and-count shape as LOG_PLAY_SKILL, for items.
/// </summary>
public class LOG_PLAY_ITEM
{
    public string m_sID;
    public int m_iCount;
}
/// <summary>
/// One skill entry. AddSkill keeps exactly one entry per id and counts how many times it was used.
/// </summary>
public class LOG_PLAY_SKILL
{
    public string m_sID;
    public int m_iCount;
}



/// <summary>
/// Collects one battle's data between Start and End. An instance can be reused for later battles
/// because Start clears the lists and resets the counters.
/// </summary>
public class LogPlayEndData
{
    /// <summary>
    /// Set by Start. End reads it to skip tutorials and to decide whether the caller's score is
    /// kept.
    /// </summary>
    public EPlaySlotType m_ePlayType;

    public int m_iStartUserLevel = 0;
    public int m_iEndUserLevel = 0;
    /// <summary>
    /// One of the LOG_PLAYEND_MODE values. Slot types that Start does not map leave this field as
    /// it was, which is null on a new instance.
    /// </summary>
    public string m_sPlayType;
    public int m_iPlayStage = 0;
    public string m_sResultType;
    /// <summary>
    /// Star count sent as "STAR" + value. End sets it to the caller's score for Stage and Mine, and
    /// otherwise forces it to 3 on a win and 0 on any other result.
    /// </summary>
    public int m_iResultStar = 0;
    public int m_iEnemyCount = 0;
    /// <summary>
    /// The Start/End pairs below are snapshots. End logs end minus start, so spending shows as a
    /// negative number.
    /// </summary>
    public int m_iStartCash = 0;
    public int m_iEndCash = 0;
    public int m_iStartGold = 0;
    public int m_iEndGold = 0;
    public int m_iStartExp = 0;
    public int m_iEndExp = 0;
    /// <summary>
    /// Whole seconds from SetPlayTime. It stays 0 if SetPlayTime is never called, and End's raid
    /// time-out check depends on that.
    /// </summary>
    public int m_iPlayTime = 0;
    public int m_iKillCount = 0;
    /// <summary>
    /// "Y" or "N". Start resets it to "N", and SetFirstPlay sets it to "Y".
    /// </summary>
    public string m_sFirstPlay;
    public string m_sAutoPlay;

    /// <summary>
    /// Set only for guild war slot types. Otherwise it is null on a new instance.
    /// </summary>
    public string m_sGuildID;

    public List<LOG_PLAY_CHAR> m_pListChar = new List<LOG_PLAY_CHAR>();
    public List<LOG_PLAY_SKILL> m_pListSkill = new List<LOG_PLAY_SKILL>();
    /// <summary>
    /// Friend leader that fought alongside the party. Only Stage fills it, with at most one entry.
    /// </summary>
    public List<LOG_PLAY_CHAR> m_pListFriend = new List<LOG_PLAY_CHAR>();

    /// <summary>
    /// Records the battle's starting state for ePlayType. For Tutorial it stores only the type and
    /// the first-play flag, and End also returns early for that type.
    /// </summary>
    public void Start(EPlaySlotType ePlayType)
    {
        m_ePlayType = ePlayType;
        // Reset here so an earlier battle's "Y" does not carry over. The Stage branch below may
        // set it again.
        m_sFirstPlay = "N";

        if (m_ePlayType == EPlaySlotType.EPlaySlotType_Tutorial)
            return;


        List<JCItemCharacter> pListCharacterItem = new List<JCItemCharacter>();
        List<CharacterData> pListCharacterData = new List<CharacterData>();

        for (int i = 0; i < JCNetworkManager.Instance.GetSlotCount(ePlayType); i++)
        {
            JCItemCharacter pItemCharacter = null;
            CharacterData pCharacterData = null;
            pItemCharacter = JCNetworkManager.Instance.FindSlotCharacter(ePlayType, i);
            if (pItemCharacter != null)
            {
                pCharacterData = DataManager.Instance().GetCharacterData(pItemCharacter.m_TID);
            }

            if (pItemCharacter != null && pCharacterData != null)
            {
                pListCharacterItem.Add(pItemCharacter);
                pListCharacterData.Add(pCharacterData);
            }
        }

        m_iStartUserLevel = JCNetworkManager.Instance.m_UserLevel;
        // Slot types without their own branch below log stage 0.
        m_iPlayStage = 0;
        // Tutorial has already returned above, so in practice this branch runs for Stage.
        if (ePlayType == EPlaySlotType.EPlaySlotType_Stage || ePlayType == EPlaySlotType.EPlaySlotType_Tutorial)
        {
            // Stages played in mine map mode are logged as the GOLD mode rather than SCENARIO.
            if (JCNetworkManager.Instance.m_bMineMapMode == true)
            {
                m_sPlayType = LOG_PLAYEND_MODE.GOLD;
            }
            else
            {
                m_sPlayType = LOG_PLAYEND_MODE.SCENARIO;
            }

            // For Stage, Dungeon and DailyDungeon types the logged stage is the selected stage.
            // Raid and Explore types use fixed numbers: Raid2 logs 2 and Explore4 logs 4.
            m_iPlayStage = JCNetworkManager.Instance.GetSelStage();

            // A stage with no recorded score yet counts as a first play, so the log gets "Y".
            if (JCNetworkManager.Instance.GetStageScore(m_iPlayStage) == 0)
            {
                SetFirstPlay();
            }
        }
        else if (ePlayType == EPlaySlotType.EPlaySlotType_Raid1)
        {
            // All three raid slots share the RAID mode and differ only in stage number, 1 to 3.
            m_sPlayType = LOG_PLAYEND_MODE.RAID;
            m_iPlayStage = 1;
        }
        else if (ePlayType == EPlaySlotType.EPlaySlotType_Raid2)
        {
            m_sPlayType = LOG_PLAYEND_MODE.RAID;
            m_iPlayStage = 2;
        }
        else if (ePlayType == EPlaySlotType.EPlaySlotType_Raid3)
        {
            m_sPlayType = LOG_PLAYEND_MODE.RAID;
            m_iPlayStage = 3;
        }
        else if (ePlayType == EPlaySlotType.EPlaySlotType_Dungeon1)
        {
            m_sPlayType = LOG_PLAYEND_MODE.ANCIENT;
            m_iPlayStage = JCNetworkManager.Instance.GetSelStage();
        }
        else if (ePlayType == EPlaySlotType.EPlaySlotType_Dungeon2)
        {
            m_sPlayType = LOG_PLAYEND_MODE.ANCIENT;
            m_iPlayStage = JCNetworkManager.Instance.GetSelStage();
        }
        else if (ePlayType == EPlaySlotType.EPlaySlotType_Dungeon3)
        {
            m_sPlayType = LOG_PLAYEND_MODE.ANCIENT;
            m_iPlayStage = JCNetworkManager.Instance.GetSelStage();
        }
        else if (ePlayType == EPlaySlotType.EPlaySlotType_DailyDungeon1)
        {
            m_sPlayType = LOG_PLAYEND_MODE.OPAL;
            m_iPlayStage = JCNetworkManager.Instance.GetSelStage();
        }
        else if (ePlayType == EPlaySlotType.EPlaySlotType_DailyDungeon2)
        {
            m_sPlayType = LOG_PLAYEND_MODE.OPAL;
            m_iPlayStage = JCNetworkManager.Instance.GetSelStage();
        }
        else if (ePlayType == EPlaySlotType.EPlaySlotType_DailyDungeon3)
        {
            m_sPlayType = LOG_PLAYEND_MODE.OPAL;
            m_iPlayStage = JCNetworkManager.Instance.GetSelStage();
        }
        else if (ePlayType == EPlaySlotType.EPlaySlotType_DailyDungeon4)
        {
            m_sPlayType = LOG_PLAYEND_MODE.OPAL;
            m_iPlayStage = JCNetworkManager.Instance.GetSelStage();
        }
        else if (ePlayType == EPlaySlotType.EPlaySlotType_DailyDungeon5)
        {
            m_sPlayType = LOG_PLAYEND_MODE.OPAL;
            m_iPlayStage = JCNetworkManager.Instance.GetSelStage();
        }
        else if (ePlayType == EPlaySlotType.EPlaySlotType_Conquest)
        {
            m_sPlayType = LOG_PLAYEND_MODE.FORTRESS;
            // For conquest, the stage field carries the conquest TID instead of a stage number.
            m_iPlayStage = JCNetworkManager.Instance.m_ConquestData.m_ConquestTID;
        }
        else if (ePlayType == EPlaySlotType.EPlaySlotType_Explore1)
        {
            m_sPlayType = LOG_PLAYEND_MODE.EXPLORATION;
            m_iPlayStage = 1;
        }
        else if (ePlayType == EPlaySlotType.EPlaySlotType_Explore2)
        {
            m_sPlayType = LOG_PLAYEND_MODE.EXPLORATION;
            m_iPlayStage = 2;
        }
        else if (ePlayType == EPlaySlotType.EPlaySlotType_Explore3)
        {
            m_sPlayType = LOG_PLAYEND_MODE.EXPLORATION;
            m_iPlayStage = 3;
        }
        else if (ePlayType == EPlaySlotType.EPlaySlotType_Explore4)
        {
            m_sPlayType = LOG_PLAYEND_MODE.EXPLORATION;
            m_iPlayStage = 4;
        }
        else if (ePlayType == EPlaySlotType.EPlaySlotType_Explore5)
        {
            m_sPlayType = LOG_PLAYEND_MODE.EXPLORATION;
            m_iPlayStage = 5;
        }
        else if (ePlayType == EPlaySlotType.EPlaySlotType_Arena)
        {
            // Arena, guild war and world arena have no stage, so 0 is logged.
            m_sPlayType = LOG_PLAYEND_MODE.PVP;
            m_iPlayStage = 0;
        }
        else if (ePlayType == EPlaySlotType.EPlaySlotType_GuildWar1 || ePlayType == EPlaySlotType.EPlaySlotType_GuildWar2)
        {
            m_sPlayType = LOG_PLAYEND_MODE.GUILD;
            m_iPlayStage = 0;
        }
        else if (ePlayType == EPlaySlotType.EPlaySlotType_WorldArena)
        {
            m_sPlayType = LOG_PLAYEND_MODE.WORLDARENA;
            m_iPlayStage = 0;
        }


        m_iEnemyCount = 0;
        // Starting snapshot of cash, gold and EXP. End subtracts these from the values it reads at
        // the end.
        m_iStartCash = GameMoney.Instance().CashPoint;
        m_iStartGold = GameMoney.Instance().GamePoint;
        m_iStartExp = JCNetworkManager.Instance.m_UserEXP;
        m_iPlayTime = 0;
        m_iKillCount = 0;
        // Auto play starts as "N". Only SetAutoPlay can change it to "Y" for this battle.
        m_sAutoPlay = "N";

        // Clearing lets one instance be reused without mixing in the previous battle's characters,
        // skills or friend.
        m_pListChar.Clear();
        m_pListSkill.Clear();
        m_pListFriend.Clear();

        // Slots with no character, or whose TID has no character data, are skipped. If every slot
        // is skipped the list stays empty and End logs nothing.
        for (int i = 0; i < JCNetworkManager.Instance.GetSlotCount(ePlayType); i++)
        {
            JCItemCharacter pItemCharacter = null;
            CharacterData pCharacterData = null;

            pItemCharacter = JCNetworkManager.Instance.FindSlotCharacter(ePlayType, i);
            if (pItemCharacter != null)
            {
                pCharacterData = DataManager.Instance().GetCharacterData(pItemCharacter.m_TID);
            }


            if (pItemCharacter != null && pCharacterData != null)
            {
                LOG_PLAY_CHAR pPlayChar = new LOG_PLAY_CHAR();
                pPlayChar.m_iLevel = pItemCharacter.m_Level;
                pPlayChar.m_sID = pItemCharacter.m_TID.ToString();

                m_pListChar.Add(pPlayChar);
            }
        }

        // Only Stage battles record a friend. The friend is matched by account UID against
        // JCNetworkManager's current friend UID, and the loop stops at the first match.
        if (ePlayType == EPlaySlotType.EPlaySlotType_Stage)
        {
            foreach (JCFriend pFriend in JCNetworkManager.Instance.m_FriendManager.m_MyFriends.Values)
            {
                if (pFriend.m_FriendAccountUID == JCNetworkManager.Instance.m_FriendAccountUID)
                {
                    LOG_PLAY_CHAR pPlayChar = new LOG_PLAY_CHAR();
                    pPlayChar.m_iLevel = pFriend.m_LeaderSlot.m_Level;
                    pPlayChar.m_sID = pFriend.m_LeaderSlot.m_TID.ToString();

                    m_pListFriend.Add(pPlayChar);
                    break;
                }
            }
        }


        // Covers six guild war slot types. Only GuildWar1 and GuildWar2 also get the GUILD mode
        // above, so the HP and SP types get a guild id without a mapped play type.
        if (ePlayType == EPlaySlotType.EPlaySlotType_GuildWar1 || ePlayType == EPlaySlotType.EPlaySlotType_GuildWar2
            || ePlayType == EPlaySlotType.EPlaySlotType_GuildWarHP1 || ePlayType == EPlaySlotType.EPlaySlotType_GuildWarHP2
            || ePlayType == EPlaySlotType.EPlaySlotType_GuildWarSP1 || ePlayType == EPlaySlotType.EPlaySlotType_GuildWarSP2)
        {
            m_sGuildID = JCNetworkManager.Instance.m_pMyGuild.m_GuildUID.ToString();
        }
    }

    /// <summary>
    /// Counts one use of a skill. A linear search compares ids as decimal strings: an existing
    /// entry has its count raised, otherwise a new entry starts at 1. For example, AddSkill(101)
    /// twice, then AddSkill(205), gives "101"×2 and "205"×1.
    /// </summary>
    public void AddSkill(int iSkillID)
    {
        for (int i = 0; i < m_pListSkill.Count; i++)
        {
            if (m_pListSkill[i].m_sID.CompareTo(iSkillID.ToString()) == 0)
            {
                m_pListSkill[i].m_iCount++;
                return;
            }
        }

        LOG_PLAY_SKILL pPlaySkill = new LOG_PLAY_SKILL();
        pPlaySkill.m_sID = iSkillID.ToString();
        pPlaySkill.m_iCount = 1;

        m_pListSkill.Add(pPlaySkill);
    }

    public void SetFirstPlay()
    {
        m_sFirstPlay = "Y";
    }

    public void SetAutoPlay()
    {
        m_sAutoPlay = "Y";
    }

    public void AddKillCount()
    {
        m_iKillCount++;
    }

    /// <summary>
    /// The cast truncates toward zero, so 12.9 seconds is logged as 12 and anything under 1 second
    /// as 0.
    /// </summary>
    public void SetPlayTime(float fPlayTime)
    {
        m_iPlayTime = (int)fPlayTime;
    }

    /// <summary>
    /// Takes the closing snapshot, works out the result and sends one PLAYEND log. It must follow
    /// Start for the same battle.
    /// </summary>
    public void End(int iScore, EBattleResultType eResultType)
    {
        if (m_ePlayType == EPlaySlotType.EPlaySlotType_Tutorial)
            return;

        // Guards against End without a prior Start and against parties where no slot resolved to
        // character data. In both cases nothing is sent.
        if (m_pListChar == null || m_pListChar.Count == 0)
            return;


        // Only Stage and Mine keep the caller's score. Every other type is flattened to win = 3
        // stars, anything else = 0. For example, a raid win passed with iScore 1 is logged as
        // STAR3.
        if (m_ePlayType != EPlaySlotType.EPlaySlotType_Stage && m_ePlayType != EPlaySlotType.EPlaySlotType_Mine)
        {
            if (eResultType == EBattleResultType.EBattleResultType_Win)
            {
                iScore = 3;
            }
            else
            {
                iScore = 0;
            }
        }

        // Read at End time so the differences cover everything earned or spent during the battle.
        m_iEndUserLevel = JCNetworkManager.Instance.m_UserLevel;
        m_iEndCash = GameMoney.Instance().CashPoint;
        m_iEndGold = GameMoney.Instance().GamePoint;
        m_iEndExp = JCNetworkManager.Instance.m_UserEXP;

        if (eResultType == EBattleResultType.EBattleResultType_Win)
        {
            m_sResultType = LOG_PLAYEND_RESULT.WIN;
        }
        else if (eResultType == EBattleResultType.EBattleResultType_Lose)
        {
            // A raid loss with no play time recorded is logged as "Time Out". A raid loss with any
            // whole second recorded is a plain LOSE.
            if (m_iPlayTime == 0 && m_sPlayType == LOG_PLAYEND_MODE.RAID)
            {
                m_sResultType = LOG_PLAYEND_RESULT.TIMEOUT;
            }
            else
            {
                m_sResultType = LOG_PLAYEND_RESULT.LOSE;
            }
        }
        else
        {
            m_sResultType = LOG_PLAYEND_RESULT.DRAW;
        }
        m_iResultStar = iScore;

        // Argument order is fixed by CustomPlayEndLog: the stage number is passed both as the
        // second argument and as the stage field. Battle score ("0") and power saving ("N") are
        // constants. The three amounts are end minus start, so going from 500 gold to 320 gold
        // logs "-180". m_sGuildID may be null for non-guild battles.
        LogManager.CustomPlayEndLog(
            "PLAYEND",
            m_iPlayStage.ToString(),
            m_iEndUserLevel.ToString(),
            m_iStartUserLevel.ToString(),
            m_sPlayType,
            m_iPlayStage.ToString(),
            m_sResultType,
            "STAR" + m_iResultStar,
            "0",  //BattleScore
            m_iKillCount.ToString(),
            (m_iEndCash - m_iStartCash).ToString(), //CashSpendAmount
            (m_iEndGold - m_iStartGold).ToString(), //GoldSpendAmount
            (m_iEndExp - m_iStartExp).ToString(), //EnchantExpSpendAmount
            m_iPlayTime.ToString(),
            m_sFirstPlay,
            "N", //Power Saving
            m_sAutoPlay,  //AutoPlay
            m_pListChar,
            m_pListSkill,
            m_sGuildID,
            m_pListFriend
            );

    }
}
