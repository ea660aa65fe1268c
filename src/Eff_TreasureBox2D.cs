/*
 * Animates one chest reward icon in the UI, held in a GameTreasureBox_Item slot, after SetActive
 * starts it. State 0 raises the item 40 units over 0.5 s. State 1 moves it over 0.3 s along a
 * quadratic Bezier curve to (960, -37), with its control point straight above the start at y = 0,
 * while the panel shrinks. State 2 hides the item, marks the slot unused, plays a reward effect
 * and asks DropItemUI to remove the slot. The depth value fdepth_z is static and shared by every
 * instance.
 */
using System;
using UnityEngine;

public class Eff_TreasureBox2D : MonoBehaviour {
    private GameTreasureBox_Item m_pGameTBox;
    public UnityEngine.Vector3 vStartPos;

    private int m_nState;
    private float m_fTotalTime;
    public int m_nItemCnt, m_nItemId = -1;

    // Use this for initialization
    void Start () {
		
	}

    // Update is called once per frame
    static float fdepth_z = 0;

    void Update () {
        float dTime = Time.deltaTime;
        switch (m_nState)
        {
            case 0:
                {
                    float idleTime = 0.5f;

                    // The current local position is read so that x and z are kept; only y is
                    // replaced below.
                    Vector3 pTargetScreenPoint = m_pGameTBox.pItemObj.transform.localPosition;

                    m_fTotalTime += dTime;
                    if (m_fTotalTime >= idleTime)
                    {
                        m_fTotalTime = idleTime;
                    }
					// The offset grows linearly from 0 to 40 as the clamped time reaches 0.5 s.
					float drop_rate = 40.0f * (float)((m_fTotalTime) / idleTime);
                    pTargetScreenPoint.y = vStartPos.y + drop_rate;
                    m_pGameTBox.pItemObj.transform.localPosition = pTargetScreenPoint;

                    if (m_fTotalTime >= idleTime)
                    {
                        // The end of the rise becomes the start of the curve, and the timer is
                        // reset for state 1.
                        vStartPos = pTargetScreenPoint;
                        m_fTotalTime = 0f;
                        m_nState++;
                    }
                }
                break;
            case 1:
                {
                    float idleTime = 0.3f;

					Vector3 vCurPt = vStartPos;

					Vector3 vSinePt, vEndPt;

					vEndPt = new Vector3(960f, -37f, 0f);

                    float randNum = UnityEngine.Random.Range(0, 2);
                    randNum = 1f;
                    if (randNum == 0)
                    {
                        vSinePt = new Vector3(0, vCurPt.y, vStartPos.z); //Y도착할 곳에 맞추어 X를 0으로
                    }
                    else
                    {
                        // The control point sits above the start at the top edge, y = 0, so the
                        // path first heads upward and then bends toward the end point.
                        vSinePt = new Vector3(vCurPt.x, 0, vStartPos.z);
                    }

                    float fTimeRate = 0f;
                    m_fTotalTime += dTime;
                    fTimeRate = m_fTotalTime / idleTime;
                    if (fTimeRate >= 1)
                        fTimeRate = 1;
                    //베지어 곡선
                    Vector3 vbezierPt = (1 - fTimeRate) * (1 - fTimeRate) * vCurPt
                                      + 2 * (fTimeRate) * (1 - fTimeRate) * vSinePt
                                      + fTimeRate * fTimeRate * vEndPt;
                    // The panel's x and y scale go from 1 down to 0.3 as the curve completes.
                    m_pGameTBox.pPanel.transform.localScale = new Vector3(1f - 0.7f * fTimeRate, 1f - 0.7f * fTimeRate, 1);
                    m_pGameTBox.pItemObj.transform.localPosition = vbezierPt;

                    if (fTimeRate >= 1)
                    {
                        m_nState++;
                    }
                }
                break;
            case 2:
                {
                    // State 2 has no exit, so this block runs again on every frame that Update is
                    // called in it.
                    m_pGameTBox.pItemObj.SetActive(false);
                    m_pGameTBox.bUse = false;

                    UI2DEffect pCreate2DEffect = UIManager.Instance().Create2DEffect("FxRewardTopChest");
                    GameUI pUI = UIManager.Instance().GetUI("GameUI") as GameUI;
                    UIManager.Instance().SetUI2DEffectPos(pCreate2DEffect, new Vector3(pUI.GetParentUI().transform.localPosition.x + UIManager.Get2DEffectPosX((-640)), pUI.GetParentUI().transform.localPosition.y + UIManager.Get2DEffectPosY((-360)), 1));
                    
                    DropItemUI pd = UIManager.Instance().GetUI("DropItemUI") as DropItemUI;
                    if (pd != null)
                    {
                        pd.DelTresureBox_Item(m_pGameTBox);
                    }
                }
                break;
        }
    }

    public void SetActive(GameTreasureBox_Item pGameTBox, int nItemId, int nItemCnt)
    {
        m_nItemId = nItemId;
        m_nItemCnt = nItemCnt;
        m_pGameTBox = pGameTBox;
        /// <summary>
        /// 하나의 드랍템에 촤측에 드랍템 2개 이상씩 붙어 있으면 UI depth순 증가(10만은 배경화면 depth 0)
        /// 대신 보물상자 on off가 잦으면 depth가 계속 증가되어 언젠간 줄여줘야 함.
        /// </summary>
        #region
        m_pGameTBox.pItemObj.transform.localPosition = new Vector3(m_pGameTBox.pItemObj.transform.localPosition.x, m_pGameTBox.pItemObj.transform.localPosition.y, fdepth_z);
        // The item's z and the stored start position both take the shared fdepth_z, so state 0 and
        // state 1 keep that depth.
        vStartPos = m_pGameTBox.pItemObj.transform.localPosition;
        vStartPos.z = fdepth_z;

        fdepth_z -= 0.1f;
        if (fdepth_z < 100)
            fdepth_z = 0;
        #endregion

        m_nState = 0;
        m_fTotalTime = 0f;

        // The slot is marked in use here and cleared in state 2.
        m_pGameTBox.bUse = true;
        m_pGameTBox.pItemObj.SetActive(true);
    }
}
