/*
 * Holds one conquest phase's type along with its spawn list and its reward drop-probability list.
 */
using System.Collections.Generic;

public class ConquestPhaseInfo
{
	public EConquestPhaseType m_PhaseType;

	public List<SPAWN_DATA> m_SpawnList = new List<SPAWN_DATA>();

	public List<DROP_PROBABILITY_DATA> m_RewardList = new List<DROP_PROBABILITY_DATA>();
}
