/*
 * Shows a guild war popup with one player's leader card and two five-unit teams. Create registers
 * the popup with GuildWarUIManager and scans the hierarchy for "Freind1" and "Freind2" to cache
 * each slot's widgets. Refresh depends on those caches: it fills the guild and user labels, then
 * redraws the leader card and both teams. All data is read from JCNetworkManager's guild war
 * player data, and CloseUI removes the popup from UIManager by name.
 */
using UnityEngine;

public class GuildWarFriendInfoPopupui : UIBase
{
    public static int MAX_SLOT = 2;
    protected UILabel m_pGuildName;
    protected int m_iSelSlot = 0;
    /// <summary>
    /// One row per slot with five columns, filled from buttons named FriendIcon1 to FriendIcon5
    /// (column 0 to 4).
    /// </summary>
    protected UIButton[,] m_pFriendButton = new UIButton[MAX_SLOT,5];
    protected UILabel[] m_pFriendPower = new UILabel[MAX_SLOT];
    protected UISprite[] m_pFriendHpBar = new UISprite[MAX_SLOT];
    /// <summary>
    /// The gauge's x scale when it was cached; RefreshFriend treats it as the full-health width.
    /// </summary>
    protected float[] m_pFriendHpBarWidth = new float[MAX_SLOT];

