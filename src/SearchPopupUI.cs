/*
 * Plays the search animation popup opened by ExploreUI. Over two seconds a sprite turns once and a
 * gauge fills, after which an effect and a sound are chosen from the search result stored in
 * JCNetworkManager. Once that effect has ended, the popup opens the follow-up screen,
 * SearchStartUI for enemies and pirates or ExploreRewardUI for rewards. It pauses its own Update
 * through m_bNextUiMaking until that screen's callback clears the flag. Later passes then remove
 * the popup and stop the search sound.
 */
using UnityEngine;

public class SearchPopupUI : UIBase
{
    UIPanel m_pSearchPanel;
    UISprite m_pSearchSprite;
    UISprite m_pSearchProgress;

    /// <summary>
    /// The gauge's full width, read in Create; the bar starts collapsed to 0 and grows to this
    /// width.
    /// </summary>
    float m_fSearchProgressWidth;
    float m_fExploreTime;
    int m_iSearchIndex;
    /// <summary>
    /// Counts Update passes after the effect has ended: pass 1 opens the next UI, and from pass 3
    /// on the popup removes itself.
    /// </summary>
    int m_iCloseStep;

    UI2DEffect m_pSearchEffect;

    public AudioSource m_pPlaySound;
    /// <summary>
    /// True while a follow-up UI is being created. Update does nothing until that UI's callback
    /// sets it back to false.
    /// </summary>
    bool m_bNextUiMaking;
    private const float fMaxExploreTime = 2.0f;

    public SearchPopupUI() : base()
    {

    }

    public override void Create()
    {
        base.Create();

        UIPanel[] pPanels = m_pParent.GetComponentsInChildren<UIPanel>();
        for (int i = 0; i < pPanels.Length; i++)
        {
            if (pPanels[i].name == "SearchPanel")
            {
                m_pSearchPanel = pPanels[i];
                break;
            }
        }

        UISprite[] pSprites = m_pParent.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < pSprites.Length; i++)
        {
            if (pSprites[i].name == "SearchSprite")
            {
                m_pSearchSprite = pSprites[i];
            }
            else if (pSprites[i].name == "SearchGaugeBar")
            {
                m_pSearchProgress = pSprites[i];
                m_fSearchProgressWidth = m_pSearchProgress.transform.localScale.x;
                m_pSearchProgress.transform.localScale = new Vector3(0, m_pSearchProgress.transform.localScale.y, m_pSearchProgress.transform.localScale.z);
            }
        }

