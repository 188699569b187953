/*
 * Holds the player's saved game state behind properties that wrap one XPlayerData instance, adding
 * caps, change events and side effects on write. Coin and grenade writes raise OnMoneyChangeEvent
 * or OnGrenadeChangeEvent with the new value, and the coin setter also passes the difference to
 * the tapjoy object on XMain.instance. Gun entries live in a list keyed by XGun.Type and are found
 * by linear search. Load fills the sub-objects from PlayerPrefs and a store table, and Save clears
 * PlayerPrefs and writes the same parts back.
 */
using System;
using UnityEngine;


public class XCommonData
{
	public static LayerMask GUI1 = 0x100;
	public static LayerMask GUI2 = 0x200;
	public static LayerMask GUI3 = 0x400;
	
	public delegate void OnMoneyChangeDel(int val);
	public delegate void OnGrenadeChangeDel(int val);

	/// <summary>
	/// _m_version is what Save writes. _m_readedVersion is what Load found, and it falls back to
	/// the current version when no key exists, so a fresh install reads as 3.
	/// </summary>
	private static int _m_version		= 3;
	private static int _m_readedVersion	= 0;
	
	private XPuzzleAchievement 	_m_puzzleAchievement;
	private XBuff				_m_currentBuff;
	private XPlayerData 		_m_playerData 					= new XPlayerData();

	private XAchievementSystem 	_m_achievementSystem 	= new XAchievementSystem();
	private XStore				_m_store				= new XStore();
	private XScore              _m_score				= new XScore();
	private XRateData			_m_rateData				= new XRateData();
	
	public event OnMoneyChangeDel OnMoneyChangeEvent;
	public event OnGrenadeChangeDel OnGrenadeChangeEvent;
	
	public static int version
	{
		get { return _m_version; }
	}
	
	public static int readedVersion
	{
		get { return _m_readedVersion; }
	}
	
	public int coin
	{
		get { return _m_playerData._m_coin; }
		set 
		{
			// diff stays 0 when the value is unchanged, so no award or spend call is made, though
			// the money event still fires.
			int diff = 0;
			
			//Change Coin with Tapjoy
			if( value > _m_playerData._m_coin ){
				// Example: coin 100 set to 150 awards 50 points, while 100 set to 80 spends 20.
				diff = value - _m_playerData._m_coin;
				
				//要共享到Tapjoy
				if( XMain.instance.tapjoy != null ){
					XMain.instance.tapjoy.AwardTapPoints( diff );
				}
			}
			else if( value < _m_playerData._m_coin ){
				diff = _m_playerData._m_coin - value;
				
				//要共享到Tapjoy
				if( XMain.instance.tapjoy != null ){
					XMain.instance.tapjoy.SpendTapPoints( diff );
				}
			}
			
			_m_playerData._m_coin = value;
			if( OnMoneyChangeEvent != null ){
				OnMoneyChangeEvent( _m_playerData._m_coin );
			}
		}
	}

	/// <summary>
	/// Writes coins and raises the money event without the award or spend calls that the coin
	/// setter makes.
	/// </summary>
	public int coinsNonSendToTapjoy
	{
		get { return _m_playerData._m_coin; }
		set 
		{
			_m_playerData._m_coin = value;
			if( OnMoneyChangeEvent != null ){
				OnMoneyChangeEvent( _m_playerData._m_coin );
			}
		}		
	}
	
	public int giftCointForSharing
	{
		get { return _m_playerData._m_giftCointsForSharing; }
		set { _m_playerData._m_giftCointsForSharing = value; }
	}
	
	public int carriageLV
	{
		get { return _m_playerData._m_carriageLV; }
		set { _m_playerData._m_carriageLV = value; }
	}
	
	public int grenade
	{
		get { return _m_playerData._m_grenade; }
		set 
		{
			_m_playerData._m_grenade = value;
			if( OnGrenadeChangeEvent != null ){
				OnGrenadeChangeEvent( _m_playerData._m_grenade );
			}
		}
	}
		
