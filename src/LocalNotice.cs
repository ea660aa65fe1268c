using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;

/// <summary>
/// 로컬 푸시 데이터
/// </summary>
public struct LocalNoticeData
{
    /// <summary>
    /// 푸시 메시지
    /// </summary>
    public string strMessage;

    /// <summary>
    /// 푸시 타이틀
    /// </summary>
    public string strTitle;

    /// <summary>
    /// 등록 키 (푸시 지속 시간)
    /// </summary>    
    public string strKey;

    /// <summary>
    /// Delay from the moment the app pauses, parsed with TimeSpan.Parse. Example: "01:30:00" is 90
    /// minutes. A malformed value throws while pausing.
    /// </summary>
    public string strTime;
}

/// <summary>
/// 로컬 푸시 관리 클래스
/// </summary>
public class LocalNotice : MonoBehaviour
{
    private static LocalNotice _instance = null;

    /// <summary>
    /// 로컬 푸시 데이터 리스트
    /// </summary>
    public List<LocalNoticeData> List
    {
        get
        {
            return _list;
        }
    }

    private List<LocalNoticeData> _list = new List<LocalNoticeData>();

    private void Awake()
    {
        // 싱글톤
        _instance = this;
    }

    public void AddInfluenceTree()
    {
    }

    /// <summary>
    /// Notifications are only scheduled on pause, never on resume. List order decides each
    /// notification's id.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            for (int i = 0; i < List.Count; ++i)
            {
                TimeSpan alaram = TimeSpan.Parse(List[i].strTime);
                // Ids start at 5, so entry i uses id i + 5. Example: the third entry uses "7".
                LocalNotification.SendNotification((i + 5).ToString(), alaram, List[i].strTitle, List[i].strMessage, new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
            }
        }
    }
}
