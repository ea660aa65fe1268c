/*
 * Runs the gacha ("gotcha") screen: a single 3D character that reacts to touches, the sub-panels
 * for each box type, and the buy, animation and result flow. Create builds everything hidden, and
 * CheckLoadModelPossible shows it once assets and models have loaded. A purchase goes through
 * SetGotchaDataSetting, then the network reply in OnBuy, then a Skill3 or Skill4 animation.
 * Update_Unit watches that animation for its fire moment, plays the effect and opens the result
 * UI. m_iGotchaResultState (0 idle, 1 playing, 2 ending) drives the panel fade in Update and
 * blocks clicks until it returns to 0.
 */
using UnityEngine;


public class GotchaUI : UIBase
{
	/// <summary>
	/// Indexed by the ERandomBoxType value cast to int, so every box type found in Create must map
	/// into these five slots; unfound types stay null and are skipped everywhere.
	/// </summary>
	private GotchaSubPanel[] m_pSubPanel		= new GotchaSubPanel[5];
	private GotchaData m_pNowGotchaData			= null;	//현재 진행 중인 GotchaData

	private GameUnit m_pUnit					= null;																	//컨트롤 중인 유닛 관련
	private CharacterData m_pClientData			= null;																	//컨트롤 중인 유닛 관련
	private	eAniType m_ePrvAniType;																						//컨트롤 중인 유닛 관련

	private Camera m_pChaCamera					= null;																	//현재 스크린의 UI를 처리하는 카메라
	private Camera m_pEffCamera					= null;																	//이펙트를 NGUI 좌표로 그리는 카메라
	/// <summary>
	/// UI-space point (from D2DPoint) where the result items start their animation; set at the fire
	/// moment and handed to the result UI.
	/// </summary>
	private Vector3 m_vecItemStart3DPoint;

	private SpeechBoxUI	m_pSpeechBoxUI			= null;																	//현재 진행 중인 일당 대사
	public static class eGotchaResultState
	{
		public const int GOTCHA_RESULT_STATE_NONE	= 0;
		public const int GOTCHA_RESULT_STATE_PLAY	= 1;
		public const int GOTCHA_RESULT_STATE_END	= 2;
	}

	/// <summary>
	/// Moved 0→1 by SetGotchaDataSetting, then 1→2 by OnBuy on failure or by
	/// OnReleseGotchaResultUI, and back to 0 by Update once the panel alpha reaches 1.
	/// </summary>
	private int m_iGotchaResultState			= 0;//파티클이 튀어나오는 시점을 캐치하기 위함														//현재 뽑기가 진행 중인지를 체크	1번이면 진행 중 2번이면 진행 끝

	/// <summary>
	/// Close countdown in Update calls; while above zero, CloseUI does nothing.
	/// </summary>
	private int m_iCloseCount					= 0;//UI가 닫힐 때 터치를 막기 위함

	private UIPanel m_pAllPanel					= null;

