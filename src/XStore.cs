/*
 * Keeps a catalog of store items loaded from an XML text resource, decides which entries may be
 * listed from the player's current levels in XMain.instance.commonData, and fills UI list entries
 * from them. LoadFile must run first, since every lookup and list reads the dictionary it fills. A
 * purchase takes the coins at once. When XMain.instance.tapjoy is set, the result arrives later
 * through a success or fail callback, which grants the item or refunds the coins. Otherwise the
 * caller's success handler runs immediately, and the item's effect is not applied here. The item
 * and revive price of the latest purchase are kept in fields so those callbacks can read them.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class XStore
{
    /// <summary>
    /// Other methods pick categories by comparing ids against contiguous ranges: ammo 0–4, wagon
    /// 5–8, eagle eye 10–11, rifle 12–15, shotgun 16–19, machine gun 20–23, sniper rifle 24–27,
    /// grenade 28–31 and energy 32–34. Renumbering or reordering members changes which branch an id
    /// takes in GetLevelUpItems, ReflashItemInfo, JudgmentItemIsBuyAble and SetupItemInfo.
    /// </summary>
    public enum XItemID
    {
        // Gun ammo supply.
        Rifle           = 0,
        Shotgun         = 1,
        MachineGun      = 2,
        SniperRifle     = 3,
        Grenade         = 4,

        // Carriage level up.
        WagonLV2 = 5,
        /// <summary>
        /// Implicit values continue from 5, so WagonLV3..LV5 are 6, 7 and 8; later groups restart
        /// with explicit values.
        /// </summary>
        WagonLV3,
        WagonLV4,
        WagonLV5,

        // Eagle Eye level up.
        EagleEyeLV2 = 10,
        EagleEyeLV3,

        // Rifle level up.
        RifleLV2   = 12,
        RifleLV3,
        RifleLV4,
        RifleLV5,

        // Shotgun level up.
        ShotgunLV2 = 16,
        ShotgunLV3,
        ShotgunLV4,
        ShotgunLV5,

        // MachineGun level up.
        MachineGunLV2 = 20,
        MachineGunLV3,
        MachineGunLV4,
        MachineGunLV5,

        // SniperRifle level up.
        SniperRifleLV2  = 24,
        SniperRifleLV3,
        SniperRifleLV4,
        SniperRifleLV5,

        // Grenade level up.
        GrenadeLV2 = 28,
        GrenadeLV3,
        GrenadeLV4,
        GrenadeLV5,

        // Oil recharge.
        EnergyPlusOne = 32,
        EnergyMaxPlusOne,
        EnergyFillAll,
    }

    /// <summary>
    /// One catalog entry, built by LoadFile from one "item" element's attributes; numeric fields
    /// stay -1 and strings stay empty when their attribute is absent.
    /// </summary>
    public class XItem
    {
        /// <summary>
        /// Key of the entry in the catalog dictionary; it is cast to XItemID to choose the
        /// category.
        /// </summary>
        public int m_id     = -1;
        public int m_price  = -1;
        /// <summary>
        /// Quantity granted on purchase, used as the clip count passed to SyncGunClip for guns and
        /// added to the grenade count for grenade ammo.
        /// </summary>
        public int m_num    = -1;

        public string m_name = string.Empty;
        public string m_desc = string.Empty;
        public string m_ps   = string.Empty;

        /// <summary>
        /// Stays true unless a "Repeat" attribute is present with any value other than the exact,
        /// case-sensitive string "true".
        /// </summary>
        public bool m_repeat = true;
        internal bool m_isBuyAble = true;
        public bool isBuyAble { get { return m_isBuyAble; } }

        public XItem() { }

        public XItemID getItemID()
        {
            // The cast does no range check, so an id with no named member gives an XItemID that
            // falls to the default of every switch.
            return (XItemID)m_id;
        }

        public XGun.Type getGunType()
        {
            // Gives XGun.Type.Num for ids that are not gun ammo or gun level-ups, such as grenade,
            // wagon and energy items.
            return XStore.MapItemIDtoGunType(getItemID());
        }
    }

    /// <summary>
    /// Filled only by LoadFile, keyed by XItem.m_id; all lookups return null until it runs.
    /// </summary>
    Dictionary<int, XItem> _m_itemInfo = new Dictionary<int, XItem>();
    /// <summary>
    /// Set by every Buy call and read by SuccessBuyCallback and FaileBuyCallback, so the callbacks
    /// apply or refund whichever item the last Buy looked up.
    /// </summary>
    XItem _m_itemTemp                  = null;
    /// <summary>
    /// Price taken by the latest BuyRevive, kept so FailedBuyReviveCallback can add the same amount
    /// back.
    /// </summary>
    int _m_revivePrice                 = 0;
    /// <summary>
    /// Handlers collected by Buy while a callback is pending; both callbacks run the matching list
    /// and then reset both to null.
    /// </summary>
    OnBuySuccess _m_onBuySuccessDel    = null;
    OnBuyFail _m_onBuyFailDel          = null;
    OnBuySuccess _m_onBuyReviveSuccessDel = null;
    OnBuyFail _m_onBuyReviveFailDel    = null;

    public delegate void OnBuyGunDelegate(XGun.Type type, int clip);
    public delegate void OnBuyCarriageDelegate(string level);
    public delegate void OnBuySuccess();
    public delegate void OnBuyFail();

    /// <summary>
    /// Raised only from SuccessBuyCallback for Rifle, Shotgun, MachineGun and SniperRifle ammo,
    /// with the gun type and the item's m_num.
    /// </summary>
    public event OnBuyGunDelegate m_onBuyGunEvent;
    /// <summary>
    /// Raised after carriageLV has been updated, so the name passed comes from the new level.
    /// </summary>
    public event OnBuyCarriageDelegate m_onBuyCarriageEvent;

    /*
     *  Open API
     */
    public XStoreListItem[] GetGunItems()
    {
        // Each call instantiates a fresh StoreListItem prefab for each catalog item with id 0–4,
        // Grenade included. Ammo items always pass the buyable filter, so every loaded ammo item
        // appears. Entries come in dictionary enumeration order.
        List<XStoreListItem> list = new List<XStoreListItem>();
        XItem[] items = GetAllItems();
        foreach ( XItem item_info in items )
        {
            int itemId = item_info.m_id;
            if ( itemId >= (int)XItemID.Rifle && itemId <= (int)XItemID.Grenade )
            {
                // The prefab is loaded from the UI resource folder on each iteration; a result
                // that is not a GameObject is skipped without adding an entry.
                GameObject go = Object.Instantiate( Resources.Load( XResourcePaths.m_UI + "StoreListItem" ) ) as GameObject;
                if ( go != null )
                {
                    XStoreListItem storeItem = go.GetComponent<XStoreListItem>();
                    SetupItemInfo( ref storeItem, item_info );
                    list.Add( storeItem );
                }
            }
        }

        return list.ToArray();
    }
    /// <summary>
    /// Lists wagon and every gun and grenade level-up (ids 5–31). GetAllItems keeps only the next
    /// level of each track, or the top level once it is reached. For example, with carriageLV 2
    /// only WagonLV3 is listed, and with carriageLV 5 only WagonLV5 is listed, marked sold out.
    /// </summary>
    public XStoreListItem[] GetLevelUpItems()
    {
        List<XStoreListItem> list = new List<XStoreListItem>();
        XItem[] items = GetAllItems();
        foreach ( XItem item_info in items )
        {
            int itemId = item_info.m_id;
            if ( itemId > (int)XItemID.Grenade && itemId < (int)XItemID.EnergyPlusOne )
            {
                GameObject go = Object.Instantiate( Resources.Load( XResourcePaths.m_UI + "StoreListItem" ) ) as GameObject;
                if ( go != null )
                {
                    XStoreListItem storeItem = go.GetComponent<XStoreListItem>();
                    SetupItemInfo( ref storeItem, item_info );
                    list.Add( storeItem );
                }
            }
        }

        return list.ToArray();
    }
    /// <summary>
    /// Refreshes an entry after a purchase. Ammo items are rebuilt from the same catalog item, so
    /// clip and grenade counts update. A level item moves to the next level: bought RifleLV2 shows
    /// RifleLV3. LV4 and LV5 both show LV5, which SetupItemInfo marks sold out once that level is
    /// held. Eagle eye stops at LV3.
    /// </summary>
    public void ReflashItemInfo( XStoreListItem storeItem )
    {
        XItem item_info = null;
        // storeItem.id was set from XItem.m_id by SetupItemInfo, so it names the entry currently
        // shown.
        XItemID id = (XItemID)storeItem.id;
        if ( id >= XItemID.Rifle && id <= XItemID.Grenade )
        {
            item_info = GetItem( id );
        }
        else if ( id >= XItemID.WagonLV2 && id <= XItemID.WagonLV5 )
        {
            switch ( id )
            {
                case XItemID.WagonLV2:
                    item_info = GetItem( XItemID.WagonLV3 );
                    break;
                case XItemID.WagonLV3:
                    item_info = GetItem( XItemID.WagonLV4 );
                    break;
                case XItemID.WagonLV4:
                case XItemID.WagonLV5:
                    item_info = GetItem( XItemID.WagonLV5 );
                    break;
            }
        }
        else if ( id >= XItemID.EagleEyeLV2 && id <= XItemID.EagleEyeLV3 )
        {
            switch ( id )
            {
                case XItemID.EagleEyeLV2:
                case XItemID.EagleEyeLV3:
                    item_info = GetItem( XItemID.EagleEyeLV3 );
                    break;
            }
        }
        else if ( id >= XItemID.RifleLV2 && id <= XItemID.RifleLV5 )
        {
            switch ( id )
            {
                case XItemID.RifleLV2:
                    item_info = GetItem( XItemID.RifleLV3 );
                    break;
                case XItemID.RifleLV3:
                    item_info = GetItem( XItemID.RifleLV4 );
                    break;
                case XItemID.RifleLV4:
                case XItemID.RifleLV5:
                    item_info = GetItem( XItemID.RifleLV5 );
                    break;
            }
        }
        else if ( id >= XItemID.ShotgunLV2 && id <= XItemID.ShotgunLV5 )
        {
            switch ( id )
            {
                case XItemID.ShotgunLV2:
                    item_info = GetItem( XItemID.ShotgunLV3 );
                    break;
                case XItemID.ShotgunLV3:
                    item_info = GetItem( XItemID.ShotgunLV4 );
                    break;
                case XItemID.ShotgunLV4:
                case XItemID.ShotgunLV5:
                    item_info = GetItem( XItemID.ShotgunLV5 );
                    break;
            }
        }
        else if ( id >= XItemID.MachineGunLV2 && id <= XItemID.MachineGunLV5 )
        {
            switch ( id )
            {
                case XItemID.MachineGunLV2:
                    item_info = GetItem( XItemID.MachineGunLV3 );
                    break;
                case XItemID.MachineGunLV3:
                    item_info = GetItem( XItemID.MachineGunLV4 );
                    break;
                case XItemID.MachineGunLV4:
                case XItemID.MachineGunLV5:
                    item_info = GetItem( XItemID.MachineGunLV5 );
                    break;
            }
        }
        else if ( id >= XItemID.SniperRifleLV2 && id <= XItemID.SniperRifleLV5 )
        {
            switch ( id )
            {
                case XItemID.SniperRifleLV2:
                    item_info = GetItem( XItemID.SniperRifleLV3 );
                    break;
                case XItemID.SniperRifleLV3:
                    item_info = GetItem( XItemID.SniperRifleLV4 );
                    break;
                case XItemID.SniperRifleLV4:
                case XItemID.SniperRifleLV5:
                    item_info = GetItem( XItemID.SniperRifleLV5 );
                    break;
            }
        }
        else if ( id >= XItemID.GrenadeLV2 && id <= XItemID.GrenadeLV5 )
        {
            switch ( id )
            {
                case XItemID.GrenadeLV2:
                    item_info = GetItem( XItemID.GrenadeLV3 );
                    break;
                case XItemID.GrenadeLV3:
                    item_info = GetItem( XItemID.GrenadeLV4 );
                    break;
                case XItemID.GrenadeLV4:
                case XItemID.GrenadeLV5:
                    item_info = GetItem( XItemID.GrenadeLV5 );
                    break;
            }
        }
        // Energy ids match no branch and catalog misses return null; in both cases the entry keeps
        // its current text.
        if ( item_info != null )
        {
            SetupItemInfo( ref storeItem, item_info );
        }
    }
    /// <summary>
    /// Price grows with the square of the score: 300 plus 100 for each started block of 25 in
    /// score². Score 12 gives 144 / 25 = 5.76, ceil 6, so 300 + 600 = 900; score 0 gives 300.
    /// </summary>
    public int GetRevevePrice( float curScore )
    {
        return (int)( 300 + Mathf.Ceil( curScore * curScore / 25 ) * 100 );
    }
    /// <summary>
    /// With enough coins (an equal amount passes the &lt;= test) the price is taken at once.
    /// Without enough, only the fail handler runs, synchronously, and coins and the waiting alert
    /// stay untouched.
    /// </summary>
    public void BuyRevive( float curScore, OnBuySuccess delOnBuyReviveSuccess, OnBuyFail delOnBuyReviveFail )
    {
        int price = this.GetRevevePrice( curScore );
        if ( price <= XMain.instance.commonData.coin )
        {
            // Shown before the coin change; SuccessBuyReviveCallback and FailedBuyReviveCallback
            // close it.
            if ( XMain.instance.m_waitingAlert != null )
            { XMain.instance.m_waitingAlert.Show(); }
            if ( XMain.instance.tapjoy != null )
            {
                // The handlers are added with +=, so they pile up if BuyRevive is called again
                // before a callback fires. The callbacks run every stored handler and then clear
                // both lists.
                XMain.instance.tapjoy.SetSpendTapPoinsCallback( SuccessBuyReviveCallback, FailedBuyReviveCallback );
                if ( delOnBuyReviveSuccess != null )
                { this._m_onBuyReviveSuccessDel += delOnBuyReviveSuccess; }
                if ( delOnBuyReviveFail != null )
                { this._m_onBuyReviveFailDel += delOnBuyReviveFail; }
            }

            // Buy.
            this._m_revivePrice = price;
            // Deducted before any result is known; FailedBuyReviveCallback returns it using the
            // _m_revivePrice stored just above.
            XMain.instance.commonData.coin -= price;

            // Only when XMain.instance.tapjoy is null does success fire synchronously; otherwise
            // the handler was stored above and waits for the callback.
            if ( XMain.instance.tapjoy == null && delOnBuyReviveSuccess != null )
            { delOnBuyReviveSuccess(); }
        }
        else
        {
            // A null handler is skipped, so a failed check can pass with no effect at all.
            if ( delOnBuyReviveFail != null )
            {
                delOnBuyReviveFail();
            }
        }
    }
    /// <summary>
    /// Coins were already taken in BuyRevive, so success only closes the alert and runs the stored
    /// handlers.
    /// </summary>
    void SuccessBuyReviveCallback()
    {
        if ( XMain.instance.m_waitingAlert != null )
        { XMain.instance.m_waitingAlert.Close(); }
        if ( _m_onBuyReviveSuccessDel != null )
        { _m_onBuyReviveSuccessDel(); }
        // Both lists are cleared after the call so handlers from this purchase don't fire again
        // on the next one.
        _m_onBuyReviveSuccessDel = null;
        _m_onBuyReviveFailDel = null;
    }
    /// <summary>
    /// Puts back the coins taken by the latest BuyRevive, runs the stored fail handlers, then shows
    /// an alert box.
    /// </summary>
    void FailedBuyReviveCallback()
    {
        if ( XMain.instance.m_waitingAlert != null )
        { XMain.instance.m_waitingAlert.Close(); }
        // Return coins.
        XMain.instance.commonData.SetCoins( XMain.instance.commonData.coin + _m_revivePrice );
        if ( _m_onBuyReviveFailDel != null )
        { _m_onBuyReviveFailDel(); }
        // The success handlers of this purchase go with it.
        _m_onBuyReviveFailDel = null;
        _m_onBuyReviveSuccessDel = null;
        // Show Error.
        XCocosPlayPlugin.ShowAlertBox( "Error", "Failed to connect server!" );
    }
    /// <summary>
    /// Fails synchronously when the id is not in the catalog or its price exceeds the coins.
    /// Otherwise it works like BuyRevive: coins are taken at once, and the item's effect is applied
    /// only in SuccessBuyCallback.
    /// </summary>
    public void Buy( XItemID id, OnBuySuccess delOnBuySuccess, OnBuyFail delOnBuyFail )
    {
        // Assigned before the check, so a failed lookup leaves _m_itemTemp null.
        this._m_itemTemp = this.GetItem( id );
        if ( _m_itemTemp != null && _m_itemTemp.m_price <= XMain.instance.commonData.coin )
        {
            if ( XMain.instance.m_waitingAlert != null )
            { XMain.instance.m_waitingAlert.Show(); }
            if ( XMain.instance.tapjoy != null )
            {
                // Registers this class's callback pair, which apply or refund the item now held in
                // _m_itemTemp.
                XMain.instance.tapjoy.SetSpendTapPoinsCallback( SuccessBuyCallback, FaileBuyCallback );
                if ( delOnBuySuccess != null )
                { this._m_onBuySuccessDel += delOnBuySuccess; }
                if ( delOnBuyFail != null )
                { this._m_onBuyFailDel += delOnBuyFail; }
            }

            // Buy.
            XMain.instance.commonData.coin -= _m_itemTemp.m_price;

            // The coins were taken on the line above. With XMain.instance.tapjoy null only the
            // caller's handler runs, and SuccessBuyCallback, which applies the item, is not
            // reached on this path.
            if ( XMain.instance.tapjoy == null && delOnBuySuccess != null )
            { delOnBuySuccess(); }
        }
        else
        {
            if (delOnBuyFail != null)
            {
                delOnBuyFail();
            }
        }
    }
    /// <summary>
    /// Applies the bought item's effect, chosen by its id, after the coins were taken in Buy. Ids
    /// with no case only get the achievement and sales statistics. The stored handlers run last,
    /// after every effect is in place.
    /// </summary>
    void SuccessBuyCallback()
    {
        if ( XMain.instance.m_waitingAlert != null )
        { XMain.instance.m_waitingAlert.Close(); }
        // Records the price of the item in _m_itemTemp, so this assumes no Buy with a missing id
        // ran since the purchase began.
        XMain.instance.commonData.achievementSystem.Purchase( _m_itemTemp.m_price );

        XItemID item_id = _m_itemTemp.getItemID();
        // Stat the store sales.
        XMain.instance.statistics.StatStoreSales( item_id );
        switch ( item_id )
        {
            case XItemID.Rifle:
            case XItemID.Shotgun:
            case XItemID.MachineGun:
            case XItemID.SniperRifle:
                // The four gun ammo ids map to their own XGun.Type, so the clip sync, equipment
                // achievement and event all use the same type.
                XGun.Type type = MapItemIDtoGunType( item_id );
                XMain.instance.commonData.SyncGunClip
                (
                    type,
                    _m_itemTemp.m_num
                );
                XMain.instance.commonData.achievementSystem.GetEquipment( type );
                if ( m_onBuyGunEvent != null )
                    m_onBuyGunEvent( type, _m_itemTemp.m_num );
                break;
            case XItemID.Grenade:
                // Grenade ammo adds m_num directly to the count; it has no gun type.
                XMain.instance.commonData.grenade += _m_itemTemp.m_num;
                break;
            case XItemID.EagleEyeLV2:
            case XItemID.EagleEyeLV3:
                // Eagle eye upgrades set the gun's level and then sync its clip with a fixed
                // value.
                XGun.Type eagle_type = MapItemIDtoGunType( item_id );
                XMain.instance.commonData.SyncGunLevel
                (
                    eagle_type,
                    MapItemIDtoLevel( item_id )
                );
                XMain.instance.commonData.SyncGunClip( eagle_type, 99 );
                break;
            case XItemID.RifleLV2:
            case XItemID.RifleLV3:
            case XItemID.RifleLV4:
            case XItemID.RifleLV5:
            case XItemID.ShotgunLV2:
            case XItemID.ShotgunLV3:
            case XItemID.ShotgunLV4:
            case XItemID.ShotgunLV5:
            case XItemID.SniperRifleLV2:
            case XItemID.SniperRifleLV3:
            case XItemID.SniperRifleLV4:
            case XItemID.SniperRifleLV5:
            case XItemID.MachineGunLV2:
            case XItemID.MachineGunLV3:
            case XItemID.MachineGunLV4:
            case XItemID.MachineGunLV5:
                // The gun type and target level both come from the id, e.g. ShotgunLV4 gives
                // XGun.Type.Shotgun and level 4.
                XMain.instance.commonData.SyncGunLevel
                (
                    MapItemIDtoGunType( item_id ),
                    MapItemIDtoLevel( item_id )
                );
                break;
            case XItemID.GrenadeLV2:
            case XItemID.GrenadeLV3:
            case XItemID.GrenadeLV4:
            case XItemID.GrenadeLV5:
                XMain.instance.commonData.grenadeLV = MapItemIDtoLevel( item_id );
                break;
            case XItemID.WagonLV2:
            case XItemID.WagonLV3:
            case XItemID.WagonLV4:
            case XItemID.WagonLV5:
                // The level is set before the event, because the event reads the carriage name
                // from the new level.
                XMain.instance.commonData.carriageLV = MapItemIDtoLevel( item_id );
                if ( m_onBuyCarriageEvent != null )
                    m_onBuyCarriageEvent( XMain.instance.commonData.GetNameOfCarriageLV() );
                break;
            case XItemID.EnergyPlusOne:
                // Each energy item also records a gacha statistic with the id's enum name as text.
                XMain.instance.commonData.totalEnergy++;
                XMain.instance.statistics.StatGacha( XStatistics.GachaState.EntryEnergyStore, item_id.ToString() );
                break;
            case XItemID.EnergyMaxPlusOne:
                XMain.instance.commonData.curMaxEnergy++;
                XMain.instance.statistics.StatGacha( XStatistics.GachaState.EntryEnergyStore, item_id.ToString() );
                break;
            case XItemID.EnergyFillAll:
                // Fill sets the total to the current maximum, whatever the total was before.
                XMain.instance.commonData.totalEnergy = XMain.instance.commonData.curMaxEnergy;
                XMain.instance.statistics.StatGacha( XStatistics.GachaState.EntryEnergyStore, item_id.ToString() );
                break;
        }
        if ( _m_onBuySuccessDel != null )
        { _m_onBuySuccessDel(); }
        _m_onBuySuccessDel = null;
        _m_onBuyFailDel = null;
    }
    /// <summary>
    /// Refunds the price of the item in _m_itemTemp, runs the stored fail handlers, clears both
    /// handler lists and shows an alert box.
    /// </summary>
    void FaileBuyCallback()
    {
        if ( XMain.instance.m_waitingAlert != null )
        { XMain.instance.m_waitingAlert.Close(); }
        // Return coins.
        XMain.instance.commonData.SetCoins( XMain.instance.commonData.coin + _m_itemTemp.m_price );
        if ( _m_onBuyFailDel != null )
        { _m_onBuyFailDel(); }
        _m_onBuyFailDel = null;
        _m_onBuySuccessDel = null;
        // Show Error.
        XCocosPlayPlugin.ShowAlertBox( "Error", "Failed to connect server!" );
    }
    /// <summary>
    /// Every element named "item" anywhere in the document becomes one XItem; attributes other than
    /// the seven read here are ignored. A missing resource makes bindata null and faults at .text.
    /// Dictionary.Add throws on a duplicate ID, so loading the same file twice also throws.
    /// </summary>
    public void LoadFile( string path )
    {
        TextAsset bindata = Resources.Load( path ) as TextAsset;
        // The XML is parsed from the asset's text in memory, not from a file on disk.
        XmlReader reader = XmlReader.Create( new StringReader( bindata.text ) );
        while ( reader.Read() )
        {
            switch ( reader.NodeType )
            {
                case XmlNodeType.Element:
                    if ( reader.Name == "item" )
                    {
                        XItem item = new XItem();
                        // Walks the current element's attributes; element text and child nodes are
                        // not read.
                        while ( reader.MoveToNextAttribute() )
                        {
                            if ( reader.Name == "ID" )
                            {
                                // Convert.ToInt32 throws on a value that is not an integer.
                                item.m_id = System.Convert.ToInt32( reader.Value );
                            }
                            else if ( reader.Name == "Price" )
                            {
                                item.m_price = System.Convert.ToInt32( reader.Value );
                            }
                            else if ( reader.Name == "Num" )
                            {
                                item.m_num = System.Convert.ToInt32( reader.Value );
                            }
                            else if ( reader.Name == "Name" )
                            {
                                item.m_name = reader.Value;
                            }
                            else if ( reader.Name == "Desc" )
                            {
                                item.m_desc = reader.Value;
                            }
                            else if ( reader.Name == "Ps" )
                            {
                                item.m_ps = reader.Value;
                            }
                            else if ( reader.Name == "Repeat" )
                            {
                                if ( reader.Value == "true" )
                                    item.m_repeat = true;
                                else
                                    item.m_repeat = false;
                            }
                        }
                        // Items without an ID attribute all get key -1, so a second one throws.
                        _m_itemInfo.Add( item.m_id, item );
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Forwards to the int overload, which returns null for an id not in the catalog.
    /// </summary>
    public XItem GetItem( XItemID id )
    {
        return GetItem( ( int )id );
    }
    public XItem GetItem( int id )
    {
        XItem ret = null;
        if ( this._m_itemInfo.TryGetValue( id, out ret ) )
        { return ret; }

        return null;
    }

    /// <summary>
    /// Returns only entries that pass JudgmentItemIsBuyAble, in dictionary enumeration order.
    /// </summary>
    public XItem[] GetAllItems()
    {
        List<XItem> itemList = new List<XItem>();
        foreach ( XItem item in _m_itemInfo.Values )
        {
            if ( JudgmentItemIsBuyAble( item ) )
                itemList.Add( item );
        }

        return itemList.ToArray();
    }

    /// <summary>
    /// For each level track, keeps the item one level above the current one, or the top item once
    /// the top is held. With a rifle at level 3, RifleLV4 (4 == 3 + 1) passes, while RifleLV2 and
    /// RifleLV5 fail. At level 5 only RifleLV5 passes. Ids outside the level tracks, such as ammo
    /// and energy, always pass.
    /// </summary>
    bool JudgmentItemIsBuyAble( XItem item )
    {
        if ( item.getItemID() >= XItemID.WagonLV2 && item.getItemID() <= XItemID.WagonLV5 )
        {
            int curLevel = XMain.instance.commonData.carriageLV;
            int level = MapItemIDtoLevel( item.getItemID() );
            if ( level == ( curLevel + 1 ) )
            {
                return true;
            }
            else if ( level == MapItemIDtoLevel( XItemID.WagonLV5 ) && level == curLevel )
            {
                //Soldout, show the top level item.
                return true;
            }
            return false;
        }
        else if ( item.getItemID() >= XItemID.EagleEyeLV2 && item.getItemID() <= XItemID.EagleEyeLV3 )
        {
            // Eagle eye's current level is read like any gun's, so level 1 lists LV2 and level 3
            // lists only LV3.
            int curLevel = XMain.instance.commonData.GetGunLevel( MapItemIDtoGunType( item.getItemID() ) );
            int level = MapItemIDtoLevel( item.getItemID() );
            if ( level == ( curLevel + 1 ) )
            {
                return true;
            }
            else if ( level == MapItemIDtoLevel( XItemID.EagleEyeLV3 ) && level == curLevel )
            {
                //Soldout, show the top level item.
                return true;
            }
            return false;
        }
        else if ( item.getItemID() >= XItemID.RifleLV2 && item.getItemID() <= XItemID.RifleLV5 )
        {
            int curLevel = XMain.instance.commonData.GetGunLevel( MapItemIDtoGunType( item.getItemID() ) );
            int level = MapItemIDtoLevel( item.getItemID() );
            if ( level == ( curLevel + 1 ) )
            {
                return true;
            }
            else if ( level == MapItemIDtoLevel( XItemID.RifleLV5 ) && level == curLevel )
            {
                //Soldout, show the top level item.
                return true;
            }
            return false;
        }
        else if ( item.getItemID() >= XItemID.ShotgunLV2 && item.getItemID() <= XItemID.ShotgunLV5 )
        {
            int curLevel = XMain.instance.commonData.GetGunLevel( MapItemIDtoGunType( item.getItemID() ) );
            int level = MapItemIDtoLevel( item.getItemID() );
            if ( level == ( curLevel + 1 ) )
            {
                return true;
            }
            else if ( level == MapItemIDtoLevel( XItemID.ShotgunLV5 ) && level == curLevel )
            {
                //Soldout, show the top level item.
                return true;
            }
            return false;
        }
        else if ( item.getItemID() >= XItemID.SniperRifleLV2 && item.getItemID() <= XItemID.SniperRifleLV5 )
        {
            int curLevel = XMain.instance.commonData.GetGunLevel( MapItemIDtoGunType( item.getItemID() ) );
            int level = MapItemIDtoLevel( item.getItemID() );
            if ( level == ( curLevel + 1 ) )
            {
                return true;
            }
            else if ( level == MapItemIDtoLevel( XItemID.SniperRifleLV5 ) && level == curLevel )
            {
                //Soldout, show the top level item.
                return true;
            }
            return false;
        }
        else if ( item.getItemID() >= XItemID.MachineGunLV2 && item.getItemID() <= XItemID.MachineGunLV5 )
        {
            int curLevel = XMain.instance.commonData.GetGunLevel( MapItemIDtoGunType( item.getItemID() ) );
            int level = MapItemIDtoLevel( item.getItemID() );
            if ( level == ( curLevel + 1 ) )
            {
                return true;
            }
            else if ( level == MapItemIDtoLevel( XItemID.MachineGunLV5 ) && level == curLevel )
            {
                //Soldout, show the top level item.
                return true;
            }
            return false;
        }
        else if ( item.getItemID() >= XItemID.GrenadeLV2 && item.getItemID() <= XItemID.GrenadeLV5 )
        {
            // Grenade levels come from grenadeLV, not from GetGunLevel, since grenade has no gun
            // type.
            int curLevel = XMain.instance.commonData.grenadeLV;
            int level = MapItemIDtoLevel( item.getItemID() );
            if ( level == ( curLevel + 1 ) )
            {
                return true;
            }
            else if ( level == MapItemIDtoLevel( XItemID.GrenadeLV5 ) && level == curLevel )
            {
                //Soldout, show the top level item.
                return true;
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Both ammo and level-up ids of a gun map to the same type. Grenade, wagon and energy ids fall
    /// through to XGun.Type.Num.
    /// </summary>
    internal static XGun.Type MapItemIDtoGunType( XItemID id )
    {
        switch ( id )
        {
            case XItemID.Rifle: case XItemID.RifleLV2: case XItemID.RifleLV3: case XItemID.RifleLV4: case XItemID.RifleLV5:
                return XGun.Type.Rifle;
            case XItemID.Shotgun: case XItemID.ShotgunLV2: case XItemID.ShotgunLV3: case XItemID.ShotgunLV4: case XItemID.ShotgunLV5:
                return XGun.Type.Shotgun;
            case XItemID.SniperRifle: case XItemID.SniperRifleLV2: case XItemID.SniperRifleLV3: case XItemID.SniperRifleLV4: case XItemID.SniperRifleLV5:
                return XGun.Type.SniperRifle;
            case XItemID.MachineGun: case XItemID.MachineGunLV2: case XItemID.MachineGunLV3: case XItemID.MachineGunLV4: case XItemID.MachineGunLV5:
                return XGun.Type.MachineGun;
            case XItemID.EagleEyeLV2: case XItemID.EagleEyeLV3:
                return XGun.Type.EagleEye;
            default:
                break;
        }
        return XGun.Type.Num;
    }
    /// <summary>
    /// Reads the level from the id's name group. Ammo, energy and unnamed ids return 1, which also
    /// serves as the level below any LV2 item in SetupItemInfo. Eagle eye has no LV4 or LV5
    /// entries.
    /// </summary>
    internal static int MapItemIDtoLevel( XItemID id )
    {
        int level = 1;
        switch ( id )
        {
            case XItemID.WagonLV2: case XItemID.EagleEyeLV2: case XItemID.RifleLV2: case XItemID.ShotgunLV2: case XItemID.MachineGunLV2: case XItemID.SniperRifleLV2: case XItemID.GrenadeLV2:
                level = 2;
                break;
            case XItemID.WagonLV3: case XItemID.EagleEyeLV3: case XItemID.RifleLV3: case XItemID.ShotgunLV3: case XItemID.MachineGunLV3: case XItemID.SniperRifleLV3: case XItemID.GrenadeLV3:
                level = 3;
                break;
            case XItemID.WagonLV4: case XItemID.RifleLV4: case XItemID.ShotgunLV4: case XItemID.MachineGunLV4: case XItemID.SniperRifleLV4: case XItemID.GrenadeLV4:
                level = 4;
                break;
            case XItemID.WagonLV5: case XItemID.RifleLV5: case XItemID.ShotgunLV5: case XItemID.MachineGunLV5: case XItemID.SniperRifleLV5: case XItemID.GrenadeLV5:
                level = 5;
                break;
            default:
                break;
        }
        return level;
    }

    /// <summary>
    /// Copies id, price and name, reuses the id as the icon index, and then builds desc, ps and
    /// soldout per category. soldout is only ever set to true here, never reset.
    /// </summary>
    void SetupItemInfo( ref XStoreListItem storeItem, XItem item )
    {
        storeItem.id = item.m_id;
        storeItem.icon = item.m_id;
        storeItem.itemName = item.m_name;
        storeItem.price = item.m_price;
        XItemID id = ( XItemID )item.m_id;
        // Only ids 0–3 are guns; Grenade (4) has its own branch below because it has no clip.
        if ( id >= XItemID.Rifle && id <= XItemID.SniperRifle )
        { // gun type.
            storeItem.desc = item.m_num + " Rounds";
            XGun.Type gun_type = MapItemIDtoGunType( ( XItemID )item.m_id );
            int cur_clip = XMain.instance.commonData.GetGunClip( gun_type );
            int cur_maxClip = XMain.instance.commonData.GetGunMaxClip( gun_type, XMain.instance.commonData.GetGunLevel( gun_type ) );
            // Appends current and maximum clips at the gun's present level; for example 3 of 10
            // adds " Clips 3/10" after the colour tag.
            storeItem.ps = item.m_ps + "[#3799FF] Clips " + ( cur_clip ) + "/" + ( cur_maxClip );
            // Sold out only when the clip exactly equals the maximum, unlike the grenade test,
            // which uses >=.
            if ( cur_clip == cur_maxClip ) { storeItem.soldout = true; }
        }
        else if ( id == XItemID.Grenade )
        {
            storeItem.desc = item.m_desc;
            int cur = XMain.instance.commonData.grenade;
            // The grenade cap comes from the current grenade level, so a grenade upgrade raises
            // the max shown here.
            int max = XMain.instance.commonData.GetGrenadeMaxEquip( XMain.instance.commonData.grenadeLV );
            storeItem.ps = item.m_ps + "[#3799FF] Total " + cur + "/" + max;
            if ( cur >= max ) { storeItem.soldout = true; }
        }
        else if ( id >= XItemID.WagonLV2 && id <= XItemID.WagonLV5 )
        { // Carriage.
            int level = MapItemIDtoLevel( id );
            storeItem.desc = item.m_desc;
            storeItem.ps = item.m_ps;
            // Only WagonLV5 can show sold out, and only once carriageLV is already 5.
            if ( level == MapItemIDtoLevel( XItemID.WagonLV5 ) && level == XMain.instance.commonData.carriageLV ) { storeItem.soldout = true; }
        }
        else if ( id >= XItemID.EagleEyeLV2 && id <= XItemID.EagleEyeLV3 )
        { // Eagle Eye.
            XGun.Type type = MapItemIDtoGunType( id );
            int level = MapItemIDtoLevel( id );
            int max = XMain.instance.commonData.GetGunMaxClip( type, level );
            storeItem.desc = item.m_desc;
            // Appends the maximum clip the eagle eye will have at this item's level.
            storeItem.ps = item.m_ps + max;
            if ( level == MapItemIDtoLevel( XItemID.EagleEyeLV3 ) && level == XMain.instance.commonData.GetGunLevel( type ) ) { storeItem.soldout = true; }
        }
        else if ( id >= XItemID.RifleLV2 && id <= XItemID.SniperRifleLV5 )
        {
            XGun.Type gun_type = MapItemIDtoGunType( id );
            int cur_level = MapItemIDtoLevel( id );
            // The old value is the maximum at the level below the item's: RifleLV3 shows the
            // level-2 max, then " -> ", then the level-3 max.
            int oldMaxClip = XMain.instance.commonData.GetGunMaxClip( gun_type, cur_level - 1 );
            int newMaxClip = XMain.instance.commonData.GetGunMaxClip( gun_type, cur_level );
            storeItem.desc = item.m_desc + oldMaxClip + " -> " + newMaxClip;
            storeItem.ps = item.m_ps;
            // Sold out only for the LV5 item once the gun is at level 5.
            if ( cur_level == 5 && cur_level == XMain.instance.commonData.GetGunLevel( gun_type ) ) { storeItem.soldout = true; }
        }
        else if ( id >= XItemID.GrenadeLV2 && id <= XItemID.GrenadeLV5 )
        {
            int cur_level = MapItemIDtoLevel( id );
            // As with guns, shows the grenade cap at the level below and at this item's level,
            // e.g. GrenadeLV2 compares level 1 with level 2.
            int oldMaxEquip = XMain.instance.commonData.GetGrenadeMaxEquip( cur_level - 1 );
            int newMaxEquip = XMain.instance.commonData.GetGrenadeMaxEquip( cur_level );
            storeItem.desc = item.m_desc + oldMaxEquip + " -> " + newMaxEquip;
            storeItem.ps = item.m_ps;
            if ( cur_level == MapItemIDtoLevel( XItemID.GrenadeLV5 ) && cur_level == XMain.instance.commonData.grenadeLV ) { storeItem.soldout = true; }
        }
        else
        {
            // Energy items and any id outside the named ranges use the catalog text unchanged.
            storeItem.desc = item.m_desc;
            storeItem.ps = item.m_ps;
        }
    }
}
