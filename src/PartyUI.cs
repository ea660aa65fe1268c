/*
 * Holds the scene references of one party slot and draws a non-negative number as a row of up to
 * six digit sprites centered on zero. SetPowerLabel counts the digits, gives each sprite a digit
 * name with the most significant digit in element 0, lays the sprites out edge to edge by their
 * scale width and hides the unused ones. EnablePowerLabel toggles all present sprites at once.
 */
using UnityEngine;

public class PartyUI
{
    public GameObject m_AlReadyObj;
    public UIButton m_pStartButton;
    public MyShipData m_pMyShip;
    public int m_iDescIndex;

    public UILabel m_pShipLabel;
    public GameObject[] m_pSlotObj = new GameObject[6];
    public UISprite[] m_pPowerNumberSprites = new UISprite[6];

    public GameObject m_pActiveObject;
    public GameObject m_pDeActiveObject;
    public GameObject m_pEmptyObject;

    public PartyUI()
    {

    }

    public void EnablePowerLabel(bool bEnable)
    {
        for (int i = 0; i < 6; i++)
        {
            if (m_pPowerNumberSprites[i] != null)
                m_pPowerNumberSprites[i].gameObject.SetActive(bEnable);
        }
    }

    public void SetPowerLabel(int iPower)
    {
        if (iPower < 0 || m_pPowerNumberSprites == null || m_pPowerNumberSprites.Length != 6)
            return;

        int i = 0;

        // 1, 10, 100, 1000, 10000, 100000
        int iValue = 1;
        int iEndLabelNum = 1;

        // Counts the digits: 345 passes 1, 10 and 100 but not 1000, giving 3. A value of 0 still
        // gives 1. At most 6 digits are counted, so larger values show only their lowest six
        // digits.
        for (i = 1; i <= 6; i++)
        {
            if (iPower >= iValue)
            {
                iEndLabelNum = i;
                iValue *= 10;
            }
            else
            {
                break;
            }
        }

        iValue = 10;
        // Fills sprites from the last used element back to element 0, so 345 becomes "3", "4" and
        // "5" in elements 0 to 2.
        for (i = iEndLabelNum - 1; i >= 0; i--)
        {
            m_pPowerNumberSprites[i].gameObject.SetActive(true);
            m_pPowerNumberSprites[i].bMakePixelPerfect = true;
            m_pPowerNumberSprites[i].spriteName = "" + (iPower % iValue);
            m_pPowerNumberSprites[i].transform.localPosition = new Vector3(0, 0, 0);
            m_pPowerNumberSprites[i].MakePixelPerfect();

            iPower = iPower / iValue;
        }

        // Places the sprites edge to edge by their scale width, with fWidth as the distance from
        // the first center to the last, then shifts every sprite left by half of that. For
        // example, two 20-wide digits land at -10 and 10.
        if (iEndLabelNum > 1)
        {
            float fWidth = 0.0f;
            float fPos = 0.0f;

            for (i = 0; i < iEndLabelNum; i++)
            {
                if (i == 0 || i == iEndLabelNum - 1)
                {
                    fWidth += m_pPowerNumberSprites[i].transform.localScale.x * 0.5f;
                }
                else
                {
                    fWidth += m_pPowerNumberSprites[i].transform.localScale.x;
                }

                if (i > 0)
                {
                    fPos += m_pPowerNumberSprites[i].transform.localScale.x * 0.5f;
                }

                m_pPowerNumberSprites[i].transform.localPosition = new Vector3(fPos, 0, 0);

                fPos += m_pPowerNumberSprites[i].transform.localScale.x * 0.5f;
            }

            for (i = 0; i < iEndLabelNum; i++)
            {
                m_pPowerNumberSprites[i].transform.localPosition = new Vector3(
                    m_pPowerNumberSprites[i].transform.localPosition.x - fWidth * 0.5f, 0, 0);
            }
        }

        for (i = iEndLabelNum; i < 6; i++)
        {
            m_pPowerNumberSprites[i].gameObject.SetActive(false);
        }
    }
}
