/*
 * Runs the title screen: it finds the panel, door animation object, progress bar sprite and labels
 * among the parent's children by name, shows the app version, and attaches a FilePatchManager to
 * the parent. Patch progress arrives through SetPercent, which resizes the bar and opens the door
 * once the end step reaches 80 percent. Update keeps the title music playing, counts down the door
 * timer, and polls DataManager until game text is read, then advances the patch manager one step.
 * Create must run before SetActive, which uses the panel found there.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;
using System.IO;

public class TitleUI : UIBase
{    
    /// <summary>
    /// Progress bar whose x scale runs from 0 to 953, with height fixed at 16.
    /// </summary>
    protected UISprite  m_pPatchPercentSprite = null;
    protected UILabel m_pPatchFileLabel = null;
    protected UILabel m_pVersionLabel = null;

    /// <summary>
    /// Set when SetPercent receives 100 or more.
    /// </summary>
    protected bool m_bPatchEnd = false;

    /// <summary>
    /// Latches true once game text is read, so Update calls NextStep only that once.
    /// </summary>
    protected bool m_bCheckReadGameText = false;

    protected GameObject m_pOpenDoor = null;
    /// <summary>
    /// Set to 0.5 seconds by OpenDoor and reduced by Update while positive.
    /// </summary>
    public float m_fOpenTime = 0.0f;
    public bool m_bOpenDoor = false;

    protected UIPanel m_pPanel = null;
    public TitleUI()
    {

    }

    public override void Create()
    {
        base.Create();

        if (m_pParent == null)
            return;

        UIPanel[] comPanel = m_pParent.GetComponentsInChildren<UIPanel>();
        if (comPanel == null)
            return;

        for (int i = 0; i < comPanel.Length; i++)
        {
            // If several children share this name, the last one found is kept.
            if (comPanel[i].name == "Panel")
            {
                m_pPanel = comPanel[i];
            }
        }

        // Passing true includes inactive children, so door_ani is found even while hidden.
        Transform[] TransList = m_pParent.GetComponentsInChildren<Transform>(true);
        for(int i = 0; i < TransList.Length; i++)
        {
            if (TransList[i].name == "door_ani")
            {
                m_pOpenDoor = TransList[i].gameObject;
            }
        }

        UISprite[] comSprite = m_pParent.GetComponentsInChildren<UISprite>();
        if (comSprite == null)
            return;

        for (int i = 0; i < comSprite.Length; i++)
        {
            if (comSprite[i].name == "LoadingPercent")
            {
                m_pPatchPercentSprite = comSprite[i];
                // Zero width keeps the bar empty until progress arrives.
                m_pPatchPercentSprite.transform.localScale = new Vector3(0, 16, 1);
                m_pPatchPercentSprite.transform.gameObject.SetActive(false);
            }
        }

        UILabel[] comLabel = m_pParent.GetComponentsInChildren<UILabel>();
        if (comLabel == null)
            return;

        int iMajor;
        int iMinor;
        int iFix;
        string szVersion = string.Empty;
        szVersion = LineManager.GetAppVersion();

            DataManager.Instance().GetBuildVersion(szVersion, out iMajor, out iMinor, out iFix);
        for (int i = 0; i < comLabel.Length; i++)
        {
            if (comLabel[i].name == "Label")
            {
                m_pPatchFileLabel = comLabel[i];
                m_pPatchFileLabel.text = string.Empty;
            }
            else if (comLabel[i].name == "VersionLabel")
            {
                m_pVersionLabel = comLabel[i];
                m_pVersionLabel.text = "Version" + szVersion;

                if (FilePatchManager.IsDev())
                {
                    m_pVersionLabel.text = "Dev Version" + szVersion;
                }
            }
        }

        m_pParent.gameObject.AddComponent<FilePatchManager>();
                
    }

    public void OpenDoor()
    {
        // This guard means the door animation and its sound start only once.
        if (m_bOpenDoor == true)
            return;

        m_bOpenDoor = true;
        m_fOpenTime = 0.5f;

        if(m_pOpenDoor != null)
        {
            Animator anim = m_pOpenDoor.GetComponent<Animator>();
            if(anim != null)
            {
                anim.enabled = true;
                SoundManager.Instance().PlayEffect("TITLEANI01", false);
            }
        }
    }

    public override void Release()
    {
        base.Release();
    }

    public void SetPercent(int iPercent,ePatchStep eStep)
    {
        // Checked before clamping, so any value of 80 or more at the end step opens the door.
        if(iPercent >= 80 && eStep == ePatchStep.ePatchEnd)
        {
            OpenDoor();
        }

        if (iPercent < 0)
            iPercent = 0;
        else if(iPercent >= 100)
        {
            iPercent = 100;
            m_bPatchEnd = true;
        }

        if (m_pPatchPercentSprite == null)
            return;

        // At 0 or 1 percent the bar stays hidden.
        if (iPercent > 1)
        {
            m_pPatchPercentSprite.transform.gameObject.SetActive(true);

            // For example, 50 percent gives a width of 953 * 0.5 = 476.5.
            m_pPatchPercentSprite.transform.localScale = new Vector3(953.0f * (iPercent / 100.0f), 16, 1);
        }
        else
        {
            m_pPatchPercentSprite.transform.gameObject.SetActive(false);
        }

    }

    public void SetTextLabel(string strText)
    {
        if (m_pPatchFileLabel != null)
            m_pPatchFileLabel.text = strText;
    }

    public override bool Update()
    {
        FilePatchManager Patch = FilePatchManager.Instance();
        if (Patch == null)
            return false;


        {
            if (!SoundManager.Instance().IsPlayBgm())
            {
                SoundManager.Instance().PlayBGM("TITLE");
            }

            if(m_fOpenTime > 0.0f)
            {
                m_fOpenTime -= Time.deltaTime;
            }
        }

        if(m_bCheckReadGameText == false)
        {
            // Polled every frame until DataManager reports true.
            m_bCheckReadGameText = DataManager.Instance().CheckReadGameText();
            if (m_bCheckReadGameText)
            {
                Patch.NextStep();
            }
            return true;
        }
        else
        {
            return true;
        }
    }

    public override void SetActive(bool bActive)
    {
        // Depends on Create having found a child named Panel.
        m_pPanel.gameObject.SetActive(bActive);
    }
}
