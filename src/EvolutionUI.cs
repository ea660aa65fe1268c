using UnityEngine;

/// <summary>
/// Evolution stone making. It is the synthesis screen opened on its evolution-stone recipes: the
/// inventory's "EvolutionButton" opens it and sets it up through SynthesisUI (OnEvolutionUI).
/// </summary>
public class EvolutionUI : SynthesisUI
{
	public EvolutionUI()
	{
		m_eSort = E_SYNTHESIS_SORT.E_EVOLVE;
	}
}
