/*
 * Shows a tooltip while a control is held, fading it in and hiding it on a second press or when
 * the pointer strays. OnPress toggles between a held state, which records the press point and
 * time, and a closing state. Update calls Put on each frame once the hold has lasted m_fTipDelay.
 * Put's first call picks the normal or large tooltip object from the UIBase given to SetParent,
 * fills its labels from the public fields, sizes the background and places it beside the control;
 * later calls raise its alpha. SetParent and the type, text, object and button fields are read at
 * that first call.
 */
using UnityEngine;

internal class UITip : MonoBehaviour
{
	/// <summary>
	/// Values for m_iType: help uses the normal tooltip with one stat label, while skill and item
	/// use the large one with five.
	/// </summary>
	public const int TYPE_HELP = 0;
	public const int TYPE_SKILL = 1;
	public const int TYPE_ITEM = 2;

	/// <summary>
	/// Static, so a close set or cleared by one UITip instance applies to every instance.
	/// </summary>
	private static bool m_bCloseStart;
	/// <summary>
	/// Static; true while a tooltip placed by Put is up, cleared again when Update closes it.
	/// </summary>
	public static bool m_bVisible = false;
	
	private UIBase pBGUI;
	private UIBase m_pUI;
	/// <summary>
	/// Tooltip object in use; null means none is placed, so the next Put builds one.
	/// </summary>
	private GameObject m_pToolTip;

	private UISprite m_pSpriteBack;
	private UILabel m_pLabelName;
	private UILabel m_pLabelTime;
	private UILabel m_pLabelDesc;
	private UILabel m_pLabelNext;
	
	private Color m_pColorName;
	private Color m_pColorNext;
	private Color m_pColorTime;
	private Color m_pColorStat;
	
	/// <summary>
	/// Current fade alpha in 0..255, raised by 16 on each Put call.
	/// </summary>
	private int m_pAlpha;

	/// <summary>
	/// Distance in screen pixels the pointer may move from the press point before the tooltip
	/// closes; rescaled in Start.
	/// </summary>
	private float m_fTouchSize = 32.0f;

	public GameObject m_pObject;
	/// <summary>
	/// Pointer position at the press that began the hold.
	/// </summary>
	public Vector3 m_pVectorPush;
	public float m_fx;
	public float m_fy;
	public float m_fTipDelay;
	/// <summary>
	/// Button position used for placement; when both X and Y are 0, Put derives it from m_pObject's
	/// transforms instead.
	/// </summary>
	public float m_fButtonX;
	public float m_fButtonY;
	public float m_fButtonWidth;
	public float m_fButtonHeight;
	public int m_iType;
	public string m_sName;
	public string m_sTime;
	public string m_sDesc;
	/// <summary>
	/// Stat texts; help shows only the first, while skill and item show all five.
	/// </summary>
	public string[] m_sStat = new string[5];
	private UILabel[] m_pLabelStat = new UILabel[5];

	/// <summary>
	/// 1 while held and 0 otherwise; each OnPress call flips it.
	/// </summary>
	private int m_iTipPressCount = 0;
	private float m_fTipTimer = 0;

	public static bool IsVisible()
	{
		return m_bVisible;
	}

	public void SetParent(UIBase pUI)
	{
		m_pUI = pUI;
	}

