/*
 * Shows up to four buttons for the dungeons in one daily group and hands the chosen dungeon to
 * DungeonStartUI. Create caches and hides the buttons named DungeonButton1–4. SetDailyDungeonList,
 * called with a group index, reveals one button per matching dungeon and fills in the group's
 * title, description and icons. OnClick records the stage and opens or reuses DungeonStartUI, and
 * m_bWait blocks further clicks and closing until DailyDungeonStartUI_Callback passes the dungeon
 * on and closes this screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyDungeonSelUI : UIBase
{
    /// <summary>
    /// True between a dungeon click and the start screen's callback. While it is set, OnClick
    /// ignores input and CloseUI refuses to close.
    /// </summary>
    protected bool m_bWait = false;
    protected static int MAX_DAILYDUNGEON = 4;
    /// <summary>
    /// Slot-aligned with m_pDailyDungeon: button i starts the dungeon stored at index i.
    /// </summary>
    protected UIButton[] m_pButtons = new UIButton[MAX_DAILYDUNGEON];
    protected DungeonInfo[] m_pDailyDungeon = new DungeonInfo[MAX_DAILYDUNGEON];
    public DailyDungeonSelUI()
    {
    }
    public override void Create()
    {
        base.Create();
        if (m_pParent == null)
        {
            return;
        }
        int i = 0;
        int j = 0;

        // Includes inactive children, so buttons that are hidden in the prefab are still found.
        UIButton[] buttonArray = m_pParent.GetComponentsInChildren<UIButton>(true);
        for (j = 0; j < buttonArray.Length; j++)
        {
            for (i = 0; i < MAX_DAILYDUNGEON; i++)
            {
                // Button names are 1-based: "DungeonButton1" fills slot 0.
                if (("DungeonButton" + (i + 1)) == buttonArray[j].name)
                {
                    m_pButtons[i] = buttonArray[j];
                    m_pButtons[i].gameObject.SetActive(false);
                    break;
                }
            }
        }
    }
    public void SetDailyDungeonList(int iGroup)
    {
        int i = 0;
        Dictionary<int, DungeonInfo> DailyDictionary = DataManager.Instance().GetDailyDungeonDic();
        // Slots are filled in the order the dictionary enumerates its values, not by any dungeon
        // index. Matches beyond four are ignored, and buttons for unfilled slots stay hidden from
        // Create.
        foreach (DungeonInfo dungeonInfo in DailyDictionary.Values)
        {
            if (iGroup == dungeonInfo.m_Group)
            {
                m_pButtons[i].gameObject.SetActive(true);
                m_pDailyDungeon[i] = dungeonInfo;
                SetDailyDungeonInfo(m_pButtons[i], dungeonInfo, i + 1);
                i++;
            }
            // Checked after the increment, so the loop stops as soon as the fourth slot is filled.
            if (i >= MAX_DAILYDUNGEON)
            {
                break;
            }
        }
        UILabel[] uiLabel = m_pParent.GetComponentsInChildren<UILabel>(true);
        DungeonGroupInfo Info = DataManager.Instance().GetDailyDungeonGroupInfo(iGroup);
        if (Info != null)
        {
            for (i = 0; i < uiLabel.Length; i++)
            {
                // The title label is the child named "Label" whose parent is named "IconDaily".
                if (uiLabel[i].transform.parent != null && uiLabel[i].transform.parent.name == "IconDaily" && uiLabel[i].name == "Label")
                {
                    uiLabel[i].text = Info.m_Name;
                }
                else if (uiLabel[i].name == "DungeonInfoLabel")
                {
                    uiLabel[i].text = Info.m_EnemyDesc;
                }
            }
        }
        UISprite[] uiSprite = m_pParent.GetComponentsInChildren<UISprite>(true);
        string SpriteName = null;
        for (i = 0; i < uiSprite.Length; i++)
        {
            if (uiSprite[i].transform.parent != null && uiSprite[i].transform.parent.name == "IconDaily" && uiSprite[i].name == "Sprite")
            {
                // Groups 0–4 map to weekday icons, and any other index uses "Icon_Mon". The banner
                // images use a 1-based number, so group 2 shows "Icon_Wed" and "Img_Daily_3".
                switch (iGroup)
                {
                    case 0:
                        {
                            SpriteName = "Icon_Mon";
                            break;
                        }
                    case 1:
                        {
                            SpriteName = "Icon_Tue";
                            break;
                        }
                    case 2:
                        {
                            SpriteName = "Icon_Wed";
                            break;
                        }
                    case 3:
                        {
                            SpriteName = "Icon_Thu";
                            break;
                        }
                    case 4:
                        {
                            SpriteName = "Icon_Fri";
                            break;
                        }
                    default:
                        {
                            SpriteName = "Icon_Mon";
                            break;
                        }
                }
                uiSprite[i].spriteName = SpriteName;
            }
            else if (uiSprite[i].name == "AcitveImg" || uiSprite[i].name == "DeacitveImg")
            {
                uiSprite[i].spriteName = "Img_Daily_" + (iGroup + 1);
            }
        }
    }
    /// <summary>
    /// Runs once DungeonStartUI exists, either as the AddUI callback or directly from OnClick.
    /// m_bWait is cleared first because CloseUI refuses while it is set. The callback then gives
    /// the start screen the selected dungeon and hides DailyDungeonUI.
    /// </summary>
    public void DailyDungeonStartUI_Callback(UIBase pUI, int iSel)
    {
        if (pUI == null)
        {
            return;
        }
        m_bWait = false;
        ((DungeonStartUI)pUI).SetInfo(m_pDailyDungeon[iSel], true);
        DailyDungeonUI DailyDungeonUI = UIManager.Instance().GetUI("DailyDungeonUI") as DailyDungeonUI;
        if (DailyDungeonUI != null)
        {
            DailyDungeonUI.SetActive(false);
        }
        CloseUI();
    }
    /// <summary>
    /// Returns false while waiting for the start screen, leaving this UI open.
    /// </summary>
    public override bool CloseUI()
    {
        if (m_bWait == true)
        {
            return false;
        }
        UIManager.Instance().RemoveUI("DailyDungeonSelUI");
        return true;
    }
    public override void OnClick(GameObject gs)
    {
        if (m_bWait == true)
        {
            return;
        }
        if (gs.name == "CloseButton")
        {
            CloseUI();
        }
        else
        {
            int i = 0;
            for (i = 0; i < MAX_DAILYDUNGEON; i++)
            {
                // Compares the clicked object with each slot's button. The stage is registered
                // before the start screen is created or reused, and either path ends with m_bWait
                // set.
                if (gs == m_pButtons[i].gameObject)
                {
                    DungeonStartUI DungeonStartUI = UIManager.Instance().GetUI("DungeonStartUI") as DungeonStartUI;
                    JCNetworkManager.Instance.SetSelStage(m_pDailyDungeon[i].m_Index);
                    if (DungeonStartUI == null)
                    {
                        UIManager.Instance().AddUI("DungeonStartUI", DailyDungeonStartUI_Callback, i);
                    }
                    else
                    {
                        DungeonStartUI.SetActive(true);
                        DailyDungeonStartUI_Callback(DungeonStartUI, i);
                    }
                    m_bWait = true;
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Sets up one button as locked when the dungeon's required level exceeds the player's level,
    /// and as unlocked otherwise. A locked button is disabled: it hides StageLabel and AcitveImg
    /// and shows LevelLockLabel, LockLabel, DeacitveImg and LevelLockSprite. For example, required
    /// level 20 with player level 15 is locked and shows "LV.20".
    /// </summary>
    public void SetDailyDungeonInfo(UIButton pUI, DungeonInfo pInfo, int iNum)
    {
        if (pUI == null || pInfo == null)
        {
            return;
        }
        if (pInfo.m_UserLevel > JCNetworkManager.Instance.m_UserLevel)
        {
            pUI.EnableButton(false);
        }
        UILabel[] uiLabel = pUI.GetComponentsInChildren<UILabel>(true);
        UISprite[] uiSprite = pUI.GetComponentsInChildren<UISprite>(true);
        int i = 0;
        for (i = 0; i < uiLabel.Length; i++)
        {
            if (uiLabel[i].name == "StageLabel")
            {
                if (pInfo.m_UserLevel <= JCNetworkManager.Instance.m_UserLevel)
                {
                    uiLabel[i].gameObject.SetActive(true);
                    // The stage number is the 1-based slot passed in as iNum.
                    uiLabel[i].text = DataManager.Instance().GetGameText("Weekly_DungeonLevel") + " " + iNum.ToString();
                }
                else
                {
                    uiLabel[i].gameObject.SetActive(false);
                }
            }
            else if (uiLabel[i].name == "LevelLockLabel")
            {
                if (pInfo.m_UserLevel > JCNetworkManager.Instance.m_UserLevel)
                {
                    uiLabel[i].gameObject.SetActive(true);
                    uiLabel[i].text = "LV." + pInfo.m_UserLevel;
                }
                else
                {
                    uiLabel[i].gameObject.SetActive(false);
                }
            }
            else if (uiLabel[i].name == "LockLabel")
            {
                if (pInfo.m_UserLevel > JCNetworkManager.Instance.m_UserLevel)
                {
                    uiLabel[i].gameObject.SetActive(true);
                }
                else
                {
                    uiLabel[i].gameObject.SetActive(false);
                }
            }
        }

        for (i = 0; i < uiSprite.Length; i++)
        {
            if (uiSprite[i].name == "AcitveImg")
            {
                if (pInfo.m_UserLevel > JCNetworkManager.Instance.m_UserLevel)
                {
                    uiSprite[i].gameObject.SetActive(false);
                }
                else
                {
                    uiSprite[i].gameObject.SetActive(true);
                }
            }
            else if (uiSprite[i].name == "DeacitveImg")
            {
                if (pInfo.m_UserLevel > JCNetworkManager.Instance.m_UserLevel)
                {
                    uiSprite[i].gameObject.SetActive(true);
                }
                else
                {
                    uiSprite[i].gameObject.SetActive(false);
                }
            }
            else if (uiSprite[i].name == "LevelLockSprite")
            {
                if (pInfo.m_UserLevel > JCNetworkManager.Instance.m_UserLevel)
                {
                    uiSprite[i].gameObject.SetActive(true);
                }
                else
                {
                    uiSprite[i].gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// No per-frame work; it always reports the UI as still running.
    /// </summary>
    public override bool Update()
    {
        return true;
    }
}
