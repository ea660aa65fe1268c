/*
 * Subclass of AcceptAllUI that has only an empty constructor.
 */
using UnityEngine;

public class VipAccepAlltUI : AcceptAllUI
{
   public VipAccepAlltUI()
    {
            
    }
}
