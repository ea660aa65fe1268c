/*
 * Implements a press-and-hold tooltip made of a panel, a background sprite and several labels.
 * Create caches the named child components once, and InitTip stores the pressed object, hold delay
 * and offset. After OnPress, Update counts the delay down and calls SetView, which fills the label
 * text and clones stat labels. Two Updates later, SettingObjects sizes the background, places the
 * tip beside the pressed object and starts a fade-in. Releasing the button or dragging past
 * m_fTouchSize fades the tip out, destroys the clones and hides it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToolTip : MonoBehaviour {
	protected const float FONT_H_GAP = 30f;
	protected const float LABEL_WEIGHT = 470f;

	protected GameObject	m_pMainObject;

	protected UIPanel		m_pPanel;
	protected UISprite		m_pBackground;
	protected UILabel		m_pNameLabel;
	protected UILabel		m_pSkillTypeLabel;
	protected UILabel		m_pCycleTimeLabel;
	protected UILabel		m_pDescriptionLabel;
	protected UILabel		m_pExLabel;

	protected List<UILabel>	m_plstExLabel	 = new List<UILabel>();

	protected string		m_strNameLabel;
	protected string		m_strSkillType;
	protected string		m_strCycleTimeLabel;
	protected string		m_strDescriptionLabel;

	protected List<string>	m_lststrExLabel	 = new List<string>();

	protected GameObject	m_pPressObject;
	protected Vector3		m_vecInputPosition;

	protected bool			m_bDraw;
	protected bool			m_bClose;
	protected bool			m_bPress;

	protected float			m_fDeaultViewDelay;
	protected float			m_fCurrentViewDelay;

	protected Vector3		m_pVectorPush;

	protected int			m_nFrame;

	protected float			m_fTouchSize = 32f;

	protected float			m_fButtonX;
	protected float			m_fButtonY;

	protected bool			m_bFixSize;

	bool m_bAlphaUp = false;

	// Use this for initialization
	void Start () {
		// Scales with screen width against a 1280 baseline, with 32 as the floor; for example, a
		// width of 1920 gives 48.
		m_fTouchSize = 32 * Screen.width / 1280f;
		if(m_fTouchSize < 32)
			m_fTouchSize = 32;
	}
	
	/// <summary>
	/// Matches children by exact name, including inactive ones, and deactivates every other
	/// transform in the hierarchy, the root among them.
	/// </summary>
	public void Create(GameObject pObj)	{
		m_pMainObject = pObj;

		Transform[]	pChilds	= m_pMainObject.GetComponentsInChildren<Transform>(true);

		for(int i = 0 ; i < pChilds.Length ; i++)	{
			if(pChilds[i].name == "Panel")				m_pPanel			= pChilds[i].GetComponent<UIPanel>();
			else if(pChilds[i].name == "Background")	m_pBackground		= pChilds[i].GetComponent<UISprite>();
			else if(pChilds[i].name == "NameLabel")		m_pNameLabel		= pChilds[i].GetComponent<UILabel>();
			else if(pChilds[i].name == "SkillTypeLabel") m_pSkillTypeLabel	= pChilds[i].GetComponent<UILabel>();
			else if(pChilds[i].name == "DescriptionLabel") m_pDescriptionLabel = pChilds[i].GetComponent<UILabel>();
			else if(pChilds[i].name == "CycleTimeLabel") m_pCycleTimeLabel	= pChilds[i].GetComponent<UILabel>();
			else if(pChilds[i].name == "StatLabel1")	m_pExLabel			= pChilds[i].GetComponent<UILabel>();
			else pChilds[i].gameObject.SetActive (false);
		}
		// StatLabel1 stays hidden as the template; only its clones are shown.
		m_pExLabel.gameObject.SetActive(false);
		m_pMainObject.SetActive(false);
	}

	protected void SetView() {
		m_nFrame = 0;
		SettingObjects();

		m_bDraw = true;
		m_bClose = false;
		m_bPress = false;

		m_fCurrentViewDelay = m_fDeaultViewDelay;
		m_pMainObject.SetActive(true);
	}


	/// <summary>
	/// A null object returns early and keeps the previous settings. The delay is in seconds because
	/// Update subtracts Time.deltaTime from it, and fx/fy are added after the screen clamping.
	/// </summary>
	public void InitTip(GameObject pObject, float fx, float fy, float fDelay, bool bFixSize = false)
	{
		if(pObject == null)
			return;
		m_pPressObject = pObject;

		m_fCurrentViewDelay = fDelay;
		m_fDeaultViewDelay = fDelay;
		
		m_fButtonX = fx;
		m_fButtonY = fy;
		
		m_bFixSize = bFixSize;
	}

	/// <summary>
	/// Adds up the local x and y positions of each ancestor, stopping before the first one that
	/// carries a UIAnchor; z stays 0. A child at (10,5) under a parent at (100,50) whose parent is
	/// the anchor gives (110,55).
	/// </summary>
	Vector3	GetLocalPostion (GameObject pObj)
	{
		Vector3 v3;
		v3 = new Vector3 ();
		v3.x = pObj.transform.localPosition.x;
		v3.y = pObj.transform.localPosition.y;;
		
		while (pObj != null) {		
			if (pObj.transform.parent == null)
				break;
			
			pObj = pObj.transform.parent.gameObject;
			
			if (pObj == null || pObj.GetComponent<UIAnchor>() != null)
				break;
			
			v3.x +=pObj.transform.localPosition.x;
			v3.y +=pObj.transform.localPosition.y;;
		}
		
		return v3;
	}

	void SettingLabelPostion(Vector3 vecCenterPt, float fWeight, float fHeight)
	{
		// Works from the top-left corner with y growing downward and negates y on assignment. For
		// a height of 100, y starts at -50+15 = -35, so the name sits at y 35, x -235.
		Vector3 vecTemp = new Vector3(-fWeight / 2f, -fHeight / 2f, 0f);
		
		vecTemp.y += 15;
		
		m_pNameLabel.transform.localPosition = new Vector3(vecTemp.x, -vecTemp.y, vecTemp.z);
		m_pCycleTimeLabel.transform.localPosition = new Vector3(vecTemp.x + fWeight, -vecTemp.y, vecTemp.z);
		
		if( ! string.IsNullOrEmpty(m_strSkillType))
		{
			// Each label steps down 18.75 plus half its own height, which puts the label's
			// midpoint there.
			vecTemp.y += 18.75f;
			vecTemp.y += m_pSkillTypeLabel.relativeSize.y * m_pSkillTypeLabel.font.size / 2f;
			m_pSkillTypeLabel.transform.localPosition = new Vector3(vecTemp.x, -vecTemp.y, vecTemp.z);
		}
		
		vecTemp.y += 18.75f;
		vecTemp.y += m_pDescriptionLabel.relativeSize.y * m_pDescriptionLabel.font.size / 2f;
		m_pDescriptionLabel.transform.localPosition = new Vector3(vecTemp.x, -vecTemp.y, vecTemp.z);
		
		vecTemp.y += m_pDescriptionLabel.relativeSize.y * m_pDescriptionLabel.font.size / 2f;
		vecTemp.y += 18.75f;
		
		for(int i = 0 ; i < m_plstExLabel.Count ; i ++)
		{
			m_plstExLabel[i].transform.localPosition = new Vector3(vecTemp.x, -vecTemp.y, vecTemp.z);
			vecTemp.y += FONT_H_GAP;
		}
	}

	void SettingObjects()
	{
		// Frame 0 only sets text and rebuilds the clones; the layout pass runs when Update sees
		// m_nFrame at 1.
		if(m_nFrame == 0)
		{
			m_pNameLabel.text = m_strNameLabel;
			m_pSkillTypeLabel.text = m_strSkillType;
			m_pSkillTypeLabel.gameObject.SetActive( ! string.IsNullOrEmpty(m_strSkillType));
			m_pDescriptionLabel.text = m_strDescriptionLabel;
			m_pCycleTimeLabel.text = m_strCycleTimeLabel;
			
			for(int i = 0 ; i < m_plstExLabel.Count ; i++)
			{
				if(m_plstExLabel[i] != null)
				{
					GameObject.Destroy(m_plstExLabel[i].gameObject);
				}
			}
			m_plstExLabel.Clear();
			
			for(int i = 0 ; i < m_lststrExLabel.Count ; i++)
			{
				// Each clone shares the template's parent and scale so it lines up with the other
				// labels.
				UILabel obj = UILabel.Instantiate(m_pExLabel);
				obj.transform.parent = m_pExLabel.transform.parent;
				obj.transform.localScale = m_pExLabel.transform.localScale;
				obj.text = m_lststrExLabel[i];
				obj.gameObject.SetActive(true);
				m_plstExLabel.Add(obj);
			}		
		}
		else
		{
			// Without a font, label heights cannot be measured, so layout is skipped.
			if(m_pSkillTypeLabel.font == null)
				return;
			
			float	fBackgroundHeight	= 51f;
			float	fBackgroundWidth	= 0f; 
			float	fCenterXPoint		= 0f;
			float	fCenterYPoint		= 0f;
			
			// With two stat lines, no skill type and a 40-high description, the height is
			// 51+60-0.2+40 = 150.8, and the background becomes 178.8 tall.
			fBackgroundHeight		+= FONT_H_GAP * m_lststrExLabel.Count;
			
			if( ! string.IsNullOrEmpty(m_strSkillType))
				fBackgroundHeight	+= m_pSkillTypeLabel.relativeSize.y * m_pSkillTypeLabel.font.size;
			else fBackgroundHeight	-= 0.2f;
			
			fBackgroundHeight		+= m_pDescriptionLabel.relativeSize.y * m_pDescriptionLabel.font.size;
			
			if (m_bFixSize) {
				fBackgroundWidth = m_pBackground.transform.localScale.x;
			} else {
				fBackgroundWidth	= 502;
			}
			
			fCenterYPoint		= fBackgroundHeight + 28;
			
			m_pBackground.transform.localScale	= new Vector3(fBackgroundWidth, fCenterYPoint, 0f);
			// Setting y to half the scale puts the sprite's bottom edge at the origin.
			m_pBackground.transform.localPosition	= new Vector3(m_pBackground.transform.localPosition.x, m_pBackground.transform.localScale.y / 2f, 0f);
			
			Vector3	vecPostion	= new Vector3(m_vecInputPosition.x, m_vecInputPosition.y, m_vecInputPosition.z);
			
			if(m_pPressObject != null)
			{
				vecPostion	= GetLocalPostion(m_pPressObject);
				fCenterXPoint	= m_pPressObject.GetComponent<BoxCollider>().size.x;
			}
			
			// Flips y so it grows downward, which lets the clamps below compare against a 720
			// screen height.
			vecPostion.y	= -vecPostion.y;
			
			// The tip goes on the right when the left side lacks room. An object at x 300 with a
			// 100-wide collider gives 300 < 552, so x becomes 300+50+251 = 601.
			if(vecPostion.x < fCenterXPoint / 2f + fBackgroundWidth)
			{
				vecPostion.x	= vecPostion.x + fCenterXPoint / 2f + fBackgroundWidth / 2f;
			}
			else
			{
				vecPostion.x	= vecPostion.x - fCenterXPoint / 2f - fBackgroundWidth / 2f;
			}
			
			// Keeps the whole background vertically within 0–720.
			if(vecPostion.y < fCenterYPoint / 2f)
			{
				vecPostion.y	= fCenterYPoint / 2f;
			}
			else if(vecPostion.y > 720f - fCenterYPoint / 2f)
			{
				vecPostion.y	= 720f - fCenterYPoint / 2f;
			}
			
			vecPostion.x		+= m_fButtonX;
			vecPostion.y		+= m_fButtonY;
			
			// While AcheiveCompleteUI exists, the tip's y is capped at 500.
			if (vecPostion.y > 500 && UIManager.Instance().GetUI("AcheiveCompleteUI") != null) {
				vecPostion.y = 500;
			}
			
			vecPostion.y		= -vecPostion.y;
			
			SettingLabelPostion(vecPostion, LABEL_WEIGHT, fBackgroundHeight);
			
			m_pMainObject.transform.localPosition	= vecPostion;
			
			// Starts the tip invisible so the fade-in in Update begins from zero.
			m_pPanel.alpha = 0f;
		}
	}

	void OnPress()
	{		
		// Kept as the reference point for the drag-distance close check.
		m_pVectorPush	= Input.mousePosition;


		m_bAlphaUp = false;
		m_bPress = true;
	}

	void Update()
	{
		// SetView resets m_nFrame to 0. The next Update raises it to 1, and the one after that
		// runs the layout pass and enables the fade-in.
		if(m_nFrame == 1)
		{
			SettingObjects();
			m_bAlphaUp = true;
		}
		m_nFrame++;
		
		if(m_nFrame > 5)
		{
			// The cap stops m_nFrame from reaching 1 again until SetView resets it.
			m_nFrame = 5;
		}
		
		// During a tutorial, input is ignored and any pending close happens at once, with no fade.
		if(TutorialManager.IsVisible())
		{
			if(m_bClose)
			{
				for(int i = 0 ; i < m_plstExLabel.Count ; i++)
				{
					GameObject.Destroy(m_plstExLabel[i].gameObject);
				}
				m_pPanel.alpha = 0f;
				m_bPress = false;
				m_bDraw = false;
				m_bClose = false;
				
				m_plstExLabel.Clear();
				m_pMainObject.SetActive(false);

			}
			
			return;
		}
				
		// Releasing the button resets the countdown, so a short press never shows the tip.
		if(Input.GetMouseButtonUp(0))
		{
			m_bPress = false;
			m_fCurrentViewDelay	= m_fDeaultViewDelay;
			
			if(m_bDraw)
			{
				m_bClose = true;
			}
		}
		
		if(m_bPress && ! m_bClose)
		{
			m_fCurrentViewDelay -= Time.deltaTime;
			
			// SetView clears m_bPress, so the countdown fires once per press.
			if(m_fCurrentViewDelay <= 0f)
			{
				SetView();
			}
		}
		
		if(m_bDraw && Vector3.Distance(Input.mousePosition, m_pVectorPush) > m_fTouchSize)
		{
			m_bClose	= true;
		}
		
		if(m_bClose)
		{
			m_fCurrentViewDelay	= m_fDeaultViewDelay;
			
			// Fades out over 0.2 seconds; the clones are destroyed only once alpha reaches zero.
			m_pPanel.alpha -= 1.00f * (Time.deltaTime / 0.2f);
			
			if(m_pPanel.alpha <= 0f)
			{
				m_pPanel.alpha = 0f;
				
				for(int i = 0 ; i < m_plstExLabel.Count ; i++)
				{
					GameObject.Destroy(m_plstExLabel[i].gameObject);
				}
				m_plstExLabel.Clear();
				m_pMainObject.SetActive(false);
				
				m_bDraw = false;
				m_bClose = false;
				m_bAlphaUp = false;
				
				return;
			}
		}
		else if(m_bDraw && !m_bClose &&  m_bAlphaUp)
		{
			// Fades in over 0.25 seconds, starting only after the layout pass has set m_bAlphaUp.
			m_pPanel.alpha += 1.00f * (Time.deltaTime / 0.25f);
			
			if(m_pPanel.alpha >= 1.00f)
			{
				m_pPanel.alpha = 1.00f;
			}
		}
		
	}
}
