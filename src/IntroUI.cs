/*
 * Plays a paged story sequence. On each page a background fades in, timed text lines fade in and
 * out over it, then the background fades out and either the next page loads or the UI closes.
 * Create picks one of three starts from the tutorial flags: the first intro, the second intro
 * behind a white fade, or a chapter intro for the selected stage's theme. It then asks DataManager
 * to load that page's text. Update takes the text once it arrives and drives every timer each
 * frame, and UpdateIntro applies the resulting alphas and label text. CloseUI picks the next scene
 * or screen by type, and removal can wait out a two-frame m_iCloseCount countdown.
 */
using System.IO;
using UnityEngine;

public class IntroUI : UIBase
{
	// type
	public const int TYPE_INTRO1	= 0;
	public const int TYPE_INTRO2	= 1;
	public const int TYPE_CHAPTER2	= 2;
	public const int TYPE_CHAPTER3	= 3;
	public const int TYPE_CHAPTER4	= 4;
	public const int TYPE_CHAPTER5	= 5;
	public const int TYPE_CHAPTER6	= 6;
	public const int TYPE_CHAPTER7	= 7;
	public const int TYPE_CHAPTER8	= 8;
	public const int TYPE_CHAPTER9	= 9;
	public const int TYPE_CHAPTER10	= 10;
	public const int TYPE_CHAPTER11	= 11;
	public const int TYPE_CHAPTER12	= 12;
    /// <summary>
    /// In seconds; it is the divisor for every background and white fade, so with 1 the fade delta
    /// equals the elapsed seconds.
    /// </summary>
    public const float BACK_FADE_TIME       = 1f;           //배경 페이드 인/아웃 제어 시간
	public const float TEXT_TIME			= 7f;			// 출력 텍스트 유지 시간
	
	// scroll type
	public const int SCROLL_NONE	= 0;
	public const int SCROLL_VERT	= 1;
	public const int SCROLL_HORZ	= 2;

	// state
	int m_iType;			// 스토리 타입
	/// <summary>
	/// For intro types this indexes m_pObjectIntro and m_pLabelText, and step+1 names the text file
	/// and effect prefab; chapter intros only count it toward their single page.
	/// </summary>
	int m_iStep;			// 현재 장
	/// <summary>
	/// Range 0–255; UpdateIntro draws the black overlay at 255 minus this, so 255 means the
	/// background is fully visible.
	/// </summary>
	int m_iAlphaBack;		// 배경 투명도
	/// <summary>
	/// Range 0–255, applied as the current label's alpha.
	/// </summary>
	int m_iAlphaText;		// 텍스트 출력용
	/// <summary>
	/// White-fade phases used only by the second intro: mode 1 raises a white overlay and mode 2
	/// lowers it, and while either is set Update skips the page logic.
	/// </summary>
	bool m_bWhiteMode1;
	bool m_bWhiteMode2;

	/// <summary>
	/// Background fade-in finished and text lines finished; when both are true Update fades the
	/// background out and advances the page.
	/// </summary>
	bool m_bBackComplete;
	bool m_bTextComplete;
	bool m_bNextSceneMode;
	/// <summary>
	/// Time.time stamps for the start of the current background fade, the current text line and the
	/// white fade.
	/// </summary>
	float m_fBackTimer;
	float m_fTextTimer;
	float m_fScrollTimer;
	float m_fFadeTimer;
	/// <summary>
	/// Entry n occupies m_sIntroText[3n] (duration in whole seconds), [3n+1] (game text key) and
	/// [3n+2] (a field whose length must exceed 1 for the entry to exist).
	/// </summary>
	int m_iTextCount;
	/// <summary>
	/// Update calls left before this UI is removed; 0 means no close is pending.
	/// </summary>
	int m_iCloseCount;
	/// <summary>
	/// Set once CloseUI starts a scene change for an intro type; from then on Update returns false
	/// at once.
	/// </summary>
	bool m_iCloseMode;

