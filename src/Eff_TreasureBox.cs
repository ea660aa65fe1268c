/*
 * Runs one dropped reward object in the world, either a gold pile or an item box, once the owner
 * calls SetGoldObject (gold) or SetObject (item box). Update advances a state machine kept in
 * m_nMoveState. State 0 flies the object on a parabola to a random landing point. State 1 idles
 * until BoxOpen sets m_bOpen or 3 seconds pass. State 2 plays the open animation, sound and
 * effects. An item box is then handed to DropItemUI and destroyed, while gold goes on to state 3.
 * There SettingCursePoint flies the gold along a Bezier curve in UI coordinates, shrinking it,
 * then adds the gold to GameUI and destroys the object.
 */
using System;
using UnityEngine;

//보물상자 이펙트
public class Eff_TreasureBox : MonoBehaviour
{
    protected GameObject m_pOwnerModel; //보물상자 오브젝트
    private int m_nAniType;
    private Animation m_pAni;
    private float m_fIdleTime;
    private string[] pAniname;
    private float m_fDefaultSize = 1.0f;

    /// <summary>
    /// Animation names for item boxes, indexed by the E_GOLDEffectState value given to
    /// PlayAnimAction; SetObject uses them when SetGoldObject has not already filled pAniname.
    /// </summary>
    private string[] pBox_Aniname = { "treasurebox_ani_appearance", "treasurebox_ani_idle", "treasurebox_ani_open" };
    /// <summary>
    /// One row per gold tier; the row is picked by m_nItemType, which must be 0 to 4, and each
    /// column is again indexed by the E_GOLDEffectState value.
    /// </summary>
    private string[,] pGold_Aniname = { {"50000Gold_Ani_Appearance", "50000Gold_Ani_Idle", "50000Gold_Ani_Open" },
                                        { "20000Gold_Ani_Appearance", "20000Gold_Ani_Idle", "20000Gold_Ani_Open" },
                                        { "5000Gold_Ani_Appearance", "5000Gold_Ani_Idle", "5000Gold_Ani_Open" },
                                        { "50Gold_Ani_Appearance", "50Gold_Ani_Idle", "50Gold_Ani_Open" },
                                        { "10Gold_Ani_Appearance", "10Gold_Ani_Idle", "10Gold_Ani_Open" },};

    /// <summary>
    /// Together with m_fG this fixes the arc: SetObject sets the upward speed to 35*0.45/2 = 7.875,
    /// so y peaks about 0.89 above the start at 0.225 s and is back at the start height at 0.45 s.
    /// </summary>
    protected float m_fArriveTime = 0.45f; //포물선 운동할 총 시간.

    protected Vector3 m_vecMakePt, m_vecOpenPt;
    protected Vector3 m_vVelocity; //물체 속도
    protected int m_nMoveState; //0:포물선운동 1:대기상태(Idle) 2:오픈상태(Idle) 3:골드로 변경
    protected bool m_bOpen; //보물상자 오픈여부
    protected float m_fG = 35; //중력.

    /// <summary>
    /// m_nItemType stays -1 for an item box and holds the gold tier row for gold; much of the
    /// branching below keys on that -1.
    /// </summary>
    public int m_nItemType = -1, m_nItemId = -1, m_nItemCnt;
    private EffectElement m_pGold50000Light;

