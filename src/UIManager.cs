/*
 * Keeps the game's UI panels in one persistent manager. Panel IDs map to prefab paths; AddUI loads
 * a prefab through AssetManager, and on the next Update PlayCreateUI instantiates it, wraps it in
 * a UIBase subclass chosen by CreateUI, wires its controls to send events to m_Parent, applies any
 * popup settings and runs the caller's callback. OnClick, OnPress and the other event methods pass
 * input to the live panels in m_UIDic unless payment, the tutorial, pending loads or the tutorial
 * no-input flag hold it back. The manager also caches image-piece textures from Resources or asset
 * bundles and loads and times 2D effect prefabs with language-specific variants. It reports
 * whether input, tutorials or quitting are possible right now. Instance() returns the manager only
 * after its Start has run, and SetParent must come before panels are created so their events have
 * a target.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pending-load record for one panel: AddUI creates or reuses it, SetCreateUI attaches the loaded
/// prefab and moves it to m_CreateUIs, and PlayCreateUI turns it into a live panel on the next
/// Update.
/// </summary>
public class UIAssetNode
{
    /// <summary>
    /// Panel ID, the key shared by m_UIList, m_AddUIDics, m_UIObjDics and m_UIDic.
    /// </summary>
    public string pID;
    /// <summary>
    /// Passed back unchanged as the second argument of pUICallback once the panel exists.
    /// </summary>
    public int iValue = 0;
    /// <summary>
    /// Runs after the panel is created and wired, and after any popup settings have been applied.
    /// </summary>
    public UICallback pUICallback = null;
    /// <summary>
    /// Loaded prefab; PlayCreateUI skips nodes where it is still null.
    /// </summary>
    public GameObject pUIObj = null; 
	/// <summary>
	/// Only OpenPopup fills this; PlayCreateUI hands it to UiPopupAccestCallback before pUICallback
	/// runs.
	/// </summary>
	public AddPopupInfo pPopUpInfo = null;
	/// <summary>
	/// Request time from Time.realtimeSinceStartup; IsInputPossible refuses input while a pending
	/// node is younger than 5 seconds.
	/// </summary>
	public float fCreatetime = 0.0f;
};

/// <summary>
/// Pairs a new panel's UIFade with its creation time, so IsInputPossible can hold input until the
/// fade completes or 5 seconds pass.
/// </summary>
public class CreateFadeUI
{
	public UIFade pFade = null;
	public float fCreateTime = 0.0f;
};

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Target for every UIButtonMessage and UICheckbox event wired in SettingUIPannel and
    /// FindOrCreateButtonMessage. It must be set through SetParent before panels are created, or
    /// their events get a null target.
    /// </summary>
    protected GameObject m_Parent = null;
	/// <summary>
	/// Instance counter that Awake reads before it is incremented.
	/// </summary>
	private int m_iCreateCount = 0;
    //prefebDictionary------------------------------------------------
    protected Dictionary<string, string> m_UIList = new Dictionary<string, string>();
	/// <summary>
	/// Live panels by ID; every input fan-out, UpdateUI, Escape handling and removal works from
	/// this dictionary.
	/// </summary>
	protected Dictionary<string, UIBase> m_UIDic = new Dictionary<string, UIBase>();
	/// <summary>
	/// Prefabs kept after loading, so a later AddUI of the same panel skips AssetManager;
	/// ClearUIObjDic empties it.
	/// </summary>
	protected Dictionary<string, GameObject> m_UIObjDics = new Dictionary<string, GameObject>();
	//Asset--------------------------------------------------------------
	public ReplayInfo m_pReplayInfo = new ReplayInfo();
	/// <summary>
	/// Colliders whose enabled flag SetTutorialUIEnable changed; they are turned back on when it is
	/// called with bEnable true.
	/// </summary>
	protected List<BoxCollider> m_pUITutorialCheckBox = new List<BoxCollider>();
	/// <summary>
	/// Effect bundle delivered with value 0 by EffectLoadCallback and read for effects with iLocal
	/// 0.
	/// </summary>
	protected AssetBundle m_pNoneUIEffect = null;
	/// <summary>
	/// Effect bundle delivered with value 1, read for localized effects and as the "_eng" fallback.
	/// </summary>
	protected AssetBundle m_pLangUIEffect = null;
	/// <summary>
	/// File name of the language bundle, handed to AssetManager.RemoveData when the language
	/// effects are reloaded.
	/// </summary>
	protected string m_pLangUIEffectFilename;

	/// <summary>
	/// Texture records keyed by the full piece path given to GetUITex.
	/// </summary>
	protected Dictionary<string, UITextureInfo> m_UITexDic = new Dictionary<string, UITextureInfo>();
	/// <summary>
	/// Loaded image-piece bundles keyed by asset name, the part of a piece path before the slash.
	/// </summary>
	protected Dictionary<string, AssetBundle> m_PieceBundleDic = new Dictionary<string, AssetBundle>();

	/// <summary>
	/// Effect definitions from LoadUI2DEffectList keyed by effect ID; each caches its loaded
	/// prefab.
	/// </summary>
	protected Dictionary<string, UI2DEffectData> m_UI2DEFfectDatas = new Dictionary<string, UI2DEffectData>();
	/// <summary>
	/// Effect instances, including ones still waiting for their prefab, polled each frame by
	/// Update2DEffect.
	/// </summary>
	protected List<UI2DEffect> m_UI2DEffects = new List<UI2DEffect>();

    /// <summary>
    /// Count of AddUI loads not yet delivered. AddUI adds one, and SetCreateUI takes one away and
    /// clamps at zero; OnClick drops clicks while the count is above zero.
    /// </summary>
    public int m_iAddUICnt = 0;
	/// <summary>
	/// Nodes still waiting for their prefab, keyed by panel ID. A repeated AddUI before delivery
	/// reuses the same node and overwrites its callback and value.
	/// </summary>
	private Dictionary<string, UIAssetNode> m_AddUIDics = new Dictionary<string, UIAssetNode>();
	/// <summary>
	/// Nodes whose prefab is ready; PlayCreateUI drains and clears this list.
	/// </summary>
	protected List<UIAssetNode> m_CreateUIs = new List<UIAssetNode>();
	/// <summary>
	/// IDs requested through AddUI and not yet removed, kept free of duplicates. Unlike m_UIDic, it
	/// also holds panels still loading.
	/// </summary>
	private List<string> m_UINameList = new List<string>();

    /// <summary>
    /// Four slots in UILabel.eFontRefType order, filled in Start with small, medium, large and
    /// money fonts.
    /// </summary>
    protected UIFont[] m_pUIFonts = new UIFont[4];
    protected UIFont[] m_pUIGlobalFont = new UIFont[4];
    protected UIFont[] m_pUIThaiFont = new UIFont[4];
	/// <summary>
	/// Achievement waiting for AcheiveCompleteUI; while it is set, ShowAchievement queues nothing
	/// else.
	/// </summary>
	private AchievementData m_pAchievementDataShow = null;
	/// <summary>
	/// Fades tracked by IsInputPossible, which also prunes them.
	/// </summary>
	private List<CreateFadeUI> m_CreateFadeUIs = new List<CreateFadeUI>();

    //static-------------------------------------------------------------
	private static UIManager m_Instance = null;
	/// <summary>
	/// Returns null until the manager's Start has run.
	/// </summary>
	public static UIManager Instance()
	{
		return m_Instance;
	}

	/// <summary>
	/// Keeps the object alive across scene loads when the counter is zero, and destroys it
	/// otherwise.
	/// </summary>
	void Awake()
	{
		if (m_iCreateCount == 0)
		{
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			Destroy(this.gameObject);
		}
		m_iCreateCount++;
	}

    void Start()
    {
        // Set in Start, not Awake, so a call to Instance() from another script's Awake can see
        // null.
        m_Instance = this;

        // These common panels are registered before any JSON list. Since AddUIList keeps the first
        // path for an ID, LoadUIList cannot redirect these IDs.
        AddUIList("TitleUI", "common/titleUI");
        AddUIList("LoadingUI", "common/loadingUI");
        AddUIList("PopupUI", "common/popupUI");
        AddUIList("NoInput", "common/noInput");
        AddUIList("FloatingNoInput", "common/floatingnoInput");
        AddUIList("ServerReconnectUI", "common/serverreconnectui");
        AddUIList("ContinueUI", "common/continueui");

        // Slot order must match the eFontRefType values that GetUIFont uses as indices.
        m_pUIFonts[0] = Resources.Load("Common/Font/SmallFont", typeof(UIFont)) as UIFont;
        m_pUIFonts[1] = Resources.Load("Common/Font/MediumFont", typeof(UIFont)) as UIFont;
        m_pUIFonts[2] = Resources.Load("Common/Font/LargeFont", typeof(UIFont)) as UIFont;
        m_pUIFonts[3] = Resources.Load("Common/Font/MoneyFont", typeof(UIFont)) as UIFont;
    }

    /// <summary>
    /// Picks the Thai or default fonts for slots 0 to 2 by the current language; slot 3, the money
    /// font, is left as loaded in Start.
    /// </summary>
    public void ChangeFont()
    {
        if (DataManager.Instance().m_eLanguageType == ELanguageType.ELanguageType_Thailand)
        {
            m_pUIFonts[0] = Resources.Load("Common/Font/SmallFont_th", typeof(UIFont)) as UIFont;
            m_pUIFonts[1] = Resources.Load("Common/Font/MediumFont_th", typeof(UIFont)) as UIFont;
            m_pUIFonts[2] = Resources.Load("Common/Font/LargeFont_th", typeof(UIFont)) as UIFont;
        }
        else
        {
            m_pUIFonts[0] = Resources.Load("Common/Font/SmallFont", typeof(UIFont)) as UIFont;
            m_pUIFonts[1] = Resources.Load("Common/Font/MediumFont", typeof(UIFont)) as UIFont;
            m_pUIFonts[2] = Resources.Load("Common/Font/LargeFont", typeof(UIFont)) as UIFont;
        }
    }

	/// <summary>
	/// 기본으로 이팩트 로딩해야하는것들.
	/// </summary>
	public void MakeFirstEffect()
	{

		// Load value 0 makes EffectLoadCallback store this bundle as m_pNoneUIEffect; the language
		// bundle is requested right after.
		AssetManager.Instance().Add("TUIEffect_NONE", "uifx/uifx_none",
			new AccestCallback(EffectLoadCallback), 0, AssetManager.eLoadType.eAssetOnly);
		MakeLanguageEffect();
	}
	public void MakeLanguageEffect()
	{
		string language = string.Empty;

		// Maps the language to a three-letter suffix, falling back to "eng"; for Japan the bundle
		// path becomes "uifx/uifx_jpn".
		switch (DataManager.Instance().m_eLanguageType)
		{
		case ELanguageType.ELanguageType_Korea:
            language = "kor";
			break;
		case ELanguageType.ELanguageType_English:
            language = "eng";
			break;
		case ELanguageType.ELanguageType_Japan:
			language = "jpn";
			break;
		case ELanguageType.ELanguageType_Taiwan:
			language = "twn";
			break;
        case ELanguageType.ELanguageType_Thailand:
            language = "tha";
            break;
        default:
            language = "eng";
            break;
		}
		// Load value 1 routes this bundle to m_pLangUIEffect and records its file name for
		// ReLoadLanguageEffect.
		AssetManager.Instance().Add("TUIEffect_LANG", "uifx/uifx_" + language,
			new AccestCallback(EffectLoadCallback), 1, AssetManager.eLoadType.eAssetOnly);
	}
    //TextLoad--------------------------------------------------------
    public void LoadUIList(string txt)
    {
        // Empty or null text registers nothing.
        if (string.IsNullOrEmpty(txt))
        {
            return;
        }
        // Streams tokens rather than building objects. Each loop pass reads one token and resets
        // strID and strPath, so ID, PATH and an optional SDK must appear consecutively in that
        // order for an entry to register.
        LitJson.JsonReader jsonReader = new LitJson.JsonReader(txt);
        while (jsonReader.Read())
        {
            string strID = string.Empty;
            string strPath = string.Empty;
            // After the ID value this branch reads one more token, so when PATH follows it is
            // already current for the check below in the same pass.
            if (jsonReader.Token.ToString() == "PropertyName" && jsonReader.Value.ToString() == "ID")
            {
                if (!jsonReader.Read())
                {
                    break;
                }
                // Only string values are taken; a numeric ID leaves strID empty and the entry is
                // dropped.
                if (jsonReader.Token.ToString() == "String")
                {
                    strID = jsonReader.Value.ToString();
                }
                // If the text ends right after a value, the walk stops before that entry is
                // registered.
                if (!jsonReader.Read())
                {
                    break;
                }
            }
            // With no ID before it in this pass, strID is empty and a lone PATH is discarded.
            if (jsonReader.Token.ToString() == "PropertyName" && jsonReader.Value.ToString() == "PATH")
            {
                if (!jsonReader.Read())
                {
                    break;
                }
                if (jsonReader.Token.ToString() == "String")
                {
                    strPath = jsonReader.Value.ToString();
                }
                if (!jsonReader.Read())
                {
                    break;
                }
            }
            // Example: {"ID":"ShopUI","PATH":"shop/shopui","SDK":"1"} registers
            // "ui/ui_line/shop/shopui"; with "SDK":"0" or no SDK it registers "ui/shop/shopui".
            if (jsonReader.Token.ToString() == "PropertyName" && jsonReader.Value.ToString() == "SDK")
            {
                if (!jsonReader.Read())
                {
                    break;
                }
                // Only a string SDK other than "0" adds the prefix; a numeric SDK token is not a
                // String and leaves the path unchanged.
                if (jsonReader.Token.ToString() == "String"
                    && jsonReader.Value.ToString() != "0")
                {
                    strPath = "ui_line/"+strPath;
                }
            }
            // AddUIList also ignores an ID that is already registered.
            if (strID != string.Empty && strPath != string.Empty)
            {
                AddUIList(strID, strPath);
            }
		}
		jsonReader.Close();
	}

    public UIFont GetUIFont(UILabel.eFontRefType eRefType)
    {
        int iType = (int)eRefType;
        // Valid indices are 0 to 3, the size of m_pUIFonts; anything else returns null instead of
        // throwing an index exception.
        if (iType < 0 || iType >= 4)
        {
            return null;
        }
        return m_pUIFonts[iType];
    }

	/// <summary>
	/// Walks tokens the same way as LoadUIList, with ID, PATH and an optional LOCAL in that order
	/// feeding AddEffectData.
	/// </summary>
	public void LoadUI2DEffectList(string txt)
	{
		if (string.IsNullOrEmpty(txt))
		{
			return;
		}
		LitJson.JsonReader jsonReader = new LitJson.JsonReader(txt);
        while (jsonReader.Read())
        {
			string strID = string.Empty;
			string strPath = string.Empty;
			int iLocal = 0;
            if (jsonReader.Token.ToString() == "PropertyName" && jsonReader.Value.ToString() == "ID")
            {
                if (!jsonReader.Read())
                {
                    break;
                }
                if (jsonReader.Token.ToString() == "String")
                {
                    strID = jsonReader.Value.ToString();
                }
                if (!jsonReader.Read())
                {
                    break;
                }
            }
            if (jsonReader.Token.ToString() == "PropertyName" && jsonReader.Value.ToString() == "PATH")
            {
                if (!jsonReader.Read())
                {
                    break;
                }
                if (jsonReader.Token.ToString() == "String")
                {
					strPath = jsonReader.Value.ToString();
                }
                if (!jsonReader.Read())
                {
                    break;
                }
            }

			// LOCAL is read after PATH without a further Read, so the next pass starts at the
			// token that follows it.
			if (jsonReader.Token.ToString() == "PropertyName" && jsonReader.Value.ToString() == "LOCAL")
			{
				if (!jsonReader.Read())
				{
					break;
				}
				if (jsonReader.Token.ToString() == "String")
				{
					// LOCAL must be a quoted number: "1" marks a localized effect. Unparsable text
					// or a numeric token leaves iLocal at 0.
					if (!int.TryParse(jsonReader.Value.ToString(), out iLocal))
						iLocal = 0;
				}
			}
            // AddEffectData ignores an ID already present.
            if (strID != string.Empty && strPath != string.Empty)
            {
				AddEffectData(strID, strPath, iLocal);
            }

		}
		jsonReader.Close();
	}

    public int GetUIListcount()
    {
        return m_UIList.Count;
    }

    public void AddUIList(string strID, string Path)
    {
        string strTemp;
        // Duplicate IDs are ignored, so the first path registered for an ID stays.
        if (m_UIList.TryGetValue(strID, out strTemp))
        {
            return;
        }
        // "common/titleUI" is stored as "ui/common/titleUI"; AddUI later looks for "common/" in
        // this path to pick the load type.
        m_UIList.Add(strID, "ui/" + Path);
    }

    public void SetParent(GameObject parent)
    {
        m_Parent = parent;
    }

    public void UpdateUI()
    {
		// Only active panels are updated, in dictionary enumeration order, and the first panel
		// whose Update returns false ends the pass for the rest. Panels must not add or remove
		// entries of m_UIDic from inside Update, since changing a Dictionary during foreach
		// throws.
		foreach (var ui in m_UIDic.Values)
        {
            if (ui == null || ui.GetActive() == false)
            {
                continue;
            }
            if (ui.Update() == false)
            {
                return;
            }
        }
    }

    public Dictionary<string, UIBase> GetUIDic()
    {
        // Returns the live dictionary itself, so changes a caller makes affect the manager.
        return m_UIDic;
    }

    public List<string> GetUINameList()
    {
        // Returns the live name list itself, not a copy.
        return m_UINameList;
    }

    /// <summary>
    /// Applies stored popup settings to a newly created PopupUI. It shows the root, then sets the
    /// callback, type and buttons, text, title and payment values. Panels that are not PopupUI are
    /// ignored.
    /// </summary>
    private void UiPopupAccestCallback(AddPopupInfo pPopupInfo, UIBase pUI)
    {
        if (pUI == null)
        {
            return;
        }
        PopupUI pPopUI = pUI as PopupUI;
        if (pPopUI == null)
        {
            return;
        }
        pPopUI.GetParentUI().SetActive(true);
        pPopUI.SetFunction(pPopupInfo.pCall);
        pPopUI.SetPopupType(pPopupInfo.eType, pPopupInfo.eButtonType);
        pPopUI.SetText(pPopupInfo.sText);
		pPopUI.SetTitle(pPopupInfo.sTitle);
        pPopUI.SetPaymentInfo(pPopupInfo.iPayType, pPopupInfo.iPay);
    }

    public void OpenPopup(PopupCallBack pCall, UICallback pAssetCall, string sText, ePopupType eType = ePopupType.ePopup_Basic, ePopupButtonType eButtonType = ePopupButtonType.eOKCancel, int iPayType = 0, int iPay = 0, string sTitle = "")
    {
        // AddUI returns null both when the ID is unregistered and when a PopupUI is already live.
        // In the second case pAssetCall runs at once with the existing popup, and the text and
        // settings below are not applied.
        UIAssetNode pAssetNode = UIManager.Instance().AddUI("PopupUI", pAssetCall, 0);
        if (pAssetNode == null)
        {
            return;
        }

        // A node reused from a still-pending request keeps its earlier info object, which is
        // overwritten field by field.
        if (pAssetNode.pPopUpInfo == null)
        {
            pAssetNode.pPopUpInfo = new AddPopupInfo();
        }

        if (pAssetNode.pPopUpInfo != null)
        {
            // These values stay on the node until PlayCreateUI creates the popup and applies them
            // before pAssetCall.
            pAssetNode.pPopUpInfo.pCall = pCall;
            pAssetNode.pPopUpInfo.eType = eType;
            pAssetNode.pPopUpInfo.sTitle = sTitle;
            pAssetNode.pPopUpInfo.sText = sText;
            pAssetNode.pPopUpInfo.eButtonType = eButtonType;
            pAssetNode.pPopUpInfo.iPayType = iPayType;
            pAssetNode.pPopUpInfo.iPay = iPay;
        }
    }

    /// <summary>
    /// Registers a panel built outside the load path, which must already have its parent object.
    /// Compared with PlayCreateUI, it skips Create, the panel name, camera depth, fade tracking and
    /// m_UINameList. It returns false for null or for an ID already live.
    /// </summary>
    public bool AddUIChTool(string strPanelName, UIBase pAddUI)
    {
        if (pAddUI == null)
            return false;

        UIBase oldUI = UIManager.Instance().GetUI(strPanelName);
        if (oldUI != null)
            return false;

        m_UIDic.Add(strPanelName, pAddUI);
        SettingUIPannel(pAddUI.GetParentUI());
        pAddUI.PostCreate();
        return true;
    }

    /// <summary>
    /// Maps a panel ID to a new UIBase subclass, and the first matching branch wins. A few IDs map
    /// to differently named classes, such as "ConquestRaidStartUI" to NewconquestRaidStartUI. A new
    /// panel needs both an entry here and a path in m_UIList.
    /// </summary>
    public UIBase CreateUI(string strPanelName)
    {
        if (strPanelName == "GameUI")
        {
            return new GameUI();
        }
        else if (strPanelName == "DropItemUI")
        {
            return new DropItemUI();
        }
        else if (strPanelName == "ALLBG")
        {
            return new AllBGUI();
        }
        else if (strPanelName == "LobbyUI")
        {
            return new LobbyUI();
        }
        else if (strPanelName == "HeroUI")
        {
            return new HeroUI();
        }
        else if (strPanelName == "LoadingUI")
        {
            return new LoadingUI();
        }
        else if (strPanelName == "CharacterInfoUI")
        {
            return new CharacterInfoUI();
        }
        else if (strPanelName == "CreditUI")
        {
            return new CreditUI();
        }
        else if (strPanelName == "OptionUI")
        {
            return new OptionUI();
        }
        else if (strPanelName == "OptionChangeUI")
        {
            return new OptionChagneUI();
        }
        else if (strPanelName == "AttendUI")
        {
            return new AttendUI();
        }
        else if (strPanelName == "AchievementUI")
        {
            return new AchievementUI();
        }
        else if (strPanelName == "AchievementAceptAllUI")
        {
            return new AchievementAceptAllUI();
        }
        else if (strPanelName == "AcheiveCompleteUI")
        {
            return new AcheiveCompleteUI();
        }
        else if (strPanelName == "RaidUI")
        {
            return new RaidUI();
        }
        else if (strPanelName == "RaidRankingUI")
        {
            return new RaidRankingUI();
        }
        else if (strPanelName == "MyInfoUI")
        {
            return new MyInfoUI();
        }
        else if (strPanelName == "GotchaResultUI")
        {
            return new GotchaResultUI();
        }
		else if (strPanelName == "GotchaSelectUI")
		{
			return new GotchaSelectUI();
		}
        else if (strPanelName == "GotchaUI")
        {
            return new GotchaUI();
        }
        else if (strPanelName == "MapSelUI")
        {
            return new MapSelUI();
        }
        else if (strPanelName == "InvenUI")
        {
            return new InvenUI();
        }
		else if (strPanelName == "InvenBreakAllUI")
		{
			return new InvenBreakAllUI();
		}
        else if (strPanelName == "ConquestFriendUI")
        {
            return new ConquestFriendUI();
        }
        else if (strPanelName == "DungeonUI")
        {
            return new DungeonUI();
        }
        else if (strPanelName == "DungeonSelUI")
        {
            return new DungeonSelUI();
        }
        else if (strPanelName == "DailyDungeonUI")
        {
            return new DailyDungeonUI();
        }
        else if (strPanelName == "DailyDungeonSelUI")
        {
            return new DailyDungeonSelUI();
        }
        else if (strPanelName == "GuildCreatePopupUI")
        {
            return new GuildCreatePopupUI();
        }
		else if (strPanelName == "GuildNameChangeUI")
        {
            return new GuildNameChangeUI();
        }
        else if (strPanelName == "GuildWarFriendInfoPopupUI")
        {
            return new GuildWarFriendInfoPopupui();
        }
        else if (strPanelName == "GuildUI")
        {
            return new GuildUI();
        }
        else if (strPanelName == "GuildInfoUI")
        {
            return new GuildInfoUI();
        }
        else if (strPanelName == "GuildShopUI")
        {
            return new GuildShopUI();
        }
        else if (strPanelName == "GuildManagePopupUI")
        {
            return new GuildManagePopupUI();
        }
        else if (strPanelName == "GuildWarUI")
        {
            return new GuildWarUI();
        }
		else if (strPanelName == "GuildWarStartUI")
		{
			return new GuildWarStartUI();
		}
        else if (strPanelName == "GuildWarResultUI")
        {
            return new GuildWarResultUI();
        }
        else if (strPanelName == "GuildWarReadyUI")
        {
            return new GuildWarReadyUI();
        }
        else if (strPanelName == "GuildWarLobbyUI")
        {
            return new GuildWarLobbyUI();
        }
        else if (strPanelName == "GuildRewardPopupUI")
        {
            return new GuildRewardPopupUI();
        }
        else if (strPanelName == "MailUI")
        {
            return new MailUI();
        }
        else if (strPanelName == "AcceptAllUI")
        {
            return new AcceptAllUI();
        }
        else if (strPanelName == "VipAccepAlltUI")
        {
            return new VipAccepAlltUI();
        }
		else if (strPanelName == "CharacterEnhanceUI")
		{
			return new CharacterEnhanceUI();
		}
        else if (strPanelName == "FriendUI")
        {
            return new FriendUI();
        }
        else if (strPanelName == "FriendGiftAllUi")
        {
            return new FriendGiftAllUi();
        }
        else if (strPanelName == "ArenaUI")
        {
            return new ArenaUI();
        }
        else if (strPanelName == "ArenaRecordUI")
        {
            return new ArenaRecordUI();
        }
        else if (strPanelName == "ArenaRankingUI")
        {
            return new ArenaRankingUI();
        }
        else if (strPanelName == "ShopItemUI")
        {
            return new ShopItemUI();
        }
		else if (strPanelName == "CombineUI")
		{
			return new CombineUI();
		}
        else if (strPanelName == "RaidResultUI")
        {
            return new RaidResultUI();
        }
        else if (strPanelName == "ConquestResultUI")
        {
            return new ConquestResultUI();
        }
        else if (strPanelName == "ArenaResultUI")
        {
            return new ArenaResultUI();
        }
        else if (strPanelName == "DungeonResultUI")
        {
            return new DungeonResultUI();
        }
        else if (strPanelName == "GameResultUI")
        {
            return new GameResultUI();
        }
        else if (strPanelName == "MapStartUI")
        {
            return new MapStartUI();
        }
        else if (strPanelName == "EventStartUI")
        {
            return new EventStartUI();
        }
        else if (strPanelName == "SMissionUI")
        {
            return new SMissionUI();
        }
        else if (strPanelName == "HaienBlessUI")
        {
            return new HaienBlessUI();
        }
        else if (strPanelName == "ServerSelUI")
        {
            return new ServerSelUI();
        }
        else if (strPanelName == "NickRegisterUI")
        {
            return new NickRegisterUI();
        }
        else if (strPanelName == "NickChangeUI")
        {
            return new NickChangeUI();
        }
        else if (strPanelName == "TitleUI")
        {
            return new TitleUI();
        }
		else if (strPanelName == "ServerReconnectUI")
		{
			return new ServerReconnectUI();
		}
        else if (strPanelName == "ForgeUI")
        {
            return new ForgeUI();
        }
        else if (strPanelName == "ContinueUI")
        {
            return new ContinueUI();
        }
        else if (strPanelName == "SynthesisUI")
        {
            return new SynthesisUI();
        }
        else if (strPanelName == "EvolutionUI")
        {
            return new EvolutionUI();
        }
        else if (strPanelName == "PurchaseUI")
        {
            return new PurchaseUI();
        }
        else if (strPanelName == "PurchaseGemUI")
        {
            return new PurchaseGemUI();
        }
        else if (strPanelName == "ChatUI")
        {
            return new ChatUI();
        }
		else if (strPanelName == "SummonCharacterUI")
		{
			return new SummonCharacterUI();
		}
        else if (strPanelName == "VisitUI")
        {
            return new VisitUI();
        }
        else if (strPanelName == "VisitPartyInfoUI")
        {
            return new VisitPartyInfoUI();
        }
        else if (strPanelName == "LoginUI")
        {
            return new LoginUI();
        }
        else if (strPanelName == "FriendSelUI")
        {
            return new FriendSelUI();
        }
        else if (strPanelName == "ShopUI")
        {
            return new ShopUI();
        }
		else if (strPanelName == "ConquestShopUI")
		{
			return new ConquestShopUI();
		}
		else if (strPanelName == "ArenaShopUI")
		{
			return new ArenaShopUI();
		}
        else if (strPanelName == "RaidShopUI")
        {
            return new RaidShopUI();
        }
		else if (strPanelName == "EquipCombineUI")
		{
			return new EquipCombineUI();
		}
        else if (strPanelName == "StageInstanceCompleteUI")
        {
            return new StageInstanceCompleteUI();
        }
        else if (strPanelName == "ConquestStartUI")
        {
            return new ConquestStartUI();
        }
        else if (strPanelName == "ConquestRewardUI")
        {
            return new ConquestRewardUI();
        }
        else if (strPanelName == "RaidPartyUI")
        {
            return new RaidPartyUI();
        }
        else if (strPanelName == "DungeonStartUI")
        {
            return new DungeonStartUI();
        }
        else if (strPanelName == "RaidStartUI")
        {
            return new RaidStartUI();
        }
        else if (strPanelName == "FormationUI")
        {
            return new FormationUI();
        }
        else if (strPanelName == "PopupUI")
        {
            return new PopupUI();
        }
        else if (strPanelName == "CharacterPopupUI")
        {
            return new CharacterPopupUI();
        }
        else if (strPanelName == "LocationUI")
        {
            return new LocationUI();
        }
        else if (strPanelName == "ItemUI")
        {
            return new ItemUI();
        }
        else if (strPanelName == "ArenaStartUI")
        {
            return new ArenaStartUI();
        }
        else if (strPanelName == "InvenSellUI")
        {
            return new InvenSellUI();
        }
        else if (strPanelName == "InvenPopupUI")
        {
            return new InvenPopupUI();
        }
        else if (strPanelName == "ArenaRecordUI")
        {
            return new ArenaRecordUI();
        }
        else if (strPanelName == "ArenaRankingUI")
        {
            return new ArenaRankingUI();
        }
        else if (strPanelName == "ArenaPartyUI")
        {
            return new ArenaPartyUI();
        }
        else if (strPanelName == "UserLevelUpUI")
        {
            return new UserLevelUpUI();
        }
        else if (strPanelName == "InvenExpUI")
        {
            return new InvenExpUI();
        }
        else if (strPanelName == "NoInput")
        {
            return new NoInput();
        }
        else if (strPanelName == "FloatingNoInput")
        {
            return new FloatingNoInput();
        }
        else if (strPanelName == "GuildMemberSettingUI")
        {
            return new GuildMemberSettingUI();
        }
        else if (strPanelName == "GuildPopupUI")
        {
            return new GuildPopupUI();
        }
        else if (strPanelName == "GuildScriptoriumUI")
        {
            return new GuildScriptoriumUI();
        }
        else if (strPanelName == "TutorialUI")
        {
            return new TutorialUI();
        }
        else if (strPanelName == "GuildOptionUI")
        {
            return new GuildOptionUI();
        }
        else if (strPanelName == "GuildFormationUI")
        {
            return new GuildFormationUI();
        }
        else if(strPanelName == "ArenaReadyUI")
        {
            return new ArenaReadyUI();
        }
        else if (strPanelName == "EnchantPopupUI")
        {
            return new EnchantPopupUI();
        }
        else if (strPanelName == "ExploreUI")
        {
            return new ExploreUI();
        }
        else if (strPanelName == "ExplorePopupUI")
        {
            return new ExplorePopupUI();
        }
        else if (strPanelName == "ExploreStartUI")
        {
            return new ExploreStartUI();
        }
        else if (strPanelName == "RewardUI")
        {
            return new RewardUI();
        }
        else if (strPanelName == "EventUI")
        {
            return new EventUI();
        }
        else if (strPanelName == "SearchStartUI")
        {
            return new SearchStartUI();
        }
        else if (strPanelName == "SearchPopupUI")
        {
            return new SearchPopupUI();
        }
        else if (strPanelName == "ExploreRewardUI")
        {
            return new ExploreRewardUI();
        }
        else if (strPanelName == "ShipInfoUI")
        {
            return new ShipInfoUI();
        }
        else if (strPanelName == "ExploreRecordUI")
        {
            return new ExploreRecordUI();
        }
        else if (strPanelName == "ExploreResultUI")
        {
            return new ExploreResultUI();
        }
        else if (strPanelName == "IntroUI")
        {
            return new IntroUI();
        }
        else if (strPanelName == "RuleUI")
        {
            return new RuleUI();
        }
        else if(strPanelName == "ConnectionRewardUI")
        {
            return new ConnectionRewardUI();
        }
        else if (strPanelName == "RankingUI")
        {
            return new RankingUI();
        }
        else if (strPanelName == "DailyResetUI")
        {
            return new DailyResetUI();
        }
        else if (strPanelName == "PackageShopUI")
        {
            return new PackageShopUI();
        }
        else if (strPanelName == "BuyPopupUI")
        {
            return new BuyPopupUI();
        }
        else if (strPanelName == "LimitedEdition")
        {
            return new LimitedEdition();
        }
        else if (strPanelName == "PackageResultUI")
        {
            return new PackageResultUI();
        }
        else if (strPanelName == "LanguageUI")
        {
            return new LanguageUI();
        }
		else if (strPanelName == "PurchaseEventUI")
		{
			return new PurchaseEventUI();
		}
        else if (strPanelName == "ChatPopupUI")
        {
            return new ChatPopupUI();
        }
        else if (strPanelName == "MineResultUI")
        {
            return new MineResultUI();
        }
        else if (strPanelName == "ForgeEquipSelectUI")
        {
            return new ForgeEquipSelectUI();
        }
        else if (strPanelName == "ForgeMaterialSelectUI")
        {
            return new ForgeMaterialSelectUI();
        }
        else if (strPanelName == "EquipEnhanceMagicUI")
        {
            return new EquipEnhanceMagicUI();
        }
        else if (strPanelName == "EquipEnhanceTranscendUI")
        {
            return new EquipEnhanceTranscendUI();
        }
        else if (strPanelName == "EquipEnhanceNormalUI")
        {
            return new EquipEnhanceNormalUI();
        }
        else if (strPanelName == "EventNewYearUI")
        {
            return new EventNewyearUI();
        }
        else if (strPanelName == "NewconquestUI")
        {
            return new NewconquestUI();
        }
        else if (strPanelName == "ConquestRaidStartUI")
        {
            return new NewconquestRaidStartUI();
        }
        else if (strPanelName == "ConquestPopupUI")
        {
            return new NewconquestPopupUI();
        }
        else if (strPanelName == "CombineArenaLobbyUI")
        {
            return new CombineArenaLobbyUI();
        }
        else if (strPanelName == "CombineArenaStartUI")
        {
            return new CombineArenaStartUI();
        }
        else if (strPanelName == "CombineArenaReadyUI")
        {
            return new CombineArenaReadyUI();
        }
        else if (strPanelName == "CombineArenaResultUI")
        {
            return new CombineArenaResultUI();
        }
        else if (strPanelName == "CombineArenaPopupUI")
        {
            return new CombineArenaPopupUI();
        }
        else if (strPanelName == "CombineArenaPartyUI")
        {
            return new CombineArenaPartyUI();
        }
        else if (strPanelName == "VotePopupUI")
        {
            return new VotePopupUI();
        }
        else if (strPanelName == "AddCoinPopupUI")
        {
            return new AddCoinPopupUI();
        }
        else if (strPanelName == "CostumeShopUI")
        {
            return new CostumeShopUI();
        }
        else if (strPanelName == "CostumeShopInfoUI")
        {
            return new CostumeShopInfoUI();
        }
        else if(strPanelName == "ItemConfigUI")
        {
            return new ItemConfigUI();
        }
		else if (strPanelName == "ForgePopupUI")
		{
			return new ForgePopupUI();
		}
        // Unknown IDs print an error and return null. PlayCreateUI then skips the node, so the
        // prefab stays cached in m_UIObjDics without a panel.
        print("Err : [" + strPanelName + "] UIBase CreateUI(string UIName)");
        return null;
    }

	/// <summary>
	/// Requests a panel; the callback receives the panel and nSel once it exists. The returned node
	/// lets a caller attach data before creation.
	/// </summary>
	public UIAssetNode AddUI(string strPanelName, UICallback pCallback = null, int nSel = 0)
	{
		UIBase pUI = GetUI(strPanelName);
		// If the panel is already live, the callback runs now with the existing panel and no node
		// is returned.
		if (pUI != null)
		{
			if (pCallback != null)
			{
				pCallback(pUI, nSel);
			}
			return null;
		}

		string pURL;
		// An unregistered ID or empty path returns null, with no callback and no change to the
		// counters.
		if (!m_UIList.TryGetValue(strPanelName, out pURL))
		{
			return null;
		}
		if (string.IsNullOrEmpty(pURL))
		{
			return null;
		}

		// Balanced by the decrement in SetCreateUI when the prefab arrives.
		m_iAddUICnt++;

		UIAssetNode pAddUIAsset;
		if (!m_AddUIDics.TryGetValue(strPanelName, out pAddUIAsset))
		{
			pAddUIAsset = new UIAssetNode();
			m_AddUIDics.Add(strPanelName, pAddUIAsset);
		}
		if (pAddUIAsset == null)
		{
			return null;
		}
		pAddUIAsset.pID = strPanelName;
		pAddUIAsset.iValue = nSel;
		pAddUIAsset.pUICallback = pCallback;
		// Each repeated request refreshes this time, which restarts the 5-second hold in
		// IsInputPossible.
		pAddUIAsset.fCreatetime = Time.realtimeSinceStartup;

		AssetManager.eLoadType eType = AssetManager.eLoadType.eMainAsset;
		// Example: "ui/common/popupUI" loads as eLoadCommonUI and "ui/shop/shopui" as eMainAsset.
		if (pURL.IndexOf("common/") != -1)
		{
			eType = AssetManager.eLoadType.eLoadCommonUI;
		}

		GameObject pObj = null;
		// A cached prefab is queued synchronously, but the panel still appears only at the next
		// PlayCreateUI.
		if (m_UIObjDics.TryGetValue(strPanelName, out pObj))
		{
			SetCreateUI(pObj, strPanelName);
		}
		else
		{
			// The load finishes later through UIAssetCallback under the panel ID.
			AssetManager.Instance().Add(strPanelName, pURL, new AccestCallback(UIAssetCallback), 0, eType);
		}

		// Records the ID once, so IsUIName and IsExecuteTutorial see panels that are still
		// loading.
		bool bFind = false;
		for (int i = 0; i < m_UINameList.Count; i++)
		{
			if (strPanelName == m_UINameList[i])
			{
				bFind = true;
				break;
			}
		}
		if (bFind == false)
		{
			m_UINameList.Add(strPanelName);
		}

		return pAddUIAsset;
	}

	private void UIAssetCallback(UnityEngine.Object pObj, string pID, string pFilename,int iValue)
	{
		// SetCreateUI runs even for a failed load, so the pending count still drops; with a null
		// object the node stays in m_AddUIDics.
		GameObject pUIObj = pObj as GameObject;
		SetCreateUI(pUIObj, pID);
        if (pUIObj == null)
        {
            return;
        }
		// Once SetCreateUI holds the prefab, the loaded file name is passed to
		// AssetManager.RemoveData.
		AssetManager.Instance().RemoveData(pFilename);
	}

	private void SetCreateUI(GameObject pObj, string pID)
	{
		// Clamped at zero, so an extra delivery cannot make the count negative.
		m_iAddUICnt--;

		if (m_iAddUICnt < 0)
		{
			m_iAddUICnt = 0;
		}

		UIAssetNode pAddUIAsset = null;
		// When no node is pending for this ID, such as a second delivery after the first was
		// consumed, nothing is queued.
		if (m_AddUIDics.TryGetValue(pID, out pAddUIAsset) == false)
		{
			return;
		}

		// A null prefab leaves the node pending; IsInputPossible stops counting it once 5 seconds
		// have passed since its request.
		if (pObj == null)
		{
			return;
		}
		GameObject pAddObj = null;
		// The first prefab cached for an ID is kept.
		if (m_UIObjDics.TryGetValue(pID, out pAddObj) == false)
		{
			m_UIObjDics.Add(pID, pObj);
		}

		// Moves the node from pending to ready; PlayCreateUI instantiates it on the next Update.
		m_AddUIDics.Remove(pID);
		m_CreateUIs.Add(pAddUIAsset);
		pAddUIAsset.pUIObj = pObj;
	}

	public void ClearUIObjDic()
	{
		// After this, the next AddUI for any panel loads its prefab through AssetManager again.
		m_UIObjDics.Clear();
	}

    public void RemoveUI(string strPanelName)
    {
        UIBase pUI = GetUI(strPanelName);
        if (pUI == null)
        {
            return;
        }
        // Release runs before the root object is destroyed. The path is handed back to
        // AssetManager only when asset bundles are in use.
        if (pUI.GetParentUI() != null)
        {
            pUI.Release();
            UnityEngine.Object.DestroyObject(pUI.GetParentUI());
			string pURL;
			if (m_UIList.TryGetValue(strPanelName, out pURL) && DataManager.bLoadAssetBundle)
			{
				AssetManager.Instance().RemoveData(pURL);
			}
        }
        // The entry is removed even when the panel has no root object. The cached prefab in
        // m_UIObjDics stays, so a later AddUI instantiates from it.
        m_UIDic.Remove(strPanelName);
		m_UINameList.Remove(strPanelName);
    }

	/// <summary>
	/// 게임이나 로비등 씬 이동시 없애야 하는 UI들을 제거한다.
	/// </summary>
	public void RemoveSceneUI()
    {
		// Keys are copied first because RemoveUI removes entries from m_UIDic, which would break a
		// foreach over it.
		List<string> pNameList = new List<string>();

		foreach (string sKey in m_UIDic.Keys)
        {
			pNameList.Add(sKey);
        }

        for (int i = 0; i < pNameList.Count; i++)
        {
			// These overlay and loading panels survive scene changes; everything else is removed.
			if (pNameList[i] == "LoadingUI" ||
				pNameList[i] == "AcheiveCompleteUI" ||
				pNameList[i] == "NoInput" ||
				pNameList[i] == "TutorialUI" ||
				pNameList[i] == "FloatingNoInput" ||
				pNameList[i] == "ContinueUI")
            {
                continue;
            }

            RemoveUI(pNameList[i]);
        }
		pNameList.Clear();
    }

    /// <summary>
    /// 잘못된 UI가 있으면 NULL이 리턴된다.
    /// </summary>
    public UIBase GetUI(string strPanelName)
	{
        // Panels still loading are not in m_UIDic yet, so this returns null for them as it does
        // for unknown IDs.
        UIBase pUI;
        if (m_UIDic.TryGetValue(strPanelName, out pUI))
		{
            return pUI;
        }
        return null;
    }

    /// <summary>
    /// Unlike GetUI, this is true as soon as AddUI has accepted the ID, even before the panel
    /// exists.
    /// </summary>
    public bool IsUIName(string strPanelName)
    {
        for (int i = 0; i < m_UINameList.Count; i++)
        {
            if (strPanelName == m_UINameList[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// False while the tutorial is showing, or while any listed panel has been requested and not
    /// removed, whether open or still loading. An empty name list gives true.
    /// </summary>
    public bool IsExecuteTutorial()
    {
        string strUIPannelName = string.Empty;
        if (TutorialManager.IsVisible() == true)
        {
            return false;
        }
        for (int i = 0; i < m_UINameList.Count; i++)
        {
            strUIPannelName = m_UINameList[i];
            if (strUIPannelName == "AttendUI" ||
                strUIPannelName == "NoticeUI" ||
                strUIPannelName == "PurchaseUI" ||
                strUIPannelName == "PurchaseGemUI" ||
                strUIPannelName == "OptionUI" ||
                strUIPannelName == "DailyResetUI" ||
                strUIPannelName == "RewardUI" ||
                strUIPannelName == "ConnectionRewardUI" ||
                strUIPannelName == "EventUI" ||
                strUIPannelName == "PackageUI" ||
                strUIPannelName == "MailUI" ||
                strUIPannelName == "AchievementUI" ||
                strUIPannelName == "RankingUI" ||
                strUIPannelName == "AcceptAllUI" ||
                strUIPannelName == "ChatUI" ||
                strUIPannelName == "PopupUI" ||
                strUIPannelName == "UserLevelUpUI" ||
                strUIPannelName == "LimitedEdition" ||
                strUIPannelName == "LoadingUI")
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Release events are dropped for null objects, during payment and while tutorial input is
    /// locked. With the tutorial visible only TutorialUI receives them; otherwise every live panel
    /// does, with no root filter.
    /// </summary>
    public void OnRelease(GameObject gs)
    {
        if (gs == null)
        {
            return;
        }

        if (PayManager.Intance().GetPayProcess() == true)
        {
            return;
        }

        if (TutorialManager.m_bNoInput == true)
        {
            return;
        }

        if (TutorialManager.IsVisible() == true)
        {
            TutorialUI pTutorialUI = TutorialManager.GetTutorialUI();
            if (pTutorialUI != null)
            {
                pTutorialUI.OnGameRelease(gs);
            }
        }
        else
        {
            foreach (var ui in m_UIDic.Values)
            {
                if (ui == null)
                {
                    continue;
                }
                ui.OnRelease(gs);
            }
        }
    }

    /// <summary>
    /// Checkbox events pass the same gates, and while the tutorial is visible they are dropped
    /// entirely. Only panels whose root transform is the event object's root receive the event, and
    /// all such panels do.
    /// </summary>
    public void OnActivate(GameObject gs)
    {
		if (gs == null) 
		{
			return;
		}

        if (TutorialManager.m_bNoInput == true)
        {
            return;
        }

        if (PayManager.Intance().GetPayProcess() == true)
        {
            return;
        }

        if (TutorialManager.IsVisible() == false)
        {
            Transform pRootTrans = gs.transform.root;
			foreach (var ui in m_UIDic.Values)
            {
				if(ui == null)
				{
				    continue;
				}
                if (ui.GetRootTransform() != pRootTrans)
                {
                    continue;
                }
                ui.OnActivate(gs);
            }
        }
    }

    /// <summary>
    /// Gated only by null and payment state; tutorial state does not block hover events, which go
    /// to every live panel.
    /// </summary>
    public void OnMouseOver(GameObject gs)
    {
        if (gs == null)
        {
            return;
        }

        if (PayManager.Intance().GetPayProcess() == true)
        {
            return;
        }

		foreach (var ui in m_UIDic.Values)
        {
			if(ui == null)
			{
				continue;
			}
			ui.OnMouseOver(gs);
        }
    }

    public void OnClick(GameObject gs)
    {
        if (gs == null)
        {
            return;
        }

        // Clicks are ignored while any AddUI load is pending.
        if (m_iAddUICnt > 0)
        {
            return;
        }

        if (TutorialManager.m_bNoInput == true)
        {
            return;
        }

        if (PayManager.Intance().GetPayProcess() == true)
        {
            return;
        }

        if (TutorialManager.IsVisible() == true)
        {
            TutorialUI pTutorialUI = TutorialManager.GetTutorialUI();
            if (pTutorialUI != null)
            {
                // Tutorial clicks go to OnGameClick when the tutorial's working panel is GameUI,
                // and to OnMenuClick otherwise.
                if(TutorialManager.m_pWorkUI != null &&
					TutorialManager.m_pWorkUI.m_strUIPanelName == "GameUI")
				{
                    pTutorialUI.OnGameClick(gs);
                }
                else
                {
                    pTutorialUI.OnMenuClick(gs);
                }
            }
        }
        else
        {
            // Only the first live panel sharing the clicked object's root handles the click, in
            // dictionary enumeration order. The break also keeps the foreach from continuing after
            // a handler adds or removes panels.
            Transform pRootTrans = gs.transform.root;
			foreach (var ui in m_UIDic.Values)
            {
				if(ui == null)
				{
					continue;
				}
                if (ui.GetRootTransform() != pRootTrans)
                {
                    continue;
                }
                ui.OnClick(gs);
                break;
            }
        }
    }

    /// <summary>
    /// Gated like OnRelease; with the tutorial visible only TutorialUI receives the press.
    /// </summary>
    public void OnPress(GameObject gs)
    {
        if (gs == null)
        {
            return;
        }

        if (TutorialManager.m_bNoInput == true)
        {
            return;
        }

        if (PayManager.Intance().GetPayProcess() == true)
        {
            return;
        }

        if (TutorialManager.IsVisible() == true)
        {
            TutorialUI pTutorialUI = TutorialManager.GetTutorialUI();
            if (pTutorialUI != null)
            {
                pTutorialUI.OnPress(gs);
            }
        }
        else
        {
			foreach (var ui in m_UIDic.Values)
            {
                if (ui == null)
                {
                    continue;
                }
                ui.OnPress(gs);
            }
        }
    }

    /// <summary>
    /// Gated only by null and payment state, like OnMouseOver.
    /// </summary>
    public void OnMouseOut(GameObject gs)
    {
        if (gs == null)
        {
            return;
        }

        if (PayManager.Intance().GetPayProcess() == true)
        {
            return;
        }

		foreach (var ui in m_UIDic.Values)
        {
			if(ui == null)
			{
				continue;
			}
            ui.OnMouseOut(gs);
        }
    }

    public void OnSelect(string selString)
    {
        // An empty selection is ignored; every live panel receives any other value.
        if (selString == string.Empty)
        {
            return;
        }
		foreach (var ui in m_UIDic.Values)
        {
			if(ui == null)
			{
				continue;
			}
            ui.OnSelect(selString);
        }
    }

    /// <summary>
    /// Wires one panel's controls back to the manager; PlayCreateUI calls it after Create and
    /// before PostCreate.
    /// </summary>
    public void SettingUIPannel(GameObject gs)
    {
        if (gs == null)
        {
            return;
        }

        // Inactive children are included, so controls hidden at creation are wired too.
        UIButton[] uiBtns = gs.GetComponentsInChildren<UIButton>(true);
        int i;
        
        if (uiBtns != null)
        {

            for (i = 0; i < uiBtns.Length; i++)
            {
                if (uiBtns[i] == null)
                {
                    continue;
                }

                // Each button gets one message per trigger, reusing an existing one where present.
                FindOrCreateButtonMessage(uiBtns[i].gameObject, UIButtonMessage.Trigger.OnClick);
                FindOrCreateButtonMessage(uiBtns[i].gameObject, UIButtonMessage.Trigger.OnPress);
                FindOrCreateButtonMessage(uiBtns[i].gameObject, UIButtonMessage.Trigger.OnRelease);
                FindOrCreateButtonMessage(uiBtns[i].gameObject, UIButtonMessage.Trigger.OnMouseOut);
                FindOrCreateButtonMessage(uiBtns[i].gameObject, UIButtonMessage.Trigger.OnMouseOver);
            }
        }

        UICheckbox[] uiCheck = gs.GetComponentsInChildren<UICheckbox>(true);
        if (uiCheck != null)
        {
            for (i = 0; i < uiCheck.Length; i++)
            {
                if (uiCheck[i] == null)
                {
                    continue;
                }
                // Checkboxes send "OnActivate" to m_Parent.
                uiCheck[i].functionName = "OnActivate";
                uiCheck[i].eventReceiver = m_Parent;
            }
        }

        UIPopupList[] uiPopups = gs.GetComponentsInChildren<UIPopupList>(true);
        if (uiPopups != null)
        {
            for (i = 0; i < uiPopups.Length; i++)
            {
                if (uiPopups[i] == null)
                {
                    continue;
                }
                // Popup lists call OnSelect on the panel root by message, and also call this
                // manager's OnSelect directly through the delegate.
                uiPopups[i].eventReceiver = gs;
                uiPopups[i].functionName = "OnSelect";
                uiPopups[i].onSelectionChange = OnSelect;
            }
        }
    }

	/// <summary>
	/// 이 UI 프리팹에 있는 카메라의 깊이값중 가장 높은 값을 리턴해준다.
	/// </summary>
	/// <param name="gs"></param>
	/// <returns></returns>
	public float GetPostCameraDepth(GameObject gs)
	{
		if(gs == null)
		{
			return 0.0f;
		}
		// Starts at 0, so with no cameras, or only negative depths, the result is 0; depths -1, 3
		// and 5 give 5. PlayCreateUI stores the result as m_fCameraDepth, which the Escape handler
		// uses to pick the topmost panel.
		float value = 0.0f;
		int i = 0;
		Camera[] pCams = gs.GetComponentsInChildren<Camera>(true);
		if(pCams != null)
		{
			for(i = 0; i < pCams.Length; i++)
			{
				if(pCams[i] == null)
				{
					continue;
				}

				if(pCams[i].depth > value)
				{
					value = pCams[i].depth;
				}
			}
		}

		return value;
	}

    public bool IsOverUI()
    {
        // True when NGUI reports no hovered object.
        if (UICamera.hoveredObject == null)
        {
            return true;
        }
        return false;

    }

    public void FindOrCreateButtonMessage(GameObject pGs, UIButtonMessage.Trigger Type)
    {
        int i = 0;
        // The search also covers child objects. An existing message for this trigger anywhere
        // below the button is retargeted to m_Parent, and no new component is added.
        UIButtonMessage[] pbmsgs = pGs.GetComponentsInChildren<UIButtonMessage>(true);
        if (pbmsgs != null)
        {
            for (i = 0; i < pbmsgs.Length; i++)
            {
                if (pbmsgs[i] == null)
                {
                    continue;
                }
                if (pbmsgs[i].trigger != Type)
                {
                    continue;
                }

                pbmsgs[i].target = m_Parent;
                return;
            }
        }

        // Otherwise a new component is added to the button itself, with a function name equal to
        // the trigger name.
        UIButtonMessage btnMsgs = pGs.AddComponent(typeof(UIButtonMessage)) as UIButtonMessage;
        if (btnMsgs == null)
        {
            return;
        }
        btnMsgs.trigger = Type;
        switch (Type)
        {
            case UIButtonMessage.Trigger.OnMouseOut:
                btnMsgs.functionName = "OnMouseOut";
                break;
            case UIButtonMessage.Trigger.OnPress:
                btnMsgs.functionName = "OnPress";
                break;
            case UIButtonMessage.Trigger.OnClick:
                btnMsgs.functionName = "OnClick";
                break;
            case UIButtonMessage.Trigger.OnRelease:
                btnMsgs.functionName = "OnRelease";
                break;
            case UIButtonMessage.Trigger.OnMouseOver:
                btnMsgs.functionName = "OnMouseOver";
                break;
        }
        btnMsgs.target = m_Parent;
    }

    /// <summary>
    /// Each frame, pending panels are created first, effects are advanced next, and the Escape key
    /// is handled last. Unity also reports the Android back button as Escape.
    /// </summary>
    public void Update()
    {
        PlayCreateUI();

        Update2DEffect();

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape is ignored until NoInput exists, and while it is active, while the tutorial
            // shows and during payment.
            NoInput pNoInput = Instance().GetUI("NoInput") as NoInput;
            if (pNoInput == null)
            {
                return;
            }
            if (pNoInput.GetActive() == true)
            {
                return;
            }
            if (TutorialManager.IsVisible() == true)
            {
                return;
            }
            if (PayManager.Intance().GetPayProcess() == true)
            {
                return;
            }
            if (SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) == true)
            {
                // In the lobby with only default panels open, Escape asks to quit. Otherwise it
                // closes the active non-default panel with the highest camera depth, if that panel
                // allows it.
                if (IsApplicationQuitPossible() == true)
                {
                    Instance().OpenPopup(EndGameFunc, null, DataManager.Instance().GetGameText("AppClose_ReqGameEnd"),
                        ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0);
                }
                else
                {
                    UIBase closeUI = null;
                    foreach (var ui in m_UIDic.Values)
                    {
                        if(ui == null || ui.GetActive() == false)
                        {
                            continue;
                        }

                        if(IsLobbyDefaultUI(ui.m_strUIPanelName) == true)
                        {
                            continue;
                        }

                        // Example: with ShopUI at depth 10 and PopupUI at depth 20 both active,
                        // PopupUI closes; on equal depth the first one found is kept.
                        if(closeUI == null)
                        {
                            closeUI = ui;
                        }
                        else if(ui.m_fCameraDepth > closeUI.m_fCameraDepth)
                        {
                            closeUI = ui;
                        }    
                    }
                    if(closeUI != null && closeUI.IsPossibleClose() == true)
                    {
                        closeUI.CloseUI();
                    }
                }
            }
            else if (SceneManager.Instance().IsNowScene(SceneType.EScene_Game))
            {
				// In a game, a chat popup closes first, then chat, one per key press.
				ChatPopupUI pChatPopupUI = Instance().GetUI("ChatPopupUI") as ChatPopupUI;
				if(pChatPopupUI != null)
				{
					pChatPopupUI.CloseUI();
					return;
				}
				ChatUI pChatUI = Instance().GetUI("ChatUI") as ChatUI;
				if(pChatUI != null)
				{
					pChatUI.CloseUI();
					return;
				}

                GameUI pGameUI = Instance().GetUI("GameUI") as GameUI;
                if (pGameUI != null)
                {
                    // While paused, Escape removes any popup and ends the game. Otherwise it asks
                    // to close the game, unless one of the ready screens is live.
                    if (pGameUI.IsPauseGame() == true)
                    {
                        PopupUI pPopupUI = Instance().GetUI("PopupUI") as PopupUI;
                        if (pPopupUI != null)
                        {
                            Instance().RemoveUI("PopupUI");
                        }
                        pGameUI.EndGameFunc(false);
                    }
                    else if (Instance().GetUI("ArenaReadyUI") == null &&
                        Instance().GetUI("CombineArenaReadyUI") == null &&
                        Instance().GetUI("GuildWarReadyUI") == null)
                    {
                        pGameUI.RequstCloseGame();
                    }
                }
            }
			else if (SceneManager.Instance().IsNowScene(SceneType.EScene_Login))
			{
				// On the login scene the server list closes first; otherwise the quit prompt opens
				// while the title or login panel is active.
				UIBase pUI = GetUI("ServerSelUI");
				if (pUI != null)
				{
					pUI.CloseUI();
					return;
				}

				TitleUI pTitleUI = Instance().GetUI("TitleUI") as TitleUI;
				LoginUI pLoginUI = Instance().GetUI("LoginUI") as LoginUI;
				if ((pTitleUI != null && pTitleUI.GetActive()) || 
					(pLoginUI != null && pLoginUI.GetActive()))
				{
					Instance().OpenPopup(EndGameFunc, null, DataManager.Instance().GetGameText("AppClose_ReqGameEnd"),
									ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0);
				}
			}
        }
    }

    protected void PlayCreateUI()
    {
		if(m_CreateUIs.Count == 0)
		{
			return;
		}

		int i = 0;
		// Each ready node becomes one live panel. Callbacks run inside this loop, and an AddUI for
		// a cached prefab appends to m_CreateUIs; because Count is read on each pass, this loop
		// handles that node in the same pass.
		for(i = 0; i < m_CreateUIs.Count; i++)
		{
			if(m_CreateUIs[i] == null || m_CreateUIs[i].pUIObj == null)
			{
				continue;
			}
			UIBase pUI = null;
			// A panel that is already live is skipped, and its node is dropped at the Clear below
			// without running its callback.
			if(m_UIDic.TryGetValue(m_CreateUIs[i].pID, out pUI))
			{
				continue;
			}

			pUI = CreateUI(m_CreateUIs[i].pID);
			if(pUI == null)
			{
				continue;
			}

			GameObject pObj = Instantiate(m_CreateUIs[i].pUIObj);
			if(pObj == null)
			{
				continue;
			}
			// Panels survive scene loads, so RemoveSceneUI or RemoveUI must destroy them.
			DontDestroyOnLoad(pObj);

			// The panel is named and given its root before Create, then registered before wiring
			// and PostCreate. The popup settings and the caller's callback therefore see a fully
			// set-up panel.
			pUI.m_strUIPanelName = m_CreateUIs[i].pID;
			pUI.SetParentUI(pObj);
			pUI.Create();

			m_UIDic.Add(m_CreateUIs[i].pID, pUI);
			SettingUIPannel(pUI.GetParentUI());
			pUI.PostCreate();
			pUI.m_fCameraDepth = UIManager.Instance().GetPostCameraDepth(pUI.GetParentUI());

			if (m_CreateUIs[i].pPopUpInfo != null)
			{
				UiPopupAccestCallback(m_CreateUIs[i].pPopUpInfo, pUI);
			}

			if(m_CreateUIs[i].pUICallback != null)
			{
				m_CreateUIs[i].pUICallback(pUI, m_CreateUIs[i].iValue);
			}

			AddCreateUIFade(pUI);
		}
		// Every node is discarded, including those skipped above.
		m_CreateUIs.Clear();
    }

	public void AddCreateUIFade(UIBase pUI)
	{
		// Only the first active UIFade under the root is tracked, since GetComponentInChildren
		// without arguments skips inactive objects; a panel without one adds nothing.
		GameObject pObj = pUI.GetParentUI();

		UIFade pFade = pObj.GetComponentInChildren<UIFade>();
		if (pFade == null)
		{
			return;
		}

		CreateFadeUI pCreateFadeUI = new CreateFadeUI();
		pCreateFadeUI.pFade = pFade;
		pCreateFadeUI.fCreateTime = Time.realtimeSinceStartup;

		this.m_CreateFadeUIs.Add(pCreateFadeUI);
	}

	//FromPiece-------------------------------------------------
    public void TextureLoadCallback(UnityEngine.Object pObj, string pID, string pFilename,int iValue)
    {
        AssetBundle pAssetbundle;
        // If a bundle is already held for this ID, the call ends before any texture is filled.
        if (m_PieceBundleDic.TryGetValue(pID, out pAssetbundle))
        {
            return;
        }

        // A failed load leaves pAssetbundle null, so every waiting texture for this asset is
        // marked as failed.
        pAssetbundle = pObj as AssetBundle;
        if (pAssetbundle != null)
        {
            m_PieceBundleDic.Add(pID, pAssetbundle);
        }

		// Fills each texture still waiting on this asset name; those that already have a texture
		// are left alone.
		foreach(var tex in m_UITexDic.Values)
        {
			if(tex == null || tex.m_pUITex != null)
            {
                continue;
            }
            if (tex.m_strAssetName != pID)
            {
                continue;
            }
			
			if (pAssetbundle != null)
            {
                tex.m_pUITex = pAssetbundle.LoadAsset(tex.m_strPieceName) as Texture2D;
            }
			if (tex.m_pUITex == null)
			{
				tex.SetLoadFail();
			}
        }
    }

    /// <summary>
    /// Returns the cached record for a piece path, filling its texture if it is still missing. In
    /// Resources mode it loads "imgpiece/" plus the file name at once. In bundle mode it may return
    /// a record whose texture arrives later through TextureLoadCallback.
    /// </summary>
    public UITextureInfo GetUITex(string pStrFile)
    {
        UITextureInfo pUIImageInfo = null;
        if (m_UITexDic.TryGetValue(pStrFile, out pUIImageInfo))
        {
            if (DataManager.bLoadAssetBundle)
            {
				if(pUIImageInfo.m_pUITex == null)
				{
					SetTexBundleData(pUIImageInfo);
				}
            }
            else
            {
				if(pUIImageInfo.m_pUITex == null)
				{
					pUIImageInfo.m_pUITex = Resources.Load("imgpiece/" + pUIImageInfo.GetFileName(), typeof(Texture2D)) as Texture2D;
				}
            }
            return pUIImageInfo;
        }

        if (!DataManager.bLoadAssetBundle)
        {
            pUIImageInfo = new UITextureInfo();
            pUIImageInfo.SetTexFile(pStrFile);
            pUIImageInfo.m_pUITex = Resources.Load("imgpiece/" + pUIImageInfo.GetFileName(), typeof(Texture2D)) as Texture2D;
            // Only successful Resources loads are cached, so a missing file is retried on every
            // call and returned marked as failed.
            if (pUIImageInfo.m_pUITex != null)
            {
                m_UITexDic.Add(pStrFile, pUIImageInfo);
            }
			else
			{
				pUIImageInfo.SetLoadFail();
			}
        }
        else
        {
            string strAssetName, strPieceName;
            // Bundle paths need a slash: "icons/hero_01" splits into asset "icons" and piece
            // "hero_01", and a path without one returns null.
            int strSlashIndex = pStrFile.IndexOf("/");
            if (strSlashIndex < 0)
            {
                return null;
            }
            strAssetName = pStrFile.Substring(0, strSlashIndex);
            strPieceName = pStrFile.Substring(strSlashIndex + 1, pStrFile.Length - (strSlashIndex + 1));

            pUIImageInfo = new UITextureInfo();
            pUIImageInfo.m_strAssetName = strAssetName;
            pUIImageInfo.m_strPieceName = strPieceName;
			pUIImageInfo.SetTexFile(pStrFile);
            SetTexBundleData(pUIImageInfo);
            // Cached before the texture exists, so TextureLoadCallback can find and fill it.
            m_UITexDic.Add(pStrFile, pUIImageInfo);
        }
        return pUIImageInfo;
    }

    /// <summary>
    /// In bundle mode, loads the piece at once from a bundle already held, or asks for the bundle
    /// to be loaded. It does nothing in Resources mode or for null.
    /// </summary>
    public void SetTexBundleData(UITextureInfo pTex)
    {
        if (!DataManager.bLoadAssetBundle || pTex == null)
        {
            return;
        }
        AssetBundle pAssetbundle;
        if (m_PieceBundleDic.TryGetValue(pTex.m_strAssetName, out pAssetbundle))
        {
            pTex.m_pUITex = pAssetbundle.LoadAsset(pTex.m_strPieceName) as Texture2D;
			if (pTex.m_pUITex == null)
			{
				pTex.SetLoadFail();
			}
        }
        else
        {
            // Requests the bundle under the asset name, the key TextureLoadCallback uses for
            // m_PieceBundleDic.
            LoadTexBundle(pTex.m_strAssetName);
        }
    }

    public void RemoveTextureAsset(string pStrFile)
    {
		if (string.IsNullOrEmpty(pStrFile))
		{
			return;
		}
        // Reduces a piece path to its asset name, so "icons/hero_01" becomes "icons"; a slash at
        // index 0 is not stripped.
        int strSlashIndex = pStrFile.IndexOf("/");
        if (strSlashIndex > 0)
        {
            pStrFile = pStrFile.Substring(0, strSlashIndex);
        }
        AssetBundle pTex;
        if (m_PieceBundleDic.TryGetValue(pStrFile, out pTex))
        {
            m_PieceBundleDic.Remove(pStrFile);
        }
        // The bundle is forgotten here and "imgpiece/icons" is handed to AssetManager.RemoveData;
        // entries in m_UITexDic are untouched.
        pStrFile = "imgpiece/" + pStrFile ;
        AssetManager.Instance().RemoveData(pStrFile);
    }

    public void LoadTexBundle(string strAssetName)
    {
		if (string.IsNullOrEmpty(strAssetName))
		{
			return;
		}
        // TextureLoadCallback does not use load value 0.
        AssetManager.Instance().Add(strAssetName, "imgpiece/" + strAssetName, 
            new AccestCallback(TextureLoadCallback), 0, AssetManager.eLoadType.eAssetOnly);
    }

    public void ClearPieceTexture()
    {
		// Every record is released before the cache is cleared; the piece bundles in
		// m_PieceBundleDic stay.
		foreach(var tex in m_UITexDic.Values)
        {
			tex.ReleaseData();
        }
        m_UITexDic.Clear();
    }

    //NoInput----------------------------------------------------------------------------
    public void SetUIInteractiveEnable(bool bEnable, bool bEffectView = true)
    {
        NoInput pNoInput = GetUI("NoInput") as NoInput;
        if (pNoInput == null)
        {
            return;
        }
        // Enabling input hides the blocking NoInput panel. Nothing happens if NoInput has not been
        // created, and bEffectView is applied either way.
        if (bEnable)
        {
            pNoInput.SetActive(false);
        }
        else
        {
            pNoInput.SetActive(true);
        }
        pNoInput.SetEffectView(bEffectView);
    }

    public void SetFloatingUIInteractiveEnable(bool bEnable)
    {
        FloatingNoInput pNoInput = GetUI("FloatingNoInput") as FloatingNoInput;
        if (pNoInput == null)
        {
            return;
        }
        // Uses the same inversion for the FloatingNoInput panel.
        if (bEnable)
        {
            pNoInput.SetActive(false);
        }
        else
        {
            pNoInput.SetActive(true);
        }
    }

    public void SetUIPanelInputEnable(UIBase pUI, bool bEnable)
    {
        if (pUI == null)
        {
            return;
        }

        int i = 0;
        // Includes inactive children. The previous state is not saved, so enabling turns on every
        // collider, including ones that were off before.
        var pColiders = pUI.GetParentUI().GetComponentsInChildren<BoxCollider>(true);
        if (pColiders == null)
        {
            return;
        }
        for (i = 0; i < pColiders.Length; i++)
        {
            pColiders[i].enabled = bEnable;
        }
    }

    public void SetTutorialUIEnable(GameObject pCheckUI, bool bEnable = true)
    {
        int i = 0;
        int j = 0;
        // Enabling restores every recorded collider and clears the list, whatever pCheckUI is.
        if (bEnable == true)
        {
            for (i = 0; i < m_pUITutorialCheckBox.Count; i++)
            {
                if (m_pUITutorialCheckBox[i] == null)
                {
                    continue;
                }
                m_pUITutorialCheckBox[i].enabled = true;
            }
            m_pUITutorialCheckBox.Clear();
            return;
        }

        // Colliders inside pCheckUI are recorded too, so enabling again restores them.
        m_pUITutorialCheckBox.Clear();
        BoxCollider[] pColiders2 = null;
        if (pCheckUI != null)
        {
            pColiders2 = pCheckUI.GetComponentsInChildren<BoxCollider>(true);
        }
        // Disabling walks every collider of every live panel. Colliders inside pCheckUI stay on
        // only when the tutorial's working panel is GameUI.
        foreach (var ui in m_UIDic.Values)
        {
            var pParentUI = ui.GetParentUI();
            if (pParentUI == null)
            {
                continue;
            }

            BoxCollider[] pColiders = pParentUI.GetComponentsInChildren<BoxCollider>(true);
            for (i = 0; i < pColiders.Length; i++)
            {
                bool bFind = false;
                if (pColiders2 != null)
                {
                    for (j = 0; j < pColiders2.Length; j++)
                    {
                        if (pColiders[i] == pColiders2[j])
                        {
                            if(TutorialManager.m_pWorkUI.m_strUIPanelName == "GameUI")
							{
								pColiders[i].enabled = true;
							}
							else
							{
								pColiders[i].enabled = false;
							}
                            m_pUITutorialCheckBox.Add(pColiders[i]);
                            bFind = true;
                            break;
                        }
                    }
                }
                if (bFind == false)
                {
                    m_pUITutorialCheckBox.Add(pColiders[i]);
                    // Outside pCheckUI, popup OK and Cancel buttons stay usable. TargetButton
                    // stays on only for a non-GameUI tutorial that has a pCheckUI, and all other
                    // colliders are turned off.
                    if (pColiders[i].name == "PopupCancelButton" ||
                        pColiders[i].name == "PopupOKButton")
                    {
                        pColiders[i].enabled = true;
                    }
                    else if (pColiders[i].name == "TargetButton")
                    {
                        if (TutorialManager.m_pWorkUI != null &&
                            TutorialManager.m_pWorkUI.m_strUIPanelName == "GameUI")
                        {
                            pColiders[i].enabled = false;
                        }
                        else if(pCheckUI == null)
                        {
                            pColiders[i].enabled = false;
                        }
                        else
                        {
                            pColiders[i].enabled = true;
                        }
                    }
                    else
                    {
                        pColiders[i].enabled = false;
                    }
                }
            }
        }
    }

    public int GetUICount()
    {
        // Counts live panels only, not those still loading.
        return m_UIDic.Count;
    }

	public  static float Get2DEffectPosX(int iPos)
	{
		// Divides by 360, so 180 gives 0.5.
		return iPos / 360f;
	}

	public static float Get2DEffectPosY(int iPos)
	{
		// Negated so larger values move down: 180 gives -0.5.
		return -(float)iPos / 360f;
	}
//	프리로드
	public void PreLoad2DEffect(string EffectName)
	{
		// Loads an effect's prefab ahead of use in Resources mode only. In bundle mode the name is
		// built but nothing is loaded, and unknown IDs do nothing.
		UI2DEffectData pData = null;
		string strFileName = string.Empty;
		if (m_UI2DEFfectDatas.TryGetValue(EffectName, out pData))
		{
			strFileName = pData.strPath;
			if (pData.iLocal == 1)
			{
				switch (DataManager.Instance().m_eLanguageType)
				{
				case ELanguageType.ELanguageType_Korea:
					// These suffixes match the ones in Create2DEffect, and resource names are
					// matched exactly as written.
					strFileName += "_kor";
					break;
				case ELanguageType.ELanguageType_English:
					strFileName += "_eng";
					break;
                case ELanguageType.ELanguageType_Japan:
                    strFileName += "_jpn";
                    break;
                case ELanguageType.ELanguageType_Taiwan:
                    strFileName += "_twn";
                    break;
                case ELanguageType.ELanguageType_Thailand:
                    strFileName += "_tha";
                    break;
                default:
                    Debug.Log("NotFindLangage, PreLoad2DEffect() : " + DataManager.Instance().m_eLanguageType.ToString());
                    strFileName += "_eng";
                    break;
				}
			}

			// Example: path "uiimg/uifx/fx_win" with iLocal 1 in Japanese tries
			// "uiimg/uifx/fx_win_jpn", then "uiimg/uifx/fx_win_eng". An unlocalized effect whose
			// prefab is missing also gets this "_eng" retry.
			if (!DataManager.bLoadAssetBundle)
			{
				if (pData.m_pObj == null)
				{
					pData.m_pObj = Resources.Load(strFileName, typeof(GameObject)) as GameObject;
					if (pData.m_pObj != null)
					{
						pData.m_bLoad = true;
					}
					else
					{
						strFileName = pData.strPath;
						strFileName += "_eng";
						pData.m_pObj = Resources.Load(strFileName, typeof(GameObject)) as GameObject;
						if (pData.m_pObj != null)
						{
							pData.m_bLoad = true;
						}
					}
				}
			}

		}
	}

	/// <summary>
	/// Resolves the prefab the same way PreLoad2DEffect does, then records and returns a new
	/// effect. Unknown or empty names return null with nothing recorded.
	/// </summary>
	public UI2DEffect Create2DEffect(string EffectName, bool IsLoop = false)
	{
		if (string.IsNullOrEmpty(EffectName))
		{
			return null;
		}
		UI2DEffectData pData = null;
		string strFileName = string.Empty;

		if (m_UI2DEFfectDatas.TryGetValue(EffectName, out pData))
		{
			strFileName = pData.strPath;
			if (pData.iLocal == 1)
			{
				switch (DataManager.Instance().m_eLanguageType)
				{
				case ELanguageType.ELanguageType_Korea:
					strFileName += "_kor";
					break;
				case ELanguageType.ELanguageType_English:
					strFileName += "_eng";
					break;
                case ELanguageType.ELanguageType_Japan:
                    strFileName += "_jpn";
                    break;
                case ELanguageType.ELanguageType_Taiwan:
                    strFileName += "_twn";
                    break;
                case ELanguageType.ELanguageType_Thailand:
                    strFileName += "_tha";
                    break;
                default:
                    strFileName += "_eng";
                    break;
				}
			}

			if (!DataManager.bLoadAssetBundle)
			{
				if (pData.m_pObj == null)
				{
					pData.m_pObj = Resources.Load(strFileName, typeof(GameObject)) as GameObject;
					if (pData.m_pObj != null)
					{
						pData.m_bLoad = true;
					}
					else
					{
						strFileName = pData.strPath;
						strFileName += "_eng";
						pData.m_pObj = Resources.Load(strFileName, typeof(GameObject)) as GameObject;
						if (pData.m_pObj != null)
						{
							pData.m_bLoad = true;
						}
					}
				}
			}
			else
			{
				if (pData.m_pObj == null)
				{
					// In bundle mode, unlocalized effects come from m_pNoneUIEffect and localized
					// ones from m_pLangUIEffect, looked up by the bare asset name AddEffectData
					// stored. A miss falls back to the "_eng" name in the language bundle.
					if (pData.iLocal == 0)
					{
						if (m_pNoneUIEffect != null)
							pData.m_pObj = m_pNoneUIEffect.LoadAsset(strFileName, typeof(GameObject)) as GameObject;
					}
					else if (m_pLangUIEffect != null)
					{
						pData.m_pObj = m_pLangUIEffect.LoadAsset(strFileName, typeof(GameObject)) as GameObject;
					}
					if (pData.m_pObj == null && m_pLangUIEffect != null)
					{
						strFileName = pData.strPath;
						strFileName += "_eng";
						pData.m_pObj = m_pLangUIEffect.LoadAsset(strFileName, typeof(GameObject)) as GameObject;
					}
					if (pData.m_pObj != null)
					{
						pData.m_bLoad = true;
						// m_bAccess is set only on this bundle path.
						pData.m_bAccess = true;
					}
				}
			}
		}
		else
		{
			return null;
		}

		UI2DEffect pEffect = new UI2DEffect();
		// A create time of 0 marks the effect as not yet instantiated; Update2DEffect instantiates
		// it once its definition has a prefab.
		pEffect.m_fCreateTime = 0.0f;
		pEffect.m_pEffect = null;
		pEffect.m_strName = EffectName;
		pEffect.m_bIsLoop = IsLoop;
		pEffect.m_vScale = Vector3.one;
		pEffect.m_vPos = Vector3.zero;
		pEffect.m_pLinkEffect = pData;
		m_UI2DEffects.Add(pEffect);

		// When the prefab is available the instance exists at once; otherwise the returned effect
		// has no instance until Update2DEffect creates one.
		if (pData.m_pObj != null)
		{
			pEffect.m_pEffect = Instantiate(pData.m_pObj);
			SetEffectData(pEffect);
		}

		return pEffect;
	}

	public void SetEffectData(UI2DEffect pEffect)
	{
		if (pEffect == null || pEffect.m_pEffect == null)
		{
			return;
		}
		// Stamping the time starts the lifetime that Update2DEffect measures against the clip
		// length, and moves the effect out of the pending state.
		pEffect.m_fCreateTime = Time.realtimeSinceStartup;
		// Reapplies any position and scale set while the effect had no instance.
		this.SetUI2DEffectPos(pEffect, pEffect.m_vPos);
		this.SetUI2DEffectScale(pEffect, pEffect.m_vScale);
	}

	public void SetUI2DEffectParent(UI2DEffect pEffect ,GameObject pParent)
	{
		if (pEffect == null)
		{
			return;
		}
		// The parent is stored even when there is no instance yet.
		pEffect.m_pParent = pParent;
		if (pEffect.m_pEffect != null)
		{
			pEffect.m_pEffect.transform.parent = pParent.transform;
		}
	}

	public void SetUI2DEffectPos(UI2DEffect pEffect, Vector3 vPos)
	{
		if(pEffect == null)
		{
			return;
		}
		// Stored so that an instance created later gets the same local position through
		// SetEffectData.
		pEffect.m_vPos = vPos;
		if (pEffect.m_pEffect != null)
		{
			pEffect.m_pEffect.transform.localPosition = vPos;
		}
	}

	public void SetUI2DEffectScale(UI2DEffect pEffect, Vector3 vScale)
	{
		if (pEffect == null)
		{
			return;
		}
		// Stored for the same reason as the position, so a later instance gets this scale.
		pEffect.m_vScale = vScale;
		if (pEffect.m_pEffect != null)
		{
			pEffect.m_pEffect.transform.localScale = vScale;
		}
	}

	public void Destroy2DEffect(UI2DEffect pEffect)
	{
		if (pEffect == null)
		{
			return;
		}
		// Destroys the instance and drops the record matched by reference; an effect that is not
		// in the list is only destroyed.
		if (pEffect.m_pEffect != null)
		{
			UnityEngine.Object.Destroy(pEffect.m_pEffect);
		}

		int i = 0;
		for (i = 0; i < m_UI2DEffects.Count; i++)
		{
			if (m_UI2DEffects[i] == pEffect)
			{
				m_UI2DEffects.RemoveAt(i);
				break;
			}
		}
	}

	public void DestroyAll2DEffect()
	{
		int i = 0;
		// Destroys every instance and empties the list, including effects still waiting for their
		// prefab.
		for (i = 0; i < m_UI2DEffects.Count; i++)
		{
			if (m_UI2DEffects[i].m_pEffect == null)
			{
				continue;
			}
			UnityEngine.Object.Destroy(m_UI2DEffects[i].m_pEffect);
		}
		m_UI2DEffects.RemoveRange(0, m_UI2DEffects.Count);
	}

	public void RemoveLocal2dEffects()
	{
		// Drops the cached prefabs of localized effects, so the next Create2DEffect loads them for
		// the current language; live instances are untouched.
		foreach (var effectData in m_UI2DEFfectDatas.Values)
		{
			if (effectData.m_pObj != null && effectData.iLocal == 1)
			{
				effectData.m_pObj = null;
				effectData.m_bLoad = false;
				effectData.m_bAccess = false;
			}
		}
	}

	/// <summary>
	/// 언어이펙트 다시 로딩하기.
	/// </summary>
	public void ReLoadLanguageEffect()
	{
		//로컬이펙트를 리모브.
		RemoveLocal2dEffects();
		// In Resources mode, clearing the cache is enough. In bundle mode the old language bundle
		// is released by file name and the current language's bundle is requested.
		if (DataManager.bLoadAssetBundle)
		{
			//어셋번들 리모브하고.
			AssetManager.Instance().RemoveData(m_pLangUIEffectFilename);
			//언어에 맞는 어셋 다시 로딩하기.
			MakeLanguageEffect();
		}
	}
	public void EffectLoadCallback(UnityEngine.Object pObj, string pID, string pFilename, int iValue)
	{
		// A null object leaves the bundle loaded earlier in place.
		if (pObj == null)
		{
			return;
		}

		// Value 0 comes from MakeFirstEffect; any other value comes from MakeLanguageEffect.
		if (iValue == 0)
		{
			m_pNoneUIEffect = pObj as AssetBundle;
		}
		else
		{
			m_pLangUIEffect = pObj as AssetBundle;
			m_pLangUIEffectFilename = pFilename;
		}
	}
	public void AddEffectData(string strID, string strPath, int iLocal)
	{
		UI2DEffectData pData = null;
		// Duplicate IDs are ignored.
		if (m_UI2DEFfectDatas.TryGetValue(strID, out pData))
		{
			return;
		}
		pData = new UI2DEffectData();

		// Example: "fx/common/fx_win" becomes "uiimg/uifx/fx/common/fx_win" for Resources and
		// "fx_win" for bundles, which are searched by asset name. A path without a slash is kept
		// whole.
		if (!DataManager.bLoadAssetBundle)
		{
			pData.strPath = "uiimg/uifx/" + strPath;
		}
		else
		{
			int iLineIndex = strPath.LastIndexOf("/");
			pData.strPath = strPath.Substring(iLineIndex + 1, strPath.Length - (iLineIndex + 1));
		}
		pData.strID = strID;
		pData.iLocal = iLocal;
		m_UI2DEFfectDatas.Add(strID, pData);
	}

	public void Remove2DEffectDatas()
	{
		// Drops every cached prefab, localized or not; live instances are untouched.
		foreach (var effectData in m_UI2DEFfectDatas.Values)
		{
			if (effectData == null)
			{
				continue;
			}

			if(effectData.m_pObj != null)
			{
				effectData.m_pObj = null;
				effectData.m_bAccess = false;
				effectData.m_bLoad = false;
			}
		}
    }

	public void Update2DEffect()
	{
		int i = 0;
		// A pending effect (create time 0) is instantiated once its prefab exists, or dropped if
		// it has no definition. An instantiated effect that was destroyed elsewhere is dropped. A
		// live, non-looping effect is destroyed after the first Animator's current clip has run in
		// real time: created at 10.0 with a 1.5-second clip, it is removed on the first frame
		// after 11.5. Looping effects, and those without an Animator or clip, stay until destroyed
		// explicitly.
		for (i = 0; i < m_UI2DEffects.Count; i++)
		{
			//아직 생성 안된 경우.
			if (m_UI2DEffects[i].m_fCreateTime == 0.0f)
			{
				if (m_UI2DEffects[i].m_pLinkEffect == null)
				{
					m_UI2DEffects.RemoveAt(i);
				}
				else if (m_UI2DEffects[i].m_pLinkEffect.m_pObj != null)
				{
					m_UI2DEffects[i].m_pEffect = Instantiate(m_UI2DEffects[i].m_pLinkEffect.m_pObj);
					SetEffectData(m_UI2DEffects[i]);
				}
			}
			else if (m_UI2DEffects[i].m_pEffect == null)
			{
				m_UI2DEffects.RemoveAt(i);
			}
			else
			{
				Animator[] pAnimator = m_UI2DEffects[i].m_pEffect.GetComponentsInChildren<Animator>();
				if (pAnimator != null && pAnimator.Length > 0)
				{
					AnimatorClipInfo[] pClipInfo = pAnimator[0].GetCurrentAnimatorClipInfo(0);
					if (pClipInfo != null && pClipInfo.Length > 0)
					{
						if (m_UI2DEffects[i].m_bIsLoop == false)
						{
							// Real time is used, so Time.timeScale does not stretch the lifetime.
							if (Time.realtimeSinceStartup - m_UI2DEffects[i].m_fCreateTime > pClipInfo[0].clip.length)
							{
								UnityEngine.Object.Destroy(m_UI2DEffects[i].m_pEffect);
								m_UI2DEffects.RemoveAt(i);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Re-localizes every label, inactive ones too, in every live panel. It then hides NoInput
	/// without its effect, which re-enables input whatever its earlier state.
	/// </summary>
	public void ReLocalizeUI()
	{
		foreach (var ui in m_UIDic.Values)
		{
			if (ui == null)
			{
				continue;
			}
			GameObject pUIObj = ui.GetParentUI();
			if (pUIObj == null)
			{
				continue;
			}
			UILabel[] pLabels = pUIObj.GetComponentsInChildren<UILabel>(true);
			if (pLabels == null || pLabels.Length < 0)
			{
				continue;
			}
			for (int i = 0; i < pLabels.Length; i++)
			{
				pLabels[i].ReLocalizeString();
			}
		}
		SetUIInteractiveEnable(true, false);
	}

	public void ShowAchievement()
	{
		// Shows at most one achievement at a time: nothing happens while one is waiting for its
		// panel or while AcheiveCompleteUI is live.
		if(m_pAchievementDataShow != null)
		{
			return;
		}

		if(Instance().GetUI("AcheiveCompleteUI") != null)
		{
			return;
		}

		// Scans slots 0 to 199, checking daily, then total, then guild for each slot, so the
		// network arrays must hold at least 200 entries. A match needs the slot's ShowTID to equal
		// the achievement's TID, the right main type (0 daily, 1 total, 3 guild), and a required
		// level no higher than the player's.
		for(int i = 0; i < 200; i++)
		{
			//일일
			if(JCNetworkManager.Instance.m_AchievementDailyShow[i] != null && JCNetworkManager.Instance.m_AchievementDailyShow[i].TID > 0 && JCNetworkManager.Instance.m_AchievementDailyShow[i].ShowTID > 0)
			{
				foreach (AchievementData var in DataManager.Instance().m_AchievementDic.Values)
				{
					if(var == null)
					{
						continue;
					}

					if (var.AchievementMainType != 0)
					{
						continue;
					}
					if(JCNetworkManager.Instance.m_AchievementDailyShow[i].ShowTID == var.TID && 
						var.TID > 0 && var.UserLevel <= JCNetworkManager.Instance.GetLV())
					{
//						이벤트로그 로깅
						LogManager.CustomAchievement("ACHIEVEMENT","DAILY",var.TitleID,"SUCCESS");
						// Zeroing ShowTID keeps the same achievement from being shown again, and
						// only the first match per call is queued. The daily branch passes the
						// slot index as nSel; the other branches pass 0.
						JCNetworkManager.Instance.m_AchievementDailyShow[i].ShowTID = 0;
						m_pAchievementDataShow = var;
						UIManager.Instance().AddUI("AcheiveCompleteUI", new UICallback(OnAcheiveCompleteUI), i);
						return;
					}
				}
			}
			//총
			if(JCNetworkManager.Instance.m_AchievementTotalShow[i] != null && JCNetworkManager.Instance.m_AchievementTotalShow[i].TID > 0 && JCNetworkManager.Instance.m_AchievementTotalShow[i].ShowTID > 0)
			{
				foreach (AchievementData var in DataManager.Instance().m_AchievementDic.Values)
				{	
					if(var == null)
					{
						continue;
					}

					if (var.AchievementMainType != 1)
					{
						continue;
					}

					if(JCNetworkManager.Instance.m_AchievementTotalShow[i].ShowTID == var.TID && 
						var.TID > 0 && var.UserLevel <= JCNetworkManager.Instance.GetLV())
					{
//						이벤트로그 로깅
						LogManager.CustomAchievement("ACHIEVEMENT","TOTAL",var.TitleID,"SUCCESS");
						JCNetworkManager.Instance.m_AchievementTotalShow[i].ShowTID = 0;
						m_pAchievementDataShow = var;
						UIManager.Instance().AddUI("AcheiveCompleteUI", new UICallback(OnAcheiveCompleteUI), 0);
						return;
					}
				}
			}
			//길드
			if(JCNetworkManager.Instance.m_AchievementGuildShow[i] != null && JCNetworkManager.Instance.m_AchievementGuildShow[i].TID > 0 && JCNetworkManager.Instance.m_AchievementGuildShow[i].ShowTID > 0)
			{
				foreach (AchievementData var in DataManager.Instance().m_AchievementDic.Values)
				{	
					if(var == null)
					{
						continue;
					}

					if (var.AchievementMainType != 3)
					{
						continue;
					}
					if(JCNetworkManager.Instance.m_AchievementGuildShow[i].ShowTID == var.TID && 
						var.TID > 0 && var.UserLevel <= JCNetworkManager.Instance.GetLV())
					{
//						이벤트로그 로깅
						LogManager.CustomAchievement("ACHIEVEMENT","GUILD",var.TitleID,"SUCCESS");
						JCNetworkManager.Instance.m_AchievementGuildShow[i].ShowTID = 0;
						m_pAchievementDataShow = var;
						UIManager.Instance().AddUI("AcheiveCompleteUI", new UICallback(OnAcheiveCompleteUI), 0);
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Hands the queued achievement to the new panel and clears it, which lets ShowAchievement
	/// queue the next one; it is registered only for AcheiveCompleteUI, so the cast holds.
	/// </summary>
	public void OnAcheiveCompleteUI(UIBase pUI, int iSel)
	{
		((AcheiveCompleteUI)pUI).SetAchievementData(m_pAchievementDataShow);
		m_pAchievementDataShow = null;
	}

	public bool IsApplicationQuitPossible()
	{
		// True when every active panel is a lobby default; an empty dictionary also gives true.
		foreach (var ui in m_UIDic.Values)
		{
			if(ui.GetActive() == true)
			{
				if(IsLobbyDefaultUI(ui.m_strUIPanelName) == false)
				{
					return false;
				}
			}
		}
		return true;
	}

    public bool IsLobbyDefaultUI(string strName)
    {
        // These four panels do not count as open screens for Escape handling or quitting.
        if (strName == "NoInput" ||
            strName == "LobbyUI" ||
            strName == "ALLBG" ||
            strName == "FloatingNoInput")
        {
            return true;
        }
        return false;
    }

    public void EndGameFunc(bool bOK)
    {
        // Popup callback: OK pauses LogManager and quits, and cancel does nothing.
        if (bOK)
        {
            LogManager.Pause();
            Application.Quit();
        }
    }

    /// <summary>
    /// True only when the named panel is live and active and every other active panel is ALLBG,
    /// FloatingNoInput or NoInput. LobbyUI with ALLBG active gives true, but with ShopUI also
    /// active it gives false. A name that is not live gives false.
    /// </summary>
    public bool IsActiveOne(string strUIName)
    {
        bool bRet = false;
		foreach (var ui in m_UIDic.Values)
        {
            if(ui.m_strUIPanelName == strUIName)
            {
                bRet = ui.GetActive();
            }
            else
            {
                if(ui.m_strUIPanelName == "ALLBG" ||
                    ui.m_strUIPanelName == "FloatingNoInput" ||
                    ui.m_strUIPanelName == "NoInput")
                {
                    continue;
                }
                if (ui.GetActive() == true)
                {
                    return false;
                }
            }
        }
        return bRet;
    }

    public void SetReplayTypeNone()
    {
        // Resets to plain stage play with no selected stage and clears the replay info.
        JCNetworkManager.Instance.m_PlayStageType = EPlaySlotType.EPlaySlotType_Stage;
        JCNetworkManager.Instance.SetSelStage(-1);
		m_pReplayInfo.Init();
    }

	/// <summary>
	/// Refuses input while panels wait for instantiation and while any pending load is younger than
	/// 5 seconds. It also refuses while a tracked fade of type above 0 is unfinished and younger
	/// than 5 seconds.
	/// </summary>
	public bool IsInputPossible()
	{
		if(m_CreateUIs.Count > 0)
		{
			return false;
		}

		if(m_AddUIDics.Count > 0)
		{
			foreach(UIAssetNode pNode in m_AddUIDics.Values)
			{
				if(pNode == null)
				{
					continue;
				}

				if(Time.realtimeSinceStartup - pNode.fCreatetime < 5.0f)
				{
					return false;
				}
			}
		}

		if(m_CreateFadeUIs.Count > 0)
		{
			int i = 0;
			// Destroyed fades, and finished or expired ones, are pruned here; i-- keeps the index
			// on the element that moved into the removed slot. Fades of type 0 or below neither
			// block nor get pruned. A fade created at 20.0 that is still unfinished refuses input
			// at 23.0; at 25.1 it is pruned.
			for(i = 0; i < m_CreateFadeUIs.Count; i++)
			{
				if(m_CreateFadeUIs[i].pFade == null)
				{
					m_CreateFadeUIs.RemoveAt(i);
					i--;
				}
				else if(m_CreateFadeUIs[i].pFade.m_iType > 0)
				{
					if(m_CreateFadeUIs[i].pFade.IsCompleted() == true ||
						Time.realtimeSinceStartup - m_CreateFadeUIs[i].fCreateTime > 5.0f)
					{
						m_CreateFadeUIs.RemoveAt(i);
						i--;
					}
					else
					{
						return false;
					}
				}
			}
		}

		return true;
	}

	public bool IsiPad()
    {
		// True when height divided by width is within 0.1 of 0.75, strictly between 0.65 and 0.85.
		// A 2048-wide, 1536-high screen gives 0.75 and true, 1920 by 1080 gives 0.5625 and false,
		// and any portrait screen gives more than 1 and false.
		if(Mathf.Abs((float)Screen.height / Screen.width - 0.75f) < Mathf.Abs(0.1f))
        {
            return true;
        }
        return false;
    }
}