	GameObject m_pObjectResEffect;
	/// <summary>
	/// The current page's effect instance; LoadEffect replaces it.
	/// </summary>
	GameObject m_pObjectPlayEffect;

	GameObject[] m_pObjectIntro = new GameObject[6];	//0~4 - 프로토타입, 5 - 챕터
	GameObject m_pObjectImage;
	GameObject m_pObjectButton;
	UITexture  m_pTextureBack;
	
	UIPanel[] m_pPanelBack = new UIPanel[6];
	/// <summary>
	/// Indices 0–4 come from the Intor1–Intor5 objects and index 5 from the Chapter object.
	/// </summary>
	UILabel[] m_pLabelText = new UILabel[6];
    UITextureInfo pTexInfo;
    UISprite m_pSpriteFade;//페이드 인/아웃 용!!
	UISprite m_pSpriteWhite;//페이드 인/아웃 용!!

	/// <summary>
	/// Moved here from DataManager in Update; null until the load has finished.
	/// </summary>
	string[] m_sIntroText;	// 스토리 리소스의 텍스트 배열
 
	// multi scroll 대응
	int[] m_iScrollDirect = new int[]{SCROLL_VERT
										,SCROLL_HORZ
										,SCROLL_NONE
										,SCROLL_NONE
										,SCROLL_NONE};

	int[] m_iScrollRange = new int[]{720
									,878
									,0
									,0
									,0};
		
	int[] m_iScrollTimeLength = new int[]{16
										,32
										,40
										,32
										,20};

	/// <summary>
	/// The step count at which each intro closes, indexed by TYPE_INTRO1 or TYPE_INTRO2: the first
	/// intro shows steps 0–1, and the second starts at step 3 and shows steps 3–4.
	/// </summary>
	int[] m_iEndPageNumber = new int[]{2
									 , 5};

	string[,] m_sFileName = new string[5, 2]{ {"Intro1A",  "Intro1B"},
											  {"Intro2A",  "Intro2B"},
											  {"Intro3",  null},
											  {"Intro4",  null},
											  {"Intro5",  null} };

	/// <summary>
	/// True from Create until CloseUI.
	/// </summary>
	public static bool m_bEnabled = false;

	/// <summary>
	/// Callback given to AddUI when CloseUI has to create MapStartUI; it resets the replay info,
	/// shows the new screen, hides MapSelUI and starts the two-call removal countdown. It does
	/// nothing if the created UI is not a MapStartUI.
	/// </summary>
	public void OnMapStartUI(UIBase pUI, int iSel)
	{
		MapStartUI pUI2 = pUI as MapStartUI;
		if(pUI2 == null)
		{
			return;
		}

		UIManager.Instance().m_pReplayInfo.Init();

		pUI2.SetActive(true);
		MapSelUI pMapSelUI = (MapSelUI)UIManager.Instance().GetUI("MapSelUI");

		if(null != pMapSelUI)
			pMapSelUI.SetActive(false);

		m_iCloseCount = 2;
	}

	/// <summary>
	/// Destroys any previous instance first so only one effect exists, then places the prefab
	/// intro{iIndex} under m_pObjectImage at the origin, scaled to 360. If the prefab is missing,
	/// the page has no effect.
	/// </summary>
	public void LoadEffect(int iIndex)
	{
		if (m_pObjectPlayEffect != null)
		{
			Destroy(m_pObjectPlayEffect);
		}
		GameObject image = Resources.Load("ui/common/intro/introImg/intro" + iIndex, typeof(GameObject)) as GameObject;
		if (image != null)
		{
			m_pObjectPlayEffect = Instantiate(image) as GameObject;
			Animator ani = m_pObjectPlayEffect.GetComponentInChildren<Animator>();
			SetParent(m_pObjectPlayEffect, m_pObjectImage);
			IntroUI.SetXY(m_pObjectPlayEffect, 0, 0);
			IntroUI.SetZoom(m_pObjectPlayEffect, 360, 360, 1);
		}
	}
	