	public override void Create()
	{
		base.Create();

		if(m_pParent == null)
			return;

		UIPanel[] tPanel = m_pParent.GetComponentsInChildren<UIPanel>(true);
		for(int i=0;i<tPanel.Length;++i)
		{
			if(tPanel[i].name == "AllPanel")
			{
				m_pAllPanel = tPanel[i];
				break;
			}
		}

		bool tFind;
		ERandomBoxType tPanelType = ERandomBoxType.ERandomBoxType_Normal;
		// Sub-panels are searched only under AllPanel, so that panel must exist in the prefab.
		Transform[] tTransform = m_pAllPanel.GetComponentsInChildren< Transform >(true);
		//하위 패널에서 NGUI 정보들을 가져옴
		for( int i = 0; i< tTransform.Length; ++i )
		{
			tFind = false;
			switch( tTransform[i].name )
			{
			case "HeroGotcha":
				tPanelType = ERandomBoxType.ERandomBoxType_Character;
				tFind = true;
				break;
			case "EquipGotcha":
				tPanelType = ERandomBoxType.ERandomBoxType_Equipment;
				tFind = true;
				break;
			case "AccGotcha":
				tPanelType = ERandomBoxType.ERandomBoxType_Accessory;
				tFind = true;
				break;
			case "PremiumGotcha":
				tPanelType = ERandomBoxType.ERandomBoxType_Premium;
				tFind = true;
				break;
			case "NormalGotcha":
				tPanelType = ERandomBoxType.ERandomBoxType_Normal;
				tFind = true;
				break;
			}
			if(tFind)
			{
				m_pSubPanel[(int)tPanelType] = new GotchaSubPanel();
				m_pSubPanel[(int)tPanelType].Create(this, tPanelType, tTransform[i]);
			}
		}

		Camera[] tCegeram = m_pParent.GetComponentsInChildren<Camera>(true);
		for(int i=0;i<tCegeram.Length;++i)
		{
			if(tCegeram[i].name == "ChCamera")
			{
				m_pChaCamera = tCegeram[i];
			}
			else if(tCegeram[i].name == "ItemFxCamera")
			{
				m_pEffCamera = tCegeram[i];
			}
		}

		// Only rotation and scale are copied, not position; Update_Unit relies on this by carrying
		// offsets from the character camera over onto the effect camera's own position.
		m_pEffCamera.transform.localRotation = m_pChaCamera.transform.localRotation;
		m_pEffCamera.transform.localScale = m_pChaCamera.transform.localScale;

		m_pClientData = DataManager.Instance().GetCharacterData(1997);

		ModelInfo tInfo = ModelManager.Instance().GetModel(m_pClientData.pResoureceFileName);
		if(tInfo != null)
		{
			m_pUnit = new GameUnit();
			m_pUnit.Create();
			int iPresetIndex = 1;
			tInfo.PrepareLoadAniData(false);
			tInfo.PrepareLoadData(iPresetIndex);
			tInfo.PrepareDataDefAni(iPresetIndex);
			m_pUnit.CreateModelDrawData( m_pClientData.iID, 1.0f, iPresetIndex);
			m_pUnit.SetPosition(-4991.756f,-5000.544f,-4997.878f);
			m_pUnit.SetRotation(180);
			m_ePrvAniType = m_pUnit.GetDraw().GetAnimType();
			// The unit starts inactive; Update_Unit keeps calling SetActiveCount until the unit
			// reports itself active.
			m_pUnit.SetActive(false);
		}

		EffectData tRDEffData = EffectManager.Instance().GetEffectData("NPC0999_ITEMLIGHT");
		tRDEffData = EffectManager.Instance().GetEffectData("NPC0999_ITEMLIGHT_SPARK");
		tRDEffData = EffectManager.Instance().GetEffectData("NPC0999_ITEMLIGHT2");
		tRDEffData = EffectManager.Instance().GetEffectData("NPC0999_ITEMLIGHT_SPARK2");
		tRDEffData = EffectManager.Instance().GetEffectData("SHOP_CARD_IDLE");
		tRDEffData = EffectManager.Instance().GetEffectData("SHOP_CARD_FLIP");
		tRDEffData = EffectManager.Instance().GetEffectData("SHOP_CARD_FLIP_SPARK");

		m_pSpeechBoxUI = new SpeechBoxUI(m_pParent);
		m_iGotchaResultState = 0;
		// Kept hidden until CheckLoadModelPossible sees that all loading is finished.
		SetActive(false);
	}
	public override void Release()
	{
		m_pSpeechBoxUI.Release ();
		base.Release();
	}
	public override bool Update()
	{
		if(m_iCloseCount > 0)
		{
			// CloseUI sets this to 5, so teardown runs on the fifth Update after it; the early
			// return false skips the rest of this frame.
			m_iCloseCount--;
			if(m_iCloseCount <= 0)
			{
				if(m_pUnit != null)
				{
					m_pUnit.Release();
					m_pUnit = null;
				}
				for (int i=0;i<m_pSubPanel.Length;++i) 
				{
					if(m_pSubPanel[i] != null)
						m_pSubPanel[i].Close();
				}
				UIManager.Instance().RemoveUI("GotchaUI");
				return false;
			}
		}

		if(m_pUnit != null)
		{
			Update_Unit();
		}

		for (int i=0;i<m_pSubPanel.Length;++i) 
		{
			if(m_pSubPanel[i] != null)
				m_pSubPanel[i].Update();
		}

		switch(m_iGotchaResultState)
		{
		case 1:
			// Dividing by 0.15 makes a full fade take 0.15 s of unscaled time; at 60 fps each
			// frame changes alpha by about 0.111, about 9 frames.
			m_pAllPanel.alpha -= Time.unscaledDeltaTime/0.15f;
			break;
		case 2:
			m_pAllPanel.alpha += Time.unscaledDeltaTime/0.15f;
			if(m_pAllPanel.alpha >= 1f)
			{
				m_iGotchaResultState = 0;
			}
			break;
		}

		m_pSpeechBoxUI.Updata ();

		return base.Update();
	}


