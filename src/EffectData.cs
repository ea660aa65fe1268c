using UnityEngine;
using System.Collections.Generic;

//! 파티클이펙트정보
public class EffectData
{
    //! 로컬 데이터 번호
    public int m_iLocal = 0;

    //! 이펙트 파일경로
    public string m_StrFile = string.Empty;

    //! 이펙트 데이터
    public GameObject m_pEffectData;

    //! 로드완료
    public bool m_bLoad = false;

    public bool m_bAccess = false;

    public string m_EffectFileName = string.Empty;

};


public class SkillHitEventInfo
{
    public int iEventID;
    public int iMaxCount;
    public float fAfterTime;
};

//! 이펙트요소
public class EffectElement
{
    //! 링크 이펙트
    public bool m_bLinfEffect = false;

    //! link 목표 위치
    public Transform m_pRefTransForm;

    //! link 목표로부터의 오프셋
    public Vector3 m_vRefOffset;

    //! pParticleSystemCtrl.RefParticle[].m_particle            EffectLink 게임오브젝트
    public GameObject m_pEffectLink = null;

    //! 링크된 파티클이 명령을 수행하였는가?
    //! pParticleSystemCtrl.RefParticle[].m_bCreate                이펙트가 진행중인지 여부.
    public bool m_bCreate = false;

    //! 이펙트 링크주소
    public EffectData m_pLinkData = null;

    //! 포지션
    public Vector3 m_vPos = Vector3.zero;

    //! 회전
    public Vector3 m_vRot = Vector3.zero;

    //! 크기
    public float m_fScale;
};




/// <summary>
/// The list is created with the object, so it starts empty rather than null.
/// </summary>
public class ProjectileBezierCurveElement
{
    public List<Vector3> m_CurveList = new List<Vector3>();
};

public class TrailElement
{
    public string strID;
    public string strPath;
    public float fR;
    public float fG;
    public float fB;
    public float fA;
};
