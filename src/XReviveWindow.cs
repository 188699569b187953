/*
 * Runs the revive prompt shown when a run ends. Setting show to true resets a 10 second countdown
 * and the cancel and revive flags, brings in the panels, fills in coins, score, best score and
 * revive price, and pauses all AI. Update counts down only while the component is enabled: a
 * transition callback enables it once the bring-in finishes, and purchase flows disable it. A
 * successful revive purchase swaps the revive panel for a weapon store. isCancel and isRevive
 * report the player's choice; OnBack is the only place that sets isRevive to true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class XReviveWindow : MonoBehaviour
{
    public SpriteText m_timeCount;
    public SpriteText m_coinVal;
    public SpriteText m_score;
    public SpriteText m_bestScore;

    public SpriteText m_cost;

    public PackedSprite m_icon;

    public UIButton m_purchaseBut;

    public UIPanel m_panel;
    public UIPanel m_revivePanel;
    public UIPanel m_storePanel;

    public UIScrollList m_scrollListStoreWeapon;

    public AudioClip m_popSound;
    public AudioClip m_butClickSound;
    public AudioClip m_onBuySound;

    private bool _m_isShow = false;
    private bool _m_isCancel = false;
    private bool _m_isRevive = false;
    /// <summary>
    /// Countdown in seconds. It is reset to 10 every time show is set to true.
    /// </summary>
    private float _m_timeCount = 10.0f;

    /// <summary>
    /// Store row from the latest weapon purchase, kept so the success callback can refresh that
    /// row.
    /// </summary>
    private XStoreListItem _m_itemTemp = null;

    public bool show
    {
        get { return _m_isShow; }
        set
        {
            _m_isShow = value;

            if (_m_isShow)
            {
                gameObject.SetActive(true);
                // The store panel starts hidden so that only the revive panel is brought in.
                m_storePanel.gameObject.SetActive(false);

                _m_timeCount = 10.0f;

                _m_isCancel = false;
                _m_isRevive = false;

                m_panel.BringIn();
                // When the bring-in finishes, TransitionCompleteDelegate enables this component
                // and the countdown starts. A delegate is added on every show and every hide.
                m_panel.AddTempTransitionDelegate(new UIPanelBase.TransitionCompleteDelegate(TransitionCompleteDelegate));
                m_revivePanel.BringIn();

                if (m_popSound != null)
                {
                    XMain.instance.soundEffect.PlayWithClip(m_popSound);
                }

                if (m_coinVal != null)
                {
                    // The "0,0" format adds group separators and keeps at least two digits:
                    // 1234567 becomes "1,234,567" and 5 becomes "05".
                    m_coinVal.Text = string.Format("{0:0,0}", XMain.instance.commonData.coin);
                    // Keeps the coin label current while the window is open. The hide branch
                    // removes the handler even when it was never added, which C# allows without
                    // error.
                    XMain.instance.commonData.OnMoneyChangeEvent += OnMoneyChange;
                }

                if (m_score != null)
                {
                    m_score.Text = XGameRuleManager.instance.result.score.ToString("F2") + " Mile";
                }

                if (m_bestScore != null)
                {
                    m_bestScore.Text = XMain.instance.commonData.score.bestScore.ToString("F2") + " Mile";
                }

                if (m_cost != null)
                {
                    // The revive price depends on the distance reached in this run.
                    m_cost.Text = string.Format("{0:0,0}", XMain.instance.commonData.store.GetRevevePrice(XGameRuleManager.instance.result.score));
                }

                // Cleared by TransitionCompleteDelegate only after the dismiss transition
                // completes.
                XBaseAI.m_globalPause = true;
            }
            else
            {
                XMain.instance.commonData.OnMoneyChangeEvent -= OnMoneyChange;

                // Start also comes through here. Once the dismiss finishes, the object is
                // deactivated and AI pausing is lifted.
                m_panel.Dismiss();
                m_panel.AddTempTransitionDelegate(new UIPanelBase.TransitionCompleteDelegate(TransitionCompleteDelegate));
            }
        }
    }

    public bool isCancel
    {
        get { return _m_isCancel; }
    }

    public bool isRevive
    {
        get { return _m_isRevive; }
    }

    public void OnYesClick()
    {
        if (m_butClickSound != null)
        {
            XMain.instance.soundEffect.PlayWithClip(m_butClickSound);
        }

        XMain.instance.commonData.store.BuyRevive(XGameRuleManager.instance.result.score, OnBuyReviveSuccessCallback, OnBuyReviveFailCallback);

        // Stops the countdown while the purchase is pending. The fail path turns it back on
        // through OnCloseCallback.
        this.enabled = false;
    }

    public void OnNoClick()
    {
        if (m_butClickSound != null)
        {
            XMain.instance.soundEffect.PlayWithClip(m_butClickSound);
        }

        _m_isRevive = false;
        // Cancelling also clears any revive choice.
        _m_isCancel = true;
    }

    public void OnPurchase()
    {
        this.enabled = false;

        // OnCloseCallback resumes the countdown once the purchase window closes.
        XMain.instance.m_purchaseWindow.ShowDir("Purchase COINS", 32, OnCloseCallback);

        XMain.instance.statistics.StatIAP(XStatistics.IAPItem.ShowFromEarnCoinBut);
    }

    public void OnTabWeapon()
    {
        // The list is rebuilt on every call. AddOnBuyDelegate adds OnBuyCallback to whatever
        // delegates the item already holds.
        m_scrollListStoreWeapon.ClearList(true);

        var items = XMain.instance.commonData.store.GetGunItems();
        foreach (XStoreListItem item in items)
        {
            item.AddOnBuyDelegate(OnBuyCallback);
            m_scrollListStoreWeapon.AddItem(item.gameObject);
        }

        m_scrollListStoreWeapon.controlIsEnabled = true;
    }

    public void OnBack()
    {
        // The store is shown only after a paid revive, so leaving it confirms the revive.
        _m_isRevive = true;
    }

    protected void Start()
    {
        show = false;
    }

    protected void Update()
    {
        _m_timeCount -= Time.deltaTime;
        // Shows whole seconds, truncated: 9.7 shows "9", and the last second before timeout shows
        // "0".
        m_timeCount.Text = ((int)_m_timeCount).ToString();
        if (_m_timeCount <= 0.0f)
        {
            _m_isCancel = true;
            // Disabling the component freezes the timer so the cancel is not raised again.
            this.enabled = false;
        }
    }

    /// <summary>
    /// /Call backs
    /// </summary>
    /// <param name="val"></param>
    private void OnMoneyChange(int val)
    {
        if (m_coinVal != null)
        {
            m_coinVal.Text = string.Format("{0:0,0}", val);
        }
    }

    private void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition)
    {
        // Transitions are matched by name, so renaming them in the panel setup would stop enabling
        // and deactivation.
        if (transition.name == "Bring In Forward")
        {
            this.enabled = true;
        }
        else if (transition.name == "Dismiss Forward")
        {
            gameObject.SetActive(false);
            XBaseAI.m_globalPause = false;
        }
    }

    private void OnCloseCallback()
    {
        this.enabled = true;
    }

    IEnumerator AnimIcon()
    {
        if (m_icon != null)
        {
            // Mirrors the icon by flipping its x scale every half second, without end.
            while (true)
            {
                Vector3 v = m_icon.transform.localScale;

                v.x = -v.x;
                m_icon.transform.localScale = v;

                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    private bool OnBuyCallback(int itemID, XStoreListItem item)
    {
        _m_itemTemp = item;
        // The item ID is cast to the store's item enum. The returned true does not depend on the
        // outcome of the purchase.
        XMain.instance.commonData.store.Buy((XStore.XItemID)itemID, OnBuySuccessCallback, OnBuyFailCallback);
        return true;
    }

    private void OnBuySuccessCallback()
    {
        if (m_onBuySound != null)
        {
            XMain.instance.soundEffect.PlayWithClip(m_onBuySound);
        }

        // Re-applies the player's weapon so a new gun takes effect in the current run.
        XGameRuleManager.instance.ReflashPlayerWeapon(XGameRuleManager.instance.player);

        if (_m_itemTemp != null)
        {
            XMain.instance.commonData.store.ReflashItemInfo(_m_itemTemp);
        }
    }

    private void OnBuyFailCallback()
    {
        XMain.instance.statistics.StatIAP(XStatistics.IAPItem.ShowFromOthersBut);
        // No close callback is passed, so the countdown stays stopped while the store is open.
        XMain.instance.m_purchaseWindow.Show("You don't have enough COINS.\nGet more COINS?", 24, null);
    }

    private void OnBuyReviveSuccessCallback()
    {
        m_revivePanel.Dismiss();

        OnTabWeapon();
        m_storePanel.BringIn();
    }

    private void OnBuyReviveFailCallback()
    {
        XMain.instance.statistics.StatIAP(XStatistics.IAPItem.ShowFromOthersBut);
        // Closing the purchase window resumes the countdown from where it stopped.
        XMain.instance.m_purchaseWindow.Show("You don't have enough COINS.\nGet more COINS?", 24, OnCloseCallback);
    }
}