	public override void OnPress (GameObject gs)
	{
		if(gs.name == "TouchUI")
		{
			if(m_pUnit != null && m_pUnit.GetDraw() != null && (m_pUnit.GetDraw().GetAnimType() == eAniType.eAni_AttackIdle))
			{
				// Random.Range with int bounds excludes 100 and gives 0..99, so Skill1 and Skill2
				// are each picked half the time.
				if(Random.Range(0, 100) % 2 == 0)
				{
					m_pUnit.GetDraw().PlayAnimAction( eAniType.eAni_Skill1, true, false,0.2f);
				}
				else
				{
					m_pUnit.GetDraw().PlayAnimAction( eAniType.eAni_Skill2, true, false,0.2f);
				}
			}

			m_pSpeechBoxUI.SetSpeech (SpeechBoxUI.ESPEECH.E_CLICK);
		}
	}

	public override void OnClick (GameObject gs)
	{
		if(gs == null)
			return;

		// Any click is ignored while a purchase is in progress or the panel is still fading back
		// in.
		if(m_iGotchaResultState != 0)
			return;

		if(m_pUnit.GetDraw().GetAnimType() == eAniType.eAni_AttackIdle ||
		   m_pUnit.GetDraw().GetAnimType() == eAniType.eAni_Appearance ||
		   m_pUnit.GetDraw().GetAnimType() == eAniType.eAni_Skill1 ||
		   m_pUnit.GetDraw().GetAnimType() == eAniType.eAni_Skill2)//무기를 들고 전투 태세를 갖추고 있을 때만 버튼이 작동할 수 있도록..
		{
			if(gs.name == "CloseButton")
			{
				CloseUI();

				return;
			}
		}

		if(! (m_pUnit.GetDraw().GetAnimType() == eAniType.eAni_AttackIdle ||
			 m_pUnit.GetDraw().GetAnimType() == eAniType.eAni_Appearance ||
			 m_pUnit.GetDraw().GetAnimType() == eAniType.eAni_Skill1 ||
			 m_pUnit.GetDraw().GetAnimType() == eAniType.eAni_Skill2) )//무기를 들고 전투 태세를 갖추고 있을 때만 버튼이 작동할 수 있도록..
			return;

		// Sub-panels receive the click only when the unit is in one of the four ready animations
		// checked above.
		for (int i=0;i<m_pSubPanel.Length;++i) 
		{
			if(m_pSubPanel[i] != null)
				m_pSubPanel[i].OnClick(gs);
		}
	}

	public override bool CloseUI()
	{
		if(m_iCloseCount > 0)
			return true;

		//결과 화면에서 닫으라는 말이면 결과 화면부터 끈다.
		GotchaResultUI tUI = UIManager.Instance().GetUI("GotchaResultUI") as GotchaResultUI;
		if(tUI != null)
		{
			tUI.CloseUI();
			return true;
		}
		else
		{
			//UI가 제대로 닫힐 떄 까지 시간을 번다.
			m_iCloseCount = 5;

			LobbyUI pLobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
			if(pLobbyUI != null)
			{
				pLobbyUI.SetActive(true);
				pLobbyUI.m_pGotchaUI = null;
			}

			return true;
		}
	}

	public GameObject GetParent(){return m_pParent;}

	public int GetGotchaResultState(){return m_iGotchaResultState;}

	/// <summary>
	/// Called repeatedly while loading. It returns at once after the UI is active, so the
	/// appearance animation and entry speech start only once.
	/// </summary>
	public void CheckLoadModelPossible()
	{
		//리소스 로드 중의 처리
		if(GetActive())
			return;

		if(m_pUnit != null)
		{
			m_pUnit.Update();
		}

		if(AssetManager.Instance().IsLoadComplete() && ModelManager.Instance().IsLoadComplete())
		{
			SetActive(true);
			LobbyUI pLobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
			if(pLobbyUI != null)
			{
				pLobbyUI.SetActive(false);
			}

			// Appearance is not looped; once it stops, Update_Unit switches to looping AttackIdle.
			m_pUnit.GetDraw().PlayAnimAction( eAniType.eAni_Appearance, false, false,0.2f);
			m_pSpeechBoxUI.SetSpeech (SpeechBoxUI.ESPEECH.E_INN);
		}
		else
			SetActive(false);
	}

