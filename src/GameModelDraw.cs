using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// 아봐타 표현용 클래스 입니다. 모델 추가, 변경, 분리등의 기능을 구현하고 있습니다.
/// 무기 부착, 무기 분리, 옷 입히기, 옷 분리 등을 구현 하고자 하면 이 클래스를 상속시키면 구현이 가능하다.
/// </summary>
public class GameModelDraw
{
	// 애니메이션 타입 문자열을 열어서 보관 한다.
	public static string[] PlayAniNames = new string[(int)eAniType.eAni_Max] ;

	// 애니메이션 그룹 이름
	public static string[] AniGroupNames = new string[(int)eAniGroupType.eAniGroup_Max] ;

	// 파츠 이름
	public static string[] PartNames = new string[(int)eModelPartType.eModelPart_Max];
	
	/// <summary>
	/// Fills the static name tables. It must run before PlayAnimAction, RemoveAnim, RemoveAllAni or
	/// SetAllChangeShader read them; entries not assigned here stay null.
	/// </summary>
	public static void SetAniNames()
	{
		PlayAniNames[(int)eAniType.eAni_Idle1] = "idle1";
		PlayAniNames[(int)eAniType.eAni_Idle2] = "idle2" ;
		PlayAniNames[(int)eAniType.eAni_Idle3] = "idle3" ;
		PlayAniNames[(int)eAniType.eAni_FightIdle] = "attackidle" ;
		PlayAniNames[(int)eAniType.eAni_Walk] = "walk";
		PlayAniNames[(int)eAniType.eAni_Attack1] = "attack1" ;
		PlayAniNames[(int)eAniType.eAni_Attack2] = "attack2";
		PlayAniNames[(int)eAniType.eAni_Attack3] = "attack3";
		PlayAniNames[(int)eAniType.eAni_Skill1r] = "skill1r"	;
		PlayAniNames[(int)eAniType.eAni_Skill2r] = "skill2r"	;
		PlayAniNames[(int)eAniType.eAni_Skill3r] = "skill3r"	;
		PlayAniNames[(int)eAniType.eAni_Skill4r] = "skill4r"	;
		PlayAniNames[(int)eAniType.eAni_Skill1c] = "skill1c"	;
		PlayAniNames[(int)eAniType.eAni_Skill2c] = "skill2c"	;
		PlayAniNames[(int)eAniType.eAni_Skill3c] = "skill3c"	;
		PlayAniNames[(int)eAniType.eAni_Skill4c] = "skill4c"	;
		PlayAniNames[(int)eAniType.eAni_Skill1] =	"skill1"	;
		PlayAniNames[(int)eAniType.eAni_Skill2] =	"skill2"	;
		PlayAniNames[(int)eAniType.eAni_Skill3] =	"skill3"	;
		PlayAniNames[(int)eAniType.eAni_Skill4] =	"skill4"	;
		PlayAniNames[(int)eAniType.eAni_Victory] = "victory" ;
		PlayAniNames[(int)eAniType.eAni_Damage1] = "damage1";
		PlayAniNames[(int)eAniType.eAni_Die] = "die";
		PlayAniNames[(int)eAniType.eAni_Appearance] = "appearance";
		
		AniGroupNames[(int)eAniGroupType.eAniGroup_Basic] = "GroupBasic" ;

		PartNames[(int)eModelPartType.eModelPartBiped] = "Biped" ;
		PartNames[(int)eModelPartType.eModelPartFace] = "Face" ;
		PartNames[(int)eModelPartType.eModelPartHair] = "Hair" ;
		PartNames[(int)eModelPartType.eModelPartBody] = "Body" ;
		PartNames[(int)eModelPartType.eModelPartHand] = "Hand" ;
		PartNames[(int)eModelPartType.eModelPartShoes] = "Shoes" ;
		PartNames[(int)eModelPartType.eModelPartShoulder] = "Shoulder" ;
	}
	///////////////////////
	// 멤버 변수
	///////////////////////
	// 몸체와 스킨드 오브젝트에 대한 정보를 가지고 있다
	protected Dictionary<eModelPartType, PartInfo>	m_ModelDic		= new Dictionary<eModelPartType, PartInfo>() ;
	// 무기 정보를 담아둔다.
	protected Dictionary<eWeaponType, WeaponPartInfo> m_WeaponDic   = new Dictionary<eWeaponType, WeaponPartInfo>() ;
	// 이 바디에 랜더되는 모델을 가지고 있다.
	protected GameObject			m_pOwnerModel ;
	// 이 아바타의 에니메이션을 재생할수 있는 Animation 클래스를 가지고 있다.
	protected Animation				m_pOwnerAnim ;
	// 가지고 있을 아바타의 그림자
	protected GameObject			m_pShadow ;
	// 바이패드 모델의 루트 본, 그림자의 위치와 크기를 구하기 위해서 가지고 있다.
	protected Transform				m_pBipRoot ;
	// 위치와 방향등을 변경하기 위해서 가지고 있다.
	protected Transform				m_pOwnerTransform ;
	// 에니메이션의 리소스 정보를 개체별로 가지고 있다.
	protected ModelInfo				m_pLinkModelInfo = null ;
	// ModelInfo클래스 내부에서 사용하는 ID입니다.
	protected int                   m_iDisplayID = 0;
	// 원하는 오브젝트의 이름 설정
	protected string				m_ObjName = string.Empty;
	// 툴에서 사용중인가?
	public bool						m_bInTool ;

	///////////////////////
	// 에니메이션 관련 멤버 변수
	///////////////////////
	// 현재 에니메이션 그룹
	protected eAniGroupType			m_eNowAnimGroup = eAniGroupType.eAniGroup_Basic;
	// 재생중인 에니메이션 타입
	protected eAniType				m_eNowPlayAnim = eAniType.eAni_Max ;
	// 지금 재생중인 애니메이션의 이름
	protected string				m_NowPlayAniStr = string.Empty;
	// 지금 재생중인 애니메이션
	protected AnimationState		m_AnimState = null;
	// 지금 멈춤 상태인가?
	protected bool					m_bPause = false ;
	// 지금 멈춤 상태가 되기전 프레임 값을 가진다.
	protected float					m_fBeforeFrame = 0f ;
	// 현재 애니메이션 속도
	protected float					m_fCurrentSpeedRate = 1f;
	// 파츠 값이 변경되어야 하는 상태인가? 이 값이 TRue이면 Update에서 파츠를 변경시키고 다시 False로 변경시킨다.
	protected bool					m_bLoadPartData = false ;

	///////////////////////
	// 아바타의 속성관련 변수
	///////////////////////
	// 아바타의 world상에서의 위치
	protected Vector3				m_vPos ;
	// 아바타의 world상에서의 Y회전값
	protected int					m_iRot ;
	// 아바타의 world상에서의 Scale값
	protected float					m_fScale = 1f ;
	// 아바타에 그림자가 생기는지의 여부를 결정한다.
	protected bool					m_bUseShadow ;
	// 그림자의 크기 , 큰몬스터들은 그림자도 커야 함으로 생성할때 그림자 스케일을 변경시킨다.
	protected float					m_fShadowScale = 1f;
	// 액티브 상태
	protected bool					m_bActive = true;
	// 바디 사이즈
	private float					m_fBodySize = 100f ;
	
	/// <summary>
	/// Length of the current stiff pause in seconds. At 0 there is no timed pause, and Update
	/// leaves a paused clip paused.
	/// </summary>
	protected float					m_fStiffTime = 0f;
	// 후딜을 계산할때 부터의 시간
	protected float					m_fStiffBeginTime = 0f;
	
	// 모델 쉐이더에 변경을 줬는가?
	public bool m_bChangeShader = false;
	
	///////////////////////
	// 웨폰 궤적 관련
	///////////////////////
	static int iTrailCount = 2;
	// 웨폰 궤적을 그릴 객체
	private GameObject[] m_pTrailOwner = new GameObject[iTrailCount];
	// 웨폰 궤적을 그리는 부분이고 실제 이 클래스가 궤적을 그린다.
	private MeleeWeaponTrail[] m_pTrail = new MeleeWeaponTrail[iTrailCount];
	// 웨폰 궤적을 그리고 있는지 여부
	private bool[] m_bWeaponTrailPlay = new bool[iTrailCount];
	
	///////////////////////
	// 에니메이션 이벤트
	///////////////////////
	// 에니메이션과 함께 실행되어야 하는 이벤트
	protected AniEventInfo m_pAniEventInfo = null;
	
	/////////////////
	// 색 변경 쉐이더
	/////////////////
	protected Dictionary<int, ModelChangeShader> m_pChangeShaders = new Dictionary<int, ModelChangeShader>();
	// 유닛의 타임 배속
	protected float					m_fUnitTimeRate = 1f;

	// 에니메이션 타입별 이름 저장
	protected string[] m_AniClipNames = new string[(int)eAniType.eAni_Max] ;
	// 사용하는 파츠들
	private Transform m_pTopBone = null;
	private Transform m_pMiddleBone = null;
	private Transform m_pBottomBone = null;
	private Transform m_pMixingBone = null;
	/// <summary>
	/// 초기화 시에 클래스의 이름을 설정합니다.
	/// </summary>
	public void Create(string ObjName)
	{
		m_ObjName = ObjName;
	}

	/// <summary>
	/// 그림자 사용 여부를 설정한다.
	/// </summary>
	public void EnableShadow(bool bEnable)
	{
		m_bUseShadow = bEnable ;
	}

	/// <summary>
	/// 그림자의 크기를 설정한다.
	/// </summary>
	/// <param name="fScale">그림자 크기</param>
	public void SetShadowScale(float fScale) 
	{
		m_fShadowScale = fScale ;

		SetShadowInfo() ;
			
	}

	/// <summary>
	/// Client에서 전처리 과정을 거친 GameModelDraw의 Collider를 세팅해준다.
	/// </summary>
	/// <param name="fBodySize">체형에 따른 몸체 크기값</param>
	public void SetCollider(float fBodySize)
	{
		CapsuleCollider pCollider = null ;

		// Stored even when no model exists yet. SetOwnerModel applies it again to each new model.
		m_fBodySize = fBodySize ;
		
		if(m_pOwnerModel != null)
		{
			pCollider = m_pOwnerModel.GetComponent<CapsuleCollider>();
			if(pCollider == null)
			{
				pCollider = m_pOwnerModel.AddComponent<CapsuleCollider>() ;
			}
			m_pOwnerModel.AddComponent<GameModel>() ;
			
		}

		if(pCollider != null)
		{
			// fBodySize is in hundredths of a unit: 100 gives radius 0.5 and height 2. The height
			// is capped at 3.2, reached at 160, while the radius keeps growing. The centre is half
			// the height, so the capsule's bottom sits at the model's origin.
			pCollider.radius = fBodySize / 100f/2f ;
			pCollider.height = fBodySize / 100f * 2f ;

			if(pCollider.height > 3.2f)
			{
				pCollider.height = 3.2f ;
			}
			

			pCollider.center = new Vector3(0f, pCollider.height * 0.5f, 0f);
		}
	}
	/// <summary>
	/// 사용한 리소스 해제
	/// </summary>
	public void Release()
	{
		int i = 0 ;
		
		// 웨폰 궤적 해제
		for (i = 0; i < iTrailCount; i++)
		{
			if (m_pTrail[i] != null)
			{
				Transform.DestroyObject(m_pTrail[i]);
			}

			if (m_pTrailOwner[i] != null)
			{
				Transform.DestroyObject(m_pTrailOwner[i]);
			}
		}

		// 모델 해제
		if(m_pOwnerModel != null)
		{
			GameObject.Destroy(m_pOwnerModel) ;
			m_pOwnerModel = null ;
		}

		// 모델을 가지고 있는 장소를 초기화
		m_ModelDic.Clear() ;

		// 기본 정보들 초기화
		m_vPos.Set(0f, 0f, 0f); 
		
		if(m_pShadow != null)
		{
			Transform.DestroyObject(m_pShadow) ;
			m_pShadow = null ;
		}
	}

	/// <summary>
	/// 에니메이션 정보를 에니메이션 객체에 추가 한다.
	/// </summary>
	public void SetLinkModelInfo(ModelInfo pLinkModelInfo)
	{
		if(pLinkModelInfo == null)
		{
			return ;
		}

		m_pLinkModelInfo = pLinkModelInfo ;

		// 현재 지원되는 에니메이션 타입 수만큼 루프를 돈다.
		for(int i = 0; i < (int)eAniType.eAni_Max; i++)
		{
			m_AniClipNames[i] = m_pLinkModelInfo.m_AniClipNames[i] ;
		}
	}
	
	public ModelInfo GetLinkModelInfo()
	{
		return this.m_pLinkModelInfo ;
	}

	public int GetDisplayID()
	{
		return m_iDisplayID ;
	}
	
	/// <summary>
	/// ModelInfo클래스의 아이디를 설정해준다.
	/// </summary>
	public void SetLinkModelDisplayID(int iDisplayID)
	{
		m_iDisplayID = iDisplayID ;
	}
	
	/// <summary>
	/// m_iDisplayID를 변경하고 모델을 다시 생성한다.
	/// </summary>
	/// <param name="iDisplayID">ModelInfo클래스의 displayID</param>
	public void ChangeDisplayID(int iDisplayID)
	{
		// The same ID returns early, so the model is not rebuilt.
		if(m_iDisplayID == iDisplayID)
		{
			return ;
		}
		
		ModelDisplayInfo pDisplayInfo = m_pLinkModelInfo.GetModelDisplayInfo(iDisplayID) ;

		if(pDisplayInfo == null)
		{
			return ;
		}
		
		RemoveWeapon(eWeaponType.eWeaponRightHandWeapon) ;
		RemoveWeapon(eWeaponType.eWeaponLeftHandWeapon) ;
		// The biped entry is kept, so ChangePart reuses its PartInfo when the model is rebuilt
		// below. Weapons and parts are removed first because their objects are destroyed through
		// their own entries.
		RemoveAllPart(false) ;
		
		GameObject.Destroy(m_pOwnerModel) ;
		DestroyShadow() ;
		
		m_pOwnerModel = null;
		m_iDisplayID = iDisplayID ;
		
		CreateModelByScript() ;
	}