	public override void Create()
	{
		base.Create();
		m_bEnabled = true;

		// A single pass over all children, inactive ones included, finds the page roots by exact
		// name; the Chapter test sits inside the j loop, so a Chapter match is handled once per j
		// with the same result.
		Transform[] scripts = m_pParent.GetComponentsInChildren<Transform>(true);
		for(int i=0; i<scripts.Length; ++i)
		{
			for(int j = 0; j < 5; j ++)
			{
				if(scripts[i].name == "Intor" + (j + 1))
				{
					m_pObjectIntro[j] = scripts[i].gameObject;
					
					UILabel[] script = m_pObjectIntro[j].GetComponentsInChildren<UILabel>(true);
					for(int k=0; k<script.Length; ++k)
					{
						if(script[k].name == "IntroLabel" + (j + 1))
						{
							m_pLabelText[j] = script[k];
						}
					}
				}
				else if(scripts[i].name == "Chapter")
				{
					m_pObjectIntro[5] = scripts[i].gameObject;
					
					UIPanel[] script0 = m_pObjectIntro[5].GetComponentsInChildren<UIPanel>(true);
					for(int l=0; l<script0.Length; ++l)
					{
						if(script0[l].name == "ImgPanel")
						{
							m_pPanelBack[5] = script0[l];

							UITexture[] script00 = m_pPanelBack[5].GetComponentsInChildren<UITexture>(true);
							for(int m=0; m<script00.Length; ++m)
							{
								if(script00[m].name == "ChapterImg")
								{
									m_pTextureBack = script00[m];
								}
							}
						}
					}
					
					UILabel[] script1 = m_pObjectIntro[5].GetComponentsInChildren<UILabel>(true);
					for(int n=0; n<script1.Length; ++n)
					{
						if(script1[n].name == "IntroLabel1")
						{
							m_pLabelText[5] = script1[n];
						}
					}
				}
			}
			
			if (scripts[i].name == "Panel")
			{
				m_pObjectButton = scripts[i].gameObject;
			}
			else if (scripts[i].name == "IntorImg")
			{
				m_pObjectImage = scripts[i].gameObject;
			}
		}
		
		// BlackSprite and WhiteSprite are kept as overlays, BgSprite turns opaque black, and every
		// other sprite except Background starts as transparent white.
		UISprite[] sprite = m_pParent.GetComponentsInChildren<UISprite>(true);
		for(int i=0; i<sprite.Length; ++i)
		{
			if (sprite[i].name == "BlackSprite")
			{
				m_pSpriteFade  = sprite[i];
			}
			else if (sprite[i].name == "WhiteSprite")
			{
				m_pSpriteWhite  = sprite[i];
			}
			else if (sprite[i].name == "BgSprite")
			{
				SetColor(sprite[i], new Color32(0, 0, 0, 255));
			}
			else if (sprite[i].name != "Background")
			{
				SetColor(sprite[i], new Color32(255, 255, 255, 0));
			}
		}
		
				
		// Every label starts invisible; UpdateIntro later raises the alpha of only the current
		// page's label.
		UILabel[] label = m_pParent.GetComponentsInChildren<UILabel>(true);
		for(int i=0; i<label.Length; ++i)
		{
			SetColor(label[i], new Color32(255, 255, 255, 0));
		}

        // 튜토리얼 담기
        if ((JCNetworkManager.Instance.m_Tutorial & 4) == 0)
        {
            // Tutorial bit 4 is clear: the first intro starts at page 0 behind a fully opaque
            // black overlay, so the page fades in from black.
            LogManager.SeqEvent("INFLOW_SEQUENTIAL", "INTRO_S");

            SetColor(m_pSpriteFade, new Color(0f, 0f, 0f, 1f));

            for (int i = 0; i < 6; i++)
            {
                m_pObjectIntro[i].SetActive(false);
            }
            m_pObjectIntro[m_iStep].SetActive(true);

            m_iType = TYPE_INTRO1;
            m_iStep = 0;

            string xFileName = "intro_open" + (m_iStep + 1);
            DataManager.Instance().LoadIntroFile(xFileName);
            m_iAlphaBack = 0;
            LoadEffect(m_iStep + 1);

            SoundManager.Instance().PlayBGM("INTRO");
        }
        else if ((JCNetworkManager.Instance.m_Tutorial & 8) == 0)
        {
            // Bit 4 is set but bit 8 is clear: the second intro starts at step 3 (file
            // intro_open4) with all pages hidden and a transparent white overlay, and the white
            // fade in Update brings the page in.
            GameObject park = GameObject.Find("Background_13_object");
            SetActive(park, false);

            SetColor(m_pSpriteFade, new Color(1f, 1f, 1f, 0f));
            SetActive(m_pSpriteFade, true);

            SetActive(m_pObjectButton, false);

            for (int i = 0; i < 6; i++)
            {
                m_pObjectIntro[i].SetActive(false);
            }

            m_bWhiteMode1 = true;
            m_bWhiteMode2 = false;
            m_fFadeTimer = Time.time;

            m_iType = TYPE_INTRO2;
            m_iStep = 3;

            string xFileName = "intro_open" + (m_iStep + 1);
            DataManager.Instance().LoadIntroFile(xFileName);

            SoundManager.Instance().PlayBGM("INTRO");
        }
        else
        {
            // Both bits are set: a chapter intro. The theme of the stage matching the selected
            // index picks the type; for example, theme 5 gives TYPE_CHAPTER5 and the file
            // intro_ch5. A theme outside 2–12 leaves m_iType unchanged.
            int iTheme = 0;
            
            foreach (StageInfo xInfo in DataManager.Instance().GetStageDic().Values)
            {
                if(xInfo.m_Index == JCNetworkManager.Instance.GetSelStage())
                {
                    iTheme = xInfo.m_Theme;
                    break;
                }
            }

            SetColor(m_pSpriteFade, new Color32(0, 0, 0, 255));
            switch (iTheme)
            {
                case 2: m_iType = TYPE_CHAPTER2; break;
                case 3: m_iType = TYPE_CHAPTER3; break; 
                case 4: m_iType = TYPE_CHAPTER4; break;
                case 5: m_iType = TYPE_CHAPTER5; break;
                case 6: m_iType = TYPE_CHAPTER6; break;
                case 7: m_iType = TYPE_CHAPTER7; break;
                case 8: m_iType = TYPE_CHAPTER8; break;
                case 9: m_iType = TYPE_CHAPTER9; break;
                case 10: m_iType = TYPE_CHAPTER10; break;
                case 11: m_iType = TYPE_CHAPTER11; break;
                case 12: m_iType = TYPE_CHAPTER12; break;
            }

            for (int i = 0; i < 6; i++)
            {
                m_pObjectIntro[i].SetActive(false);
            }
            m_pObjectIntro[5].SetActive(true);

            string xFileName = "intro_ch" + m_iType;
            DataManager.Instance().LoadIntroFile(xFileName);
            m_iStep = 0;
        }

		// Shared reset: the background fade and the first text line are timed from this moment.
		m_fBackTimer = Time.time;
		m_fScrollTimer = Time.time;
		m_bBackComplete = false;
		m_bTextComplete = false;
		m_bNextSceneMode = false;
		m_iTextCount = 0;
	}
	
