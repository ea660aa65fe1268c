/*
 * Runs the game-server session and exposes cached player, inventory and stage-progress state to
 * the rest of the client. A login starts in SendPlayerLoginReq, which connects the socket.
 * OnConnect then sends the login packet with OnLogin as its reply handler. OnResult and OnClose
 * decide whether to retry on their own, show ServerReconnectUI or open an error popup. OnWait and
 * OnClose share m_InputLockCount to lock and unlock UI input around pending requests. Stage
 * scores, play counts and reset counts live in m_StageData, one row per hundred stage IDs.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public partial class JCNetworkManager : JCNetworkSocket
{

  /// <summary>
  /// Runs after the socket connects and builds the login request from the tokens that
  /// SetAccountToken and SetAccessToken stored. The reply arrives later through OnLogin, not here;
  /// base.OnConnect runs only after the send is queued.
  /// </summary>
  public override void OnConnect()
  {
    JPPacketPlayerLoginReq jpPacketPlayerLoginReq = new JPPacketPlayerLoginReq();
    jpPacketPlayerLoginReq.m_AccountToken = this.m_AccountToken;
    jpPacketPlayerLoginReq.m_AccessToken = this.m_AccessToken;
    jpPacketPlayerLoginReq.m_ServiceType = (byte)EServiceType.EServiceType_Line;
    jpPacketPlayerLoginReq.m_Country = LineManager.Instance().m_sCountryCode;
    // Only Android and iPhone players set the device type, to 5, and overwrite m_DeviceID; other
    // platforms keep the packet's default device type.
    if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
    {
      jpPacketPlayerLoginReq.m_DeviceType = 5;
      jpPacketPlayerLoginReq.m_DeviceType = 5;
      this.m_DeviceID = "android";
    }
    DataManager.Log("SendPlayerLoginReq() " + jpPacketPlayerLoginReq.m_DeviceType + ", " + jpPacketPlayerLoginReq.m_ServiceType + ", " + jpPacketPlayerLoginReq.m_DeviceID + ", " + jpPacketPlayerLoginReq.m_Country);
    this.Send(new JCCallbackFunc(this.OnLogin), jpPacketPlayerLoginReq, true);
    base.OnConnect();
  }

  /// <summary>
  /// Receives the server's login error code, where 0 is success.
  /// </summary>
  public void OnLogin(short Error)
  {
    // Set before the code is checked, so it records that a login reply arrived whether or not it
    // succeeded.
    this.m_bIsLoginSuccess = true;
    // Tells LoginUI if it is open; the false return for a closed LoginUI is ignored here.
    this.OnLoingToUI(Error);
    if (Error != 0)
    {
      // These codes return without closing because OnResult handles each of them with its own
      // popup or ServerReconnectUI. Any other nonzero code closes the socket and leads into
      // OnClose, while success runs the reconnect callback.
      if (Error == (short)EErrorType.EErrorType_Packet || Error == (short)EErrorType.EErrorType_ServerShutdown || (Error == (short)EErrorType.EErrorType_LoginDuplication || Error == (short)EErrorType.EErrorType_AccountBlock) || (Error == (short)EErrorType.EErrorType_Player || Error == (short)EErrorType.EErrorType_ServiceVersion))
        return;
      this.Close();
    }
    else
      this.ReconnectFuncCall();
  }

  /// <summary>
  /// Handles every socket close: it tears down ContinueUI and the input lock, then either stops,
  /// retries on its own or asks the user.
  /// </summary>
  public override void OnClose()
  {
    ContinueUI continueUi = UIManager.Instance().GetUI("ContinueUI") as ContinueUI;
    if (continueUi != null)
      continueUi.Stop();
    // The counter is reset and input re-enabled so that a drop while requests were pending cannot
    // leave the screen locked.
    this.m_InputLockCount = 0;
    UIManager.Instance().SetUIInteractiveEnable(true, true);
    base.OnClose();
    // m_bTerminate marks an intended close, so no retry follows; SendPlayerLoginReq clears it
    // again.
    if (this.m_bTerminate)
      return;
    // Below the shared limit m_iAutoTryingCount, Reconnect(true) logs in again at once. At or
    // above it the user is asked through ServerReconnectUI, which OnResult forces by setting the
    // count to the limit.
    if (this.m_iTryingConnectCount >= JCNetworkSocket.m_iAutoTryingCount)
    {
      // This key is what GetErrorMessage hands to the reconnect UI.
      this.m_ErrorMessage = "GameServerRetry";
      UIManager.Instance().AddUI("ServerReconnectUI", new UICallback(this.CallBakReconnectUI), 0);
    }
    else
      this.Reconnect(true);
  }

  /// <summary>
  /// Creation callback for ServerReconnectUI; any other UI type passed in is ignored.
  /// </summary>
  public void CallBakReconnectUI(UIBase pUi, int nSel)
  {
    ServerReconnectUI serverReconnectUi = pUi as ServerReconnectUI;
    if (serverReconnectUi == null)
      return;
    serverReconnectUi.SetCurNetworkManager(false);
  }

  public string GetErrorMessage()
  {
    return this.m_ErrorMessage;
  }

  public void ClearErrorMsg()
  {
    // Emptying the message lets the next session-ending error in OnResult fill in its own name,
    // because OnResult only writes the message when it is null or empty.
    this.m_ErrorMessage = string.Empty;
  }

  /// <summary>
  /// Keeps a count of outstanding waits: true increments it and locks input, and false decrements
  /// it and unlocks once the count reaches zero or less.
  /// </summary>
  public override void OnWait(bool Flag)
  {
    if (Flag)
    {
      // A true call in any other socket state is not counted, but its matching false still
      // decrements, so the count can go negative; the <= 0 test below still unlocks in that case.
      if (this.GetSocketState() == ESocketState.Connect || this.GetSocketState() == ESocketState.Update)
      {
        ++this.m_InputLockCount;
        // While ServerReconnectUI is open the counter still rises, but interaction is left
        // unchanged.
        if (UIManager.Instance().GetUI("ServerReconnectUI") == null)
          UIManager.Instance().SetUIInteractiveEnable(false, true);
      }
    }
    else
    {
      --this.m_InputLockCount;
      if (this.m_InputLockCount <= 0)
        UIManager.Instance().SetUIInteractiveEnable(true, true);
    }
    base.OnWait(Flag);
  }

  /// <summary>
  /// Popup callback for the closed guild war message. It acts only on OK and only when GuildUI is
  /// open, returning to the guild screen through GuildWarUIManager.
  /// </summary>
  public void PopupCallBack_EErrorType_CloseThisGuildWar(bool bOK)
  {
    if (!bOK)
      return;
    GuildUI guildUi = UIManager.Instance().GetUI("GuildUI") as GuildUI;
    if (guildUi == null)
      return;
    GuildWarUIManager.Instance().BackGuildUI();
  }

  /// <summary>
  /// Central handler for request result codes. Some cases return early and skip base.OnResult; the
  /// rest break and reach it.
  /// </summary>
  public override void OnResult(short Error)
  {
    // Any error stops a running ContinueUI before the code is handled.
    if (Error != 0)
    {
      ContinueUI continueUi = UIManager.Instance().GetUI("ContinueUI") as ContinueUI;
      if (continueUi != null)
        continueUi.Stop();
    }
    switch (Error)
    {
      // A service version mismatch opens an OK/Cancel app-update popup and returns without calling
      // base.OnResult.
      case (short)EErrorType.EErrorType_ServiceVersion:
        UIManager.Instance().OpenPopup(new PopupCallBack(JCNetworkSocket.AppUpdateFunc), null, DataManager.Instance().GetGameText("AppUpdate_Req"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0, string.Empty);
        return;
      case 0:
        break;
      case (short)EErrorType.EErrorType_Packet:
      case (short)EErrorType.EErrorType_ServerShutdown:
      case (short)EErrorType.EErrorType_LoginDuplication:
      case (short)EErrorType.EErrorType_AccountBlock:
      case (short)EErrorType.EErrorType_Player:
        // An existing message is kept; otherwise the enum name, for example
        // "EErrorType_AccountBlock", becomes the message.
        if (string.IsNullOrEmpty(this.m_ErrorMessage))
          this.m_ErrorMessage = ((EErrorType) Error).ToString();
        // A duplicate login also logs the account out of the platform session.
        if (Error == (short)EErrorType.EErrorType_LoginDuplication)
          LineManager.Instance().Logout(null);
        // Pinning the retry count to the limit makes any following OnClose show ServerReconnectUI
        // instead of retrying by itself.
        this.m_iTryingConnectCount = JCNetworkSocket.m_iAutoTryingCount;
        UIManager.Instance().AddUI("ServerReconnectUI", new UICallback(this.CallBakReconnectUI), 0);
        break;
      // Ignored with no popup, but base.OnResult still runs.
      case (short)EErrorType.EErrorType_NotHaveGuildInvitation:
        break;
      case (short)EErrorType.EErrorType_CloseThisGuildWar:
        // The enum name is used as the game-text key; when no text exists the raw name is shown.
        // The method returns before base.OnResult.
        string strGuildWarKey = ((EErrorType) Error).ToString();
        string strGuildWarText = DataManager.Instance().GetGameText(strGuildWarKey);
        if (string.IsNullOrEmpty(strGuildWarText))
          strGuildWarText = strGuildWarKey;
        UIManager.Instance().OpenPopup(new PopupCallBack(this.PopupCallBack_EErrorType_CloseThisGuildWar), null, strGuildWarText, ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
        return;
      default:
        // VIP level shortage breaks out with no popup.
        if (Error == (short)EErrorType.EErrorType_VIPLevelShortage)
          break;
        // Player-max on the login scene also notifies LoginUI with code 10, in addition to the
        // popup below.
        if (Error == (short)EErrorType.EErrorType_PlayerMax && SceneManager.Instance().IsNowScene(SceneType.EScene_Login))
          this.OnLoingToUI(10);
        // Input is unlocked so the OK popup can be pressed even if waits are still counted.
        this.m_InputLockCount = 0;
        UIManager.Instance().SetUIInteractiveEnable(true, true);
        // Same text lookup as above: for instance, EErrorType_PlayerMax looks up
        // "EErrorType_PlayerMax" and falls back to that string.
        string strErrorKey = ((EErrorType) Error).ToString();
        string strErrorText = DataManager.Instance().GetGameText(strErrorKey);
        if (string.IsNullOrEmpty(strErrorText))
          strErrorText = strErrorKey;
        UIManager.Instance().OpenPopup(null, null, strErrorText, ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
        break;
    }
    base.OnResult(Error);
  }

  /// <summary>
  /// Returns true only when LoginUI is open and has been told the code.
  /// </summary>
  public bool OnLoingToUI(short sError)
  {
    LoginUI loginUi = UIManager.Instance().GetUI("LoginUI") as LoginUI;
    if (loginUi == null)
      return false;
    loginUi.OnLogin(sError);
    return true;
  }

  /// <summary>
  /// Popup-style callback. true runs the full login again: connect, then OnConnect sends the
  /// packet.
  /// </summary>
  public void Reconnect(bool bOK)
  {
    if (bOK)
    {
      this.SendPlayerLoginReq();
    }
    else
    {
      // On refusal, the login scene hands code 10 to LoginUI; any other scene pauses logging and
      // quits the application.
      if (SceneManager.Instance().IsNowScene(SceneType.EScene_Login))
      {
        this.OnLoingToUI(10);
      }
      else
      {
        LogManager.Pause();
        Application.Quit();
      }
    }
  }

  /// <summary>
  /// Quits whatever bOK is; the bool matches the popup callback signature.
  /// </summary>
  public void AppQuit(bool bOK)
  {
    LogManager.Pause();
    Application.Quit();
  }

  /// <summary>
  /// Switches scenes whatever bOK is.
  /// </summary>
  public void ChangeCIScene(bool bOK)
  {
    SceneManager.ChangeCIScene();
  }

  public void SetAccountToken(string token)
  {
    this.m_AccountToken = token;
  }

  public void SetAccessToken(string token)
  {
    this.m_AccessToken = token;
  }

  public void SelectServer(ConnectServerInfo info)
  {
    this.m_ServerIP = info.strIP;
    // TryParse writes 0 to m_ServerPort when the port string is not a number, so "7000" gives 7000
    // and "abc" gives 0.
    int.TryParse(info.strPort, out this.m_ServerPort);
    // Also copies the server code and name onto the object GetMyInfo returns; SendPlayerLoginReq
    // later writes strName on that object again.
    ConnectServerInfo myInfo = DataManager.Instance().GetMyInfo();
    myInfo.strServerCode = info.strServerCode;
    myInfo.strName = info.strName;
  }

  public string GetLoginServerIP()
  {
    return this.m_ServerIP;
  }

  public int GetLoginServerPort()
  {
    return this.m_ServerPort;
  }

  public string GetAccountID()
  {
    return this.m_AccountID;
  }

  public string GetPlatformUserID()
  {
    return this.m_PlatformUserID;
  }

  public string GetNickName()
  {
    return this.m_NickName;
  }

  public bool CheckNickName()
  {
    // False for both a null and an empty nickname.
    if (this.m_NickName == null)
      return false;
    return this.m_NickName.Length > 0;
  }

  public int GetGamePointRechargeCount()
  {
    return this.m_GamePointRechargeCount;
  }

  /// <summary>
  /// Recharge and point limits come from the VIP table row for the current VIP level, read at the
  /// benefit's enum index, and are 0 when that level has no row.
  /// </summary>
  public int GetGamePointRechargeCountMax()
  {
    VIPExpData vipExpData = DataManager.Instance().GetVIPExpData(this.m_VIPLevel);
    if (vipExpData == null)
      return 0;
    return vipExpData.Benefit[(int)EVIPBenefitType.EVIPBenefitType_GamePointRecharge];
  }

  public int GetEnergy()
  {
    return this.m_Energy;
  }

  public int GetEnergyMax()
  {
    // The energy cap comes from the user-level table instead of the VIP table, and is also 0 when
    // the row is missing.
    UserExpData userExpData = DataManager.Instance().GetUserExpData(this.m_UserLevel);
    if (userExpData == null)
      return 0;
    return userExpData.Benefit[(int)EUserBenefitType.EUserBenefitType_Energy];
  }

  public long GetEnergyTime()
  {
    return this.m_EnergyRecoveryTime;
  }

  public int GetEnergyRechargeCount()
  {
    return this.m_EnergyRechargeCount;
  }

  public int GetEnergyRechargeCountMax()
  {
    VIPExpData vipExpData = DataManager.Instance().GetVIPExpData(this.m_VIPLevel);
    if (vipExpData == null)
      return 0;
    return vipExpData.Benefit[(int)EVIPBenefitType.EVIPBenefitType_EnergyRecharge];
  }

  public int GetSkillPoint()
  {
    return this.m_SkillPoint;
  }

  public int GetSkillPointMax()
  {
    VIPExpData vipExpData = DataManager.Instance().GetVIPExpData(this.m_VIPLevel);
    if (vipExpData == null)
      return 0;
    return vipExpData.Benefit[(int)EVIPBenefitType.EVIPBenefitType_SkillPointMax];
  }

  public long GetSkillPointTime()
  {
    return this.m_SkillPointRecoveryTime;
  }

  public int GetSkillPointRechargeCount()
  {
    return this.m_SkillPointRechargeCount;
  }

  public int GetSkillPointRechargeCountMax()
  {
    VIPExpData vipExpData = DataManager.Instance().GetVIPExpData(this.m_VIPLevel);
    if (vipExpData == null)
      return 0;
    return vipExpData.Benefit[(int)EVIPBenefitType.EVIPBenefitType_SkillPointRecharge];
  }

  public int GetEXP()
  {
    return this.m_UserEXP;
  }

  /// <summary>
  /// Size of the EXP band for the current level, from the previous threshold to the next one.
  /// </summary>
  public int GetNextLevelExp()
  {
    return this.m_iNextLVEXP - this.m_iBeforeLVEXP;
  }

  /// <summary>
  /// EXP earned inside the current band, which works out to m_UserEXP - m_iBeforeLVEXP. For
  /// example, thresholds 100 and 250 with 180 EXP give a band of 150 and 150 - 70 = 80.
  /// </summary>
  public int GetNowLevelExp()
  {
    int iLevelExp = this.m_iNextLVEXP - this.m_iBeforeLVEXP;
    return iLevelExp - (this.m_iNextLVEXP - this.m_UserEXP);
  }

  /// <summary>
  /// Gives 0 while the thresholds are unset and 1 for a zero-width band; otherwise the band
  /// progress, such as 80 / 150 ≈ 0.53. The ratio is not clamped, so EXP outside the thresholds
  /// gives a value below 0 or above 1.
  /// </summary>
  public float GetEXPPercent()
  {
    if (this.m_iNextLVEXP <= 0 || this.m_iBeforeLVEXP < 0)
      return 0.0f;
    float fLevelExp = this.m_iNextLVEXP - this.m_iBeforeLVEXP;
    if ((double) fLevelExp == 0.0)
      return 1f;
    float fNowExp = (float) ((double) fLevelExp - (this.m_iNextLVEXP - this.m_UserEXP));
    return fNowExp / fLevelExp;
  }

  public int GetLV()
  {
    return this.m_UserLevel;
  }

  public int GetItemMaterialCount()
  {
    return this.m_ItemMaterialDic.Count;
  }

  public int GetCharacterCount()
  {
    return this.m_ItemCharacterDic.Count;
  }

  public int GetEquipItemCount()
  {
    return this.m_ItemEquipmentDic.Count;
  }

  /// <summary>
  /// These getters return the live dictionaries themselves, so callers that change them change the
  /// manager's inventory.
  /// </summary>
  public Dictionary<int, JCItemCharacter> GetItemCharacterDic()
  {
    return this.m_ItemCharacterDic;
  }

  public Dictionary<int, JCItemMaterial> GetItemMaterialDic()
  {
    return this.m_ItemMaterialDic;
  }

  public Dictionary<int, JCItemEquip> GetEquipItemMaterialDic()
  {
    return this.m_ItemEquipmentDic;
  }

  /// <summary>
  /// Positional access walks Values in enumeration order until it reaches Index. A loop over
  /// 0..Count-1 therefore costs quadratic time, and the order is whatever the dictionary yields.
  /// </summary>
  public JCItemCharacter GetCharacterItemByCount(int Index)
  {
    if (Index < 0 || Index >= this.m_ItemCharacterDic.Count)
      return null;
    int iPos = 0;
    using (Dictionary<int, JCItemCharacter>.ValueCollection.Enumerator enumerator = this.m_ItemCharacterDic.Values.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        JCItemCharacter current = enumerator.Current;
        if (iPos == Index)
          return current;
        ++iPos;
      }
    }
    return null;
  }

  /// <summary>
  /// Searches values by m_TID instead of looking up a key, and returns the first match or null.
  /// </summary>
  public JCItemCharacter GetCharacterItemTID(int TID)
  {
    using (Dictionary<int, JCItemCharacter>.ValueCollection.Enumerator enumerator = this.m_ItemCharacterDic.Values.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        JCItemCharacter current = enumerator.Current;
        if (current.m_TID == TID)
          return current;
      }
    }
    return null;
  }

  public JCItemMaterial GetMaterialItemByCount(int Index)
  {
    if (Index < 0 || Index >= this.m_ItemMaterialDic.Count)
      return null;
    int iPos = 0;
    using (Dictionary<int, JCItemMaterial>.ValueCollection.Enumerator enumerator = this.m_ItemMaterialDic.Values.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        JCItemMaterial current = enumerator.Current;
        if (iPos == Index)
          return current;
        ++iPos;
      }
    }
    return null;
  }

  public JCItemEquip GetEquipItemByCount(int Index)
  {
    if (Index < 0 || Index >= this.m_ItemEquipmentDic.Count)
      return null;
    int iPos = 0;
    using (Dictionary<int, JCItemEquip>.ValueCollection.Enumerator enumerator = this.m_ItemEquipmentDic.Values.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        JCItemEquip current = enumerator.Current;
        if (iPos == Index)
          return current;
        ++iPos;
      }
    }
    return null;
  }

  public JCItemMaterial GetItemMaterialInfo(int iID)
  {
    JCItemMaterial jcItemMaterial;
    // All three lookups return null for a missing key rather than throwing.
    if (!this.m_ItemMaterialDic.TryGetValue(iID, out jcItemMaterial))
      return null;
    return jcItemMaterial;
  }

  public JCItemEquip GetEquipItemInfo(int UID)
  {
    JCItemEquip jcItemEquip;
    if (this.m_ItemEquipmentDic.TryGetValue(UID, out jcItemEquip))
      return jcItemEquip;
    return null;
  }

  public JCItemCharacter GetItemCData(int Key)
  {
    JCItemCharacter jcItemCharacter = null;
    if (!this.m_ItemCharacterDic.TryGetValue(Key, out jcItemCharacter))
      return null;
    return jcItemCharacter;
  }

  public int GetUnEquipmentTicketCount()
  {
    // Counts the unequip ticket as a material item, or returns 0 when none is held.
    JCItemMaterial itemMaterialInfo = JCNetworkManager.Instance.GetItemMaterialInfo(DataManager.Instance().GetUnEquipmentTicketID());
    if (itemMaterialInfo != null)
      return itemMaterialInfo.m_Count;
    return 0;
  }

  public int GetSelStage()
  {
    return this.m_StageID;
  }

  public void SetSelStage(int StageID)
  {
    // The ID is stored as a short, so values outside the short range wrap.
    this.m_StageID = (short) StageID;
    // The lobby's season selection is updated only when the lobby scene exists and the stage is
    // known; the stored ID is set either way.
    LobbyScene scene = SceneManager.Instance().GetScene(SceneType.EScene_Lobby) as LobbyScene;
    if (scene == null)
      return;
    StageInfo stageInfo = DataManager.Instance().GetStageInfo(StageID);
    if (stageInfo == null)
      return;

    // The season is chosen by IsSeaonType's index split, so a stage with index 400 sets
    // SeasonTwoMap.
    if (IsSeaonType(stageInfo, SeasonMapType.SeasonOneMap) == true)  
    {
      scene.m_eSelSeasonType = SeasonMapType.SeasonOneMap;
    }
    else if (IsSeaonType(stageInfo, SeasonMapType.SeasonTwoMap) == true)
    {
      scene.m_eSelSeasonType = SeasonMapType.SeasonTwoMap;
    }
  }
    
  /// <summary>
  /// The next stage is allowed only when it exists, its level requirement is met and the stage ID
  /// just before it has a score. For example, 205 needs 204 to be scored.
  /// </summary>
  public bool IsGoNextStage(int iNextStageID)
  {
    StageInfo stageInfo = DataManager.Instance().GetStageInfo(iNextStageID);
    if (stageInfo == null)
      return false;
    if (stageInfo.m_UserLevel > this.m_UserLevel)
      return false;
    if (this.GetStageScore(iNextStageID - 1) <= 0)
      return false;
    return true;
  }

  public void ClearMineMode()
  {
    // Resets the singleton's mine flags and returns play to the normal stage type.
    JCNetworkManager.Instance.m_bMineMapMode = false;
    JCNetworkManager.Instance.m_eStagePlayType = eSelStageType.NormalStage;
    JCNetworkManager.Instance.m_bMineInstantMode = false;
  }

  public bool IsGoMineNextStage(int iNextStageID)
  {
    if (DataManager.Instance().GetMineStageInfo(iNextStageID) == null)
      return false;
    // Allowed up to one past the highest cleared mine stage, so m_iMineTID 7 permits 8 but not 9.
    if (JCNetworkManager.Instance.m_iMineTID < iNextStageID - 1)
      return false;
    return true;
  }

  public StageInfo GetLastBossStageInfo(SeasonMapType eSeasonType)
  {
    // Slots are filled by m_Index - 1, which expects the indexes to fall within 1..Count; stages
    // outside the season are left null.
    StageInfo[] array = new StageInfo[DataManager.Instance().GetStageDic().Count];

    foreach (StageInfo info in DataManager.Instance().GetStageDic().Values)
    {
      if (IsSeaonType(info, eSeasonType) == false)
	  	continue;

      array[info.m_Index - 1] = info;
    }

    // Scans downward and considers only every fifth index. It returns the latest boss whose
    // previous stage is scored but the boss is not, or a scored boss with a play count above 0.
    for (int i = array.Length - 1; i >= 1; --i)
    {
      if (array[i] == null)
        continue;
      if (array[i].m_Index % 5 != 0)
        continue;
      // m_Index is passed as the stage ID for scoring. For example, boss 10 is returned when 9 has
      // a score and 10 does not.
      int iBeforeScore = JCNetworkManager.Instance.GetStageScore(array[i - 1].m_Index);
      if (iBeforeScore > 0 && JCNetworkManager.Instance.GetStageScore(array[i].m_Index) == 0)
        return array[i];
      int iBossScore = JCNetworkManager.Instance.GetStageScore(array[i].m_Index);
      if (iBossScore > 0 && JCNetworkManager.Instance.GetBossStagePlayCount(array[i].m_Index) > 0)
        return array[i];
    }
    return null;
  }

  public StageInfo GetLastBossMineStageInfo()
  {
    // Same downward boss search over the mine stages, with no season filter.
    StageInfo[] array = new StageInfo[DataManager.Instance().GetMineStageDic().Count];
    foreach (StageInfo stageInfo in DataManager.Instance().GetMineStageDic().Values)
      array[stageInfo.m_Index - 1] = stageInfo;
    for (int index = array.Length - 1; index >= 1; --index)
    {
      if (array[index] != null && array[index].m_Index % 5 == 0)
      {
        int iBeforeScore = JCNetworkManager.Instance.GetStageScore(array[index - 1].m_Index);
        if (iBeforeScore > 0 && JCNetworkManager.Instance.GetStageScore(array[index].m_Index) == 0)
          return array[index];
        int iBossScore = JCNetworkManager.Instance.GetStageScore(array[index].m_Index);
        if (iBossScore > 0 && JCNetworkManager.Instance.GetBossStagePlayCount(array[index].m_Index) > 0)
          return array[index];
      }
    }
    return null;
  }

  /// <summary>
  /// Returns the first unscored stage of the season in dictionary enumeration order, or the last
  /// stage seen when all are scored; returns null when the season has none.
  /// </summary>
  public StageInfo GetLastClearStageInfo(SeasonMapType eSeasonType)
  {
    StageInfo pLastStage = null;
    foreach (StageInfo pStage in DataManager.Instance().GetStageDic().Values)
    {
      if (IsSeaonType(pStage, eSeasonType) == false)
        continue;
      int iScore = JCNetworkManager.Instance.GetStageScore(pStage.m_Index);
      if (iScore == 0)
        return pStage;
      pLastStage = pStage;
    }
    return pLastStage;
  }

  public StageInfo GetDifferLastClearStageInfo(int iDiffer, SeasonMapType eSeasonType)
  {
    // Keeps only stages of world iDiffer in the season, placed by m_Index - 1 so the scans below
    // run in index order.
    StageInfo[] array = new StageInfo[DataManager.Instance().GetStageDic().Count];

    foreach (StageInfo info in DataManager.Instance().GetStageDic().Values)
    {
      if (info.m_World != iDiffer)
        continue;

      if (IsSeaonType(info, eSeasonType) == false)
        continue;

      array[info.m_Index - 1] = info;
    }

    for (int i = 0; i < array.Length; ++i)
    {
      if (array[i] == null)
        continue;

      int iScore = JCNetworkManager.Instance.GetStageScore(array[i].m_Index);
      if (iScore == 0)
        return array[i];
    }

    // When every kept stage is scored, the highest index wins; an empty set yields null.
    for (int i = array.Length - 1; i >= 0; --i)
    {
      if (array[i] != null)
        return array[i];
    }

    return null;
  }

  /// <summary>
  /// Splits stages by index at 360: SeasonOneMap takes indexes up to 360 and any other type takes
  /// those above, so 360 is season one and 361 is not. Null is never in a season.
  /// </summary>
  public bool IsSeaonType(StageInfo pStage, SeasonMapType eType)
  {
    if (pStage == null)
      return false;

    if (eType == SeasonMapType.SeasonOneMap)
    {
      if (pStage.m_Index <= 360)
        return true;
    }
    else
    {
      if (pStage.m_Index > 360)
        return true;
    }

    return false;
  }

  public StageInfo GetLastClearMineStageInfo()
  {
    StageInfo[] array = new StageInfo[DataManager.Instance().GetMineStageDic().Count];

    foreach (StageInfo info in DataManager.Instance().GetMineStageDic().Values)
      array[info.m_Index - 1] = info;

    for (int i = 0; i < array.Length; ++i)
    {
      // Returns the stage just after the highest cleared mine stage, so m_iMineTID 4 gives index
      // 5.
      if (array[i] != null && array[i].m_Index == JCNetworkManager.Instance.m_iMineTID + 1)
        return array[i];
    }

    // With nothing cleared the first stage is used, and otherwise the last stage. Both branches
    // expect at least one mine stage.
    if (JCNetworkManager.Instance.m_iMineTID == 0)
      return array[0];
    return array[array.Length - 1];
  }

  public void SetRaidHP(long HP)
  {
    this.m_RaidHP = HP;
  }

  public void SetRaidHPMax(long HPMax)
  {
    this.m_RaidHPMax = HPMax;
  }

  public long GetRaidHP()
  {
    return this.m_RaidHP;
  }

  public long GetRaidHPMax()
  {
    return this.m_RaidHPMax;
  }

  /// <summary>
  /// Grows m_StageData so that row startindex exists and returns that row. For example, 3 rows and
  /// startindex 5 give 6 rows: rows 0–2 keep their objects and rows 3–5 are new.
  /// </summary>
  public JCStagePlayInfo CreateStagePlayInfo(int startindex)
  {
    int iOldCount = 0;
    if (this.m_StageData != null)
      iOldCount = this.m_StageData.Length;
    if (startindex >= iOldCount)
    {
      JCStagePlayInfo[] jcStagePlayInfoArray = new JCStagePlayInfo[startindex + 1];
      for (int index = 0; index < jcStagePlayInfoArray.Length; ++index)
        jcStagePlayInfoArray[index] = new JCStagePlayInfo();
      for (int index = 0; index < iOldCount; ++index)
        jcStagePlayInfoArray[index] = this.m_StageData[index];
      this.m_StageData = jcStagePlayInfoArray;
    }
    return this.m_StageData[startindex];
  }

  public byte GetStageScore(int StageTID)
  {
    // Returns 0 for an ID of zero or less, when no data is loaded, or when the row lies past the
    // end.
    if (StageTID <= 0)
      return 0;
    // A stage ID splits into row ID / 100 and slot ID % 100, so 1203 reads row 12, slot 3. Each
    // row's arrays are therefore indexed up to 99.
    int iRow = StageTID / 100;
    int iSlot = StageTID % 100;
    if (this.m_StageData == null)
      return 0;
    if (iRow >= this.m_StageData.Length)
      return 0;
    return this.m_StageData[iRow].m_Score[iSlot];
  }

  public void SetStageScore(int StageTID, int iScore)
  {
    // Writes are silently dropped for rows that CreateStagePlayInfo has not yet allocated.
    if (StageTID <= 0)
      return;
    int iRow = StageTID / 100;
    int iSlot = StageTID % 100;
    if (this.m_StageData == null)
      return;
    if (iRow >= this.m_StageData.Length)
      return;
    // The byte cast keeps only the low 8 bits, so a score of 300 is stored as 44.
    this.m_StageData[iRow].m_Score[iSlot] = (byte) iScore;
  }

  public byte GetBossStagePlayCount(int StageTID)
  {
    if (StageTID <= 0)
      return 0;
    int iRow = StageTID / 100;
    int iSlot = StageTID % 100;
    if (this.m_StageData == null)
      return 0;
    if (iRow >= this.m_StageData.Length)
      return 0;
    // Play counts use the same row and slot addressing as scores.
    return this.m_StageData[iRow].m_PlayCount[iSlot];
  }

  public byte GetBossStagePlayCountMax(int StageTID)
  {
    if (StageTID <= 0)
      return 0;
    // The maximum is a fixed 3 for any positive ID.
    return 3;
  }

  public byte GetBossStageResetCount(int StageTID)
  {
    if (StageTID <= 0)
      return 0;
    int iRow = StageTID / 100;
    int iSlot = StageTID % 100;
    if (this.m_StageData == null)
      return 0;
    if (iRow >= this.m_StageData.Length)
      return 0;
    // Reset counts use the same row and slot addressing as scores.
    return this.m_StageData[iRow].m_ResetCount[iSlot];
  }

  public int GetBossStageResetCountMax(int StageTID)
  {
    if (StageTID <= 0)
      return 0;
    // The reset limit depends only on VIP level; the stage ID is checked for sign only.
    VIPExpData vipExpData = DataManager.Instance().GetVIPExpData(this.m_VIPLevel);
    if (vipExpData == null)
      return 0;
    return vipExpData.Benefit[(int)EVIPBenefitType.EVIPBenefitType_StageBossRecharge];
  }

  public MineStageInfo GetPlayMineStage(bool bHardMode, int iChapter, int iStage)
  {
    Dictionary<int, StageInfo> stageDic = DataManager.Instance().GetStageDic();
    Dictionary<int, MineStageInfo> mineStageDic = DataManager.Instance().GetMineStageDic();

    foreach (StageInfo info in stageDic.Values)
    {
      if (info == null)
        continue;

      // Hard mode skips world 1 and normal mode skips world 2. Only stages whose theme equals
      // iChapter lead into the mine search.
      if (bHardMode == true && info.m_World == 1)
        continue;

      if (bHardMode == false && info.m_World == 2)
        continue;

      if (iChapter == info.m_Theme)
      {
        foreach (MineStageInfo mineinfo in mineStageDic.Values)
        {
          // Returns the first mine stage with the same theme whose m_iCheckClearStage is below
          // iStage. The inner search is the same for each matching stage, so the first hit
          // decides.
          if (mineinfo.m_Theme == info.m_Theme)
          {
            if (iStage > mineinfo.m_iCheckClearStage)
              return mineinfo;
          }
        }
      }
    }
    return null;
  }

  public int GetOpenDungeonSlot()
  {
    int iGroupCount = 0;
    // The highest index among 0..4 with group info sets the scan range. For example, groups 0, 1
    // and 3 give a range of 4, and slot 2 is still checked.
    for (int index = 0; index < 5; ++index)
    {
      if (DataManager.Instance().GetDungeonGroupInfo(index) != null)
        iGroupCount = index + 1;
    }
    for (int index = 0; index < iGroupCount; ++index)
    {
            // Returns the first slot in range whose state is 1, or -1 when there is none.
            if (JCNetworkManager.Instance.m_DungeonData.m_DungeonState[index] == 1)
        return index;
    }
    return -1;
  }

  public int GetOpenDailyDungeonSlot()
  {
    int iGroupCount = 0;
    for (int index = 0; index < 5; ++index)
    {
      // Same scan as GetOpenDungeonSlot, using the daily dungeon groups and states.
      if (DataManager.Instance().GetDailyDungeonGroupInfo(index) != null)
        iGroupCount = index + 1;
    }
    for (int index = 0; index < iGroupCount; ++index)
    {
            if (JCNetworkManager.Instance.m_DailyDungeonData.m_DailyDungeonState[index] == 1)
        return index;
    }
    return -1;
  }

  public bool IsCheckHeroNew()
  {
    // Returns true as soon as any owned hero is unseen, has an upgrade item or can raise its
    // rarity. Otherwise it checks unowned playable characters.
    int count = JCNetworkManager.Instance.GetCharacterCount();

    List<int> lstOwnTID = new List<int>();
    for (int index = 0; index < count; ++index)
    {
      JCItemCharacter characterItemByCount = JCNetworkManager.Instance.GetCharacterItemByCount(index);
        // Expects a non-null item for every index below the count.
        lstOwnTID.Add(characterItemByCount.m_TID);

        if (!DataManager.Instance().IsBeforeHaveUnit(characterItemByCount.m_TID))
            return true;

        if (DataManager.Instance().IsHaveUpgradeItem(characterItemByCount))
            return true;

        if (DataManager.Instance().IsUpRareUnit(characterItemByCount) == true)
            return true;
    }

    Dictionary<int, CharacterData> characterDic = DataManager.Instance().GetCharacterDic();
    if (characterDic == null) 
        return false;

    foreach (CharacterData characterData in characterDic.Values)
    {
      if (characterData == null || characterData.iPlayable == 0)
        continue;

      bool bNotHold = true;
      // A linear search of the owned TIDs decides whether this character is already held.
      for (int index = 0; index < count; ++index)
      {
          if (characterData.iID == lstOwnTID[index])
          {
              bNotHold = false;
              break;
          }
      }
      if (!bNotHold)
        continue;

        // The material inventory is searched with the character's own ID. A held count that
        // reaches the first requirement for the character's tier makes the result true.
        JCItemMaterial itemMaterialInfo = 
            JCNetworkManager.Instance.GetItemMaterialInfo(characterData.iID);
      if (itemMaterialInfo == null)
        continue;

        UpRareCharacterRequirement charUpRareRequirement =
            DataManager.Instance().GetCharacterUpRareRequirement(characterData.iTear);
      if (charUpRareRequirement == null)
        continue;

      if (itemMaterialInfo.m_Count >= charUpRareRequirement.m_ReqCount[0])
         return true;
    }
    return false;
  }

  /// <summary>
  /// iPlaceableCount counts the heroes that can be placed. For conquest that means heroes with HP left. For
  /// explore it means heroes not committed to another ship. For anything else it is all heroes.
  /// </summary>
  public bool IsEmptyPlaySlot(EPlaySlotType eType)
  {
    // Counts the heroes that can be placed, then compares that count with how many slots are
    // filled.
    int iPlaceableCount = 0;
    if (eType == EPlaySlotType.EPlaySlotType_Conquest || eType == EPlaySlotType.EPlaySlotType_ConquestRaid)
    {
      int characterCount = JCNetworkManager.Instance.GetCharacterCount();
      for (int index1 = 0; index1 < characterCount; ++index1)
      {
        JCItemCharacter characterItemByCount = this.GetCharacterItemByCount(index1);
        if (characterItemByCount != null && characterItemByCount.m_ConquestHP > 0)
          ++iPlaceableCount;
      }
    }
    else if (DataManager.Instance().IsExploreType(eType))
    {
      int characterCount = JCNetworkManager.Instance.GetCharacterCount();
      for (int index1 = 0; index1 < characterCount; ++index1)
      {
        JCItemCharacter characterItemByCount = this.GetCharacterItemByCount(index1);
        if (characterItemByCount != null)
        {
          bool bBusy = false;
          for (int index2 = 0; index2 < JCNetworkManager.Instance.m_pExploreMyData.m_ExploreShipDesc.Length; ++index2)
          {
            // A hero counts as busy only when a ship of a different slot type is in state 2, 3, 4
            // or 5 and the hero is in that ship's slot type; ships of the asked type do not block.
            if ((int) eType != JCNetworkManager.Instance.m_pExploreMyData.m_ExploreShipDesc[index2].m_PlaySlotType && (JCNetworkManager.Instance.m_pExploreMyData.m_ExploreShipDesc[index2].m_ShipState == 2 || JCNetworkManager.Instance.m_pExploreMyData.m_ExploreShipDesc[index2].m_ShipState == 3 || (JCNetworkManager.Instance.m_pExploreMyData.m_ExploreShipDesc[index2].m_ShipState == 4 || JCNetworkManager.Instance.m_pExploreMyData.m_ExploreShipDesc[index2].m_ShipState == 5)) && characterItemByCount.IsSlotUnit((EPlaySlotType) JCNetworkManager.Instance.m_pExploreMyData.m_ExploreShipDesc[index2].m_PlaySlotType))
            {
              bBusy = true;
              break;
            }
          }
          if (!bBusy)
            ++iPlaceableCount;
        }
      }
    }
    else
      iPlaceableCount = JCNetworkManager.Instance.GetCharacterCount();
    int iFilledCount = 0;
    int iSlotCount = JCNetworkManager.Instance.GetSlotCount(eType);
    bool bAnyFilled = false;
    for (int slotnum = 0; slotnum < iSlotCount; ++slotnum)
    {
      JCItemCharacter slotCharacter = JCNetworkManager.Instance.FindSlotCharacter(eType, slotnum);
      if (slotCharacter != null)
      {
        bAnyFilled = true;
        ++iFilledCount;
      }
    }
    // With no hero placed at all, the result is always true.
    if (bAnyFilled)
    {
      // Explore types and conquest raid aim for 5 slots, while every other type aims for its slot
      // count.
      int iTargetCount = iSlotCount;
      if (DataManager.Instance().IsExploreType(eType))
        iTargetCount = 5;
      else if (eType == EPlaySlotType.EPlaySlotType_ConquestRaid)
        iTargetCount = 5;
      // True when the target is unmet and enough heroes exist, or when too few heroes exist and
      // not all of them are placed. With target 5 and 3 placeable heroes, 3 filled gives false and
      // 2 filled gives true.
      if (iTargetCount != iFilledCount && iTargetCount <= iPlaceableCount || iTargetCount > iPlaceableCount && iFilledCount != iPlaceableCount)
        return true;
    }
    else
      return true;
    return false;
  }


  public bool IsWorldArenaBanPlaySlot()
  {
    // Without world arena info nothing counts as banned. Otherwise the result is true when any
    // placed hero is on the ban list.
    if (JCNetworkManager.Instance.m_pWorldArenaInfo == null)
      return false;
    for (int slotnum = 0; slotnum < JCNetworkManager.Instance.GetSlotCount(EPlaySlotType.EPlaySlotType_WorldArena); ++slotnum)
    {
      JCItemCharacter slotCharacter = JCNetworkManager.Instance.FindSlotCharacter(EPlaySlotType.EPlaySlotType_WorldArena, slotnum);
      if (slotCharacter != null && JCNetworkManager.Instance.m_pWorldArenaInfo.IsBanCharacter(slotCharacter.m_TID))
        return true;
    }
    return false;
  }

  /// <summary>
  /// Needs at least 6 owned heroes with character data that are not banned. Unlike
  /// IsWorldArenaBanPlaySlot, it expects m_pWorldArenaInfo to be set.
  /// </summary>
  public bool IsPlayWorldArena()
  {
    int characterCount = JCNetworkManager.Instance.GetCharacterCount();
    int iUsableCount = 0;
    for (int index = 0; index < characterCount; ++index)
    {
      JCItemCharacter characterItemByCount = JCNetworkManager.Instance.GetCharacterItemByCount(index);
      if (characterItemByCount != null)
      {
        CharacterData characterData = DataManager.Instance().GetCharacterData(characterItemByCount.m_TID);
        if (characterData != null && !JCNetworkManager.Instance.m_pWorldArenaInfo.IsBanCharacter(characterData.iID))
          ++iUsableCount;
      }
    }
    if (iUsableCount >= 6)
      return true;
    return false;
  }

  public bool IsAllEmptyPlaySlot(EPlaySlotType eType)
  {
    // Checks every slot without stopping early; any placed hero makes the result false.
    bool bAllEmpty = true;
    for (int slotnum = 0; slotnum < JCNetworkManager.Instance.GetSlotCount(eType); ++slotnum)
    {
      JCItemCharacter slotCharacter = JCNetworkManager.Instance.FindSlotCharacter(eType, slotnum);
      if (slotCharacter != null)
        bAllEmpty = false;
    }
    return bAllEmpty;
  }

  public bool IsDeadPlaySlot(EPlaySlotType eType)
  {
    // Non-conquest types always return true. For conquest types the result is true when any placed
    // hero has HP of 0 or less.
    if (eType != EPlaySlotType.EPlaySlotType_Conquest && eType != EPlaySlotType.EPlaySlotType_ConquestRaid)
      return true;
    for (int slotnum = 0; slotnum < JCNetworkManager.Instance.GetSlotCount(eType); ++slotnum)
    {
      JCItemCharacter slotCharacter = JCNetworkManager.Instance.FindSlotCharacter(eType, slotnum);
      if (slotCharacter != null && slotCharacter.m_ConquestHP <= 0)
        return true;
    }
    return false;
  }

  public void GetLogCharStat(int iTID, out int iHP, out int iAttack, out int iDefense)
  {
    // The outputs are zeroed first, so an unknown character or a hero that is not held reports 0
    // for all three.
    iHP = 0;
    iAttack = 0;
    iDefense = 0;
    int[] iOriginStat = new int[9];
    int[] iBonusStat = new int[9];
    CharacterData characterData = DataManager.Instance().GetCharacterData(iTID);
    if (characterData == null)
      return;
    JCItemCharacter characterItemTid = JCNetworkManager.Instance.GetCharacterItemTID(characterData.iID);
    if (characterItemTid == null)
      return;
    DataManager.Instance().SetOriginStat(iOriginStat, characterData, characterItemTid.m_Requirement, characterItemTid.m_Grade, characterItemTid.m_Rare, characterItemTid.m_Level, 0, 0, 0);
    // Four equipment slots are read, and only equipment with table data adds its option stats.
    for (int index = 0; index < 4; ++index)
    {
      ItemEquipData itemEquipData = DataManager.Instance().GetItemEquipData(characterItemTid.m_Equipment[index].m_TID);
      if (itemEquipData != null)
        DataManager.Instance().AddItemOptionStat(iBonusStat, characterItemTid.m_Equipment[index], characterItemTid.m_Equipment[index].m_Level, null);
    }
    ItemCostumeData itemCostumeData = DataManager.Instance().GetItemCostumeData(characterItemTid.m_CostumeTID);
    if (itemCostumeData != null)
      DataManager.Instance().AddItemStat(iBonusStat, itemCostumeData.iStatType, itemCostumeData.iStatBaseValue, null, 1, null);
    // HP is entry 0 of the nine-entry arrays, attack sums entries 1 and 3, and defense sums
    // entries 2 and 4, each combining base and bonus values.
    iHP = iOriginStat[0] + iBonusStat[0];
    iAttack = iOriginStat[1] + iOriginStat[3] + iBonusStat[1] + iBonusStat[3];
    iDefense = iOriginStat[2] + iOriginStat[4] + iBonusStat[2] + iBonusStat[4];

  }

  public void SendCertifyReq(JCCallbackFunc Func)
  {
    JPPacketCertifyReq jpPacketCertifyReq = new JPPacketCertifyReq();
    // The body is a one-field JSON object built by string concatenation around the stored account
    // token.
    jpPacketCertifyReq.m_Request = "{ \"AccountToken\":\"" + this.m_AccountToken + "\"}";
    this.Send(Func, jpPacketCertifyReq, false);
  }

  public void RecvCertifyAck(JPPacket Packet)
  {
    JPPacketCertifyAck jpPacketCertifyAck = (JPPacketCertifyAck) Packet;
    // Only logs the error code; nothing else follows on success or failure.
    DataManager.Log("RecvAccountTokenAck() " + jpPacketCertifyAck.m_Error);
    if (jpPacketCertifyAck.m_Error != 0)
      return;
  }

  public void RecvPlayerLogoutAck(JPPacket Packet)
  {
    JPPacketPlayerLogoutAck playerLogoutAck = (JPPacketPlayerLogoutAck) Packet;
    if (playerLogoutAck.m_Error != 0)
      return;
  }

  public void SendPlayerLoginReq()
  {
    // Clearing the flag lets later closes retry or prompt again. Input stays disabled until
    // OnClose, OnWait or OnResult re-enables it.
    this.m_bTerminate = false;
    UIManager.Instance().SetUIInteractiveEnable(false, true);
    ConnectServerInfo myInfo = DataManager.Instance().GetMyInfo();
    // Puts the account token into the shared server info name, replaced with "Login" on Android.
    myInfo.strName = this.m_AccountToken;
    if (Application.platform == RuntimePlatform.Android)
      myInfo.strName = "Login";
    // Only connects; the login packet itself is sent by OnConnect once the socket is up.
    this.Connect(this.m_ServerIP, this.m_ServerPort);
  }
}
