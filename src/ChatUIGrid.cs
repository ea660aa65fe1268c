using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/Grid")]
public class ChatUIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	// Arrangement type
	public Arrangement arrangement;

	// Maximum children per line.
	// If the arrangement is horizontal, this denotes the maximum number of children in a column.
	// If the arrangement is vertical, this denotes the maximum number of children in a row.
	public int maxPerLine = 0;

	// Cell width and height
	public float cellWidth  = 200f;
	public float cellHeight = 200f;

	// Should the grid's contents be repositioned?
	public bool repositionNow = false;

	// Whether inactive children are skipped when positioning
	public bool hideInactive = true;
    
	// 글꼴 크기 최대 추정치
	private float m_fFSize = 24.0f;

	// Use this for initialization
	void Start ()
	{
		Reposition();
	}

	// Update is called once per frame
	void Update ()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public static int SortByName (Transform a, Transform b) { return string.Compare(a.name, b.name); }

	public void SetFontSize(float fSize)
	{
		if (fSize <= 1.0f)
			return;

		if (fSize >= 100.0f)
			return;

		m_fFSize = fSize;
	}

	/// <summary>
	/// Immediately reposition all children
	/// </summary>
	public bool Reposition ()
	{
		Transform myTrans = transform;
		int x = 0;
		float offsetX = 0.0f;
		float offsetY = 0.0f;
		float heightHoldover = 0.0f;

		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);

			// 라벨 사이즈 
			float fYOffset = 0.0f;
			UILabel[] pLabel = t.gameObject.GetComponentsInChildren<UILabel>(true);
			float fLabelYOffset = 0.0f;
			if (pLabel != null && pLabel.Length > 0)
			{
				// 라벨 줄 수에 맞춰 추가 높이 계산
		      	int nLinkLine = (int)(pLabel[0].relativeSize.y);
				// Extra height beyond one cell. With 3 lines at 24 and a 60 cell: 3 * 24 + 7 = 79,
				// so 19 is added; anything at or under the cell height adds nothing.
				fLabelYOffset = (nLinkLine * m_fFSize) + 7;
				if (fLabelYOffset > cellHeight)
				{
					fLabelYOffset -= cellHeight;
				}
				else
				{
					fLabelYOffset = 0.0f;
				}
			}
            
			UIGridOffset[] pGridOffset = t.gameObject.GetComponentsInChildren<UIGridOffset>(true);
			if (pGridOffset != null && pGridOffset.Length >= 1)
			{
				pGridOffset[0].cellOffset = fLabelYOffset;
				fYOffset = pGridOffset[0].cellOffset;
			}

			// Summed before the hidden check, so inactive children still count toward the returned
			// fill height.
			heightHoldover += (cellHeight + fYOffset);

			// 숨기기 체크시 비활성화
			if (!NGUITools.GetActive(t.gameObject) && hideInactive)
				continue;

			Vector3 pos = t.localPosition;
			pos.Set(t.localPosition.x, t.localPosition.y, t.localPosition.z);

			if (arrangement == Arrangement.Horizontal)
			{
				t.localPosition = new Vector3(offsetX, offsetY, pos.z);
				// The horizontal layout also adds the label's extra height to the width step.
				offsetX += cellWidth + fYOffset;
			}
			else
			{
				t.localPosition = new Vector3(offsetX, offsetY, pos.z);
				offsetY -= cellHeight + fYOffset;
	          
			}

			// Increment the column count, and if it exceeds the specified max, reset it back to zero
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				if (arrangement == Arrangement.Horizontal)
				{
					offsetX = 0.0f;
					offsetY -= cellHeight;
				}
				else
				{
					offsetY = 0.0f;
					offsetX += cellWidth;
				}
			}
		}

		// Apply the changes
		{
			UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
			if (drag != null) drag.UpdateScrollbars(true);
		}

      	repositionNow = false;

		UIPanel pPanel = myTrans.parent.GetComponent<UIPanel>();
		if (pPanel != null)
		{
			// Returns false once the content reaches the clip height less one cell, which tells
			// the caller the list overflows the view.
			if (heightHoldover >= pPanel.clipRange.w - cellHeight)
			{
				return false;
			}
		}
		return true;
	}
}
