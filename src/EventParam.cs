
/// <summary>
/// One animation event: its kind, its time in the clip (seconds) and up to four text parameters
/// (effect id, sound id, camera name, ...).
/// </summary>
public class EventParam
{
	public eAniEventType m_eEventType = eAniEventType.eEvent_None;
	public float m_fTime;
	public string m_StrParam = string.Empty;
	public string m_StrParam2 = string.Empty;
	public string m_StrParam3 = string.Empty;
	public string m_StrParam4 = string.Empty;
}