	public int grenadeLV
	{
		get { return _m_playerData._m_grenadeLV; }
		set { _m_playerData._m_grenadeLV = value; }
	}
	
	public void ReflashEnergy()
	{
		// Goes through the totalEnergy cap, so recovered energy never passes the maximum.
		totalEnergy += _m_playerData.GetRecoverEnergy();
	}
	
	public int GetLeftTimeForChargingEnergy()
	{
		return _m_playerData.GetLeftTimeForChargingEnergy();
	}
	
	public int totalEnergy
	{
		get { return _m_playerData._m_totalEnergys; }
		set 
		{
			// Clamps only from above against the current maximum, with no lower bound. Example:
			// with a maximum of 5, setting 8 stores 5.
			_m_playerData._m_totalEnergys = Math.Min( _m_playerData._m_curMaxEnergys, value );
		}
	}
	
	public int curMaxEnergy
	{
		get { return _m_playerData._m_curMaxEnergys; }
		set {
			// Caps at globalSetting.m_energyMax. Lowering the maximum does not trim totalEnergy,
			// which is only clamped on its next write.
			_m_playerData._m_curMaxEnergys = Math.Min( XMain.instance.globalSetting.m_energyMax, value ); 
		}
	}
		
	public bool isTutorial
	{
		get { return _m_playerData._m_isTutorial; }
		set { _m_playerData._m_isTutorial = value; }
	}
	
	public bool isGotLogFacebook
	{
		get { return _m_playerData._m_giftWindow_isGotLogFacebook; }
		set { _m_playerData._m_giftWindow_isGotLogFacebook = value; }
	}
	
	public bool isGotRating
	{
		get { return _m_playerData._m_giftWindow_isGotRating; }
		set { _m_playerData._m_giftWindow_isGotRating = value; }
	}
	
	public bool isGotJointFanPage
	{
		get { return _m_playerData._m_giftWindow_isGotJointFanPage; }
		set { _m_playerData._m_giftWindow_isGotJointFanPage = value; }
	}
	
	public XAchievementSystem achievementSystem { get {return _m_achievementSystem; } }
	
	public XStore store { get { return _m_store; } }
	
	public XScore score { get { return _m_score; } }
	
	public XRateData rateData { get { return _m_rateData; } }
	
	public XPuzzleAchievement puzzleAchieve {
		get {
			// Built on first read. The saved m_id picks a PuzzleType name that is appended to the
			// resource path, and the prefab is instantiated under XMain.instance and given the
			// saved progress. If the id is past the enum's count or nothing is instantiated, null
			// is returned and the next read tries again.
			if( _m_puzzleAchievement == null ){
				int id = _m_playerData._m_puzzleAchieveData.m_id;
				if( id < Enum.GetValues( typeof( XPuzzleAchievement.PuzzleType ) ).Length ){
					string resourcePath = XResourcePaths.m_puzzlaAchievement + ( (XPuzzleAchievement.PuzzleType)id ).ToString();
					GameObject go = GameObject.Instantiate( Resources.Load( resourcePath ) ) as GameObject;
					if( go != null ){
						XPuzzleAchievement puzzleAchi = go.GetComponent<XPuzzleAchievement>();
						puzzleAchi.transform.parent = XMain.instance.transform;
						puzzleAchi.PushData( _m_playerData._m_puzzleAchieveData );
						_m_puzzleAchievement = puzzleAchi;
					}
				}
			}
			
			return _m_puzzleAchievement;
		}
	}
	
	public XBuff currentBuff {
		get {
			return _m_currentBuff;
		}
		set {
			// Assigning null destroys the current buff's GameObject. Assigning another buff only
			// replaces the reference and leaves the old object in place.
			if( value == null && _m_currentBuff != null ){
				UnityEngine.Object.Destroy( _m_currentBuff.gameObject );
			}
			_m_currentBuff = value;
		}
	}

