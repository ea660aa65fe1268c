using UnityEngine;

/// <summary>
/// Widgets of one exploration area of the explore screen: its buttons, the "no ship" notice, the
/// centre the buttons are laid out around, and up to three ship slots.
/// </summary>
public class ExploreBaseUIInfo
{
	public UIButton				pExploreButton	= null;
	public UIButton				pSearchButton	= null;
	public UIButton				pContinueButton	= null;
	public UIButton				pShipButton		= null;		// 탐사정 슬롯의 원본
	public GameObject			pExploreNone	= null;
	public Vector3				vCenterPos		= Vector3.zero;
	public ExploreUIShopSlot[]	pShipSlot		= new ExploreUIShopSlot[3];
}
