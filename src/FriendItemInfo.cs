
/// <summary>
/// Per-row data of the friend list; each array holds one entry per column. A row shows either a
/// game friend (pFriendInfo) or a LINE friend (pFriendInfo2).
/// </summary>
public class FriendItemInfo
{
	public ItemBase[]	pItemBase;
	public string[]		sIconPath;
	public string[]		sName;
	public int[]		iLevel;
	public int[]		iRare;
	public int[]		iGrade;
	public int[]		iNumber;

	public EFriendState	iFriendState;
	public JCFriend		pFriendInfo;
	public LINEFRIEND	pFriendInfo2;

	public bool			bBeforeActive;
}
