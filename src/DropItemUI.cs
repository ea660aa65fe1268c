/*
 * Spawns reward icons at the screen spots of opened treasure boxes and credits them to the game UI
 * when they are removed. Create finds the hidden "DropItemIcon" object and fills a fixed pool of
 * GameTreasureBox_Item records. SetTresureBox_Item clones that object into the first record whose
 * bUse is false, sets its layering, label and position, and attaches an Eff_TreasureBox2D effect.
 * DelTresureBox_Item credits the item and destroys the clone, and every Update recomputes three
 * world-space reference points along a fixed screen row.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropItemUI : UIBase 
{
	protected GameObject	m_pDropItemIcon;
	protected int			m_nMakeIdx;
	
	public Camera m_pMainCamera;
	public GameUI m_pGameUI;
	public GameScene m_pGameScene;
	/// <summary>
	/// Pool of effect records. Entries stay null unless Create found the icon object, and
	/// SetTresureBox_Item skips null entries.
	/// </summary>
	protected GameTreasureBox_Item[] m_arrTresureBoxItemEff = new GameTreasureBox_Item[TREASUREBOXMAXCNT];
	public Vector3 m_vCenterPostion; // 중간
	public Vector3 m_vMinPostion;    // 가장 왼쪽
	public Vector3 m_vMaxPostion;    // 가장 오른쪽
	
	static Dictionary<string, int> m_dicDropCount;
	static Dictionary<string, int> m_dicDropCount2;
	public static int TREASUREBOXMAXCNT = 100;
	public override void Create()
	{
		base.Create();
		
		if (m_pParent == null)
			return;
		
		// init
		m_nMakeIdx = 0;
		
		// get component
		Transform[]	trObjs = m_pParent.GetComponentsInChildren<Transform>(true);
		
		foreach (Transform trObj in trObjs)
		{
			switch(trObj.name) {
			case "DropItemIcon" : 	m_pDropItemIcon = trObj.gameObject; 	break;
			}
		}
		
		// The pool is built only when the icon object exists, since every drop clones it. Without
		// it no drop can spawn.
		if (m_pDropItemIcon != null)
		{
			m_pDropItemIcon.SetActive(false);
			for(int i = 0; i < TREASUREBOXMAXCNT; ++i)
			{
				m_arrTresureBoxItemEff[i] = new GameTreasureBox_Item ();
				m_arrTresureBoxItemEff[i].bUse = false;
			}
		}
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	public override bool Update()
	{
		base.Update();
		// The reference points are refreshed on every frame, so they follow the current camera.
		SettingTreasureDropPostion ();
		return true;
	}	
	
	public void DelTresureBox_Item(GameTreasureBox_Item pGameTBox)
	{
		// When the dropped item matches the replay's selected item, the game UI's check marker is
		// shown.
		if(UIManager.Instance().m_pReplayInfo.iSelItem == pGameTBox.nItemIdx)
			m_pGameUI.m_pGetItemCheak.SetActive (true);
		// Id 2004 adds its count through AddInGameGold. Every other id calls AddInGameItem, which
		// takes no count.
		if(pGameTBox.nItemIdx == 2004)
			m_pGameUI.AddInGameGold (pGameTBox.nItemCnt);
		else
			m_pGameUI.AddInGameItem();
		
		// The sprite and the icon object are destroyed, but the pool record itself is left in
		// place.
		Destroy (pGameTBox.pItemSprite);
		Destroy (pGameTBox.pItemObj);
	}
	
	public void SetTresureBox_Item(GameObject pTreasureBox, int nItemId, int nItemCnt)
	{
		if (pTreasureBox == null)
			return;
		
		Vector3 vPos = pTreasureBox.transform.position;
		// Maps the box to a 1280x720 layout whose y runs negative downward from the top. On a
		// 1920x1080 screen, a box at (960, 540) gives nPosX = 960 * 0.667 = 640 and nPosY = -(1080
		// - 540) * 0.667 = -360.
		Vector3 vScreenP = m_pMainCamera.WorldToScreenPoint(vPos);
		float fWidthRatio = 1280f / Screen.width;
		float fHeightRatio = 720f / Screen.height;
		int nPosX = (int)(vScreenP.x * fWidthRatio);
		int nPosY = (int)(-(Screen.height - vScreenP.y) * fHeightRatio);
		
		ItemBase pDataItem = DataManager.Instance().GetItemData (nItemId);
		
		if (pDataItem == null)
			return;
		
		Eff_TreasureBox2D pEffect = null;
		// Depth grows by 10 for each spawned icon, so later drops draw above earlier ones. The
		// first icon uses 10 to 14 across its five parts, and the second uses 20 to 24.
		int nDepth = (m_nMakeIdx + 1) * 10;
		
		// Only one icon is spawned per call. A failed Instantiate moves on to the next free slot.
		for(int i = 0; i < TREASUREBOXMAXCNT; ++i)
		{
			if(m_arrTresureBoxItemEff[i] != null)
			{
				if(m_arrTresureBoxItemEff[i].bUse == false)
				{
					GameObject pItem = (GameObject)Instantiate (m_pDropItemIcon);
					
					if(pItem == null)
						continue;
					
					pItem.transform.parent = m_pDropItemIcon.transform.parent;
					pItem.name = "TreasureBox_Item_" + (i + 1);
					
					SetShopItemInfo (pItem, pDataItem, nItemCnt);
					
					Transform[]	trTexutres = pItem.gameObject.GetComponentsInChildren<Transform>(true);
					
					foreach (Transform trTexture in trTexutres)
					{
						switch(trTexture.name) 
						{
						case "BoxSprite" :
							trTexture.GetComponent<UISprite>().depth = nDepth + 2;
							break;
						case "DropItemTexture" :
							trTexture.GetComponent<UITexture>().depth = nDepth + 1;
							break;
						case "Back" :
							trTexture.GetComponent<UISprite>().depth = nDepth;
							break;
						case "Sprite" :
							trTexture.GetComponent<UISprite>().depth = nDepth + 3;
							break;
						case "QuantityLabel" :
							// The count label appears only for stacks above one. Id 2004 shows the
							// bare number and other ids show an "x" prefix, such as "x3". Its
							// depth is set either way.
							if(nItemCnt > 1)
							{
								if(pDataItem.iID == 2004)
								{
									trTexture.GetComponent<UILabel>().text = string.Empty + nItemCnt;
								}
								else
								{
									trTexture.GetComponent<UILabel>().text = "x" + nItemCnt;
								}
								trTexture.gameObject.SetActive(true);
							}
							trTexture.GetComponent<UILabel>().depth = nDepth + 4; 
							break;
						}
					}
					
					m_arrTresureBoxItemEff[i].pItemObj = pItem;
					m_arrTresureBoxItemEff[i].pPanel = pItem.GetComponent<UIPanel>();
					
					int nItemIdx = UIManager.Instance().m_pReplayInfo.iSelItem;
					// A hidden "GetItem" child is turned on when this drop is the replay's
					// selected item.
					if(nItemIdx == nItemId)
					{
						Transform[]	trGetItems =  pItem.gameObject.GetComponentsInChildren<Transform>(true);
						
						for(int j = 0; j < trGetItems.Length; j++)
						{
							if(trGetItems[j].name == "GetItem")
							{
								trGetItems[j].gameObject.SetActive(true);
							}
						}
					}

					m_arrTresureBoxItemEff[i].pItemObj.transform.localPosition = new Vector3(nPosX, nPosY, 1);
					m_arrTresureBoxItemEff[i].pItemObj.transform.localScale = new Vector3(1, 1, 1);
					
					// An Eff_TreasureBox2D already on the clone is reused, and one is added only
					// if missing. The effect gets the record, id and count before the record
					// stores the id and count.
					if(m_arrTresureBoxItemEff[i].pItemObj.GetComponent<Eff_TreasureBox2D>() == null)
						m_arrTresureBoxItemEff[i].pItemObj.AddComponent<Eff_TreasureBox2D>();
					
					pEffect = m_arrTresureBoxItemEff[i].pItemObj.GetComponent<Eff_TreasureBox2D>();
					pEffect.SetActive(m_arrTresureBoxItemEff[i], nItemId, nItemCnt);
					
					m_arrTresureBoxItemEff[i].nItemIdx = nItemId;
					m_arrTresureBoxItemEff[i].nItemCnt = nItemCnt;
					
					m_nMakeIdx++;
					break;
				}
			}
		}
	}
	
	public void SetShopItemInfo(GameObject pItemObj, ItemBase pData, int nItemCnt)
	{
		SetIconUI (pData, pItemObj, 0, 0, 0, nItemCnt, 1, null, 1f, false, 16f);
	}
	
	public void SettingTreasureDropPostion()
	{
		if(m_pGameScene.m_pMainCamera == null)
		{
			return;
		}
		// 등장 연출 중이라면
		if((m_pGameScene.m_pSummonScreenObj != null) &&
		   (m_pGameScene.m_pSummonScreenObj.GetComponent<Animation>() != null))
		{
			return ;
		}
		
		// Three points on screen row y = 160 are converted through the game scene's main camera:
		// the horizontal centre and 30 pixels in from each side.
		m_vCenterPostion = m_pGameScene.ScreenToWorld(m_pGameScene.m_pMainCamera, new Vector3(Screen.width/2, 160, 0), true);
		m_vMinPostion = m_pGameScene.ScreenToWorld(m_pGameScene.m_pMainCamera, new Vector3(30, 160, 0), true);
		m_vMaxPostion = m_pGameScene.ScreenToWorld(m_pGameScene.m_pMainCamera, new Vector3(Screen.width-30, 160, 0), true);
	}
}