    protected float m_fTotalTime;
    protected float m_fDistance; //사인곡선을 계산하기위해, 포물선 운동으로 떨어질 x축 길이
    protected Vector3 m_vTagetPoint, m_vCoursePoint; //화면의 좌하단 gold아이템이 우하단 어디쯤 도착해야 하는지.
    protected GameScene m_pScene;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        switch (m_nMoveState)
        {
            case 0:
                {
                    // Time is clamped to m_fArriveTime, so the last frame of the flight lands
                    // exactly on the landing x and z, at the starting height.
                    float fIdleTime = m_fIdleTime + Time.deltaTime;
                    if (fIdleTime >= m_fArriveTime)
                        fIdleTime = m_fArriveTime;
                    float x = m_vecMakePt.x + (m_vVelocity.x * fIdleTime);
                    float y = m_vecMakePt.y + (m_vVelocity.y * fIdleTime) - (0.5f * m_fG * fIdleTime * fIdleTime);
                    float z = m_vecMakePt.z + (m_vVelocity.z * fIdleTime);

                    transform.position = new Vector3(x, y, z);

                    m_fIdleTime += Time.deltaTime;
                    if (m_fIdleTime >= m_fArriveTime)
                    {
                        // The timer is reset here because state 1 reuses it as its 3 second wait.
                        m_fIdleTime = 0;
                        m_nMoveState = 1;
                        if (m_nItemType == (int)E_Gold50000Type.E_Gold50000)
                        {
                            m_pGold50000Light = EffectManager.Instance().PlayEffect("50000GOLD_LIGHT", transform.position);
                        }
                        PlayAnimAction((int)E_GOLDEffectState.E_GEffectState_IDLE, true);
                    }
                }
                break;
            case 1:
                {
                    // This restarts the looping idle animation if a birth animation is current and
                    // has finished.
                    if (m_nAniType == (int)E_GOLDEffectState.E_GEffectState_BIRTH && !m_pAni.IsPlaying(pAniname[(int)E_GOLDEffectState.E_GEffectState_BIRTH]))
                    {
                        PlayAnimAction((int)E_GOLDEffectState.E_GEffectState_IDLE, true);
                    }

                    if (m_nAniType == (int)E_GOLDEffectState.E_GEffectState_IDLE)
                    {
                        m_fIdleTime += Time.deltaTime;
                        // The box opens by itself after 3 seconds of idle, even if the player
                        // never taps it; a tap made earlier, even during the flight, is acted on
                        // here too.
                        if (m_fIdleTime >= 3f)
                            m_bOpen = true;
                        
                        if (m_bOpen)
                            m_nMoveState = 2;
                    }
                }
                break;
            case 2:
                {
                    if (m_bOpen)
                    {
                        // The smallest tier (E_Gold10) has no open animation, and the check
                        // further down lets it pass on at once.
                        if (m_nItemType != (int)E_Gold50000Type.E_Gold10)
                            PlayAnimAction((int)E_GOLDEffectState.E_GEffectState_DEATH);

                        // Clearing the flag makes the sound, effect and UI hand-off run once,
                        // while this state keeps polling for the open animation to end.
                        m_bOpen = false;

						if (m_nItemType != -1)
                        {
                            if (m_nItemType != (int)E_Gold50000Type.E_Gold50000 && m_nItemType != (int)E_Gold50000Type.E_Gold10)
                            {
                                EffectManager.Instance().PlayEffect("GOLD_BOOM", transform.position);
                            }
                            SoundManager.Instance().PlayEffect("OPEN_DROPCOIN");
                        }
                        else
                        {
                            // An item box passes its model, item id and count to DropItemUI rather
                            // than flying off as gold.
                            DropItemUI pUI = UIManager.Instance().GetUI("DropItemUI") as DropItemUI;
                            if (pUI != null)
                            {
                                pUI.SetTresureBox_Item(m_pOwnerModel, m_nItemId, m_nItemCnt);
                            }
                            SoundManager.Instance().PlayEffect("OPEN_DROPBOX");
                        }
                    }
                    // The code moves on once the open animation has stopped, or at once for
                    // E_Gold10.
                    if (m_nItemType == (int)E_Gold50000Type.E_Gold10
                        || ( m_nAniType == (int)E_GOLDEffectState.E_GEffectState_DEATH && !m_pAni.IsPlaying(pAniname[(int)E_GOLDEffectState.E_GEffectState_DEATH])))
                    {
                        if (m_nItemType != -1)
                        {
                            PlayAnimAction((int)E_GOLDEffectState.E_GEffectState_IDLE, true);
                            m_nMoveState++;
                        }
                        else
                        {
                            // An item box ends here; only gold goes on to the state 3 flight.
                            DestroyObject(m_pOwnerModel);
                        }

                        // This zeroes the clock that SettingCursePoint accumulates, so its curve
                        // starts at t = 0.
                        m_fTotalTime = 0;
                    }
                }
                break;
            case 3:
                {
                    SettingCursePoint();
                    break;
                }
        }
    }

    /// <summary>
    /// Called every frame in state 3. Progress is m_fTotalTime / 0.5 s, clamped to 1. The start
    /// point is the landing point in UI space, the control point is straight above it at y = 0, and
    /// the end point is fixed. At fTimeRate 0.5 the result is 0.25*start + 0.5*control + 0.25*end.
    /// </summary>
    public void SettingCursePoint()
    {
        float idleTime = 0.5f;
		
        Vector3 vStartPt = D2DPoint(m_vecOpenPt);
        Vector3 vSinePt, vEndPt;
        if (m_nItemType == -1)
        {
            // End points are in the 1280x720 UI space that D2DPoint produces, where y = 0 is the
            // top edge and y grows more negative going down.
            vEndPt = new Vector3(960f, -37f, 0f);
        }
        else
        {
            vEndPt = new Vector3(1107, -39, 0f);
        }

        float randNum = UnityEngine.Random.Range(0, 2);
        randNum = 1f;
        if (randNum == 0)
        {
            vSinePt = new Vector3(0, vStartPt.y, 0); //Y도착할 곳에 맞추어 X를 0으로
        }
        else
        {
            vSinePt = new Vector3(vStartPt.x, 0, 0);
        }

        float fTimeRate = 0f;
        m_fTotalTime += Time.deltaTime;
        fTimeRate = m_fTotalTime / idleTime;
        if (fTimeRate >= 1)
            fTimeRate = 1;
        //베지어 곡선
        Vector3 vbezierPt = (1 - fTimeRate) * (1 - fTimeRate) * vStartPt
                          + 2 * (fTimeRate) * (1 - fTimeRate) * vSinePt
                          + fTimeRate * fTimeRate * vEndPt;
        Vector3 vTargetPt = vbezierPt;
        // The start's screen depth is kept, so ScreenToWorldPoint puts the object back at the same
        // distance from the camera.
        float z = vStartPt.z;

        // X and y shrink from m_fDefaultSize down to 30% of it; z goes from 0 up to 0.7 times it.
        transform.localScale = new Vector3(m_fDefaultSize - m_fDefaultSize*0.7f * fTimeRate, m_fDefaultSize - m_fDefaultSize*0.7f * fTimeRate, (m_fDefaultSize*0.7f * fTimeRate));
        transform.localPosition = D3DPoint(new Vector3(vTargetPt.x, vTargetPt.y, z));

        // On arrival the code adds m_nItemCnt gold, destroys the model, removes the extra light
        // effect and plays a reward effect placed from GameUI's parent offset by (-640, -360).
        if (fTimeRate >= 1)
        {
            GameUI pUI = UIManager.Instance().GetUI("GameUI") as GameUI;
            if (pUI != null)
            {
                pUI.AddInGameGold(m_nItemCnt);
            }
            DestroyObject(m_pOwnerModel);
            if (m_pGold50000Light != null)
            {
                EffectManager.Instance().DestroyEffect(m_pGold50000Light);
                m_pGold50000Light = null;
            }

			UI2DEffect pCreate2DEffect = UIManager.Instance().Create2DEffect("FxRewardTopGold");
			if (pCreate2DEffect != null && pUI != null)
			{
				UIManager.Instance().SetUI2DEffectPos(pCreate2DEffect, new Vector3(pUI.GetParentUI().transform.localPosition.x + UIManager.Get2DEffectPosX((-640)),
				pUI.GetParentUI().transform.localPosition.y + UIManager.Get2DEffectPosY((-360)), 1));
			}
			// State 4 has no case in Update, so nothing more runs.
			m_nMoveState++;
        }
    }

    //월드좌표계 -> 원점 좌상단 UI좌표계로 변환.
    public Vector3 D2DPoint(Vector3 pVec)
    {
        // Without a scene this returns the zero vector instead of converting.
        if (m_pScene == null)
            return Vector2.zero;

        Vector3 vScenePt = m_pScene.m_pMainCamera.WorldToScreenPoint(pVec);

        // The screen point is scaled to a 1280x720 reference and y is measured down from the top.
        // On a 1920x1080 screen, (960, 540) becomes x = 640 and y = -(1080-540)*(720/1080) = -360.
        float x_Rate = 1280f / Screen.width;
        float y_Rate = 720f / Screen.height;
        float x = vScenePt.x * x_Rate;
        float y = -(Screen.height - vScenePt.y) * y_Rate;

        return new Vector3(x, y, vScenePt.z);
    }

    //원점 좌상단 UI 좌표계 -> 월드 좌표계로 변환.
    public Vector3 D3DPoint(Vector3 pVec)
    {
        if (m_pScene == null)
            return Vector3.zero;

        // This is the inverse of D2DPoint: (640, -360) on a 1920x1080 screen gives screen x 960
        // and y = -540 + 1080 = 540; z passes through as the camera distance.
        float x_Rate = Screen.width / 1280f;
        float y_Rate = Screen.height / 720f;
        float x = pVec.x * x_Rate;
        float y = (pVec.y * y_Rate) + Screen.height;

        return m_pScene.m_pMainCamera.ScreenToWorldPoint(new Vector3(x, y, pVec.z));
    }

    public void BoxOpen()
    {
        // The guards below make opening happen once: there must be an enabled collider, the state
        // must be 0 or 1, and the box must not already be open. Disabling the collider then makes
        // later taps return early.
        BoxCollider pCollider = m_pOwnerModel.GetComponentInChildren<BoxCollider>();
        if (pCollider == null)
            return;

        if (pCollider.enabled == false)
            return;

        if (m_nMoveState >= 2)
            return;

        if (m_bOpen == true)
            return;

        m_bOpen = true;

        pCollider.enabled = false;
    }

    public GameObject GetOwnwerModel() { return m_pOwnerModel; }
    /// <summary>
    /// nItemType must be a gold tier from 0 to 4. pAniname is filled before SetObject so its
    /// box-name fallback is skipped. The E_Gold10 model is doubled before SetObject reads
    /// localScale.x, so its final shrink starts from 2.
    /// </summary>
    public void SetGoldObject(GameObject pOwnerModel, int nItemType, int nItemId, int nItemCnt)
    {
        m_nItemType = nItemType;

        pAniname = new string[3];
        for (int i = 0; i < 3; i++)
        {
            pAniname[i] = (pGold_Aniname[m_nItemType, i]);
        }
        if (m_nItemType == (int)E_Gold50000Type.E_Gold10)
        {
            pOwnerModel.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
        }

        SetObject(pOwnerModel, nItemId, nItemCnt);
    }

    public void SetObject(GameObject pOwnerModel, int nItemId, int nItemCnt)
    {
        if (pAniname == null) pAniname = pBox_Aniname;
        m_pOwnerModel = pOwnerModel;
        m_fIdleTime = 0.0f;
        // The Animation is looked up among the model's children; PlayAnimAction skips playback
        // when none is found.
        m_pAni = m_pOwnerModel.GetComponentInChildren<Animation>();

        m_bOpen = false;
        m_nItemId = nItemId;
        m_nItemCnt = nItemCnt;

        m_nMoveState = 0;
        m_vecMakePt = pOwnerModel.transform.position;

        SceneManager pScenemanager = SceneManager.Instance();
        m_pScene = pScenemanager.GetScene(SceneType.EScene_Game) as GameScene;
        // DropItemUI must exist, because its bounds are read below without a null check.
        DropItemUI pUI = UIManager.Instance().GetUI("DropItemUI") as DropItemUI;

        Vector3 pos = pOwnerModel.transform.position;
        // Depth is set from DropItemUI's centre y minus a random 0 to 1, spreading the piles in
        // depth.
        pos.z = pUI.m_vCenterPostion.y - UnityEngine.Random.Range(0f, 1f);

        float fMinX, fMaxX;
        // The landing x is random within 1.5 of the spawn x, clamped to DropItemUI's min and max
        // x.
        if (pos.x - 1.5f < pUI.m_vMinPostion.x)
            fMinX = pUI.m_vMinPostion.x;
        else
            fMinX = pos.x - 1.5f;

        if (pos.x + 1.5f > pUI.m_vMaxPostion.x)
            fMaxX = pUI.m_vMaxPostion.x;
        else
            fMaxX = pos.x + 1.5f;

        pos.x = UnityEngine.Random.Range(fMinX, fMaxX);

		m_vecOpenPt = pos;
		

        float fVX = 0f, fVY = 0f, fVZ = 0f;
        // Horizontal and depth speeds cover the distance to the landing point in exactly
        // m_fArriveTime. The vertical speed g*T/2 brings y back to the spawn height at T.
        fVX = (m_vecOpenPt.x - m_vecMakePt.x) / m_fArriveTime;
        fVY = ((m_fG * m_fArriveTime) / 2.0f);
        fVZ = (m_vecOpenPt.z - m_vecMakePt.z) / m_fArriveTime;
        m_vVelocity = new Vector3(fVX, fVY, fVZ);

        // This is read last, so any scale set by SetGoldObject is the base for the shrink in
        // SettingCursePoint.
        m_fDefaultSize = m_pOwnerModel.transform.localScale.x;
    }

    public void PlayAnimAction(int nAniType, bool bLoop = false)
    {
        // The type is stored even when there is no Animation, because Update's state checks
        // compare against it.
        m_nAniType = nAniType;

        if (m_pAni != null)
        {
            if (bLoop)
                m_pAni.wrapMode = WrapMode.Loop;
            else
                m_pAni.wrapMode = WrapMode.Once;

            // Stopping first makes Play restart the clip from the beginning with the new wrap
            // mode.
            m_pAni.Stop();
            m_pAni.Play(pAniname[m_nAniType]);
        }
    }
}
