/*
 * Runs the energy shop popup. Show logs an entry, brings in the panel, shows the coin balance,
 * adds the caller's callbacks and sets each item's price and availability. Each buy button asks
 * the store for one item; success refreshes availability and notifies the caller, while failure
 * offers more coins. OnClose runs the close callback, drops both callbacks and hides the object
 * once the dismiss transition ends.
 */
using UnityEngine;

public class XPurchaseEnergyWindow : MonoBehaviour 
{
	//coin
	public SpriteText m_coinVal;
	
	public SpriteText m_coin01;
	public SpriteText m_coin02;
	public SpriteText m_coin03;
	public PackedSprite	m_item01SoldOut;
	public PackedSprite	m_item02SoldOut;
	public PackedSprite	m_item03SoldOut;

	public UIButton	m_closeBut;
	
	public UIButton	m_buy01But;
	public UIButton	m_buy02But;
	public UIButton	m_buy03But;

	public UIPanel		m_panel;
	public AudioClip	m_popSound;
	public AudioClip	m_butClickSound;
	public AudioClip	m_onBuySound;
	
	
	private OnBuyDelegate	_m_onBuyDelegate;
	private OnCloseDelegate	_m_onCloseDelegate;

	public	void	Show(OnBuyDelegate buyDel, OnCloseDelegate closeDel)
	{
		XMain.instance.statistics.StatGacha(XStatistics.GachaState.EntryEnergyStore, string.Empty);
		gameObject.SetActive(true);
		m_panel.BringIn();
		
		if(m_coinVal != null)
		{
			m_coinVal.Text = string.Format("{0:0,0}", XMain.instance.commonData.coin);
			// Removed in OnClose under the same null check, so subscribing and unsubscribing are
			// guarded alike.
			XMain.instance.commonData.OnMoneyChangeEvent += OnMoneyChange;
		}
		
		// Callbacks are combined with +=, so a second Show before closing runs both callbacks on
		// buy or close.
		if(buyDel != null)  _m_onBuyDelegate += buyDel;
		if(closeDel != null)	_m_onCloseDelegate += closeDel;
		CheckCurCondition();
		if(m_popSound != null)
		{
			XMain.instance.soundEffect.PlayWithClip(m_popSound);
		}
	}
	
	public void OnPurchase()
	{
		XMain.instance.m_purchaseWindow.Show(
			"You don't have enough COINS.\nGet more COINS?", 24, null
		);		
	}

	public void OnClose()
	{
		if(m_butClickSound != null)
		{
			XMain.instance.soundEffect.PlayWithClip(m_butClickSound);
		}
		if(m_coinVal != null)
		{
			XMain.instance.commonData.OnMoneyChangeEvent -= OnMoneyChange;
		}
		if(_m_onCloseDelegate != null)
		{
			_m_onCloseDelegate();
		}
		_m_onCloseDelegate = null;
		_m_onBuyDelegate = null;
		m_panel.Dismiss();
		// Added after Dismiss so the object stays active during the dismiss animation and is
		// deactivated only when that transition completes.
		m_panel.AddTempTransitionDelegate(TransitionCompleteDelegate);
	}
	
	public void OnBuy01()
	{
		// The store reports the outcome through the two callbacks: success refreshes this window,
		// failure opens the coin purchase prompt.
		XMain.instance.commonData.store.Buy(XStore.XItemID.EnergyPlusOne, OnBuySuccessCallback, OnBuyFailCallback);
	}
	
	public void OnBuy02()
	{
				XMain.instance.commonData.store.Buy(XStore.XItemID.EnergyMaxPlusOne, OnBuySuccessCallback, OnBuyFailCallback);
	}
	
	public void OnBuy03()
	{
				XMain.instance.commonData.store.Buy(XStore.XItemID.EnergyFillAll, OnBuySuccessCallback, OnBuyFailCallback);
	}

	protected void Start()
	{
		gameObject.SetActive(false);
	}
	
	private void OnMoneyChange(int val)
	{
		if(m_coinVal != null)
		{
			m_coinVal.Text = string.Format("{0:0,0}", val);
		}
	}
	
	/// <summary>
	/// Prices use the custom format 0,0, so 1500 shows as 1,500 and 5 as 05.
	/// </summary>
	private int coin01	{set{m_coin01.Text = string.Format("{0:0,0}", value);}}
	private int coin02	{set{m_coin02.Text = string.Format("{0:0,0}", value);}}
	private int coin03	{set{m_coin03.Text = string.Format("{0:0,0}", value);}}
	
	/// <summary>
	/// Sets each item's price and, when the item is unavailable, shows its sold-out marker and
	/// disables its button. Items 1 and 3 are blocked once totalEnergy reaches curMaxEnergy, for
	/// example 5 of 5. Item 2 is blocked once curMaxEnergy reaches the global m_energyMax.
	/// </summary>
	private void CheckCurCondition()
	{
		coin01 = XMain.instance.commonData.store.GetItem(XStore.XItemID.EnergyPlusOne).m_price;
		if(XMain.instance.commonData.totalEnergy >= XMain.instance.commonData.curMaxEnergy)
		{
			m_item01SoldOut.gameObject.SetActive(true);
			m_buy01But.controlIsEnabled = false;
		}
		else
		{
			m_item01SoldOut.gameObject.SetActive(false);
			m_buy01But.controlIsEnabled = true;
		}
	
		coin02 = XMain.instance.commonData.store.GetItem(XStore.XItemID.EnergyMaxPlusOne).m_price;
		if(XMain.instance.commonData.curMaxEnergy >= XMain.instance.globalSetting.m_energyMax)
		{
			m_item02SoldOut.gameObject.SetActive(true);
			m_buy02But.controlIsEnabled = false;
		}
		else
		{
			m_item02SoldOut.gameObject.SetActive(false);
			m_buy02But.controlIsEnabled = true;
		}

		coin03 = XMain.instance.commonData.store.GetItem(XStore.XItemID.EnergyFillAll).m_price;
		if(XMain.instance.commonData.totalEnergy >= XMain.instance.commonData.curMaxEnergy)
		{
			m_item03SoldOut.gameObject.SetActive(true);
			m_buy03But.controlIsEnabled = false;
		}
		else
		{
			m_item03SoldOut.gameObject.SetActive(false);
			m_buy03But.controlIsEnabled = true;
		}
	}
	
	private void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition)
	{
		// Only the Dismiss Forward transition deactivates the window; Bring In Forward does
		// nothing here.
		if(transition.name == "Bring In Forward")
		{
		}
		else if(transition.name == "Dismiss Forward")
		{
			gameObject.SetActive(false);
		}
	}
	
	private void OnBuySuccessCallback()
	{
		// Recomputed first so that availability reflects the state after the purchase before the
		// caller's buy callback runs.
		CheckCurCondition();
		if(_m_onBuyDelegate != null)
		{	
			_m_onBuyDelegate();
		}
		if(m_onBuySound != null)
		{
			XMain.instance.soundEffect.PlayWithClip(m_onBuySound);
		}
	}
	
	private void OnBuyFailCallback()
	{
		XMain.instance.statistics.StatIAP(XStatistics.IAPItem.ShowFromOthersBut);
		XMain.instance.m_purchaseWindow.Show(
			"You don't have enough COINS.\nGet more COINS?", 24, null
		);
	}
	
	public	delegate	void	OnBuyDelegate();
	public	delegate	void	OnCloseDelegate();
}
