/*
 * Shows the target of the current sea search and starts a battle with one of three exploration
 * parties. Create binds buttons and labels by numbered names and hides ExploreUI, which CloseUI
 * later shows and refreshes. SetNowArea stores the area locally and in the shared search data,
 * then Refresh draws the target from m_pExploreSearchData and enables each start button through
 * IsUseAbleParty. A start tap sends the battle request with that party's ship id; OnStartBattle
 * marks the party used and switches to the game scene.
 */
using System;
using UnityEngine;

/// <summary>
/// The enemy ship or pirate found by a sea search, and the player's ship parties that can attack
/// it ("StartButton1".."StartButton3", ship 1..3). A party can fight when its ship is in port,
/// it is not empty and it has not fought this target yet.
/// </summary>
public class SearchStartUI : UIBase
{
    /// <summary>
    /// Party index i maps to play slot EPlaySlotType_Explore1 + i, to StartButton(i+1) and
    /// PowerLabel(i+1), and to m_ExploreShipDesc[i].
    /// </summary>
    private const int PARTY_MAX = 3;
    private int m_iNowArea = 0;
    /// <summary>
    /// Party whose battle request is pending; OnStartBattle reads it to know which party to mark
    /// and which slot to play.
    /// </summary>
    private int m_iBattleParty = -1;
    /// <summary>
    /// While set, OnClick ignores every tap, the close button included.
    /// </summary>
    private bool m_bWait = false;
    private UIButton[] m_pStartButtons = new UIButton[PARTY_MAX];
    private UILabel[] m_pPartyPowerLabels = new UILabel[PARTY_MAX];
    /// <summary>
    /// Six enemy icons: the first ones show defense slots, and icon six can show the friend helper.
    /// </summary>
    private UIButton[] m_pEnemyButtons = new UIButton[6];
    private UILabel m_pUserLabel;
    private UILabel m_pLevelLabel;
    private UILabel m_pAreaLabel;
    private Transform m_pEnemyInfo;
    private Transform m_pPirateInfo;

    public SearchStartUI()
        : base()
    {
    }

    public override void Create()
    {
        base.Create();
        if (m_pParent == null)
        {
            return;
        }

        UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < pButtons.Length; i++)
        {
            for (int j = 0; j < PARTY_MAX; j++)
            {
                // Names are compared to StartButton1..StartButton3, so array slot j holds the
                // button numbered j+1; EnemyIcon and PowerLabel follow the same rule.
                if (pButtons[i].name == "StartButton" + (j + 1))
                {
                    m_pStartButtons[j] = pButtons[i];
                }
            }
            for (int j = 0; j < m_pEnemyButtons.Length; j++)
            {
                if (pButtons[i].name == "EnemyIcon" + (j + 1))
                {
                    m_pEnemyButtons[j] = pButtons[i];
                }
            }
        }

        UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < pLabels.Length; i++)
        {
            if (pLabels[i].name == "UserLabel")
            {
                m_pUserLabel = pLabels[i];
            }
            else if (pLabels[i].name == "LevelLabel")
            {
                m_pLevelLabel = pLabels[i];
            }
            else if (pLabels[i].name == "AreaLabel")
            {
                m_pAreaLabel = pLabels[i];
            }
            for (int j = 0; j < PARTY_MAX; j++)
            {
                if (pLabels[i].name == "PowerLabel" + (j + 1))
                {
                    m_pPartyPowerLabels[j] = pLabels[i];
                }
            }
        }

        Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < pTrans.Length; i++)
        {
            if (pTrans[i].name == "EnemyInfo")
            {
                m_pEnemyInfo = pTrans[i];
            }
            else if (pTrans[i].name == "PirateInfo")
            {
                m_pPirateInfo = pTrans[i];
            }
        }

        // ExploreUI stays hidden while this popup is open.
        ExploreUI pExplore = UIManager.Instance().GetUI("ExploreUI") as ExploreUI;
        if (pExplore != null)
        {
            pExplore.SetActive(false);
        }
    }

    /// <summary>
    /// The area the target was found in (1 or 2). Draws the target and the parties.
    /// </summary>
    public void SetNowArea(int iArea)
    {
        m_iNowArea = iArea;
        // Stored in the shared search data as well as here; Refresh reads only the local copy.
        JCNetworkManager.Instance.m_pExploreSearchData.m_iNowSearchArea = iArea;
        Refresh();
    }

    public void Refresh()
    {
        ExploreSearchData pSearch = JCNetworkManager.Instance.m_pExploreSearchData;
        // eNowSeach picks which info block shows; any other search type hides both.
        bool bEnemy = pSearch.eNowSeach == ExploreSearchData.eSearchType.SearchEnemy;

        if (m_pAreaLabel != null)
        {
            m_pAreaLabel.text = string.Empty + m_iNowArea;
        }
        SetActive(m_pEnemyInfo, bEnemy);
        SetActive(m_pPirateInfo, pSearch.eNowSeach == ExploreSearchData.eSearchType.SearchPirate);

        if (bEnemy)
        {
            if (m_pUserLabel != null)
            {
                m_pUserLabel.text = pSearch.m_NickName;
            }
            if (m_pLevelLabel != null)
            {
                m_pLevelLabel.text = string.Empty + pSearch.m_Level;
            }
        }

        for (int i = 0; i < m_pEnemyButtons.Length; i++)
        {
            if (m_pEnemyButtons[i] == null)
            {
                continue;
            }
            // For an enemy, icon i shows defense slot i with HP and SP at the same index; with
            // three defense slots, icons 1 to 3 show them, 4 and 5 hide, and 6 shows the friend
            // helper.
            if (bEnemy && pSearch.m_DefenseSlot != null && i < pSearch.m_DefenseSlot.Length)
            {
                SetUnitSlot(m_pEnemyButtons[i].gameObject, pSearch.m_DefenseSlot[i], pSearch.m_PirateHP[i], pSearch.m_PirateSP[i], true);
            }
            else if (bEnemy && i == 5)
            {
                SetUnitSlot(m_pEnemyButtons[i].gameObject, pSearch.m_FriendHelpSlot, pSearch.m_PirateHP[i], pSearch.m_PirateSP[i], true);
            }
            else
            {
                // A pirate search hides every enemy icon.
                SetActive(m_pEnemyButtons[i], false);
            }
        }

        for (int i = 0; i < PARTY_MAX; i++)
        {
            if (m_pStartButtons[i] != null)
            {
                // Enabled only when IsUseAbleParty returns the button.
                SetEnabled(m_pStartButtons[i], IsUseAbleParty(i) != null, true);
            }
            if (m_pPartyPowerLabels[i] != null)
            {
                // Power is shown for every party, including ones that cannot fight now.
                m_pPartyPowerLabels[i].text = string.Empty + GetPartyPower(EPlaySlotType.EPlaySlotType_Explore1 + i);
            }
        }
    }

    private int GetPartyPower(EPlaySlotType eSlot)
    {
        int iPower = 0;
        // Sums CalcPower over the slots that hold a character; null slots add nothing, so an empty
        // party shows 0.
        int iCount = JCNetworkManager.Instance.GetSlotCount(eSlot);
        for (int i = 0; i < iCount; i++)
        {
            JCItemCharacter pChar = JCNetworkManager.Instance.FindSlotCharacter(eSlot, i);
            if (pChar != null)
            {
                iPower += DataManager.Instance().CalcPower(pChar);
            }
        }
        return iPower;
    }

    /// <summary>
    /// The start button of party iParty (0..2) when that party can fight now, else null.
    /// </summary>
    public UIButton IsUseAbleParty(int iParty)
    {
        // Checks run in order: a valid index with a bound button, a ship with a non-zero id in the
        // Ready state, the party not yet marked used, and a non-empty play slot; the first failure
        // returns null.
        if (iParty < 0 || iParty >= PARTY_MAX || m_pStartButtons[iParty] == null)
        {
            return null;
        }
        ExploreMyData pMy = JCNetworkManager.Instance.m_pExploreMyData;
        MyShipData pShip = pMy.m_ExploreShipDesc[iParty];
        if (pShip == null || pShip.m_ShipUID == 0 || pShip.m_ShipState != (int)ExploreShipStatus.ExploreShipStatus_Ready)
        {
            return null;
        }
        if (pMy.m_bExploreUseParty[iParty])
        {
            return null;
        }
        if (JCNetworkManager.Instance.IsAllEmptyPlaySlot(EPlaySlotType.EPlaySlotType_Explore1 + iParty))
        {
            return null;
        }
        return m_pStartButtons[iParty];
    }

    public override void OnClick(GameObject gs)
    {
        if (m_bWait)
        {
            return;
        }

        if (gs.name == "CloseButton")
        {
            CloseUI();
            return;
        }

        for (int i = 0; i < PARTY_MAX; i++)
        {
            if (m_pStartButtons[i] != null && gs == m_pStartButtons[i].gameObject)
            {
                // Rechecked at tap time, since the button's enabled state only reflects the last
                // Refresh.
                if (IsUseAbleParty(i) == null)
                {
                    return;
                }
                m_bWait = true;
                m_iBattleParty = i;
                // The request carries the party's ship id, not the party index.
                JCNetworkManager.Instance.SendExploreStartBattleReq(new JCCallbackFunc(OnStartBattle), JCNetworkManager.Instance.m_pExploreMyData.m_ExploreShipDesc[i].m_ShipUID);
                return;
            }
        }
    }

    public void OnStartBattle(short sError)
    {
        m_bWait = false;
        if (sError != 0)
        {
            // On an error the parties are redrawn so another one can be tried.
            Refresh();
            return;
        }

        // Marking the party used makes IsUseAbleParty reject it from now on; its explore slot is
        // recorded as the play stage type before the scene changes.
        JCNetworkManager.Instance.m_pExploreMyData.m_bExploreUseParty[m_iBattleParty] = true;
        JCNetworkManager.Instance.m_PlayStageType = EPlaySlotType.EPlaySlotType_Explore1 + m_iBattleParty;
        SceneManager.Instance().ChangeScene(SceneType.EScene_Game);
    }

    public override bool CloseUI()
    {
        UIManager.Instance().RemoveUI("SearchStartUI");
        // The search popup is removed too, then ExploreUI is shown and redrawn.
        UIManager.Instance().RemoveUI("SearchPopupUI");
        ExploreUI pExplore = UIManager.Instance().GetUI("ExploreUI") as ExploreUI;
        if (pExplore != null)
        {
            pExplore.SetActive(true);
            pExplore.Refresh();
        }
        return false;
    }
}
