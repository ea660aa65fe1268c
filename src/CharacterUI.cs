/*
 * Drives a Unity editor screen for assembling a character model: it loads or creates a model
 * description, swaps mesh parts, animations and weapons, places timed animation events on a
 * timeline, and writes the results back as XML under Assets\Resources. Create and InitDisplay bind
 * the UI widgets by object name once. After that, clicks arrive through OnClick, popup choices
 * through OnSelect, and file picks through OpenFile, which acts on whatever m_eNowEditType the
 * click recorded. Update runs every frame to sync the play slider, drag event buttons, fire due
 * events on the drawn model, and copy edited scale and effect fields into the current display's
 * ModelDisplayInfo. m_PlayModel holds the data that SaveXml writes and m_pUnitDraw shows it, so
 * most edits update both.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Expects m_pParent (from UIBase) to contain the widgets that are looked up by name; OnClick does
/// nothing until SetParentTool has supplied the ChTool.
/// </summary>
public class CharacterUI : UIBase
{
	/// <summary>
	/// Number of effect ID/file rows. Create clones the single "EffectList" widget up to this many
	/// rows, and Update, SelDisplay and the ShowButton handler all loop over exactly this count.
	/// </summary>
	protected const int EffectListCount = 10;

	protected UIPopupList	m_pPartList;
	protected UIPopupList	m_pDipslayList;
	protected UIPopupList	m_pAniList;
	protected UIPopupList	m_pGroupList;
	protected UIPopupList	m_pAniEventList;

	protected UIPopupList	m_pMainList;
	protected UIPopupList	m_pSubList;

	protected UIPopupList	m_pTopList;
	protected UIPopupList	m_pMiddleList;
	protected UIPopupList	m_pBottomList;

	protected UIInput		m_pScaleInput;

	protected UIInput		m_pEventFInput;		//이벤트1
	protected UIInput		m_pEventSInput;		//이벤트2
	protected UIInput		m_pEventTInput;		//이벤트3
	protected UIInput		m_pEventFrInput;	//이벤트4

	protected UIInput		m_pMWScaleInput;
	protected UIInput		m_pSWScaleInput;

	/// <summary>
	/// One timeline button per event slot: index 0 is the scene's "EventButton" and the rest are
	/// clones made in CreateEventCloneButton; button i always stands for event i of m_pEvent.
	/// </summary>
	protected GameObject[]	m_pEventbuttons		= new GameObject[AniEventInfo.MAXANIEVENT];
	/// <summary>
	/// Popup panel for editing one event; it stays hidden until ProcEditAniEvent opens it.
	/// </summary>
	protected GameObject	m_pEventEditUI;

	/// <summary>
	/// Model object last seen from m_pUnitDraw.GetOwnwerModel(); Update compares against it to
	/// notice a new model and rebuild the bone lists.
	/// </summary>
	protected GameObject	m_pBipedOwner;
	/// <summary>
	/// First BoxCollider under m_pParent. It starts disabled, OnClick enables it while a file
	/// browser is open, and OpenFile disables it again when the pick comes back.
	/// </summary>
	protected BoxCollider	m_pRootBox;

	protected UISlider		m_pAniPlaySlider;
	protected UILabel		m_pAniPlayLabel;

	/// <summary>
	/// Caption labels beside the four event inputs; InitAniEventUI sets them to the parameter names
	/// of the chosen event type.
	/// </summary>
	protected UILabel		m_pFParam;
	protected UILabel		m_pSParam;
	protected UILabel		m_pTParam;
	protected UILabel		m_pFrParam;

	/// <summary>
	/// True while an eEvent_SummonSkillBack event has switched the camera to black; the next such
	/// event, or reaching either end of the clip, switches it back.
	/// </summary>
	protected bool bCameraBlack = false;

	protected ChTool		m_pChTool;
	/// <summary>
	/// Model folder relative to Resources, with backslashes and a trailing separator; picked parts
	/// and animations are accepted only when their folder equals it exactly.
	/// </summary>
	protected string		m_DefFolder;
	/// <summary>
	/// Absolute directory of the model folder; OpenFile ignores part and animation picks whose
	/// directory differs from it.
	/// </summary>
	protected string		m_DefFullPath;
	protected ModelInfo		m_PlayModel;

	protected GameModelDraw	m_pUnitDraw;

	protected eModelPartType m_eNowPartType;
	protected eAniType m_eNowAniType;
	protected eAniGroupType m_eNowAniGroupType;

	/// <summary>
	/// ID of the ModelDisplayInfo being edited, i.e. the value shown in DisplayList, not its list
	/// index.
	/// </summary>
	protected int				m_iSelDisplay;

	/// <summary>
	/// Which file-browser request is pending; OnClick sets it and OpenFile consumes it and resets
	/// it to eNone.
	/// </summary>
	protected eNowPlayStyle		m_eNowEditType;

	protected bool m_bPlayAnim;
	/// <summary>
	/// Slider value seen at the end of the previous Update; a different value on the next frame
	/// means the user moved the slider.
	/// </summary>
	protected float m_fPlayFrame = 0.0f;

	/// <summary>
	/// Events of the selected animation, or null when the current group has no file for it; SelAni
	/// replaces it on every selection.
	/// </summary>
	protected AniEventInfo		m_pEvent;
	/// <summary>
	/// Event taken from m_pEvent in OnPress. The reference is kept after Update removes that event
	/// during a drag, so its type and parameters can be copied onto the re-added entry.
	/// </summary>
	public    EventParam		m_pDragEventParam;

	/// <summary>
	/// Index of the event button being dragged, or -1 when none; OnPress sets it, OnRelease clears
	/// it, and Update changes it each time the event is re-added.
	/// </summary>
	public    int				m_iDragAniEvent	= -1;
	/// <summary>
	/// Mouse position at press. Once the mouse moves more than 15 pixels from it, Update sets it to
	/// (-999, -999) so every later frame of the same press keeps moving the event.
	/// </summary>
	public    Vector3			m_PressMousePos;

	/// <summary>
	/// Rotation saved by an eEvent_FixedRotation event so that a later one with P2 "1" can restore
	/// it.
	/// </summary>
	private	  int				m_iBeginEventRot;

	/// <summary>
	/// Index of the event open in the edit panel, or -1; SetAniEvent and the delete button act on
	/// this slot.
	/// </summary>
	protected  int				m_iEventNum		= -1;

	/// <summary>
	/// Looping effects keyed by the Loop parameter (P4) of eEvent_Effect; used to avoid spawning
	/// the same loop twice and to stop one loop by its key.
	/// </summary>
	protected Dictionary<string, EffectElement> m_pLoopEffects = new Dictionary<string, EffectElement>();

	/// <summary>
	/// Effect rows; each caches strFile and strID so Update can tell when the row's inputs have
	/// changed.
	/// </summary>
	protected EffectListInfo[] m_pEffetLists = new EffectListInfo[EffectListCount];

	/// <summary>
	/// Binds widgets under m_pParent by object name and builds the cloned UI rows. The order
	/// matters: labels and inputs first, then InitDisplay binds the popup lists, then the event
	/// editor and its buttons, and the effect rows last. A missing piece makes the method return,
	/// which leaves everything after it unbound.
	/// </summary>
	public override void Create()
	{
		if(m_pParent == null)
			return ;

		BoxCollider[] c = m_pParent.GetComponentsInChildren<BoxCollider>();
		if(c != null)
		{
			m_pRootBox = c[0];
			m_pRootBox.enabled = false;
		}

		UISlider[] sli = m_pParent.GetComponentsInChildren<UISlider>();
		if(sli == null)
			return ;

		// The first slider under m_pParent is used as the animation timeline.
		m_pAniPlaySlider = sli[0];

		// Labels and inputs are matched by exact object name and unmatched names are ignored, so
		// renaming a widget in the scene leaves its field null.
		UILabel[] labs = m_pParent.GetComponentsInChildren<UILabel>();
		int i = 0;
		for(i = 0; i < labs.Length; i++)
		{
			if(labs[i].name == "PlayLabel")
			{
				m_pAniPlayLabel = labs[i];
			}
			else if(labs[i].name == "EventFirst")
			{
				m_pFParam   = labs[i];
			}
			else if(labs[i].name == "EventSecond")
			{
				m_pSParam   = labs[i];
			}
			else if(labs[i].name == "EventThird")
			{
				m_pTParam   = labs[i];
			}
			else if(labs[i].name == "EventFourth")
			{
				m_pFrParam   = labs[i];
			}
		}

		UIInput[] ins = m_pParent.GetComponentsInChildren<UIInput>();
		if(ins == null)
			return ;

		for(i = 0; i < ins.Length; i++)
		{
			if(ins[i] == null)
				continue;

			// The three scale inputs use separate ifs and the event inputs an else-if chain;
			// either way each object can match only one name.
			if(ins[i].name == "ScaleEdit")
			{
				m_pScaleInput = ins[i];
			}

			if(ins[i].name == "SWScaleEdit")
			{
				m_pSWScaleInput = ins[i];
			}

			if(ins[i].name == "MWScaleEdit")
			{
				m_pMWScaleInput = ins[i];
			}

			if(ins[i].name == "InputFirst")
			{
				m_pEventFInput   = ins[i];
			}
			else if(ins[i].name == "InputSecond")
			{
				m_pEventSInput   = ins[i];
			}
			else if(ins[i].name == "InputThird")
			{
				m_pEventTInput   = ins[i];
			}
			else if(ins[i].name == "InputFourth")
			{
				m_pEventFrInput   = ins[i];
			}
		}

		InitDisplay();

		// AniEditParent is searched for scene-wide, so it does not have to sit under m_pParent.
		if(m_pEventEditUI == null)
		{
			m_pEventEditUI = GameObject.Find("AniEditParent");
		}

		if(m_pEventEditUI == null)
			return ;

		m_pEventEditUI.SetActive(false);

		CreateEventCloneButton();

		int iCount = 0;

		// Every GameObject in the scene is scanned for the one named "EffectList". Renaming it to
		// "EffectList1" stops it from matching again and gives it the name the ShowButton handler
		// toggles.
		GameObject [] Objects = UnityEngine.Object.FindObjectsOfType(typeof(GameObject)) as GameObject [];
		if(Objects != null)
		{
			for(i = 0; i < Objects.Length; i++)
			{
				if(Objects[i].name == "EffectList")
				{
					Objects[i].name	= "EffectList1";

					m_pEffetLists[0] = new EffectListInfo();
					m_pEffetLists[0].pParent = Objects[i];

					// Row 0 reuses the found object and rows 1 to 9 are clones under the same
					// parent; row j sits 23 units below row 0, so row 3 is placed at row 0's y
					// minus 69.
					for(int j = 0; j < EffectListCount; j++)
					{
						if(j != 0)
						{
							m_pEffetLists[j] = new EffectListInfo();
							m_pEffetLists[j].pParent = GameObject.Instantiate (m_pEffetLists[0].pParent);
						}

						if(m_pEffetLists[j] == null)
							continue;

						m_pEffetLists[j].pParent.transform.parent = m_pEffetLists[0].pParent.transform.parent;

						m_pEffetLists[j].pParent.name = "EffectList" + (j + 1);
						m_pEffetLists[j].pParent.gameObject.transform.localScale = new Vector3(1, 1, 1);
						m_pEffetLists[j].pParent.gameObject.transform.localPosition = new Vector3(m_pEffetLists[0].pParent.transform.localPosition.x, m_pEffetLists[0].pParent.transform.localPosition.y + (-23 * j), m_pEffetLists[0].pParent.transform.localPosition.z);

						// Each row's ID and file inputs are found by name inside that row's own
						// object.
						ins = m_pEffetLists[j].pParent.GetComponentsInChildren<UIInput>();
						if(ins == null)
							continue;

						iCount = 0;
						for(iCount = 0; iCount < ins.Length; iCount++)
						{
							if(ins[iCount].name == "InputID")
							{
								m_pEffetLists[j].pInputID = ins[iCount];
							}
							else if(ins[iCount].name == "InputFile")
							{
								m_pEffetLists[j].pInputFile = ins[iCount];
							}
						}

						// Empty caches match the empty inputs, so Update sees no change until a
						// row is edited.
						m_pEffetLists[j].strFile = string.Empty;
						m_pEffetLists[j].strID  = string.Empty;

					}
					// Only the first object named "EffectList" is used.
					break;
				}
			}
		}
	}


	public void InitDisplay()
	{
		// Shorthand that also resets DisplayList to the single entry "1" and makes display 1
		// current.
		InitDisplay(true);
	}

	//Init 우측 메뉴
	public void InitDisplay(bool bAddDisplay)
	{
		// Refills each known popup list by name. The part, animation and group lists get one entry
		// per enum value in enum order, which SelGroup, SelDisplay and the delete handlers rely on
		// when they overwrite items by enum index. With bAddDisplay false, DisplayList is only
		// emptied and its field keeps the earlier binding, so ProcOpen can fill it with the loaded
		// IDs.
		int i = 0;
		int j = 0;

		UIPopupList[] lists = m_pParent.GetComponentsInChildren<UIPopupList>();
		if(lists == null)
			return ;
		
		for(i = 0; i < lists.Length; i++)
		{
			if(lists[i] == null)
				continue;

			if(lists[i].name == "PartList")
			{
				lists[i].items.Clear();

				for(j = 0; j < (int)eModelPartType.eModelPartEnd; j++)
					lists[i].items.Add(GameModelDraw.PartNames[j]);

				lists[i].selection = lists[i].items[0];
				m_pPartList	= lists[i];
			}
			else if(lists[i].name == "AniList")
			{
				lists[i].items.Clear();

				for(j = 0; j < (int)eAniType.eAnimMax; j++)
					lists[i].items.Add(GameModelDraw.PlayAniNames[j]);

				lists[i].selection = lists[i].items[0];
				m_pAniList	= lists[i];
			}
			else if(lists[i].name == "GroupList")
			{
				lists[i].items.Clear();

				for(j = 0; j < (int)eAniGroupType.eAni_End; j++)
					lists[i].items.Add(GameModelDraw.AniGroupNames[j]);

				lists[i].selection = lists[i].items[0];
				m_pGroupList = lists[i];
			}
			else if(lists[i].name == "DisplayList")
			{
				lists[i].items.Clear();

				if(bAddDisplay)
				{
					lists[i].items.Add(1.ToString());
					lists[i].selection	= lists[i].items[0];
					m_pDipslayList		= lists[i];
					m_iSelDisplay		= 1;
				}
			}
			else if(lists[i].name == "MainBoneList")
			{
				// The five bone lists start with the placeholder "Bone"; Update fills in real bone
				// names once a model exists, and SaveXml skips any selection still equal to
				// "Bone".
				lists[i].items.Clear();
				lists[i].items.Add("Bone");
				m_pMainList		= lists[i];
				m_pMainList.selection = lists[i].items[0];
			}
			else if(lists[i].name == "SubBoneList")
			{
				lists[i].items.Clear();
				lists[i].items.Add("Bone");
				m_pSubList		= lists[i];
				m_pSubList.selection = lists[i].items[0];
			}
			else if(lists[i].name == "TopBoneList")
			{
				lists[i].items.Clear();
				lists[i].items.Add("Bone");
				m_pTopList		= lists[i];
				m_pTopList.selection = lists[i].items[0];

			}
			else if(lists[i].name == "MiddileBoneList")
			{
				lists[i].items.Clear();
				lists[i].items.Add("Bone");
				m_pMiddleList		= lists[i];
				m_pMiddleList.selection = lists[i].items[0];
			}
			else if(lists[i].name == "BottomBoneList")
			{
				lists[i].items.Clear();
				lists[i].items.Add("Bone");
				m_pBottomList		= lists[i];
				m_pBottomList.selection = lists[i].items[0];
			}
			else if(lists[i].name == "AniEvent")
			{
				// Event type names are appended in AniEventManager.EventNames order, so an item
				// index equals its eAniEventType value, which SelAniEvent casts directly. Unlike
				// the other lists this one is not cleared first.
				m_pAniEventList = lists[i];

				for(j = 0; j < AniEventManager.EventNames.Length; j++)
					lists[i].items.Add(AniEventManager.EventNames[j]);

				lists[i].selection	= lists[i].items[0];

			}
		}
	}

	//이벤트 버튼 연결
	public void CreateEventCloneButton()
	{
		// Makes MAXANIEVENT buttons in total: the scene's EventButton plus MAXANIEVENT - 1 clones
		// under "AniEvent -Anchor". Clones are named EventButton1 and up and the original becomes
		// EventButton0, the names that OnClick and OnPress turn back into event indexes. The
		// starting x of 162, 174 and so on is temporary; ReCountButtonPos places the buttons by
		// event time.
		GameObject parent = GameObject.Find("AniEvent -Anchor");
		GameObject obj    = GameObject.Find("EventButton");

		if(parent == null || obj == null)
		{
			return;
		}

		m_pEventbuttons[0] = obj;

		for(int i = 0; i < AniEventInfo.MAXANIEVENT - 1; i++)
		{
			GameObject temp = UnityEngine.Object.Instantiate (obj);
			if(temp == null)
				continue;

			temp.transform.name = "EventButton" + (i + 1);

			temp.transform.parent = parent.transform;
			temp.transform.localScale = new Vector3(1, 1, 1);
			Vector3 vec = new Vector3(150, 60, 0);
			vec.x		= vec.x + ((i + 1) * 12);
			temp.transform.localPosition = vec;
			temp.SetActive(false);

			m_pEventbuttons[i + 1] = temp;
		}
		obj.name = "EventButton0";
		// All buttons start hidden; ReCountButtonPos shows one per existing event.
		obj.SetActive(false);
	}

	public override void Release()
	{
	}

	public void ClearLoopEffects()
	{
		// Destroys every looping effect and empties the map; called from SelDisplay, ProcNew,
		// ProcOpen and the ClearEffect button.
		EffectManager pEffect = EffectManager.Instance();

		if(m_pLoopEffects.Count > 0)
		{
			foreach(var item in m_pLoopEffects.Values)
			{
				pEffect.DestroyEffect(item);
			}
		}

		m_pLoopEffects.Clear();
	}

	/// <summary>
	/// Stops one looping effect by its Loop key; an unknown key is ignored.
	/// </summary>
	public void ClearLoopEffectElement(string strParam)
	{
		EffectElement element;
		if(m_pLoopEffects.TryGetValue(strParam, out element))
		{
			EffectManager.Instance().DestroyEffect(element);
			m_pLoopEffects.Remove(strParam);
		}
	}

	/// <summary>
	/// Per-frame work in a fixed order: drag handling, event firing, model update, timeline slider,
	/// model scale, bone list refresh, weapon scale and effect rows. Everything after the first
	/// check needs a drawn model; without one the method just returns. Every path returns true.
	/// </summary>
	public override bool Update()
	{
		DataManager.Instance().CheckGameConfigFile();
		if(m_pUnitDraw == null)
			return true;

		//컨트롤 DragEvent
		if(m_iDragAniEvent >= 0)
		{
			// A drag starts only after a move of more than 15 pixels on either axis; after that
			// m_PressMousePos is parked far away, so the test passes on each following frame of
			// the press.
			if(Math.Abs(Input.mousePosition.x - m_PressMousePos.x) > 15 ||
					Math.Abs(Input.mousePosition.y - m_PressMousePos.y) > 15)
			{
				m_PressMousePos = new Vector3(-999, -999, 0);

				// Mouse x is scaled to a 1280-wide range and mapped onto the timeline that
				// ReCountButtonPos lays out from x 150 to 1150. For example, a mouse at 960 on a
				// 1920-pixel screen gives fx 640 and fTime (640 - 150) / 1000 = 0.49; anything
				// left of 150 clamps to 0 and anything right of 1150 to 1.
				float fx = (Input.mousePosition.x / Screen.width) * 1280.0f;
				float fTime = 0;

				if(150.0f > fx)
				{
					fTime = 0.0f;
				}
				else if(1150.0f < fx)
				{
					fTime = 1.0f;
				}
				else
				{
					fTime = (fx - 150.0f) / 1000.0f;
				}

				// An event is moved by removing it and adding a new one at the new time;
				// AddEvent's returned index becomes the dragged index, and the saved type and
				// parameters are copied onto the new entry.
				m_pEvent.RemoveAniEvent(m_iDragAniEvent);
				m_iDragAniEvent = m_pEvent.AddEvent(fTime);

				EventParam pParam = m_pEvent.GetEventAni(m_iDragAniEvent);

				pParam.m_eEventType = m_pDragEventParam.m_eEventType;
				pParam.m_StrParam   = m_pDragEventParam.m_StrParam;
				pParam.m_StrParam2  = m_pDragEventParam.m_StrParam2;
				pParam.m_StrParam3  = m_pDragEventParam.m_StrParam3;
				pParam.m_StrParam4  = m_pDragEventParam.m_StrParam4;

				ReCountButtonPos();
			}
		}

		// Events are checked against the previous and current frame before m_pUnitDraw.Update runs
		// for this frame.
		UpdateAniEvent();

		m_pUnitDraw.Update();

		// While playing, a clip that has finished is started again, so playback loops.
		if(m_bPlayAnim && !m_pUnitDraw.IsPlayAnimation())
		{
			m_pUnitDraw.PlayAnimAction(m_eNowAniType, false, false, 0.2f);
		}

		//컨트롤.
		if(m_bPlayAnim && m_fPlayFrame == m_pAniPlaySlider.sliderValue) //플레이 중
		{
			// Playing and the slider untouched since the last frame: the slider follows the
			// animation. Otherwise playback is off or the user moved the slider; a moved slider
			// seeks the model to that fraction, and in both cases playback is set to paused.
			m_pAniPlaySlider.sliderValue = m_pUnitDraw.GetAniFramePercent();
		}
		else
		{
			if(m_fPlayFrame != m_pAniPlaySlider.sliderValue)
			{
				m_pUnitDraw.SetAnimByPercent(m_pAniPlaySlider.sliderValue);
			}
			TogglePlayButton(false);
		}
		// Remembered so the next frame can tell a user drag from the slider's own update.
		m_fPlayFrame = m_pAniPlaySlider.sliderValue;

		//Scale
		float fScale;
		// The scale field is applied only when it parses and differs from the stored display
		// scale; the camera centre is then moved to the new height of "Bip001 Head".
		if(float.TryParse(m_pScaleInput.text, out fScale))
		{
			ModelDisplayInfo info = m_PlayModel.GetModelDisplayInfo(m_iSelDisplay);
			if(info != null)
			{
				if(fScale != info.GetScale())
				{
					info.SetScale(fScale);
					m_pUnitDraw.SetScale(fScale);

					Transform[] bones = (m_pBipedOwner != null) ? m_pBipedOwner.GetComponentsInChildren<Transform>() : null;
					if(bones != null)
					{
						foreach(var item in bones)
						{
							if(item == null)
								continue;

							if(item.name.IndexOf("Bip001") == -1)
								continue;

							if(m_pChTool != null && item.name == "Bip001 Head")
							{
								m_pChTool.m_vCenterPos = new Vector3(0, item.position.y, 0 );
								m_pChTool.SetCamera();
							}
						}
					}
				}
			}
		}

		//본 정리.
		if(m_pUnitDraw.GetOwnwerModel() != m_pBipedOwner)
		{
			// A different owner model makes the bone lists stale, so they are rebuilt from its
			// transforms.
			m_pBipedOwner = m_pUnitDraw.GetOwnwerModel();

			if(m_pMainList != null) m_pMainList.items.Clear();
			if(m_pMainList != null) m_pSubList.items.Clear();
			if(m_pTopList != null) m_pTopList.items.Clear();
			if(m_pMiddleList != null) m_pMiddleList.items.Clear();
			if(m_pBottomList != null) m_pBottomList.items.Clear();

			WeaponPartInfo mainWeapon = m_pUnitDraw.GetWeaponModelPart(eWeaponType.eWeaponRightHandWeapon);
			WeaponPartInfo subWeapon  = m_pUnitDraw.GetWeaponModelPart(eWeaponType.eWeaponLeftHandWeapon);

			if(m_pBipedOwner != null)
			{
				Transform[] bones = m_pBipedOwner.GetComponentsInChildren<Transform>();
				if(bones != null)
				{
					foreach(var item in bones)
					{
						if(item == null)
							continue;

						if(m_pChTool != null && item.name == "Bip001 Head")
						{
							m_pChTool.m_vCenterPos = new Vector3(0, item.position.y, 0 );
							m_pChTool.SetCamera();
						}

						// Keeps transforms whose names contain Bip001, Bip002 or Bone, then drops
						// the left and right side chains, so "Bip001 Spine" is listed while
						// "Bip001 L Hand" is not.
						if(item.name.IndexOf("Bip001") == -1 &&
						   item.name.IndexOf("Bip002") == -1 &&
						   item.name.IndexOf("Bone")   == -1)
							continue;

						if(item.name.IndexOf("Bip001 L") != -1 ||
						   item.name.IndexOf("Bip001 R") != -1 ||
						   item.name.IndexOf("Bip002 L") != -1 ||
						   item.name.IndexOf("Bip002 R") != -1 )
							continue;

						if(m_pMainList != null) m_pMainList.items.Add(item.name);
						if(m_pSubList != null) m_pSubList.items.Add(item.name);
						if(m_pTopList != null) m_pTopList.items.Add(item.name);
						if(m_pMiddleList != null) m_pMiddleList.items.Add(item.name);
						if(m_pBottomList != null) m_pBottomList.items.Add(item.name);
					}
				}
			}

			// Selections are restored from the attached weapons' bones and from the model's stored
			// top, middle and bottom bones; a missing weapon falls back to the first list entry.
			if(mainWeapon != null)
				m_pMainList.selection = mainWeapon.m_AttachBiped;
			else
				m_pMainList.selection = m_pMainList.items[0];
			
			if(subWeapon != null)
				m_pSubList.selection = subWeapon.m_AttachBiped;
			else
				m_pSubList.selection =  m_pSubList.items[0];

			if(m_pTopList != null)
				m_pTopList.selection = m_PlayModel.strTopBone;
			else
				m_pTopList.selection = m_pTopList.items[0];

			if(m_pMiddleList != null)
				m_pMiddleList.selection = m_PlayModel.strMiddleBone;
			else
				m_pMiddleList.selection = m_pMiddleList.items[0];

			if(m_pBottomList != null)
				m_pBottomList.selection = m_PlayModel.strBottomBone;
			else
				m_pBottomList.selection = m_pBottomList.items[0];
			
			// Reapplies group 0's animations to the new model, which also resets the animation
			// list labels.
			SelGroup(0);
		}

		//무기정리.
		ModelDisplayInfo pModelInfo = m_PlayModel.GetModelDisplayInfo(m_iSelDisplay);
		if(pModelInfo != null)
		{
			int i = 0;
			// Pass 0 handles the main (right-hand) weapon from MWScaleEdit and pass 1 the sub
			// (left-hand) weapon from SWScaleEdit. A parsed value that differs from the stored
			// WeaponInfo scale is written to the info, the drawn part and its linked model, and
			// the attachment is reapplied.
			for(i = 0; i < 2; i++)
			{
				bool bCame = false;
				bool bMain = true;
				eWeaponType Types = eWeaponType.eWeaponRightHandWeapon;

				if(i == 0)
				{
					if(float.TryParse(m_pMWScaleInput.text, out fScale))
					{
						bCame = true;
					}
				}
				else
				{
					if(float.TryParse(m_pSWScaleInput.text, out fScale))
					{
						bCame = true;
						bMain = false;
						Types = eWeaponType.eWeaponLeftHandWeapon;
					}
				}

				if(!bCame)
					continue;

				WeaponInfo pWeaponinfo = pModelInfo.GetWeaponInfo(bMain);
				if(pWeaponinfo == null)
					continue;

				if(pWeaponinfo.fScale == fScale)
					continue;

				pWeaponinfo.fScale = fScale;

				WeaponPartInfo pPart = m_pUnitDraw.GetWeaponModelPart(Types);
				if(pPart == null)
					continue;

				pPart.m_fScale = fScale;
				if(pPart.m_pLinkModel != null)
				{
					pPart.m_pLinkModel.transform.localScale = new Vector3(fScale, fScale, fScale);
					m_pUnitDraw.SetWeaponAttach(pPart);
				}
			}
		}
		
		//이펙트 정리
		bool bSame = false;
		
		// bSame is set when any row that is not focused differs from its cache; rows currently
		// being typed in are skipped, so unfinished text is not committed.
		for(int i = 0; i < EffectListCount; i++ )
		{
			if(m_pEffetLists[i].pInputFile.selected ||
				m_pEffetLists[i].pInputID.selected)
				continue;
			
			if(m_pEffetLists[i].strFile != m_pEffetLists[i].pInputFile.text ||
				m_pEffetLists[i].strID  != m_pEffetLists[i].pInputID.text)
				bSame = true;
		}
		
		if(bSame)
		{
			// On a change all rows, focused or not, are cached, and the display's effect
			// dictionary is rebuilt from scratch out of the rows that have both an ID and a file.
			for(int i = 0; i < EffectListCount; i++)
			{
				m_pEffetLists[i].strFile = m_pEffetLists[i].pInputFile.text;
				m_pEffetLists[i].strID  = m_pEffetLists[i].pInputID.text;
			}
			
			// Without a display info the caches are still updated but nothing is stored.
			if(pModelInfo == null)
				return true;
			
			Dictionary<string, string> list = pModelInfo.GetEffectDic();
			list.Clear();
			
			for(int i = 0; i < EffectListCount; i++)
			{
				if( string.IsNullOrEmpty(m_pEffetLists[i].strFile) ||
					string.IsNullOrEmpty(m_pEffetLists[i].strID))
					continue;
				
				pModelInfo.AddEffectList(m_pEffetLists[i].strID, m_pEffetLists[i].strFile);
			}
		}

		return true;
	}


	//이벤트 정리. 
	public void UpdateAniEvent()
	{
		// Fires the events of m_pEvent whose time lies in (previous fraction, current fraction] of
		// the clip. For example, frames 6 to 9 of a 30-frame clip give 0.2 to 0.3, which fires an
		// event at 0.3 but not one at 0.2. Times are fractions from 0 to 1, the same scale
		// AddEvent and the timeline use.
		AniEventInfo pEvent = m_pEvent;
		if(pEvent == null)
			return ;

		float fBefore	= m_pUnitDraw.GetBeforeFrame();						//이전 프래임 
		float fNow		= m_pUnitDraw.GetAnimFrame();						//현재 프래임

		float fAniLen	= m_pUnitDraw.GetAnimLength();	//애니 플레임의 길이.

		float fBeforeP  = fBefore	/ fAniLen;			//현제 애니 %
		float fNowP		= fNow		/ fAniLen;			//현제 애니 %

		// At or past either end of the clip any black-screen camera is reset.
		if(fBeforeP >= 1.0f || fBeforeP <= 0.0f)
		{
			bCameraBlack = false;
			m_pChTool.CameraOrigin();
		}

		EventParam pEventParam = null;
		EffectManager pEffect = EffectManager.Instance();

		for(int i = 0; i < pEvent.GetEventCount(); i++)
		{
			pEventParam = pEvent.GetEventAni(i);
			if(pEventParam == null)
				continue;

			if(pEventParam.m_fTime > fBeforeP && pEventParam.m_fTime <= fNowP)
			{
				switch(pEventParam.m_eEventType)
				{
				case eAniEventType.eEvent_Action:

					break;
				case eAniEventType.eEvent_Camera:
				{
					if(m_pChTool != null)
					{
						float value;
						float value2;
						// P1 is passed as the shake's first value and P2 is scaled by 0.02, so P2
						// "10" gives 0.2; a value that does not parse becomes 0.
						float.TryParse(pEventParam.m_StrParam, out value);
						float.TryParse(pEventParam.m_StrParam2, out value2);
						m_pChTool.PlayCameraShake(value, 0.02f * value2);
					}
				}
				break;
				case eAniEventType.eEvent_SummonSkillBack:
				{
					// Each eEvent_SummonSkillBack toggles: the first turns the camera black using
					// P1 and the next restores it.
					if(!bCameraBlack)
					{
						m_pChTool.CameraBlack(pEventParam.m_StrParam);
						bCameraBlack = true;
					}
					else
					{
						m_pChTool.CameraOrigin();
						bCameraBlack = false;
					}
				}
					break;
				case eAniEventType.eEvent_Stiff:
					{
						float fStiff;
						// A missing, unparsable or non-positive P1 falls back to 0.1.
						if(string.IsNullOrEmpty(pEventParam.m_StrParam) || !float.TryParse(pEventParam.m_StrParam, out fStiff))
						{
							fStiff = 0.1f;
						}
						else
						{
							if(fStiff <= 0.0f)
							{
								fStiff = 0.1f;
							}
						}

						m_pUnitDraw.PlayStiff(fStiff);
					}
					break;
				case eAniEventType.eEvent_Skill:
					break;
				case eAniEventType.eEvent_FixedRotation:
				{
					// P2 "1" restores the rotation saved by an earlier event; any other non-empty
					// P2 saves the current rotation and applies P1 if it parses as an int. An
					// empty P2 does nothing.
					if(!string.IsNullOrEmpty(pEventParam.m_StrParam2))
					{
						if(pEventParam.m_StrParam2 == "1")
						{
							m_pUnitDraw.SetRotation(m_iBeginEventRot);
						}
						else
						{
							int rot = 0;
							if(int.TryParse(pEventParam.m_StrParam, out rot))
							{
								m_iBeginEventRot = (int)m_pUnitDraw.GetRotation();
								m_pUnitDraw.SetRotation(rot);
							}
						}
					}
				}
					break;
				case eAniEventType.eEvent_ChangeShader:
					{
						if(m_pUnitDraw	!= null)
						{
							float fTime;
							// P3 is the duration; if it does not parse, 0 is passed.
							float.TryParse(pEventParam.m_StrParam3, out fTime);

							m_pUnitDraw.SetChangeShader(pEventParam.m_StrParam, fTime, pEventParam.m_StrParam2);
						}
					}
					break;
				case eAniEventType.eEvent_Trail:
					{
						// P2 names the trail; P1 "1" passes mode 1 and anything else mode 0.
						TrailElement element = pEffect.GetTrail(pEventParam.m_StrParam2);

						if(pEventParam.m_StrParam != null && pEventParam.m_StrParam == "1")
						{
							m_pUnitDraw.PlayTrail(1, element);
						}
						else
						{
							m_pUnitDraw.PlayTrail(0, element);
						}
					}
					break;
				case eAniEventType.eEvent_Effect:
				{
					
					// A file of "NULL", in any letter case, stops the loop whose key is P4 instead
					// of spawning anything.
					if(string.Compare(pEventParam.m_StrParam, "NULL", true) == 0)
					{
						if(m_pLoopEffects.Count > 0)
						{
							ClearLoopEffectElement(pEventParam.m_StrParam4);
						}
					}
					else
					{
						EffectElement element = null;
						bool bLoop = false;

						// A P4 other than null or "NULL" marks a loop keyed by P4. If that key is
						// already playing the method returns, which also skips any later events
						// due in this frame.
						if(pEventParam.m_StrParam4 != null && string.Compare(pEventParam.m_StrParam4, "NULL", true) != 0)
						{
							if(m_pLoopEffects.TryGetValue(pEventParam.m_StrParam4, out element))
							{
								return;
							}

							bLoop = true;
						}

						// P1 is first looked up as a model effect ID and used as a file name if
						// that gives nothing. With a bone named in P2 the effect spawns at the
						// bone with no rotation; otherwise it spawns at the model's position
						// facing the model's y angle.
						Transform pTrans = m_pUnitDraw.FindTransform(pEventParam.m_StrParam2);
						string sFile = pEventParam.m_StrParam;
						string strFile = m_pUnitDraw.GetModelEffect( sFile );
						if(string.IsNullOrEmpty(strFile))
						{
							strFile = pEventParam.m_StrParam;
						}

						if(pTrans != null)
						{
							element = pEffect.PlayEffect(strFile, pTrans.position, 0.0f, 1.0f );
						}
						else
						{
							element = pEffect.PlayEffect(strFile, m_pUnitDraw.GetPosition(), m_pUnitDraw.GetOwnwerModel().transform.eulerAngles.y, 1.0f );
						}

						if(element != null)
						{
							// P3 "1" attaches the effect to the bone, or to the model when no bone
							// was found.
							if(pEventParam.m_StrParam3 == "1")
							{
								if(pTrans != null)
								{
									EffectManager.Instance().SetEffectAttachTrans(element, pTrans );
								}
								else
								{
									EffectManager.Instance().SetEffectAttachTrans(element, m_pUnitDraw.GetOwnwerModel().transform );
								}
							}
							if(bLoop)
							{
								m_pLoopEffects.Add(pEventParam.m_StrParam4, element);
							}
						}
					}
				}
					break;
				case eAniEventType.eEvent_Sound:
					{
						SoundManager pSound = SoundManager.Instance();
						pSound.PlayEffect(pEventParam.m_StrParam, false);
					}
					break;
				case eAniEventType.eEvent_ShowWeapon:
				{
					// P1 "1" shows the weapon and anything else hides it; P2 picks the weapon
					// type, 0 when it is not numeric.
					bool bShow = false;
					if(pEventParam.m_StrParam == "1")
					{
						bShow = true;
					}

					int weaponType = 0;
					if(!int.TryParse(pEventParam.m_StrParam2, out weaponType))
					{
						weaponType = 0;
					}

					if(m_pUnitDraw != null)
					{
						m_pUnitDraw.SetWeaponActive(bShow, weaponType);
					}
				}
					break;
				case eAniEventType.eEvent_Bunshin:
				{
					float fbornTime;
					float fscale;
					float fStartAlpha = 0.5f;
					float fWaitTime = 0.0f;

					// Nothing happens unless P1 (born time) parses; the others default to scale 0,
					// start alpha 0.5 and wait time 0.
					if(float.TryParse(pEventParam.m_StrParam, out fbornTime))
					{
						if(!float.TryParse(pEventParam.m_StrParam2, out fscale))
						{
							fscale = 0;
						}

						if(!float.TryParse(pEventParam.m_StrParam3, out fStartAlpha))
						{
							fStartAlpha = 0.5f;
						}

						if(!float.TryParse(pEventParam.m_StrParam4, out fWaitTime))
						{
							fWaitTime = 0.0f;
						}

						m_pUnitDraw.AddBunshin(fbornTime, fscale, fStartAlpha, fWaitTime);
					}
				}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Dispatches button clicks by object name. File-picking buttons open the browser through
	/// m_pChTool with a filter and start folder, record the purpose of the pick in m_eNowEditType
	/// and enable m_pRootBox; OpenFile finishes the job. Animation and part picks require a loaded
	/// model.
	/// </summary>
	public override void OnClick(GameObject gs)
	{
		if(gs == null)
			return ;

		if(m_pChTool == null)
			return ;

		if(gs.name == "NewButton")
		{
			m_pChTool.OpenFileBrowser("*.fbx", "Unit\\");
			m_eNowEditType = eNowPlayStyle.eNewFile;
			m_pRootBox.enabled = true;
		}
		else if(gs.name == "DAddButton")
		{
			ProcDisplayAdd();
		}
		else if(gs.name == "DDelButton")
		{
			ProcDisplayDel();
		}
		else if(gs.name == "AButton")
		{
			if(m_PlayModel == null)
				return ;

			m_pChTool.OpenFileBrowser("*.anim", m_DefFolder);
			m_eNowEditType = eNowPlayStyle.eOpenAniFile;
			m_pRootBox.enabled = true;
		}
		else if(gs.name == "SaveButton")
		{
			SaveXml();
		}
		else if(gs.name == "ADButton")
		{
			ProcDeleteAni();
		}
		else if(gs.name == "PButton")
		{
			if(m_PlayModel == null)
				return ;

			m_pChTool.OpenFileBrowser("*.fbx", m_DefFolder);
			m_eNowEditType = eNowPlayStyle.eOpenPartFile;
			m_pRootBox.enabled = true;
		}
		else if(gs.name == "PDButton")
		{
			ProcDeletePart();
		}
		else if(gs.name == "OpenButton")
		{
			m_pChTool.OpenFileBrowser("*.xml", "unit\\modelinfo\\");
			m_eNowEditType = eNowPlayStyle.eOpenFile;
			m_pRootBox.enabled = true;
		}
		else if(gs.name == "PlayButton")
		{
			if(m_bPlayAnim)
			{
				TogglePlayButton(false);
			}
			else
			{
				TogglePlayButton(true);
			}
		}
		else if(gs.name == "MWAddButton")
		{
			m_pChTool.OpenFileBrowser("*.fbx", m_DefFolder);
			m_eNowEditType = eNowPlayStyle.eOpenMainWeapon;
			m_pRootBox.enabled = true;
		}
		else if(gs.name == "SWAddButton")
		{
			m_pChTool.OpenFileBrowser("*.fbx", m_DefFolder);
			m_eNowEditType = eNowPlayStyle.eOpenSubWeapon;
			m_pRootBox.enabled = true;
		}
		else if(gs.name == "ClearEffect")
		{
			ClearLoopEffects();
		}
		else if(gs.name == "ShowButton")
		{
			// Inactive children are included so hidden rows can be found and shown again; each of
			// EffectList1 to EffectList10 flips its active state.
			Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
			int i = 0;
			int j = 0;
			
			for(i = 0; i < pTrans.Length; i++)
			{
				if(pTrans[i] == null)
					continue;
				for (j = 1; j <= EffectListCount; j++)
				{
					if(pTrans[i].name == "EffectList" + j)
					{
						if(pTrans[i].gameObject.activeSelf)
						{
							pTrans[i].gameObject.SetActive(false);
							
						}
						else
						{
							pTrans[i].gameObject.SetActive(true);
						}
						break;
					}
				}
			}
		}
		else if(gs.name == "SWDelButton")
		{
			DeleteWeapon(false);
		}
		else if(gs.name == "MWDelButton")
		{
			DeleteWeapon(true);
		}
		else if(gs.name == "EditButton")
		{
			ProcAddEvent();
		}
		else if(gs.name == "ASaveButton")
		{
			ProcAniSaveProc();
		}
		else if(gs.name.IndexOf("EventButton") != -1)
		{
			// Names "EventButton0" and up map back to event indexes. OKEventButton and
			// DelEventButton also contain "EventButton", find no exact match here and fall through
			// to the separate if below, which is why that if stands outside the chain.
			int i = 0;
			for(i = 0; i < AniEventInfo.MAXANIEVENT; i++)
			{
				if(gs.name == "EventButton" + i)
				{
					ProcEditAniEvent(i);
					return ;
				}
			}
		}

		if(gs.name == "OKEventButton")
		{
			SetAniEvent();
		}
		else if(gs.name == "DelEventButton")
		{
			// Deletes the event in the edit panel's slot and then lays out the remaining buttons
			// again.
			m_pEventEditUI.SetActive(false);

			if(m_pEvent == null)
				return ;

			m_pEvent.RemoveAniEvent(m_iEventNum);
			ReCountButtonPos();
		}
	}

	/// <summary>
	/// Starting requires the current group to have a file for the current animation type; stopping
	/// is always allowed. m_fPlayFrame is synced so Update does not read the change as a slider
	/// drag. The label shows the action the next click will take.
	/// </summary>
	public void TogglePlayButton(bool bPlay)
	{
		if(m_pUnitDraw == null)
			return ;

		if(bPlay)
		{
			AniGroupInfo info = m_PlayModel.GetAniGroup(m_eNowAniGroupType);
			if(info == null || info.GetAni(m_eNowAniType) == null)
				return ;
		}

		m_fPlayFrame = m_pAniPlaySlider.sliderValue;

		if(!bPlay)
		{
			m_bPlayAnim = false;

			m_pUnitDraw.PauseAnim();
		}
		else
		{
			m_bPlayAnim = true;
			m_pUnitDraw.RePlayAnim();
		}

		if(m_pAniPlayLabel != null)
		{
			if(m_bPlayAnim)
			{
				m_pAniPlayLabel.text = "STOP";
			}
			else
			{
				m_pAniPlayLabel.text = "PLAY";
			}
		}
	}

	/// <summary>
	/// Pressing an event button records its index, its event and the mouse position; Update turns a
	/// later move into a drag and OnRelease ends it.
	/// </summary>
	public override void OnPress(GameObject gs)
	{
		if(gs == null)
			return ;

		if(gs.name.IndexOf("EventButton") != -1)
		{
			int i = 0;
			for(i = 0; i < AniEventInfo.MAXANIEVENT; i++)
			{
				if(gs.name == "EventButton" + i)
				{

					m_iDragAniEvent = i;
					// The event reference is kept here so its fields are still available after
					// Update removes the event.
					m_pDragEventParam = m_pEvent.GetEventAni(m_iDragAniEvent);
					m_PressMousePos = Input.mousePosition;

					return ;
				}
			}
		}
	}

	//OnRelese
	public override void OnRelease(GameObject gs)
	{
		// Any release ends a drag, whichever object it happens on.
		base.OnRelease(gs);

		m_iDragAniEvent = -1;
	}

	//popUp
	public override void OnSelect(string selString)
	{
		// Only the chosen string arrives, so the handler looks for a list whose current selection
		// equals it and uses that item's index. The bone lists share the same names, so the first
		// matching list in hierarchy order handles the choice. Top, middle and bottom bone choices
		// have no branch here; SaveXml reads their selections directly.
		if(selString == string.Empty)
			return;

		UIPopupList[] lists = m_pParent.GetComponentsInChildren<UIPopupList>();
		if(lists == null)
			return ;

		int i = 0;
		int j = 0;
		for(i = 0; i < lists.Length; i++)
		{
			if(lists[i] == null)
				continue;

			if(lists[i].selection != selString)
				continue;

			for(j = 0; j < lists[i].items.Count; j++)
			{
				if(lists[i].items[j] == selString)
				{
					if(lists[i] == m_pPartList)
					{
						SelPart(j);
					}
					else if(lists[i] == m_pDipslayList)
					{
						// DisplayList items are display IDs; both the ID and its list index go to
						// SelDisplay.
						int selid;
						if(!int.TryParse(selString, out selid))
							return ;

						SelDisplay(selid, j);
					}
					else if(lists[i] == m_pAniList)
					{
						SelAni(j);
					}
					else if(lists[i] == m_pGroupList)
					{
						SelGroup(j);
					}
					else if(lists[i] == m_pMainList)
					{
						AttachWeaponChange(true, selString);
					}
					else if(lists[i] == m_pSubList)
					{
						AttachWeaponChange(false, selString);
					}
					else if(lists[i] == m_pAniEventList)
					{
						SelAniEvent(j);
					}
					return ;
				}
			}
		}
	}

	/// <summary>
	/// Switches the animation group: all animations are removed from the model, each type that has
	/// a file in the new group is loaded from the model folder, and every animation list item is
	/// rewritten to "Name" or "Name- file" by enum index. The first animation entry ends up
	/// selected.
	/// </summary>
	public void SelGroup(int iSel)
	{
		m_eNowAniGroupType = (eAniGroupType)iSel;

		if(m_pUnitDraw != null)
			m_pUnitDraw.RemoveAllAni();

		if(m_PlayModel == null)
			return ;

		AniGroupInfo info = m_PlayModel.GetAniGroup(m_eNowAniGroupType);

		// ModelInfo and the loaders use forward slashes, while m_DefFolder keeps backslashes.
		string folder = m_DefFolder.Replace("\\", "/");

		int i = 0;
		for(i = 0; i < (int)eAniType.eAnimMax; i++)
		{
			string file = null;
			if(info != null)
			{
				file = info.GetAni((eAniType)i);
			}

			if(file == null)
			{
				m_pAniList.items[i]= GameModelDraw.PlayAniNames[i];
			}
			else
			{
				if(m_pUnitDraw.GetOwnwerModel() != null)
					m_pUnitDraw.ChangeAnim((eAniType)i, file, folder);

				m_pAniList.items[i] = GameModelDraw.PlayAniNames[i] + "- " + file;
			}
		}
		m_pAniList.selection = m_pAniList.items[0];
	}



	/// <summary>
	/// Selects an animation type and loads its event data by the animation's name. When the current
	/// group has no file for this type, m_pEvent stays null and all event buttons are hidden. If
	/// playback was on, a playable choice restarts from frame 0 and an unplayable one stops
	/// playback.
	/// </summary>
	public void SelAni(int iSel)
	{
		m_eNowAniType = (eAniType)iSel;

		if(m_PlayModel == null)
			return ;

		bool bPlay = false;
		AniGroupInfo info = m_PlayModel.GetAniGroup(m_eNowAniGroupType);

		string file = null;
		if(info != null)
		{
			file = info.GetAni((eAniType)iSel);
		}

		m_pEvent = null;
		if(file != null)
		{
			bPlay = true;
			//이벤트 설정
			m_pEvent = new AniEventInfo();
			// Events are loaded by the same animation name that ProcAniSaveProc uses for the saved
			// event file.
			m_pEvent.Load(m_PlayModel, GameModelDraw.PlayAniNames[iSel]);
			m_iEventNum = -1;

			m_pUnitDraw.SetAniEvent(m_pEvent);
		}
		else
		{
			m_iEventNum = -1;
			if(m_pUnitDraw != null)
			{
				m_pUnitDraw.SetAniEvent(null);
			}
		}

		// The edit panel is closed because m_iEventNum has been reset.
		m_pEventEditUI.SetActive(false);
		ReCountButtonPos();

		if(m_bPlayAnim)
		{
			if(bPlay)
			{
				m_pAniPlaySlider.sliderValue = 0;
				m_fPlayFrame = 0;
				
				m_pUnitDraw.PlayAnimAction(m_eNowAniType, false, false, 0.2f);
			}
			else
			{
				TogglePlayButton(false);
			}

		}
	}

	/// <summary>
	/// Switches to another display ID and rebuilds the drawn model from it. The biped is swapped
	/// only when the old or new display has its own biped part, or when no model exists yet;
	/// otherwise the current biped stays and only the other parts are replaced. Afterwards scale,
	/// weapons and the effect rows are loaded from the new display.
	/// </summary>
	public void SelDisplay(int iSel, int iCount)
	{
		int UnSave = m_iSelDisplay;

		//전에 세팅된 모델 삭제
		m_iSelDisplay = iSel;

		ClearLoopEffects();

		if(m_PlayModel == null)
			return ;

		if(m_pUnitDraw == null)
			return ;

		ModelDisplayInfo pUnsaveModel = m_PlayModel.GetModelDisplayInfo(UnSave);

		bool bBiped = false;

		if(pUnsaveModel != null)
		{
			if(pUnsaveModel.GetPart(eModelPartType.eModelPartBiped) != null)
				bBiped = true;
		}

		ModelDisplayInfo pInfo = m_PlayModel.GetModelDisplayInfo(m_iSelDisplay);

		if(pInfo != null)
		{
			if(pInfo.GetPart(eModelPartType.eModelPartBiped) != null)
				bBiped = true;
		}

		m_pUnitDraw.RemoveAllPart(bBiped);

		m_pUnitDraw.SetLinkModelDisplayID(m_iSelDisplay);

		// With no model object the biped has to be created, so the biped branch runs.
		if(m_pUnitDraw.GetOwnwerModel() == null)
			bBiped = true;

		string folder = m_DefFolder.Replace("\\", "/");

		int i = 0;
		for(i = 0; i < (int)eModelPartType.eModelPartEnd; i++)
		{
			string file = null;
			if(pInfo != null)
			{
				file = pInfo.GetPart((eModelPartType)i);
			}

			if(file == null)
			{
				m_pPartList.items[i] = GameModelDraw.PartNames[i];
			}
			else
			{
				m_pPartList.items[i] = GameModelDraw.PartNames[i] + "- " + file;
			}

			// Index 0 is handled as the biped slot: without a biped part the model's basic model
			// is used, and after loading it the current group's animations are reapplied and the
			// current animation is played.
			if(i == 0)
			{
				//바이패드
				if(bBiped)
				{
					if(file == null)
						file = m_PlayModel.GetBasicModel();

					if(file != null)
						m_pUnitDraw.ChangePart((eModelPartType)i, file, folder);

					int j = 0;
					for(j = 0; j < (int)eAniType.eAnimMax; j++)
					{
						string filename = null;
						AniGroupInfo info = m_PlayModel.GetAniGroup(m_eNowAniGroupType);
						if(info == null)
							continue;

						filename = info.GetAni((eAniType)j);
						if(filename == null)
							continue;

						if(m_pUnitDraw.GetOwnwerModel() != null)
							m_pUnitDraw.ChangeAnim((eAniType)j, filename, folder);

						m_pAniList.items[j] = GameModelDraw.PlayAniNames[j] + "- " + filename;
					}

					m_pUnitDraw.PlayAnimAction(m_eNowAniType, false, false, 0.2f);
				}
			}
			else
			{
				if(file != null)
					m_pUnitDraw.ChangePart((eModelPartType)i, file, folder);
			}
		}

		if(pInfo != null && m_pScaleInput != null)
		{
			m_pScaleInput.text = string.Empty + pInfo.GetScale();
		}

		// iCount is the list index of the chosen ID, not the ID itself.
		m_pDipslayList.selection = m_pDipslayList.items[iCount];
		m_pPartList.selection    = m_pPartList.items[(int)m_eNowPartType];

		if(pInfo != null)
		{
			// Weapons missing from the new display are removed from the model instead of being
			// kept from the previous display.
			WeaponInfo pWeaponInfo = pInfo.GetWeaponInfo(true);
			if(pWeaponInfo != null)
			{
				AddWeapon(true, pWeaponInfo.strFile, pWeaponInfo.strAttachBone, pWeaponInfo.fScale);
			}
			else 
			{
				DeleteWeapon(true);
			}

			pWeaponInfo = pInfo.GetWeaponInfo(false);
			if(pWeaponInfo != null)
			{
				AddWeapon(false, pWeaponInfo.strFile, pWeaponInfo.strAttachBone, pWeaponInfo.fScale);
			}
			else 
			{
				DeleteWeapon(false);
			}

			

			m_pUnitDraw.SetScale(pInfo.GetScale());
		}
		
		// Caches are set to null rather than empty, so rows left empty differ from their empty
		// inputs and the next Update rewrites the effect dictionary from the rows.
		for(int j = 0; j < EffectListCount; j++)
		{
			m_pEffetLists[j].pInputFile.text = string.Empty;
			m_pEffetLists[j].pInputID.text = string.Empty;
			m_pEffetLists[j].strFile = null;
			m_pEffetLists[j].strID = null;
		}
		
		Dictionary <string, string> pList = (pInfo != null) ? pInfo.GetEffectDic() : null;
		i = 0;
		
		if( pList != null && pList.Count > 0 )
		{
			// At most ten effect entries are shown, in dictionary enumeration order; later ones
			// get no row.
			foreach( var item in pList.Keys )
			{
				
				if( string.IsNullOrEmpty(item) )
				{
					continue;
				}
				
				string sFile = pInfo.Geteffect(item);
				if( string.IsNullOrEmpty(sFile) )
				{
					continue;
				}
				
				m_pEffetLists[i].pInputFile.text = sFile;
				m_pEffetLists[i].pInputID.text = item;
				m_pEffetLists[i].strFile = sFile;
				m_pEffetLists[i].strID = item;
				i++;
				if( i >= EffectListCount )
				{
					break;
				}
			}
		}
	}

	public void SelPart(int iSel)
	{
		m_eNowPartType = (eModelPartType)iSel;
	}

	public void SetParentTool(ChTool pTool)
	{
		m_pChTool = pTool;
	}

	/// <summary>
	/// Changing the type in the popup resets the editor inputs to that type's defaults and relabels
	/// the open event's button; the event itself only changes on OK through SetAniEvent.
	/// </summary>
	public void SelAniEvent(int iSel)
	{
		if(m_pEvent == null)
			return ;

		InitAniEventUI((eAniEventType)iSel);
		ChangeEventLabelText((eAniEventType)iSel, m_iEventNum);
	}

	/*	Open File.	*/
	public void OpenFile(string str)
	{
		// Receives the browser's pick, null when cancelled, and acts on m_eNowEditType. The path
		// must contain "Resources\"; for example ...\Assets\Resources\Unit\Hero\Body.fbx yields
		// filedir "Unit\Hero\" and file "Body". The edit type is reset to eNone at the end and on
		// the early exits, but not when the folder check returns.
		m_pRootBox.enabled = false;
		if(str == null)
		{
			m_eNowEditType = eNowPlayStyle.eNone;
			return ;
		}

		string temp = "Resources\\";
		int itemp = str.IndexOf(temp);

		if(itemp == -1)
		{
			m_eNowEditType = eNowPlayStyle.eNone;
			return ;
		}

		string filename = str.Substring(itemp + temp.Length, str.Length - (itemp + temp.Length));
		string filedir  = Path.GetDirectoryName(filename) + "\\";
		string formal	= Path.GetExtension(filename);
		string file		= Path.GetFileName(filename);
		file = file.Substring(0, file.Length - formal.Length);

		if(m_eNowEditType == eNowPlayStyle.eNewFile)
		{
			// A new model's folder is taken from the picked biped file.
			m_DefFullPath = Path.GetDirectoryName(str);
			ProcNew(filedir, file);
		}
		else if(m_eNowEditType == eNowPlayStyle.eOpenFile)
		{
			ProcOpen(filedir, file);
		}
		else
		{
			if(m_eNowEditType == eNowPlayStyle.eOpenMainWeapon ||
			   m_eNowEditType == eNowPlayStyle.eOpenSubWeapon)
			{
				print(Path.GetDirectoryName(str));

				if(m_eNowEditType == eNowPlayStyle.eOpenMainWeapon)
				{
					// Weapons attach to "Bip001 Prop1" at scale 1; the bone can be changed later
					// through the main and sub bone lists.
					AddWeapon(true, file, "Bip001 Prop1", 1.0f);
				}
				else
				{
					AddWeapon(false, file, "Bip001 Prop1", 1.0f);

				}
			}

			// Parts and animations are accepted only from the model's own folder; this check also
			// runs after a weapon pick, where it only decides whether the group reset below
			// happens.
			if(m_DefFullPath != Path.GetDirectoryName(str))
				return ;

			if(m_eNowEditType == eNowPlayStyle.eOpenPartFile)
			{
				ProcSetPart(filedir, file);
			}
			else if(m_eNowEditType == eNowPlayStyle.eOpenAniFile)
			{
				ProcSetAni(filedir, file);
			}
		}

		// Every completed pick switches the model back to the basic animation group.
		if(m_pUnitDraw != null)
			m_pUnitDraw.ChangeAniGroup ( eAniGroupType.eAni_GroupBasic ) ;

		m_eNowEditType = eNowPlayStyle.eNone;
	}

	//새로운 파일 만들기 
	public void ProcNew(string strDirectory, string strFileName)
	{
		// Starts a new model from a picked biped file. The old model and its effects are released,
		// a ModelInfo with display 1 at scale 1 is created, the save name is set to "NEWFILE", and
		// a GameModelDraw is built for the biped, with the ModelInfo and display ID linked before
		// CreateModelByScript runs.
		if(m_PlayModel != null)
		{
			m_PlayModel.RemoveDefaultModel();
		}

		m_pBipedOwner = null;
		m_PlayModel = null;

		if(m_pUnitDraw != null)
		{
			m_pUnitDraw.Release();
			m_pUnitDraw = null;
		}

		ClearLoopEffects();

		m_PlayModel = new ModelInfo();

		m_DefFolder = strDirectory;

		UILabel[] labs = m_pParent.GetComponentsInChildren<UILabel>();
		if(labs == null)
			return ;

		InitDisplay();

		int i = 0;
		for(i = 0; i < labs.Length; i++)
		{
			if(labs[i] == null)
				continue;

			if(labs[i].name == "BasicModelName")
			{
				labs[i].text = "Biped: " + strFileName;
			}

			if(labs[i].name == "FolderName")
			{
				labs[i].text = "Folder: " + strDirectory;
			}
		}

		// ModelInfo stores the folder with forward slashes; m_DefFolder keeps backslashes for
		// comparing against picked paths.
		strDirectory = strDirectory.Replace("\\", "/");

		m_PlayModel.SetFolder(strDirectory);
		m_PlayModel.SetBasicModel(strFileName);
		

		ModelDisplayInfo pInfo = m_PlayModel.AddModelDisplayInfo(1);
		pInfo.SetScale(1.0f);

		UIInput[] ins = m_pParent.GetComponentsInChildren<UIInput>();
		if(ins == null)
			return ;

		for(i = 0; i < ins.Length; i++)
		{
			if(ins[i] == null)
				continue;

			if(ins[i].name == "NewFileInput")
			{
				ins[i].text = "NEWFILE";
				break;
			}
		}

		if(m_pUnitDraw != null)
		{
			m_pUnitDraw.Release();
		}
		
		m_pUnitDraw = new GameModelDraw();
		m_pUnitDraw.m_bInTool = true;

		m_pUnitDraw.Create(strFileName);
		m_pUnitDraw.SetLinkModelInfo(m_PlayModel);
		m_pUnitDraw.SetLinkModelDisplayID(1);

		m_pUnitDraw.CreateModelByScript();
		m_pUnitDraw.SetPosition(0, 0, 0);
		m_pUnitDraw.SetRotation(90);
	}

	//파일로부터 만들기.
	public void ProcOpen(string strDirectory, string strFileName)
	{
		// Loads a saved model description from Resources (ModelManager.m_pModelInfoFolder plus the
		// picked name without extension) and rebuilds the screen from it, with basic animation
		// loading turned off. Display IDs fill DisplayList, and event data and animation clips are
		// preloaded for each animation name. SelDisplay then builds the model, SelGroup loads
		// group 0's animations into it and SelAni loads the first animation's events, in that
		// order.
		if(m_PlayModel != null)
		{
			m_PlayModel.RemoveDefaultModel();
		}

		m_pBipedOwner = null;
		m_PlayModel = null;

		if(m_pUnitDraw != null)
		{
			m_pUnitDraw.Release();
			m_pUnitDraw = null;
		}

		ClearLoopEffects();

		InitDisplay(false);

		UIInput[] ins = m_pParent.GetComponentsInChildren<UIInput>();
		if(ins == null)
			return ;

		int i = 0;
		for(i = 0; i < ins.Length; i++)
		{
			if(ins[i] == null)
				continue;

			if(ins[i].name == "NewFileInput")
			{
				// The picked name becomes the output name that SaveXml reads from NewFileInput.
				ins[i].text = strFileName;
				break;
			}
		}

		m_PlayModel	= new ModelInfo();
		m_PlayModel.m_bBasicAniLoad = false;	//툴에선 로딩 안함. 

		strFileName = ModelManager.m_pModelInfoFolder + strFileName;

		var textAsset = Resources.Load(strFileName, typeof(TextAsset)) as TextAsset;
		// If the asset is missing, m_PlayModel stays empty and m_pUnitDraw stays null.
		if ( textAsset == null )
		{
			return ;
		}

		XmlDocument xml		= new XmlDocument();

		xml.Load(new StringReader( textAsset.ToString() ));
		XmlNode mainNode	= xml.DocumentElement;

		m_PlayModel.Load(mainNode);



		m_pUnitDraw = new GameModelDraw();
		m_pUnitDraw.m_bInTool = true;
		m_pUnitDraw.SetLinkModelInfo(m_PlayModel);

		UILabel[] labs = m_pParent.GetComponentsInChildren<UILabel>();
		if(labs == null)
			return ;

		m_DefFolder = m_PlayModel.GetFolder().Replace("/", "\\");

		print(m_DefFolder);

		for(i = 0; i < labs.Length; i++)
		{
			if(labs[i] == null)
				continue;

			if(labs[i].name == "BasicModelName")
			{
				labs[i].text = "Biped: " + m_PlayModel.GetBasicModel();
			}

			if(labs[i].name == "FolderName")
			{
				labs[i].text = "Folder: " + m_DefFolder;
			}
		}

		// Rebuilt from the working directory and the folder without its trailing separator, to
		// match Path.GetDirectoryName of files picked in it; folder "Unit\Hero\" gives
		// ...\Assets\Resources\Unit\Hero.
		m_DefFullPath = Directory.GetCurrentDirectory() + "\\Assets\\Resources\\" + m_DefFolder.Substring(0, m_DefFolder.Length - 1);
		print(m_DefFullPath);

		// The first display in load order becomes the current one.
		int iCount = m_PlayModel.GetModelDisplayCount();
		for(i = 0; i < iCount; i++)
		{
			if(i == 0)
			{
				m_iSelDisplay = m_PlayModel.GetModelDisplayID(i);
			}

			string temp = string.Empty + m_PlayModel.GetModelDisplayID(i);
			m_pDipslayList.items.Add(temp);
		}

		for(i = 0; i < (int)eAniType.eAnimMax; i++)
		{
			AniEventManager.Instance().GetEvent(m_PlayModel, GameModelDraw.PlayAniNames[i]);

			if(string.IsNullOrEmpty(m_PlayModel.m_AniClipNames[i]))
				continue;

			ModelManager.Instance().GetModelData(m_PlayModel.m_AniClipNames[i], m_PlayModel.GetFolder(), eLoadType.eLoadAni, false, m_PlayModel, 0);
		}

		m_pUnitDraw.SetLinkModelDisplayID(m_iSelDisplay);
		SelDisplay(m_iSelDisplay, 0);
		SelGroup(0);
		SelAni(0);
		SelPart(0);

		m_pUnitDraw.SetRotation(90);
	}

	/// <summary>
	/// Sets the picked file as the current animation type in the current group, creating the group
	/// if needed. strDirectory must equal m_DefFolder exactly.
	/// </summary>
	public void ProcSetAni(string strDirectory, string strFileName)
	{
		if(m_pUnitDraw == null)
			return ;

		if(m_PlayModel == null)
			return ;

		if(strDirectory != m_DefFolder)
			return ;

		m_pAniList.items[(int)m_eNowAniType]= GameModelDraw.PlayAniNames[(int)m_eNowAniType] + "- " + strFileName;
		m_pAniList.selection = m_pAniList.items[(int)m_eNowAniType];

		string folder = m_DefFolder.Replace("\\", "/");

		AniGroupInfo info = m_PlayModel.GetAniGroup(m_eNowAniGroupType);
		if(info == null)
		{
			info = m_PlayModel.AddAniGroup(m_eNowAniGroupType);
		}

		if(info == null)
			return ;

		// Without a model object only the group data is updated; SelDisplay and SelGroup load
		// group clips when a model is built.
		if(m_pUnitDraw.GetOwnwerModel() != null)
			m_pUnitDraw.ChangeAnim(m_eNowAniType, strFileName, folder);

		info.SetAni(m_eNowAniType, strFileName);
	}

	/// <summary>
	/// Records a weapon in slot 0 (main) or 1 (sub) of the current display's weapon array, creating
	/// the entry if needed, then attaches it to the model from the model folder and mirrors scale,
	/// bone and file name into the UI. The scale text written here is what Update parses back each
	/// frame.
	/// </summary>
	public void AddWeapon(bool bMain, string strFile, string biped, float fScale)
	{
		if(m_pUnitDraw == null)
			return ;

		if(m_PlayModel == null)
			return ;


		ModelDisplayInfo pInfo = m_PlayModel.GetModelDisplayInfo(m_iSelDisplay);
		if(pInfo != null)
		{
			WeaponInfo pWeapon = pInfo.GetWeaponInfo(bMain);
			if(pWeapon == null)
			{
				if(bMain)
				{
					pInfo.m_pWeapons[0] = new WeaponInfo();
				}
				else 
				{
					pInfo.m_pWeapons[1] = new WeaponInfo();
				}

				pWeapon = pInfo.GetWeaponInfo(bMain);
			}

			if(pWeapon != null)
			{
				pWeapon.fScale = fScale;
				pWeapon.strAttachBone = biped;
				pWeapon.strFile = strFile;
			}
		}

		if(bMain)
		{
			m_pUnitDraw.AttachWeapon(eWeaponType.eWeaponRightHandWeapon, m_PlayModel.GetFolder(), strFile, biped, fScale);

			m_pMWScaleInput.text = string.Empty + fScale;
			m_pMainList.selection = biped;
		}
		else
		{
			m_pUnitDraw.AttachWeapon(eWeaponType.eWeaponLeftHandWeapon, m_PlayModel.GetFolder(), strFile, biped, fScale);

			m_pSWScaleInput.text = string.Empty + fScale;
			m_pSubList.selection = biped;
		}


		UILabel[] labs = m_pParent.GetComponentsInChildren<UILabel>();
		if(labs == null)
			return ;

		int i = 0;
		for(i = 0; i < labs.Length; i++)
		{
			if(bMain && labs[i].name == "MainWeapon")
			{
				labs[i].text = strFile;
				break;
			}
			else if(!bMain && labs[i].name == "SubWeapon")
			{
				labs[i].text = strFile;
				break;
			}
		}
	}

	/// <summary>
	/// Moves an attached weapon to another bone on the model and stores that bone in the display's
	/// WeaponInfo; nothing happens if no weapon of that kind is attached.
	/// </summary>
	public void AttachWeaponChange(bool bMain, string strAttach)
	{
		WeaponPartInfo pPart = null;

		if(m_pUnitDraw == null)
			return ;

		if(bMain)
		{
			pPart = m_pUnitDraw.GetWeaponModelPart(eWeaponType.eWeaponRightHandWeapon);
		}
		else
		{
			pPart = m_pUnitDraw.GetWeaponModelPart(eWeaponType.eWeaponLeftHandWeapon);
		}

		if(pPart == null)
			return ;

		pPart.m_AttachBiped = strAttach;
		m_pUnitDraw.SetWeaponAttach(pPart);

		ModelDisplayInfo pInfo = m_PlayModel.GetModelDisplayInfo(m_iSelDisplay);
		if(pInfo != null)
		{
			WeaponInfo info = pInfo.GetWeaponInfo(bMain);
			if(info != null)
			{
				info.strAttachBone = strAttach;
			}
		}
	}

	/// <summary>
	/// Removes the weapon from the model, clears its slot in the display info and resets the label
	/// to its default text.
	/// </summary>
	public void DeleteWeapon(bool bMain)
	{
		UILabel[] labs = m_pParent.GetComponentsInChildren<UILabel>();
		if(labs == null)
			return ;

		if(bMain)
		{
			m_pUnitDraw.RemoveWeapon(eWeaponType.eWeaponRightHandWeapon);
		}
		else
		{
			m_pUnitDraw.RemoveWeapon(eWeaponType.eWeaponLeftHandWeapon);
		}

		ModelDisplayInfo pInfo = m_PlayModel.GetModelDisplayInfo(m_iSelDisplay);
		if(pInfo != null)
		{
			WeaponInfo info = pInfo.GetWeaponInfo(bMain);
			if(info != null)
			{
				if(bMain)
				{
					pInfo.m_pWeapons[0] = null;
				}
				else 
				{
					pInfo.m_pWeapons[1] = null;
				}
			}
		}

		int i = 0;
		for(i = 0; i < labs.Length; i++)
		{
			if(bMain && labs[i].name == "MainWeapon")
			{
				labs[i].text = "MainWeapon";
				break;
			}
			else if(!bMain && labs[i].name == "SubWeapon")
			{
				labs[i].text = "SubWeapon";
				break;
			}
		}
	}


	/// <summary>
	/// Clears the current animation type from the current group and from the model and restores the
	/// plain list label.
	/// </summary>
	public void ProcDeleteAni()
	{
		AniGroupInfo info = m_PlayModel.GetAniGroup(m_eNowAniGroupType);
		if(info == null)
			return;

		info.RemoveAni(m_eNowAniType);

		m_pUnitDraw.RemoveAnim(m_eNowAniType);

		int code = (int)m_eNowAniType;
		m_pAniList.items[code] = GameModelDraw.PlayAniNames[code];
		m_pAniList.selection = GameModelDraw.PlayAniNames[code];
	}

	/// <summary>
	/// Sets the picked file as the current part type, creating the display info for m_iSelDisplay
	/// if this is its first part; this is where an ID added by ProcDisplayAdd gets stored in the
	/// model.
	/// </summary>
	public void ProcSetPart(string strDirectory, string strFileName)
	{
		if(m_pUnitDraw == null)
			return ;

		if(m_PlayModel == null)
			return ;

		if(strDirectory != m_DefFolder)
			return ;
		
		ModelDisplayInfo pInfo = m_PlayModel.GetModelDisplayInfo(m_iSelDisplay);
		if(pInfo == null)
		{
			pInfo	= m_PlayModel.AddModelDisplayInfo(m_iSelDisplay);
		}
		if(pInfo == null)
			return ;

		m_pPartList.items[(int)m_eNowPartType] = GameModelDraw.PartNames[(int)m_eNowPartType] + "- " + strFileName;
		m_pPartList.selection = m_pPartList.items[(int)m_eNowPartType];

		string folder = m_DefFolder.Replace("\\", "/");

		m_pUnitDraw.ChangePart(m_eNowPartType, strFileName, folder);
		pInfo.SetPart(m_eNowPartType, strFileName);
	}

	/// <summary>
	/// Removes the current part type from the display data and the model and restores the plain
	/// list label.
	/// </summary>
	public void ProcDeletePart()
	{
		if(m_pUnitDraw == null)
			return ;

		if(m_PlayModel == null)
			return ;

		ModelDisplayInfo pInfo = m_PlayModel.GetModelDisplayInfo(m_iSelDisplay);
		if(pInfo == null)
			return ;

		pInfo.RemovePart(m_eNowPartType);

		m_pUnitDraw.RemovePart(m_eNowPartType);

		int code = (int)m_eNowPartType;
		m_pPartList.items[code] = GameModelDraw.PartNames[code];
		m_pPartList.selection = GameModelDraw.PartNames[code];

		
	}

	/// <summary>
	/// Adds the ID typed in DisplayEdit to DisplayList only; its ModelDisplayInfo appears later
	/// when a part is set. The text must parse to 1 to 100 and not already be listed, so "5" is
	/// added and selected while "0" or "101" is ignored.
	/// </summary>
	public void ProcDisplayAdd()
	{
		UIInput[] ins = m_pParent.GetComponentsInChildren<UIInput>();
		if(ins == null)
			return ;

		int i = 0;
		for(i = 0; i < ins.Length; i++)
		{
			if(ins[i] == null)
				continue;

			if(ins[i].text == string.Empty)
				continue;

			if(ins[i].name != "DisplayEdit")
				continue;

			int j;
			int iCheck;
			if(!int.TryParse(ins[i].text, out iCheck))
				return ;

			if(iCheck <= 0 || iCheck > 100)
				return ;

			for(j = 0; j < m_pDipslayList.items.Count; j++)
			{
				if(m_pDipslayList.items[j] == ins[i].text)
				{
					return ;
				}
			}

			m_pDipslayList.items.Add(ins[i].text);
			m_pDipslayList.selection = ins[i].text;

			return ;
		}	
	}

	public void ProcDisplayDel()
	{
		int i = 0;

		// The last remaining ID is never removed.
		if(m_pDipslayList.items.Count <= 1)
			return ;

		if(m_PlayModel != null)
		{
			int id;
			if(!int.TryParse(m_pDipslayList.selection, out id))
				return ;

			// The selected ID's data is dropped from the model before its entry leaves the list;
			// the first remaining entry then becomes selected.
			m_PlayModel.RemoveModelDisplayInfo(id);
		}


		for(i = 0; i < m_pDipslayList.items.Count; i++)
		{
			if(m_pDipslayList.items[i] == m_pDipslayList.selection)
			{
				m_pDipslayList.items.Remove(m_pDipslayList.selection);
				m_pDipslayList.selection = m_pDipslayList.items[0];
				break;
			}
		}
	}

	/////////////////////////////////////////////////////////////////Event
	public void ProcEditAniEvent(int iCount)
	{
		// Opens the edit panel next to event button iCount: 12 units to its right when the button
		// is left of x 800, otherwise 250 to its left, and 35 above. A button at (400, 60) puts
		// the panel at (412, 95).
		if(m_pEvent == null)
			return ;


		Vector3 vec = m_pEventbuttons[iCount].transform.localPosition;
		if(m_pEventbuttons[iCount].transform.localPosition.x < 800)
		{
			vec.x = vec.x + 12;
		}
		else
		{
			vec.x = vec.x - 250;
		}
		vec.y = vec.y + 35;

		m_pEventEditUI.SetActive(true);
		m_pEventEditUI.transform.localPosition = vec;

		m_iEventNum = iCount;

		EventParam pParam = m_pEvent.GetEventAni(iCount);
		if(pParam == null)
			return ;

		ReCountButtonPos();
		ChangeAniEventUI(pParam);
	}

	/// <summary>
	/// Resets the editor for the event's type and then copies the parameters that type uses into
	/// the inputs; unused inputs keep "NULL" from InitAniEventUI. The P1 to P4 mapping per type
	/// matches SetAniEvent and ProcAniSaveProc.
	/// </summary>
	public void ChangeAniEventUI(EventParam pParam)
	{
		if(pParam == null)
		{
			return ;
		}


		InitAniEventUI(pParam.m_eEventType);

		switch( pParam.m_eEventType )
		{
		case eAniEventType.eEvent_Action:
			m_pEventFInput.text	= pParam.m_StrParam;
			m_pEventSInput.text = pParam.m_StrParam2;
			break;
		case eAniEventType.eEvent_Sound:
			m_pEventFInput.text = pParam.m_StrParam;
			break;
		case eAniEventType.eEvent_Effect:
			m_pEventFInput.text	= pParam.m_StrParam;
			m_pEventSInput.text = pParam.m_StrParam2;
			m_pEventTInput.text = pParam.m_StrParam3;
			m_pEventFrInput.text = pParam.m_StrParam4;
			break;
		case eAniEventType.eEvent_Stiff:
			m_pEventFInput.text = pParam.m_StrParam;
			break;
		case eAniEventType.eEvent_Skill:
			m_pEventFInput.text = pParam.m_StrParam;
			break;
		case eAniEventType.eEvent_FixedRotation:
			m_pEventFInput.text = pParam.m_StrParam;
			m_pEventSInput.text = pParam.m_StrParam2;
			break;

		case eAniEventType.eEVent_HideEnemy:
			m_pEventFInput.text = pParam.m_StrParam;
			break;
		case eAniEventType.eEvent_ChangeShader:
			m_pEventFInput.text = pParam.m_StrParam;
			m_pEventSInput.text = pParam.m_StrParam2;
			m_pEventTInput.text = pParam.m_StrParam3;
			break;
		case eAniEventType.eEvent_Trail:
			m_pEventFInput.text = pParam.m_StrParam;
			m_pEventSInput.text = pParam.m_StrParam2;
			break;
		case eAniEventType.eEvent_Camera:
			m_pEventFInput.text = pParam.m_StrParam;
			m_pEventSInput.text = pParam.m_StrParam2;
			break;
		case eAniEventType.eEvent_SummonSkillBack:
			m_pEventFInput.text = pParam.m_StrParam;
			break;
		case eAniEventType.eEvent_ShowWeapon:
			m_pEventFInput.text = pParam.m_StrParam;
			m_pEventSInput.text = pParam.m_StrParam2;
			break;
		case eAniEventType.eEvent_Bunshin:
			m_pEventFInput.text = pParam.m_StrParam;
			m_pEventSInput.text = pParam.m_StrParam2;
			m_pEventTInput.text = pParam.m_StrParam3;
			m_pEventFrInput.text = pParam.m_StrParam4;
			break;
		}
	}

	/// <summary>
	/// Selects the type in the popup, blanks the four captions and fills every input with "NULL".
	/// For eEvent_Effect, UpdateAniEvent reads a P4 of "NULL" as not looping and a P1 of "NULL" as
	/// stop-loop.
	/// </summary>
	public void InitAniEventUI(eAniEventType eType)
	{
		m_pAniEventList.selection = AniEventManager.EventNames[(int)eType];

		m_pFParam.text = string.Empty;
		m_pSParam.text = string.Empty;
		m_pTParam.text = string.Empty;
		m_pFrParam.text = string.Empty;

		m_pEventFInput.text = "NULL";
		m_pEventSInput.text = "NULL";
		m_pEventTInput.text = "NULL";
		m_pEventFrInput.text = "NULL";

		switch(eType)
		{
		case eAniEventType.eEvent_Action:	
			m_pFParam.text = "EID";
			m_pSParam.text = "Bone";
			break;
		case eAniEventType.eEvent_Sound:
			m_pFParam.text = "File";
			break;
		case eAniEventType.eEvent_Effect:
			m_pFParam.text = "File";
			m_pSParam.text = "Bone";
			m_pTParam.text = "Link";
			m_pFrParam.text = "Loop";
			break;
		case eAniEventType.eEvent_Stiff:
			m_pFParam.text = "Time";
			break;
		case eAniEventType.eEvent_Skill:
			m_pFParam.text = "Skill";
			break;
		case eAniEventType.eEvent_FixedRotation:
			m_pFParam.text = "Rot";
			m_pSParam.text = "Return";
			break;
		case eAniEventType.eEVent_HideEnemy:
			m_pFParam.text = "Show";
			break;
		case eAniEventType.eEvent_ChangeShader:
			m_pFParam.text = "ID";
			m_pSParam.text = "Type";
			m_pTParam.text = "Time";
			break;
		case eAniEventType.eEvent_Trail:
			m_pFParam.text = "Sub";
			m_pSParam.text = "Trail";
			break;
		case eAniEventType.eEvent_Camera:
			m_pFParam.text = "Time";
			m_pSParam.text = "Power";
			break;
		case eAniEventType.eEvent_SummonSkillBack:
			m_pFParam.text = "Camera";
			break;
		case eAniEventType.eEvent_ShowWeapon:
			m_pFParam.text = "Show";
			m_pSParam.text = "Type";
			break;
		case eAniEventType.eEvent_Bunshin:
			m_pFParam.text = "Time";
			m_pSParam.text = "Scale";
			m_pTParam.text = "StartAlpha";
			m_pFrParam.text = "WaitTime";
			break;
		}
	}

	/// <summary>
	/// Adds an event at the slider's fraction and opens it in the editor when the returned index is
	/// a valid button slot.
	/// </summary>
	public void ProcAddEvent()
	{
		if(m_pEvent == null)
			return ;

		m_iEventNum = m_pEvent.AddEvent(m_pAniPlaySlider.sliderValue);

		ReCountButtonPos();

		if(m_iEventNum >= 0 && m_iEventNum < AniEventInfo.MAXANIEVENT)
		{
			ProcEditAniEvent(m_iEventNum);
		}
	}

	/// <summary>
	/// Writes the editor into the event at m_iEventNum. The type is the index of the popup's text
	/// in EventNames, or eEvent_None if nothing matches. P1 and P2 are blanked first; P3 and P4 are
	/// only written by types that use them and otherwise keep their earlier values.
	/// </summary>
	public void SetAniEvent()
	{
		EventParam pParam = m_pEvent.GetEventAni(m_iEventNum);
		if(pParam == null)
			return ;

		eAniEventType eType = eAniEventType.eEvent_None;
		int i = 0;
		for(i = 0; i < AniEventManager.EventNames.Length; i++)
		{
			if(m_pAniEventList.selection == AniEventManager.EventNames[i])
			{
				eType = (eAniEventType)i;
			}
		}

		pParam.m_eEventType = eType;
		pParam.m_StrParam = string.Empty;
		pParam.m_StrParam2 = string.Empty;

		switch(pParam.m_eEventType)
		{
		case eAniEventType.eEvent_Action:
			pParam.m_StrParam = m_pEventFInput.text;
			pParam.m_StrParam2 = m_pEventSInput.text;
			break;
		case eAniEventType.eEvent_Sound:
			pParam.m_StrParam = m_pEventFInput.text;
			break;
		case eAniEventType.eEvent_Effect:
			pParam.m_StrParam = m_pEventFInput.text;
			pParam.m_StrParam2 = m_pEventSInput.text;
			pParam.m_StrParam3 = m_pEventTInput.text;
			pParam.m_StrParam4 = m_pEventFrInput.text;
			break;
		case eAniEventType.eEvent_Stiff:
			pParam.m_StrParam = m_pEventFInput.text;
			break;
		case eAniEventType.eEvent_Skill:
			pParam.m_StrParam = m_pEventFInput.text;
			break;
		case eAniEventType.eEvent_FixedRotation:
			pParam.m_StrParam = m_pEventFInput.text;
			pParam.m_StrParam2 = m_pEventSInput.text;
			break;

		case eAniEventType.eEVent_HideEnemy:
			pParam.m_StrParam = m_pEventFInput.text;
			break;
		case eAniEventType.eEvent_ChangeShader:
			pParam.m_StrParam = m_pEventFInput.text;
			pParam.m_StrParam2 = m_pEventSInput.text;
			pParam.m_StrParam3 = m_pEventTInput.text;
			break;
		case eAniEventType.eEvent_Trail:
			pParam.m_StrParam = m_pEventFInput.text;
			pParam.m_StrParam2 = m_pEventSInput.text;
			break;
		case eAniEventType.eEvent_Camera:
			pParam.m_StrParam = m_pEventFInput.text;
			pParam.m_StrParam2 = m_pEventSInput.text;
			break;
		case eAniEventType.eEvent_SummonSkillBack:
			pParam.m_StrParam = m_pEventFInput.text;
			break;
		case eAniEventType.eEvent_ShowWeapon:
			pParam.m_StrParam = m_pEventFInput.text;
			pParam.m_StrParam2 = m_pEventSInput.text;
			break;
		case eAniEventType.eEvent_Bunshin:
			pParam.m_StrParam = m_pEventFInput.text;
			pParam.m_StrParam2 = m_pEventSInput.text;
			pParam.m_StrParam3 = m_pEventTInput.text;
			pParam.m_StrParam4 = m_pEventFrInput.text;
			break;
		}

		m_pEventEditUI.SetActive(false);
		ReCountButtonPos();
	}

	//이벤트에 따라 버튼 위치를 재설정한다. 
	public void ReCountButtonPos()
	{
		// Shows one button per event and places each at x = 150 + 1000 * time, stacking close
		// ones: a button less than 12 units right of the previous one goes 32 above that one's
		// height, otherwise back to y 60. Times 0.1, 0.105 and 0.3 give (250, 60), (255, 92) and
		// (450, 60). Each button's type letter is refreshed too.
		int i = 0;
		if(m_pEvent == null)
		{
			for(i = 0; i < AniEventInfo.MAXANIEVENT; i++)
			{
				m_pEventbuttons[i].SetActive(false);
			}
			return ;
		}

		int iViewButton = m_pEvent.GetEventCount();

		for(i = 0; i < AniEventInfo.MAXANIEVENT; i++)
		{
			if(i < iViewButton)
			{
				m_pEventbuttons[i].SetActive(true);
			}
			else
			{
				m_pEventbuttons[i].SetActive(false);
			}
		}

		Vector3 vec = new Vector3(0, 0, 0);
		float prevX = 0;
		float prevY = 60;
		for(i = 0; i < iViewButton; i++)
		{
			EventParam pParam = m_pEvent.GetEventAni(i);
			if(pParam == null)
				continue;

			vec.x	 = 150.0f + ( 1000.0f * pParam.m_fTime );

			if(prevX + 12 > vec.x)
			{
				prevY = prevY + 32;
			}
			else
			{
				prevY = 60;
			}

			prevX = vec.x;

			vec.x = prevX;
			vec.y = prevY;
			vec.z = 0;

			m_pEventbuttons[i].transform.localPosition = vec;
			ChangeEventLabelText(pParam.m_eEventType, i);
		}
	}

	/// <summary>
	/// Writes a one-letter code for the event type onto every label of button iCount; out-of-range
	/// indexes are ignored and types without a case leave the text unchanged.
	/// </summary>
	public void ChangeEventLabelText(eAniEventType eType, int iCount)
	{
		if(iCount < 0 || iCount >= AniEventInfo.MAXANIEVENT)
			return ;

		UILabel[] labs = m_pEventbuttons[iCount].GetComponentsInChildren<UILabel>();
		if(labs == null)
			return ;

		int i = 0;
		for(i = 0; i < labs.Length; i++)
		{
			switch(eType)
			{
			case eAniEventType.eEvent_None:
				labs[i].text = "N";
				break;
			case eAniEventType.eEvent_Action:
				labs[i].text = "A";
				break;
			case eAniEventType.eEvent_Sound:
				labs[i].text = "S";
				break;
			case eAniEventType.eEvent_Effect:
				labs[i].text = "E";
				break;
			case eAniEventType.eEvent_Stiff:
				labs[i].text = "F";
				break;
			case eAniEventType.eEvent_Skill:
				labs[i].text = "K";
				break;
			case eAniEventType.eEvent_FixedRotation:
				labs[i].text = "R";
				break;
			case eAniEventType.eEVent_HideEnemy:
				labs[i].text = "I";
				break;
			case eAniEventType.eEvent_ChangeShader:
				labs[i].text = "H";
				break;
			case eAniEventType.eEvent_Camera:
				labs[i].text = "C";
				break;
			case eAniEventType.eEvent_SummonSkillBack:
				labs[i].text = "B";
				break;
			case eAniEventType.eEvent_Bunshin:
				labs[i].text = "M";
				break;
			case eAniEventType.eEvent_Trail:
				labs[i].text = "T";
				break;
			case eAniEventType.eEvent_ShowWeapon:
				labs[i].text = "W";
				break;
			}
		}
	}

	//이벤트 저장.
	public void ProcAniSaveProc()
	{
		// Saves the current animation's events as XML: one Ev element per event with Type (its
		// EventNames text), Time and the P attributes its type uses, dropping eEvent_None entries.
		// It needs a model, event data and a file for the current type. The file goes to
		// Assets\Resources\ plus m_DefFolder plus the animation's name and ".xml".
		if(m_PlayModel == null)
			return ;

		if(m_pEvent == null)
			return ;

		AniGroupInfo group = m_PlayModel.GetAniGroup(m_eNowAniGroupType);
		if(group == null)
			return;

		string ani = group.GetAni(m_eNowAniType);
		if(ani == null)
			return;

		string strWrite = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>\n<AEventInfo>\n";

		int i = 0;
		for(i = 0; i < m_pEvent.GetEventCount(); i++)
		{
			EventParam pParam = m_pEvent.GetEventAni(i);
			if(pParam == null || pParam.m_eEventType == eAniEventType.eEvent_None)
			{
				continue;
			}

			strWrite += "<Ev ";

			strWrite += "Type ="+"\"" + AniEventManager.EventNames[(int)pParam.m_eEventType] + "\" ";
			strWrite += "Time ="+"\"" + pParam.m_fTime + "\" ";

			switch(pParam.m_eEventType)
			{
			case eAniEventType.eEvent_Action:
				strWrite += "P1 ="+"\"" + pParam.m_StrParam + "\" ";
				strWrite += "P2 ="+"\"" + pParam.m_StrParam2 + "\" ";
				break;
			case eAniEventType.eEvent_Sound:
				strWrite += "P1 ="+"\"" + pParam.m_StrParam + "\" ";
				break;
			case eAniEventType.eEvent_Effect:
				strWrite += "P1 ="+"\"" + pParam.m_StrParam + "\" ";
				strWrite += "P2 ="+"\"" + pParam.m_StrParam2 + "\" ";
				strWrite += "P3 ="+"\"" + pParam.m_StrParam3 + "\" ";
				strWrite += "P4 ="+"\"" + pParam.m_StrParam4 + "\" ";
				break;
			case eAniEventType.eEvent_Stiff:
				strWrite += "P1 ="+"\"" + pParam.m_StrParam + "\" ";
				break;
			case eAniEventType.eEvent_Skill:
				strWrite += "P1 ="+"\"" + pParam.m_StrParam + "\" ";
				break;
			case eAniEventType.eEvent_FixedRotation:
				strWrite += "P1 ="+"\"" + pParam.m_StrParam + "\" ";
				strWrite += "P2 ="+"\"" + pParam.m_StrParam2 + "\" ";
				break;

			case eAniEventType.eEVent_HideEnemy:
				strWrite += "P1 ="+"\"" + pParam.m_StrParam + "\" ";
				break;
			case eAniEventType.eEvent_ChangeShader:
				strWrite += "P1 ="+"\"" + pParam.m_StrParam + "\" ";
				strWrite += "P2 ="+"\"" + pParam.m_StrParam2 + "\" ";
				strWrite += "P3 ="+"\"" + pParam.m_StrParam3 + "\" ";
				break;
			case eAniEventType.eEvent_Trail:
				strWrite += "P1 ="+"\"" + pParam.m_StrParam + "\" ";
				strWrite += "P2 ="+"\"" + pParam.m_StrParam2 + "\" ";
				break;
			case eAniEventType.eEvent_ShowWeapon:
				strWrite += "P1 ="+"\"" + pParam.m_StrParam + "\" ";
				strWrite += "P2 ="+"\"" + pParam.m_StrParam2 + "\" ";
				break;
			case eAniEventType.eEvent_Camera:
				strWrite += "P1 ="+"\"" + pParam.m_StrParam + "\" ";
				strWrite += "P2 ="+"\"" + pParam.m_StrParam2 + "\" ";
				break;
			case eAniEventType.eEvent_SummonSkillBack:
				strWrite += "P1 ="+"\"" + pParam.m_StrParam + "\" ";
				break;
			case eAniEventType.eEvent_Bunshin:
				strWrite += "P1 ="+"\"" + pParam.m_StrParam + "\" ";
				strWrite += "P2 ="+"\"" + pParam.m_StrParam2 + "\" ";
				strWrite += "P3 ="+"\"" + pParam.m_StrParam3 + "\" ";
				strWrite += "P4 ="+"\"" + pParam.m_StrParam4 + "\" ";
				break;
			}

			strWrite += "></Ev>\n";
		}

		strWrite += "</AEventInfo>";

		DataManager.writeStringToFile(strWrite, Directory.GetCurrentDirectory() + "\\Assets\\Resources\\" + m_DefFolder + GameModelDraw.PlayAniNames[(int)m_eNowAniType]+ ".xml");
	}

	////////////////////////////////////
	/// Save XmlFile   
	/// 
	public void SaveXml()
	{
		// Builds the model description as XML text: folder, basic model, bones other than the
		// "Bone" placeholder, each animation group with files, and one Part element per display ID
		// in ascending order. The file name comes from NewFileInput, or temp.xml when that input
		// is not found, and the file is written under Assets\Resources\Unit\ModelInfo.
		if(m_PlayModel == null)
			return ;

		string strWrite = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>\n<ModelInfo>\n";
		
		string strFolder = "<Folder>" + m_PlayModel.GetFolder() + "</Folder>\n";
		strWrite += strFolder;
		
		string strModel = "<Model>" + m_PlayModel.GetBasicModel() + "</Model>\n";
		strWrite += strModel;

		// The "Bone" placeholder means no bone was chosen, so no element is written for it.
		if(!string.IsNullOrEmpty(m_pTopList.selection) && m_pTopList.selection != "Bone")
		{
			string top = "<TopBone>" + m_pTopList.selection + "</TopBone>\n";
			strWrite += top;
		}

		if(!string.IsNullOrEmpty(m_pMiddleList.selection) && m_pMiddleList.selection != "Bone")
		{
			string top = "<MiddleBone>" + m_pMiddleList.selection + "</MiddleBone>\n";
			strWrite += top;
		}

		if(!string.IsNullOrEmpty(m_pBottomList.selection) && m_pBottomList.selection != "Bone")
		{
			string top = "<BottomBone>" + m_pBottomList.selection + "</BottomBone>\n";
			strWrite += top;
		}
		
		strWrite += "\n";
		
		int i = 0;
		for(i = 0; i < (int)eAniGroupType.eAni_End; i++)
		{
			AniGroupInfo pGroup = m_PlayModel.GetAniGroup((eAniGroupType)i);
			if(pGroup == null)
				continue;

			bool bGroup = false;
			int j = 0;
			for(j = 0; j < (int)eAniType.eAnimMax; j++)
			{
				string filename = pGroup.GetAni((eAniType)j);
				// A group is written only if at least one of its animations has a file.
				if(filename != null && filename != string.Empty)
				{
					bGroup = true;
					break;
				}
			}

			if(!bGroup)
				continue;

			strWrite = strWrite + "<AniGroup Name=\"" + GameModelDraw.AniGroupNames[i] + "\">\n";

			for(j = 0; j < (int)eAniType.eAnimMax; j++)
			{
				string filename = pGroup.GetAni((eAniType)j);

				if( filename == null || filename == string.Empty)
					continue;

				strWrite = strWrite + "       " + "<Ani Name =" + "\"" + GameModelDraw.PlayAniNames[j] + "\">" + filename + "</Ani>\n";
			}

			strWrite += "</AniGroup>\n\n";
		}

		// Display IDs are copied and sorted by pairwise swaps; 3, 1, 2 becomes 1, 3, 2 and then 1,
		// 2, 3.
		int[] ids = new int[999];

		int iSize = m_PlayModel.GetModelDisplayCount();
		for(i = 0; i < iSize; i++)
		{
			ids[i] = m_PlayModel.GetModelDisplayID(i);
		}

		for(i = 0; i < iSize - 1; i++)
		{
			int j = i + 1;
			for(; j < iSize; j++)
			{
				if(ids[i] > ids[j])
				{
					int temp = ids[i];
					ids[i] = ids[j];
					ids[j] = temp;
				}
			}
		}
		

		//Part Write;
		for(i = 0; i < iSize; i++)
		{
			print(ids[i]);
			ModelDisplayInfo pInfo = m_PlayModel.GetModelDisplayInfo(ids[i]);
			if(pInfo == null)
				continue;

			bool bPart = false;

			int j = 0;
			for(j = 0; j < (int)eModelPartType.eModelPartEnd; j++)
			{
				string filename = pInfo.GetPart((eModelPartType)j);
				if(filename != null && filename != string.Empty)
				{
					bPart = true;
					break;
				}
			}

			// A display without meshes is still written if it has a weapon with a file; a display
			// with neither is left out.
			if(!bPart)
			{
				WeaponInfo pWeapon = pInfo.GetWeaponInfo(true);
				if(pWeapon != null && pWeapon.strFile != string.Empty)
				{
					bPart = true;
				}

				pWeapon = pInfo.GetWeaponInfo(false);
				if(pWeapon != null && pWeapon.strFile != string.Empty)
				{
					bPart = true;
				}
			}

			if(bPart == false)
				continue;

			// Scale here is the display's model scale; weapons carry their own Scale attributes.
			strWrite = strWrite+ "<Part ID=\"" + ids[i] + "\" Scale=\"" + pInfo.GetScale() + "\">\n";

			for(j = 0; j < (int)eModelPartType.eModelPartEnd; j++)
			{
				string filename = pInfo.GetPart((eModelPartType)j);
				if(filename == null || filename == string.Empty)
				{
					continue;
				}

				strWrite = strWrite + "       " + "<Mesh Part=" + "\"" + GameModelDraw.PartNames[j] + "\"" + " File =" + "\"" + filename + "\"></Mesh>\n";
			}

			WeaponInfo pMainWeapon = pInfo.GetWeaponInfo(true);
			if(pMainWeapon != null && pMainWeapon.strFile != string.Empty)
			{
				strWrite += "       " + "<MainWeapon File=" + "\"" + pMainWeapon.strFile + "\"" + " Scale =" + "\"" + pMainWeapon.fScale + "\"" + " Attach =" + "\"" + pMainWeapon.strAttachBone+ "\"" +"></MainWeapon>\n";
			}

			pMainWeapon = pInfo.GetWeaponInfo(false);
			if(pMainWeapon != null && pMainWeapon.strFile != string.Empty)
			{
				strWrite += "       " + "<SubWeapon File=" + "\"" + pMainWeapon.strFile + "\"" + " Scale =" + "\"" + pMainWeapon.fScale + "\"" + " Attach =" + "\"" + pMainWeapon.strAttachBone+ "\"" +"></SubWeapon>\n";
			}

			// Effect entries with an empty ID or file are skipped.
			Dictionary <string, string> pList = pInfo.GetEffectDic();
			if( pList != null && pList.Count > 0 )
			{
				foreach( var item in pList.Keys )
				{
					
					if( string.IsNullOrEmpty(item) )
					{
						continue;
					}
					
					string sFile = pInfo.Geteffect(item);
					if( string.IsNullOrEmpty(sFile) )
					{
						continue;
					}
					strWrite += "       " + "<Effect ID="+ "\"" + item + "\""+" File =" + "\"" + sFile + "\"></Effect>\n";
				}
			}
			
			strWrite += "</Part>\n\n";
		}

		strWrite += "</ModelInfo>";

		//파일 출력
		string strOutput = "temp.xml";

		//이름에 따라서 출력.
		var names = m_pParent.GetComponentsInChildren<UIInput>();
		if(names != null)
		{
			for(i = 0; i < names.Length; i++)
			{
				if(names[i] == null)
				{
					continue;
				}

				if(names[i].name == "NewFileInput")
				{
					strOutput = names[i].text + ".xml";
					break;
				}
			}
		}

		DataManager.writeStringToFile(strWrite, Directory.GetCurrentDirectory() + "\\Assets\\Resources\\Unit\\ModelInfo\\" + strOutput);
		print(strWrite);
	}
}
