/*
 * Minimal item window that reacts only to its close button; Update just returns true each frame.
 */
using UnityEngine;

public class InvenItemUI : UIBase 
{

    #region Funcs

	public override void Create()
	{
        base.Create();


        if (m_pParent == null)
        {
            return;
        }
	}

    public override void OnClick(GameObject gs)
    {
        // Removes the UI registered under the name "InveItemUI".
        if( gs.name == "CloseButton" )
		    UIManager.Instance().RemoveUI("InveItemUI");
        
    }

    public override bool Update()
    {
		return true; 
    }

    public override void Release()
    {
        base.Release();
    }

    #endregion
}
