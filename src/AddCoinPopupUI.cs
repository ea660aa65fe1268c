/*
 * Shows a popup with a title, a text, an item icon with tooltip and a price, then reports the
 * player's OK or Cancel choice through a callback. Create must run first, because it finds the
 * child labels, sprite and button by GameObject name under m_pParent. Later setters skip any of
 * these that were not found. PushPopupInfo fills the widgets and stores the callback, which
 * OnClick invokes with true or false before removing the popup through UIManager.
 */
using UnityEngine;

public class AddCoinPopupUI : UIBase
{
    /// <summary>
    /// Bundle consumed by PushPopupInfo; m_PriceIcon is a sprite name, not an item key.
    /// </summary>
    public struct CoinPopupInfo
    {
        public string m_Title;
        public string m_Text;
        public int m_iItemKey;
        public PopupCallBack callback;
        public string m_PriceIcon;
        public int m_iPrice;
    }

    /// <summary>
    /// Set only by PushPopupInfo; if nothing was pushed it stays null and the buttons just close
    /// the popup.
    /// </summary>
    private PopupCallBack   m_pCallFunc = null;

    private UILabel m_pTitleLabel = null;
    private UILabel m_pTextLabel = null;    
    private UISprite    m_pPriceIcon = null;
    private UILabel     m_pPriceLabel = null;
    private UIButton    m_pButtonItem = null;

    public AddCoinPopupUI(){}

    public override void Create()
    {
        base.Create();

        // Passing true includes inactive children; if two children share a name, the last one
        // found wins.
        UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);

        for( int i = 0; i < pLabels.Length; i++ )
        {
            if( pLabels[i].name == "TitleLabel" )
            {
                m_pTitleLabel = pLabels[i];
            }
            else if( pLabels[i].name == "TextLabel" )
            {
                m_pTextLabel = pLabels[i];
            }
            else if( pLabels[i].name == "PriceLabel" )
            {
                m_pPriceLabel = pLabels[i];
            }        
        }

        UISprite[] pSprites = m_pParent.GetComponentsInChildren<UISprite>(true);

        for( int i = 0; i < pSprites.Length; i++ )
        {
            if( pSprites[i].name == "PriceIcon" )
            {
                m_pPriceIcon = pSprites[i];
            }
        }

        UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
        
        for( int i = 0; i < pButtons.Length; i++ )
        {
            if( pButtons[i].name == "ItemInfo" )
            {
                m_pButtonItem = pButtons[i];
            }
        }
    }

    public override void SetActive( bool bActive )
    {
        base.SetActive( bActive );
    }    

    public override bool CloseUI()
    {
        // Removal goes by the name string "AddCoinPopupUI", and the result is always true.
        UIManager.Instance().RemoveUI( "AddCoinPopupUI" );

        return true;
    }        

    public void PushPopupInfo( AddCoinPopupUI.CoinPopupInfo info )
    {
        SettingTitle( info.m_Title );
        SettingText( info.m_Text );
        SettingItemInfo( info.m_iItemKey );
        m_pCallFunc = info.callback;
        
        SettingPrice( info.m_PriceIcon, info.m_iPrice );
    }

    public void SettingTitle( string text )
    {
        if( m_pTitleLabel != null )
        {
            m_pTitleLabel.text = text;
        }
    }

    public void SettingText( string text )
    {
        if( m_pTextLabel != null )
        {
            m_pTextLabel.text = text;
        }
    }
    
    public void SettingItemInfo( int iItemKey )
    {
        // The item key resolves to a material whose m_TID drives both the icon and the tooltip;
        // nothing changes if a lookup returns null or the button was not found.
        JCItemMaterial pItemMat = JCNetworkManager.Instance.GetItemMaterialInfo( iItemKey );
        
        if( pItemMat != null && m_pButtonItem != null )
        {
            SetIconUI( pItemMat.m_TID, m_pButtonItem.gameObject );
            ItemBase pItemData = DataManager.Instance().GetItemData( pItemMat.m_TID );

            if( pItemData != null )
            {
                SetTip( m_pButtonItem.gameObject, pItemData.pItemName, pItemData.pItemDescription );
            }
        }
    }

    public void SettingPrice( string IconName, int iCount = 1 )
    {
        if( m_pPriceIcon != null )
        {
            m_pPriceIcon.spriteName = IconName;
        }

        if( m_pPriceLabel != null )
        {
            // The count is shown as plain digits, so 3 displays "3"; it defaults to 1.
            m_pPriceLabel.text = iCount.ToString();
        }
    }
    
    /// <summary>
    /// This overload updates only the count label and leaves the icon sprite as it is.
    /// </summary>
    public void SettingPrice( int iItemKey, int iCount = 1 )
    {
        if( m_pPriceLabel != null )
        {
            m_pPriceLabel.text = iCount.ToString();
        }
    }

    public override void OnClick(GameObject gs)
    {
        // The close button skips the callback entirely, unlike Cancel, which reports false.
        if( gs.name == "PopupCloseButton" )
        {
            CloseUI();
        }
        else if( gs.name == "PopupCancelButton" )
        {
           if( m_pCallFunc != null )
           {
               m_pCallFunc(false);
           }
           CloseUI();
        }
        else if( gs.name == "PopupOKButton" )
        {
            // The callback runs before CloseUI, so it fires while the popup is still registered.
            if( m_pCallFunc != null )
            {
                m_pCallFunc(true);
            }

            CloseUI();
        }
        else
        {

        }
    }        
}