	/// <summary>
	/// ModelInfo클래스를 통하여 객체를 생성한다.
	/// </summary>
	public void CreateModelByScript()
	{
		if(m_pLinkModelInfo == null)
		{
			return ;
		}

		// A cached template for this display ID is copied as a whole. Without one, the character
		// is built part by part from the display info.
		ModelCloneData cloneData = m_pLinkModelInfo.GetCloneData(m_iDisplayID);
		if (cloneData == null || cloneData.m_pDraw == null)
		{
			// 기초 파트는 생성에 가장 중요하니 최우선으로 생성시킨다.
			if (m_pLinkModelInfo.GetBasicModel() != string.Empty)
			{
				// Biped파츠의 오브젝트는 이미 메모리에 로드되어 있어야 한다.
				ChangePart(eModelPartType.eModelPartBiped, m_pLinkModelInfo.GetBasicModel(), m_pLinkModelInfo.GetFolder());
			}

			// 표시판 정보를 얻어와서 SetPartData 를 하도록 하자.
			ModelDisplayInfo pInfo = m_pLinkModelInfo.GetModelDisplayInfo(m_iDisplayID);
			if (pInfo == null)
			{
				return;
			}

			// 원하는 파트를 추가한다.
			for (int i = 0; i < (int)eModelPartType.eModelPart_Max; ++i)
			{
				string strPart = pInfo.GetPart((eModelPartType)i);
				if (strPart != null)
				{
					// 상의, 하의, 신발, 악세사리 같은 것들은 모두 스킨드 오브젝트이기 때문이다.
					ChangePart((eModelPartType)i, strPart, m_pLinkModelInfo.GetFolder());
				}
			}

			// Script 문서에 설정되어 있는 무기를 표시판 정보로 부터 가져와서 붙여주어라.
			AttachWeaponFromScript(pInfo);
		}
		else
		{
			// SetPartDataFromClone needs m_pOwnerModel. Parts enumerated before the biped entry
			// are registered but left without a skin model.
			foreach (PartInfo pPart in cloneData.m_ModelDic.Values)
			{
				if (pPart.m_ePartType == eModelPartType.eModelPartBiped)
				{
					PartInfo pBiped = CreateModelPart(pPart.m_ePartType);
					if (pBiped == null)
					{
						return;
					}

					pBiped.m_bLoadModel = true;
					// The instantiated template already holds the clone's parts and weapons as
					// children. The calls below only find them by name and fill in the
					// bookkeeping.
					m_pOwnerModel = GameObject.Instantiate(cloneData.m_pDraw);
					m_pOwnerAnim = m_pOwnerModel.GetComponent<Animation>();
					pBiped.m_pLinkModel = m_pOwnerModel;
					pBiped.m_bLoadModel = true;
					pBiped.m_pLinkData = pPart.m_pLinkData;

					SetOwnerModel();
					CreateShadow();
				}
				else
				{
					SetPartDataFromClone(pPart);
				}
			}

			foreach (WeaponPartInfo pWeapon in cloneData.m_WeaponDic.Values)
			{
				SetWeaponDataFromClone(pWeapon);
			}
		}

		// Applies the display info's scale weight. With no display info, the scale is 1.
		SetScaleAuto(1f);
	}
	
	/// <summary>
	/// 원하는 객체의 애니메이션 이름을 스트링으로 받아온다.
	/// </summary>
	public string GetAniName(eAniType AniType) 
	{
		// An out-of-range type gives an empty string rather than throwing.
		if(AniType < 0 || AniType >= eAniType.eAni_Max)
		{
			return string.Empty ;
		}
		return m_AniClipNames[(int)AniType] ;
	}

	/// <summary>
	/// 원하는 객체의 GameObject정보를 받아온다.
	/// </summary>
	public GameObject GetOwnwerModel()
	{
		return m_pOwnerModel ;
	}

	/// <summary>
	/// 원하는 객체의 위치를 설정합니다.
	/// </summary>
	/// <param name="fX">X좌표값</param>
	/// <param name="fY">Y좌표값</param>
	/// <param name="fZ">Z좌표값</param>
	public void SetPosition(float fX, float fY, float fZ) 
	{
		m_vPos.Set(fX, fY, fZ) ;

		if(m_pOwnerTransform == null)
		{
			return ;
		}

		m_pOwnerTransform.transform.position = m_vPos ;
	}

	/// <summary>
	/// 원하는 객체의 회전 값을 설정합니다.
	/// </summary>
	/// <param name="fRotX">x방향 회전 값</param>
	/// <param name="fRotY">y방향 회전 값</param>
	/// <param name="fRotZ">z방향 회전 값</param>
	public void SetRotation(float fRotX, float fRotY, float fRotZ) 
	{
		m_iRot = (int)fRotY ;

		if(m_pOwnerTransform == null)
		{
			return ;
		}
		
		m_pOwnerTransform.transform.eulerAngles = new Vector3(fRotX, fRotY, fRotZ);
	}
	
	/// <summary>
	/// 원하는 객체의 회전 값을 설정합니다.
	/// </summary>
	/// <param name="iRot">y방향 회전 값</param>
	public void SetRotation(int iRot) 
	{
		int rotAngle = iRot;

		// Brings the angle into 0..360: 370 becomes 10 and -30 becomes 330. 360 stays 360, and
		// -360 becomes 360 rather than 0.
		if(rotAngle > 360)
		{
			rotAngle = Mathf.Abs(rotAngle) % 360;
		}
		else if (rotAngle < 0f)
		{
			rotAngle = 360 - Mathf.Abs(rotAngle) % 360 ;
		}

		m_iRot = rotAngle ;

		if(m_pOwnerTransform == null)
		{
			return ;
		}

		m_pOwnerTransform.transform.eulerAngles = new Vector3(0, rotAngle, 0);
	}
	
	/// <summary>
	/// 원하는 객체의 크기를 설정합니다.
	/// </summary>
	/// <param name="fScale">x,y,z 방향 크기 값</param>
	public void SetScale(float fScale) 
	{
		m_fScale = fScale ;

		if(m_pOwnerTransform == null)
		{
			return ;
		}

		m_pOwnerTransform.transform.localScale = new Vector3(fScale, fScale, fScale);
	}
	
	/// <summary>
	/// 설정된 크기 값을 반환한다.
	/// </summary>
	public float GetScale()
	{
		return m_fScale ;
	}
	
	/// <summary>
	/// 모델 표시 정보의 가중치에 따라 입력 받은 크기값을 세팅한다.
	/// </summary>
	/// <param name="fScale">기본 크기 값</param>
	public void SetScaleAuto(float fScale) 
	{
		float scaleSize = fScale ;
		
		if (m_pLinkModelInfo != null)
		{
			ModelDisplayInfo pInfo = m_pLinkModelInfo.GetModelDisplayInfo(m_iDisplayID);
			if(pInfo != null)
			{
				// For example, fScale 1 with a weight of 1.5 gives 1.5.
				scaleSize = fScale * pInfo.GetScale() ;
			}
		}
		
		SetScale(scaleSize) ;

		SetShadowInfo();
	}

	/// <summary>
	/// 원하는 객체의 위치 값을 반환합니다.
	/// </summary>
	public Vector3 GetPosition() 
	{
		if(m_pOwnerTransform == null)
		{
			return m_vPos ;
		}

		return m_pOwnerTransform.transform.position;
	}
	
	/// <summary>
	/// 원하는 객체의 y방향 회전 값을 리턴
	/// </summary>
	public float GetRotation() 
	{
		if(m_pOwnerTransform == null)
		{
			return 0f ;
		}

		return m_pOwnerTransform.transform.eulerAngles.y ;
	}

	/// <summary>
	/// 업데이트시 처리
	/// </summary>
	public void Update()
	{
		// 캐릭터 체인지 상태
		if (m_bLoadPartData)
		{
			UpdateChangeParts();
		}

		// 비주얼 처리
		if (m_pOwnerModel == null)
		{
			return;
		}

		// 쉐이더 변경
		UpdateChangeShader();
		
		// 그림자 포지션 설정
		if (m_pShadow != null)
		{
			SetShadowInfo();
		}

		// 좀비몹일수도 있을 경우를 대비
		if(!(bool)m_AnimState)
		{
			return ;
		}

		// 에니메이션 재생중 멈춤 상태일 경우
		if (IsPause())
		{
			// 후딜 시간이 남았을 경우, 후딜 시간 만큼 대기
			if (m_fStiffTime > 0f)
			{
				// 후딜 시간 지났으면 멈춤 시간 초기화
				if (Time.realtimeSinceStartup - m_fStiffBeginTime > m_fStiffTime)
				{
					// Stiff time is measured with realtimeSinceStartup, so neither Time.timeScale
					// nor the unit time rate shortens it. Once it passes, the pause ends here.
					m_fStiffTime = 0f;
					RePlayAnim() ;
				}
				// 후딜 시간 남았으면 무시
				else
				{
					return;
				}
			}
			// 후딜 시간 없으면 무시
			else
			{
				return ;
			}
		}
		
		// 재생기능
		if (IsPlayAnimation() == false)
		{
			return;
		}

		// 블렌딩
		float fCurFrame	= m_fBeforeFrame;
		float ftimeinPct = m_AnimState.time ;
		if (m_AnimState.wrapMode == WrapMode.Loop && 
			fCurFrame >= m_AnimState.length && ftimeinPct >= m_AnimState.length)
		{
			int iLoop = (int)(ftimeinPct / m_AnimState.length);
			ftimeinPct -= iLoop * m_AnimState.length;			
		}
		// 현재 프레임 저장
		m_fBeforeFrame = ftimeinPct;
	}