	/// <summary>
	/// Works like the coinsNonSendToTapjoy setter.
	/// </summary>
	public void SetCoins( int coins )
	{
		_m_playerData._m_coin = coins;
		if( OnMoneyChangeEvent != null ){
			OnMoneyChangeEvent( _m_playerData._m_coin );
		}		
	}
	
	public void SetEggIsGot( int id )
	{
		// id is used directly as the key into _m_eggData, and IsEggGot reads the same entry.
		_m_playerData._m_eggData[ id ] = true;
	}
	
	public bool IsEggGot( int id )
	{
		return _m_playerData._m_eggData[ id ];
	}
	
	public void RefliahsGiftCointsWithSharing()
	{
		// Compares the stored day of week with today's. Example: stored 2, today 3, so the gift
		// resets to 900 and 3 is stored, and later calls on that day do nothing. A call exactly a
		// week later lands on the same weekday and does not reset.
		if( _m_playerData._m_giftCointsDay != (int)System.DateTime.Now.DayOfWeek ){
			_m_playerData._m_giftCointsForSharing = 900;
			_m_playerData._m_giftCointsDay = (int)System.DateTime.Now.DayOfWeek;
		}
	}
	
	public void GoNextPuzzleAchieve()
	{
		// Clears the experience and destroys the current instance, so puzzleAchieve rebuilds it
		// from the new id on its next read.
		_m_playerData._m_puzzleAchieveData.m_id++;
		_m_playerData._m_puzzleAchieveData.ClearExp();
		if( _m_puzzleAchievement != null ){
			UnityEngine.Object.Destroy( _m_puzzleAchievement.gameObject );
			_m_puzzleAchievement = null;
		}
	}
	
	public bool IsTheEndPuzzleAchieve()
	{
		int id = _m_playerData._m_puzzleAchieveData.m_id;
		// The last id is the enum count minus one. Ids beyond it return false.
		int thelast = Enum.GetValues( typeof( XPuzzleAchievement.PuzzleType ) ).Length - 1;
		if( id == thelast ){
			return true;
		}
		return false;
	}
	
	public void SetAdFree()
	{
		// Runs only on the first call: showAd is set from the flag, which is now true, so ads turn
		// off and the banner is hidden.
		if( _m_playerData._m_isAdFree == false ){
			_m_playerData._m_isAdFree = true;
			
			XMain.instance.globalSetting.showAd = !_m_playerData._m_isAdFree;
			AdMobAndroid.hideBanner( true );
		}
	}
	
	public void SetVocCumulativeData( XVocCard.XVocCardData.Type type, XVocCard.XVocCardData.XCumulativeData data )
	{
		XVocCard.XVocCardData.XCumulativeData cumalativeData = null;
		// Inserts the data for type, replacing any earlier entry.
		if( _m_playerData._m_vocCardDatas.TryGetValue( type, out cumalativeData ) == true ){
			_m_playerData._m_vocCardDatas[ type ] = data;
		}
		else{
			_m_playerData._m_vocCardDatas.Add( type, data );	
		}
	}
	
	public XVocCard.XVocCardData.XCumulativeData GetLevelCumulativeData( XVocCard.XVocCardData.Type type )
	{
		XVocCard.XVocCardData.XCumulativeData cumalativeData = null;
		// Returns null when nothing was stored for type.
		if( _m_playerData._m_vocCardDatas.TryGetValue( type, out cumalativeData ) == true ){
			return cumalativeData;
		}
		
		return null;
	}
	
	public void initial()
	{
	}
	
	public string GetNameOfCarriageLV()
	{
		// Example: carriageLV 2 gives "LV2".
		return "LV" + carriageLV.ToString();
	}
	
	public XGunData[] GetGunArray()
	{
		// The array is new, but its XGunData objects are the same ones the list holds, so changing
		// them changes the saved state.
		return _m_playerData._m_gunDataList.ToArray();
	}
	
