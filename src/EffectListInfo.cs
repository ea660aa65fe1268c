using UnityEngine;

/// <summary>
/// One row of the character tool's effect list: an effect id and its file, with their inputs.
/// </summary>
public class EffectListInfo
{
	public GameObject	pParent		= null;
	public UIInput		pInputID	= null;
	public UIInput		pInputFile	= null;
	public string		strID		= string.Empty;
	public string		strFile		= string.Empty;
}
