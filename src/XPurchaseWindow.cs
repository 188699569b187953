using UnityEngine;

/// <summary>
/// The coin shop for real money, on the Main object. Show first asks (message with Yes/No) and
/// Yes opens the packs; ShowDir opens the packs at once under a title. A pack asks the app-store
/// billing; only a paid answer adds the pack's coins and turns the ads off. The close delegates
/// given to Show/ShowDir run when the window closes.
/// </summary>
public class XPurchaseWindow : MonoBehaviour
{
    public SpriteText   m_message;
    public SpriteText   m_coinVal;

    // The question: Yes opens the packs, No closes the window.
    public GameObject   m_askGroup;
    public UIButton     m_yesBut;
    public UIButton     m_noBut;

    // The packs and the free-coins button.
    public GameObject   m_shopGroup;
    public SpriteText   m_purchasePrice01;
    public SpriteText   m_purchasePrice02;
    public SpriteText   m_purchasePrice03;
    public SpriteText   m_coin01;
    public SpriteText   m_coin02;
    public SpriteText   m_coin03;
    public UIButton     m_buy01But;
    public UIButton     m_buy02But;
    public UIButton     m_buy03But;
    public UIButton     m_freeCoinsBut;

    public UIButton     m_closeBut;
    public UIPanel      m_panel;

    public AudioClip    m_popSound;
    public AudioClip    m_butClickSound;
    public AudioClip    m_onBuySound;

    // Coins in each pack and the price shown for it.
    public int          m_packCoins01 = 10000;
    public int          m_packCoins02 = 30000;
    public int          m_packCoins03 = 100000;
    public string       m_packPrice01 = "US$0.99";
    public string       m_packPrice02 = "US$2.99";
    public string       m_packPrice03 = "US$7.99";

    public delegate void OnCloseDelegate();

    private OnCloseDelegate _m_onCloseDelegate;

    /// <summary>
    /// Asks the message (e.g. "Get more COINS?") at textSize; Yes opens the packs.
    /// </summary>
    public void Show(string message, int textSize, OnCloseDelegate del)
    {
        Open(message, textSize, del);
        m_askGroup.SetActive(true);
        m_shopGroup.SetActive(false);
    }

    /// <summary>
    /// Opens the packs directly under the title at textSize.
    /// </summary>
    public void ShowDir(string title, int textSize, OnCloseDelegate del)
    {
        Open(title, textSize, del);
        m_askGroup.SetActive(false);
        m_shopGroup.SetActive(true);
    }

    public void OnYesClick()
    {
        if (m_butClickSound != null)
        {
            XMain.instance.soundEffect.PlayWithClip(m_butClickSound);
        }
        m_askGroup.SetActive(false);
        m_shopGroup.SetActive(true);
    }

    public void OnClose()
    {
        if (m_butClickSound != null)
        {
            XMain.instance.soundEffect.PlayWithClip(m_butClickSound);
        }
        OnCloseDelegate del = _m_onCloseDelegate;
        _m_onCloseDelegate = null;
        Dismiss();
        if (del != null)
        {
            del();
        }
    }

    public void OnBuy01()
    {
        Buy(XStatistics.IAPItem.SmallCoinsPackage);
    }

    public void OnBuy02()
    {
        Buy(XStatistics.IAPItem.MediumCoinsPackage);
    }

    public void OnBuy03()
    {
        Buy(XStatistics.IAPItem.LargeCoinPackage);
    }

    /// <summary>
    /// While the gift window still has rewards, this window closes and the gift window opens with
    /// the same close delegates, which then run when the gift window closes. Otherwise the Tapjoy
    /// offer wall opens.
    /// </summary>
    public void OnGetFreeCoins()
    {
        if (m_butClickSound != null)
        {
            XMain.instance.soundEffect.PlayWithClip(m_butClickSound);
        }
        if (XMain.instance.m_giftWindow != null && XMain.instance.m_giftWindow.isShow)
        {
            OnCloseDelegate del = _m_onCloseDelegate;
            _m_onCloseDelegate = null;
            Dismiss();
            XMain.instance.m_giftWindow.Show(del);
        }
        else if (XMain.instance.tapjoy != null)
        {
            XMain.instance.tapjoy.ShowOffer();
        }
    }