	private void Put()
	{
		//--------------------------------------------------------------------
		//
		// TOOLTIP
		//
		//--------------------------------------------------------------------	

		if (System.Object.Equals(m_pToolTip, null) == true)
		{
			// Runs only on the first Put of a hold; later calls skip straight to the fade.
			pBGUI = m_pUI;
			
			switch(m_iType)
			{
			case UITip.TYPE_HELP:
				{
					pBGUI.SetActive(pBGUI.m_pTipNormal, true);
					pBGUI.SetActive(pBGUI.m_pTipLarge, false);

					m_pToolTip = pBGUI.m_pTipNormal;

					// Children are found including inactive ones and matched by exact name, with
					// the last match winning.
					UISprite[] pSprites = m_pToolTip.GetComponentsInChildren<UISprite>(true);
					
					if(pSprites != null)
					{
						for(int i=0; i<pSprites.Length; i++)
						{
							if(pSprites[i].name == "Background")
							{
								m_pSpriteBack = pSprites[i];
							}
						}
					}
					
					UILabel[] pLabels = m_pToolTip.GetComponentsInChildren<UILabel>(true);
					
					if(pLabels != null)
					{
						for(int i=0; i<pLabels.Length; i++)
						{
							if(pLabels[i].name == "NameLabel")
							{
								m_pLabelName = pLabels[i];
							}
							else if(pLabels[i].name == "CycleTimeLabel")
							{
								m_pLabelTime = pLabels[i];
							}
							else if(pLabels[i].name == "DescriptionLabel")
							{
								m_pLabelDesc = pLabels[i];
							}
							else if(pLabels[i].name == "StatLabel")
							{
								m_pLabelStat[0] = pLabels[i];
							}
						}
					}
					
					// Each label's own colour is saved so the fade can keep its RGB and change
					// only alpha.
					m_pColorName = m_pLabelName.color;
					m_pColorTime = m_pLabelTime.color;
					m_pColorStat = m_pLabelStat[0].color;

					m_pLabelName.text = m_sName;
					m_pLabelTime.text = m_sTime;
					m_pLabelDesc.text = m_sDesc;
					m_pLabelStat[0].text = m_sStat[0];

					// Everything starts fully transparent, and the fade section brings it in.
					pBGUI.SetColor(m_pSpriteBack, new Color32(255, 255, 255, 0));
					
					// Colour components go from 0..1 floats to bytes by multiplying by 255 and
					// truncating.
					pBGUI.SetColor(m_pLabelName, new Color32((byte)(m_pColorName.r*255), (byte)(m_pColorName.g*255), (byte)(m_pColorName.b*255), 0));
					pBGUI.SetColor(m_pLabelTime, new Color32((byte)(m_pColorTime.r*255), (byte)(m_pColorTime.g*255), (byte)(m_pColorTime.b*255), 0));
					pBGUI.SetColor(m_pLabelDesc, new Color32(255, 255, 255, 0));
					pBGUI.SetColor(m_pLabelStat[0], new Color32((byte)(m_pColorStat.r*255), (byte)(m_pColorStat.g*255), (byte)(m_pColorStat.b*255), 0));
				}
				break;
			case UITip.TYPE_SKILL:
			case UITip.TYPE_ITEM:
				{
					pBGUI.SetActive(pBGUI.m_pTipNormal, false);
					pBGUI.SetActive(pBGUI.m_pTipLarge, true);
					
					m_pToolTip = pBGUI.m_pTipLarge;

					UISprite[] pSprites = m_pToolTip.GetComponentsInChildren<UISprite>(true);
					
					if(pSprites != null)
					{
						for(int i=0; i<pSprites.Length; i++)
						{
							if(pSprites[i].name == "Background")
							{
								m_pSpriteBack = pSprites[i];
							}
						}
					}
					
					UILabel[] pLabels = m_pToolTip.GetComponentsInChildren<UILabel>(true);
					
					if(pLabels != null)
					{
						for(int i=0; i<pLabels.Length; i++)
						{
							if(pLabels[i].name == "NameLabel")
							{
								m_pLabelName = pLabels[i];
							}
							else if(pLabels[i].name == "CycleTimeLabel")
							{
								m_pLabelTime = pLabels[i];
							}
							else if(pLabels[i].name == "NextLevelLabel")
							{
								m_pLabelNext = pLabels[i];
							}
							else if(pLabels[i].name == "DescriptionLabel")
							{
								m_pLabelDesc = pLabels[i];
							}
							else if(pLabels[i].name == "StatLabel1")
							{
								m_pLabelStat[0] = pLabels[i];
							}
							else if(pLabels[i].name == "StatLabel2")
							{
								m_pLabelStat[1] = pLabels[i];
							}
							else if(pLabels[i].name == "StatLabel3")
							{
								m_pLabelStat[2] = pLabels[i];
							}
							else if(pLabels[i].name == "StatLabel4")
							{
								m_pLabelStat[3] = pLabels[i];
							}
							else if(pLabels[i].name == "StatLabel5")
							{
								m_pLabelStat[4] = pLabels[i];
							}
						}
					}
					
					// Items hide the next-level label and give the description a line height of
					// 70; skills show that label and use 50.
					if(m_iType == UITip.TYPE_ITEM)
					{
						pBGUI.SetActive(m_pLabelNext, false);

						m_pLabelDesc.lineHeight = 70;
					}
					else
					{
						pBGUI.SetActive(m_pLabelNext, true);

						m_pLabelDesc.lineHeight = 50;
					}

					m_pColorName = m_pLabelName.color;
					m_pColorTime = m_pLabelTime.color;
					m_pColorNext = m_pLabelNext.color;
					m_pColorStat = m_pLabelStat[0].color;
					
					m_pLabelName.text = m_sName;
					m_pLabelTime.text = m_sTime;
					m_pLabelDesc.text = m_sDesc;
					m_pLabelStat[0].text = m_sStat[0];
					m_pLabelStat[1].text = m_sStat[1];
					m_pLabelStat[2].text = m_sStat[2];
					m_pLabelStat[3].text = m_sStat[3];
					m_pLabelStat[4].text = m_sStat[4];
					
					pBGUI.SetColor(m_pSpriteBack, new Color32(255, 255, 255, 0));
					
					pBGUI.SetColor(m_pLabelName, new Color32((byte)(m_pColorName.r*255), (byte)(m_pColorName.g*255), (byte)(m_pColorName.b*255), 0));
					pBGUI.SetColor(m_pLabelTime, new Color32((byte)(m_pColorTime.r*255), (byte)(m_pColorTime.g*255), (byte)(m_pColorTime.b*255), 0));
					pBGUI.SetColor(m_pLabelNext, new Color32((byte)(m_pColorNext.r*255), (byte)(m_pColorNext.g*255), (byte)(m_pColorNext.b*255), 0));
					pBGUI.SetColor(m_pLabelDesc, new Color32(255, 255, 255, 0));
					pBGUI.SetColor(m_pLabelStat[0], new Color32((byte)(m_pColorStat.r*255), (byte)(m_pColorStat.g*255), (byte)(m_pColorStat.b*255), 0));
					pBGUI.SetColor(m_pLabelStat[1], new Color32((byte)(m_pColorStat.r*255), (byte)(m_pColorStat.g*255), (byte)(m_pColorStat.b*255), 0));
					pBGUI.SetColor(m_pLabelStat[2], new Color32((byte)(m_pColorStat.r*255), (byte)(m_pColorStat.g*255), (byte)(m_pColorStat.b*255), 0));
					pBGUI.SetColor(m_pLabelStat[3], new Color32((byte)(m_pColorStat.r*255), (byte)(m_pColorStat.g*255), (byte)(m_pColorStat.b*255), 0));
					pBGUI.SetColor(m_pLabelStat[4], new Color32((byte)(m_pColorStat.r*255), (byte)(m_pColorStat.g*255), (byte)(m_pColorStat.b*255), 0));
					
					// Width stays 506, and height follows the last non-empty stat: 136 with none,
					// 176 with only the first, else 136 + 40 + (i+1)*20, so three stats give 236.
					m_pSpriteBack.transform.localScale = new Vector3(506, 136, 1);
					
					for(int i=4; i>=0; i--)
					{
						if(m_sStat[i] != null && m_sStat[i].Length > 0)
						{
							if(i >= 1)
							{
								m_pSpriteBack.transform.localScale = new Vector3(506, 136 + 40 + (i+1) * 20, 1);
							}
							else
							{
								m_pSpriteBack.transform.localScale = new Vector3(506, 136 + 40, 1);
							}

							break;
						}
					}
				}
				break;
			}
			
			float fButtonX = m_fButtonX;
			float fButtonY = m_fButtonY;
			
			if(fButtonX == 0 && fButtonY == 0)
			{
				// 부모 값들을 재귀적으로 구해내면서, x, y 값을 계산한다.
				fButtonX = m_pObject.transform.localPosition.x;
				fButtonY = m_pObject.transform.localPosition.y;
				
				GameObject pParent = m_pObject;

				// Each ancestor's local position is added until the root or the first ancestor
				// holding a UIAnchor, whose own position is left out.
				while(pParent != null)
				{
					if(pParent.transform.parent == null)
					{
						break;
					}

					pParent = pParent.transform.parent.gameObject;
					
					if(pParent == null || pParent.GetComponent<UIAnchor>() != null)
					{
						break;
					}
					
					fButtonX += pParent.transform.localPosition.x;
					fButtonY += pParent.transform.localPosition.y;
				}
				
				// Y is negated so larger values lie further down, matching the 0..720 range below
				// and the -m_fy later passed to SetXY.
				fButtonY = -fButtonY;
			}
			
			// Near the left edge the tip goes right of the button, otherwise left, offset by half
			// the button width plus half the background width: with background 506 and button
			// width 100, a button at x 300 gets m_fx 603.
			if(fButtonX < m_fButtonWidth/2 + m_pSpriteBack.transform.localScale.x)
			{
				m_fx = fButtonX + m_fButtonWidth/2 + m_pSpriteBack.transform.localScale.x/2;
			}
			else
			{
				m_fx = fButtonX - m_fButtonWidth/2 - m_pSpriteBack.transform.localScale.x/2;
			}
			
			// The vertical centre is kept so the background fits within 0..720; a height of 236
			// limits it to 118..602.
			if(fButtonY < m_pSpriteBack.transform.localScale.y/2)
			{
				m_fy = m_pSpriteBack.transform.localScale.y/2;
			}
			else if(fButtonY > 720 - m_pSpriteBack.transform.localScale.y/2)
			{
				m_fy = 720 - m_pSpriteBack.transform.localScale.y/2;
			}
			else
			{
				m_fy = fButtonY;
				
				switch(m_iType)
				{
				case UITip.TYPE_HELP:
					break;
				case UITip.TYPE_SKILL:
					break;
				case UITip.TYPE_ITEM:
					// Inside that range an item tip shifts by half the gap between 276 and its
					// height, so a height of 176 moves it 50 further down.
					m_fy += ((256+20) - m_pSpriteBack.transform.localScale.y) / 2;
					break;
				}
			}

			// The cap at 500 applies only while a UI named AcheiveCompleteUI is open.
			if(m_fy > 500)
			{
				if(UIManager.Instance().GetUI("AcheiveCompleteUI") != null)
				{
					m_fy = 500;
				}
			}
			
			pBGUI.SetXY(m_pToolTip, m_fx, -m_fy);
			
			// Alpha restarts at 0, so the first fade step gives 16.
			m_pAlpha = 0;
		}

		//--------------------------------------------------------------------
		//
		// TOOLTIP
		//
		//--------------------------------------------------------------------

		m_pAlpha += 16;

		// With steps of 16 and the cap at 255, sixteen calls reach full opacity.
		if(m_pAlpha > 255)
		{
			m_pAlpha = 255;
		}

		// Colours are re-applied each call, keeping each saved RGB with only the new alpha.
		if(pBGUI != null)
		{
			switch(m_iType)
			{
			case UITip.TYPE_HELP:
				{
					pBGUI.SetColor(m_pSpriteBack, new Color32(255, 255, 255, (byte)m_pAlpha));
					
					pBGUI.SetColor(m_pLabelName, new Color32((byte)(m_pColorName.r*255), (byte)(m_pColorName.g*255), (byte)(m_pColorName.b*255), (byte)m_pAlpha));
					pBGUI.SetColor(m_pLabelTime, new Color32((byte)(m_pColorTime.r*255), (byte)(m_pColorTime.g*255), (byte)(m_pColorTime.b*255), (byte)m_pAlpha));
					pBGUI.SetColor(m_pLabelDesc, new Color32(255, 255, 255, (byte)m_pAlpha));
					pBGUI.SetColor(m_pLabelStat[0], new Color32((byte)(m_pColorStat.r*255), (byte)(m_pColorStat.g*255), (byte)(m_pColorStat.b*255), (byte)m_pAlpha));
				}
				break;
			case UITip.TYPE_SKILL:
			case UITip.TYPE_ITEM:
				{
					pBGUI.SetColor(m_pSpriteBack, new Color32(255, 255, 255, (byte)m_pAlpha));

					pBGUI.SetColor(m_pLabelName, new Color32((byte)(m_pColorName.r*255), (byte)(m_pColorName.g*255), (byte)(m_pColorName.b*255), (byte)m_pAlpha));
					pBGUI.SetColor(m_pLabelTime, new Color32((byte)(m_pColorTime.r*255), (byte)(m_pColorTime.g*255), (byte)(m_pColorTime.b*255), (byte)m_pAlpha));
					pBGUI.SetColor(m_pLabelDesc, new Color32(255, 255, 255, (byte)m_pAlpha));
					pBGUI.SetColor(m_pLabelNext, new Color32((byte)(m_pColorNext.r*255), (byte)(m_pColorNext.g*255), (byte)(m_pColorNext.b*255), (byte)m_pAlpha));
					pBGUI.SetColor(m_pLabelStat[0], new Color32((byte)(m_pColorStat.r*255), (byte)(m_pColorStat.g*255), (byte)(m_pColorStat.b*255), (byte)m_pAlpha));
					pBGUI.SetColor(m_pLabelStat[1], new Color32((byte)(m_pColorStat.r*255), (byte)(m_pColorStat.g*255), (byte)(m_pColorStat.b*255), (byte)m_pAlpha));
					pBGUI.SetColor(m_pLabelStat[2], new Color32((byte)(m_pColorStat.r*255), (byte)(m_pColorStat.g*255), (byte)(m_pColorStat.b*255), (byte)m_pAlpha));
					pBGUI.SetColor(m_pLabelStat[3], new Color32((byte)(m_pColorStat.r*255), (byte)(m_pColorStat.g*255), (byte)(m_pColorStat.b*255), (byte)m_pAlpha));
					pBGUI.SetColor(m_pLabelStat[4], new Color32((byte)(m_pColorStat.r*255), (byte)(m_pColorStat.g*255), (byte)(m_pColorStat.b*255), (byte)m_pAlpha));
				}
				break;
			}
		}

		//--------------------------------------------------------------------
		//
		// TOOLTIP
		//
		//--------------------------------------------------------------------

		if(System.Object.Equals(m_pToolTip, null) == false)
		{
			// m_bVisible stays true until Update closes the tooltip.
			m_bVisible = true;
		}
	}