	public void Update_Unit()
	{
		// The unit is not updated while inactive, so m_ePrvAniType also stays unchanged.
		if(! m_pUnit.GetActive())
		{
			m_pUnit.SetActiveCount();
			return;
		}

		if(m_pUnit.GetDraw().GetOwnwerModel() != null)
		{
			if(!m_pUnit.GetDraw().IsPlayAnimation() )
			{
				m_pUnit.GetDraw().PlayAnimAction( eAniType.eAni_AttackIdle, true, false,0.2f);
			}
		}

		AniEventInfo tInfo = m_pUnit.GetDraw().GetAniEvent();

		// UI interaction changes only on the frame the animation type changes: it is enabled for
		// the four ready animations and disabled for any other, such as the buy animations.
		if(m_ePrvAniType != m_pUnit.GetDraw().GetAnimType() )
		{
			if(m_pUnit.GetDraw().GetAnimType() == eAniType.eAni_AttackIdle ||
			   m_pUnit.GetDraw().GetAnimType() == eAniType.eAni_Appearance ||
			   m_pUnit.GetDraw().GetAnimType() == eAniType.eAni_Skill1 ||
			   m_pUnit.GetDraw().GetAnimType() == eAniType.eAni_Skill2)
			{
				UIManager.Instance().SetUIInteractiveEnable(true, false);
			}
			else
			{
				UIManager.Instance().SetUIInteractiveEnable(false, false);
			}
		}

		if(m_pUnit.GetDraw().GetAnimType() == eAniType.eAni_Skill3 || m_pUnit.GetDraw().GetAnimType() == eAniType.eAni_Skill4)
		{
			float tFireTimeRate = 0;
			float[] tFireTime = { 0.631128f, 0.679292f};
			float tAddScale = 1;
			string tFireEffName = null;

			if(m_pUnit.GetDraw().GetAnimType() == eAniType.eAni_Skill3)
			{
				tFireEffName = "NPC0999_ATK1_SMOKE_BOOM";
				tFireTimeRate = tFireTime[0];
			}
			else
			{
				tFireEffName = "NPC0999_ATK2_SMOKE_BOOM";
				tFireTimeRate = tFireTime[1];
			}

			float tBeforeFrame = m_pUnit.GetDraw().GetBeforeFrame();
			float tNowFrame = m_pUnit.GetDraw().GetAnimFrame ();
			float tNowAniLength = m_pUnit.GetDraw().GetAnimLength();

			// Frame positions are turned into fractions of the clip so that the fire moment can be
			// written as a ratio. Example: clip length 2.0, previous frame 1.25 (0.625), current
			// 1.27 (0.635), which crosses 0.631128 for Skill3 and triggers once.
			float tBeforeFrameRate	= tBeforeFrame / tNowAniLength;
			float tNowFrameRate		= tNowFrame / tNowAniLength;

			if(tBeforeFrameRate < tFireTimeRate && tNowFrameRate >= tFireTimeRate)
			{
				//NGUI로의 좌표 변환
				//연출보다 3D 좌표가 카메라보다 Pivot에 가까워야 연출이 잘 나올 듯.
				Transform tTrans = m_pUnit.GetDraw().FindTransform("fire_dummy");
				// The bone's offset from the character camera is moved onto the effect camera, so
				// the effect appears at the same place in that camera's view.
				Vector3 tVec = tTrans.position - m_pChaCamera.transform.position;//카메라를 기준으로
				tVec += m_pEffCamera.transform.position;//이펙트 카메라에 위치시킨 후
				m_vecItemStart3DPoint = D2DPoint( m_pEffCamera, tVec);//2D UI 다루는 카메라로 Pivot을 옮김

				//이펙트와 결과창을 띄움
				EffectManager.Instance().PlayEffect(tFireEffName,tVec,0.0f,tAddScale);
				CreateResultUI();
			}
		}

		m_pUnit.Update();
		// Stored after the unit update so that next frame's comparison sees this frame's final
		// animation.
		m_ePrvAniType = m_pUnit.GetDraw().GetAnimType();
	}

	public void CreateResultUI()
	{
		// Without rewards no result screen opens; the state then stays at 1 until something else
		// advances it.
		if(m_pNowGotchaData.pRewardInfo == null || m_pNowGotchaData.pRewardInfo.Length <= 0)
		{
			return;
		}

		UIManager.Instance().SetUIInteractiveEnable(true, true);
		UIManager.Instance().AddUI("GotchaResultUI", Accest_GotchaResultUI_Callback, 0);
	}

