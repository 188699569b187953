/*
 * Turns game events into analytics events sent through FlurryAndroid. Each Stat method picks an
 * event name and a key and passes one value, usually the enum name, to SendEvent.
 */
using UnityEngine;
using System.Collections.Generic;

public class XStatistics : MonoBehaviour 
{
	public void StatIAP( IAPItem item)
	{
		// The two "ShowFrom" values record where the purchase window was opened from; the others
		// record a purchase choice.
		if( item != IAPItem.ShowFromEarnCoinBut && item != IAPItem.ShowFromOthersBut)
			SendEvent( "IAP", "PurchaseWindow", item.ToString());
		else
			SendEvent( "IAP", "ShowWindowFrom", item.ToString());
	}
	
	public void StatGacha( GachaState gacha, string item)
	{
		// Both entry states share one key, and the state name is the value.
		if( gacha == GachaState.EntryCollection || gacha == GachaState.EntryGachaStore)
			SendEvent( "Gacha", "StoreAndCollection", gacha.ToString());
		else if( gacha == GachaState.EntryEnergyStore)
		{
			// An empty item falls back to the state name as the value.
			if( item == string.Empty)
				SendEvent( "Gacha", "EnergyStore", gacha.ToString());
			else
				SendEvent( "Gacha", "EnergyStore", item);
		}
		else if( gacha == GachaState.GacgaItem)
			SendEvent( "Gacha", "GachaItem", item);
		else if( gacha == GachaState.AdditionEffectItem)
			SendEvent( "Gacha", "AdditionEffectItem", item);
	}
	
	public void StatEntryStore( EntryStoreItem item)
	{
		SendEvent( "EntryStore", "From", item.ToString());
	}
	
	public void StatStoreSales( XStore.XItemID item)
	{
		SendEvent( "StoreSales", "Item", item.ToString());
	}
	
	public void StatGiftGun( XGun.Type type)
	{
		SendEvent( "Gift", "Ammo", type.ToString());
	}
	
	public void StatGiftSlotBar( XGameRuleManager.XComboGiftData.ComboGift gift)
	{
		SendEvent( "Gift", "SlotBar", gift.ToString());
	}
	
	public void StatRate( bool YesOrNo)
	{
		SendEvent( "Rate", "YesOrNo", YesOrNo ? "Yes" : "No");
	}
	
	public void StatEarnCoin( EarnCoinRange coin)
	{
		SendEvent( "EarnCoin", "Range", coin.ToString());
	}
	
	public void StatFacebookState( FacebookState state)
	{
		SendEvent( "Facebook", "State", state.ToString());
	}
	
	public enum IAPItem
	{
		SmallCoinsPackage,
		MediumCoinsPackage,
		LargeCoinPackage,
		ShowFromEarnCoinBut,
		ShowFromOthersBut,
	}
	
	public enum EntryStoreItem
	{
		Game,
		Lobby,
	}
	
	public enum GachaState
	{
		EntryCollection,
		EntryGachaStore,
		EntryEnergyStore,
		GacgaItem,
		AdditionEffectItem,
	}
	
	public enum FacebookState
	{
		LogIn,
		PostScore,
	}
	
	public enum EarnCoinRange
	{
		Coin_0_to_499,
		Coin_500_to_999,
		Coin_1000_to_1499,
		Coin_1500_to_1999,
		Coin_2000_to_2499,
		Coin_2500_to_2999,
		Coin_3000_to_3499,
		Coin_3500_to_3999,
		Coin_over_4000,
	}
	
	protected void Awake()
	{
		
	}
	
	private void SendEvent( string eventName, string key, string val)
	{
		// Builds a new dictionary on each call, holding a single key and value pair.
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add( key, val);
		FlurryAndroid.logEvent( eventName, dict, false);
	}
}
