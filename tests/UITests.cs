using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The screen framework: a screen opens from its id through UIManager.AddUI (its layout loaded by
/// AssetManager), a tap reaches the screen whose panel holds the button, and the screen closes.
/// </summary>
public class UITests
{
	/// <summary>
	/// Walks up until a folder holds Assets/Resources/ui. If the root is passed with no match,
	/// Parent gives null and the assert fails the test.
	/// </summary>
	static string AssetsPath()
	{
		DirectoryInfo pDir = new DirectoryInfo(AppContext.BaseDirectory);
		while (pDir != null && !Directory.Exists(Path.Combine(pDir.FullName, "Assets", "Resources", "ui")))
			pDir = pDir.Parent;
		Assert.NotNull(pDir);
		return Path.Combine(pDir.FullName, "Assets");
	}

	// A fresh scene with the "Loop" object and its UIManager started.
	static UIManager NewUIManager()
	{
		EngineLoop.Reset();
		EngineLoop.Init(AssetsPath(), Path.Combine(Path.GetTempPath(), "ui-tests"));
		GameObject pLoop = new GameObject("Loop");
		UIManager pManager = pLoop.AddComponent<UIManager>();
		// One frame runs before the check, so the new component has started and become
		// UIManager.Instance().
		EngineLoop.RunFrame(0.016f);
		Assert.Same(pManager, UIManager.Instance());
		pManager.SetParent(pLoop);
		// Only these two ids are registered here, with panel names equal to the ids.
		pManager.AddUIList("LanguageUI", "LanguageUI");
		pManager.AddUIList("LocationUI", "LocationUI");
		return pManager;
	}

	static UIBase Open(UIManager pManager, string strID)
	{
		UIBase pOpened = null;
		Assert.NotNull(pManager.AddUI(strID, (pUI, iSel) => pOpened = pUI));
		// Loads finish over frames, so this waits at most 10 frames of 0.016 s. If the callback
		// still hasn't fired, the next assert fails.
		for (int i = 0; i < 10 && pOpened == null; i++)
			EngineLoop.RunFrame(0.016f);
		Assert.NotNull(pOpened);
		Assert.Same(pOpened, pManager.GetUI(strID));
		return pOpened;
	}

	static GameObject Find(UIBase pUI, string strName)
	{
		// Passing true includes inactive children, so a button under a hidden object is still
		// found. The first match in hierarchy order wins, and null means no match.
		foreach (Transform pTrans in pUI.GetParentUI().GetComponentsInChildren<Transform>(true))
			if (pTrans.name == strName)
				return pTrans.gameObject;
		return null;
	}

	[Fact]
	public void ScreenOpensFromItsIdTakesItsClickAndCloses()
	{
		UIManager pManager = NewUIManager();
		UIBase pLanguage = Open(pManager, "LanguageUI");
		Assert.IsType<LanguageUI>(pLanguage);
		Assert.Equal("LanguageUI", pLanguage.m_strUIPanelName);
		Assert.True(pLanguage.GetActive());

		GameObject pClose = Find(pLanguage, "CloseButton");
		Assert.NotNull(pClose);
		Assert.True(pManager.IsInputPossible());
		// No frame runs after the tap, so the screen must close within the OnClick call itself.
		pManager.OnClick(pClose);

		Assert.Null(pManager.GetUI("LanguageUI"));
	}

	[Fact]
	public void ClickGoesOnlyToTheScreenHoldingTheButton()
	{
		UIManager pManager = NewUIManager();
		UIBase pLanguage = Open(pManager, "LanguageUI");
		UIBase pLocation = Open(pManager, "LocationUI");

		pManager.OnClick(Find(pLocation, "CloseButton"));

		Assert.Null(pManager.GetUI("LocationUI"));
		Assert.Same(pLanguage, pManager.GetUI("LanguageUI"));
	}

	[Fact]
	public void ClicksWaitWhileAScreenIsLoading()
	{
		UIManager pManager = NewUIManager();
		UIBase pLanguage = Open(pManager, "LanguageUI");

		// The second screen is asked for but not loaded yet: the tap is dropped.
		Assert.NotNull(pManager.AddUI("LocationUI"));
		pManager.OnClick(Find(pLanguage, "CloseButton"));
		Assert.Same(pLanguage, pManager.GetUI("LanguageUI"));

		// Once LocationUI has loaded, the same tap on LanguageUI is accepted and closes it.
		for (int i = 0; i < 10 && pManager.GetUI("LocationUI") == null; i++)
			EngineLoop.RunFrame(0.016f);
		pManager.OnClick(Find(pLanguage, "CloseButton"));
		Assert.Null(pManager.GetUI("LanguageUI"));
	}

	[Fact]
	public void AddUIOfAnOpenScreenCallsBackAtOnceAndOfAnUnknownIdGivesNothing()
	{
		UIManager pManager = NewUIManager();
		UIBase pLanguage = Open(pManager, "LanguageUI");

		UIBase pAgain = null;
		Assert.Null(pManager.AddUI("LanguageUI", (pUI, iSel) => pAgain = pUI));
		Assert.Same(pLanguage, pAgain);

		Assert.Null(pManager.AddUI("NoSuchScreen"));
		Assert.Equal(0, pManager.m_iAddUICnt);
	}
	[Fact]
	public void ListRowsAreClonedFromTheTemplateAndFoundByTheirButtons()
	{
		NewUIManager();
		// This hand-built tree is ListPanel, then a clipped panel holding UIPanel and
		// UIDraggablePanel, then a UIGrid. The template row "Item" sits under the grid and holds
		// Hide, ItemButton1 and ItemCard.
		GameObject pList = new GameObject("ListPanel");
		GameObject pClip = new GameObject("Panel(Clipped View)");
		pClip.transform.parent = pList.transform;
		pClip.AddComponent<UIPanel>();
		pClip.AddComponent<UIDraggablePanel>();
		GameObject pGrid = new GameObject("UIGrid");
		pGrid.transform.parent = pClip.transform;
		pGrid.AddComponent<UIGrid>();
		GameObject pRow = new GameObject("Item");
		pRow.transform.parent = pGrid.transform;
		GameObject pHide = new GameObject("Hide");
		pHide.transform.parent = pRow.transform;
		GameObject pButton = new GameObject("ItemButton1");
		pButton.transform.parent = pHide.transform;
		pButton.AddComponent<UIButton>();
		GameObject pIcon = new GameObject("ItemCard");
		pIcon.transform.parent = pButton.transform;
		pIcon.AddComponent<UITexture>();

		DragPanel pPanel = new DragPanel();
		pPanel.Create(pList);
		pPanel.SettingIconCnt(1, "ItemCard");
		pPanel.SettingButtonCnt(1);
		pPanel.SettingButtonInfo(0, "ItemButton1");
		// The asserts below check that the template row is hidden and row 2 has its own button.
		// GetByButtonGO maps that button to row 2, column 0, but the template's button maps to no
		// row.
		pPanel.ResetUICount(3, true);

		Assert.False(pRow.activeSelf);
		Assert.Equal(3, pPanel.GetPanelCount());
		PanelItemInfo pThird = pPanel.GetItem(2);
		Assert.NotNull(pThird.pPanelRootObj);
		Assert.Equal("ItemCard", pThird.pIconTexture[0].name);
		int iRow, iCol;
		Assert.True(pPanel.GetButtonByGO(pThird.pButtons[0].gameObject, out iRow, out iCol));
		Assert.Equal(2, iRow);
		Assert.Equal(0, iCol);
		Assert.False(pPanel.GetButtonByGO(pButton, out iRow, out iCol));

		// Fewer rows: the rows past the count go, lazily built rows start unbuilt.
		pPanel.ResetUICount(1, true);
		Assert.Equal(1, pPanel.GetPanelCount());
		// With false, kept rows are not built, so row 1 has no root object. Index 5 is past the
		// count of 2 and gives null.
		pPanel.ResetUICount(2, false);
		Assert.Null(pPanel.GetItem(1).pPanelRootObj);
		Assert.Null(pPanel.GetItem(5));
	}
}
