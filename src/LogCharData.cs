using System.Collections.Generic;

/// <summary>
/// Character log of one request: Start remembers the characters, End sends one CHARINFO record per
/// character with a TID (TID 0 is left out) and forgets them. Level, grade and experience are read
/// from the owned character at End, so they show the result of the request.
/// </summary>
public class LogCharData
{
    public string m_sStatus = string.Empty;
    public List<LOG_ITEM_DATA> m_pListChar = new List<LOG_ITEM_DATA>();

    public void Start(int iCharacterTID, string sStatus)
    {
        m_pListChar.Clear();
        m_sStatus = sStatus;

        LOG_ITEM_DATA pData = new LOG_ITEM_DATA();
        pData.m_iTID = iCharacterTID;
        pData.m_iCount = 1;
        m_pListChar.Add(pData);
    }

    public void Start(LOG_ITEM_DATA[] pChars, string sStatus)
    {
        m_pListChar.Clear();
        m_sStatus = sStatus;

        if (pChars == null)
            return;

        for (int i = 0; i < pChars.Length; i++)
        {
            m_pListChar.Add(pChars[i]);
        }
    }

    public void End()
    {
        for (int i = 0; i < m_pListChar.Count; i++)
        {
            if (m_pListChar[i].m_iTID == 0)
                continue;

            LOG_ITEM_DATA pData = MakeCharData(m_pListChar[i].m_iTID);
            LogManager.AddLog("CHARINFO", "ID", pData.m_iTID.ToString(), "LEVEL", pData.m_iLevel.ToString(),
                              "GRADE", pData.m_iGrade.ToString(), "EXP", pData.m_iEXP.ToString(), "STATUS", m_sStatus);
        }

        m_pListChar.Clear();
        m_sStatus = string.Empty;
    }

    /// <summary>
    /// Current level, grade and experience of an owned character (zeros when it is not owned).
    /// </summary>
    public static LOG_ITEM_DATA MakeCharData(int iCharacterTID)
    {
        LOG_ITEM_DATA pData = new LOG_ITEM_DATA();
        pData.m_iTID = iCharacterTID;
        pData.m_iCount = 1;

        Dictionary<int, JCItemCharacter> pList = JCNetworkManager.Instance.GetItemCharacterDic();
        JCItemCharacter pChar = null;
        if (pList != null && pList.TryGetValue(iCharacterTID, out pChar) && pChar != null)
        {
            pData.m_iLevel = pChar.m_Level;
            pData.m_iGrade = pChar.m_Grade;
            pData.m_iEXP = pChar.m_EXP;
        }
        return pData;
    }
}
