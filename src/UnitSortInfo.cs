using UnityEngine;

/// <summary>
/// One hero of a hero list: the table data, the owned instance (null when not owned) and the
/// card the list shows it on.
/// </summary>
public class UnitSortInfo
{
	public int				iTID		= 0;
	public JCItemCharacter	pServerData	= null;
	public CharacterData	pClientData	= null;
	public GameObject		pObject		= null;

	public void SetServerData(JCItemCharacter pServer, CharacterData pClient)
	{
		pServerData = pServer;
		pClientData = pClient;

		if (pClient != null)
			iTID = pClient.iID;
		else if (pServer != null)
			iTID = pServer.m_TID;
	}
}