	public override bool CloseUI()
	{
        // The first intro sets up tutorial stage 1, passes its map name to the loading scene and
        // changes to the game scene. The second intro runs the tutorial pre-event and goes to the
        // lobby with no stage selected. Chapter intros show MapStartUI instead, creating it
        // through OnMapStartUI when needed.
        if (m_iType == TYPE_INTRO1)
        {
            //튜토리얼 모드
            JCNetworkManager.Instance.m_PlayStageType = EPlaySlotType.EPlaySlotType_Tutorial;
            JCNetworkManager.Instance.SetSelStage(1);

            TutorialStageIfno xInfo = DataManager.Instance().GetTutorialStageInfo(JCNetworkManager.Instance.GetSelStage());

            LoadingScene pScene = (LoadingScene)SceneManager.Instance().GetScene(SceneType.EScene_Loading);
            if (pScene != null)
            {
                pScene.SetMapString(xInfo.m_StageMapName);
            }
            SceneManager.Instance().ChangeScene(SceneType.EScene_Game);


            LogManager.SeqEvent("INFLOW_SEQUENTIAL", "INTRO_E");
            m_iCloseMode = true;
        }
        else if (m_iType == TYPE_INTRO2)
        {
            TutorialManager.ExecutePreEvent();
            UIManager.Instance().m_pReplayInfo.Init();
            JCNetworkManager.Instance.SetSelStage(-1);
            SceneManager.Instance().ChangeScene(SceneType.EScene_Lobby);
            m_iCloseMode = true;
        }
		else
		{
			// 로비에서
			UIBase pUI = UIManager.Instance().GetUI("MapStartUI");
			
			if(pUI == null)
			{
				UIManager.Instance().AddUI("MapStartUI", OnMapStartUI);
			}
			else
            {
				pUI.SetActive(true);
				m_iCloseCount = 2;
            }
		}
		// Cleared for every type, followed by a release of unused assets.
		m_bEnabled = false;
		Resources.UnloadUnusedAssets();

		return true;
	}
	
