/*
 * Controls the lobby store with a weapon tab and a level-up tab. Each tab rebuilds its scroll list
 * from the store's items and connects each row's buy button to OnBuyCallback. BringInPanel
 * activates one panel and lets only its list scroll. A purchase goes through the store with
 * success and fail callbacks; success refreshes the bought row, and failure offers to buy coins.
 */
using UnityEngine;

public class XStorePanelControl : XLobbyPanelControlBase
{
    public UIRadioBtn[] Guns;

    public UIPanelTab[] Tabs;

    public AudioClip m_butClick;
    public AudioClip m_onBuySound;

    private HelpControl _m_helpControl;
    private UIPanel[] _m_panels;
    /// <summary>
    /// Two lists, one per tab, filled by index in Awake.
    /// </summary>
    private UIScrollList[] scrollLists = new UIScrollList[2];
    private XStoreListItem _m_itemTemp;

    public override void OnSlideEnter()
    {
        Tabs[0].Value = true;
        ShowWeaponPanel();
    }

    public void OnTab1()
    {
        XMain.instance.soundEffect.PlayWithClip(m_butClick);
        ShowWeaponPanel();
    }

    public void OnTab2()
    {
        XMain.instance.soundEffect.PlayWithClip(m_butClick);
        ShowCarriagePanel();
    }

    public void ShowWeaponPanel()
    {
        BringInPanel(0);
        scrollLists[0].ClearList(true);

        var items = XMain.instance.commonData.store.GetGunItems();

        foreach (XStoreListItem item in items)
        {
            // Adds this handler to any delegates the row already holds.
            item.AddOnBuyDelegate(OnBuyCallback);
            scrollLists[0].AddItem(item.gameObject);
        }
    }

    public void ShowCarriagePanel()
    {
        BringInPanel(1);
        scrollLists[1].ClearList(true);

        var items = XMain.instance.commonData.store.GetLevelUpItems();

        foreach (XStoreListItem item in items)
        {
            item.AddOnBuyDelegate(OnBuyCallback);
            scrollLists[1].AddItem(item.gameObject);
        }
    }

    private void BringInPanel(int index)
    {
        // Only the chosen panel and its children stay active.
        for (int i = 0; i < _m_panels.Length; i++)
        {
            _m_panels[i].gameObject.SetActiveRecursively(i == index);
        }

        AllowControl(index);
    }

    private void AllowControl(int i)
    {
        foreach(UIScrollList list in scrollLists)
        {
            list.controlIsEnabled = false;
        }

        scrollLists[i].controlIsEnabled = true;
    }

    private void Awake()
    {
        _m_helpControl = GetComponentInChildren<HelpControl>();
        _m_panels = new UIPanel[Tabs.GetLength(0)];
        for (int i = 0; i < Tabs.GetLength(0); i++)
        {
            // Panel i belongs to tab i; scrollLists uses the same index.
            _m_panels[i] = (UIPanel)Tabs[i].panel;
        }

        for (int i = 0; i < _m_panels.GetLength(0); i++ )
        {
            scrollLists[i] = _m_panels[i].gameObject.GetComponentInChildren<UIScrollList>();
        }

        ShowWeaponPanel();
        Tabs[0].Value = true;
    }

    private bool OnBuyCallback(int itemID, XStoreListItem item)
    {
        // Remembered so the success callback can refresh this row's price and sold-out state.
        _m_itemTemp = item;
        XMain.instance.commonData.store.Buy((XStore.XItemID)itemID, OnBuySuccessCallback, OnBuyFailCallback);
        return true;
    }

    private void OnBuySuccessCallback()
    {
        if (m_onBuySound != null)
        {
            XMain.instance.soundEffect.PlayWithClip(m_onBuySound);
        }

        if (_m_itemTemp != null)
        {
            XMain.instance.commonData.store.ReflashItemInfo(_m_itemTemp);        
        }
    }

    private void OnBuyFailCallback()
    {
        XMain.instance.statistics.StatIAP(XStatistics.IAPItem.ShowFromOthersBut);
        // No close callback is passed; the store carries on as before when the window closes.
        XMain.instance.m_purchaseWindow.Show("You don't have enough COINS.\nGet more COINS?", 24, null);
    }
}
