/*
 * Plain holder for one unit's name and level labels, class sprite and a count.
 */
using UnityEngine;

public class ChUIUnitInfo
{
	public UILabel m_pNameLabel;
	public UILabel m_pLVLabel;
	public UISprite m_pClassImg;
	public int	m_iActvieCount;
	
	public ChUIUnitInfo()
	{}
}
