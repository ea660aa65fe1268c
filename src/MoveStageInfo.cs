/// <summary>
/// Holds a move target: its state, stage info, and synthesis ID.
/// </summary>
public class MoveStageInfo
{
	public enum eMoveState
	{
		GOSTAGE = 0,
		GODAILYDUNGEON,
		GOSYNTHESIS,
	}

	public eMoveState m_eMoveState;
	public StageInfo m_pStageInfo;
    public int m_iSynthesisID;
}
