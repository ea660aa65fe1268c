/*
 * Names the phases of a conquest: none, battle or treasure.
 */
using UnityEngine;

public enum EConquestPhaseType
{
	EConquestPhaseType_None = 0,
	EConquestPhaseType_Battle = 1,
	EConquestPhaseType_Treasure = 2,
}
