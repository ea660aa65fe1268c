/*
 * Bundles a special mission's data with its button, texture and visibility flag.
 */
using UnityEngine;

public class SMissionData
{
	public SpecialMission pData = null;
	public GameObject pButton = null;
	public UITexture pArchiveTex = null;
	public bool bShowUI = false;
}
