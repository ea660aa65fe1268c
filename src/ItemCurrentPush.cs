/*
 * Tracks a press-and-hold on one UI object so that holding it can fire repeated actions and the
 * click that follows can be ignored. OnPress records the object and the pointer position. After
 * that, a per-frame Update returns true once 0.5 seconds of frame time have built up and then
 * every 0.1 seconds, counting each repeat. OnClick returns false once any repeat has fired.
 */
using UnityEngine;

class ItemCurrentPush
{
    const float PRESSGAPTIMEDEFAULT = 0.5f;
    private float m_fPressCurrentTime = 0.0f;
    private float m_fPressGapTime = PRESSGAPTIMEDEFAULT;

    private Vector3 m_pPressPosition = new Vector3();

    private GameObject m_pPressIcon = null;

    /// <summary>
    /// Number of repeats since the last OnPress. InitPressSlot and OnRelease leave it alone, so a
    /// click arriving after a held release still sees it and is refused.
    /// </summary>
    private int m_iPressGapCount = 0;

    public GameObject GetPressIcon() { return m_pPressIcon; }

    public void InitPressSlot()
    {
        m_pPressIcon = null;
        m_fPressGapTime = PRESSGAPTIMEDEFAULT;
        m_fPressCurrentTime = 0.0f;
    }

    // 현재 눌러진 대상과 다른 대상이 호출될 경우
    public void OnMouseOver(GameObject gs)
    {
        if (m_pPressIcon == null)
            return;

        if (gs != m_pPressIcon)
        {
            InitPressSlot();
            m_iPressGapCount = 0;
        }
    }

    // 단일 클릭 무력화 확인
    public bool OnClick(GameObject gs)
    {
        if (m_iPressGapCount > 0)
        {
            return false;
        }
        return true;
    }

    // Press 인터페이스
    public void OnPress(GameObject gs)
    {
        InitPressSlot();
        m_iPressGapCount = 0;

        m_pPressIcon = gs;
        m_pPressPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);
    }

    // Release 인터페이스
    public void OnRelease()
    {
        InitPressSlot();
    }

    public bool IsCurrentPush()
    {
        if (m_pPressIcon == null)
            return false;

        // Moving the pointer more than 15 pixels from where the press began cancels the hold.
        if (Vector3.Distance(Input.mousePosition, m_pPressPosition) > 15.0f)
        {
            InitPressSlot();
            return false;
        }

        return true;
    }

    public bool Update()
    {
        if (m_pPressIcon == null)
            return false;

        // The time check comes before the time is added, so the first repeat fires on the frame
        // after 0.5 seconds have accumulated.
        if (m_fPressCurrentTime >= m_fPressGapTime)
        {
            m_fPressCurrentTime = 0.0f;
            m_fPressGapTime = 0.1f;
            m_iPressGapCount++;
            return true;
        }
        else
        {
            m_fPressCurrentTime += Time.deltaTime;
            return false;
        }
    }
}