	public override bool Update()
	{
        if (m_iCloseMode)
        {
            return false;
        }

        // While a game scene with a GameUI exists, the battle is paused on every frame the intro
        // runs.
        GameScene pGameScene = SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene;
		GameUI pGameUI = (GameUI)UIManager.Instance().GetUI("GameUI");

		if(pGameScene != null && pGameUI != null)
		{
			pGameScene.PauseGameBattle();
		}

		// Countdown example: with m_iCloseCount at 2, this call leaves 1, the next leaves 0 and
		// calls RemoveUI, and no intro logic runs in between.
		if(m_iCloseCount > 0)
		{
			m_iCloseCount--;
			if(m_iCloseCount == 0)
			{
				UIManager.Instance().RemoveUI("IntroUI");
			}
			return false;
		}

		// The loaded array is moved here once and cleared at its source, so each later page load
		// replaces it the same way.
		if(DataManager.Instance().m_sIntroText != null)
		{
			m_sIntroText = DataManager.Instance().m_sIntroText;
			DataManager.Instance().m_sIntroText = null;
		}
		
		// Nothing advances until the text arrives, but the background timer is not reset, so the
		// waiting time counts toward the fade-in.
		if(m_sIntroText == null)
		{
			Debug.Log("Intro File Error.");
			return true;
		}

		if (m_bWhiteMode1)
		{
			// White fade-in: overlay alpha rises from 0 to 1. At the end the level "empty" is
			// loaded, the current page and its effect are shown under full white, and mode 2
			// starts.
			float delta = (Time.time - m_fFadeTimer) / BACK_FADE_TIME;
			if (delta >= 1f)
			{                                                                        
				Application.LoadLevel("empty");
				delta = 1f;
				m_fBackTimer = Time.time;
				m_fFadeTimer = Time.time;
				m_bWhiteMode1 = false;	//fade out - on
				m_bWhiteMode2 = true;	//fade out - off	

				for (int i = 0; i < 6; i++)
				{
					m_pObjectIntro[i].SetActive(false);
				}
				m_pObjectIntro[m_iStep].SetActive(true);

				SetColor(m_pSpriteFade, new Color(1f, 1f, 1f, delta));
				LoadEffect(m_iStep + 1);
				return false;
			}	
			SetColor(m_pSpriteFade, new Color(1f, 1f, 1f, delta));
			return true;
		}

		if(m_bWhiteMode2)		//def	fade out - on
		{
			// White fade-out: overlay alpha falls from 1 to 0. At the end the button panel appears
			// and TutorialManager.Close runs, after which the normal page logic takes over.
			float delta = (Time.time - m_fFadeTimer) / BACK_FADE_TIME;
            if (delta >= 1f)
            {
				delta = 1f;
				m_bWhiteMode1 = false;	//fade out - off
				m_bWhiteMode2 = false;	//fade out - off
				SetActive(m_pObjectButton, true);
				SetColor(m_pSpriteFade, new Color(1f, 1f, 1f, 1f-delta));

				TutorialManager.Close();
				return false;
            }
			SetColor(m_pSpriteFade, new Color(1f, 1f, 1f, 1f-delta));
			return true;			
		}

		if(m_bBackComplete && m_bTextComplete)			//def	fade out - on
		{
			// Page fade-out: m_iAlphaBack falls from 255 to 0; for example, 0.5 s in gives
			// (int)(255*0.5)=127. At the end all page state resets and the step advances.
			float delta = (Time.time - m_fBackTimer) / BACK_FADE_TIME;
			if(delta >= 1f)
			{
				delta = 1f;
			}
			m_iAlphaBack = (int)(0xff*(1f - delta));
			
			if(delta == 1f)
			{
				m_iAlphaBack = 0;
				m_fBackTimer = Time.time;
				m_fScrollTimer = Time.time;
				m_bBackComplete = false;
				m_bTextComplete = false;
				m_bNextSceneMode = false;
				m_iTextCount = 0;

				m_iStep++;

                if (m_iType == TYPE_INTRO1 || m_iType == TYPE_INTRO2)
                {
                    // Example for the second intro: step 3→4 loads intro_open5, then 4→5 reaches
                    // m_iEndPageNumber[1]=5 and closes.
                    if (m_iEndPageNumber[m_iType] <= m_iStep)
                    {
                        CloseUI();
                        return false;
                    }
                    else
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            m_pObjectIntro[i].SetActive(false);
                        }
                        m_pObjectIntro[m_iStep].SetActive(true);

                        string xFileName = "intro_open" + (m_iStep + 1);
                        DataManager.Instance().LoadIntroFile(xFileName);

                        LoadEffect(m_iStep + 1);
                    }
                }
                else
                {
                    // A chapter intro has a single page.
                    CloseUI();
                    return false;
                }
			}
        }
        else
        {
            //배경 페이드 인
            float delta = (Time.time - m_fBackTimer) / BACK_FADE_TIME;
            if (delta >= 1f)
            {
                delta = 1f;
            }
            m_iAlphaBack = (int)(0xff * delta);

            // The fade-in is clamped to end exactly at 255, and the text timer starts only on the
            // first frame the background is complete.
            if (delta == 1f)
            {
                m_iAlphaBack = 0xff;
                if (m_bBackComplete == false)
                {
                    m_fTextTimer = Time.time;
                    m_bBackComplete = true;
                }
            }

            //텍스트 출력
            if (m_bBackComplete)
            {
                // Each line's duration is its first field, parsed as whole seconds. With 5 s, the
                // line fades in over the first 0.5 s (0.25 s → delta 0.05 → alpha 127), holds at
                // 255 until 4.5 s, then fades out.
                delta = (Time.time - m_fTextTimer) / (int.Parse(m_sIntroText[m_iTextCount * 3]));
                if (delta >= 1f)
                {
                    delta = 1f;
                }

                if (delta < 0.1f)
                {
                    m_iAlphaText = (int)(0xff * delta * 10f);
                }
                else if (0.1f <= delta && delta < 0.9f)
                {
                    m_iAlphaText = 0xff;
                }
                else
                {
                    m_iAlphaText = (int)(0xff * (1f - delta) * 10f);
                    if (0 >= m_iAlphaText)
                    {
                        // Alpha reaches 0 only once delta is clamped to 1, so the next line starts
                        // when the full duration is over.
                        m_iAlphaText = 0;

                        ++m_iTextCount;
                        m_fTextTimer = Time.time;

                        // When there is no next entry (the array is too short or the third field
                        // has length ≤1), the text counts as done, and restarting the background
                        // timer makes the page fade-out start now.
                        if (m_sIntroText.Length <= (m_iTextCount * 3 + 2) || m_sIntroText[m_iTextCount * 3 + 2].Length <= 1)
                        {
                            m_bTextComplete = true;
                            if (m_bBackComplete && m_bTextComplete)
                            {
                                m_fBackTimer = Time.time;
                            }
                        }
                    }
                }
            }
        }
        // UpdateIntro applies the alphas computed above and supplies this call's return value.
        return UpdateIntro();
	}

	private bool UpdateIntro()
	{
        // Intro pages reveal the background by making the black overlay transparent in step with
        // m_iAlphaBack; chapter pages fade only label 5.
        if (m_iType < 2)
        {
            SetColor(m_pSpriteFade, new Color32(0, 0, 0, (byte)(255 - m_iAlphaBack)));
            SetColor(m_pLabelText[m_iStep], new Color32(255, 255, 255, (byte)m_iAlphaText));
        }
        else
        {
            SetColor(m_pLabelText[5], new Color32(255, 255, 255, (byte)m_iAlphaText));

            // 맵 선택 화면도 끔
            if(SceneManager.Instance().IsNowScene(SceneType.EScene_Loading) == false)
			{
				// Outside the loading scene, MapStartUI is hidden every frame and the
				// chapter/{type} texture is fetched; pTexInfo caches it, so a failed lookup is
				// retried next frame.
				UIBase pMapStartUI = UIManager.Instance().GetUI("MapStartUI");

				if(null != pMapStartUI)
				{
					if(pMapStartUI.GetActive())
						pMapStartUI.SetActive(false);
				}

				// 챕터에 맞는 배경 찾기
				if(pTexInfo == null)
				{
					string fileName = "chapter/" + m_iType;
					pTexInfo = UIManager.Instance().GetUITex(fileName);
				
					if(pTexInfo != null)
					{
						m_pTextureBack.SetCustomTexture(pTexInfo);
					}
				}
			}
		}
		                         
		// Past the last entry the label keeps its last text; otherwise the current entry's key is
		// turned into display text on every frame.
		if(m_sIntroText.Length <= (m_iTextCount*3 + 2) || m_sIntroText[m_iTextCount*3 + 2].Length <= 1)
		{
			return true;
		}
		
		if (m_iType < 2)
		{
			m_pLabelText[m_iStep].text = DataManager.Instance().GetGameText(m_sIntroText[m_iTextCount*3 + 1]);
		}
		else
		{
			m_pLabelText[5].text = DataManager.Instance().GetGameText(m_sIntroText[m_iTextCount*3 + 1]);
		}
		
		return true;
	}
	
	public override void OnClick(GameObject gs)
	{
		if(gs == null)
		{
			return;
		}

		// Clicks are ignored while the removal countdown runs.
		if(m_iCloseCount > 0)
		{
			return;
		}

		if(gs.name == "SkipButton")
		{
			CloseUI();
		}
		else if(gs.name == "NextButton")
		{
			// Next ends the current line at once, using the same advance as a natural fade-out.
			// Once both the background and the text are complete, it does nothing.
			if (!m_bBackComplete || !m_bTextComplete)
			{
				m_iAlphaText = 0;

				++m_iTextCount;
				m_fTextTimer = Time.time;

				if (m_sIntroText.Length <= (m_iTextCount * 3 + 2) || m_sIntroText[m_iTextCount * 3 + 2].Length <= 1)
				{
					m_bTextComplete = true;
					if (m_bBackComplete && m_bTextComplete)
					{
						m_fBackTimer = Time.time;
					}
				}
			}
		}
	}
}
