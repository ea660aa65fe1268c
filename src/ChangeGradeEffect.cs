/*
 * Holds public timing, scale and active-state values with no logic of its own; only the delay time
 * has a default (0.75).
 */
using UnityEngine;

public class ChangeGradeEffect
{
    public float m_fDelayTime = 0.75f;

    public float m_fChangeBiasTime;
    public float m_fMaxBiasTime;

    public bool m_bRefeat;
    public float m_fOriginScale;

    public float m_fUpgradeRefreshTime;
    public bool m_bActive;
}
