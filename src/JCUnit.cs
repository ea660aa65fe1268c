/*
 * Holds the state of one unit: identity, team, item, scale, hit points and ground position.
 */
using UnityEngine;

public class JCUnit
{
    public int m_UnitUID;
    public byte m_UnitState;
    public int m_TeamUID;
    public byte m_TeamType;
    public int m_ItemTID;
    public int m_ItemLevel;
    public float m_Scale;
    public int m_MaxHP;
    public int m_HP;
    public float m_PosX;
    public float m_PosZ;
}
