/*
 * Fills a seven-day attendance panel that is passed in as a GameObject, rather than being a UIBase
 * itself. SetUI finds the children EventList1 to EventList7, and MakeDayUI marks each day as
 * claimed or not and shows its up to three reward icons from JCNetworkManager's per-day reward
 * arrays. When JCNetworkManager flags a pending reward, SetUI clears the flag, collects that day's
 * rewards and opens AcceptAllUI. Its callback, OnRecvSpecialMissionReward, then fills that UI from
 * m_Rewards.
 */
using System.Text;
using UnityEngine;

public class SevenDayAttendUI
{
    /// <summary>
    /// Reward slots per day and days per week; they bound the second index of the reward arrays and
    /// the size of m_pDayUI.
    /// </summary>
    public const int DAY_REWARD = 3;
    public const int DAYBYWEEK = 7;
    private GameObject m_pParent;
    private RewardInfo[] m_Rewards;
    /// <summary>
    /// Number of filled entries in m_Rewards, set in SetUI and read by the AcceptAllUI callback.
    /// </summary>
    public int m_iRewardNum;

    private DayUI[] m_pDayUI = new DayUI[DAYBYWEEK];

    public void SetUI(GameObject pUI)
    {
        if (pUI == null)
            return;

        m_pParent = pUI;
        m_pParent.SetActive(true);

        AttendUI pParent = UIManager.Instance().GetUI("AttendUI") as AttendUI;

        // Used only as a null check in MakeDayUI: when this lookup returns null, no day row is set
        // up.
        SevenDayAttendance pAttend = DataManager.Instance().GetSevenDayAttendance(1);

        int i = 0;        
        int j = 0;

        // Every child, including inactive ones, is compared with the seven names EventList1 to
        // EventList7. The day index j is zero-based, so EventList3 becomes day 2.
        Transform[] pAllChildren = m_pParent.GetComponentsInChildren<Transform>(true);
        for (i = 0; i < pAllChildren.Length; ++i)
        {
            for (j = 0; j < DAYBYWEEK; ++j)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("EventList"); sb.Append(j + 1);
                if (pAllChildren[i].name == sb.ToString())
                {
                    MakeDayUI(pAllChildren[i].gameObject, j, pAttend, pParent);
                }
            }
        }

        // Title UI Text 갱신
        UILabel[] pAllLabels = m_pParent.gameObject.GetComponentsInChildren<UILabel>(true);
        for (i = 0; i < pAllLabels.Length; ++i)
        {
            if (pAllLabels[i].name == "TitleLabel")
            {
                string strParam = null;

                // Attend type 1 selects the new-user title text and any other value the
                // existing-user one; a null text hides the title label.
                if(JCNetworkManager.Instance.m_iSevenDayAttendType == 1)
                    strParam = DataManager.Instance().GetGameText("Eventattendance_mainnew");
                else
                    strParam = DataManager.Instance().GetGameText("Eventattendance_mainexisting");

                if (strParam == null)
                    pAllLabels[i].gameObject.SetActive(false);
                else
                {
                    pAllLabels[i].gameObject.SetActive(true);
                    pAllLabels[i].text = strParam;
                }
            }
        }

        // m_iSevenDayGetReward is one-based, so a value of 3 makes index 2 the current day; values
        // outside 1 to 7 skip the reward popup.
        int iCurDay = JCNetworkManager.Instance.m_iSevenDayGetReward -1;
        if (iCurDay < 0 || iCurDay >= DAYBYWEEK)
            return;

        if (!JCNetworkManager.Instance.m_bGetSevenDayReward)
            return;

        // The flag is cleared before the popup opens, so the popup appears only once each time the
        // flag is set.
        JCNetworkManager.Instance.m_bGetSevenDayReward = false;

        int iCount = 0;

        // Two passes: the first counts slots with a positive ID and count, the second fills an
        // array of exactly that size. For example, slots (101, 5), (0, 0), (202, 1) give two
        // rewards, in slot order.
        for (i = 0; i < DAY_REWARD; ++i)
        {
            if (JCNetworkManager.Instance.m_iSevenDayRewardCount[iCurDay, i] <= 0)
                continue;

            if (JCNetworkManager.Instance.m_iSevenDayRewardID[iCurDay, i] <= 0)
                continue;

            iCount += 1;
        }

        if (iCount <= 0)
        {
            return;
        }

        m_Rewards = new RewardInfo[iCount];
        m_iRewardNum = 0;

        for (i = 0; i < DAY_REWARD; ++i)
        {
            if (JCNetworkManager.Instance.m_iSevenDayRewardCount[iCurDay, i] <= 0 ||
                JCNetworkManager.Instance.m_iSevenDayRewardID[iCurDay, i] <= 0)
            {
                continue;
            }

            m_Rewards[m_iRewardNum] = new RewardInfo();
            m_Rewards[m_iRewardNum].m_TID = JCNetworkManager.Instance.m_iSevenDayRewardID[iCurDay, i];
            m_Rewards[m_iRewardNum].m_Count = JCNetworkManager.Instance.m_iSevenDayRewardCount[iCurDay, i];
            m_iRewardNum++;
        }

