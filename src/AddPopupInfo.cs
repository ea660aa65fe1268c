/// <summary>
/// Popup text and buttons queued by UIManager.OpenPopup until the PopupUI panel is built.
/// </summary>
public class AddPopupInfo
{
	public PopupCallBack pCall = null;
	public ePopupType eType;
	public string sTitle = string.Empty;
	public string sText = string.Empty;
	public ePopupButtonType eButtonType = ePopupButtonType.eOKCancel;
	public int iPayType = 0;
	public int iPay = 0;
}