	/// <summary>
	/// 변경해야할 쉐이더를 업데이트 해주자.
	/// </summary>
	public void UpdateChangeShader()
	{
		if(m_pChangeShaders.Count <= 0)
		{
			return ;
		}
		
		List<int> iChangeKeys = new List<int>();

		Shader pSearhShader = null ;

		foreach(ModelChangeShader pItem in m_pChangeShaders.Values)
		{
			if(pItem == null)
			{
				continue ;
			}

			// deltaTime만큼 시간 증가
			pItem.fTime += (Time.deltaTime * m_fUnitTimeRate);

			// 시작과 종료사이의 거리를 구하고
			float fHalfDis = (pItem.pInfo.fEndBias - pItem.pInfo.fStartBias);

			// 이시간 증가에 따라서 Bias값을 얼마만큼 해줘야 하는가?
			float fPerDis = 1f;

			// Time advances by deltaTime times the unit time rate, so SetUnitSlowTime also slows
			// these effects. The bias moves linearly from fStartBias to fEndBias over fChangetime
			// and then holds the end value. For example, start 0.2, end 1.0, change time 0.4 and
			// fTime 0.1 give 0.2 + 0.8 × 0.25 = 0.4.
			if(pItem.fTime < pItem.pInfo.fChangetime)
			{
				fPerDis = pItem.fTime / pItem.pInfo.fChangetime;
			}
			// 현재 설정된 Bias값
			float fCurBias = pItem.pInfo.fStartBias + (fHalfDis * fPerDis);

			// 파트에 따른 분별 연산
			if (pItem.iType < (int)eModelPartType.eModelPart_Max)
			{
				// 스킨드 메시인 경우
				PartInfo pPart;
				if (m_ModelDic.TryGetValue((eModelPartType) pItem.iType, out pPart) == true)
				{
					if(pPart.m_bWidthAlpha)
					{
						// 해당 쉐이더를 변경 한다.
						pSearhShader = Shader.Find("ChangeToRGBShader_a") ;
					}
					else
					{
						// 해당 쉐이더를 변경 한다.
						pSearhShader = Shader.Find("ChangeToRGBShader") ;
					}
									
					if (pPart.m_pSkinModel != null)
					{
						SkinnedMeshRenderer pRenderer = pPart.m_pSkinModel.GetComponent<SkinnedMeshRenderer>();
				
						// Once fTime passes fDeltaTime, the total effect length, the renderer goes
						// back to the shader named in m_OriginShader with a white tint, and the
						// entry is queued for removal below.
						if(pItem.fTime > pItem.fDeltaTime)
						{
							// 색을 원래대로 돌려줌.
							pRenderer.material.shader = Shader.Find(pPart.m_OriginShader) ;
							pRenderer.material.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, 1.0f));
						}
						else
						{
							if(pRenderer.material.shader != pSearhShader)
							{
								pRenderer.material.shader = pSearhShader;
							}
								
							// 색을 입혀줌.
							pRenderer.material.SetColor("_TintColor", pItem.pInfo.ChangeColor);
							pRenderer.material.SetFloat("_Bias", fCurBias) ;
						}			
					}
				}
			}
			else if(pItem.iType - (int)eModelPartType.eModelPart_Max == (int)eWeaponType.eWeaponLeftHandWeapon ||
				pItem.iType - (int)eModelPartType.eModelPart_Max == (int)eWeaponType.eWeaponRightHandWeapon)
			{
				// 일반 Msh인 경우
				WeaponPartInfo pWeapon = null ;
				if(m_WeaponDic.TryGetValue((eWeaponType)(pItem.iType - (int)eModelPartType.eModelPart_Max), out pWeapon))
				{
					if(pWeapon.m_pLinkModel != null)
					{
						// 쉐이더를 변경시킨다.
						if(pWeapon.m_bWidthAlpha)
						{
							// 해당 쉐이더를 변경 한다.
							pSearhShader = Shader.Find("ChangeToRGBShader_a") ;
						}
						else
						{
							// 해당 쉐이더를 변경 한다.
							pSearhShader = Shader.Find("ChangeToRGBShader") ;
						}
						// 원하는 쉐이더로 변경해 줌.	
						MeshRenderer[] pWeaponRenderer = pWeapon.m_pLinkModel.GetComponentsInChildren<MeshRenderer>(true);

						for(int i = 0; i < pWeaponRenderer.Length;i++)
						{
							if(pItem.fTime > pItem.fDeltaTime)
							{
								// 색을 원래대로 돌려줌.
								pWeaponRenderer[i].material.shader = Shader.Find(pWeapon.m_OriginShader) ;
								pWeaponRenderer[i].material.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, 1.0f));
							}
							else
							{
								if(pWeaponRenderer[i].material.shader != pSearhShader)
								{
									pWeaponRenderer[i].material.shader = pSearhShader;
								}
								
								// 색을 입혀줌.
								pWeaponRenderer[i].material.SetColor("_TintColor", pItem.pInfo.ChangeColor);
								pWeaponRenderer[i].material.SetFloat("_Bias", fCurBias) ;
								
							}
						}
					}
				}
				
			}

			// 변경이 끝난 쉐이더는 리스트에 추가하여 추후 삭제!
			if(pItem.fTime > pItem.fDeltaTime)
			{
				iChangeKeys.Add(pItem.iType) ;
			}

		}

		int i1 = 0;
		if(iChangeKeys != null && iChangeKeys.Count > 0)
		{
			// Finished entries are collected during the loop and removed only afterwards, because
			// removing from a Dictionary while enumerating its Values throws
			// InvalidOperationException.
			for(i1 = 0; i1 <  iChangeKeys.Count;i1++)
			{
				m_pChangeShaders.Remove(iChangeKeys[i1]);
			}
		}

	}
	
	/// <summary>
	/// 그림자의 위치와 크기값 사이의 관계를 연산하여 보정값을 적용시켜줌.
	/// </summary>
	public void SetShadowInfo() 
	{
		if(m_pShadow == null)
		{
			return ;
		}

		// Below a height of 1 the shadow keeps full size. Above it, the size shrinks linearly down
		// to a floor of 0.3. With the bip root at 2.5 it is (3 - 1.5) / 3 = 0.5, and from 3.1
		// upward it stays at 0.3.
		float fShadowScale = m_fShadowScale;
		
		if (m_pBipRoot != null) 
		{
			// 해당 그림자 하단 부터 측정하여 보정값을 적용시킴.
			if(m_pBipRoot.position.y < 1f)
			{
				m_pShadow.transform.localScale = new Vector3(fShadowScale, fShadowScale, 1f);
			}
			else
			{
				// 클라이언트에서 의도하지 않은 값의 변경을 막기 위해서 상수 값으로 설정하여 사용합니다.
				float fSize = Mathf.Max(0.30f, (3.0f - (m_pBipRoot.position.y - 1f))/3f);
				m_pShadow.transform.localScale = new Vector3(fShadowScale * fSize, fShadowScale * fSize, 1f);
			}
		} 
		else 
		{
			// 해당 그림자 하단 부터 측정하여 보정값을 적용시킴.
		   if(m_vPos.y < 1f)
			{
				m_pShadow.transform.localScale = new Vector3(fShadowScale, fShadowScale, 1f);
			}
			else
			{
				// 클라이언트에서 의도하지 않은 값의 변경을 막기 위해서 상수 값으로 설정하여 사용합니다.
				float fSize = Mathf.Max(0.30f, (3.0f - (m_vPos.y - 0.05f))/3f);
				// Without a bip root, m_vPos is used with an offset of 0.05. At y 1 the size is (3
				// - 0.95) / 3 ≈ 0.68, and the 0.3 floor is reached at y 2.15.
				m_pShadow.transform.localScale = new Vector3(fShadowScale * fSize, fShadowScale * fSize, 1f);
			}
		}
		
		if(m_pBipRoot != null)
		{
			// Placed 0.001 above the ground under the root bone's X and Z, so the shadow tracks
			// the body rather than the model origin. The shadow has no parent here, so
			// localPosition is its world position.
			m_pShadow.transform.localPosition = new Vector3(m_pBipRoot.position.x, 0.001f, m_pBipRoot.position.z);
		}
		else
		{
			m_pShadow.transform.localPosition = new Vector3(m_vPos.x, 0.001f, m_vPos.z);			
		}
	}

	/// <summary>
	/// 현재 재생중인 애니메이션의 length에 대한 frame값의 비율을 반환한다.
	/// </summary>
	/// <returns></returns>
	public float GetAniFramePercent()
	{
		if(m_AnimState == null)
		{
			return 0f ;
		}

		return m_fBeforeFrame / m_AnimState.length ;
	}

	/// <summary>
	/// 현재 재생중인 애니메이션의 length에 비율로 값을 세팅한다.(0 ~ 1)
	/// </summary>
	/// <param name="fPercent"></param>
	public void SetAnimByPercent(float fPercent)
	{
		// Values outside 0..1 fall back to 0 rather than being clamped, so 1.5 seeks to the start.
		if(fPercent < 0f ||
			fPercent > 1f)
		{
			fPercent = 0f ;
		}

		if(m_AnimState == null)
		{
			return ;
		}
		
		m_fBeforeFrame = m_AnimState.length * fPercent ;

		// RePlayAnim restores the speed before seeking, and PauseAnim then freezes the new time.
		// With a percent of 1 on a non-looping clip, the time reaches the end, IsPlayAnimation
		// turns false and the pause is skipped.
		RePlayAnim() ;

		m_AnimState.time = m_fBeforeFrame ;

		PauseAnim() ;
	}

	/// <summary>
	/// 로딩이 끝나지 않은 파츠와 무기를 로드 데이터로부터 모델링 해준다.
	/// </summary>
	protected void UpdateChangeParts()
	{
		// Builds parts and weapons whose load data has become ready since they were requested.
		// Anything still not ready sets m_bLoadPartData again.
		if(m_pLinkModelInfo == null)
		{
			return ;
		}
		
		foreach(PartInfo pPart in m_ModelDic.Values)
		{
			// 파츠 정보가 없으면 넘어 가자.
			if(pPart == null)
			{
				continue ;
			}
			// 파츠 리소스인 LoadData가 없으면 넘어가자.
			if (pPart.m_pLinkData == null)
			{
				continue;
			}
			
			// 이미 로드 되었으면 넘어가자
			if (pPart.m_bLoadModel == true)
			{
				continue;
			}

			// 로드데이터에 LinkObj가 있나?
			if(pPart.m_pLinkData.IsLoadLinkObj() == true)
			{
				// LinkObj에서 읽어와서 모델링 해주어라.
				SetPartData(pPart, pPart.m_pLinkData.GetLinkObj());
			}
			else
			{
				m_bLoadPartData = true ;
			}
		}

		// Weapons attach to the owner model's bones, so they wait until the biped exists. The flag
		// keeps Update retrying.
		if(m_pOwnerModel == null)
		{
			m_bLoadPartData = true ;
			return ;
		}
		
		foreach(WeaponPartInfo pWeapon in m_WeaponDic.Values)
		{
			// 파츠 정보가 없으면 넘어 가자.
			if(pWeapon == null)
			{
				continue ;
			}
			// 파츠 리소스인 LoadData가 없으면 넘어가자.
			if (pWeapon.m_pLinkData == null)
			{
				continue;
			}
			
			// 이미 로드 되었으면 넘어가자
			if (pWeapon.m_bLoadModel == true)
			{
				continue;
			}

			// 로드데이터에 LinkObj가 있나?
			if(pWeapon.m_pLinkData.IsLoadLinkObj() == true)
			{
				// LinkObj에서 읽어와서 모델링 해주어라.
				SetWeaponData(pWeapon);
			}
			else
			{
				m_bLoadPartData = true ;
			}
		}
	}
	
	/// <summary>
	/// 무기를 손에 붙인다.
	/// </summary>
	public void SetWeaponAttach(WeaponPartInfo pWeapon)
	{
		if(pWeapon == null || pWeapon.m_pLinkModel == null)
		{
			return ;
		}

		// 좌표가 0인 상태에서 연결적용을 시켜준다.
		pWeapon.m_pLinkModel.transform.parent = null ;
		// The weapon is detached and reset to the origin first, so the Attach marker's local
		// position is read without the old parent's transform.
		pWeapon.m_pLinkModel.transform.localPosition = Vector3.zero ;
		pWeapon.m_pLinkModel.transform.position = Vector3.zero ;
		pWeapon.m_pLinkModel.transform.localRotation = Quaternion.identity ;
		pWeapon.m_pLinkModel.transform.rotation = Quaternion.identity ;
		
		// 상대 위치 값
		Vector3 RelativPos = Vector3.zero ;
		
		Transform[] pFindAttachTransform = null;
		int i = 0 ;
		// Attach목표를 찾아라.
		pFindAttachTransform = pWeapon.m_pLinkModel.GetComponentsInChildren<Transform>(true);
		if (pFindAttachTransform != null)
		{
			for (i = 0; i < pFindAttachTransform.Length; i++)
			{
				// The last child named Attach wins. Its local position is scaled by the weapon's X
				// scale only, so a uniform scale is assumed. For example, Attach at (0, 0.5, 0) on
				// a weapon scaled 2 gives (0, 1, 0).
				if (pFindAttachTransform[i] != null && pFindAttachTransform[i].name == "Attach")
				{
					// 상대위치는 해당 트랜스폼의 값을 곱하여 다시 상대값을 만들어 준다.
					RelativPos = pFindAttachTransform[i].transform.localPosition * pWeapon.m_pLinkModel.transform.localScale.x; ;
				}
			}
		}
		
		
		// OwnerModel이 없으면 뭘하나
		if (m_pOwnerModel == null)
		{
			return;
		}

		// OwnerModel에서 m_AttachBiped에 값에 해당하는 Transform에 부착시켜주어라.
		pFindAttachTransform = m_pOwnerModel.GetComponentsInChildren<Transform>(true);
		if (pFindAttachTransform != null)
		{
			for (i = 0; i < pFindAttachTransform.Length; i++)
			{
				// Only the first bone whose name equals m_AttachBiped is used. The weapon copies
				// the bone's rotation and is then shifted by -RelativPos, so the Attach marker
				// rather than the pivot sits on the bone. If no bone matches, the weapon stays
				// unparented at the origin.
				if (pFindAttachTransform[i] != null && pFindAttachTransform[i].name == pWeapon.m_AttachBiped)
				{
					// 좌표 연결
					pWeapon.m_pLinkModel.transform.parent = pFindAttachTransform[i];
					// 회전값 연결
					pWeapon.m_pLinkModel.transform.rotation = pFindAttachTransform[i].rotation;
					// 보정되지 않은 포지션 연결
					pWeapon.m_pLinkModel.transform.position = pFindAttachTransform[i].position;
					// 보정된 로컬 포지션 연결
					pWeapon.m_pLinkModel.transform.localPosition = -RelativPos;
					// 스케일 값 연결
					pWeapon.m_pLinkModel.transform.localScale = new Vector3(pWeapon.m_fScale, pWeapon.m_fScale, pWeapon.m_fScale);

					pWeapon.m_parentTrans = pFindAttachTransform[i];

					return;
				}
			}
		}
	}
	
	/// <summary>
	/// 이에니메이션이 있는가?
	/// </summary>
	/// <returns></returns>
	public bool IsAniPossible(eAniType eAniType)
	{
		if(m_pOwnerModel == null)
		{
			return false ;
		}	
		
		if(m_pLinkModelInfo == null)
		{
			return false ;
		}
		
		// Checks the ModelInfo's animation list for the current group, not whether the Animation
		// component holds the clip.
		string AniName = m_pLinkModelInfo.GetAni(m_eNowAnimGroup, eAniType);
		
		if(AniName == null)
		{
			return false ;
		}

		return true ;
	}

	/// <summary>
	/// eAniType에 해당하는 에니메이션을 재생한다. eAniType은 Idle, Victory 등의 고정된 타입이다.
	/// </summary>
	/// <param name="eAniType">eAni_Idle, eAni_Max</param>
	public bool PlayAnimAction(eAniType eAniType, bool bBlend = false, bool bLoop = false, float fBlendTime = 0.2f)
	{
		if (m_pOwnerModel == null)
		{
			return false;
		}

		int i = 0;
		// 웨폰 궤적 처리
		for (i = 0; i < iTrailCount; ++i)
		{
			if(m_pTrail[i] != null)
			{
				SetTrail(i, false);
			}
		}

		// 이전의 애니메이션 타입 저장
		eAniType eLastType = m_eNowPlayAnim;
		// 현재 애니메이션 타입에 세팅.
		m_eNowPlayAnim = eAniType;

		// 에니메이션 멈춤 중지
		m_bPause = false ;
		// 현재 애니메이션 스피드 = 1(초기값으로 초기화)
		m_fCurrentSpeedRate = 1f;

		// 에니메이션 중지 아니라서 초기화
		m_fStiffTime = 0f;

		// 현재 에니메이션 타입 구함
		m_NowPlayAniStr =  GetAniName (m_eNowPlayAnim);

		// 에니메이션 상태값 초기화
		m_AnimState = null;

		// m_AnimState is already cleared at this point, so a failed play leaves Update with no
		// state to advance.
		if (m_pOwnerAnim == null)
		{
			return false;
		}
		
		// The event set is refreshed only when the type changes, so replaying the same type keeps
		// the current event. Events are looked up by the fixed PlayAniNames entry, not by the
		// model's clip name.
		if(eLastType != eAniType)
		{
			// 에니메이션 이벤트 처리
			if (m_pLinkModelInfo != null)
			{
				if (m_NowPlayAniStr != null)
				{
					SetAniEvent(AniEventManager.Instance().GetEvent(m_pLinkModelInfo, PlayAniNames[(int) eAniType]));
				}
				else
				{
					SetAniEvent(null);
				}
			}
		}

		bool bStart = false;
		// 에니메이션 이벤트 체크(Start 이벤트를 찾아라)
		if (m_pAniEventInfo != null)
		{
			// A ShowWeapon event whose parameter is not "1" leaves weapon visibility to the event.
			// Otherwise both hands are shown at once.
			for (i = 0; i < m_pAniEventInfo.GetEventCount(); ++i)
			{
				EventParam pParam = m_pAniEventInfo.GetEventAni(i);
				if (pParam.m_eEventType == eAniEventType.eEvent_ShowWeapon && pParam.m_StrParam != "1")
				{
					bStart = true;
					break;
				}
			}
		}

		if (bStart == false)
		{
			SetWeaponActive(true, 0);
		}

		// Not In Animation
		if (m_pOwnerAnim[m_NowPlayAniStr] == null)
		{
			// When the clip name is not in the Animation, everything is stopped rather than
			// leaving the previous clip running.
			m_pOwnerAnim.Stop();
			return false;
		}

		// Got Idle Loop
		if (bLoop == true)
		{
			// Loop takes priority over bBlend. Blended plays use ClampForever, so the clip holds
			// its last pose instead of stopping.
			m_pOwnerAnim.wrapMode = WrapMode.Loop;
		}
		// Got PlayOnce
		else if (bBlend == false)
		{
			m_pOwnerAnim.wrapMode = WrapMode.Once;
		}
		// Blend 상황
		else
		{
			m_pOwnerAnim.wrapMode = WrapMode.ClampForever;
		}
		// 이전 에니메이션에서 블렌드 상황이 아닌 상황일 경우(일반적인 상황)
		if (bBlend == false)
		{
			// 이전 에니메이션을 멈추고
			m_pOwnerAnim.Stop();
			// 현재 에니메이션을 재생
			m_pOwnerAnim.Play(m_NowPlayAniStr);
		}
		// 이전 에니메이션에서 블렌드 상황일 경우.
		else
		{
			// lastAti와 nowAni의 타입이 같을 경우(예, idle에서 idle로 갈경우)
			if (eLastType == m_eNowPlayAnim)
			{
				// 이전 에니메이션 타입을 처음부터 재생한다.
				m_pOwnerAnim.Stop();
				// A blend into the same type restarts from the beginning instead of cross-fading
				// into itself.
				m_pOwnerAnim.Play(m_NowPlayAniStr);
			}
			// lastAni와 nowAni의 타입이 다를 경우
			else
			{
				// 이전 에니메이션에서 현재 에니메이션으로 블렌딩 한다.
				m_pOwnerAnim.CrossFade(m_NowPlayAniStr, fBlendTime, PlayMode.StopSameLayer);
			}
		}


		// 몬스터, NPC가 좀비처럼 보일땐 Animation State생성이 안된것으로 이유를 파악하라.
		// Blend할때 Animation State 얻기가 제대로 되지 않음.

		m_AnimState = m_pOwnerAnim[m_NowPlayAniStr] ;
		// The base speed is reset to 1 on every play, so earlier speed or rate changes do not
		// carry over.
		m_AnimState.speed = 1f ;
		
		// 현재 프레임 초기값으로 초기화
		m_fBeforeFrame = -1f ;

		// Until the next Update stores a real time, m_fBeforeFrame is -1, so GetAniFramePercent
		// returns a negative value right after a play.
		return true;
	}
	/// <summary>
	/// 에니메이션 블렌딩 해제
	/// </summary>
	public void RemoveBlendingAnim(eAniType eAniType)
	{
		// Does nothing unless PlayBlendingAnim found a bone. The bone reference is cleared
		// afterwards, so a second call does nothing.
		if (m_pMixingBone == null)
		{
			return ;
		}
		
		// 해당 애니메이션이 없으면 종료
		if(m_pOwnerModel == null)
		{
			return ;
		}
		
		if(m_pOwnerAnim == null)
		{
			return ;
		}
	
		// 현재 에니메이션 타입 구함
		string AnimStr = GetAniName(eAniType);
		if(AnimStr == null)
		{
			return ;
		}
		
		// 애니메이션 상태값 초기화
		AnimationState animState = m_pOwnerAnim[AnimStr] ;
		if(animState != null)
		{
			animState.RemoveMixingTransform(m_pMixingBone) ;
			animState.layer = 0 ;
		}
				
		m_pMixingBone = null;
	}
	/// <summary>
	/// 애니메이션 블렌딩 시작.
	/// </summary>
	public void PlayBlendingAnim(eAniType eAniType, string FindTransform)
	{
		if(m_pOwnerModel == null)
		{
			return ;
		}
		
		if(m_pOwnerAnim == null)
		{
			return ;
		}
		
		// 현재 에니메이션 타입 구함
		string AnimStr = GetAniName(eAniType);
		if(AnimStr == null)
		{
			return ;
		}
		
		m_pMixingBone = null;
		
		// The first transform with exactly that name is used. If none matches, nothing is played.
		Transform[] pSearchs = m_pOwnerModel.transform.GetComponentsInChildren<Transform>(true);
		// 블렌딩할 본을 찾아라.
		for(int i = 0; i < pSearchs.Length; i++)
		{
			if(FindTransform == pSearchs[i].name)
			{
				m_pMixingBone = pSearchs[i];
				break ;
			}
		}
		
		// 애니메이션 상태값 초기화
		AnimationState animState = m_pOwnerAnim[AnimStr] ;
		// Layer 1 sits above base layer 0, and the mixing transform limits the clip to that bone
		// and its children, so that part of the body plays over the current clip.
		// RemoveBlendingAnim undoes both.
		if(m_pMixingBone != null && animState != null)
		{
			animState.wrapMode = WrapMode.Once ;
			animState.AddMixingTransform(m_pMixingBone) ;
			animState.layer = 1 ;
			m_pOwnerAnim.Play(AnimStr) ;
		}
	}
	
	/// <summary>
	/// 에니메이션 재생 시간에 해당하는 행동 최적화를 해준다.
	/// </summary>
	/// <param name="fTime"></param>
	public void SetAnimFrameByTime(float fTime)
	{
		if(fTime < 0)
		{
			return ;
		}
		
		if(!(bool)m_pOwnerModel)
		{
			return ; 
		}
		
		if(!(bool)m_AnimState)
		{
			return ;
		}
		
		if(IsPlayAnimation() == false)
		{
			return ;
		}

		// Sets the speed so the whole clip lasts fTime seconds: speed = length / fTime. For
		// example, a 2-second clip with fTime 0.5 plays at 4.
		fTime = 1f / (fTime / m_AnimState.length);
		
		if(m_pOwnerAnim == null)
		{
			return ;
		}
		
		if(m_NowPlayAniStr == null ||
			m_NowPlayAniStr == string.Empty)
		{
			return ;
		}
		
		// 애니메이션 속도 조절.
		m_pOwnerAnim[m_NowPlayAniStr].speed = fTime ;
		// m_fCurrentSpeedRate keeps this base speed so SetAnimFrameByRate, SetOriginTime and
		// RePlayAnim can return to it.
		m_fCurrentSpeedRate = m_pOwnerAnim[m_NowPlayAniStr].speed;
	}
	
	/// <summary>
	/// 현재 애니메이션의 길이를 구한다.
	/// </summary>
	public float GetNowAnimLength()
	{
		if(m_pOwnerModel == null || m_pOwnerAnim == null)
		{
			return 1.0f ;
		}
	
		if(m_NowPlayAniStr == null ||
			m_NowPlayAniStr == string.Empty)
		{
			return 1f ;
		}

		return m_pOwnerAnim[m_NowPlayAniStr].length;
	}
	/// <summary>
	/// 유닛 자체 애니메이션 배속 설정
	/// </summary>
	public void SetUnitSlowTime(float fSpeed)
	{
		m_fUnitTimeRate = fSpeed;
	}

	/// <summary>
	/// 현재 애니메이션 속도에 비율을 곱하여 재생 속도를 조절한다.
	/// </summary>
	/// <param name="fRate"></param>
	public void SetAnimFrameByRate(float fRate)
	{
		if(!(bool)m_pOwnerModel)
		{
			return ; 
		}
		
		if(!(bool)m_AnimState)
		{
			return ;
		}
		
		if(IsPlayAnimation() == false)
		{
			return ;
		}
		
		if(m_pOwnerAnim == null)
		{
			return ;
		}
		
		// 애니메이션 속도 조절.
		m_pOwnerAnim[m_NowPlayAniStr].speed = m_fCurrentSpeedRate * fRate ;
	}
	
	/// <summary>
	/// 원래 현재 애니메이션의 속도로 변경
	/// </summary>
	public void SetOriginTime()
	{
		if(!(bool)m_pOwnerModel)
		{
			return ; 
		}
		
		if(!(bool)m_AnimState)
		{
			return ;
		}
		
		if(IsPlayAnimation() == false)
		{
			return ;
		}
		
		if(m_pOwnerAnim == null)
		{
			return ;
		}
		
		// 애니메이션 속도 조절.
		m_pOwnerAnim[m_NowPlayAniStr].speed = m_fCurrentSpeedRate;
		// Also resets the unit time rate used by the colour shader effects.
		m_fUnitTimeRate = 1f;

	}
	
	/// <summary>
	/// 이 유닛 애니메이션의 배속 값
	/// </summary>
	public float GetAnimRate()
	{
		return m_fCurrentSpeedRate ;
	}
	
	/// <summary>
	/// 현재 재생중인 애니메이션의 타입을 반환
	/// </summary>
	public eAniType GetAnimType()
	{
		return m_eNowPlayAnim ;
	}

	/// <summary>
	/// 맞는상황이나 에니메이션 중지상황
	/// </summary>
	public bool IsPause()
	{
		return m_bPause ;
	}

	/// <summary>
	/// 현재 에니메이션의 재생 여부를 판단한다.
	/// </summary>
	/// <returns></returns>
	public bool IsPlayAnimation() 
	{
        if(m_pOwnerModel == null)
        {
            return false ;
        }

        if(m_AnimState == null)
        {
            return false ;
        }
        
        // A non-looping clip at or past its end counts as stopped, even when ClampForever keeps
        // its state active.
        if(m_AnimState.wrapMode != WrapMode.Loop && 
           m_AnimState.time >= m_AnimState.length)
        {
            return false ;
        }
        
        if(m_pOwnerAnim != null)
        {
            return m_pOwnerAnim.isPlaying ;
        }
		
		return true ;
	}
	/// <summary>
	/// 원하는 에니메이션의 스피드를 뽑아낸다.
	/// </summary>
	public float GetAnimSpeed()
	{
		if(!(bool)(m_AnimState))
		{
			return 0f;
		}

		if(IsPlayAnimation() == false)
		{
			return 0f ;
		}

		return m_AnimState.speed;
	}
	/// <summary>
	/// 에니메이션의 총 프레임과 남은 프레임를 float값으로 보내줌
	/// </summary>
	public void GetAnimFrame(out float ftime, out float flength)
	{
		ftime = 0f;
		flength = 0f ;

		if(!(bool)(m_AnimState))
		{
			return ;
		}

		if(IsPlayAnimation() == false)
		{
			return ;
		}

		ftime = m_AnimState.time;
		flength = m_AnimState.length;

	}
		
	/// <summary>
	/// 에니메이션의 총 프레임과 남은 프레임을 초단위로 바꿔서 float값으로 보내줌
	/// </summary>
	public void GetAnimTime(out float ftime, out float flength)
	{
		ftime = 0f;
		flength = 0f ;

		if(!(bool)(m_AnimState))
		{
			return ;
		}

		if(IsPlayAnimation() == false)
		{
			return ;
		}
		
		// Both values are scaled by speed; time 1 at speed 2 gives 2.
		ftime = (m_AnimState.time * m_AnimState.speed);
		flength = (m_AnimState.length * m_AnimState.speed);
		
		if(ftime <= 0f)
		{
			return ;
		}
	}

	/// <summary>
	/// 에니메이션을 잠시 멈춘다.
	/// </summary>
	public void PauseAnim()
	{
		// Pausing needs a playing clip, so a finished non-looping clip cannot be paused. The speed
		// drops to 0 instead of calling Stop, which keeps the state and its time.
		// m_fCurrentSpeedRate is left as is for RePlayAnim.
		if(IsPlayAnimation() == false)
		{
			return ;
		}
		
		if(IsPause() == true)
		{
			return ;
		}
		
		if(!(bool)m_pOwnerModel)
		{
			return ; 
		}
		
		if(m_AnimState == null)
		{
			return ;
		}

		if(m_pOwnerAnim == null)
		{
			return ;
		}
		
		// 현재 에니메이션 재생 스피드를 0으로 만듬.
		// 0으로 만드는 이유는?
		// 유저가 에니메이션 멈춘 상태에서 배속을 했을때 재시작시 배속이 풀리지 않음.
		m_pOwnerAnim[m_NowPlayAniStr].speed = 0f ;

		m_fBeforeFrame = m_AnimState.time ;
		
		// 에니메이션 상태를 멈춤 상태로 변경
		m_bPause = true ;
	}

	/// <summary>
	/// 재개한다.
	/// </summary>
	public void RePlayAnim()
	{
		// Resumes at m_fCurrentSpeedRate, so a rate applied by SetAnimFrameByRate before the pause
		// is not brought back.
		if(IsPause() == false)
		{
			return ;
		}
	
		if(!(bool)m_pOwnerModel)
		{
			return ; 
		}

		if(m_AnimState == null)
		{
			return ;
		}
		
		if(m_pOwnerAnim == null)
		{
			return ;
		}

		// 현재 에니메이션 재생 스피드를 처음 속도으로 돌려줌.
		m_pOwnerAnim[m_NowPlayAniStr].speed = m_fCurrentSpeedRate ;
		
		// 에니메이션 상태를 재생 상태로 변경
		m_bPause = false ;
	}

	/// <summary>
	/// 원하는 파트를 열어서 Part를 변경할때
	/// </summary>
	public void ChangePart(eModelPartType ePart, string strFileName, string strFolder)
	{
		ModelManager pDataManager = ModelManager.Instance() ;
		
		if(pDataManager == null)
		{
			return ;
		}

		PartInfo pModelPart = GetModelPart(ePart);
		if(pModelPart == null)
		{
			pModelPart = CreateModelPart(ePart);
			if(pModelPart == null)
			{
				return ;
			}
		}

		ModelLoadData pNewModelData = null ;

		// Biped data is loaded under slot 0 and every other part under m_iDisplayID + 2, the same
		// slots SetBipedData checks in m_pAssetObjs. For example, display ID 3 uses slot 5.
		if (ePart == eModelPartType.eModelPartBiped)
		{
			pNewModelData = pDataManager.GetModelData(strFileName, strFolder, eLoadType.eLoadBiped, false, m_pLinkModelInfo, 0);
		}
		else
		{
			pNewModelData = pDataManager.GetModelData(strFileName, strFolder, eLoadType.eLoadModel, false, m_pLinkModelInfo,
				m_iDisplayID + 2);
		}

		if(pNewModelData == null)
		{
			return ;
		}

		// Load를 못할때는 파트 로딩을 계속시킨다.
		pModelPart.m_bLoadModel = false ;
				
		// 로딩된 데이터
		if(pNewModelData.IsLoadLinkObj() == true)
		{
			// m_bLoadModel was just cleared, so only a successful SetPartData marks the part
			// loaded. Otherwise the check below makes Update retry.
			SetPartData(pModelPart, pNewModelData.GetLinkObj());
		}
		// 로딩되지 않은 데이터(로딩 준비가 되지 않았을 경우 Update에서 다시 처리하도록 함)
		if(pModelPart.m_bLoadModel == false)
		{
			// UpdateChangeParts skips parts with no m_pLinkData, so the retry starts only once the
			// load data is attached below.
			m_bLoadPartData = true ;
		}

		// 리소스를 붙여준다.
		pModelPart.m_pLinkData = pNewModelData ;
	}
	
	/// <summary>
	/// 모든 파츠를 제거한다.
	/// </summary>
	public void RemoveAllPart(bool bDelBiped)
	{
		for(int i = 0; i < (int)eModelPartType.eModelPart_Max; i++)
		{
			// Biped파츠는 조건이 true일 경우에만 삭제됨
			if(i == (int) eModelPartType.eModelPartBiped)
			{
				if(!bDelBiped)
				{
					continue ;
				}
			}
			RemovePart((eModelPartType)i) ;
		}
	}

	/// <summary>
	/// 원하는 파츠만을 제거한다.
	/// </summary>
	public void RemovePart(eModelPartType ePart)
	{
		PartInfo pModelPart = GetModelPart(ePart);
		if(pModelPart == null)
		{
			return ;
		}
		
		// 모델 해제
		if(pModelPart.m_pLinkModel != null)
		{
			Transform.DestroyObject(pModelPart.m_pLinkModel);
		}
		// 스킨드 모델 해제
		if(pModelPart.m_pSkinModel != null)
		{
			Transform.DestroyObject(pModelPart.m_pSkinModel) ;
		}

		// 리스트 에서 제거
		m_ModelDic.Remove(ePart) ;

		// 바이패드일 경우 오너모델 null
		if(ePart == (int)eModelPartType.eModelPartBiped)
		{
			m_pOwnerModel = null ;
		}
	}

	/// <summary>
	/// 스크립트로부터 무기를 부착한다. : ModelInfo와 함께 작업되어 있다.
	/// ModelInfo로부터 무기에 대한 Attach Point를 해당 객체에 부여한다.
	/// CreateModelByScript 스크립트에서 추가할때는 무기에 단순히 좌표만 변경되면 되니 애니메이션까지 넣어주지는 않는다
	/// </summary>
	public void AttachWeaponFromScript(ModelDisplayInfo pInfo)
	{
		if(pInfo == null)
		{
			return ;
		}
		
		// Right Hand부터 넣어준다.
		WeaponInfo pWeaponInfo = pInfo.GetWeaponInfo(true) ;
		if(pWeaponInfo != null)
		{	
			// 연결해 주는 부분
			AttachWeapon(eWeaponType.eWeaponRightHandWeapon,m_pLinkModelInfo.GetFolder(),
						 pWeaponInfo.strFile, pWeaponInfo.strAttachBone, pWeaponInfo.fScale);
		}

		// Left Hand를 넣어준다.
		pWeaponInfo = pInfo.GetWeaponInfo(false) ;
		if(pWeaponInfo != null)
		{
			// 연결해 주는 부분
			AttachWeapon(eWeaponType.eWeaponLeftHandWeapon,m_pLinkModelInfo.GetFolder(),
						 pWeaponInfo.strFile, pWeaponInfo.strAttachBone, pWeaponInfo.fScale);
		}

	}
	
	/// <summary>
	/// ModelInfo로가 아닌 원하는 값으로 무기를 부착한다 : CreateModelByScript 스크립트에서 추가할때는 무기에 단순히 좌표만 변경되면 되니 애니메이션까지 넣어주지는 않는다
	/// 단 이렇게 생성된것은 웨폰에 대한 애니메이션이나 Anim에 대한 추가 변경은 불가능하다.
	/// </summary>
	public void AttachWeapon(eWeaponType eType, string strFolder, string strFile, string AttachBone, float fScale)
	{
		ModelManager pModelManager = ModelManager.Instance() ;
		
		if(pModelManager == null)
		{
			return ;
		}
		
		WeaponPartInfo pWeapon = GetWeaponModelPart(eType);
		if(pWeapon == null)
		{
			pWeapon = CreateWeaponPart(eType);
			if(pWeapon == null)
			{
				return ;
			}
		}

		ModelLoadData pNewModelData = pModelManager.GetModelData(strFile, strFolder, eLoadType.eLoadWeapon, false, m_pLinkModelInfo, m_iDisplayID + 2);

		if(pNewModelData == null)
		{
			return ;
		}

		// Load를 못할때는 파트 로딩을 계속시킨다.
		pWeapon.m_bLoadModel = false ;
		
		// Bone, scale and load data must be set before SetWeaponData, which reads them.
		pWeapon.m_AttachBiped = AttachBone ;
		pWeapon.m_fScale = fScale ;
		pWeapon.m_pLinkData = pNewModelData;
		
		// 로딩된 데이터
		if(pNewModelData.IsLoadLinkObj() == true)
		{
			SetWeaponData(pWeapon);
		}
		// 로딩되지 않은 데이터(로딩 준비가 되지 않았을 경우 Update에서 다시 처리하도록 함)
		if(pWeapon.m_bLoadModel == false)
		{
			m_bLoadPartData = true ;
		}

	}
	
	/// <summary>
	/// SetPartData처럼 로딩이 이미 끝난 데이터로부터 무기 모델을 만들어 객체에 붙인다.
	/// </summary>
	/// <param name="pWeapon">모델링 정보</param>
	protected bool SetWeaponData(WeaponPartInfo pWeapon)
	{
		if (pWeapon == null || m_pOwnerModel == null || m_pOwnerTransform == null || pWeapon.m_pLinkData == null)
		{
			return false;
		}

		GameObject pWeaponObj = pWeapon.m_pLinkData.GetLinkObj();
		if (pWeaponObj == null)
		{
			return false;
		}

		// Created at the owner's position. SetWeaponAttach below resets and re-places it.
		GameObject pcObject = GameObject.Instantiate(pWeaponObj, m_pOwnerModel.transform.position, m_pOwnerModel.transform.rotation) as GameObject;

		if (pcObject == null)
		{
			return false;
		}

		// 모델 제거
		if (pWeapon.m_pLinkModel != null)
		{
			Transform.DestroyObject(pWeapon.m_pLinkModel);
		}

		// 웨폰에 따라 이름 짓기(왼손은 lweapon 오른손은 rweapon)
		if(pWeapon.m_eWeaponType == eWeaponType.eWeaponLeftHandWeapon)
		{
			// These fixed names are what SetWeaponDataFromClone looks up through m_ModelName when
			// a clone is built.
			pcObject.name = "lweapon";
		}
		else
		{
			pcObject.name = "rweapon";
		}

		pWeapon.m_pLinkModel = pcObject;
		pWeapon.m_ModelName = pcObject.name;
		pWeapon.m_pLinkModel.transform.localScale = new Vector3(pWeapon.m_fScale, pWeapon.m_fScale, pWeapon.m_fScale);
		// 모델로드가 완료되면 트루로 설정하여 준다.
		pWeapon.m_bLoadModel = true;

		// 무기와 본을 연결시켜주는 부분
		SetWeaponAttach(pWeapon);
		pWeapon.m_pLinkModel.SetActive(m_bActive);

		MeshRenderer[] pMeshRenderers = pWeapon.m_pLinkModel.GetComponentsInChildren<MeshRenderer>(true);
		for (int i = 0; i < pMeshRenderers.Length; ++i)
		{
			// With several renderers, the last one's shader name is kept. Any occurrence of "_a"
			// in the name counts as alpha, not only a trailing one.
			pWeapon.m_OriginShader = pMeshRenderers[i].material.shader.name;
			if (pWeapon.m_OriginShader.LastIndexOf("_a") != -1)
			{
				pWeapon.m_bWidthAlpha = true;
			}
			else
			{
				pWeapon.m_bWidthAlpha = false;
			}
		}

		return true;
	}
	
	/// <summary>
	/// 모든 세팅이 미리 완료된 데이터에 웨폰이 이미 붙어 있을 경우 그걸 가져오는 함수.
	/// </summary>
	protected void SetWeaponDataFromClone(WeaponPartInfo pWeapon)
	{
		// 무기 정보가 제대로 넘어 오지 않았으면 넘어가자.
		if(pWeapon == null || m_pOwnerModel == null)
		{
			return ;
		}
		
		WeaponPartInfo pModelWeapon = CreateWeaponPart(pWeapon.m_eWeaponType);
		if(pModelWeapon == null)
		{
			return ;
		}
		pModelWeapon.m_bLoadModel = true ;
		pModelWeapon.m_fScale = pWeapon.m_fScale;
		pModelWeapon.m_AttachBiped = pWeapon.m_AttachBiped ;
		pModelWeapon.m_pLinkData = pWeapon.m_pLinkData ;
		
		Transform[] pSearchTransforms = m_pOwnerModel.GetComponentsInChildren<Transform>(true) ;
		for(int i = 0 ; i < pSearchTransforms.Length ; i++)
		{
			if(pSearchTransforms[i].name == pWeapon.m_ModelName)
			{
				pModelWeapon.m_pLinkModel = pSearchTransforms[i].gameObject ;
				break ;
			}
			
		}

		pModelWeapon.m_OriginShader = pWeapon.m_OriginShader;
		if(pModelWeapon.m_OriginShader.LastIndexOf("_a") != -1)
		{
			pModelWeapon.m_bWidthAlpha = true;
		}
		else
		{
			pModelWeapon.m_bWidthAlpha = false;
		}
	}

	/// <summary>
	/// 원하는 웨폰 모델을 제거한다.
	/// </summary>
	public void RemoveWeapon(eWeaponType eWeaponType)
	{
		PartInfo pWeaponPart = GetWeaponModelPart(eWeaponType);
		if(pWeaponPart == null)
		{
			return ;
		}

		// 모델 해제
		if(pWeaponPart.m_pLinkModel != null)
		{
			Transform.DestroyObject(pWeaponPart.m_pLinkModel);
		}
		
		// The entry stays in m_WeaponDic with no load data, so UpdateChangeParts skips it until
		// AttachWeapon fills it again.
		pWeaponPart.m_bLoadModel = false ;
		pWeaponPart.m_pLinkData = null;
		pWeaponPart.m_pLinkModel = null;
	}

	/// <summary>
	/// LinkObject로부터 원하는 객체를 생성해준다.
	/// 바이패드면 바이패드를, 아니면 스킨드 모델을 만들어 붙인다.
	/// </summary>
	protected bool SetPartData(PartInfo pSetPart, GameObject pLinkModel)
	{
		// 셋팅해줄 파츠가 없으면 예외처리
		if (pSetPart == null || pLinkModel == null)
		{
			return false;
		}

		// 바이패드라면?
		if (pSetPart.m_ePartType == eModelPartType.eModelPartBiped)
		{
			return SetBipedData(pSetPart, pLinkModel);
		}
		// 스킨드 모델이라면
		else
		{
			// 모델 포지션이 없으면 예외처리
			if(m_pOwnerModel == null || m_pOwnerTransform == null)
			{
				return false ;
			}
		
			// 모델 해제
			if(pSetPart.m_pLinkModel != null)
			{
				Transform.DestroyObject(pSetPart.m_pLinkModel);
			}

			// 모델 해제
			if(pSetPart.m_pSkinModel != null)
			{
				Transform.DestroyObject(pSetPart.m_pSkinModel);
			}
			
			// 반드시 로드를 시킨다.
			pSetPart.m_bLoadModel = true ;
			
			SkinnedMeshRenderer[] pSkString = pLinkModel.GetComponentsInChildren<SkinnedMeshRenderer>(true) ;
			// Each skinned renderer in the source gets its own copy. m_pSkinModel and m_ModelName
			// record the last copy made.
			for(int i = 0; i < pSkString.Length;i++)
			{
				pSetPart.m_pSkinModel = ProcessBonedObject(pSkString[i], pSetPart) ;
				if(pSetPart.m_pSkinModel != null)
				{
					pSetPart.m_ModelName = pSetPart.m_pSkinModel.name ;
				}
				
			}
	
			if(pSetPart.m_pSkinModel != null)
			{
				pSetPart.m_pSkinModel.SetActive(m_bActive) ;
			}
		}
		
		return true ;
	}
	
	/// <summary>
	/// 스킨드 모델을 본이 붙은 실 객체로 만들어 준다.
	/// </summary>
	private GameObject ProcessBonedObject (SkinnedMeshRenderer ThisRenderer, PartInfo pSetPart) 
	{
		if (ThisRenderer == null || pSetPart == null ||
			m_pOwnerModel == null)
		{
			return null ;
		}
			
		GameObject pNewObj = GameObject.Instantiate(ThisRenderer.gameObject);
		if (pNewObj == null)
		{
			return null ;
		}
		
		// The copy is parented under the owner model, so it moves with the character and is
		// destroyed with it.
		pNewObj.transform.parent = m_pOwnerModel.transform ;
		pNewObj.name = ThisRenderer.name ;
		
		SkinnedMeshRenderer pSkinRenderer = pNewObj.GetComponent( typeof( SkinnedMeshRenderer ) ) as SkinnedMeshRenderer ;
		if(pSkinRenderer == null)
		{
			return null ;
		}
			
		Transform[]	pThisRendererBones = m_pOwnerModel.transform.GetComponentsInChildren<Transform>(true) ;
		
			
		if (ThisRenderer.bones == null || ThisRenderer.bones.Length <= 0 || 
			pThisRendererBones == null || pThisRendererBones.Length <= 0)
		{
			return null ;
		}
		
		// The copied renderer's bones still point at the source prefab's skeleton. Each one is
		// replaced by the first bone of the owner model with the same name, and bones with no
		// match stay null.
		Transform[]	rendererBones = new Transform[ThisRenderer.bones.Length];
			
		for (int i = 0; i < ThisRenderer.bones.Length; i++) 
		{
			for (int n = 0; n < pThisRendererBones.Length; n++) 
			{
				if (ThisRenderer.bones[i].name == pThisRendererBones[n].name) 
				{
					rendererBones[i] = pThisRendererBones[n];
					break;
				}
			}
		}
	    
		pSkinRenderer.bones = rendererBones;
		
		// Keeps the skinned mesh updating while its bounds are off screen, so animation cannot
		// leave it culled.
		pSkinRenderer.updateWhenOffscreen = true ;
		
		pSetPart.m_OriginShader = pSkinRenderer.material.shader.name;
		if(pSetPart.m_OriginShader.LastIndexOf("_a") != -1)
		{
			pSetPart.m_bWidthAlpha = true;
		}
		else
		{
			pSetPart.m_bWidthAlpha = false;
		}
		
		return pNewObj ;
	}
	
	/// <summary>
	/// 모든 세팅이 미리 완료된 데이터에 파츠가 이미 완성되어 있는 상태에서 가져오는 함수.
	/// </summary>
	protected void SetPartDataFromClone(PartInfo pSetPart)
	{
		// 파츠 정보가 제대로 넘어 오지 않았으면 넘어가자.
		if (pSetPart == null || pSetPart.m_ePartType == eModelPartType.eModelPartBiped)
		{
			return;
		}

		PartInfo pModelPart = CreateModelPart(pSetPart.m_ePartType) ;
		if(pModelPart == null)
		{
			return ;
		}
		pModelPart.m_bLoadModel = true ;
		
		// 모델 포지션이 없으면 예외처리
		if(m_pOwnerModel == null || m_pOwnerTransform == null)
		{
			return ;
		}

		Transform[]	pThisRendererBones = m_pOwnerModel.transform.GetComponentsInChildren<Transform>(true) ;
		for(int i = 0; i < pThisRendererBones.Length; i++)
		{
			if(pThisRendererBones[i].name == pSetPart.m_ModelName)
			{
				pModelPart.m_pSkinModel = pThisRendererBones[i].gameObject ;
				break ;
			}
		}

		pModelPart.m_OriginShader = pSetPart.m_OriginShader;
		
		if(pModelPart.m_pSkinModel != null)
		{
			pModelPart.m_pSkinModel.SetActive(m_bActive) ;
			
			if(pModelPart.m_OriginShader.LastIndexOf("_a") != -1)
			{
				pModelPart.m_bWidthAlpha = true;
			}
			else
			{
				pModelPart.m_bWidthAlpha = false;
			}
		}
	}
	
	/// <summary>
	/// 바이패드 정보에 LinkObj를 세팅해줌.
	/// </summary>
	/// <param name="pBiped">바이패드 정보</param>
	/// <param name="pLinkModel">바이패드 오브젝트</param>
	protected bool SetBipedData(PartInfo pBiped, GameObject pLinkModel)
	{
		if(pBiped == null || pLinkModel == null || m_pLinkModelInfo == null)
		{
			return false ;
		}

		// With asset bundles, three slots must already be loaded: slot 0, slot m_iDisplayID + 2,
		// and the basic animation slot (1 when m_bBasicAniLoad is set, otherwise 2). If any is
		// missing, the biped is not built and the part stays unloaded for Update to retry.
		if (DataManager.bLoadAssetBundle)
		{
			// assetObject에 해당되는 애셋중에 기본 모델, 기본 에니메이션, 의상 모델 에니메이션들이 로드 되어 있어야 한다.
			if (m_pLinkModelInfo.m_pAssetObjs.Length <= (m_iDisplayID + 2) ||
				m_pLinkModelInfo.m_pAssetObjs[0] == null || m_pLinkModelInfo.m_pAssetObjs[(m_iDisplayID + 2)] == null ||
				(m_pLinkModelInfo.m_bBasicAniLoad == true && m_pLinkModelInfo.m_pAssetObjs[1] == null) ||
				(m_pLinkModelInfo.m_bBasicAniLoad == false && m_pLinkModelInfo.m_pAssetObjs[2] == null))
			{
				return false;
			}
		}

		// 기초 바이패드 모델을 불러와서 모델처리해준다.
		GameObject pcBiped = m_pLinkModelInfo.GetBasicObj();

		// 바이패드가 없으면 기본 모델을 생성한다.
		if(pcBiped == null)
		{
			// In the game only the basic set chosen by m_bBasicAniLoad is generated. In the tool
			// both sets are generated.
			if (m_bInTool == false)
			{
				int iAssetType = 1;
				if (m_pLinkModelInfo.m_bBasicAniLoad == false)
				{
					iAssetType = 2;
				}
				
				m_pLinkModelInfo.GenerateBasicModel(pLinkModel, iAssetType);
			}
			else
			{
				m_pLinkModelInfo.GenerateBasicModel(pLinkModel, 1);
				m_pLinkModelInfo.GenerateBasicModel(pLinkModel, 2);
			}

			pcBiped = m_pLinkModelInfo.GetBasicObj();
		}
		
		if(pcBiped == null)
		{
			return false ;
		}
		
		// 모델 생성
		m_pOwnerModel =  GameObject.Instantiate(pcBiped);
		m_pOwnerAnim = m_pOwnerModel.GetComponent<Animation>();
		// The biped part's model is the owner model itself, so RemovePart on the biped destroys
		// the whole character.
		pBiped.m_pLinkModel = m_pOwnerModel ;
		pBiped.m_bLoadModel = true ;

		SetOwnerModel();		
		CreateShadow();
		
		return true ;
	}

	/// <summary>
	/// Applies the name, collider, stored position, rotation and scale to a newly created owner
	/// model, so values set before the model existed take effect. Also finds the top, middle and
	/// bottom bones by case-insensitive name.
	/// </summary>
	public void SetOwnerModel()
	{
		if(m_pOwnerModel == null)
		{
			return ;
		}
		
		if(!string.IsNullOrEmpty(m_ObjName))
		{
			m_pOwnerModel.name = m_ObjName;
		}
		else if(m_pLinkModelInfo != null)
		{
			// Without a name from Create, the name is the model file plus the display ID; display
			// ID 3 gives a "_3" suffix.
			m_pOwnerModel.name = m_pLinkModelInfo.m_pStrFile + "_" + m_iDisplayID;
		}

		m_pOwnerModel.gameObject.SetActive(true);
		
		// 몬스터의 사이즈에 따라 CapsuleCollider를 설정한다.
		SetCollider(m_fBodySize) ;
				
		// GameModel에서 움직이는 모델링들의 랜더링 메커니즘을 활용하기 위해서 Transform정보가 필요하다.
		m_pOwnerTransform = (Transform)m_pOwnerModel.GetComponent(typeof(Transform));

		// 포지션이 설정되어 있었다면 포지션값을 세팅해주어라.
		SetPosition(m_vPos.x, m_vPos.y, m_vPos.z);
		// 회전값을 가진다면 회전값을 세팅해주어라.
		SetRotation(m_iRot);
		// 가중치, 파츠 스케일들이 있을수 있으니 스케일을 설정해 주어라.
		SetScale(m_fScale);
		
		int i = 0 ;
		Transform[] pModelTransform = m_pOwnerModel.GetComponentsInChildren<Transform>(true);
		if(pModelTransform != null)
		{
			string strTopBone = string.Empty;
			string strMiddleBone = string.Empty;
			string strBottomBone = string.Empty;

			if(string.IsNullOrEmpty(m_pLinkModelInfo.strTopBone) == false)
			{
				
				strTopBone = m_pLinkModelInfo.strTopBone.ToLower();
			}
			if(string.IsNullOrEmpty(m_pLinkModelInfo.strMiddleBone) == false)
			{
				
				strMiddleBone = m_pLinkModelInfo.strMiddleBone.ToLower();
			}
			if(string.IsNullOrEmpty(m_pLinkModelInfo.strBottomBone) == false)
			{
				
				strBottomBone = m_pLinkModelInfo.strBottomBone.ToLower();
			}

			for(i = 0; i < pModelTransform.Length;i++)
			{
				if(pModelTransform[i] == null)
				{
					continue ;
				}
				
				string strFind = pModelTransform[i].name.ToLower();
				
				// The last transform with a matching name wins. A bone with no configured name
				// keeps its previous value.
				if(strTopBone != string.Empty && strTopBone == strFind)
				{
					m_pTopBone = pModelTransform[i];
				}
				
				if(strMiddleBone != string.Empty && strMiddleBone == strFind)
				{
					m_pMiddleBone = pModelTransform[i];
				}
				
				if(strBottomBone != string.Empty && strBottomBone == strFind)
				{
					m_pBottomBone = pModelTransform[i];
				}
			}
			
		}

	}

	/// <summary>
	/// 원하는 객체에 그림자를 생성해준다.
	/// </summary>
	public void CreateShadow()
	{
		if(m_bUseShadow == false)
		{
			return ;
		}
		
		if(m_pOwnerModel == null)
		{
			return ;
		}
		
		GameObject prefabObj = Resources.Load("Common/Shadow_001", typeof(GameObject)) as GameObject;

		if (prefabObj != null)
		{
			// The shadow is a separate root object, not a child, so SetShadowInfo repositions it
			// on every Update.
			m_pShadow = GameObject.Instantiate(prefabObj);
			m_pShadow.AddComponent<GameModel>();

			// FindChild looks only at direct children, so Bip001 must sit right under the model
			// root. Without it, the shadow follows m_vPos.
			m_pBipRoot = m_pOwnerTransform.FindChild("Bip001");
			
			if(m_pBipRoot != null)
			{
				m_pShadow.transform.localPosition = new Vector3(m_pBipRoot.position.x, 0.05f, m_pBipRoot.position.z);
			}
			else
			{
				m_pShadow.transform.localPosition = new Vector3(m_vPos.x, 0.05f, m_vPos.z);
			}
				
			// 몬스터의 크기에 따라 그림자 Box의 크기를 변경함.
			SetShadowInfo();
			
			m_pShadow.name = "CShadow";
			
			m_pShadow.SetActive(m_bActive);
		}
	}

	/// <summary>
	/// 원하는 애니메레이션 그룹으로 변경 시킨다.
	/// </summary>
	public void ChangeAniGroup(eAniGroupType eType)
	{
		m_eNowAnimGroup	= eType ;
	}

	/// <summary>
	/// 원하는 파일의 애니메이션으로 변경 시킨다.
	/// </summary>
	public void ChangeAnim(eAniType Changeani, string strFile, string strFolder)
	{
		int i = (int)Changeani;
		if(Changeani <  0 || Changeani >=  eAniType.eAni_Max)
		{
			return ;
		}
			
		if(m_pOwnerModel != null)
		{
			// 변경하고자 하는 애니메이션이 이미 있을 경우 지운다.
			if (m_pOwnerAnim.GetClip(m_AniClipNames[i]) != null)
			{
				m_pOwnerAnim.RemoveClip(m_AniClipNames[i]);
			}
		}
			
		ModelManager pModelManager = ModelManager.Instance() ;
		ModelLoadData	pNewModelData = pModelManager.GetModelData(strFile,strFolder, eLoadType.eLoadAni, true, m_pLinkModelInfo, 0);
		
		// 애니메이션 로드 실패
		if(pNewModelData == null)
		{
			return ;
		}

		// 로딩된 Ani
		if(pNewModelData != null && pNewModelData.IsLoadLinkObj() == true)
		{
			AddClip(Changeani, pNewModelData.GetLinkAnimClip()) ;
		}
	}
	
	/// <summary>
	/// 원하는 에니메이션을 추가한다.(에니메이션 중에 오브젝트 임시로 추가할 경우)
	/// </summary>
	public void AddClip(eAniType eChangeAni, AnimationClip pClip)
	{
		if (m_pOwnerModel == null || pClip == null || eChangeAni >=  eAniType.eAni_Max || eChangeAni <  0)
		{
			return;
		}

		// The type's name is updated even when a clip with that name is already present. That clip
		// is not added twice.
		m_AniClipNames[(int)eChangeAni] = pClip.name;

		if (m_pOwnerAnim.GetClip(pClip.name) == null)
		{
			m_pOwnerAnim.AddClip(pClip, pClip.name);
		}
	}
	
	/// <summary>
	/// 원하는 에니메이션을 제거한다.
	/// </summary>
	public void RemoveAnim(eAniType RemoveAni)
	{
		if(RemoveAni <  0 || RemoveAni >=  eAniType.eAni_Max)
		{
			return ;
		}
		
		// Looks up by the fixed PlayAniNames entry, not by m_AniClipNames, so a clip added under
		// another name is not found here.
		AnimationState pState = m_pOwnerAnim[PlayAniNames[(int)RemoveAni]];
		
		if(pState != null)
		{
			if(m_AnimState == m_pOwnerAnim[PlayAniNames[(int)RemoveAni]])
			{
				PauseAnim() ;
			}
			
			m_pOwnerAnim.RemoveClip(PlayAniNames[(int)RemoveAni]);
		}
	}
		
	/// <summary>
	/// 모든 애니메이션을 제거한다.
	/// </summary>
	public void RemoveAllAni()
	{
		if(m_pOwnerModel == null)
		{
			return ;
		}
		
		// 현재 애니메이션 일시정지로 바꿈
		PauseAnim();
		
		// 애니메이션 상태값 초기화
		m_AnimState = null ;
				
		for(int i = 0; i < (int)eAniType.eAni_Max; i++)
		{
			if(m_pOwnerAnim[PlayAniNames[i]] == null)
			{
				continue ;
			}
			
			m_pOwnerAnim.RemoveClip(PlayAniNames[i]) ;
		}
	}

	/// <summary>
	/// 원하는 파츠 정보를 생성해준다.
	/// </summary>
	protected PartInfo CreateModelPart(eModelPartType ePart)
	{
		PartInfo pcModelPart = GetModelPart(ePart) ;
	
		// 파츠가 이미 있으면 기존 파츠를 돌려준다.
		if(pcModelPart != null)
		{
			return pcModelPart ;
		}

		pcModelPart  = new PartInfo() ;
		pcModelPart.m_ePartType = ePart ;
		
		// GetModelPart ran first, so Add never meets a duplicate key.
		m_ModelDic.Add(ePart, pcModelPart) ;
		
		return  pcModelPart ;
	}
	
	/// <summary>
	/// 원하는 Part 정보를 얻어온다
	/// </summary>
	protected PartInfo GetModelPart(eModelPartType ePart)
	{
		PartInfo pcModelPart ;

		if(m_ModelDic.TryGetValue(ePart, out pcModelPart) == false)
		{
			return null ;
		}

		return pcModelPart;
	}

	/// <summary>
	/// 원하는 무기 파츠 정보를 생성해준다.
	/// </summary>
	protected WeaponPartInfo CreateWeaponPart(eWeaponType eType)
	{
		WeaponPartInfo pcModelPart = GetWeaponModelPart(eType) ;
	
		// 파츠가 이미 있으면 기존 파츠를 돌려준다.
		if(pcModelPart != null)
		{
			return pcModelPart ;
		}

		pcModelPart  = new WeaponPartInfo() ;
		pcModelPart.m_eWeaponType = eType ;
			
		m_WeaponDic.Add(eType, pcModelPart) ;
		return  pcModelPart ;
	}
		
	
	/// <summary>
	/// 원하는 무기 Part 정보를 얻어온다
	/// </summary>
	public WeaponPartInfo GetWeaponModelPart(eWeaponType eType)
	{
		WeaponPartInfo pcModelPart ;

		if(m_WeaponDic.TryGetValue(eType, out pcModelPart) == false)
		{
			return null ;
		}

		return pcModelPart;
	}

	/// <summary>
	/// 애니메이션에 대한 이벤트를 부여한다. NULL이면 이벤트를 제거한다.
	/// </summary>
	/// <param name="pInfo">AniEventInfo 포인터</param>
	public void SetAniEvent(AniEventInfo pInfo)
	{
		m_pAniEventInfo = pInfo;
	}
	
	/// <summary>
	/// 애니메이션에 대한 이벤트를 얻어온다. NULL이면 이벤트가 없는 상태이다.
	/// </summary>
	/// <returns>AniEventInfo 포인터 or NULL </returns>
	public AniEventInfo GetAniEvent()
	{
		return m_pAniEventInfo ;
	}
	
	public float GetBeforeFrame()
	{
		return m_fBeforeFrame ;
	}
	
	///<summary>
	/// 원하는 프레임값을 저장해둔다.
	///</summary>
	public void SetBeforeFrame(float fBeforeFrame)
	{
		m_fBeforeFrame = fBeforeFrame ;
	}
	
	/// <summary>
	///  현재 애니메이션의 재생 위치를 구한다.
	/// </summary>
	public float GetAnimFrame()
	{
		if(m_AnimState == null)
		{
			return 0f ;
		}
		
		float ftimeinPct = m_AnimState.time ;
		
		if (m_AnimState.wrapMode == WrapMode.Loop)
		{
			if (ftimeinPct >= m_AnimState.length)
			{
				// Same wrap as in Update: time 5.5 on a 2-second loop reads as 1.5.
				int iLoop = (int)(ftimeinPct / m_AnimState.length);
				ftimeinPct -= iLoop * m_AnimState.length;
			}
		}
		
		return ftimeinPct ;
	}
	
	/// <summary>
	/// 원하는 애니메이션의 총 길이를 구한다.(1.0이면 1.0)
	/// </summary>
	/// <returns></returns>
	public float GetAnimLength()
	{
		if(m_AnimState == null)
		{
			return 0f ;
		}
		
		return m_AnimState.length;
	}

	/// <summary>
	/// 원하는 시간만큼 에니메이션을 정지시킨다.
	/// </summary>
	/// <param name="fTime">몇초동안 멈출 것인지</param>
	public void PlayStiff(float fTime)
	{
		// 애니메이션 일시 정지
		PauseAnim() ;
		// 일시정지 시작한 시간
		m_fStiffBeginTime = Time.realtimeSinceStartup;
		// 일시정지하려는 시간
		m_fStiffTime = fTime;
	}

	/// <summary>
	/// 원하는 궤적에 원하는 궤적을 설정해준다.
	/// </summary>
	/// <param name="iCount">궤적의 입구 몇번째</param>
	/// <param name="pElement">궤적 세팅</param>
	public void PlayTrail(int iCount, TrailElement pElement)
	{
		if(iCount < 0 ||
			iCount >= iTrailCount)
		{
			return ;
		}
		
		// 오른손
		string strStart = "Trail_Start" ;
		string strEnd = "Trail_End";
		
		// If this trail already exists, the call toggles emission, and pElement is not applied
		// again.
		if(m_pTrail[iCount] != null)
		{
			if (m_bWeaponTrailPlay[iCount] == false) 
			{
				SetTrail(iCount, true) ;
			}
			else
			{
				SetTrail(iCount, false) ;
			}
		}
		else
		{
			WeaponPartInfo pAttach = null ;
			
			if(iCount == 0)
			{
				pAttach = GetWeaponModelPart(eWeaponType.eWeaponRightHandWeapon) ;
			}
			else
			{
				pAttach = GetWeaponModelPart(eWeaponType.eWeaponLeftHandWeapon) ;
			}
			
			// Without the true argument, inactive children are skipped, so markers on hidden
			// weapons are not found. The first trail uses Trail_Start and Trail_End, the second
			// Trail_Start2 and Trail_End2. The last matching transform wins.
			Transform[] pSearch = m_pOwnerModel.GetComponentsInChildren<Transform>() ;

			if(iCount != 0)
			{
				strStart = "Trail_Start2" ;
				strEnd = "Trail_End2";
			}

			if(pSearch == null)
			{
				return ;
			}

			Transform pBase = null;
			Transform pTip = null;

			for (int i = 0; i < pSearch.Length; i++)
			{
				if (pSearch[i] == null)
				{
					continue ;
				}

				// 파츠에 시작트렌스폼 세팅
				if (pSearch[i].name == strStart)
				{
					pBase = pSearch[i];
				}

				// 파츠에 끝 트렌스폼 세팅
				if (pSearch[i].name == strEnd)
				{
					pTip =	pSearch[i];
				}
			}
			// StartTrans또는 EndTrans가 없으면 종료
			if(pBase == null ||
				pTip == null )
			{
				return ;
			}
			
			m_pTrailOwner[iCount] = new GameObject();
			
			// 웨폰 궤적 스크립트를 추가하여 준다.
			m_pTrail[iCount] = m_pTrailOwner[iCount].AddComponent<MeleeWeaponTrail>();
			// 궤적 알파색을 설정해준다.
			m_pTrail[iCount].SetWeaponTrailEffect(pElement);			
			// 모델에 본의 아이템을 붙혀줌.
			m_pTrailOwner[iCount].transform.parent = m_pOwnerTransform;
		
			// 웨폰 궤적에 시작점을 세팅한다.
			m_pTrail[iCount]._base = pBase;
			// 웨폰 궤적에 종료점을 세팅한다
			m_pTrail[iCount]._tip = pTip;
		
			// Attach 본을 찾아서 그 곳에 붙혀줌
			pSearch = m_pOwnerModel.GetComponentsInChildren<Transform>() ;
			// The trail object follows the weapon's attach bone, or the start marker when that
			// hand has no weapon entry.
			if(pSearch != null)
			{
				for(int i = 0; i < pSearch.Length; i++)
				{
					if(pAttach != null)
					{
						if(pSearch[i] != null && pSearch[i].name == pAttach.m_AttachBiped)
						{
							m_pTrailOwner[iCount].transform.parent = pSearch[i];
							break ;
						}
					}
					else
					{
						if(pSearch[i] != null && pSearch[i].name == strStart)
						{
							m_pTrailOwner[iCount].transform.parent = pSearch[i];
							break ;
						}
					}
				}
			}
		
			SetTrail(iCount,true) ;

		}
	}
	
	/// <summary>
	/// 이름에 해당하는 Transform을 찾아서 반환합니다.(대소문자 구분 없음)
	/// </summary>
	public Transform FindTransform(string str)
	{
		if(m_pOwnerModel == null || string.IsNullOrEmpty(str))
		{
			return null ;
		}
	
		Transform[] pArray = m_pOwnerModel.GetComponentsInChildren<Transform>(true) ;
		str = str.ToLower();
		
		if(pArray == null)
		{
			return null;
		}
		
		for(int i = 0;  i < pArray.Length;  i++)
		{
			if(pArray[i] != null &&
				pArray[i].name.ToLower() == str)
			{
				return pArray[i] ;
			}
		}
		
		return null;
	}
	
	
	/// <summary>
	/// Bone파츠에서 이펙트를 붙이기 위해서 LinkModelInfo의 strBottomBone,strMiddleBone,strTopBone을 반환하는 함수.
	/// </summary>
	/// <param name="eBoneType">원하는 본의 타입</param>
	/// <returns>Bone의 Transform</returns>
	public Transform FindAttachBone(BoneType eBoneType)
	{
		switch(eBoneType)
		{
			case BoneType.BottomBone:
			{
				return m_pBottomBone ;
			}
			case BoneType.MiddleBone:
			{
				return m_pMiddleBone ;
			}
			case BoneType.TopBone:
			{
				return m_pTopBone ;
			}
		}
		
		return null ;
	}

	/// <summary>
	/// 원하는 궤적을 On/Off 한다.
	/// </summary>
	/// <param name="iCount">궤적의 입구 몇번째</param>
	/// <param name="bEnable">On/Off</param>
	public void SetTrail(int iCount, bool bEnable)
	{
		if(iCount < 0 ||
			iCount >= iTrailCount)
		{
			return ;
		}

		// Requires the trail created by PlayTrail. PlayAnimAction checks for null before calling.
		m_pTrail[iCount].Emit = bEnable ;
		m_bWeaponTrailPlay[iCount] = bEnable ;
	}

	/// <summary>
	/// 이모델의 액티브 상태
	/// </summary>
	public bool GetActive()
	{
		return m_bActive ;
	}
	
	/// <summary>
	/// 이 모델의 액티브 상태를 변경한다.
	/// </summary>
	public void SetActive(bool bActive)
	{
		m_bActive = bActive ;
		
		// 무기 액티브 변경
		foreach(WeaponPartInfo pWeapon in m_WeaponDic.Values)
		{
			if(pWeapon.m_pLinkModel != null)
			{
				pWeapon.m_pLinkModel.SetActive(bActive) ;
			}
		}
		
		// 모델 파츠 변경
		foreach(PartInfo pPart in m_ModelDic.Values)
		{
			if(pPart.m_pSkinModel != null)
			{
				pPart.m_pSkinModel.SetActive(bActive) ;
			}
		}
	
		if(m_pShadow != null)
		{
			// 그림자 끄기 켜기
			SetShadowEnable(bActive);
		}
	}

	public void DestroyShadow()
	{
		if(m_pShadow != null)
		{
			Transform.DestroyObject(m_pShadow) ;
			m_pShadow = null ;
		}
	}

	public void SetShadowEnable(bool bEnable)
	{
		if(m_pShadow != null)
		{
			m_pShadow.SetActive(bEnable);
		}
	}
	
	/// <summary>
	/// 모델에 붙어있는 무기를 boolean으로 활성화/비 활성화 시킴
	/// 양손일때는 iWeaponType에 0을
	/// 오른손일 때는 iWeaponType에 1을
	/// 왼손일 때는 iWeaponType에 2
	/// </summary>
	public void SetWeaponActive(bool bActive, int iWeaponType)
	{
		// While the model is inactive, weapons may be hidden but not shown.
		if (m_bActive == false && bActive == true)
		{
			return;
		}

		// 특정 손만 변경하기
		if (iWeaponType == 1 || iWeaponType == 2)
		{
			eWeaponType eWeapon = eWeaponType.eWeaponRightHandWeapon ;
			// 왼손
			if(iWeaponType == 2)
			{
				eWeapon = eWeaponType.eWeaponLeftHandWeapon;
			}
			
			// 무기 액티브 변경
			WeaponPartInfo pData = null;
			if (m_WeaponDic.TryGetValue(eWeapon, out pData))
			{
				// UI에 무기를 붙이다보니..
				if (pData.m_pLinkModel != null)
				{
					pData.m_pLinkModel.SetActive(bActive);
				}
				
				if (pData.m_parentTrans != null)
				{
					// The attach bone's game object is toggled too, which also hides anything else
					// parented to that bone.
					pData.m_parentTrans.gameObject.SetActive(bActive);
				}
			}
		}
		else
		{
			// 무기 액티브 변경
			foreach (WeaponPartInfo pWeapon in m_WeaponDic.Values)
			{
				if (pWeapon.m_pLinkModel != null)
				{
					// UI에 무기를 붙이다보니..
					pWeapon.m_pLinkModel.SetActive(bActive);
				}

				if (pWeapon.m_parentTrans != null)
				{
					pWeapon.m_parentTrans.gameObject.SetActive(bActive);
				}
			}
		}
	}

	public bool IsActive()
	{
		return m_bActive ;
	}
	
	/// <summary>
	/// 무기와 파츠의 쉐이더를 그레이스케일 쉐이더로 바꿔줌.
	/// </summary>
	public void ChangeGrayScaleShader()
	{
		// 쉐이더 변경 유무
		m_bChangeShader = true ;
		Shader pChangeShader = null;
		// 무기 모델 쉐이더변경
		foreach (WeaponPartInfo pWeapon in m_WeaponDic.Values)
		{
			if (pWeapon.m_pLinkModel == null)
			{
				continue;
			}

			// 알파가 있으면 변경할 쉐이더는 그레이스 알파쉐이더
			if (pWeapon.m_bWidthAlpha)
			{
				pChangeShader = Shader.Find("Effect/GrayScaleShader_a");
			}
			// 알파가 없으면 변경할 쉐이더는 그레이스 쉐이더
			else
			{
				pChangeShader = Shader.Find("Effect/GrayScaleShader");
			}
			
			MeshRenderer[] meshRenderer = pWeapon.m_pLinkModel.GetComponentsInChildren<MeshRenderer>(true);
			for (int i = 0; i < meshRenderer.Length; i++)
			{
				meshRenderer[i].material.shader = null;
				meshRenderer[i].material.shader = pChangeShader;
			}
		}
		// 모델 파츠 변경
		foreach (PartInfo pPart in m_ModelDic.Values)
		{
			if (pPart.m_pSkinModel == null)
			{
				continue;
			}

			// 알파가 있으면 변경할 쉐이더는 그레이스 알파쉐이더
			if (pPart.m_bWidthAlpha)
			{
				pChangeShader = Shader.Find("Effect/GrayScaleShader_a");
			}
			// 알파가 없으면 변경할 쉐이더는 그레이스 쉐이더
			else
			{
				pChangeShader = Shader.Find("Effect/GrayScaleShader");
			}
			
			SkinnedMeshRenderer skinnedMeshRenderer = pPart.m_pSkinModel.GetComponent<SkinnedMeshRenderer>();
			skinnedMeshRenderer.material.shader = null;
			skinnedMeshRenderer.material.shader = pChangeShader;
		}
		
	}

	/// <summary>
	/// RGB쉐이더의 Bias값을 변경
	/// </summary>
	/// <param name="fBias"></param>
	public void SetRGBToShaderBiasParam(float fBias)
	{
		// 무기 모델 Shader 파라미터 세팅
		foreach (WeaponPartInfo pWeapon in m_WeaponDic.Values)
		{
			if (pWeapon.m_pLinkModel == null)
			{
				continue;
			}

			MeshRenderer[] meshRenderer = pWeapon.m_pLinkModel.GetComponentsInChildren<MeshRenderer>(true);
			for (int i = 0; i < meshRenderer.Length; i++)
			{
				meshRenderer[i].material.SetFloat("_Bias",fBias);
			}
		}
		// 모델 파츠 Shader 파라미터 세팅
		foreach (PartInfo pPart in m_ModelDic.Values)
		{
			if (pPart.m_pSkinModel == null)
			{
				continue;
			}

			SkinnedMeshRenderer skinnedMeshRenderer = pPart.m_pSkinModel.GetComponent<SkinnedMeshRenderer>();
			skinnedMeshRenderer.material.SetFloat("_Bias",fBias);
		}
		
	}

	/// <summary>
	/// 원하는 RGB 색을 입히는 쉐이더로 변경함.
	/// </summary>
	public void ChangeRGBToShader(float fR, float fG, float fB)
	{
		// Skipped while the grayscale shader is active. ChangeOriginShader clears that state.
		if (m_bChangeShader == true)
		{
			return ;
		}
		
		int i = 0 ;
		Shader pChangeShader = null;
		
		foreach (WeaponPartInfo pWeapon in m_WeaponDic.Values)
		{
			if (pWeapon.m_pLinkModel == null)
			{
				continue ;
			}

			if (pWeapon.m_bWidthAlpha)
			{
				pChangeShader = Shader.Find("ChangeToRGBShader_a");
			}
			else
			{
				pChangeShader = Shader.Find("ChangeToRGBShader");
			}
			
			MeshRenderer[] meshRenderer = pWeapon.m_pLinkModel.GetComponentsInChildren<MeshRenderer>(true);
			for (i = 0; i < meshRenderer.Length; i++)
			{
				meshRenderer[i].material.shader = pChangeShader;
				meshRenderer[i].material.SetColor("_TintColor", new Color(fR, fG, fB, 1f));
				meshRenderer[i].material.SetFloat("_Bias",0f);
			}
	  }
		
		foreach (PartInfo pPart in m_ModelDic.Values)
		{
			if (pPart.m_pSkinModel == null)
			{
				continue ;
			}

			if (pPart.m_bWidthAlpha)
			{
				pChangeShader = Shader.Find("ChangeToRGBShader_a");
			}
			else
			{
				pChangeShader = Shader.Find("ChangeToRGBShader");
			}
			
			SkinnedMeshRenderer	skinnedMeshRenderer = pPart.m_pSkinModel.GetComponent<SkinnedMeshRenderer>();		
			skinnedMeshRenderer.material.shader = pChangeShader;		
			skinnedMeshRenderer.material.SetColor("_TintColor", new Color(fR, fG, fB, 1f));
			skinnedMeshRenderer.material.SetFloat("_Bias",0f);
		}
	}

	/// <summary>
	/// 원하는 알파값으로 변경해줌.
	/// </summary>
	/// <param name="fAlpha"> 알파값 </param>
	public void SetAlphaBlendAlpha(float fAlpha)
	{
		int i = 0 ;
		// 초기화
		Shader pChangeShader = null;
		
		foreach (WeaponPartInfo pWeapon in m_WeaponDic.Values)
		{
			if (pWeapon.m_pLinkModel == null)
			{
				continue ;
			}

			if (pWeapon.m_bWidthAlpha)
			{
				pChangeShader = Shader.Find("Char/CharAlphaBlendShader_a");
			}
			else
			{
				pChangeShader = Shader.Find("Char/CharAlphaBlendShader");
			}
			
			if (pChangeShader == null)
			{
				continue ;
			}
			
			MeshRenderer[] meshRenderer = pWeapon.m_pLinkModel.GetComponentsInChildren<MeshRenderer>(true);
			for (i = 0; i < meshRenderer.Length; i++)
			{
				if (meshRenderer[i].material.shader != pChangeShader)
				{
					meshRenderer[i].material.shader = pChangeShader;
				}
				
				Color pColor = meshRenderer[i].material.GetColor("_TintColor");

				// This only lowers alpha; a material already at or below fAlpha is left alone. The
				// cutoff is kept just under the new alpha with a floor of 0.1. Alpha 0.5 with
				// cutoff 0.6 gives 0.49, while alpha 0.05 gives 0.1.
				if (pColor.a > fAlpha)
				{
					float fCutAlpha = meshRenderer[i].material.GetFloat("_Cutoff");

					if (fCutAlpha > fAlpha)
					{
						fCutAlpha = fAlpha - 0.01f;
					}
					
					if (fCutAlpha < 0.1f)
					{
						fCutAlpha = 0.1f;
					}
					
					// 알파값을 처리를 위해서 추가!
					meshRenderer[i].material.SetFloat("_Cutoff", fCutAlpha);
					meshRenderer[i].material.SetColor("_TintColor", new Color(pColor.r, pColor.g, pColor.b, fAlpha));
				}
			}
	  }
		
		foreach (PartInfo pPart in m_ModelDic.Values)
		{
			if (pPart.m_pSkinModel == null)
			{
				continue ;
			}

			if (pPart.m_bWidthAlpha)
			{
				pChangeShader = Shader.Find("Char/CharAlphaBlendShader_a");
			}
			else
			{
				pChangeShader = Shader.Find("Char/CharAlphaBlendShader");
			}
			
			if (pChangeShader == null)
			{
				continue ;
			}
			
			SkinnedMeshRenderer skinnedMeshRenderer = pPart.m_pSkinModel.GetComponent<SkinnedMeshRenderer>();
			
			if (skinnedMeshRenderer != null)
			{
				if (skinnedMeshRenderer.material.shader != pChangeShader)
				{
					skinnedMeshRenderer.material.shader = pChangeShader;
				}
				
				Color pColor = skinnedMeshRenderer.material.GetColor("_TintColor");

				// Same alpha and cutoff rule as for the weapons above.
				if (pColor.a > fAlpha)
				{
					float fCutAlpha = skinnedMeshRenderer.material.GetFloat("_Cutoff");

					if (fCutAlpha > fAlpha)
					{
						fCutAlpha = fAlpha - 0.01f;
					}
					
					if (fCutAlpha < 0.1f)
					{
						fCutAlpha = 0.1f;
					}
					
					skinnedMeshRenderer.material.SetFloat("_Cutoff", fCutAlpha);
					skinnedMeshRenderer.material.SetColor("_TintColor", new Color(pColor.r, pColor.g, pColor.b, fAlpha));
				}				
			}
		}		
	}
	
	/// <summary>
	/// 기존 쉐이더를 알파블렌드 쉐이더로 변경
	/// </summary>
	public void ChangeAlphaBlendShader()
	{
		Shader pChangeShader = null;
		
		foreach (WeaponPartInfo pWeapon in m_WeaponDic.Values)
		{
			if (pWeapon.m_pLinkModel == null)
			{
				continue ;
			}

			if (pWeapon.m_bWidthAlpha)
			{
				pChangeShader = Shader.Find("Char/CharAlphaBlendShader_a");
			}
			else
			{
				pChangeShader = Shader.Find("Char/CharAlphaBlendShader");
			}
			
			if (pChangeShader == null)
			{
				continue ;
			}
			
			MeshRenderer[] meshRenderer = pWeapon.m_pLinkModel.GetComponentsInChildren<MeshRenderer>(true);
			
			int i = 0;
			
			for (i = 0; i < meshRenderer.Length; i++)
			{
				meshRenderer[i].material.shader = pChangeShader;
			}
	  	}
		
		foreach (PartInfo pPart in m_ModelDic.Values)
		{
			if (pPart.m_pSkinModel == null)
			{
				continue ;
			}

			if (pPart.m_bWidthAlpha)
			{
				pChangeShader = Shader.Find("Char/CharAlphaBlendShader_a");
			}
			else
			{
				pChangeShader = Shader.Find("Char/CharAlphaBlendShader");
			}
			
			if (pChangeShader == null)
			{
				continue ;
			}
			
			SkinnedMeshRenderer skinnedMeshRenderer = pPart.m_pSkinModel.GetComponent<SkinnedMeshRenderer>();
			skinnedMeshRenderer.material.shader = pChangeShader;
		}	
	}
	
	/// <summary>
	/// 원래 쉐이더로 복구해줌.
	/// </summary>
	public void ChangeOriginShader()
	{
		// 쉐이더 변경 유무
		m_bChangeShader = false ;
		Shader pChangeShader = null;
		int i = 0 ;
		
		foreach (WeaponPartInfo pWeapon in m_WeaponDic.Values)
		{
			if (pWeapon.m_pLinkModel == null)
			{
				continue ;
			}
			// A shader name that Shader.Find cannot resolve leaves this weapon's current shader in
			// place.
			pChangeShader = Shader.Find(pWeapon.m_OriginShader);
			
			if (pChangeShader == null)
			{
				continue ;
			}

			MeshRenderer[] meshRenderer = pWeapon.m_pLinkModel.GetComponentsInChildren<MeshRenderer>(true);
			
			for (i = 0; i < meshRenderer.Length; i++)
			{
				// Only renderers whose shader differs are switched back, and only those get the
				// tint reset to white.
				if (meshRenderer[i].material.shader != pChangeShader)
				{
					meshRenderer[i].material.shader = pChangeShader;
					meshRenderer[i].material.SetColor("_TintColor", new Color(1f, 1f, 1f, 1f));				
				}
				
			}
	  }
		
		foreach (PartInfo pPart in m_ModelDic.Values)
		{
			if (pPart.m_pSkinModel == null)
			{
				continue ;
			}
			
			pChangeShader = Shader.Find(pPart.m_OriginShader);
			
			if (pChangeShader == null)
			{
				continue ;
			}
			
			SkinnedMeshRenderer skinnedMeshRenderer = pPart.m_pSkinModel.GetComponent<SkinnedMeshRenderer>();
			
			if (skinnedMeshRenderer.material.shader != pChangeShader)
			{
				skinnedMeshRenderer.material.shader = pChangeShader;
				skinnedMeshRenderer.material.SetColor("_TintColor", new Color(1f, 1f, 1f, 1f));
			}
		}
	}
	
	/// <summary>
	/// 스타팅 에니메이션을 위해 만든 함수.
	/// </summary>
	public string GetModelEffect(string strID)
	{
		ModelDisplayInfo pInfo = m_pLinkModelInfo.GetModelDisplayInfo(m_iDisplayID);
		if (pInfo == null)
		{
			return null;
		}

		return pInfo.Geteffect(strID); 
	}
	
	/// <summary>
	/// 원하는 본에 객체를 child로 붙여주고 로컬 위치를 설정한다.
	/// </summary>
	public static void AttachTransform(Transform pParent, Transform pChild, Vector3 vLocalPos)
	{
		if (pChild == null || pParent == null)
		{
			return;
		}

		// The parent is cleared and then set, so the child moves under pParent with its world
		// transform kept. Its local rotation and position are then overwritten, and its own local
		// scale is put back at the end.
		pChild.parent = null;
		pChild.parent = pParent;
		Vector3 vScale = pChild.localScale;
		pChild.localScale = Vector3.one;
		pChild.localRotation = Quaternion.identity;
		pChild.localPosition = vLocalPos;
		pChild.localScale = vScale;
	}
	/// <summary>
	/// 분신술의 파라미터가 모두 다른데 액션툴에서는 어떤동작이 분신술인지 모르기 때문에 임시 테스트용으로 구현
	/// </summary>
	public void AddBunshin(float fTime, float fScale, float fAlphaStart, float fWaitTime)
	{ 
		Bunshin.Create(m_pOwnerModel, fTime, fScale, fAlphaStart, fWaitTime,                      
						m_pOwnerModel.GetComponent<Animation>(), m_NowPlayAniStr, false, true);
	}
	
	/// <summary>
	/// 모든 객체에 색을 입히는 쉐이더 효과를 준다.
	/// </summary>
	public void SetAllChangeShader(string strID, float fTime)
	{
		int i = 0;
		for(i = 0; i < (int)eModelPartType.eModelPart_Max;i++)
		{
			// Registers one effect per part name plus both weapons. A target with no model still
			// gets an entry, which UpdateChangeShader times out and removes.
			SetChangeShader(strID,fTime, PartNames[i]);
		}
		
		SetChangeShader(strID,fTime, "Weapon1");
		SetChangeShader(strID,fTime, "Weapon2");
	}
	
	/// <summary>
	/// 원하는 객체에 색을 입히는 쉐이더 효과를 준다.
	/// </summary>
	public void SetChangeShader(string strID, float fTime, string strType)
	{
		ChangeShaderInfo pInfo = ModelManager.Instance().GetChangeShaderInfo(strID);
		
		// 정보가 없으니 세팅 못함.
		if(pInfo == null)
		{
			return ;
		}
		
		int i = 0 ;
		
		// 기본 파츠인가?
		int iFind = -1 ;
		for(i = 0; i < (int)eModelPartType.eModelPart_Max;i++)
		{
			// Part names compare case-insensitively. Weapon1 maps to the right hand and Weapon2 to
			// the left.
			if(string.Compare(PartNames[i], strType, true) == 0)
			{
				iFind = i;
				break ;
			}
		}
		
		
		// 기본 파츠가 아니면 무기인가?
		if(iFind == -1)
		{
			// Weapon1, Weapon2 파트임.
			if(string.Compare(strType, "Weapon1", true) == 0)
			{
				iFind = (int)eModelPartType.eModelPart_Max + (int)eWeaponType.eWeaponRightHandWeapon;
			}
			else if(string.Compare(strType, "Weapon2", true) == 0)
			{
				iFind = (int)eModelPartType.eModelPart_Max + (int)eWeaponType.eWeaponLeftHandWeapon ;
			}
		}
		
		// 파츠가 정상이 아님 종료
		if(iFind == -1)
		{
			return ;
		}
		
		ModelChangeShader pChangeShader = null;
		// 생성
		if(m_pChangeShaders.TryGetValue(iFind, out pChangeShader) == false)
		{
			// 객체 생성
			pChangeShader = new ModelChangeShader();
			
			// 리스트에 추가
			m_pChangeShaders.Add(iFind, pChangeShader);
		}
		
		// 쉐이더 변경 정보에 값들 대입
		pChangeShader.pInfo = pInfo ;
		// Re-applying an effect to the same target restarts it: fTime returns to 0, and fDeltaTime
		// becomes the full duration.
		pChangeShader.fDeltaTime = fTime ;
		pChangeShader.fTime = 0f ;
		pChangeShader.iType = iFind ;
		
		Shader pSearhShader = null ;

		// 파츠 검색
		if(iFind < (int)eModelPartType.eModelPart_Max)
		{
			
			PartInfo pPart;
			if(m_ModelDic.TryGetValue((eModelPartType)iFind, out pPart) == true)
			{	
				if(pPart.m_bWidthAlpha)
				{
					// 해당 쉐이더를 변경 한다.
					pSearhShader = Shader.Find("ChangeToRGBShader_a") ;
				}
				else
				{
					// 해당 쉐이더를 변경 한다.
					pSearhShader = Shader.Find("ChangeToRGBShader") ;
				}
				
					
				if(pPart.m_pSkinModel != null && pSearhShader != null)
				{
					SkinnedMeshRenderer pRenderer = pPart.m_pSkinModel.GetComponent<SkinnedMeshRenderer>();

					// 색을 입혀줌.
					pRenderer.material.shader = pSearhShader ;
					pRenderer.material.SetColor("_TintColor", pInfo.ChangeColor);
					pRenderer.material.SetFloat("_Bias", pInfo.fStartBias) ;						
				}
			}
		}
		// 무기 검색
		else
		{
			iFind = iFind - (int)eModelPartType.eModelPart_Max ;
			
			// 무기 이면
			if(iFind == (int)eWeaponType.eWeaponLeftHandWeapon
				|| iFind == (int)eWeaponType.eWeaponRightHandWeapon)
			{
		
				WeaponPartInfo pWeapon = null ;
				if(m_WeaponDic.TryGetValue((eWeaponType)iFind, out pWeapon))
				{
					if(pWeapon.m_pLinkModel != null)
					{	
						if(pWeapon.m_bWidthAlpha)
						{
							// 해당 쉐이더를 변경 한다.
							pSearhShader = Shader.Find("ChangeToRGBShader_a") ;
						}
						else
						{
							// 해당 쉐이더를 변경 한다.
							pSearhShader = Shader.Find("ChangeToRGBShader") ;
						}
							
						// 원하는 쉐이더로 변경해 줌.	
						if(pSearhShader != null)
						{
							MeshRenderer[] pWeaponRenderer = pWeapon.m_pLinkModel.GetComponentsInChildren<MeshRenderer>(true);

							for(i = 0; i < pWeaponRenderer.Length;i++)
							{
								
								// 색을 입혀줌.
								pWeaponRenderer[i].material.shader = pSearhShader ;
								pWeaponRenderer[i].material.SetColor("_TintColor", pInfo.ChangeColor);
								pWeaponRenderer[i].material.SetFloat("_Bias", pInfo.fStartBias) ;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 색을 입히는 쉐이더 효과 목록을 비운다.
	/// </summary>
	public void RemoveChangeShader()
	{
		// 리스트 제거
		if(m_pChangeShaders.Count > 0)
		{
			m_pChangeShaders.Clear();
		}
	}
	
	/// <summary>
	/// obj의 texture를 교체한다. 현재 모델 안에 있는 obj만 교체할 수 있다.
	/// </summary>
	/// <returns>false 실패, true 성공</returns>
	public bool ChangeObjTexture(string strObjName, Texture2D pTex)
	{
		if(m_pOwnerModel == null || pTex == null || string.IsNullOrEmpty(strObjName))
		{
			return false;
		}
		
		Transform[] pArray = m_pOwnerModel.GetComponentsInChildren<Transform>(true) ;
		
		for(int i = 0; i < pArray.Length; i++)
		{
			if(pArray[i].gameObject.name == strObjName)
			{
				SkinnedMeshRenderer pRenderer = pArray[i].GetComponent<SkinnedMeshRenderer>();
				
				if(pRenderer != null)
				{
					pRenderer.material.mainTexture = pTex;
					return true;
				}
			}
		}		
		return false;
	}

	public void MakeCloneData()
	{
		// Records the current model with its part and weapon tables, so CreateModelByScript can
		// copy them for the same display ID.
		m_pLinkModelInfo.MakeCloneData(m_pOwnerModel, m_iDisplayID, m_ModelDic, m_WeaponDic);
	}

	/// <summary>
	/// 이 모델의 해당 타입 애니메이션 길이를 반환한다.
	/// </summary>
	/// <param name="Type"></param>
	/// <returns></returns>
	public float GetAniTimelength(eAniType Type)
	{
		AnimationState pState = m_pOwnerAnim[GetAniName(Type)];
		if (pState == null)
		{
			return 0f ;
		}

		return pState.length ;
	}
}