        // The search sound's AudioSource is kept so that the popup can stop it when it removes
        // itself.
        m_pPlaySound = SoundManager.Instance().PlayEffect("EXPLORE_SEARCH", false);
        m_bNextUiMaking = false;
    }

    public override bool Update()
    {
        if (m_bNextUiMaking)
            return true;

        float fPercent = 0;

        //적 수색.
        m_fExploreTime += Time.deltaTime;
        if (m_fExploreTime >= fMaxExploreTime)
        {
            fPercent = 1;
        }
        else
        {
            fPercent = m_fExploreTime / fMaxExploreTime;
        }

        m_pSearchSprite.transform.localEulerAngles = new Vector3(m_pSearchSprite.transform.localEulerAngles.x, m_pSearchSprite.transform.localEulerAngles.y, fPercent * 360.0f);

        m_pSearchProgress.transform.localScale = new Vector3(fPercent * m_fSearchProgressWidth, m_pSearchProgress.transform.localScale.y, m_pSearchProgress.transform.localScale.z);

        if (fPercent >= 1)
        {
            // The result effect is created only once, chosen by eNowSeach, and placed at the
            // popup's position.
            if (m_pSearchEffect == null)
            {
                if (JCNetworkManager.Instance.m_pExploreSearchData.eNowSeach == ExploreSearchData.eSearchType.SearchEnemy)
                {
                    m_pSearchEffect = UIManager.Instance().Create2DEffect("FxSearchEnemy", false);
                    SoundManager.Instance().PlayEffect("ENEMYDISCOVERY", false);
                }
                else if (JCNetworkManager.Instance.m_pExploreSearchData.eNowSeach == ExploreSearchData.eSearchType.SearchPirate)
                {
                    m_pSearchEffect = UIManager.Instance().Create2DEffect("FxSearchPirate", false);
                    SoundManager.Instance().PlayEffect("PIRATEDISCOVERY", false);
                }
                else if (JCNetworkManager.Instance.m_pExploreSearchData.eNowSeach == ExploreSearchData.eSearchType.SearchReward)
                {
                    m_pSearchEffect = UIManager.Instance().Create2DEffect("FxSearchReward", false);
                    SoundManager.Instance().PlayEffect("TREASUREDISCOVERY", false);
                }

                UIManager.Instance().SetUI2DEffectPos(m_pSearchEffect, new Vector3(m_pParent.transform.localPosition.x, m_pParent.transform.localPosition.y, m_pParent.transform.localPosition.z));
            }

            if (m_pSearchEffect.m_pLinkEffect != null && m_pSearchEffect.m_pLinkEffect.m_pObj != null)
            {
                // Steps only advance once the effect's m_pEffect is gone.
                if (m_pSearchEffect == null || m_pSearchEffect.m_pEffect == null)
                {
                    m_iCloseStep++;

                    // The first step opens the follow-up screen for the result type; step 2 does
                    // nothing.
                    if (m_iCloseStep == 1)
                    {
                        if (JCNetworkManager.Instance.m_pExploreSearchData.eNowSeach == ExploreSearchData.eSearchType.SearchEnemy || JCNetworkManager.Instance.m_pExploreSearchData.eNowSeach == ExploreSearchData.eSearchType.SearchPirate)
                        {
                            m_bNextUiMaking = true;
                            UIManager.Instance().AddUI("SearchStartUI", new UICallback(Callback_SearchStartUI), 0);
                        }
                        else if (JCNetworkManager.Instance.m_pExploreSearchData.eNowSeach == ExploreSearchData.eSearchType.SearchReward)
                        {
                            m_bNextUiMaking = true;
                            UIManager.Instance().AddUI("ExploreRewardUI", new UICallback(Callback_ExploreRewardUI), 0);
                        }
                    }
                    else if (m_iCloseStep >= 3 && m_bNextUiMaking == false)
                    {
                        UIManager.Instance().RemoveUI("SearchPopupUI");
                        if (m_pPlaySound != null)
                            SoundManager.Instance().StopEffect(m_pPlaySound);
                    }
                }
            }
            return false;
        }
        return true;
    }

    public override void Release()
    {
        if (m_pSearchEffect != null)
        {
            UIManager.Instance().Destroy2DEffect(m_pSearchEffect);
            m_pSearchEffect = null;
        }

        base.Release();
    }

   
    public override void SetActive(bool bActive)
    {
        base.SetActive(bActive);
    }

    public override void OnClick(GameObject gs)
    {

    }

    public void Setting(int iSel)
    {
        // Area index from ExploreUI; it is stored as the current search area when SearchStartUI
        // opens.
        m_iSearchIndex = iSel;
    }

    public void Callback_ExploreRewardUI(UIBase pUi, int nSel)
    {
        ExploreRewardUI pERUi = pUi as ExploreRewardUI;
        if (pERUi == null)
        {
            return;
        }
        pERUi.SetReward(EExploreReward.E_Search);

        m_bNextUiMaking = false;
    }

    public void Callback_SearchStartUI(UIBase pUI, int nSel)
    {
        SearchStartUI pSSUI = pUI as SearchStartUI;
        if (pSSUI == null)
        {
            return;
        }
        // Writes the area into the shared search data before handing it to SearchStartUI, then
        // lets Update resume.
        JCNetworkManager.Instance.m_pExploreSearchData.m_iNowSearchArea = m_iSearchIndex;
        pSSUI.SetNowArea(m_iSearchIndex);

        m_bNextUiMaking = false;
    }
}
