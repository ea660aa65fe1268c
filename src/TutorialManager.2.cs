using UnityEngine;
using System.Collections.Generic;
using System.IO;

public delegate void TutorialCallback();


public class TBTutorialBase
{
    public TutorialCallback BeginCallback = null;
    public TutorialCallback EndCallback = null;
}

public class TBTutorialNewbie
    : TBTutorialBase
{
    public bool IsSaved = false;
}

public class TBTutorialFirstRandomBox
    : TBTutorialBase
{
}

public class TBTutorialStage0
    : TBTutorialBase
{
    public bool IsSaved = false;
}

public class TBTutorialStage1
    : TBTutorialBase
{
    public bool IsSaved = false;
}

public class TBTutorialStage2
    : TBTutorialBase
{
    public bool IsSaved = false;
}

public class TBTutorialStage3
    : TBTutorialBase
{
    public bool IsSaved = false;
}

public class TBTutorialGetHero
    : TBTutorialBase
{
    public bool IsSaved = false;
}

public class TBTutorialUpgrade
    : TBTutorialBase
{
    public bool IsSaved = false;
}

public class TBTutorialArena
    : TBTutorialBase
{
    public bool IsSaved = false;
}

public class TBTutorialSkill
    : TBTutorialBase
{
    public bool IsSaved = false;
}

public class TBTutorialDungeon
    : TBTutorialBase
{
    public bool IsSaved = false;
}

public class TBTutorialEquip
    : TBTutorialBase
{
    public bool IsSaved = false;
}

public class TBTutorialReinforce
    : TBTutorialBase
{
    public bool IsSaved = false;
}

public class TBTutorialConquest
    : TBTutorialBase
{
    public bool IsSaved = false;
}

public class TBTutorialRaid
    : TBTutorialBase
{
    public bool IsSaved = false;
}

public class TBTutorialEvolve
    : TBTutorialBase
{
    public bool IsSaved = false;
}

public class TBTutorialUseExp
    : TBTutorialBase
{
}

public class TBTutorialUseTime
    : TBTutorialBase
{
    public bool IsSaved = false;
}

public class TBTutorialSkyTower
    : TBTutorialBase
{
    public bool IsSaved = false;
}

public class TBTutorialSeason2
    : TBTutorialBase
{
    public bool IsSaved = false;
}

