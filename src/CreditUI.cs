/*
 * Shows a scrolling credits screen built from an XML text resource. Create finds a hidden template
 * label and the panel to scroll, then ReadCreditFile sends CONFIG, COLOR and WORD elements to
 * their readers in document order. COLOR fills a name-to-colour table that later WORD elements
 * look up, and each WORD clones the template label and pushes the recorded bottom edge of the text
 * further down. Update waits out the start delay, moves the panel up at 30 units per second until
 * the text has passed, then waits the end delay and closes. Releasing a click opens a confirmation
 * popup whose callback can close the credits early.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

public class CreditUI : UIBase
{
    /// <summary>
    /// Template label, found by the name "CreditLabel". It is hidden, cloned once per WORD, and its
    /// parent becomes the parent of every clone.
    /// </summary>
    UILabel m_pOriginLabel = null;
    UIPanel m_pCreditPanel = null;
    /// <summary>
    /// Used only to give clones distinct names: the first word becomes WORD1, the second WORD2.
    /// </summary>
    int m_iWordCount = 0;
    /// <summary>
    /// Largest y + size over all words, in file units. Update compares the panel's height against
    /// this value minus 670 to decide that scrolling has finished.
    /// </summary>
    int m_iLastPosition = 0;
    /// <summary>
    /// Seconds counted after scrolling has finished. The screen closes once this passes
    /// m_fCloseWaitTime.
    /// </summary>
    float m_fBeginScrollEndTime  = 0;
    /// <summary>
    /// Seconds counted before scrolling starts. The panel stays still until this reaches
    /// m_fStatWaitTime.
    /// </summary>
    float m_fBeginScrollStartTime  = 0;
    float m_fCloseWaitTime = 0;
    float m_fStatWaitTime = 0;
    /// <summary>
    /// Filled by COLOR elements and read when each WORD is parsed. A WORD that names a colour
    /// defined later in the file therefore falls back to white.
    /// </summary>
    Dictionary<string, Color> m_pCreditColor = new Dictionary<string, Color>();
    float m_fScrollTime = 30;
    /// <summary>
    /// True while the confirmation popup opened from Update may still be showing, so CloseUI also
    /// removes "PopupUI". EndCreditFunc clears it.
    /// </summary>
    bool m_bClosePopup = false;
    /// <summary>
    /// Set on press only when no popup is open, so the release that dismisses a popup does not open
    /// another.
    /// </summary>
    bool m_bMouseDown = false;
    public CreditUI()
    {
    }
    public override void Create()
    {
        base.Create();
        // If several labels share the name, the loop keeps the last match.
        UILabel[] LabelArray = m_pParent.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < LabelArray.Length; i++)
        {
            if (LabelArray[i].name == "CreditLabel")
            {
                m_pOriginLabel = LabelArray[i];
                m_pOriginLabel.gameObject.SetActive(false);
            }
        }
        UIPanel[] PanelArray = m_pParent.GetComponentsInChildren<UIPanel>();
        for (int i = 0; i < PanelArray.Length; i++)
        {
            if (PanelArray[i].name == "CreditPanel")
            {
                m_pCreditPanel = PanelArray[i];
            }
        }
        // Must run after the label search, because every WORD clones m_pOriginLabel.
        ReadCreditFile();
    }
    public void ReadCreditFile()
    {
        TextAsset textAsset = null;
        // Without the resource no words are added and m_iLastPosition stays 0, so Update ends the
        // credits once the panel rises above -670.
        textAsset = Resources.Load("ui/common/credit", typeof(TextAsset)) as TextAsset;
        if (textAsset == null)
        {
            return;
        }
        XmlDocument xmlDoc = new XmlDocument();
        // With a null resolver, XmlDocument does not fetch external DTDs or entities referenced by
        // the file.
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(new StringReader(textAsset.ToString()));
        XmlNode xmlNode = xmlDoc.DocumentElement;//받아온 DocumentElement
        // Comments and text nodes fail the cast and are skipped. Element names are matched
        // case-sensitively, and any other name is ignored.
        for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
        {
            XmlElement childElement = xmlNode.ChildNodes[i] as XmlElement;
            if (childElement == null)
            {
                continue;
            }

            if (xmlNode.ChildNodes[i].Name == "CONFIG")
            {
                ReadConfig(childElement);
            }
            if (xmlNode.ChildNodes[i].Name == "COLOR")
            {
                ReadColor(childElement);
            }
            if (xmlNode.ChildNodes[i].Name == "WORD")
            {
                ReadWord(childElement);
            }
        }
    }
    public void ReadConfig(XmlElement pElement)
    {
        if (pElement == null)
        {
            return;
        }
        string Attribute = string.Empty;
        // Each attribute is optional. If it is absent the field keeps its value; if it does not
        // parse, the value is reset. TryParse writes 0 on failure, so the reset is what supplies
        // the default. A missing EndTime therefore leaves 0, while EndTime="abc" gives 1.
        if (pElement.HasAttribute("Scroll") == true)
        {
            Attribute = pElement.GetAttribute("Scroll");
            if (float.TryParse(Attribute, out m_fScrollTime) == false)
            {
                m_fScrollTime = 30;
            }
        }


        if (pElement.HasAttribute("EndTime") == true)
        {
            Attribute = pElement.GetAttribute("EndTime");
            if (float.TryParse(Attribute, out m_fCloseWaitTime) == false)
            {
                m_fCloseWaitTime = 1;
            }
        }

        if (pElement.HasAttribute("StartTime") == true)
        {
            Attribute = pElement.GetAttribute("StartTime");
            if (float.TryParse(Attribute, out m_fStatWaitTime) == false)
            {
                m_fStatWaitTime = 1;
            }
        }
    }
    public void ReadColor(XmlElement pElement)
    {
        if (pElement == null)
        {
            return;
        }

        string ColorName = string.Empty;
        string Attribute = string.Empty;

        float colorA = 0;
        float colorR = 0;
        float colorG = 0;
        float colorB = 0;
        // Components are written on a 0–255 scale and divided by 255 below. A missing or bad
        // component counts as 0, so an element without A gives a fully transparent colour. For
        // example, R=255 G=128 B=0 A=255 becomes (1, about 0.502, 0, 1).
        if (pElement.HasAttribute("Name") == true)
        {
            ColorName = pElement.GetAttribute("Name");
        }
        if (pElement.HasAttribute("R") == true)
        {
            Attribute = pElement.GetAttribute("R");
            if (float.TryParse(Attribute, out colorR) == false)
            {
                colorR = 0;
            }
        }
        if (pElement.HasAttribute("G") == true)
        {
            Attribute = pElement.GetAttribute("G");
            if (float.TryParse(Attribute, out colorG) == false)
            {
                colorG = 0;
            }
        }
        if (pElement.HasAttribute("B") == true)
        {
            Attribute = pElement.GetAttribute("B");
            if (float.TryParse(Attribute, out colorB) == false)
            {
                colorB = 0;
            }
        }
        if (pElement.HasAttribute("A") == true)
        {
            Attribute = pElement.GetAttribute("A");
            if (float.TryParse(Attribute, out colorA) == false)
            {
                colorA = 0;
            }
        }
        // Elements without a Name are dropped. A repeated Name makes Dictionary.Add throw
        // ArgumentException, which propagates out of ReadCreditFile and Create.
        if (string.IsNullOrEmpty(ColorName) == false)
        {
            m_pCreditColor.Add(ColorName, new Color(colorR / 255.0f, colorG / 255.0f, colorB / 255.0f, colorA / 255.0f));
        }
    }
    public void ReadWord(XmlElement pElement)
    {
        if (pElement == null)
        {
            return;
        }

        string Text = string.Empty;
        if (pElement.HasAttribute("Text") == true)
        {
            Text = pElement.GetAttribute("Text");
        }
        string Attribute = string.Empty;
        // A missing Size leaves 0, so the label is scaled to zero. An unparsable Size gives 1.
        int iSize = 0;
        if (pElement.HasAttribute("Size") == true)
        {
            Attribute = pElement.GetAttribute("Size");
            if (int.TryParse(Attribute, out iSize) == false)
            {
                iSize = 1;
            }
        }

        // Font is clamped to 1..3 only when the attribute is present; the default is 2. For
        // example, "7" becomes 3, "0" becomes 1 and "abc" becomes 2.
        int iFont = 2;
        if (pElement.HasAttribute("Font") == true)
        {
            Attribute = pElement.GetAttribute("Font");
            if (int.TryParse(Attribute, out iFont) == false)
            {
                iFont = 2;
            }
            if (iFont >= 3)
            {
                iFont = 3;
            }
            if (iFont < 1)
            {
                iFont = 1;
            }
        }

        // A missing X or Y gives 0, and an unparsable one gives 1.
        int x = 0;
        if (pElement.HasAttribute("X") == true)
        {
            Attribute = pElement.GetAttribute("X");
            if (int.TryParse(Attribute, out x) == false)
            {
                x = 1;
            }
        }
        int y = 0;
        if (pElement.HasAttribute("Y") == true)
        {
            Attribute = pElement.GetAttribute("Y");
            if (int.TryParse(Attribute, out y) == false)
            {
                y = 1;
            }
        }
        // Only "L", "C" and "R" change the pivot in AddWord. Any other value leaves the pivot the
        // template label had.
        string sort = "L";
        if (pElement.HasAttribute("Sort") == true)
        {
            sort = pElement.GetAttribute("Sort");
        }
        // Color names a COLOR entry. An absent or unknown name gives white.
        Color color = Color.white;
        if (pElement.HasAttribute("Color") == true)
        {
            Attribute = pElement.GetAttribute("Color");
            if (m_pCreditColor.TryGetValue(Attribute, out color) == false)
            {
                color = Color.white;
            }
        }
        AddWord(x, y, iSize, iFont, color, Text, sort);
    }
    public void AddWord(int x, int y, int iSize, int iFont, Color color, string Text, string sort)
    {
        // The counter is incremented before cloning, so names start at WORD1.
        m_iWordCount++;
        GameObject newObj = GameObject.Instantiate(m_pOriginLabel.gameObject);
        if (newObj == null)
        {
            return;
        }
        newObj.name = "WORD" + m_iWordCount;
        UILabel Label = newObj.GetComponent<UILabel>();
        if (Label == null)
        {
            return;
        }
        if (sort == "L")
        {
            Label.pivot = UIWidget.Pivot.Left;
        }
        else if (sort == "C")
        {
            Label.pivot = UIWidget.Pivot.Center;
        }
        else if (sort == "R")
        {
            Label.pivot = UIWidget.Pivot.Right;
        }

        if (iFont == 1)
        {
            Label.eRefType = UILabel.eFontRefType.SmallFont;
        }
        else if (iFont == 2)
        {
            Label.eRefType = UILabel.eFontRefType.MediumFont;
        }
        else if (iFont == 3)
        {
            Label.eRefType = UILabel.eFontRefType.LargeFont;
        }
        Label.text = Text;
        Label.color = color;

        Label.gameObject.SetActive(true);
        // The label is reparented before it is positioned, so x and y are interpreted in the
        // template parent's local space and not in world space.
        Label.gameObject.transform.parent = m_pOriginLabel.gameObject.transform.parent;
        // Y grows downward in the file, so it is negated. Y=100 places the label 100 units below
        // the origin.
        Label.transform.localPosition = new Vector3(x, -y, 0);
        Label.transform.localScale = new Vector3(iSize, iSize, 1);
        // Records the lowest extent of the text. For example, a word at Y=1200 with Size=40 raises
        // m_iLastPosition to 1240 if it was smaller.
        if (m_iLastPosition < (y + iSize))
        {
            m_iLastPosition = y + iSize;
        }
    }
    public override void Release()
    {
    }
    public override bool Update()
    {
        // A press is recorded only when no popup is open.
        if(Input.GetKeyDown(KeyCode.Mouse0) == true)
        {
            if(UIManager.Instance().GetUI("PopupUI") == null)
            {
                m_bMouseDown = true;
            }
        }
        if(Input.GetKeyUp(KeyCode.Mouse0) == true)
        {
            if(m_bMouseDown == true)
            {
                m_bClosePopup = true;
                UIManager.Instance().OpenPopup(EndCreditFunc, null, DataManager.Instance().GetGameText("RequireCloseCredit"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel);
            }
            m_bMouseDown = false;
        }
        // During the start delay the method returns before any movement or end check.
        if (m_fBeginScrollStartTime < m_fStatWaitTime)
        {
            m_fBeginScrollStartTime += Time.deltaTime;
            return true;
        }
        // Fixed rate of 30 units per second, independent of frame rate. The Scroll value read from
        // CONFIG does not enter this step.
        float fPos = 30.0f * Time.deltaTime;
        float fOriginPos = m_pCreditPanel.transform.localPosition.y;
        // Scrolling is finished once the panel's local y passes m_iLastPosition - 670. With
        // m_iLastPosition = 1240 the threshold is 570, about 19 seconds from y = 0. The end timer
        // then runs, and returning false after CloseUI reports that this UI is done.
        if (fOriginPos > (m_iLastPosition - 670.0f))
        {
            m_fBeginScrollEndTime += Time.deltaTime;
            if (m_fBeginScrollEndTime > m_fCloseWaitTime)
            {
                CloseUI();
                return false;
            }
            return true;
        }
        if (m_pCreditPanel != null)
        {
            m_pCreditPanel.transform.localPosition = new Vector3(m_pCreditPanel.transform.localPosition.x, m_pCreditPanel.transform.localPosition.y + fPos, m_pCreditPanel.transform.localPosition.z);
        }
        return true;
    }

    public override void OnPress(GameObject gs)
    {
    }

    public override void OnMouseOut(GameObject gs)
    {
    }

    public override void OnRelease(GameObject gs)
    {
    }

    /// <summary>
    /// Also removes "PopupUI" when the timer ends the credits while the confirmation popup may
    /// still be open.
    /// </summary>
    public override bool CloseUI()
    {
        UIManager.Instance().RemoveUI("CreditUI");
        if(m_bClosePopup == true)
        {
            UIManager.Instance().RemoveUI("PopupUI");
        }
        return base.CloseUI();
    }

    public override void OnClick(GameObject gs)
    {
    }
    /// <summary>
    /// Popup callback. It clears the flag first so that CloseUI does not remove the popup a second
    /// time. On cancel the credits keep scrolling.
    /// </summary>
    public void EndCreditFunc(bool bOK)
    {
        m_bClosePopup = false;
        if(bOK == true)
        {
            CloseUI();
        }
    }
}