	void Start()
	{
		// Touch tolerance scales with screen width relative to 1280 and never drops below 32; a
		// 1920-wide screen gives 48.
		m_fTouchSize = 32 * Screen.width / 1280.0f;
		if(m_fTouchSize < 32) m_fTouchSize = 32;
	}	
	
	void OnPress()
	{
		// The first call starts a hold by clearing any close and saving the pointer position and
		// time; the next call ends it by starting a close.
		if(m_iTipPressCount == 0)
		{
			m_bCloseStart = false;
			m_pVectorPush = Input.mousePosition;
			m_iTipPressCount = 1;
			m_fTipTimer = Time.time;
		}
		else
		{
			m_bCloseStart = true;
			m_iTipPressCount = 0;
		}
	}

	void Update()
	{
		// While a tutorial is showing, no tooltip opens or closes.
		if(TutorialManager.IsVisible() == true)
		{
			return;
		}

		// After the delay Put runs on every frame of the hold: the first call builds the tooltip
		// and the rest fade it in.
		if(m_bCloseStart == false && m_iTipPressCount == 1 && Time.time - m_fTipTimer > m_fTipDelay)
		{
			Put();
		}
		
		// Moving the pointer farther than m_fTouchSize from the press point closes an open tooltip
		// even while it is still held.
		if(m_pToolTip && Vector3.Distance(Input.mousePosition, m_pVectorPush) > m_fTouchSize)
		{
			m_bCloseStart = true;
		}
		
		// Both type branches deactivate the object; clearing m_pToolTip makes the next hold build
		// it afresh, and a close by movement leaves m_iTipPressCount at 1, so the next OnPress
		// only resets it.
		if(m_bCloseStart == true && m_pToolTip && pBGUI != null)
		{
			switch(m_iType)
			{
			case UITip.TYPE_HELP:
				{
					pBGUI.SetActive(m_pToolTip, false);
				}
				break;
			case UITip.TYPE_SKILL:
			case UITip.TYPE_ITEM:
				{
					pBGUI.SetActive(m_pToolTip, false);
				}
				break;
			}
			
			m_bVisible = false;
			m_pToolTip = null;
		}
	}
}