public class TutorialManager
: MonoBehaviour
{
    public ProcNoviceTutor                  NoviceData = null;
    Dictionary<ETutorialType, TBTutorialBase>  m_TutorialList = new Dictionary<ETutorialType, TBTutorialBase>();
    public bool                             m_bTutorialSkipMode = false;

    GameObject GetTutorialCanvas { get { return GameObject.Find("BottomCanvas"); } }

    static TutorialManager s_Instance = null;
    public static TutorialManager Instance { get { return s_Instance; } }

    void Awake()
    {
        s_Instance = this;
    }
    void SetSaveIsSaved(ETutorialType eType)
    {
        if (m_TutorialList.ContainsKey(eType) == false)
            return;

        switch (eType)
        {
            case ETutorialType.ETutorialType_Newbie:
                (m_TutorialList[ETutorialType.ETutorialType_Newbie] as TBTutorialNewbie).IsSaved = true;
                break;
                
            case ETutorialType.ETutorialType_FirstRandomBox:
                break;

            case ETutorialType.ETutorialType_Stage0:
                (m_TutorialList[ETutorialType.ETutorialType_Stage0] as TBTutorialStage0).IsSaved = true;
                break;

            case ETutorialType.ETutorialType_Stage1:
                (m_TutorialList[ETutorialType.ETutorialType_Stage1] as TBTutorialStage1).IsSaved = true;
                break;

            case ETutorialType.ETutorialType_Stage2:
                (m_TutorialList[ETutorialType.ETutorialType_Stage2] as TBTutorialStage2).IsSaved = true;
                break;

            case ETutorialType.ETutorialType_Stage3:
                (m_TutorialList[ETutorialType.ETutorialType_Stage3] as TBTutorialStage3).IsSaved = true;
                break;

            case ETutorialType.ETutorialType_GetHero:
                (m_TutorialList[ETutorialType.ETutorialType_GetHero] as TBTutorialGetHero).IsSaved = true;
                break;

            case ETutorialType.ETutorialType_Upgrade:
                (m_TutorialList[ETutorialType.ETutorialType_Upgrade] as TBTutorialUpgrade).IsSaved = true;
                break;

            case ETutorialType.ETutorialType_Arena:
                (m_TutorialList[ETutorialType.ETutorialType_Arena] as TBTutorialArena).IsSaved = true;
                break;

            case ETutorialType.ETutorialType_Skill:
                (m_TutorialList[ETutorialType.ETutorialType_Skill] as TBTutorialSkill).IsSaved = true;
                break;

            case ETutorialType.ETutorialType_Dungeon:
                (m_TutorialList[ETutorialType.ETutorialType_Dungeon] as TBTutorialDungeon).IsSaved = true;
                break;

            case ETutorialType.ETutorialType_Equip:
                (m_TutorialList[ETutorialType.ETutorialType_Equip] as TBTutorialEquip).IsSaved = true;
                break;

            case ETutorialType.ETutorialType_Reinforce:
                (m_TutorialList[ETutorialType.ETutorialType_Reinforce] as TBTutorialReinforce).IsSaved = true;
                break;

            case ETutorialType.ETutorialType_Conquest:
                (m_TutorialList[ETutorialType.ETutorialType_Conquest] as TBTutorialConquest).IsSaved = true;
                break;

            case ETutorialType.ETutorialType_Raid:
                (m_TutorialList[ETutorialType.ETutorialType_Raid] as TBTutorialRaid).IsSaved = true;
                break;

            case ETutorialType.ETutorialType_Evolve:
                (m_TutorialList[ETutorialType.ETutorialType_Evolve] as TBTutorialEvolve).IsSaved = true;
                break;

            case ETutorialType.ETutorialType_UseExp:
                break;

            case ETutorialType.ETutorialType_UseTime:
                (m_TutorialList[ETutorialType.ETutorialType_UseTime] as TBTutorialUseTime).IsSaved = true;
                break;
            // 스카이타워
            case ETutorialType.ETutorialType_SkyTower:
                (m_TutorialList[ETutorialType.ETutorialType_SkyTower] as TBTutorialSkyTower).IsSaved = true;
                break;
            case ETutorialType.ETutorialType_Season2:
                (m_TutorialList[ETutorialType.ETutorialType_Season2] as TBTutorialSeason2).IsSaved = true;
                break;
        }
    }
    bool IsSaveIsSaved(ETutorialType eType)
    {
        if (m_TutorialList.ContainsKey(eType) == false)
            return true;

        switch (eType)
        {
            case ETutorialType.ETutorialType_Newbie:
                return (m_TutorialList[ETutorialType.ETutorialType_Newbie] as TBTutorialNewbie).IsSaved;

            case ETutorialType.ETutorialType_FirstRandomBox:
                break;

            case ETutorialType.ETutorialType_Stage0:
                return (m_TutorialList[ETutorialType.ETutorialType_Stage0] as TBTutorialStage0).IsSaved;

            case ETutorialType.ETutorialType_Stage1:
                return (m_TutorialList[ETutorialType.ETutorialType_Stage1] as TBTutorialStage1).IsSaved;

            case ETutorialType.ETutorialType_Stage2:
                return (m_TutorialList[ETutorialType.ETutorialType_Stage2] as TBTutorialStage2).IsSaved;

            case ETutorialType.ETutorialType_Stage3:
                return (m_TutorialList[ETutorialType.ETutorialType_Stage3] as TBTutorialStage3).IsSaved;

            case ETutorialType.ETutorialType_GetHero:
                return (m_TutorialList[ETutorialType.ETutorialType_GetHero] as TBTutorialGetHero).IsSaved;

            case ETutorialType.ETutorialType_Upgrade:
                return (m_TutorialList[ETutorialType.ETutorialType_Upgrade] as TBTutorialUpgrade).IsSaved;

            case ETutorialType.ETutorialType_Arena:
                return (m_TutorialList[ETutorialType.ETutorialType_Arena] as TBTutorialArena).IsSaved;

            case ETutorialType.ETutorialType_Skill:
                return (m_TutorialList[ETutorialType.ETutorialType_Skill] as TBTutorialSkill).IsSaved;

            case ETutorialType.ETutorialType_Dungeon:
                return (m_TutorialList[ETutorialType.ETutorialType_Dungeon] as TBTutorialDungeon).IsSaved;

            case ETutorialType.ETutorialType_Equip:
                return (m_TutorialList[ETutorialType.ETutorialType_Equip] as TBTutorialEquip).IsSaved;

            case ETutorialType.ETutorialType_Reinforce:
                return (m_TutorialList[ETutorialType.ETutorialType_Reinforce] as TBTutorialReinforce).IsSaved;

            case ETutorialType.ETutorialType_Conquest:
                return (m_TutorialList[ETutorialType.ETutorialType_Conquest] as TBTutorialConquest).IsSaved;

            case ETutorialType.ETutorialType_Raid:
                return (m_TutorialList[ETutorialType.ETutorialType_Raid] as TBTutorialRaid).IsSaved;

            case ETutorialType.ETutorialType_Evolve:
                return (m_TutorialList[ETutorialType.ETutorialType_Evolve] as TBTutorialEvolve).IsSaved;

            case ETutorialType.ETutorialType_UseExp:
                break;

            case ETutorialType.ETutorialType_UseTime:
                return (m_TutorialList[ETutorialType.ETutorialType_UseTime] as TBTutorialUseTime).IsSaved;
            // 스카이타워
            case ETutorialType.ETutorialType_SkyTower:
                return (m_TutorialList[ETutorialType.ETutorialType_SkyTower] as TBTutorialSkyTower).IsSaved;
            case ETutorialType.ETutorialType_Season2:
                return (m_TutorialList[ETutorialType.ETutorialType_Season2] as TBTutorialSeason2).IsSaved;
        }
        return true;
    }
    bool IsFileExist(ETutorialType eType)
    {
        if (UserManager.Instance.IsOtherPlatformLogin() == true)
            return false;

        string szPath = Application.persistentDataPath + "/" + CProtocol.GetAccountID() + "/Tutorial" + ((int)eType).ToString() + ".txt";

#if UNITY_WEBPLAYER == true && UNITY_EDITOR == false
		return PlayerPrefs.HasKey(szPath);
#else
        return File.Exists(szPath);
#endif
    }
    void SaveFile(ETutorialType eType)
    {
        if (UserManager.Instance.IsOtherPlatformLogin() == true)
            return;
        if (m_bTutorialSkipMode == true)
            return;

        string szPath = Application.persistentDataPath + "/" + CProtocol.GetAccountID();
        if (!Directory.Exists(szPath))
        {
            Directory.CreateDirectory(szPath);
        }


        szPath = Application.persistentDataPath + "/" + CProtocol.GetAccountID() + "/Tutorial" + ((int)eType).ToString() + ".txt";
#if UNITY_WEBPLAYER == true && UNITY_EDITOR == false
		PlayerPrefs.SetInt(szPath, 0);
#else
        File.Create(szPath).Close();
#endif
    }

    public void UpdateTutorialState(int iCode = (short)eGS_PROTOCAL.E_GS_TUTORIAL)
    {
        eGS_PROTOCAL iProtocol = (eGS_PROTOCAL)(iCode);

        if (iProtocol == eGS_PROTOCAL.E_GS_TUTORIAL)
        {

            return;
        }
    }


    public void RecalcModelLayer()
    {
        ProcBase TownScene = ProcedureManager.Instance.GetCurrentProcedure();
        if (!(TownScene is NewGameTown))
            return;

        NewGameTown pTown = (TownScene as NewGameTown);
        if (pTown.m_pProcedureLayer == null)
            return;

        Transform xTrans = pTown.m_pProcedureLayer.transform;
        for (int i = 0; i < xTrans.childCount; ++i)
        {
            Transform xInTrans = xTrans.GetChild(i);

            if (xInTrans.name == "Tutorial")
            {
                UITutorialWindow pUI = xInTrans.GetComponent<UITutorialWindow>();
                if (pUI != null)
                {
                    pUI.RecalcModelLayer();
                }
            }
        }
    }



    public void WindowOpenCheck(eBaseUIID eUIID)
    {
        if (NoviceData != null)
        {
            if (ProcedureManager.Instance.GetCurrentProcedure() is NewGameTown)
                NoviceData.SetWindowOpenCheck(eUIID);
        }
    }


    #region Tutorial
    public bool CheckTutorial(ETutorialType eType)
    {
        if (IsFileExist(eType) == false)
            return false;

        ProcBase TownScene = ProcedureManager.Instance.GetCurrentProcedure();
        if (!(TownScene is NewGameTown))
            return true;

        NewGameTown pTown = (TownScene as NewGameTown);
        if (pTown.m_pProcedureLayer == null)
            return true;

        Transform xTrans = pTown.m_pProcedureLayer.transform;
        for (int i = 0; i < xTrans.childCount; ++i)
        {
            Transform xInTrans = xTrans.GetChild(i);

            if (xInTrans.name == "Tutorial")
            {
                UITutorialWindow pUI = xInTrans.GetComponent<UITutorialWindow>();
                if (pUI != null)
                {
                    pUI.OnBanner();
                }
            }
        }
        return true;
    }
    bool CheckTutorialEnoughCondition(ETutorialType eType)
    {
        if (m_bTutorialSkipMode == true)
            return false;

        switch (eType)
        {
            case ETutorialType.ETutorialType_Newbie:
                break;

            case ETutorialType.ETutorialType_FirstRandomBox:
                break;

            case ETutorialType.ETutorialType_Stage0:
                break;

            case ETutorialType.ETutorialType_Stage1:
                break;

            case ETutorialType.ETutorialType_Stage2:
                break;

            case ETutorialType.ETutorialType_Stage3:
                break;

            case ETutorialType.ETutorialType_GetHero:
                if (UserManager.Instance.GetUnitNum() >= 2)
                    return false;
                break;

            case ETutorialType.ETutorialType_Upgrade:
                if (UserManager.Instance.GetUserLevel() >= 3)
                    return false;
                break;

            case ETutorialType.ETutorialType_Arena:
                if (UserManager.Instance.GetUserLevel() >= 3)
                    return false;
                break;

            case ETutorialType.ETutorialType_Skill:
                {
                    if (UserManager.Instance.GetSkillDataCount() > 0)
                        return false;

                    ProcBase Proc = ProcedureManager.Instance.GetCurrentProcedure();
                    if (Proc is NewGameTown)
                    {
                        NewGameTown xTown = Proc as NewGameTown;
                        if (UserManager.Instance.GetUnitSortDataCount((int)EUnitSort.UNIT_SORT_MELEE) == 0)
                        {
                            UserManager.Instance.m_SavePlayerData.GetActiveUnitIndex((int)EUnitSort.UNIT_SORT_MELEE, 0);
                            UnitData pUnitInfo = UserManager.Instance.GetUnit(UserManager.Instance.m_ActiveUnitIndex);
                            {
                                xTown.EnableSkillNotice(true);
                            }
                        }
                        else
                        {
                            int iCount = UserManager.Instance.GetUnitSortDataCount((int)EUnitSort.UNIT_SORT_MELEE);
                            for (int iUnit = 0; iUnit < iCount; ++iUnit)
                            {
                                UnitData pUnitInfo = UserManager.Instance.GetUnitSortData((int)EUnitSort.UNIT_SORT_MELEE, iUnit);
                                if (pUnitInfo == null)
                                    continue;

                                if ((pUnitInfo.m_iRace == (int)ERace.Human) ||
                                    (pUnitInfo.m_iRace == (int)ERace.Titan))
                                {
                                    xTown.EnableSkillNotice(true);
                                    return true;
                                }
                            }
                        }
                    }
                }
                break;


            case ETutorialType.ETutorialType_Dungeon:
                break;

            case ETutorialType.ETutorialType_Equip:
                break;

            case ETutorialType.ETutorialType_Reinforce:
                {
                    int iCount = UserManager.Instance.GetItemInfoCount();
                    for (int iUnit = 0; iUnit < iCount; ++iUnit)
                    {
                        ItemData pItemInfo = UserManager.Instance.GetItemInfo(iUnit);
                        if (pItemInfo == null)
                            continue;
                        
                        if (pItemInfo.IsEquipItem() == true)
                        {
                            ProcBase Proc = ProcedureManager.Instance.GetCurrentProcedure();
                            if (Proc is NewGameTown)
                            {
                                NewGameTown xTown = Proc as NewGameTown;
                                xTown.EnableReinforceNotice(true);
                            }
                        }
                        else
                        {
                            ProcBase Proc = ProcedureManager.Instance.GetCurrentProcedure();
                            if (Proc is NewGameTown)
                            {
                                NewGameTown xTown = Proc as NewGameTown;
                                if (xTown != null)
                                    xTown.EnableDetailNotice(true);
                            }
                        }
                            
                    }
                }
                break;

            case ETutorialType.ETutorialType_Conquest:
                break;

            case ETutorialType.ETutorialType_Raid:
                    if (UserManager.Instance.GetUserLevel() >= 3)
                        return false;
                break;

            case ETutorialType.ETutorialType_Evolve:
                {
                    for (int i = 0; i < (int)EUnitSort.UNIT_SORT_MAX; ++i)
                    {
                        int Count = UserManager.Instance.GetUnitSortDataCount((int)i);
                        for (int j = 0; j < Count; ++j)
                        {
                            UnitData pUnitInfo = UserManager.Instance.GetUnitSortData((int)i, j);
                            if (pUnitInfo == null)
                                continue;

                            if ((pUnitInfo.m_iRace == (int)ERace.Human) ||
                                (pUnitInfo.m_iRace == (int)ERace.Titan))
                            {
                                ProcBase Proc = ProcedureManager.Instance.GetCurrentProcedure();
                                if (Proc is NewGameTown)
                                {
                                    CharacterChangeInfoSetData data = ResourceMgr.Instance.GetCharacterChangeInfo(pUnitInfo.m_iTID);
                                    if (data == null)
                                        return false;

                                    NewGameTown xTown = Proc as NewGameTown;

                                    if (data.m_iChangeTID > 0)
                                        xTown.EnableEvolveNotice(true);
                                    else
                                    {
                                        if (pUnitInfo.m_iGrade == (int)eCharacterGrade.eCharacterGrade_6)
                                            xTown.EnableEvolveNotice(true);
                                        else
                                            continue;
                                    }

                                    return true;
                                }
                            }
                        }
                    }
                }
                break;

            case ETutorialType.ETutorialType_UseExp:
                {
                    for (int i = 0; i < (int)EUnitSort.UNIT_SORT_MAX; ++i)
                    {
                        int Count = UserManager.Instance.GetUnitSortDataCount((int)i);
                        for (int j = 0; j < Count; ++j)
                        {
                            UnitData pUnitInfo = UserManager.Instance.GetUnitSortData((int)i, j);
                            if (pUnitInfo == null)
                                continue;
                            
                            if (pUnitInfo.m_iLevel <= 1)
                            {
                                ProcBase Proc = ProcedureManager.Instance.GetCurrentProcedure();
                                if (Proc is NewGameTown)
                                {
                                    NewGameTown xTown = Proc as NewGameTown;
                                    xTown.EnableExpNotice(true);
                                }
                            }
                            else
                            {
                                ProcBase Proc = ProcedureManager.Instance.GetCurrentProcedure();
                                if (Proc is NewGameTown)
                                {
                                    NewGameTown xTown = Proc as NewGameTown;
                                    if (xTown != null)
                                        xTown.EnableDetailNotice(true);
                                }
                            }
                        }
                    }


                }
                break;

            case ETutorialType.ETutorialType_UseTime:
                break;

            case ETutorialType.ETutorialType_SkyTower:
                // 스카이타워 아직 뚫리지 않는 영웅이 존재시 True
                return (UnitTierData.IsNotOpenUnit(UserManager.Instance.GetUserLevel(), MainSceneManager.TowerTierType) != null);
               
            case ETutorialType.ETutorialType_Season2:
                {
					string szGotoTutorial = PlayerPrefs.GetString("Season2TutorialPath");
					if (szGotoTutorial == "NoveltyPopup")
					{
						int iFinderStageSlot = -1;
						for (int i = 0; i < ConfigManager.Instance.GetStageBtnCountInfo(); ++i)
						{
							DungeonListData pData = ConfigManager.Instance.GetStageBtn(i);
							if (pData == null)
								continue;

							SaveStage pStage = MissionManager.Instance.GetStageInfo(pData.m_iTID);
							if (pStage == null)
								continue;

							for (int j = 0; j < pStage.m_akStageSlice.Length; ++j)
							{
								if (pStage.m_akStageSlice[j].m_bClear == false)
								{
									iFinderStageSlot = i;
									break;
								}
							}

							if (iFinderStageSlot != -1)
								break;
						}

						if (iFinderStageSlot > 5)
						{
							PlayerPrefs.SetString("Season2TutorialPath", "Season2Tutorial");
							PlayerPrefs.Save();
							return false;
						}
					}

					return true;
                }
        }
        return true;
    }

    public void ShowTutorialPopup(ETutorialType eType)
    {
        if (CheckTutorialEnoughCondition(eType) == false)
            return;

        ProcBase TownScene = ProcedureManager.Instance.GetCurrentProcedure();
        if (!(TownScene is NewGameTown))
            return;

        NewGameTown pTown = (TownScene as NewGameTown);
        if (pTown.m_pProcedureLayer == null)
            return;

        Transform xTrans = pTown.m_pProcedureLayer.transform;
        for (int i = 0; i < xTrans.childCount; ++i)
        {
            Transform xInTrans = xTrans.GetChild(i);

            if (xInTrans.name == "Tutorial")
            {
                UITutorialWindow pUI = xInTrans.GetComponent<UITutorialWindow>();
                if (pUI != null)
                {
                    if (pUI.m_kUIData == null)
                    {
                        pUI.m_kUIData = ResourceMgr.Instance.GetUIData(eBaseUIID.eBaseUIID_Tutorial);
                        if (pUI.m_kUIData == null)
                        {
                            Debug.LogError("튜토리얼 팝업에 필요한 Data가 없습니다." + eType);
                            return;
                        }
                    }

                    pUI.m_eTutorialType = eType;
                    pUI.m_kUIData.CoWindowOpen();
                }
            }
        }
    }

    public void CreateTutorialMaskObj()
    {
        ProcBase TownScene = ProcedureManager.Instance.GetCurrentProcedure();
        if (!(TownScene is NewGameTown))
            return;

        NewGameTown pTown = (TownScene as NewGameTown);
        if (pTown.m_pProcedureLayer == null)
            return;

        GameObject xGameObject = UIHelper.CreateGameObject(pTown.m_pProcedureLayer, AssetManager.Instance.Load_fx("Tutorial/UI_tutorial_MaskObj", typeof(GameObject)) as GameObject, true, true);
        if (xGameObject == null)
            return;

        var xUIData = xGameObject.GetComponent<FxBase>();
        if (xUIData == null)
            return;

        xUIData.SetMaskAlpha(0.004f);
    }

    public void SetTutorial(ETutorialType eType, TutorialCallback pBeginCallback, TutorialCallback pEndCallback)
    {
        if (m_TutorialList.ContainsKey(eType) == true)
            return;

        TBTutorialBase pTutorial;
        
        switch (eType)
        {
            case ETutorialType.ETutorialType_Newbie:
                pTutorial = new TBTutorialNewbie();

                break;

            case ETutorialType.ETutorialType_FirstRandomBox:
                pTutorial = new TBTutorialFirstRandomBox();
                break;

            case ETutorialType.ETutorialType_Stage0:
                pTutorial = new TBTutorialStage0();
                break;

            case ETutorialType.ETutorialType_Stage1:
                pTutorial = new TBTutorialStage1();
                break;

            case ETutorialType.ETutorialType_Stage2:
                pTutorial = new TBTutorialStage2();
                break;

            case ETutorialType.ETutorialType_Stage3:
                pTutorial = new TBTutorialStage3();
                break;

            case ETutorialType.ETutorialType_GetHero:
                pTutorial = new TBTutorialGetHero();
                break;

            case ETutorialType.ETutorialType_Upgrade:
                pTutorial = new TBTutorialUpgrade();
                break;

            case ETutorialType.ETutorialType_Arena:
                pTutorial = new TBTutorialArena();
                break;

            case ETutorialType.ETutorialType_Skill:
                pTutorial = new TBTutorialSkill();
                break;

            case ETutorialType.ETutorialType_Dungeon:
                pTutorial = new TBTutorialDungeon();
                break;

            case ETutorialType.ETutorialType_Equip:
                pTutorial = new TBTutorialEquip();
                break;

            case ETutorialType.ETutorialType_Reinforce:
                pTutorial = new TBTutorialReinforce();
                break;

            case ETutorialType.ETutorialType_Conquest:
                pTutorial = new TBTutorialConquest();
                break;

            case ETutorialType.ETutorialType_Raid:
                pTutorial = new TBTutorialRaid();
                break;

            case ETutorialType.ETutorialType_Evolve:
                pTutorial = new TBTutorialEvolve();
                break;

            case ETutorialType.ETutorialType_UseExp:
                pTutorial = new TBTutorialUseExp();
                break;

            case ETutorialType.ETutorialType_UseTime:
                pTutorial = new TBTutorialUseTime();
                break;
            // 스카이
            case ETutorialType.ETutorialType_SkyTower:
                pTutorial = new TBTutorialSkyTower();
                break;

            case ETutorialType.ETutorialType_Season2:
                pTutorial = new TBTutorialSeason2();
                break;

            default:
                return;
        }

        pTutorial.BeginCallback = pBeginCallback;
        pTutorial.EndCallback = pEndCallback;

        m_TutorialList.Add(eType, pTutorial);
    }
    public void BeginTutorial(ETutorialType eType)
    {
        if (m_bTutorialSkipMode == true)
            return;
        if (m_TutorialList.ContainsKey(eType) == false)
            return;

        if (m_TutorialList[eType].BeginCallback != null)
            m_TutorialList[eType].BeginCallback();
    }
    public void EndTutorial(ETutorialType eType)
    {
        if (m_bTutorialSkipMode == true)
            return;
        if (m_TutorialList.ContainsKey(eType) == false)
            return;

        SaveFile(eType);
        SetSaveIsSaved(eType);

        if (m_TutorialList[eType].EndCallback != null)
            m_TutorialList[eType].EndCallback();
    }
    public void TutorialAction(ETutorialType eType)
    {
        if (m_bTutorialSkipMode == true)
            return;
        if (m_TutorialList.ContainsKey(eType) == false)
            return;

        SaveFile(eType);
        SetSaveIsSaved(eType);
    }
    public void TutorialClosed(ETutorialType eType)
    {
        if (m_bTutorialSkipMode == true)
            return;
        if (m_TutorialList.ContainsKey(eType) == false)
            return;

        SaveFile(eType);
        SetSaveIsSaved(eType);
    }
    #endregion
}