    protected UISprite[] m_pDisableSprites = new UISprite[MAX_SLOT];
    protected EPlaySlotType m_eSlotType = EPlaySlotType.EPlaySlotType_Stage;
    public override void Create()
    {
        // Release removes what this call adds, so the manager holds the popup only while it
        // exists.
        GuildWarUIManager.Instance().AddGuildSubUI(this);
        base.Create();

        GuildWarPlayerData playerdata = JCNetworkManager.Instance.m_GuildWarPlayerData;
        // With no player data, nothing is cached, and every slot widget stays null.
        if (playerdata == null) return;
        // Passing true also searches inactive children, so slots that start hidden are still
        // found.
        Transform[] rAllChildrens = m_pParent.GetComponentsInChildren<Transform>(true);
        int i = 0;
        for (i = 0; i < rAllChildrens.Length; i++)
        {
            if (rAllChildrens[i].name == "Freind1")
            {
                SetGuildWarFriendUIInfo(rAllChildrens[i].gameObject, 0);
            }
            else if (rAllChildrens[i].name == "Freind2")
            {
                SetGuildWarFriendUIInfo(rAllChildrens[i].gameObject, 1);
            }
        }
    }
    public override void Release()
    {
        GuildWarUIManager.Instance().RemoveGuildSubUI(this);
        base.Release();
    }
    public override void OnClick(GameObject gs)
    {
        // Only the close button is handled; clicks on any other object are ignored.
        if (gs.name == "PopupCloseButton")
        {
            CloseUI();
        }
    }
    public override bool CloseUI()
    {
        // The name must match the one the popup was added under, or nothing is removed.
        UIManager.Instance().RemoveUI("GuildWarFriendInfoPopupUI");
        return true;
    }
    public override bool Update()
    {
        return true;
    }
    public void Refresh()
    {
        // Without a guild war field, the popup keeps whatever it showed before.
        if (JCNetworkManager.Instance.m_pGuildWarField == null) return;
        GuildWarPlayerData playerdata = JCNetworkManager.Instance.m_GuildWarPlayerData;
        if (playerdata == null) return;
        int i = 0;
        int j = 0;
        UILabel[] rAllLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (i = 0; i < rAllLabels.Length; i++)
        {
            if (rAllLabels[i].name == "GuildNameLabel")
            {
                if (JCNetworkManager.Instance.m_pGuildWarField != null && JCNetworkManager.Instance.m_pMyGuild != null)
                    rAllLabels[i].text = JCNetworkManager.Instance.m_pMyGuild.m_GuildName;
            }
            else if (rAllLabels[i].name == "UserLabel" && playerdata != null)
            {
                rAllLabels[i].text = "Lv." + playerdata.m_UserLevel + " " + playerdata.m_NickName;
            }
        }
        UISprite[] rAllSprites = m_pParent.GetComponentsInChildren<UISprite>(true);
        for (i = 0; i < rAllSprites.Length; i++)
        {
            for (j = 0; j < MAX_SLOT; j++)
            {
                // The sprite suffix is one-based, so DisableSprite1 is stored at index 0 and
                // DisableSprite2 at index 1.
                if (rAllSprites[i].name == "DisableSprite" + (j + 1))
                {
                    m_pDisableSprites[j] = rAllSprites[i];
                }
            }
        }

        RefreshLeaderSlot();
        RefreshFriend();
    }
    public void SetGuildWarFriendUIInfo(GameObject pObj, int iSlot)
    {
        if (pObj == null) return;
        int i = 0;
        UILabel[] rAllLabel = pObj.GetComponentsInChildren<UILabel>(true);
        for (i = 0; i < rAllLabel.Length; i++)
        {
            if (rAllLabel[i].name == "PowerLabel")
            {
                m_pFriendPower[iSlot] = rAllLabel[i];
            }
        }
        UIButton[] rAllButtons = pObj.GetComponentsInChildren<UIButton>(true);
        for (i = 0; i < rAllButtons.Length; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                if (rAllButtons[i].name == "FriendIcon" + (j + 1))
                {
                    m_pFriendButton[iSlot,j] = rAllButtons[i];
                    // Each button matches at most one name, so the search stops after the first
                    // hit.
                    break;
                }
            }
        }
        UISprite[] rAllSprites = pObj.GetComponentsInChildren<UISprite>(true);
        for (i = 0; i < rAllSprites.Length; i++)
        {
            if (rAllSprites[i].name == "GuageBar")
            {
                // Once a bar is cached for this slot, later calls keep it, along with the width
                // read the first time.
                if (m_pFriendHpBar[iSlot] != null) continue;
                m_pFriendHpBar[iSlot] = rAllSprites[i];
                // This is read before any rescaling, so it holds the designed full width.
                m_pFriendHpBarWidth[iSlot] = rAllSprites[i].gameObject.transform.localScale.x;
                break;
            }
        }
    }
    public void RefreshLeaderSlot()
    {
        UITexture[] rAllTex = m_pParent.GetComponentsInChildren<UITexture>(true);
        for (int j = 0; j < rAllTex.Length; j++)
        {
            if (rAllTex[j].name == "LeaderItemCard")
            {
                // The card is hidden first and is shown again only when a texture is set.
                rAllTex[j].gameObject.SetActive(false);
                CharacterData pData = DataManager.Instance().GetCharacterData(JCNetworkManager.Instance.m_GuildWarPlayerData.m_LeaderTID);
                if (pData == null) continue;
                // Falls back to 1 when there is no costume TID or the costume lookup fails.
                int costume_display_id = 1;
                if (JCNetworkManager.Instance.m_GuildWarPlayerData.m_LeaderCostumeTID != 0)
                {
                    ItemCostumeData costume_data = DataManager.Instance().GetItemCostumeData(JCNetworkManager.Instance.m_GuildWarPlayerData.m_LeaderCostumeTID);
                    if (costume_data != null)
                        costume_display_id = costume_data.iDisplayID;
                }
                // The icon number is iIconID times 10 plus the display id, padded to four digits;
                // iIconID 12 with display id 1 gives "unit/icon_0121".
                UITextureInfo pInfo = UIManager.Instance().GetUITex("unit/icon_" + string.Format("{0:0000}", pData.iIconID * 10 + costume_display_id));
                if (pInfo != null)
                {
                    rAllTex[j].SetCustomTexture(pInfo);
                    rAllTex[j].gameObject.SetActive(true);
                }
            }
        }
    }
    public void RefreshFriend()
    {
        GuildWarPlayerData playerdata = JCNetworkManager.Instance.m_GuildWarPlayerData;
        DB_CHARACTER_DATA[] rUnits;
        int i = 0;
        int j = 0;

        for (i = 0; i < MAX_SLOT; i++)
        {
            // A matching nickname means the data is the local player's, so the MyTeam arrays are
            // used instead of the Enermy ones.
            if (JCNetworkManager.Instance.GetNickName() == playerdata.m_NickName)
            {
                if (i == 0) rUnits = playerdata.m_MyTeamSlot1;
                else rUnits = playerdata.m_MyTeamSlot2;
            }
            else
            {
                if (i == 0) rUnits = playerdata.m_EnermySlot1;
                else rUnits = playerdata.m_EnermySlot2;
            }
            // These HP and SP arrays come from the Enemy fields whichever unit arrays were chosen
            // above.
            byte[] hps, sps;
            if (i == 0)
            {
                hps = playerdata.m_EnemyHP1;
                sps = playerdata.m_EnemySP1;
            }
            else
            {
                hps = playerdata.m_EnemyHP2;
                sps = playerdata.m_EnemySP2;
            }

            if (m_pFriendPower[i] != null)
                m_pFriendPower[i].text = string.Empty;
            if (m_pFriendPower[i] != null)
            {
                int power = 0;
                int pow = 0;
                for (j = 0; j < 5; j++)
                {
                    // Units with a TID of 0 add no power; two units with powers of 300 and 450
                    // show "750".
                    if (rUnits[j].m_TID == 0) continue;
                    pow = DataManager.Instance().CalcPower(rUnits[j]);
                    power += pow;
                }
                m_pFriendPower[i].text = power.ToString();
            }
            for (j = 0; j < 5; j++)
                SetUnitSlot(m_pFriendButton[i, j].gameObject, rUnits[j], hps[j], sps[j], true);
            
            if (m_pFriendHpBar[i] != null)
            {
                float percent = GetEnemyHPPercent(i);
                // A ratio of zero or less hides the bar instead of shrinking it to zero width.
                if (percent <= 0)
                {
                    m_pFriendHpBar[i].gameObject.SetActive(false);
                }
                else
                {
                    // Only x is scaled: a stored width of 200 and a ratio of 0.3 give an x scale
                    // of 60, and y and z stay as they are.
                    m_pFriendHpBar[i].transform.localScale = new Vector3(m_pFriendHpBarWidth[i] * percent, m_pFriendHpBar[i].transform.localScale.y, m_pFriendHpBar[i].transform.localScale.z);
                }
            }
        }
    }

    /// <summary>
    /// Reads only the Enermy unit arrays and the EnemyHP arrays, whichever team is on screen.
    /// </summary>
    public float GetEnemyHPPercent(int iSlot)
    {
        GuildWarPlayerData playerdata = JCNetworkManager.Instance.m_GuildWarPlayerData;
        byte[] hps;
        DB_CHARACTER_DATA[] rUnits;
        if (iSlot == 0) rUnits = playerdata.m_EnermySlot1;
        else rUnits = playerdata.m_EnermySlot2;

        if (iSlot == 0)
        {
            hps = playerdata.m_EnemyHP1;
        }
        else
        {
            hps = playerdata.m_EnemyHP2;
        }
        int headCount = 0;
        int totalHP = 0;
        for (int i = 0; i < 5; i++)
        {
            CharacterData pData = DataManager.Instance().GetCharacterData(rUnits[i].m_TID);
            // HP counts only for units whose TID resolves to character data.
            if (pData != null)
            {
                totalHP += hps[i];
                headCount++;
            }
        }

        float fRatio = 0.0f;
        if (headCount > 0)
        {
            // The sum is divided by 500 whatever the head count; HP values of 100, 50 and 0 on
            // three valid units give 150 / 500 = 0.3.
            fRatio = (float)((float)totalHP / 500);
        }
        return fRatio;
    }

}
