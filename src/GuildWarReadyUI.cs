using System;
using UnityEngine;

/// <summary>
/// Versus screen shown over the battle before a guild war battle fight starts: the player and leader on
/// one side, the opponent on the other. It takes itself down after SHOW_TIME seconds; while it
/// is up the back key does not offer to leave the battle.
/// </summary>
public class GuildWarReadyUI : UIBase
{
    private const float SHOW_TIME = 3.0f;
    private float m_fStartTime = 0.0f;
    private UILabel m_pMyLabel;
    private UILabel m_pEnemyLabel;
    private GameObject m_pMyIcon;
    private GameObject m_pEnemyIcon;

    public GuildWarReadyUI()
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
        JCItemCharacter pLeader = JCNetworkManager.Instance.FindSlotCharacter(JCNetworkManager.Instance.m_PlayStageType, 0);
        if (pLeader != null && m_pMyIcon != null)
        {
            SetUnitSlot(JCNetworkManager.Instance.m_PlayStageType, m_pMyIcon, pLeader);
        }
        
        m_fStartTime = Time.time;
    }

    private void SetLabel(UILabel pLabel, string strText)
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
