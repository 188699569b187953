/*
 * Holds a player's saved state in memory and copies it to and from PlayerPrefs under flat string
 * keys. It covers coins, upgrade levels, the clip and level for each gun type, cumulative voc card
 * statistics, egg flags, puzzle achievement progress, gift-window flags and energy timing. Load
 * rebuilds the collections by walking the enums, applies version-based adjustments using
 * XCommonData, and sets the ad option in XMain.instance, so XMain must exist by then. Energy
 * recovery depends on _m_curDate, which both energy methods parse and which GetRecoverEnergy moves
 * forward. Save and Load must use matching key names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class XGunData
{
    public XGun.Type m_type;
    public int m_clip = 2500;
    public int m_level = 1;

    public XGunData(XGun.Type type, int clip, int level)
    {
        m_type = type;
        m_clip = clip;
        m_level = level;
    } 
}

public class XPlayerData
{
    /// <summary>
    /// The constructor creates keys 0 to _m_eggTypeCount-1, and Save and Load rely on them by
    /// reading and writing through the indexer.
    /// </summary>
    internal static int _m_eggTypeCount = 30;

    internal int _m_coin;
    internal bool _m_isTutorial;
    internal bool _m_isAdFree;
    internal bool _m_giftWindow_isGotLogFacebook;
    internal bool _m_giftWindow_isGotRating;
    internal bool _m_giftWindow_isGotJointFanPage;

    internal int _m_carriageLV = 1;
    internal int _m_grenade = 2;
    internal int _m_grenadeLV = 1;
    
    internal List<XGunData> _m_gunDataList = new List<XGunData>();

    internal Dictionary<XVocCard.XVocCardData.Type, XVocCard.XVocCardData.XCumulativeData> _m_vocCardDatas = new Dictionary<XVocCard.XVocCardData.Type, XVocCard.XVocCardData.XCumulativeData>();

    internal XPuzzleAchievement.XPuzzleAchievementData _m_puzzleAchieveData = new XPuzzleAchievement.XPuzzleAchievementData();

    internal int _m_giftCointsForSharing = 900;
    internal int _m_giftCointsDay = 1;
	
	internal Dictionary<int, bool> _m_eggData = new Dictionary<int, bool>();
	/// <summary>
	/// The format is year_month_day_hour_minute_second with no zero padding. Both energy methods
	/// need six integer parts: fewer parts throw IndexOutOfRangeException, and a part that is not a
	/// number throws FormatException.
	/// </summary>
	internal string _m_curDate = "2012_12_1_0_0_0";
	internal int _m_totalEnergys = 2;
	internal int _m_curMaxEnergys = 2;
	
	public XPlayerData()
	{
		for (int i = 0; i < _m_eggTypeCount; i++)
		{
			_m_eggData.Add(i, false);
		}
	}
	
	/// <summary>
	/// Counts the whole charging periods that have passed since _m_curDate. For example, with a
	/// 10-minute period and 35 minutes elapsed, it gets 3, moves the date forward 30 minutes and
	/// returns min(_m_curMaxEnergys, 3). An immediate second call then returns 0. A stored time in
	/// the future gives zero or less and leaves the date unchanged.
	/// </summary>
	public int GetRecoverEnergy()
	{
		// 處理恢復體力
		string[] dateParts = _m_curDate.Split('_');
		int year = System.Convert.ToInt32(dateParts[0]);
		int month = System.Convert.ToInt32(dateParts[1]);
		int day = System.Convert.ToInt32(dateParts[2]);
		int hour = System.Convert.ToInt32(dateParts[3]);
		int min = System.Convert.ToInt32(dateParts[4]);
		int sec = System.Convert.ToInt32(dateParts[5]);
		System.DateTime curDate = new System.DateTime(year, month, day, hour, min, sec);
		
		
		System.DateTime now = System.DateTime.Now;
		// DateTime.Now is local time, and the stored parts are also read as local time.
		long elapsedTicks = (now.Ticks-curDate.Ticks);
		TimeSpan elapsed = new TimeSpan(elapsedTicks);
		
		int curRecoverE = (int)(elapsed.TotalMinutes/XMain.instance.globalSetting.m_energyChargingTimeInMins);
		if (curRecoverE > 0)
		{
			// Moves on by the whole periods only, so the part of a period already waited counts
			// toward the next energy.
			now = curDate.AddMinutes(curRecoverE * XMain.instance.globalSetting.m_energyChargingTimeInMins);
			_m_curDate = now.Year.ToString() + "_" + now.Month.ToString() + "_" + now.Day.ToString() + "_" + now.Hour.ToString() + "_" + now.Minute.ToString() + "_" + now.Second.ToString();	
		}
		return System.Math.Min(_m_curMaxEnergys, curRecoverE);
	}
	
	/// <summary>
	/// Returns the seconds left until one full period has passed since _m_curDate. For example,
	/// with a 600 s period and 240 s elapsed, it returns 360. It does not move the date forward, so
	/// it stays at 0 once a period is overdue.
	/// </summary>
	public int GetLeftTimeForChargingEnergy()
	{
		// 處理恢復體力
		string[] dateParts = _m_curDate.Split('_');
		int year = System.Convert.ToInt32(dateParts[0]);
		int month = System.Convert.ToInt32(dateParts[1]);
		int day = System.Convert.ToInt32(dateParts[2]);
		int hour = System.Convert.ToInt32(dateParts[3]);
		int min = System.Convert.ToInt32(dateParts[4]);
		int sec = System.Convert.ToInt32(dateParts[5]);
		System.DateTime curDate = new System.DateTime(year, month, day, hour, min, sec);
		
		System.DateTime now = System.DateTime.Now;
		long elapsedTicks = (now.Ticks-curDate.Ticks);
		TimeSpan elapsed = new TimeSpan(elapsedTicks);
		float totalSec = XMain.instance.globalSetting.m_energyChargingTimeInMins * 60;
        return System.Math.Max(0, (int)(totalSec - elapsed.TotalSeconds));
	}

    /// <summary>
    /// Keys for guns and voc cards are built from enum names, such as the type name plus "Level" or
    /// plus "CPlay". Renaming an enum value therefore orphans the data saved under its old name.
    /// </summary>
    public void Save()
    {
		PlayerPrefs.SetInt("coin", _m_coin);
		PlayerPrefs.SetInt("carriageLV", _m_carriageLV);
        PlayerPrefs.SetInt("grenade", _m_grenade);
        PlayerPrefs.SetInt("grenadeLV", _m_grenadeLV);
        PlayerPrefs.SetInt("tutorial", _m_isTutorial?1:0);
        PlayerPrefs.SetInt("adFree", _m_isAdFree ? 1 : 0);
        PlayerPrefs.SetInt("giftCoints", _m_giftCointsForSharing);
        PlayerPrefs.SetInt("giftDay", _m_giftCointsDay);
        PlayerPrefs.SetInt("gwGotLogFacebook", _m_giftWindow_isGotLogFacebook ? 1 : 0);
        PlayerPrefs.SetInt("gwGotRating",      _m_giftWindow_isGotRating     ? 1 : 0);
        PlayerPrefs.SetInt("gwGotJointFanPage", _m_giftWindow_isGotJointFanPage ? 1 : 0);
		PlayerPrefs.SetString("curDate", _m_curDate);
        PlayerPrefs.SetInt("totalEnergy", _m_totalEnergys);
        PlayerPrefs.SetInt("curMaxEnergy", _m_curMaxEnergys);

        foreach (XGunData gun in _m_gunDataList)
        {
            PlayerPrefs.SetInt(gun.m_type.ToString(), gun.m_clip);
            PlayerPrefs.SetInt(gun.m_type.ToString() + "Level", gun.m_level);
        }

        foreach (XVocCard.XVocCardData.Type vocCardType in _m_vocCardDatas.Keys)
        {
            XVocCard.XVocCardData.XCumulativeData data = null;
            if (_m_vocCardDatas.TryGetValue(vocCardType, out data))
            {
                PlayerPrefs.SetInt(vocCardType.ToString() + "CPlay", data.m_cumulativePlay);
                PlayerPrefs.SetFloat(vocCardType.ToString() + "CScore", data.m_cumulativeScore);
            }
        }

		for (int i = 0; i < _m_eggTypeCount; i++)
		{
			PlayerPrefs.SetInt("Egg_" + i, _m_eggData[i]?1:0);
		}
        
        PlayerPrefs.SetInt("PuzzleAchieveId", _m_puzzleAchieveData.m_id);
        PlayerPrefs.SetFloat("PuzzleAchieveAtoD", _m_puzzleAchieveData.m_AtoDExp);
        PlayerPrefs.SetFloat("PuzzleAchieveEtoH", _m_puzzleAchieveData.m_EtoHExp);
        PlayerPrefs.SetFloat("PuzzleAchieveItoL", _m_puzzleAchieveData.m_ItoLExp);
        PlayerPrefs.SetFloat("PuzzleAchieveMtoP", _m_puzzleAchieveData.m_MtoPExp);
        PlayerPrefs.SetFloat("PuzzleAchieveQtoT", _m_puzzleAchieveData.m_QtoTExp);
        PlayerPrefs.SetFloat("PuzzleAchieveUtoZ", _m_puzzleAchieveData.m_UtoZExp);

        // The static m_AchieveCompleted array is indexed by enum position, so it must have at
        // least as many entries as PuzzleType has values.
        for (int i = 0; i < Enum.GetValues(typeof(XPuzzleAchievement.PuzzleType)).Length; ++i)
        {
            bool isCompleted = XPuzzleAchievement.XPuzzleAchievementData.m_AchieveCompleted[i];
            PlayerPrefs.SetInt(((XPuzzleAchievement.PuzzleType)i).ToString(), isCompleted?1:0);
        }
    }

    public void Load()
    {
        // The second argument of each GetInt is the value used when no data has been saved yet.
        _m_coin = PlayerPrefs.GetInt("coin", 2500);
		_m_carriageLV = PlayerPrefs.GetInt("carriageLV", 1);
        _m_grenade = PlayerPrefs.GetInt("grenade", 2);
        _m_grenadeLV = PlayerPrefs.GetInt("grenadeLV", 1);
		_m_curDate = PlayerPrefs.GetString("curDate", "2012_12_1_0_0_0");
        _m_totalEnergys = PlayerPrefs.GetInt("totalEnergy", 2);
        _m_curMaxEnergys = PlayerPrefs.GetInt("curMaxEnergy", 2);
        _m_giftCointsForSharing = PlayerPrefs.GetInt("giftCoints", 900);
        _m_giftCointsDay = PlayerPrefs.GetInt("giftDay", 1);
        // The stored day is a DayOfWeek number from 0 to 6. The sharing allowance returns to 900
        // whenever the weekday differs from the stored one.
        if (_m_giftCointsDay != ((int)System.DateTime.Now.DayOfWeek))
        {
            _m_giftCointsForSharing = 900;
            _m_giftCointsDay = ((int)System.DateTime.Now.DayOfWeek);
        }

        _m_giftWindow_isGotLogFacebook = PlayerPrefs.GetInt("gwGotLogFacebook" , 0) > 0 ? true:false;
        _m_giftWindow_isGotRating      = PlayerPrefs.GetInt("gwGotRating"      , 0) > 0 ? true:false;
        _m_giftWindow_isGotJointFanPage= PlayerPrefs.GetInt("gwGotJointFanPage", 0) > 0 ? true:false;

        _m_isTutorial = PlayerPrefs.GetInt("tutorial", 0) > 0 ? true:false;
        // The tutorial flag is cleared only when the running version is newer than the stored
        // version and equals 1.
        if (XCommonData.version > XCommonData.readedVersion)
        {
            if(XCommonData.version == 1)
            {
                _m_isTutorial = false;
            }
        }

        _m_isAdFree = PlayerPrefs.GetInt("adFree", 0) > 0 ? true:false;
        // Players moving from version 1 to 2 are made ad-free. The next line then sets showAd to
        // the opposite of that flag.
        if ((XCommonData.version == 2) && (XCommonData.readedVersion == 1))
        {
            _m_isAdFree = true; 
        }
        XMain.instance.globalSetting.showAd = !_m_isAdFree;

        _m_gunDataList.Clear();
        // Subtracting 1 means indexes 0 to Length-2 are loaded, so the enum value at the last
        // index gets no entry. A gun that lacks either key starts with clip 0 and level 1.
        int typeCount = Enum.GetValues(typeof(XGun.Type)).Length - 1;
        for (int i = 0; i < typeCount; ++i)
        {
            string type = ((XGun.Type)i).ToString();
            int clip = PlayerPrefs.GetInt(type, -1);
            int level = PlayerPrefs.GetInt(type + "Level", -1);

            XGunData gun = null;
            if (clip != -1 && level != -1)
            {
                gun = new XGunData((XGun.Type)i, clip, level);
            }
            else
            {
                gun = new XGunData((XGun.Type)i, 0, 1);
            }
            _m_gunDataList.Add(gun);
        }

        _m_vocCardDatas.Clear();
        typeCount = Enum.GetValues(typeof(XVocCard.XVocCardData.Type)).Length;
        for (int i = 0; i < typeCount; ++i)
        {
            string type = ((XVocCard.XVocCardData.Type)i).ToString();
            int cumulativePlay = PlayerPrefs.GetInt(type + "CPlay", -1);
            float cumulativeScore = PlayerPrefs.GetFloat(type + "CScore", -1);

            // An entry is added only when both keys exist. Types never saved stay out of the
            // dictionary, so Save writes only the types present.
            if (cumulativePlay != -1 && cumulativeScore != -1)
            {
                XVocCard.XVocCardData.XCumulativeData cumulativeData = new XVocCard.XVocCardData.XCumulativeData();
                cumulativeData.m_cumulativePlay = cumulativePlay;
                cumulativeData.m_cumulativeScore = cumulativeScore;
                _m_vocCardDatas.Add((XVocCard.XVocCardData.Type)i, cumulativeData);
            }
        }

		
		for (int i = 0; i < _m_eggTypeCount; i++)
		{
			_m_eggData[i] = PlayerPrefs.GetInt("Egg_" + i, 0) > 0?true:false;
		}

        int curAchieveID = PlayerPrefs.GetInt("PuzzleAchieveId", -1);
        // The puzzle fields are overwritten only when an id was saved. Otherwise the object keeps
        // its current values.
        if (curAchieveID != -1)
        {
            _m_puzzleAchieveData.m_id = curAchieveID;
            _m_puzzleAchieveData.m_AtoDExp = PlayerPrefs.GetFloat("PuzzleAchieveAtoD", (float)0);
            _m_puzzleAchieveData.m_EtoHExp = PlayerPrefs.GetFloat("PuzzleAchieveEtoH", (float)0);
            _m_puzzleAchieveData.m_ItoLExp = PlayerPrefs.GetFloat("PuzzleAchieveItoL", (float)0);
            _m_puzzleAchieveData.m_MtoPExp = PlayerPrefs.GetFloat("PuzzleAchieveMtoP", (float)0);
            _m_puzzleAchieveData.m_QtoTExp = PlayerPrefs.GetFloat("PuzzleAchieveQtoT", (float)0);
            _m_puzzleAchieveData.m_UtoZExp = PlayerPrefs.GetFloat("PuzzleAchieveUtoZ", (float)0);
        }

        for (int i = 0; i < Enum.GetValues(typeof(XPuzzleAchievement.PuzzleType)).Length; ++i)
        {
            bool isCompleted = (PlayerPrefs.GetInt(((XPuzzleAchievement.PuzzleType)i).ToString(), 0) > 0)?true:false;
            XPuzzleAchievement.XPuzzleAchievementData.m_AchieveCompleted[i] = isCompleted;
        }
    }
}
