/*
 * Describes loadable resources and reports load completion through a scene singleton. CResInfo
 * carries an index, a path and the loaded Unity object, and each subclass adds the fields of one
 * resource kind: image, sound, hero, weapon or skill camera. Awake stores the component in
 * s_Instance, and IsLoadComplete reads through that field, so Awake must run before IsLoadComplete
 * is called.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;
using LitJson;

public enum eSoundType
{
    SE,
    BGM,
    NPC,
    CV,
    ADD,
}

public class CResInfo
{
    public int m_iIndex;
    public string m_szPath;
    public UnityEngine.Object	m_Res;
}

public class CResImageInfo
    : CResInfo
{
    public int m_iRequireIndex;
}

public class CResSoundInfo
    : CResInfo
{
    public eSoundType m_Type;
    public string m_szRequire;
    public float m_fVolume;
    public bool m_bLoopFlag;
}

public class CResHeroInfo
    : CResInfo
{
    public string[] m_szAni;
    public int m_Animationindex;
    public bool m_bRightHandFlag;
    public bool m_bLeftHandFlag;
    public bool m_bFaceFlag;
    public bool m_bHairFlag;
    public bool m_bBodyFlag;
    public bool m_bHandFlag;
    public bool m_bShoulderFlag;

    public Texture RightWeaponTex;
    public Texture RightWeaponMaskTex;
    public Texture LeftWeaponTex;
    public Texture LeftWeaponMaskTex;
    public Texture FaceTex;
    public Texture FaceMaskTex;
    public Texture HairTex;
    public Texture HairMaskTex;
    public Texture BodyTex;
    public Texture BodyMaskTex;
    public Texture HandTex;
    public Texture HandMaskTex;
    public Texture ShoulderTex;
    public Texture ShoulderMaskTex;
}

public class CResWeaponInfo
    : CResInfo
{
    public bool m_bEffectFlag;
    public int m_iRequireIndex;
    public int m_iEftIndex;
    public int m_iTrailIndex;
}    

public class CResSkillCameraInfo
    : CResInfo
{
    public int m_iType;
	public int	m_iAniIndex;
	public int	m_iCameraCount;
	public CResSkillCameraPartInfo[]	m_pSkillCameraPart;
}

public class CResSkillCameraPartInfo
{
	public int		m_iEffectIndex;
	public int		m_iActionIndex;
	public int		m_iSoundIndex;
	public float	m_fStartFrame;
	public float	m_fEndFrame;

	public CKeyframe	m_kCameraPosition;
	public CKeyframe	m_kCameraRotation;
	public CKeyframe	m_kCameraFOV;
}

public class ResourceManager 
    : MonoBehaviour
{
    public CResSoundInfo        m_ComnSound;
    /// <summary>
    /// Holds the descriptor whose load has completed. IsLoadComplete matches against it by
    /// reference and then clears it, so each completion is reported once.
    /// </summary>
    private CResInfo            m_CheckEndInfo;

    /// <summary>
    /// Stays null until a ResourceManager has run Awake; a later instance that runs Awake replaces
    /// it.
    /// </summary>
    public static ResourceManager s_Instance = null;
    void Awake()
    {
        s_Instance = this;
    }
    public static void Load(eLoadType _type, CResInfo _Info, int _iIndex
        , int _iIndex2, int _iIndex3, eSoundType _type2, bool _IsGold = false)
    {
    }
    /// <summary>
    /// On a reference match it clears m_CheckEndInfo and the shared sound's m_Res, so a second call
    /// with the same descriptor returns false. While the slot is empty, passing null also matches
    /// and returns true.
    /// </summary>
    public static bool IsLoadComplete(CResInfo _Info)
    {
        if( s_Instance.m_CheckEndInfo == _Info)
        {
            s_Instance.m_CheckEndInfo = null;
            s_Instance.m_ComnSound.m_Res = null;
            return true;
        }
        else
        {
            return false;
        }
    }
}
