/*
 * Describes a model from XML, asks ModelManager to load its parts, weapons and animations, and
 * assembles a hidden default model carrying the animation clips. ModelInfo.Load parses folder,
 * basic model, bone names, animation groups and numbered display parts, then sizes the per-slot
 * asset and clone arrays from the largest part ID, so it must run before the Prepare, clone and
 * generate methods. The Prepare methods hand names, the folder and a slot number to
 * ModelManager.GetModelData. Each ModelLoadData entry then fetches a GameObject or AnimationClip,
 * either through Resources.Load or from the ModelAssetData held in its owner's slot. The global
 * DataManager.bLoadAssetBundle flag picks the source.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;

// Model 툴에서의 데이타..
public class ModelLoadData
{
	protected GameObject pLinkObjFile;					// 모델
	protected AnimationClip pLinkAnimClip;				// 에니메이션..

	public bool bLoadNow;		// 바로 Load시킬것.. 그렇지 않으면 사용할때 로딩..

	// default값은 null..
	public string strModelName;
	public string strModelFolder;

	public int iLoadFailCount;					// 로딩실패횟수(너무 많이 실패하면 다읽지 않는다)
	public int iModelUseCount;					// 몇번이나 참조되었는가..5회이상되면 모델링에서 빠진다..

	/// <summary>
	/// eLoadAni selects the AnimationClip path in IsLoadLinkObj and LoadData. Every other value
	/// uses the GameObject path.
	/// </summary>
	public eLoadType		eLoadDataType;		// 데이타 타입..
	/// <summary>
	/// Owner whose m_pAssetObjs supplies the asset in asset-bundle mode. iRefCount is the slot
	/// index into that array.
	/// </summary>
	public ModelInfo		pRefInfo;
	public int				iRefCount;
	// =============================================================================
	public ModelLoadData()
	{
	}

	// 모델이나 Ani이 Load되었는지 판단..
	public bool IsLoadLinkObj()
	{
		// Only the link matching the load type counts, and bLoadNow must also be set. An entry
		// emptied by RemoveLinkData reports false even if a link were assigned elsewhere.
		if ( eLoadDataType == eLoadType.eLoadAni )
		{
			if ( pLinkAnimClip != null && bLoadNow == true )
				return true;
		}
		else
		{
			if ( pLinkObjFile != null && bLoadNow == true )
				return true;
		}
		return false;
	}

	// Asset위치에서 읽은 데이터의 pLinkObjFile값을 리턴.
	public GameObject GetLinkObj()
	{
		return pLinkObjFile;
	}

	public AnimationClip GetLinkAnimClip()
	{
		return pLinkAnimClip;
	}

	// String으로 정해진 모델의 폴더 이름으로 부터 데이타를 가져온다..
	public void LoadData()
	{
		if ( eLoadDataType == eLoadType.eLoadAni )
		{
			// Without asset bundles the path is the folder and name joined with no separator, so
			// strModelFolder must end with its own separator.
			if ( DataManager.bLoadAssetBundle == false )
			{
				pLinkAnimClip = Resources.Load( strModelFolder + strModelName, typeof(AnimationClip) ) as AnimationClip;
			}
			else if ( pRefInfo.m_pAssetObjs[ iRefCount ] != null )
			{
				pLinkAnimClip = pRefInfo.m_pAssetObjs[ iRefCount ].GetObj( strModelName, typeof( AnimationClip ) ) as AnimationClip;
			}
			else
			{
				Debug.Log(pRefInfo.m_pStrFile + iRefCount + "ani  null");
			}

			// 로딩실패한 경우..
			if ( pLinkAnimClip != null )
				bLoadNow = true;
			else
				iLoadFailCount++;
		}
		else
		{
			if ( DataManager.bLoadAssetBundle == false )
			{
				pLinkObjFile = Resources.Load( strModelFolder + strModelName, typeof(GameObject) ) as GameObject;
			}
			else if ( pRefInfo.m_pAssetObjs[ iRefCount ] != null )
			{
				pLinkObjFile = pRefInfo.m_pAssetObjs[ iRefCount ].GetObj( strModelName, typeof( GameObject ) ) as GameObject;
			}
			else
			{
				Debug.Log(pRefInfo.m_pStrFile + iRefCount + "  null");
			}

			// 로딩실패한 경우..
			if ( pLinkObjFile != null )
				bLoadNow = true;
			else
				iLoadFailCount++;
		}

		// A success in either branch resets the failure count to zero. A failure keeps the count
		// raised by one above.
		if ( pLinkObjFile != null || pLinkAnimClip != null )
			iLoadFailCount = 0;
		else
			Debug.Log("Load Fail " + strModelName);
		
		// The manager's remaining-load counter drops once per call, whether the load succeeded or
		// not.
		ModelManager.Instance().m_iRemainLoadCount--;
	}

	/// <summary>
	/// Clears the links and the owner but keeps the name, folder, type and failure count, so the
	/// same entry can be loaded again by LoadData.
	/// </summary>
	public void RemoveLinkData()
	{
		bLoadNow			= false;
		iModelUseCount		= 0;
		pLinkObjFile		= null;
		pLinkAnimClip		= null;
		pRefInfo			= null;
	}
}

//===========================================================
//
//	ANI 정보..
//
//===========================================================
// ANI항목별 파일하나..
public class AniGroupInfo
{
	/// <summary>
	/// Maps each animation type to one file name. A later SetAni for the same type replaces the
	/// earlier name.
	/// </summary>
	protected Dictionary<eAniType, string>		AniDic = new Dictionary<eAniType, string>();

	public AniGroupInfo(){
	}

	public void SetAni( eAniType eType, string strFile )
	{
		// 에니매이션을 넣어볼까..
		string strValue;
		if ( AniDic.TryGetValue(eType, out strValue) )
		{
			AniDic[eType] = strFile;
		}
		else
		{
			AniDic.Add(eType, strFile);
		}
	}
	
	public void RemoveAni( eAniType eType )
	{
		string strValue;
		if ( AniDic.TryGetValue(eType, out strValue) )
		{
			AniDic.Remove ( eType );
		}
	}

	/// <summary>
	/// Returns null, not an empty string, for a type that was never set.
	/// </summary>
	public string GetAni( eAniType eType )
	{
		string strValue;
		if ( AniDic.TryGetValue(eType, out strValue) == false )
		{
			return null;
		}

		return strValue;
	}
};

// 장착무기 정보..
public class WeaponInfo
{
	public string	strFile;		// 파일이름..
	public string	strAttachBone;	// 붙어야할 BONE이름
	public float	fScale;
}

public class ModelDisplayInfo
{
	/// <summary>
	/// Part type to mesh file name for one display variant.
	/// </summary>
	protected Dictionary<eModelPartType, string>		ModelPartDic = new Dictionary<eModelPartType, string>();
	protected Dictionary<eModelPartType, int>			ModelPartDisplayType = new Dictionary<eModelPartType, int>();
	/// <summary>
	/// Effect ID to effect file name, used to swap an animation event's effect for a per-display
	/// one.
	/// </summary>
	protected Dictionary<string, string>				EffectDic = new Dictionary<string, string>();

	/// <summary>
	/// Slot 0 holds the MainWeapon entry and slot 1 the SubWeapon entry. Either stays null until
	/// its element has a File attribute.
	/// </summary>
	public WeaponInfo[]									m_pWeapons = new WeaponInfo[2];

	protected float										m_fScale = 1f;

	/// <summary>
	/// Reads the child elements of one Part node. Unknown element names are ignored, and repeated
	/// elements overwrite earlier values for the same slot, part or effect ID.
	/// </summary>
	public void Load( int iDPIndex, XmlNodeList NodeList )
	{
		for ( int i = 0; i < NodeList.Count; i++ )
		{
			if ( NodeList[i].Name == "MainWeapon" )
			{
				XmlElement MainWeapon = (XmlElement)NodeList[i];
				if ( MainWeapon.HasAttribute("File") == true )
				{
					m_pWeapons[0] = new WeaponInfo();
					m_pWeapons[0].strFile = MainWeapon.GetAttribute("File");
				}

				if ( MainWeapon.HasAttribute("Attach") == true && m_pWeapons[0] != null )
				{
					// Attach and Scale write into slot 0 without creating it, so a MainWeapon with
					// no File attribute and no earlier entry leaves them unset.
					m_pWeapons[0].strAttachBone	= MainWeapon.GetAttribute("Attach");
				}

				float fScaling = 1f;
				if ( MainWeapon.HasAttribute("Scale") == true )
				{
					// A Scale value that does not parse falls back to 1 rather than the 0 that
					// TryParse leaves in the out value.
					if ( float.TryParse( MainWeapon.GetAttribute("Scale"), out fScaling ) == false )
					{
						fScaling = 1f;
					}
				}

				if ( m_pWeapons[0] != null )
					m_pWeapons[0].fScale = fScaling;
			}

			if ( NodeList[i].Name == "SubWeapon" )
			{
				XmlElement SubWeapon = (XmlElement)NodeList[i];
				if ( SubWeapon.HasAttribute("File") == true )
				{
					m_pWeapons[1] = new WeaponInfo();
					m_pWeapons[1].strFile = SubWeapon.GetAttribute("File");
				}

				if ( SubWeapon.HasAttribute("Attach") == true && m_pWeapons[1] != null )
				{
					m_pWeapons[1].strAttachBone	= SubWeapon.GetAttribute("Attach");
				}

				// Same defaulting as the main weapon. For example, Scale="abc" ends as fScale 1 on
				// slot 1.
				float fScaling = 1f;
				if ( SubWeapon.HasAttribute("Scale") == true )
				{
					if ( float.TryParse( SubWeapon.GetAttribute("Scale"), out fScaling ) == false )
					{
						fScaling = 1f;
					}
				}

				if ( m_pWeapons[1] != null )
					m_pWeapons[1].fScale = fScaling;
			}

			if ( NodeList[i].Name == "Mesh" )
			{
				XmlElement Mesh = (XmlElement)NodeList[i];

				// 일단읽으면..
				eModelPartType ePart = eModelPartType.eModelPart_Max;
				if ( Mesh.HasAttribute("Part") == true )
				{
					ePart = ModelManager.GetPartTypeFromStr( Mesh.GetAttribute("Part") );
				}

				if ( Mesh.HasAttribute("File") == true )
				{
					if ( ePart == eModelPartType.eModelPart_Max )
						continue;

					SetPart( ePart, Mesh.GetAttribute("File") );
				}
			}

			if ( NodeList[i].Name == "Effect" )
			{
				// 일단읽으면..
				XmlElement Effect = (XmlElement)NodeList[i];
				string strIDX = string.Empty;
				string strFile = string.Empty;
				
				if ( Effect.HasAttribute("ID") == true )
				{
					strIDX = Effect.GetAttribute("ID");
				}

				if ( Effect.HasAttribute("File") == true )
				{
					strFile = Effect.GetAttribute("File");
				}
				// Called even when ID or File is absent. AddEffectList drops entries with an empty
				// ID or file name.
				AddEffectList( strIDX, strFile );
			}
		}
	}

	public WeaponInfo GetWeaponInfo(bool bMain)
	{
		if ( bMain == true )
			return m_pWeapons[0];
		else
			return m_pWeapons[1];
	}

	// 현재 모델의 Mesh리턴..
	public string GetPart(eModelPartType eType)
	{
		// Returns null for an absent part. PrepareLoadData relies on this null to detect a missing
		// part.
		string strValue = string.Empty;
		if ( ModelPartDic.TryGetValue(eType, out strValue) == true )
		{
			return strValue;
		}

		return null;
	}

	public void SetPart( eModelPartType eType, string strFile )
	{
		string strValue;
		if ( ModelPartDic.TryGetValue(eType, out strValue) )
		{
			ModelPartDic[eType] = strFile;
		}
		else
		{
			ModelPartDic.Add(eType, strFile);
		}
	}

	public void RemovePart( eModelPartType eType )
	{
		string strValue;
		if ( ModelPartDic.TryGetValue(eType, out strValue) )
		{
			ModelPartDic.Remove( eType );
		}
	}

	public void SetScale( float fSclae )
	{
		m_fScale = fSclae;
	}

	public float GetScale()
	{
		return m_fScale;
	}

	public Dictionary<string, string> GetEffectDic()
	{
		return EffectDic;
	}

	/// <summary>
	/// An empty dictionary returns null before any lookup. A missing ID also returns null.
	/// </summary>
	public string Geteffect(string strID)
	{
		if ( EffectDic.Count == 0 )
			return null;
	
		string strValue;
		if ( EffectDic.TryGetValue( strID, out strValue ) == false )
		{
			return null;
		}

		return strValue;
	}

	public void AddEffectList( string strID, string strFileName )
	{
		// Entries with an empty ID or file name are ignored. An existing ID gets its file name
		// replaced.
		if ( string.IsNullOrEmpty(strID) == true || string.IsNullOrEmpty( strFileName ) == true )
			return;

		string strValue;
		if ( EffectDic.TryGetValue(strID, out strValue) == false )
		{
			EffectDic.Add(strID, strFileName);
		}
		else
		{
			EffectDic[strID] = strFileName;
		}
	}

	public void RemoveEffecList( string strID )
	{
		string strValue;
		if ( EffectDic.TryGetValue(strID, out strValue) )
		{
			EffectDic.Remove( strID );
		}
	}
};

// 모델의 Source
public class ModelCloneData
{
	public GameObject				m_pDraw;
	public Dictionary<eModelPartType, PartInfo>				m_ModelDic = new Dictionary<eModelPartType, PartInfo>();
	public Dictionary<eWeaponType, WeaponPartInfo>			m_WeaponDic = new Dictionary<eWeaponType, WeaponPartInfo>();
}

/// <summary>
/// Objects loaded for one asset slot, searched by name and exact type.
/// </summary>
public class ModelAssetData
{
	public UnityEngine.Object[]	m_pObjs;

	/// <summary>
	/// Returns the first entry whose runtime type equals the given type exactly and whose name
	/// matches. Subclasses do not match, and null entries are skipped.
	/// </summary>
	public UnityEngine.Object GetObj(string strFile, Type systemTypeInstance)
	{
		if ( m_pObjs == null )
			return null;

		for ( int i = 0; i < m_pObjs.Length; i++ )
		{
			if ( m_pObjs[i] == null )
				continue;

			if ( m_pObjs[i].GetType() != systemTypeInstance )
				continue;

			if ( m_pObjs[ i ].name == strFile )
			{
				return m_pObjs[i];
			}
		}

		return null;
	}
}

// Model의 리스트와 Meso데이타.....
public class ModelInfo
{
	public bool											m_bTryAccess = false;

	public ModelAssetData								m_pCVAsset;
	/// <summary>
	/// Asset slots indexed by the slot number given to GetModelData. Slot 0 serves the biped and
	/// two animations, slots 1 and 2 serve the other animations, and display ID d uses slot d + 2.
	/// </summary>
	public ModelAssetData[]								m_pAssetObjs;
	public GameObject[]									m_pCVAssetObjs;
	public bool[]										m_bUnLoads;
	public bool[]										m_bAccess;									// 리소스 Manager에서 안쓰인지 부터 체크..
	/// <summary>
	/// Clone cache where display ID d is stored at index d - 1.
	/// </summary>
	protected ModelCloneData[]							m_pClones;
	public string										m_pStrFile;

	// 기본 종족.....
	protected string									strBasicModel;
	protected string									strFolder;

	public string										strTopBone;
	public string										strMiddleBone;
	public string										strBottomBone;

	protected Dictionary<eAniGroupType, AniGroupInfo>	AniGroupDic = new Dictionary<eAniGroupType, AniGroupInfo>();
	protected Dictionary<int/*DP*/, ModelDisplayInfo>	DisplayInfoDic = new Dictionary<int, ModelDisplayInfo>();

	/// <summary>
	/// Indexed by animation type. GenerateBasicModel replaces an entry with the loaded clip's
	/// actual name.
	/// </summary>
	public string[]										m_AniClipNames = new string[(int)eAniType.eAni_Max];			// Ani이름 다보관..
	/// <summary>
	/// Set when a clip for that animation type has been attached to the default model. It makes the
	/// Prepare and Generate loops skip that type.
	/// </summary>
	public bool[]										m_bIsAddAnis = new bool[(int)eAniType.eAni_Max];			// 추가되어있는가..

	// 모델의 디폴트형..
	protected GameObject								m_pDefaultModel = null;

	public int											m_iModelUseCount = 0;

	// 모델에 들어갈 Basic Ani인지..
	public bool											m_bBasicAniLoad = true;

	/// <summary>
	/// Child element order matters only for duplicates. A later Folder, Model or bone value
	/// overwrites an earlier one, while a repeated AniGroup name or Part ID is ignored.
	/// </summary>
	public void Load( XmlNode NodeElement )
	{
		if ( NodeElement == null )
			return;

		for ( int i = 0; i < NodeElement.ChildNodes.Count; i++ )
		{
			if ( NodeElement.ChildNodes[i].Name == "Folder" )
			{
				SetFolder(NodeElement.ChildNodes[i].InnerText );
			}
			if ( NodeElement.ChildNodes[i].Name == "Model" )
			{
				SetBasicModel( NodeElement.ChildNodes[i].InnerText );
			}

			if ( NodeElement.ChildNodes[i].Name == "TopBone" )
			{
				strTopBone = NodeElement.ChildNodes[i].InnerText;
			}

			if ( NodeElement.ChildNodes[i].Name == "MiddleBone" )
			{
				strMiddleBone = NodeElement.ChildNodes[i].InnerText;
			}

			if ( NodeElement.ChildNodes[i].Name == "BottomBone" )
			{
				strBottomBone = NodeElement.ChildNodes[i].InnerText;
			}

			if ( NodeElement.ChildNodes[i].Name == "AniGroup" )
			{
				XmlElement AniGroup = (XmlElement)NodeElement.ChildNodes[i];

				if ( AniGroup.HasAttribute("Name") == true )
				{
					LoadAniGroup( AniGroup.GetAttribute("Name"), NodeElement.ChildNodes[i].ChildNodes );
				}
			}

			if ( NodeElement.ChildNodes[i].Name == "Part" )
			{
				XmlElement DPNode = (XmlElement)NodeElement.ChildNodes[i];

				if ( DPNode.HasAttribute("ID") == true )
				{
					int iTypeValue;
					// A Part whose ID is not an integer is skipped entirely, so its meshes,
					// weapons and effects are never read.
					if ( int.TryParse( DPNode.GetAttribute("ID"), out iTypeValue ) == false )
						continue;

					ModelDisplayInfo pInfo = AddModelDisplayInfo( iTypeValue );
					// A duplicate ID yields null here, so only the first Part with that ID is
					// kept.
					if ( pInfo == null )
						continue;

					// Scale is applied after the children are read, and an unparsable Scale leaves
					// the default of 1.
					pInfo.Load( iTypeValue, NodeElement.ChildNodes[i].ChildNodes );

					float fScale;
					if ( DPNode.HasAttribute("Scale") == true )
					{
						if ( float.TryParse( DPNode.GetAttribute("Scale"), out fScale ) == true )
						{
							pInfo.SetScale( fScale );
						}
					}
				}
			}
		}

		// The array sizes come from the largest display ID, starting from 0. For example, IDs 1
		// and 3 give bundle arrays of length 6, so slot 3 + 2 = 5 fits. They also give three clone
		// slots for IDs 1 to 3.
		int iLargeTypeValue = 0;
		foreach ( int iTypeValue in DisplayInfoDic.Keys )
		{
			if ( iTypeValue > iLargeTypeValue )
				iLargeTypeValue = iTypeValue;
		}

		if ( DataManager.bLoadAssetBundle == true )
		{
			m_bUnLoads = new bool[ iLargeTypeValue + 3 ];
			m_bAccess = new bool[ iLargeTypeValue + 3 ];
			m_pAssetObjs = new ModelAssetData[iLargeTypeValue + 3];
		}
		// With no Part entries the length is 0, so every clone call falls outside the range.
		m_pClones = new ModelCloneData[ iLargeTypeValue ];
	}

	/// <summary>
	/// Builds the clone for a display ID only once. A call for an ID that already has a clone, or
	/// that falls outside 1..length, does nothing.
	/// </summary>
	public void MakeCloneData(GameObject pObj, int iDisplayID, Dictionary<eModelPartType, PartInfo> ModelDic, Dictionary<eWeaponType, WeaponPartInfo> WeaponDic)
	{
		if ( pObj == null || ModelDic == null || WeaponDic == null || m_pClones == null )
			return;

		iDisplayID -= 1;
		if ( iDisplayID < 0 || iDisplayID >= m_pClones.Length || m_pClones[iDisplayID] != null )
			return;

		m_pClones[iDisplayID] = new ModelCloneData();
		m_pClones[iDisplayID].m_pDraw = GameObject.Instantiate(pObj);
		m_pClones[iDisplayID].m_pDraw.SetActive(false);
		m_pClones[iDisplayID].m_pDraw.name = "Clone_" + m_pStrFile + "_" + ( iDisplayID + 1 );

		// Each part record is copied into a new PartInfo, so later changes to the copies do not
		// alter the caller's dictionary entries. The field values are taken as they are.
		foreach ( PartInfo pValue in ModelDic.Values )
		{
			PartInfo pClones = new PartInfo();
			pClones.m_ePartType		= pValue.m_ePartType;
			pClones.m_ModelName		= pValue.m_ModelName;
			pClones.m_pLinkData		= pValue.m_pLinkData;
			pClones.m_OriginShader	= pValue.m_OriginShader;

			m_pClones[iDisplayID].m_ModelDic.Add( pClones.m_ePartType, pClones );
		}

		foreach ( WeaponPartInfo pValue in WeaponDic.Values )
		{
			WeaponPartInfo pClones = new WeaponPartInfo();
			pClones.m_eWeaponType = pValue.m_eWeaponType;
			pClones.m_OriginShader = pValue.m_OriginShader;
			pClones.m_pLinkData = pValue.m_pLinkData;
			pClones.m_fScale = pValue.m_fScale;
			pClones.m_AttachBiped = pValue.m_AttachBiped;
			pClones.m_ModelName = pValue.m_ModelName;

			m_pClones[iDisplayID].m_WeaponDic.Add(pClones.m_eWeaponType, pClones);
		}
	}

	/// <summary>
	/// Expects Load to have run so that m_pClones exists. Returns null for an ID with no clone or
	/// one out of range.
	/// </summary>
	public ModelCloneData GetCloneData(int iDisplayID)
	{
		iDisplayID -= 1;
		if ( iDisplayID < 0 || iDisplayID >= m_pClones.Length || m_pClones[iDisplayID] == null )
			return null;

		return m_pClones[iDisplayID];
	}

	/// <summary>
	/// Destroys every clone object and empties its slot, so MakeCloneData can build it again.
	/// </summary>
	public void RemoveCloneData()
	{
		if ( m_pClones == null )
			return;

		for ( int i = 0; i < m_pClones.Length; i++ )
		{
			if ( m_pClones[i] == null )
				continue;

			if ( m_pClones[i].m_pDraw != null )
			{
				UnityEngine.Object.Destroy(m_pClones[i].m_pDraw);
			}

			m_pClones[i].m_ModelDic.Clear();
			m_pClones[i].m_WeaponDic.Clear();

			m_pClones[i] = null;
		}
	}

	// Ani이름들 읽기..
	protected void LoadAniGroup( string strAniGroup, XmlNodeList NodeList )
	{
		if ( NodeList == null )
			return;

		eAniGroupType eGroup = ModelManager.GetAniGroupTypeFromStr( strAniGroup );
		AniGroupInfo pInfo = AddAniGroup( eGroup );

		if ( pInfo == null )
			return;

		for ( int i = 0; i < NodeList.Count; i++ )
		{
			if ( NodeList[i].Name != "Ani" )
				continue;
			
			XmlElement AniElement = (XmlElement)NodeList[i];
			if ( AniElement.HasAttribute("Name") == false )
				continue;

			eAniType eType = ModelManager.GetAniTypeFromStr(AniElement.GetAttribute("Name"));
			if ( eType == eAniType.eAni_Max )
				continue;

			pInfo.SetAni(eType, AniElement.InnerText);

			// 클립만 보관해두길.... -ㅅ-
			m_AniClipNames[(int)eType] = AniElement.InnerText;
		}
	}

	// 각ANI들의 파일..
	public string GetAni( eAniGroupType eGroup, eAniType eType )
	{
		AniGroupInfo pInfo = GetAniGroup( eGroup );
		if ( pInfo == null )
		{
			return string.Empty;
		}
		return pInfo.GetAni( eType );
	}

	// 그룹으로 부터 가져온다..
	public AniGroupInfo GetAniGroup( eAniGroupType eGroup )
	{
		if ( eGroup < 0 || eGroup >= eAniGroupType.eAniGroup_Max )
			return null;

		AniGroupInfo pInfo;
		if ( AniGroupDic.TryGetValue(eGroup, out pInfo) == false )
		{
			return null;
		}

		return pInfo;
	}

	/// <summary>
	/// Returns null for an out-of-range group or one already added, so callers treat null as "not
	/// created".
	/// </summary>
	public AniGroupInfo AddAniGroup( eAniGroupType eGroup )
	{
		if ( eGroup < 0 || eGroup >= eAniGroupType.eAniGroup_Max )
			return null;

		// 그룹이 있으면 실패..
		AniGroupInfo pGroup = GetAniGroup( eGroup );
		if ( pGroup != null )
			return null;
		// 만들어서 넣어준다..
		AniGroupInfo pInfo = new AniGroupInfo();
		AniGroupDic.Add( eGroup, pInfo );
		return pInfo;
	}

	// Display정보 리턴..
	public int GetModelDisplayCount()
	{
		return DisplayInfoDic.Count;
	}

	/// <summary>
	/// Returns the key at position iCount in the dictionary's enumeration, or -1 past the end. Use
	/// it with GetModelDisplayCount to walk all display IDs.
	/// </summary>
	public int GetModelDisplayID( int iCount )
	{
		int iIndex = 0;
		foreach ( int iID in DisplayInfoDic.Keys )
		{
			if ( iIndex == iCount )
				return iID;

			iIndex++;
		}
		return -1;
	}

	public ModelDisplayInfo GetModelDisplayInfo( int iType )
	{
		ModelDisplayInfo pInfo;
		if ( DisplayInfoDic.TryGetValue( iType, out pInfo ) == false )
		{
			return null;
		}
		return pInfo;
	}

	/// <summary>
	/// Returns null when the ID already exists instead of handing back the existing info.
	/// </summary>
	public ModelDisplayInfo AddModelDisplayInfo( int iType )
	{
		ModelDisplayInfo pInfo = GetModelDisplayInfo( iType );
		if ( pInfo != null )
			return null;

		pInfo = new ModelDisplayInfo();
		DisplayInfoDic.Add(iType, pInfo);
		
		return pInfo;
	}

	public void RemoveModelDisplayInfo( int iType )
	{
		ModelDisplayInfo pInfo;
		if ( DisplayInfoDic.TryGetValue( iType, out pInfo ) == true )
		{
			DisplayInfoDic.Remove(iType);
		}
	}

	public string GetFolder()
	{
		return strFolder;
	}

	public void SetFolder( string Folder )
	{
		strFolder = Folder;
	}

	public string GetBasicModel()
	{
		return strBasicModel;
	}

	public void SetBasicModel( string BasicModel )
	{
		strBasicModel = BasicModel;
	}

	/// <summary>
	/// Requests every mesh part and both weapons of one display variant at slot iDisplayID + 2, so
	/// display 1 loads into slot 3. Unknown IDs do nothing.
	/// </summary>
	public void PrepareLoadData( int iDisplayID )
	{
		ModelManager pModelManager = ModelManager.Instance();
		if ( pModelManager == null )
			return;

		ModelDisplayInfo pInfo = GetModelDisplayInfo( iDisplayID );
		if ( pInfo == null )
			return;

		ModelLoadData pBiped = null;

		for ( int i = 0; i < ( int )eModelPartType.eModelPart_Max; i++ )
		{
			string strPart = pInfo.GetPart((eModelPartType)i);
			if ( strPart != null )
			{
				pModelManager.GetModelData( strPart, strFolder, eLoadType.eLoadModel, false, this, ( iDisplayID + 2 ) );
			}
			else if ( i == 0 )
			{
				pBiped = pModelManager.GetModelData( strBasicModel, strFolder, eLoadType.eLoadBiped, false, this, 0 );
			}
		}

		WeaponInfo pWeapon = pInfo.GetWeaponInfo(true);
		if ( pWeapon != null )
		{
			pModelManager.GetModelData( pWeapon.strFile, strFolder, eLoadType.eLoadWeapon, false, this, ( iDisplayID + 2 ) );
		}

		pWeapon = pInfo.GetWeaponInfo(false);
		if ( pWeapon != null )
		{
			pModelManager.GetModelData( pWeapon.strFile, strFolder, eLoadType.eLoadWeapon, false, this, ( iDisplayID + 2 ) );
		}
	}

	/// <summary>
	/// Requests only the DeathWait1 and Back_Step clips, always in slot 0, skipping clips already
	/// attached or with no name. Names are lowercased before the request.
	/// </summary>
	public void PrepareBasicAniLoad()
	{
		ModelManager pModelManager = ModelManager.Instance();

		int iAssetIDX = 0;
		for ( int i = 0; i < (int)eAniType.eAni_Max; i++ )
		{
			switch ( i )
			{
				case (int)eAniType.eAni_DeathWait1:
				case (int)eAniType.eAni_Back_Step:
					break;
				default:
					continue;
			} 

			if ( m_bIsAddAnis[i] == true )
				continue;

			if ( String.IsNullOrEmpty(m_AniClipNames[i]) == true )
				continue;

			ModelManager.Instance().GetModelData(m_AniClipNames[i].ToLower(), strFolder, eLoadType.eLoadAni, false, this, iAssetIDX);
		}
	}

	/// <summary>
	/// Records which animation set this model uses, then requests the matching clips. DeathWait1
	/// and Back_Step always go to slot 0. Other types load only when ModelManager.IsBasicAni agrees
	/// with the flag, into slot 1 for basic and slot 2 otherwise.
	/// </summary>
	public void PrepareLoadAniData( bool bLoadBasicModel = false )
	{
		// 어떤모델이냐에 따라, Asset이 갈려야 한다..
		m_bBasicAniLoad = bLoadBasicModel;

		int iAssetIDX = 0;
		ModelManager pModelManager = ModelManager.Instance();

		for ( int i = 0; i < (int)eAniType.eAni_Max; i++ )
		{
			if ( i == (int)eAniType.eAni_DeathWait1 || i == (int)eAniType.eAni_Back_Step )
			{
				iAssetIDX = 0;
			}
			else
			{
				// For example, with bLoadBasicModel false, a type that IsBasicAni reports as basic
				// is skipped.
				if ( m_bBasicAniLoad != pModelManager.IsBasicAni(i) )
					continue;
				
				if ( m_bBasicAniLoad == true )
					iAssetIDX = 1;
				else
					iAssetIDX = 2;
			}
			
			if ( m_bIsAddAnis[i] == true )
				continue;

			if ( String.IsNullOrEmpty(m_AniClipNames[i]) == true )
				continue;

			ModelManager.Instance().GetModelData(m_AniClipNames[i].ToLower(), strFolder, eLoadType.eLoadAni, false, this, iAssetIDX);
		}
	}

	/// <summary>
	/// Preloads the effects, sounds and skill cameras referenced by animation events, using the
	/// same type filter as PrepareLoadAniData. It does nothing for an unknown display ID.
	/// </summary>
	public void PrepareDataDefAni( int iDisplayID )
	{
		ModelDisplayInfo pInfo = GetModelDisplayInfo( iDisplayID );
		if ( pInfo == null )
			return;

		ModelManager pModelManager = ModelManager.Instance();
		SoundManager pSound = SoundManager.Instance();
		EffectManager pEffect = EffectManager.Instance();

		for ( int i = 0; i < (int)eAniType.eAni_Max; i++ )
		{
			if ( i == (int)eAniType.eAni_DeathWait1 || i == (int)eAniType.eAni_Back_Step )
			{
			}
			else if ( m_bBasicAniLoad != pModelManager.IsBasicAni(i) )
			{
				continue;
			}
			
			AniEventInfo pCutInfo = AniEventManager.Instance().GetEvent(this, GameModelDraw.PlayAniNames[i]);
			if ( pCutInfo == null )
				continue;

			for ( int j = 0; j < pCutInfo.GetEventCount(); j++ )
			{
				EventParam	pAni = pCutInfo.GetEventAni( j );
				if ( pAni == null )
					continue;

				if ( pAni.m_eEventType == eAniEventType.eEvent_Effect )
				{
					// 이팩트 판단..
					if ( pInfo == null )
					{
						pEffect.GetEffectData( pAni.m_StrParam );
					}
					else
					{
						// The display's effect table can remap an event's effect ID. When it has
						// no entry, the event's own parameter is loaded as the effect name.
						string strEffect = pInfo.Geteffect( pAni.m_StrParam );
						if ( String.IsNullOrEmpty( strEffect ) == true )
						{
							strEffect = pAni.m_StrParam;
						}
						pEffect.GetEffectData( strEffect );
					}
				}
				else if ( pAni.m_eEventType == eAniEventType.eEvent_Sound )
				{
					SoundManager pSoundManager = SoundManager.Instance();
					pSoundManager.GetSound( pAni.m_StrParam );
				}
                else if (pAni.m_eEventType == eAniEventType.eEvent_SummonSkillBack && String.IsNullOrEmpty(pAni.m_StrParam) == false)
                {
                    // T카메라 값 가져오기
                    ModelManager.Instance().GetSkillCameraLoad(pAni.m_StrParam, false);
                    // The same camera name is requested with both false and true.
                    ModelManager.Instance().GetSkillCameraLoad(pAni.m_StrParam, true);
                }
			}
		}
	}

	// 기본모델 리턴..
	public GameObject GetBasicObj()
	{
		return m_pDefaultModel;
	}

	/// <summary>
	/// Builds the default model on the first call, then attaches loaded clips whose slot equals
	/// iValue. DeathWait1 and Back_Step are handled regardless of iValue.
	/// </summary>
	public void GenerateBasicModel( GameObject pBiped, int iValue )
	{
		if ( pBiped == null )
			return;

		if ( m_pDefaultModel == null )
		{
			// Created once and kept across scene loads. Later calls reuse it and only add clips.
			m_pDefaultModel = GameObject.Instantiate( pBiped, UnityEngine.Vector3.one, UnityEngine.Quaternion.Euler( UnityEngine.Vector3.zero ) ) as GameObject;
			m_pDefaultModel.name = "Def_" + GetFolder();
			UnityEngine.Object.DontDestroyOnLoad( m_pDefaultModel );

			// 애니메이션이 없을때를 대비... (Trigger가 바로 실행이 되므로.. ( MonoBehavior.Start())
			if ( m_pDefaultModel.GetComponent("Animation") == null )
				m_pDefaultModel.AddComponent(typeof(Animation));
		}

		ModelLoadData pData;
		string strFolder = GetFolder();

		int iAssetIDX = 0;
		ModelManager pModelManager = ModelManager.Instance();

		Animation pAnimation = m_pDefaultModel.GetComponent<Animation>();

		for ( int i = 0; i < (int)eAniType.eAni_Max; i++ )
		{
			if ( i == (int)eAniType.eAni_DeathWait1 || i == (int)eAniType.eAni_Back_Step )
			{
				iAssetIDX = 0;
			}
			else
			{
				if ( m_bBasicAniLoad != pModelManager.IsBasicAni(i) )
					continue;

				if ( m_bBasicAniLoad == true )
					iAssetIDX = 1;
				else
					iAssetIDX = 2;

				// For example, with m_bBasicAniLoad true and iValue 2, only DeathWait1 and
				// Back_Step can be attached.
				if ( iAssetIDX != iValue )
					continue; 
			}

			if ( m_bIsAddAnis[i] == true )
				continue;

			if ( String.IsNullOrEmpty( m_AniClipNames[ i ] ) == true )
				continue;

			pData = ModelManager.Instance().GetModelData(
				m_AniClipNames[i].ToLower(),
				strFolder,
				eLoadType.eLoadAni,
				true,
				this,
				iAssetIDX);

			// Clips that are not loaded yet are left unmarked, so a later call can attach them.
			if ( pData == null || pData.IsLoadLinkObj() == false )
				continue;

			AnimationClip pAniClip = pData.GetLinkAnimClip();

			// The table switches to the clip's actual name, which is also the name the clip is
			// added under.
			m_AniClipNames[i] = pAniClip.name;
			if ( pAnimation != null && pAnimation.GetClip(pAniClip.name) == null )
				pAnimation.AddClip(pAniClip, pAniClip.name);
			m_bIsAddAnis[i] = true;
		}

		// The default model stays inactive and serves as a source object rather than something
		// drawn directly.
		m_pDefaultModel.SetActive( false );
	}

	/// <summary>
	/// Destroys the default model and clears every attached flag, so the next GenerateBasicModel
	/// rebuilds it and attaches clips again. m_bBasicAniLoad goes back to true, and m_AniClipNames
	/// keeps its current values.
	/// </summary>
	public void RemoveDefaultModel()
	{
		if ( m_pDefaultModel != null )
		{
			UnityEngine.Object.DestroyObject( m_pDefaultModel );
			m_pDefaultModel = null;
		}

		for ( int i = 0; i < (int)eAniType.eAni_Max; i++ )
		{
			m_bIsAddAnis[i] = false;
		}

		m_bBasicAniLoad = true;
	}
};

/// <summary>
/// Holds a shader name, a colour, start and end bias values and a time value as public fields, with
/// no behaviour of its own.
/// </summary>
public class ChangeShaderInfo
{
	public string   ChangeShaderName;
	public Color	ChangeColor;
	public float	fStartBias;
	public float	fEndBias;
	public float	fChangetime;
}
