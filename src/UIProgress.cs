/*
 * Animates a bar sprite by scaling its x to m_fWidth times a fill fraction. SetPosition takes a
 * target that may exceed 1, where each whole unit is one full bar. Without smoothing it jumps
 * straight to the fractional part. With smoothing it arms Update, which steps the fill about 60
 * times a second and, each time a full bar is passed, wraps to 0 and lowers the target by 1.
 * Callers can poll IsProcessing, and IsCompleted reports the end of an animation once.
 */
using UnityEngine;

internal class UIProgress : MonoBehaviour
{

	private UISprite m_pSprite;
	private float m_fWidth;
	private float m_fHeight;
	/// <summary>
	/// Current fill as a fraction of m_fWidth, kept within 0..1 while drawn.
	/// </summary>
	private float m_fPercentPos;
	/// <summary>
	/// Target fill; any part above 1 counts whole bars still to pass before stopping.
	/// </summary>
	private float m_fPercentLast;
	/// <summary>
	/// Time.time of the last smooth step, used by the step gate in Update.
	/// </summary>
	private float m_fTimer;
	private bool m_bSmooth;
	private bool m_bLevelUp;
	private float m_fSpeed;

	private bool m_bCompleted;
	private bool m_bProcessing;

	public void SetPosition(bool bLevelUp, UISprite pSprite, float fWidth, float fHeight, float fPercentLast, bool bSmooth, float fSpeed)
	{
		// A null sprite leaves all state as it was, including the processing and completed flags.
		if (pSprite == null)
		{
			return;
		}

		if (bSmooth == true)
		{
			// A sprite being shown starts at a tiny width rather than zero, so the width ratio
			// read below comes out near 0.
			if (fPercentLast > 0.0f && pSprite.gameObject.activeSelf == false)
			{
				pSprite.transform.localScale = new Vector3(0.0001f, fHeight, 1.0f);
				pSprite.gameObject.SetActive(true);
			}
		}
		else
		{
			if (fPercentLast > 0.0f)
			{
				if (pSprite.gameObject.activeSelf == false)
				{
					pSprite.transform.localScale = new Vector3(0.0001f, fHeight, 1.0f);
					pSprite.gameObject.SetActive(true);
				}
			}
			else
			{
				if (pSprite.gameObject.activeSelf == true)
				{
					pSprite.gameObject.SetActive(false);
				}
			}
		}

		m_bLevelUp = bLevelUp;

		m_pSprite = pSprite;
		m_fWidth = fWidth;
		m_fHeight = fHeight;
		m_fPercentLast = fPercentLast;
		// Smooth runs start from the bar's current drawn width; a ratio outside 0..1 restarts from
		// empty.
		m_fPercentPos = m_pSprite.transform.localScale.x / m_fWidth;
		m_bSmooth = bSmooth;
		m_fSpeed = fSpeed;

		if(m_fPercentPos > 1.0f)
		{
			m_fPercentPos = 0.0f;
		}
		else if(m_fPercentPos < 0.0f)
		{
			m_fPercentPos = 0.0f;
		}

		if (m_bSmooth == false)
		{
			m_fPercentPos = m_fPercentLast;

			// Whole bars are dropped: 2.3 becomes about 0.3, while exactly 2.0 stops at 1.0
			// because the loop runs only while above 1.
			if (m_fPercentPos > 1.0f)
			{
				while (m_fPercentPos > 1.0f)
				{
					m_fPercentPos--;
				}
			}

			if (m_fPercentPos <= 0)
			{
				m_fPercentPos = 0.0f;
			}

			if (m_fPercentPos <= 0)
			{
				if (m_pSprite.gameObject.activeSelf == true)
				{
					m_pSprite.gameObject.SetActive(false);
				}
			}

			m_pSprite.transform.localScale = new Vector3(m_fWidth * m_fPercentPos, m_fHeight, 1.0f);

			// The jump finishes at once, so the next IsCompleted call returns true.
			m_bProcessing = false;
			m_bCompleted = true;
		}
		else
		{
			m_bCompleted = false;
			m_bProcessing = true;
		}
	}

	public bool IsProcessing()
	{
		return m_bProcessing;
	}

	public float GetPercentLast()
	{
		return m_fPercentLast;
	}

	public bool IsCompleted()
	{
		// Reading the flag clears it, so each finished animation is reported once.
		if (m_bCompleted == true)
		{
			m_bCompleted = false;
			return true;
		}

		return false;
	}

	void Update()
	{
		if (m_bProcessing == false)
			return;

		if (m_bCompleted == true)
			return;

		// Steps only after 0.0166667 s have passed since the last one, tying the fill rate to
		// about 60 steps a second rather than to the frame rate.
		if (m_bSmooth == true && Time.time - m_fTimer > 0.0166667f)
		{
			if (m_fPercentPos < m_fPercentLast)
			{
				// Filling moves by half of m_fSpeed per step, while emptying below uses the full
				// m_fSpeed.
				m_fPercentPos += m_fSpeed/2.0f;

				if (m_fPercentPos >= m_fPercentLast)
				{
					// At or past the target, a level-up overshoot past 1, or a target still above
					// 1, wraps to an empty bar with one bar taken off the target; otherwise the
					// fill snaps to the target and finishes.
					if(m_bLevelUp == true && m_fPercentPos > 1.0f)
					{
						m_fPercentLast--;
						m_fPercentPos = 0.0f;
					}
					else if (m_fPercentLast > 1.0f)
					{
						m_fPercentLast--;
						m_fPercentPos = 0.0f;
					}
					else
					{
						m_fPercentPos = m_fPercentLast;
						m_bProcessing = false;
						m_bCompleted = true;
					}
				}
				else
				{
					// A full bar before the target wraps: with a target of 1.5, the fill reaches
					// 1, restarts at 0 with the target lowered to 0.5, then ends at 0.5.
					if(m_fPercentLast >= 1.0f && m_fPercentPos >= 1.0f)
					{
						m_fPercentLast--;
						m_fPercentPos = 0.0f;
					}
				}
			}
			else
			{
				// Below-target moves never wrap; the bar empties and snaps to the target on
				// arrival.
				m_fPercentPos -= m_fSpeed;

				if (m_fPercentPos <= m_fPercentLast)
				{
					m_fPercentPos = m_fPercentLast;
					m_bProcessing = false;
					m_bCompleted = true;
				}
			}

			m_fTimer = Time.time;
			
			// A wrap sets the position to 0 while the fill goes on; only an empty end hides the
			// bar, as Update no longer runs once the sprite is inactive.
			if (m_fPercentPos <= 0 && m_bProcessing == false)
			{
				if(m_pSprite.gameObject.activeSelf == true)
				{
					m_pSprite.gameObject.SetActive(false);
				}
			}

			m_pSprite.transform.localScale = new Vector3(m_fWidth * m_fPercentPos, m_fHeight, 1.0f);
		}
	}	
}
