using System;
using UnityEngine;

/// <summary>
/// Party screen before a sky tower floor battle. The floor's enemies and rewards come from
/// ModeStart (slot type Conquest); "StartButton" saves a changed party and starts the floor.
/// </summary>
public class ConquestStartUI : PartyStartUI
{
    public ConquestStartUI()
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

        m_pModeStart.Create(m_pParent, this);
        m_pModeStart.SetSlotType(EPlaySlotType.EPlaySlotType_Conquest, false);

        SetActiveTopMenu(false);
    }

    protected override EPlaySlotType GetStartSlotType()
    {
        return EPlaySlotType.EPlaySlotType_Conquest;
    }

    protected override void SendStart()
    {
        m_bWait = true;
        if (m_pModeStart.m_bChangeUnit)
        {
            m_pModeStart.SendChangeSlot(null);
        }
        JCNetworkManager.Instance.SendConquestStartReq(new JCCallbackFunc(OnConquestStart));
    }

    public void OnConquestStart(short sError)
    {
        m_bWait = false;
        if (sError != 0)
        {
            return;
        }

        JCNetworkManager.Instance.m_PlayStageType = EPlaySlotType.EPlaySlotType_Conquest;
        ConquestInfo pInfo = DataManager.Instance().GetConquestInfo(JCNetworkManager.Instance.m_ConquestData.m_ConquestTID);
        LoadingScene pLoading = SceneManager.Instance().GetScene(SceneType.EScene_Loading) as LoadingScene;
        if (pLoading != null && pInfo != null)
        {
            pLoading.SetMapString(pInfo.ConquestMapName);
        }
        SceneManager.Instance().ChangeScene(SceneType.EScene_Game);
    }

    /// <summary>
    /// The tower screen was taken down when this screen opened, so leaving opens it again.
    /// </summary>
    protected override void OnClosed()
    {
        LobbyUI pLobby = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
        if (pLobby != null)
        {
            pLobby.OnClickConquestNew();
        }
    }
}
