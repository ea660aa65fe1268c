using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Game log facade. Every Custom* call builds one record (a log kind and its fields, in order) and
/// queues it; the queue is written out when it is full and on Pause. Nothing is recorded before
/// Init, or after Init with sending turned off.
/// </summary>
public static class LogManager
{
    public const int MAX_QUEUE_COUNT = 20;

    public static LogPlayEndData m_pPlayEndData = new LogPlayEndData();
    public static LogItemData m_pItemData = new LogItemData();
    public static LogCharData m_pCharData = new LogCharData();

    private static bool m_bInit = false;
    private static bool m_bSend = false;
    private static bool m_bDebugLog = false;

    private static List<string> m_pListQueue = new List<string>();
    private static List<string> m_pListSent = new List<string>();

    /// <summary>
    /// bSend turns recording on; bDebugLog also prints each record as it is queued.
    /// </summary>
    public static void Init(bool bSend, bool bDebugLog)
    {
        m_bInit = true;
        m_bSend = bSend;
        m_bDebugLog = bDebugLog;
        m_pListQueue.Clear();
    }

    public static bool IsInit()
    {
        return m_bInit;
    }

    /// <summary>
    /// Records queued and not yet written out.
    /// </summary>
    public static List<string> GetQueue()
    {
        return m_pListQueue;
    }

    /// <summary>
    /// Records written out since Init (most recent last).
    /// </summary>
    public static List<string> GetSentList()
    {
        return m_pListSent;
    }

    /// <summary>
    /// Writes out every queued record. Called when the game is left or the connection drops.
    /// </summary>
    public static void Pause()
    {
        Flush();
    }

    /// <summary>
    /// Step of a sequence (e.g. the first-run funnel). With bOnce the step is recorded only the
    /// first time on this device.
    /// </summary>
    public static void SeqEvent(string sSequence, string sStep, bool bOnce = false)
    {
        if (bOnce)
        {
            string sKey = "LOG_SEQ_" + sSequence + "_" + sStep;
            if (PlayerPrefs.GetInt(sKey, 0) != 0)
            {
                return;
            }
            PlayerPrefs.SetInt(sKey, 1);
        }

        AddLog("SEQUENCE", "SEQUENCE", sSequence, "STEP", sStep);
    }

    public static void CustomAchievement(string sKind, string sType, string sTitleID, string sResult)
    {
        AddLog(sKind, "TYPE", sType, "ID", sTitleID, "RESULT", sResult);
    }

    /// <summary>
    /// Currency change: amounts used (paid, free) and the balance after (paid, free).
    /// </summary>
    public static void CustomMoneyLog(string sMoneyType, string sMoneyCode, string sDetail,
                                      int iUseReal, int iUseFree, int iBalanceReal, int iBalanceFree)
    {
        AddLog("MONEY", "TYPE", sMoneyType, "CODE", sMoneyCode, "DETAIL", sDetail,
               "USE", iUseReal.ToString(), "USE_FREE", iUseFree.ToString(),
               "BALANCE", iBalanceReal.ToString(), "BALANCE_FREE", iBalanceFree.ToString());
    }

    /// <summary>
    /// Gain of an action or social point item (energy, compass, pickax, friend points ...): the
    /// item TID and the count gained.
    /// </summary>
    public static void CustomMoneyLogAPSP(int iItemTID, int iCount, string sMoneyCode, string sDetail)
    {
        AddLog("MONEY", "TYPE", IsSocialPoint(iItemTID) ? LOG_MONEY_TYPE.FP : LOG_MONEY_TYPE.AP,
               "CODE", sMoneyCode, "DETAIL", sDetail,
               "ITEM", iItemTID.ToString(), "COUNT", iCount.ToString());
    }

    private static bool IsSocialPoint(int iItemTID)
    {
        return iItemTID == 2006;
    }

    public static void CustomPlayEndLog(string sKind, string sEvent, string sEndLevel, string sStartLevel,
                                        string sPlayType, string sStage, string sResult, string sResultDetail,
                                        string sBattleScore, string sKillCount, string sCashSpend, string sGoldSpend,
                                        string sExpSpend, string sPlayTime, string sFirstPlay, string sPowerSaving,
                                        string sAutoPlay, List<LOG_PLAY_CHAR> pListChar, List<LOG_PLAY_SKILL> pListSkill,
                                        string sGuildID, List<LOG_PLAY_CHAR> pListFriend)
    {
        AddLog(sKind, "EVENT", sEvent, "END_LEVEL", sEndLevel, "START_LEVEL", sStartLevel,
               "MODE", sPlayType, "STAGE", sStage, "RESULT", sResult, "RESULT_DETAIL", sResultDetail,
               "SCORE", sBattleScore, "KILL", sKillCount, "CASH", sCashSpend, "GOLD", sGoldSpend,
               "EXP", sExpSpend, "TIME", sPlayTime, "FIRST", sFirstPlay, "POWER_SAVING", sPowerSaving,
               "AUTO", sAutoPlay, "CHAR", JoinChar(pListChar), "SKILL", JoinSkill(pListSkill),
               "GUILD", sGuildID, "FRIEND", JoinChar(pListFriend));
    }