        // OnRecvSpecialMissionReward is registered as the callback when AcceptAllUI is added.
        UIManager.Instance().AddUI("AcceptAllUI", OnRecvSpecialMissionReward);
    }
    /// <summary>
    /// Rewards with a count of at least 999 whose item data is a CharacterData are flagged in
    /// bUpgrade; then the title, the help text and all rewards are passed to AcceptAllUI.
    /// </summary>
    public void OnRecvSpecialMissionReward(UIBase pUI, int iSel)
    {
        AcceptAllUI pParent = pUI as AcceptAllUI;
        if (pParent == null)
            return;

        bool[] bUpgrade = new bool[m_iRewardNum];

        for (int i = 0; i < m_iRewardNum; ++i)
        {
            if (m_Rewards[i].m_Count >= 999)
            {
                CharacterData pChar = DataManager.Instance().GetItemData(m_Rewards[i].m_TID) as CharacterData;
                if (pChar != null)
                    bUpgrade[i] = true;
            }
        }

        string strTitle = null;
        string strHelp = null;

        strTitle = DataManager.Instance().GetGameText("ClaimReward");
        strHelp = DataManager.Instance().GetGameText("AcceptRewardInfo");

        pParent.SetRewardAllCount(1, strTitle, strHelp);

        pParent.AddItem(m_Rewards, bUpgrade);
    }


    /// <summary>
    /// iDay is zero-based. With m_iSevenDayGetReward at 3, days 0 to 2 hide DeactiveBack and show
    /// CompleteBack, and days 3 to 6 show DeactiveBack.
    /// </summary>
    public void MakeDayUI(GameObject pObj, int iDay, SevenDayAttendance pAttend, AttendUI pAUI)
    {
        if (iDay < 0 || iDay >= DAYBYWEEK)
            return;

        if (pAttend == null)
            return;

        m_pDayUI[iDay] = null;
        m_pDayUI[iDay] = new DayUI();
        m_pDayUI[iDay].m_pRoot = pObj;

        Transform[] pAllChildren = pObj.GetComponentsInChildren<Transform>(true);

        int i = 0;
        int j = 0;
        for (i = 0; i < pAllChildren.Length; ++i)
        {
            if (pAllChildren[i].name == "DeactiveBack")
            {
                if (iDay >= JCNetworkManager.Instance.m_iSevenDayGetReward)
                {
                    pAllChildren[i].gameObject.SetActive(true);
                }
                else
                {
                    pAllChildren[i].gameObject.SetActive(false);
                }
            }
            else if (pAllChildren[i].name == "CompleteBack")
            {
                if (iDay <= (JCNetworkManager.Instance.m_iSevenDayGetReward - 1))
                {
                    pAllChildren[i].gameObject.SetActive(true);
                }
            }
            else
            {
                for (j = 0; j < DAY_REWARD; ++j)
                {
                    // ItemIcon1 to ItemIcon3 map to slots 0 to 2; an icon whose item ID has no
                    // item data is hidden.
                    if (pAllChildren[i].name == "ItemIcon" + (j + 1))
                    {
                        m_pDayUI[iDay].m_pItems[j] = pAllChildren[i].gameObject;

                        int iTID = JCNetworkManager.Instance.m_iSevenDayRewardID[iDay, j];
                        int iCount = JCNetworkManager.Instance.m_iSevenDayRewardCount[iDay, j];

                        ItemBase pInfo = DataManager.Instance().GetItemData(iTID);

                        if (pInfo != null)
                        {
                            pAUI.SetIconUI(iTID, m_pDayUI[iDay].m_pItems[j], 0, 0, 0, iCount);
                            pAUI.SetTip(m_pDayUI[iDay].m_pItems[j], pInfo.pItemName, pInfo.pItemDescription);
                        }
                        else
                        {
                            m_pDayUI[iDay].m_pItems[j].SetActive(false);
                        }
                    }
                }
            }
        }

        UILabel[] pAllLabel = pObj.GetComponentsInChildren<UILabel>(true);
        for (i = 0; i < pAllLabel.Length; ++i)
        {
            // Each label named Label gets the daily text formatted with the one-based day number;
            // a null text leaves the label unchanged.
            if (pAllLabel[i].name == "Label")
            {
                string strParam = DataManager.Instance().GetGameText("Eventattendance_daily");
                if (strParam != null)
                    pAllLabel[i].text = string.Format(strParam, iDay + 1);
            }
        }

    }


    public bool CloseUI()
    {
        if (m_pParent != null)
        {
            m_pParent.SetActive(false);
        }

        return true;
    }

    /// <summary>
    /// Returns false only after closing on CloseButton or ConfirmButton; any other click returns
    /// true.
    /// </summary>
    public bool OnClick(GameObject gs)
    {
        if (gs.name == "CloseButton" || gs.name == "ConfirmButton")
        {
            CloseUI();
            return false;
        }

        return true;
    }

    public bool Update()
    {
        return true;
    }

    /// <summary>
    /// References for one day's row: its root and one icon object per reward slot.
    /// </summary>
    public class DayUI
    {
        public GameObject m_pRoot;
        public GameObject m_pActive;
        public GameObject[] m_pItems = new GameObject[DAY_REWARD];
    }
}