	public void SetItemCount(JPPacketRandomBoxBuyAck Ack)
	{
		// A count of zero or less clears the rewards, which OnBuy then treats as a failed
		// purchase.
		if(Ack.m_DataCount <= 0)
		{
			m_pNowGotchaData.pRewardInfo = null;
			return;
		}

		m_pNowGotchaData.pRewardInfo = new RewardInfo[Ack.m_DataCount];
		// Copies the first m_DataCount entries of Ack.m_Data, so that array needs at least that
		// many items.
		for(int i=0;i<m_pNowGotchaData.pRewardInfo.Length;++i)
		{
			m_pNowGotchaData.pRewardInfo[i] = new RewardInfo();

			m_pNowGotchaData.pRewardInfo[i].m_TID = Ack.m_Data[i].m_ItemTID;
			m_pNowGotchaData.pRewardInfo[i].m_Count = Ack.m_Data[i].m_ItemCount;
		}
	}

	//받은 정보로 UI를 초기화 하는 부분
	public void Accest_GotchaResultUI_Callback( UIBase pUi, int iSel )
	{
		// Rewards are checked again, because they may have been cleared between AddUI and this
		// callback; the new result UI is then removed.
		if(m_pNowGotchaData.pRewardInfo == null || m_pNowGotchaData.pRewardInfo.Length <= 0)
		{
			UIManager.Instance().RemoveUI("GotchaResultUI");
			return;
		}

		for(int i=0;i<m_pNowGotchaData.pRewardInfo.Length;++i)
		{
			(pUi as GotchaResultUI).SetItemInfos(m_pNowGotchaData.pRewardInfo[i].m_TID, m_pNowGotchaData.pRewardInfo[i].m_Count);
		}

		(pUi as GotchaResultUI).UISettingFinish(m_vecItemStart3DPoint, m_pEffCamera);
	}

	public void SetGotchaDataSetting(GotchaData pData)
	{
		m_pNowGotchaData = pData;
		// 0→1 starts the panel fade-out in Update before the server replies.
		m_iGotchaResultState++;//연출을 강제 종료하고 점점 나타나게 됨

		JCNetworkManager.Instance.SendRandomBoxBuyReq(this.OnBuy, m_pNowGotchaData.m_eERandomBoxType, m_pNowGotchaData.m_eOpenType);
	}

	public void OnBuy(short sError)
	{
		//에러가 난 경우
		if(sError != 0)
		{
			// Each failure path moves the state to 2, so Update fades the panel back in and resets
			// the state to 0.
			m_iGotchaResultState++;
			return;
		}

		if(m_pNowGotchaData == null)
		{
			m_iGotchaResultState++;
			Debug.LogError("Gotcha m_pNowGotchaData Null");
			return;
		}

		if(m_pNowGotchaData.pRewardInfo == null || m_pNowGotchaData.pRewardInfo.Length <= 0)
		{
			m_iGotchaResultState++;
			Debug.LogError("Gotcha m_pNowGotchaData.pRewardInfo Null or Zero");
			return;
		}

		// The tutorial clear is sent only for a single-item character box while bit value 2 of
		// m_Tutorial is unset.
		if(m_pNowGotchaData.m_eERandomBoxType == ERandomBoxType.ERandomBoxType_Character && m_pNowGotchaData.m_iItemCnt == 1 &&
			(JCNetworkManager.Instance.m_Tutorial & 2) == 0)
		{
			JCNetworkManager.Instance.SendTutorialClearReq(ETutorialType.ETutorialType_FirstRandomBox, null);
		}

		// The animation type comes from the gotcha data; when it is Skill3 or Skill4, Update_Unit
		// later triggers the effect and the result screen.
		m_pUnit.GetDraw().PlayAnimAction( m_pNowGotchaData.m_eAniType, true, false,0.2f);
	}

	public void OnReleseGotchaResultUI()
	{
		m_pSpeechBoxUI.SetSpeech (SpeechBoxUI.ESPEECH.E_BUY);
		// Moves the state to 2, so Update fades the panel back in.
		m_iGotchaResultState++;
	}

	//월드좌표계 -> 원점 좌상단 UI좌표계로 변환 (the point as pCamera sees it, on the 1280x720 UI).
	Vector3 D2DPoint(Camera pCamera, Vector3 pVec)
	{
		Vector3 vScenePt = pCamera.WorldToScreenPoint(pVec);

		float x_Rate = 1280f / Screen.width;
		float y_Rate = 720f / Screen.height;
		float x = vScenePt.x * x_Rate;
		// y is measured down from the top edge as a negative value; z keeps the camera depth.
		// Example: on a 1920x1080 screen, the point (960, 540) becomes (640, -360).
		float y = -(Screen.height - vScenePt.y) * y_Rate;

		return new Vector3(x, y, vScenePt.z);
	}
}
