/*
 * Turns a held press into repeated cbPress calls. After OnPress, each Update call compares real
 * time against a delay: the first call fires after one second, and later calls fire at shrinking
 * intervals. A left mouse button release seen in Update, or a direct OnRelease call, stops the
 * repeats, restores the one-second delay and calls cbRelease.
 */
using UnityEngine;

public class PressUpdate
{
    public delegate void PressDelFunc();
    private float m_fPushLastTime;
    private float m_fDelayTime = 1f;
    private float m_fFrameTime = 0f;
    public bool bPress { get;set;}
    public bool bUpdate { get; set; }
    public PressDelFunc cbPress;
    public PressDelFunc cbRelease;
    public PressUpdate()
    {
        bPress = false;
        bUpdate = false;
    }
    public PressUpdate(PressDelFunc cbP, PressDelFunc cbR=null):this()
    {
        cbPress = cbP;
        cbRelease = cbR;
    }

    public void OnPress()
    {
        bPress = true;
        m_fPushLastTime = Time.realtimeSinceStartup; 
    }

    public void OnRelease()
    {
        bPress = false;
        m_fPushLastTime = 0;
        m_fDelayTime = 1f;

        if (cbRelease != null)
            cbRelease();
    }
    public void Update()
    {
        if ( bPress )
        {
            if ( Input.GetMouseButtonUp(0) && bPress)
            {
                OnRelease();
                return;
            }
            if ( Time.realtimeSinceStartup - m_fPushLastTime > m_fDelayTime  )
            {
                if (cbPress != null)
                    cbPress();
                // m_fFrameTime only decreases and OnRelease leaves it as is, so intervals keep
                // shrinking; at deltaTime 0.02 they run 0.2, 0.16, 0.12 seconds.
                m_fDelayTime = 0.2f + m_fFrameTime;
                m_fPushLastTime = Time.realtimeSinceStartup;
                m_fFrameTime -= Time.deltaTime*2;
                bUpdate = true;
            }
        }
    }
}
