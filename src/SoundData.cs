/*
 * Plain data holder for one sound's ID, type, file and AudioClip.
 */
using UnityEngine;

class SoundData
{
	public bool			m_bLoad;
	public eSoundType	eType;
	public string		strFile;	
	public string		strID;
	public AudioClip	pClip;	
}