    /// <summary>
    /// Snapshot of the whole user: level, currencies, action points and friends.
    /// </summary>
    public static void CustomUserInfoAll()
    {
        CustomUserInfoLevel();
        CustomUserInfoCash(GameMoney.Instance().RealCashPoint, GameMoney.Instance().FreeCashPoint,
                           GameMoney.Instance().RealGoldPoint, GameMoney.Instance().FreeGoldPoint);
        CustomUserInfoEnergy();
        CustomUserInfoCompass();
        CustomUserInfoPickax();
        CustomUserInfoSocialPoint();
        CustomUserInfoFriend();
    }

    public static void CustomUserInfoLevel()
    {
        AddLog("USERINFO", "KIND", "LEVEL", "LEVEL", JCNetworkManager.Instance.m_UserLevel.ToString(),
               "EXP", JCNetworkManager.Instance.m_UserEXP.ToString(), "VIP", JCNetworkManager.Instance.m_VIPLevel.ToString());
    }

    public static void CustomUserInfoCash(int iRealCash, int iFreeCash, int iRealGold, int iFreeGold)
    {
        AddLog("USERINFO", "KIND", "CASH", "CASH", iRealCash.ToString(), "CASH_FREE", iFreeCash.ToString(),
               "GOLD", iRealGold.ToString(), "GOLD_FREE", iFreeGold.ToString());
    }

    public static void CustomUserInfoEnergy()
    {
        AddLog("USERINFO", "KIND", LOG_MONEY_DETAIL.ENERGY, "VALUE", JCNetworkManager.Instance.GetEnergy().ToString());
    }

    public static void CustomUserInfoCompass()
    {
        AddLog("USERINFO", "KIND", LOG_MONEY_DETAIL.COMPASS, "VALUE", JCNetworkManager.Instance.m_pExploreMyData.m_ExploreCurPoint.ToString());
    }

    public static void CustomUserInfoPickax()
    {
        AddLog("USERINFO", "KIND", LOG_MONEY_DETAIL.PICKAX, "VALUE", JCNetworkManager.Instance.m_iMineCoin.ToString());
    }

    public static void CustomUserInfoSocialPoint()
    {
        AddLog("USERINFO", "KIND", "SOCIALPOINT", "VALUE", JCNetworkManager.Instance.m_SocialPoint.ToString());
    }

    public static void CustomUserInfoFriend()
    {
        int iCount = 0;
        if (JCNetworkManager.Instance.m_FriendManager != null)
        {
            iCount = JCNetworkManager.Instance.m_FriendManager.m_MyFriends.Count;
        }
        AddLog("USERINFO", "KIND", "FRIEND", "VALUE", iCount.ToString());
    }

    public static void CustomUserInfoChar(int iCharacterTID, string sStatus)
    {
        LOG_ITEM_DATA pData = LogCharData.MakeCharData(iCharacterTID);
        AddLog("CHARINFO", "ID", iCharacterTID.ToString(), "LEVEL", pData.m_iLevel.ToString(),
               "GRADE", pData.m_iGrade.ToString(), "EXP", pData.m_iEXP.ToString(), "STATUS", sStatus);
    }

    public static void CustomUserInfoGuild(string sState, int iGuildUID, int iGuildLevel)
    {
        AddLog("USERINFO", "KIND", "GUILD", "STATE", sState, "GUILD", iGuildUID.ToString(), "LEVEL", iGuildLevel.ToString());
    }

    /// <summary>
    /// Queues one record. Fields come as name/value pairs; a null value is written empty.
    /// </summary>
    public static void AddLog(string sKind, params string[] pFields)
    {
        if (m_bInit == false || m_bSend == false)
        {
            return;
        }

        StringBuilder pBuilder = new StringBuilder();
        pBuilder.Append(sKind);
        for (int i = 0; i + 1 < pFields.Length; i += 2)
        {
            pBuilder.Append('|').Append(pFields[i]).Append('=').Append(pFields[i + 1] ?? string.Empty);
        }

        string sRecord = pBuilder.ToString();
        m_pListQueue.Add(sRecord);

        if (m_bDebugLog)
        {
            Debug.Log("[LOG] " + sRecord);
        }

        if (m_pListQueue.Count >= MAX_QUEUE_COUNT)
        {
            Flush();
        }
    }

    private static void Flush()
    {
        if (m_pListQueue.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < m_pListQueue.Count; i++)
        {
            m_pListSent.Add(m_pListQueue[i]);
        }
        m_pListQueue.Clear();

        // Only the latest records are kept.
        if (m_pListSent.Count > MAX_QUEUE_COUNT * 10)
        {
            m_pListSent.RemoveRange(0, m_pListSent.Count - MAX_QUEUE_COUNT * 10);
        }
    }

    private static string JoinChar(List<LOG_PLAY_CHAR> pList)
    {
        if (pList == null)
        {
            return string.Empty;
        }

        StringBuilder pBuilder = new StringBuilder();
        for (int i = 0; i < pList.Count; i++)
        {
            if (i > 0) pBuilder.Append(',');
            pBuilder.Append(pList[i].m_sID).Append(':').Append(pList[i].m_iLevel);
        }
        return pBuilder.ToString();
    }

    private static string JoinSkill(List<LOG_PLAY_SKILL> pList)
    {
        if (pList == null)
        {
            return string.Empty;
        }

        StringBuilder pBuilder = new StringBuilder();
        for (int i = 0; i < pList.Count; i++)
        {
            if (i > 0) pBuilder.Append(',');
            pBuilder.Append(pList[i].m_sID).Append(':').Append(pList[i].m_iCount);
        }
        return pBuilder.ToString();
    }
}
