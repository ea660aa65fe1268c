using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tutorial overlay over a "work UI" (a screen, or GameUI in battle). The script loaded by
/// DataManager.LoadTutorialFile is a list of steps, one element each: its "text" is shown in
/// "TalkLabel"; a step with a "target" waits for a tap on the work UI's widget of that name and
/// passes that tap on to the work UI; a step without one goes on with a tap anywhere ("NextButton"
/// or the work UI). "drag"="1" marks a step in which battle skills are dragged onto targets.
/// "SkipButton" ends the tutorial. At the end the tutorial is marked cleared on the server and
/// TutorialManager.Close takes the overlay down.
/// </summary>
public class TutorialUI : UIBase
{
	protected class TutorialStep
	{
		public string strText = string.Empty;
		public string strTarget = string.Empty;
		public bool bDrag = false;
	}

	protected static TutorialUI m_pNowUI = null;

	protected UIBase m_pWorkUI = null;
	protected List<TutorialStep> m_pSteps = new List<TutorialStep>();
	protected int m_iStep = 0;
	protected UILabel m_pTalkLabel = null;

	public TutorialUI()
	{
	}

	/// <summary>
	/// True while the running battle tutorial step asks for a skill to be dragged.
	/// </summary>
	public static bool IsDragSkillMode()
	{
		if (m_pNowUI == null || TutorialManager.IsVisible() == false)
		{
			return false;
		}
		TutorialStep pStep = m_pNowUI.GetStep();
		return pStep != null && pStep.bDrag;
	}

	public override void Create()
	{
		base.Create();
		m_pNowUI = this;
		if (m_pParent == null)
		{
			return;
		}
		UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			if (pLabels[i].name == "TalkLabel")
			{
				m_pTalkLabel = pLabels[i];
			}
		}
	}

	public void SetData(UIBase pWorkUI)
	{
		m_pWorkUI = pWorkUI;
	}

	public override void InitUI()
	{
		base.InitUI();
		LoadSteps(DataManager.Instance().m_sTutorialText);
		m_iStep = 0;
		ShowStep();
	}

	protected void LoadSteps(string strScript)
	{
		m_pSteps.Clear();
		if (string.IsNullOrEmpty(strScript))
		{
			return;
		}
		System.Xml.XmlDocument pDoc = new System.Xml.XmlDocument();
		try
		{
			pDoc.LoadXml(strScript);
		}
		catch (System.Xml.XmlException)
		{
			// A plain text script: every line is a talk step.
			string[] pLines = strScript.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < pLines.Length; i++)
			{
				TutorialStep pStep = new TutorialStep();
				pStep.strText = pLines[i];
				m_pSteps.Add(pStep);
			}
			return;
		}
		foreach (System.Xml.XmlNode pNode in pDoc.DocumentElement.ChildNodes)
		{
			System.Xml.XmlElement pElem = pNode as System.Xml.XmlElement;
			if (pElem == null)
			{
				continue;
			}
			TutorialStep pStep = new TutorialStep();
			pStep.strText = pElem.HasAttribute("text") ? pElem.GetAttribute("text") : pElem.InnerText;
			pStep.strText = DataManager.Instance().GetGameText(pStep.strText);
			pStep.strTarget = pElem.GetAttribute("target");
			pStep.bDrag = pElem.GetAttribute("drag") == "1";
			m_pSteps.Add(pStep);
		}
	}

	protected TutorialStep GetStep()
	{
		if (m_iStep < 0 || m_iStep >= m_pSteps.Count)
		{
			return null;
		}
		return m_pSteps[m_iStep];
	}

	protected void ShowStep()
	{
		TutorialStep pStep = GetStep();
		if (pStep == null)
		{
			EndTutorial();
			return;
		}
		if (m_pTalkLabel != null)
		{
			m_pTalkLabel.text = pStep.strText;
		}
	}

	protected void NextStep()
	{
		m_iStep++;
		ShowStep();
	}

	protected void EndTutorial()
	{
		JCNetworkManager.Instance.SendTutorialClearReq(TutorialManager.m_iStep, null);
		m_pNowUI = null;
		TutorialManager.Close();
	}

	/// <summary>
	/// A tap while the tutorial runs over a screen.
	/// </summary>
	public void OnMenuClick(GameObject gs)
	{
		HandleClick(gs);
	}

	/// <summary>
	/// A tap while the tutorial runs over the battle.
	/// </summary>
	public void OnGameClick(GameObject gs)
	{
		HandleClick(gs);
	}

	public void OnGameRelease(GameObject gs)
	{
		TutorialStep pStep = GetStep();
		if (pStep != null && pStep.bDrag && m_pWorkUI != null)
		{
			m_pWorkUI.OnRelease(gs);
		}
	}

	public override void OnPress(GameObject gs)
	{
		TutorialStep pStep = GetStep();
		if (pStep != null && m_pWorkUI != null && (pStep.bDrag || (gs != null && gs.name == pStep.strTarget)))
		{
			m_pWorkUI.OnPress(gs);
		}
	}

	protected void HandleClick(GameObject gs)
	{
		if (gs == null)
		{
			return;
		}
		if (gs.name == "SkipButton")
		{
			EndTutorial();
			return;
		}
		TutorialStep pStep = GetStep();
		if (pStep == null)
		{
			return;
		}
		if (string.IsNullOrEmpty(pStep.strTarget))
		{
			NextStep();
			return;
		}
		if (gs.name != pStep.strTarget)
		{
			return;
		}
		if (m_pWorkUI != null)
		{
			m_pWorkUI.OnClick(gs);
		}
		NextStep();
	}

	public override void Release()
	{
		if (m_pNowUI == this)
		{
			m_pNowUI = null;
		}
		base.Release();
	}

	public override bool CloseUI()
	{
		return true;
	}
}