	public int GetGunClip( XGun.Type type )
	{
		// Types with no entry report 0.
		foreach( XGunData data in _m_playerData._m_gunDataList ){
			if( data.m_type == type ){
				return data.m_clip;	
			}
		}
		
		return 0;
	}
	
	public int GetGunLevel( XGun.Type type )
	{
		foreach( XGunData data in _m_playerData._m_gunDataList ){
			if( data.m_type == type ){
				return data.m_level;	
			}
		}
		
		return 0;
	}
	
	public int GetGunMaxClip( XGun.Type type, int level )
	{
		foreach( XGunData data in _m_playerData._m_gunDataList ){
			if( data.m_type == type ){
				// The list only decides whether the type is known. The cap comes from gunsRef,
				// indexed by the enum value and by level minus one, so level must be at least 1;
				// level 1 reads entry 0.
				return XMain.instance.gunsRef[(int)type].m_levelAdditionData[ level - 1 ].m_maxClip;
			}
		}
		
		return 0;
	}
	
	public int GetGrenadeMaxEquip( int level )
	{
		if( level >= 1 ){
			// Level 1 reads entry 0 of the grenade table, and levels below 1 give 3.
			return XMain.instance.grenadeRef.m_levelAdditionData[ level - 1 ].m_maxEquip;
		}
		
		return 3;
	}
	
	public void SyncGunClip( XGun.Type type, int clip )
	{
		foreach( XGunData data in _m_playerData._m_gunDataList )
		{
			if( data.m_type == type )
			{
				// Adds to the clip, then clamps to the maximum for the gun's level. Example: clip
				// 8 plus 5 with a maximum of 10 stores 10. A type that is not listed is added at
				// level 1 with the given clip, unclamped.
				data.m_clip += clip;
				data.m_clip = Mathf.Min( data.m_clip, GetGunMaxClip( type, data.m_level ) );
				return;
			}
		}
		
		XGunData newData = new XGunData( type, clip, 1 );
		_m_playerData._m_gunDataList.Add( newData );
	}
	
	public void SyncGunLevel( XGun.Type type, int level )
	{
		foreach( XGunData data in _m_playerData._m_gunDataList )
		{
			if( data.m_type == type )
			{
				// Only the level changes, and the clip is not clamped again to the new level's
				// maximum. A new entry starts with clip 0.
				data.m_level = level;
				return;
			}
		}
		
		XGunData newData = new XGunData( type, 0, level );	
		_m_playerData._m_gunDataList.Add( newData );
	}
	
	public void SyncGunData( XGun.Type type, int clip, int level )
	{
		foreach( XGunData data in _m_playerData._m_gunDataList ){
			if( data.m_type == type ){
				// Overwrites both values without the clamp that SyncGunClip applies.
				data.m_clip = clip;
				data.m_level = level;
				return;
			}
		}
		
		XGunData newData = new XGunData( type, clip, level );	
		_m_playerData._m_gunDataList.Add( newData );
	}
	
	public void Save()
	{
		// Clears every PlayerPrefs key before writing, so anything not re-saved below is erased.
		PlayerPrefs.DeleteAll();
		
		PlayerPrefs.SetInt( "version", _m_version );
		PlayerPrefs.SetString( "achievement", _m_achievementSystem.ToString() );
		PlayerPrefs.SetString( "lscore", _m_score.ToString() );
		// The player and rate data write their own data after the wipe.
		_m_playerData.Save();
		
		_m_rateData.Save();
	}
	
	public void Load()
	{	
		_m_readedVersion = PlayerPrefs.GetInt( "version", _m_version );
		_m_achievementSystem.SetAchievementData( PlayerPrefs.GetString("achievement", string.Empty) );
		_m_score.SetLocalScoreData( PlayerPrefs.GetString("lscore", string.Empty) );
		// Store contents come from a table resource, not PlayerPrefs, so Save never writes them.
		_m_store.LoadFile( XResourcePaths.m_Table + "StoreInfo" );
		_m_playerData.Load();
		
		_m_rateData.Load();
	}	
}