    #region unity methods
    protected void Awake()
    {
        // "{0:0,0}" groups thousands: 10000 shows "10,000".
        m_coin01.Text = string.Format("{0:0,0}", m_packCoins01);
        m_coin02.Text = string.Format("{0:0,0}", m_packCoins02);
        m_coin03.Text = string.Format("{0:0,0}", m_packCoins03);
        m_purchasePrice01.Text = m_packPrice01;
        m_purchasePrice02.Text = m_packPrice02;
        m_purchasePrice03.Text = m_packPrice03;
    }

    protected void Start()
    {
        // Hidden until Show or ShowDir.
        gameObject.SetActive(false);
    }
    #endregion

    #region functions
    private void Open(string text, int textSize, OnCloseDelegate del)
    {
        gameObject.SetActive(true);
        m_panel.BringIn();

        m_message.Text = text;
        m_message.SetCharacterSize(textSize);

        if (m_coinVal != null)
        {
            m_coinVal.Text = string.Format("{0:0,0}", XMain.instance.commonData.coin);
            // Removed first, so opening again while open does not subscribe twice.
            XMain.instance.commonData.OnMoneyChangeEvent -= OnMoneyChange;
            XMain.instance.commonData.OnMoneyChangeEvent += OnMoneyChange;
        }

        if (del != null)
        {
            // Delegates add up across Show calls until the window closes.
            _m_onCloseDelegate += del;
        }

        if (m_popSound != null)
        {
            XMain.instance.soundEffect.PlayWithClip(m_popSound);
        }
    }

    private void Dismiss()
    {
        if (m_coinVal != null)
        {
            XMain.instance.commonData.OnMoneyChangeEvent -= OnMoneyChange;
        }
        m_panel.Dismiss();
        // Deactivated only after the dismiss transition, so the panel can animate out.
        m_panel.AddTempTransitionDelegate(TransitionCompleteDelegate);
    }

    /// <summary>
    /// The statistics name of the pack is also its product id at the store.
    /// </summary>
    private void Buy(XStatistics.IAPItem pack)
    {
        if (m_butClickSound != null)
        {
            XMain.instance.soundEffect.PlayWithClip(m_butClickSound);
        }
        XMain.instance.statistics.StatIAP(pack);
        if (XMain.instance.m_waitingAlert != null)
        {
            XMain.instance.m_waitingAlert.Show();
        }
        XBilling.Purchase(pack.ToString(), OnPurchaseDone);
    }

    private void OnPurchaseDone(string productId, bool paid)
    {
        if (XMain.instance.m_waitingAlert != null)
        {
            XMain.instance.m_waitingAlert.Close();
        }

        if (!paid)
        {
            XCocosPlayPlugin.ShowAlertBox("Purchase", "The purchase was not completed.");
            return;
        }

        int coins = 0;
        if (productId == XStatistics.IAPItem.SmallCoinsPackage.ToString())
        {
            coins = m_packCoins01;
        }
        else if (productId == XStatistics.IAPItem.MediumCoinsPackage.ToString())
        {
            coins = m_packCoins02;
        }
        else if (productId == XStatistics.IAPItem.LargeCoinPackage.ToString())
        {
            coins = m_packCoins03;
        }

        // Through the coin setter, so the bought coins are mirrored to Tapjoy like any other gain.
        XMain.instance.commonData.coin += coins;
        // Any paid pack turns the ads off for good.
        XMain.instance.commonData.SetAdFree();

        if (m_onBuySound != null)
        {
            XMain.instance.soundEffect.PlayWithClip(m_onBuySound);
        }
        XCocosPlayPlugin.ShowAlertBox("Thank You!", "You got " + string.Format("{0:0,0}", coins) + " Coins.");
    }

    private void OnMoneyChange(int val)
    {
        if (m_coinVal != null)
        {
            m_coinVal.Text = string.Format("{0:0,0}", val);
        }
    }

    private void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition)
    {
        if (transition.name == "Bring In Forward")
        {
        }
        else if (transition.name == "Dismiss Forward")
        {
            gameObject.SetActive(false);
        }
    }
    #endregion
}
