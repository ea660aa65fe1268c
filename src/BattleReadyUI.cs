using System;
using UnityEngine;

/// <summary>
/// Base of the versus screens shown over the battle before a fight with another player starts
/// (arena, world arena, guild war): the player and leader on one side, the opponent on the
/// other. It takes itself down after SHOW_TIME seconds; while it is up the back key does not
/// offer to leave the battle.
/// </summary>
public class BattleReadyUI : UIBase
{
    private const float SHOW_TIME = 3.0f;
    private float m_fStartTime = 0.0f;
    private UILabel m_pMyLabel;
    private UILabel m_pEnemyLabel;
    private GameObject m_pMyIcon;
    private GameObject m_pEnemyIcon;

    public BattleReadyUI()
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

        UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < pLabels.Length; i++)
        {
            if (pLabels[i].name == "MyLabel")
            {
                m_pMyLabel = pLabels[i];
            }
            else if (pLabels[i].name == "EnemyLabel")
            {
                m_pEnemyLabel = pLabels[i];
            }
        }

        Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < pTrans.Length; i++)
        {
            if (pTrans[i].name == "MyIcon")
            {
                m_pMyIcon = pTrans[i].gameObject;
            }
            else if (pTrans[i].name == "EnemyIcon")
            {
                m_pEnemyIcon = pTrans[i].gameObject;
            }
        }

        SetLabel(m_pMyLabel, JCNetworkManager.Instance.GetNickName());
        EPlaySlotType eSlotType = GetSlotType();
        JCItemCharacter pLeader = JCNetworkManager.Instance.FindSlotCharacter(eSlotType, 0);
        if (pLeader != null && m_pMyIcon != null)
        {
            SetUnitSlot(eSlotType, m_pMyIcon, pLeader);
        }
        SetEnemy(m_pEnemyLabel, m_pEnemyIcon);

        m_fStartTime = Time.time;
    }

    /// <summary>
    /// The party slot the player's leader is taken from.
    /// </summary>
    protected virtual EPlaySlotType GetSlotType()
    {
        return JCNetworkManager.Instance.m_PlayStageType;
    }

    /// <summary>
    /// The opponent's level, name and leader, where the mode knows them.
    /// </summary>
    protected virtual void SetEnemy(UILabel pEnemyLabel, GameObject pEnemyIcon)
    {
    }

    protected void SetLabel(UILabel pLabel, string strText)
    {
        if (pLabel != null)
        {
            pLabel.text = strText;
        }
    }

    public override bool Update()
    {
        if (Time.time - m_fStartTime >= SHOW_TIME)
        {
            UIManager.Instance().RemoveUI(m_strUIPanelName);
            return false;
        }
        return true;
    }

    public override bool CloseUI()
    {
        return true;
    }
}
