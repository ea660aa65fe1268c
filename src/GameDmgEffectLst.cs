using System.Collections.Generic;

/// <summary>
/// The damage numbers shown over one unit; nID is the unit's uid.
/// </summary>
public class GameDmgEffectLst
{
	public List<GameDmgEffectNode> lst = new List<GameDmgEffectNode>();
	public int nID;
}
