/// <summary>
/// Tracks player progress toward a fixed set of achievements, saves and restores that progress as
/// one semicolon-separated string, and reports each completion to registered callbacks. Each public
/// event method packs a small string-keyed dictionary and passes it to _GameStateChanged, which
/// dispatches by InfoType and GamePlayType to a handler. The handler updates _AchievementMap and
/// calls _AchievementComplete when a first-time flag flips or a count crosses a threshold read from
/// the XAchievement component in _Rule. Names, descriptions and rewards come from an XML table read
/// by the nested loader, and both that loader and _Rule are created in SetAchievementData, so that
/// call must come before any event that can complete an achievement. Completions go into a
/// per-round list, which NewRound clears, and a whole-game list, which SetAchievementData also
/// rebuilds from restored progress.
/// </summary>
public class XAchievementSystem
{
    /// <summary>
    /// Members are used as plain ints: two loops walk 0 up to ACHIEVEMENT_COUNT - 1, and table IDs
    /// are parsed as ints and cast to this enum. Inserting or reordering members therefore changes
    /// which table row each one maps to, and ACHIEVEMENT_COUNT has to stay last.
    /// </summary>
    public enum Achievement
    {
        Own_RevolverX2,
        Own_Shotgun,
        Own_Rifle,
        Own_SniperRifle,
        Own_MachineGun,
        Own_All,
        Customer_Level1,
        Customer_Level2,
        Customer_Level3,
        Customer_Level4,
        ShareGame,
        LoginFacebook,
        TutorialFinished,
        GamePlayEvent_AnyRank_WithSameWeapon_Continue,
        GamePlayEvent_Rank3_Lv1_Continue,
        GamePlayEvent_Rank3_Lv2_Continue,
        GamePlayEvent_FirstTimeEagleEye,
        GamePlayEvent_Revolver_Accumulate,
        GamePlayEvent_RevolverX2_Continue,
        GamePlayEvent_Shotgun_Continue,
        GamePlayEvent_Rifle_Continue,
        GamePlayEvent_SniperRifle_Continue,
        GamePlayEvent_MachineGun_Continue,
        GamePlayEvent_EagleEye_Continue,
        GamePlayEvent_FirstKill,
        GamePlayEvent_TotalKilled,
        GamePlayEvent_First_Forest,
        GamePlayEvent_First_Plain,
        GamePlayEvent_First_Bridge,
        GamePlayEvent_HighScore,
        ACHIEVEMENT_COUNT
    }
    /// <summary>
    /// Selects the handler in _GameStateChanged. Only GamePlay is split further, by the
    /// GamePlayType stored under the "GamePlayType" key.
    /// </summary>
    public enum InfoType
    {
        GainEquipment,
        Purchase,
        LoginFacebook,
        ShareGame,
        GamePlay
    }
    public enum GamePlayType
    {
        TutorialFinished,
        EnemyKilled,
        EagleEyeSystemUsed,
        FieldChanged,
        Score
    }
    /// <summary>
    /// An ID of (Achievement)(-1) marks "no table entry" throughout this class. IsFinished is
    /// filled in only by _GetLocalizedAchievementInfo and is never read from the table.
    /// </summary>
    public struct AchievementInfo
    {
        public Achievement ID;
        public string Name;
        public string Description;
        public int RewardGold;
        public bool IsFinished;
    }
    public delegate void AchievementCompleted_Callback(AchievementInfo Info);
    /// <summary>
    /// Holds one AchievementInfo per achievement ID, filled once from an XML TextAsset when the
    /// loader is constructed.
    /// </summary>
    private class AchievementTableLoader
    {
        /// <summary>
        /// Filled by indexer assignment, so a later row with the same ID replaces an earlier one
        /// instead of throwing.
        /// </summary>
        private System.Collections.Generic.Dictionary<Achievement, AchievementInfo> _Map = new System.Collections.Generic.Dictionary<Achievement, AchievementInfo>();
        public AchievementTableLoader(string TablePath)
        {
            // The switch below has only a default case, so the suffix always ends up empty and the
            // table loads from TablePath unchanged.
            string LanguageSuffix = UnityEngine.Application.systemLanguage.ToString();
            switch (UnityEngine.Application.systemLanguage.ToString())
            {
                default:
                    LanguageSuffix = string.Empty;
                    break;
            }

            _DoLoadTable(string.Format("{0}{1}", TablePath, LanguageSuffix));
        }

        /// <summary>
        /// A missing key yields a default entry whose ID is (Achievement)(-1), which callers test
        /// for. Because AchievementInfo is a struct, the caller gets a copy, so setting IsFinished
        /// on it never changes the stored entry.
        /// </summary>
        public AchievementInfo this[Achievement Key]
        {
            get
            {
                AchievementInfo Info;
                Info = new AchievementInfo();
                Info.ID = (Achievement)(-1);
                if (_Map.ContainsKey(Key))
                {
                    Info = _Map[Key];
                }
                return Info;
            }
        }

        /// <summary>
        /// Each element's attributes fill an entry and the element's text becomes its description,
        /// which stores the entry. An element with no text is stored without a description when
        /// the next element begins, or at the end of the table.
        /// </summary>
        private void _DoLoadTable(string TablePath)
        {
            // Resources.Load takes a path relative to a Resources folder, without extension. The
            // "as" cast gives null if the asset there is not a TextAsset.
            UnityEngine.TextAsset table = UnityEngine.Resources.Load(TablePath) as UnityEngine.TextAsset;
            System.Xml.XmlReader textfile = System.Xml.XmlReader.Create(new System.IO.StringReader(table.text));
            AchievementInfo Info;
            Info = new AchievementInfo();
            // The -1 ID means no entry is pending, so the first element does not store an empty
            // entry.
            Info.ID = (Achievement)(-1);
            while (textfile.Read())
            {
                if (textfile.NodeType == System.Xml.XmlNodeType.Element)
                {
                    if (Info.ID != (Achievement)(-1))
                    {
                        // Stores the previous element's entry, which had no text node, before this
                        // element's attributes start filling a new one.
                        _Map[Info.ID] = Info;
                        Info = new AchievementInfo();
                    }
                    while (textfile.MoveToNextAttribute())
                    {
                        // Attributes other than these three are ignored. Convert.ToInt32 throws
                        // FormatException on a non-numeric ID or RewardGold, which ends the load
                        // partway.
                        switch (textfile.Name)
                        {
                            case "ID":
                                Info.ID = (Achievement)System.Convert.ToInt32(textfile.Value);
                                break;
                            case "Name":
                                Info.Name = textfile.Value;
                                break;
                            case "RewardGold":
                                Info.RewardGold = System.Convert.ToInt32(textfile.Value);
                                break;
                        }
                    }
                }
                else if (textfile.NodeType == System.Xml.XmlNodeType.Text)
                {
                    Info.Description = textfile.Value;
                    _Map[Info.ID] = Info;

                    Info = new AchievementInfo();
                    // Resetting to the sentinel keeps the next element and the check after the
                    // loop from storing this entry a second time.
                    Info.ID = (Achievement)(-1);
                }
            }
            // A last element with no text is stored here, as no element follows it.
            if (Info.ID != (Achievement)(-1))
            {
                _Map[Info.ID] = Info;
            }

            textfile.Close();
        }
    }
    /// <summary>
    /// Created on the first SetAchievementData call. Every completion reads it through
    /// _GetLocalizedAchievementInfo.
    /// </summary>
    private AchievementTableLoader _TableLoaderInstance;
    /// <summary>
    /// Keys match the ones added in _InitializeAchievementMap. Values are boxed: a HashSet for
    /// "Own", int for counters and bool for flags. Each read unboxes with an exact cast, so storing
    /// any other type under a key makes the next read throw InvalidCastException.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, object> _AchievementMap = new System.Collections.Generic.Dictionary<string, object>();
    /// <summary>
    /// Filled by _AchievementComplete in completion order, and cleared by NewRound.
    /// </summary>
    private System.Collections.Generic.List<Achievement> _AchievementList_ForRound = new System.Collections.Generic.List<Achievement>();
    /// <summary>
    /// Drives IsFinished. It is filled both by _RegenerateAchievementList from restored data and by
    /// _AchievementComplete during play.
    /// </summary>
    private System.Collections.Generic.List<Achievement> _AchievementList_ForWholeGame = new System.Collections.Generic.List<Achievement>();
    /// <summary>
    /// A multicast delegate. Each AddAchievementCompletedListener call appends one more target.
    /// </summary>
    private AchievementCompleted_Callback _Callback;
    /// <summary>
    /// Supplies the int thresholds that counters and totals are compared against. It is fetched
    /// once in SetAchievementData.
    /// </summary>
    private XAchievement _Rule;
    /// <summary>
    /// Set by EagleEyeSystemUsed and cleared at the end of every _OnEnemyKilled, so it only affects
    /// the next kill event.
    /// </summary>
    private bool _bEagleEye;
    /// <summary>
    /// Null until the first kill, so the first kill always counts as a weapon change.
    /// </summary>
    private System.Nullable<XGun.Type> _LastUsedWeaponType;
    /// <summary>
    /// These streak counters live only in memory. ToString does not save them and NewRound does not
    /// reset them, so streaks carry across rounds but not across a reload.
    /// </summary>
    private int _EnemyKilledWithWeaponCount;
    private int _LastRank;
    private int _EnemyKilledWithRankCount;
    private int _EnemyKilledWithSameRankCount;

    /// <summary>
    /// Only the progress map is built here. The table loader and _Rule stay null until
    /// SetAchievementData runs.
    /// </summary>
    public XAchievementSystem()
    {
        _InitializeAchievementMap();
    }

    /* ===============================================================================================================
        Save/Load
    =============================================================================================================== */
    public override string ToString()
    {
        // Save
        System.IO.StringWriter resultWriter = new System.IO.StringWriter();
        // Collects the owned weapon types as "a,b,c," before the trailing comma is trimmed.
        System.IO.StringWriter tempWriter = new System.IO.StringWriter();

        // The foreach applies an explicit enum-to-int conversion to each element, so the numeric
        // XGun.Type values are written, in the set's iteration order.
        foreach (int weaponType in (System.Collections.Generic.HashSet<XGun.Type>)_AchievementMap["Own"])
        {
            tempWriter.Write("{0},", weaponType);
        }

        string text = tempWriter.ToString();
        // Drops the trailing comma. An empty set leaves an empty first field, so a fresh system
        // serializes as ";0;0;0;…;0", with 21 fields in all.
        text = text.Length > 0 ? text.Substring(0, text.Length - 1) : string.Empty;
        resultWriter.Write("{0};", text);

        // Field order from here on is 1 TotalPurchased through 20 First_Bridge. It must match the
        // Split indices in SetAchievementData exactly.
        resultWriter.Write("{0};", (int)_AchievementMap["TotalPurchased"]);
        // Flags are written as 1 or 0. On load, only the exact text "1" reads back as true.
        resultWriter.Write("{0};", (bool)_AchievementMap["ShareGame"] == true ? 1 : 0);
        resultWriter.Write("{0};", (bool)_AchievementMap["LoginFacebook"] == true ? 1 : 0);
        resultWriter.Write("{0};", (bool)_AchievementMap["TutorialFinished"] == true ? 1 : 0);
        resultWriter.Write("{0};", (bool)_AchievementMap["AnyRank_WithSameWeapon_Continue"] == true ? 1 : 0);
        resultWriter.Write("{0};", (bool)_AchievementMap["Rank3_Lv1_Continue"] == true ? 1 : 0);
        resultWriter.Write("{0};", (bool)_AchievementMap["Rank3_Lv2_Continue"] == true ? 1 : 0);
        resultWriter.Write("{0};", (bool)_AchievementMap["FirstTimeEagleEye"] == true ? 1 : 0);
        resultWriter.Write("{0};", (int)_AchievementMap["Revolver_Accumulate"]);
        resultWriter.Write("{0};", (bool)_AchievementMap["RevolverX2_Continue"] == true ? 1 : 0);
        resultWriter.Write("{0};", (bool)_AchievementMap["Shotgun_Continue"] == true ? 1 : 0);
        resultWriter.Write("{0};", (bool)_AchievementMap["Rifle_Continue"] == true ? 1 : 0);
        resultWriter.Write("{0};", (bool)_AchievementMap["SniperRifle_Continue"] == true ? 1 : 0);
        resultWriter.Write("{0};", (bool)_AchievementMap["MachineGun_Continue"] == true ? 1 : 0);
        resultWriter.Write("{0};", (bool)_AchievementMap["EagleEye_Continue"] == true ? 1 : 0);
        resultWriter.Write("{0};", (int)_AchievementMap["TotalKill"]);
        resultWriter.Write("{0};", (int)_AchievementMap["Score"]);
        resultWriter.Write("{0};", (bool)_AchievementMap["First_Forest"] == true ? 1 : 0);
        resultWriter.Write("{0};", (bool)_AchievementMap["First_Plain"] == true ? 1 : 0);
        // The last field has no trailing semicolon, so Split(';') yields exactly 21 parts, indices
        // 0 to 20.
        resultWriter.Write("{0}", (bool)_AchievementMap["First_Bridge"] == true ? 1 : 0);

        return resultWriter.ToString();
    }

    /// <summary>
    /// Restores progress from a string made by ToString, then rebuilds the whole-game list from it.
    /// It must run before any completion can happen, because _AchievementComplete needs the table
    /// loader created here.
    /// </summary>
    public void SetAchievementData(string Data)
    {
        // Both objects are created lazily and only once, so repeated calls reuse them.
        if (_TableLoaderInstance == null)
        {
            _TableLoaderInstance = new AchievementTableLoader(string.Format("{0}Achievement", XResourcePaths.m_Table));
        }
        if (_Rule == null)
        {
            _Rule = XMain.instance.GetComponent<XAchievement>();
        }

        // An empty string keeps the current map, which holds the constructor defaults if nothing
        // else has been loaded, but the list below is still regenerated.
        if (Data != string.Empty)
        {
            // Load
            string[] Split = Data.Split(new char[] { ';' });
            System.Collections.Generic.HashSet<XGun.Type> Own = new System.Collections.Generic.HashSet<XGun.Type>();
            // This guard is needed because splitting "" would give one empty string, and
            // Convert.ToInt32 throws FormatException on it.
            if (Split[0] != string.Empty)
            {
                foreach (string weaponType in Split[0].Split(new char[] { ',' }))
                {
                    Own.Add((XGun.Type)System.Convert.ToInt32(weaponType));
                }
            }
            _AchievementMap["Own"] = Own;

            _AchievementMap["TotalPurchased"] = System.Convert.ToInt32(Split[1]);
            _AchievementMap["ShareGame"] = Split[2] == "1" ? true : false;
            _AchievementMap["LoginFacebook"] = Split[3] == "1" ? true : false;
            _AchievementMap["TutorialFinished"] = Split[4] == "1" ? true : false;
            _AchievementMap["AnyRank_WithSameWeapon_Continue"] = Split[5] == "1" ? true : false;
            _AchievementMap["Rank3_Lv1_Continue"] = Split[6] == "1" ? true : false;
            _AchievementMap["Rank3_Lv2_Continue"] = Split[7] == "1" ? true : false;
            _AchievementMap["FirstTimeEagleEye"] = Split[8] == "1" ? true : false;
            _AchievementMap["Revolver_Accumulate"] = System.Convert.ToInt32(Split[9]);
            _AchievementMap["RevolverX2_Continue"] = Split[10] == "1" ? true : false;
            _AchievementMap["Shotgun_Continue"] = Split[11] == "1" ? true : false;
            _AchievementMap["Rifle_Continue"] = Split[12] == "1" ? true : false;
            _AchievementMap["SniperRifle_Continue"] = Split[13] == "1" ? true : false;
            _AchievementMap["MachineGun_Continue"] = Split[14] == "1" ? true : false;
            _AchievementMap["EagleEye_Continue"] = Split[15] == "1" ? true : false;
            _AchievementMap["TotalKill"] = System.Convert.ToInt32(Split[16]);
            _AchievementMap["Score"] = System.Convert.ToInt32(Split[17]);
            _AchievementMap["First_Forest"] = Split[18] == "1" ? true : false;
            _AchievementMap["First_Plain"] = Split[19] == "1" ? true : false;
            _AchievementMap["First_Bridge"] = Split[20] == "1" ? true : false;
        }

        // Runs with whatever the map holds now, so achievements that were met in saved progress
        // count as finished without firing callbacks.
        _RegenerateAchievementList();
    }

    /* ===============================================================================================================
        Public methods
    =============================================================================================================== */

    public void AddAchievementCompletedListener(AchievementCompleted_Callback Callback)
    {
        // Adding the same delegate twice makes it run twice per completion.
        _Callback += Callback;
    }

    /// <summary>
    /// Only the first gain of each weapon type changes anything; see
    /// _OnGameStateChanged_GainEquipment.
    /// </summary>
    public void GetEquipment(XGun.Type WeaponType)
    {
        System.Collections.Generic.Dictionary<string, object> Info = new System.Collections.Generic.Dictionary<string, object>();
        Info["Type"] = InfoType.GainEquipment;
        Info["WeaponType"] = WeaponType;

        _GameStateChanged(Info);
    }

    /// <summary>
    /// Value is added to the running purchase total. A single call can cross several customer
    /// levels.
    /// </summary>
    public void Purchase(int Value)
    {
        System.Collections.Generic.Dictionary<string, object> Info = new System.Collections.Generic.Dictionary<string, object>();
        Info["Type"] = InfoType.Purchase;
        Info["Purchased"] = Value;

        _GameStateChanged(Info);
    }

    public void LoginFacebook()
    {
        System.Collections.Generic.Dictionary<string, object> Info = new System.Collections.Generic.Dictionary<string, object>();
        Info["Type"] = InfoType.LoginFacebook;

        _GameStateChanged(Info);
    }

    public void ShareGame()
    {
        System.Collections.Generic.Dictionary<string, object> Info = new System.Collections.Generic.Dictionary<string, object>();
        Info["Type"] = InfoType.ShareGame;

        _GameStateChanged(Info);
    }

    public void TutorialFinished()
    {
        System.Collections.Generic.Dictionary<string, object> Info = new System.Collections.Generic.Dictionary<string, object>();
        Info["Type"] = InfoType.GamePlay;
        Info["GamePlayType"] = GamePlayType.TutorialFinished;

        _GameStateChanged(Info);
    }

    /// <summary>
    /// RankList holds one rank per enemy killed in this event, so its length is the kill count. An
    /// empty array adds nothing and only advances the streak logic by zero entries.
    /// </summary>
    public void EnemyKilled(XGun.Type WeaponType, int[] RankList)
    {
        System.Collections.Generic.Dictionary<string, object> Info = new System.Collections.Generic.Dictionary<string, object>();
        Info["Type"] = InfoType.GamePlay;
        Info["GamePlayType"] = GamePlayType.EnemyKilled;
        Info["WeaponType"] = WeaponType;
        Info["EnemyKilledRankList"] = RankList;

        _GameStateChanged(Info);
    }

    /// <summary>
    /// Arms the eagle-eye check for the next EnemyKilled call and completes the first-use
    /// achievement once.
    /// </summary>
    public void EagleEyeSystemUsed()
    {
        System.Collections.Generic.Dictionary<string, object> Info = new System.Collections.Generic.Dictionary<string, object>();
        Info["Type"] = InfoType.GamePlay;
        Info["GamePlayType"] = GamePlayType.EagleEyeSystemUsed;

        _GameStateChanged(Info);
    }

    /// <summary>
    /// Only FOREST, GRASSLAND and VALLEY terrain map to first-visit achievements. Any other type is
    /// ignored.
    /// </summary>
    public void FieldChanged(XTerrainGroup.Type NewTerrainType)
    {
        System.Collections.Generic.Dictionary<string, object> Info = new System.Collections.Generic.Dictionary<string, object>();
        Info["Type"] = InfoType.GamePlay;
        Info["GamePlayType"] = GamePlayType.FieldChanged;
        Info["NewField"] = NewTerrainType;

        _GameStateChanged(Info);
    }

    /// <summary>
    /// Completes the high-score achievement whenever NewScore beats the stored best.
    /// </summary>
    public void Score(int NewScore)
    {
        System.Collections.Generic.Dictionary<string, object> Info = new System.Collections.Generic.Dictionary<string, object>();
        Info["Type"] = InfoType.GamePlay;
        Info["GamePlayType"] = GamePlayType.Score;
        Info["Score"] = NewScore;

        _GameStateChanged(Info);
    }

    /// <summary>
    /// Only the per-round list is cleared. The whole-game list and the streak counters are left as
    /// they are.
    /// </summary>
    public void NewRound()
    {
        _AchievementList_ForRound.Clear();
    }

    /// <summary>
    /// Entries come in completion order. An achievement completed more than once in a round, such
    /// as a new high score, appears once per completion.
    /// </summary>
    public AchievementInfo[] GetAchievementListFinishedThisRound()
    {
        System.Collections.Generic.List<AchievementInfo> Result = new System.Collections.Generic.List<AchievementInfo>();

        foreach (Achievement achievement in _AchievementList_ForRound)
        {
            Result.Add(_GetLocalizedAchievementInfo(achievement));
        }

        return Result.ToArray();
    }

    /// <summary>
    /// Returns one entry per enum value, in enum order. Values missing from the table come back
    /// with ID (Achievement)(-1) and default fields.
    /// </summary>
    public AchievementInfo[] GetAchievementList()
    {
        System.Collections.Generic.List<AchievementInfo> Result = new System.Collections.Generic.List<AchievementInfo>();

        for (int i = 0; i < (int)Achievement.ACHIEVEMENT_COUNT; ++i)
        {
            Result.Add(_GetLocalizedAchievementInfo((Achievement)i));
        }

        return Result.ToArray();
    }

    /* ===============================================================================================================
        Private methods
    =============================================================================================================== */

    // Initializes the map for tracking gameplay status.
    private void _InitializeAchievementMap()
    {
        // Add throws on an existing key, so this runs only from the constructor. Each key must
        // also appear in ToString, SetAchievementData and the handlers that cast it.
        _AchievementMap.Add("Own", new System.Collections.Generic.HashSet<XGun.Type>());
        _AchievementMap.Add("TotalPurchased", 0);
        _AchievementMap.Add("ShareGame", false);
        _AchievementMap.Add("LoginFacebook", false);
        _AchievementMap.Add("TutorialFinished", false);
        _AchievementMap.Add("AnyRank_WithSameWeapon_Continue", false);
        _AchievementMap.Add("Rank3_Lv1_Continue", false);
        _AchievementMap.Add("Rank3_Lv2_Continue", false);
        _AchievementMap.Add("FirstTimeEagleEye", false);
        _AchievementMap.Add("Revolver_Accumulate", 0);
        _AchievementMap.Add("RevolverX2_Continue", false);
        _AchievementMap.Add("Shotgun_Continue", false);
        _AchievementMap.Add("Rifle_Continue", false);
        _AchievementMap.Add("SniperRifle_Continue", false);
        _AchievementMap.Add("MachineGun_Continue", false);
        _AchievementMap.Add("EagleEye_Continue", false);
        _AchievementMap.Add("TotalKill", 0);
        _AchievementMap.Add("Score", 0);
        _AchievementMap.Add("First_Forest", false);
        _AchievementMap.Add("First_Plain", false);
        _AchievementMap.Add("First_Bridge", false);
    }

    /// <summary>
    /// A value with no table entry is neither recorded nor reported. IsFinished in the info passed
    /// to callbacks is computed before the ID is added to the whole-game list.
    /// </summary>
    private void _AchievementComplete(Achievement Value)
    {
        AchievementInfo Info = _GetLocalizedAchievementInfo(Value);
        if (Info.ID != (Achievement)(-1))
        {
            _AchievementList_ForRound.Add(Info.ID);
            _AchievementList_ForWholeGame.Add(Info.ID);

            // The null check covers the case where no listener has been added yet.
            if (_Callback != null)
            {
                _Callback.Invoke(Info);
            }
        }
    }

    /// <summary>
    /// Rebuilds whole-game completion from saved flags and counters, without firing callbacks.
    /// Threshold cases use &gt;=, so a total that exactly equals its rule value counts as met.
    /// </summary>
    private void _RegenerateAchievementList()
    {
        // Determine achievements, which achieved in previous session.

        for (int i = 0; i < (int)Achievement.ACHIEVEMENT_COUNT; ++i)
        {
            switch ((Achievement)i)
            {
                // ========== For Weapon ==========
                case Achievement.Own_Shotgun:
                    if (((System.Collections.Generic.HashSet<XGun.Type>)_AchievementMap["Own"]).Contains(XGun.Type.Shotgun))
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.Own_Shotgun);
                    }
                    break;
                case Achievement.Own_Rifle:
                    if (((System.Collections.Generic.HashSet<XGun.Type>)_AchievementMap["Own"]).Contains(XGun.Type.Rifle))
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.Own_Rifle);
                    }
                    break;
                case Achievement.Own_SniperRifle:
                    if (((System.Collections.Generic.HashSet<XGun.Type>)_AchievementMap["Own"]).Contains(XGun.Type.SniperRifle))
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.Own_SniperRifle);
                    }
                    break;
                case Achievement.Own_MachineGun:
                    if (((System.Collections.Generic.HashSet<XGun.Type>)_AchievementMap["Own"]).Contains(XGun.Type.MachineGun))
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.Own_MachineGun);
                    }
                    break;
                case Achievement.Customer_Level1:
                    // For example, a rule value of 100 with TotalPurchased at 100 adds
                    // Customer_Level1.
                    if ((int)_AchievementMap["TotalPurchased"] >= _Rule[Achievement.Customer_Level1])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.Customer_Level1);
                    }
                    break;
                case Achievement.Customer_Level2:
                    if ((int)_AchievementMap["TotalPurchased"] >= _Rule[Achievement.Customer_Level2])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.Customer_Level2);
                    }
                    break;
                case Achievement.Customer_Level3:
                    if ((int)_AchievementMap["TotalPurchased"] >= _Rule[Achievement.Customer_Level3])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.Customer_Level3);
                    }
                    break;
                case Achievement.Customer_Level4:
                    if ((int)_AchievementMap["TotalPurchased"] >= _Rule[Achievement.Customer_Level4])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.Customer_Level4);
                    }
                    break;
                // ========== For Facebook ==========
                case Achievement.ShareGame:
                    if ((bool)_AchievementMap["ShareGame"])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.ShareGame);
                    }
                    break;
                case Achievement.LoginFacebook:
                    if ((bool)_AchievementMap["LoginFacebook"])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.LoginFacebook);
                    }
                    break;
                // ========== TechAchieve ==========
                case Achievement.TutorialFinished:
                    if ((bool)_AchievementMap["TutorialFinished"])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.TutorialFinished);
                    }
                    break;
                // ========== For GamePlayEvent ==========
                case Achievement.GamePlayEvent_AnyRank_WithSameWeapon_Continue:
                    if ((bool)_AchievementMap["AnyRank_WithSameWeapon_Continue"])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.GamePlayEvent_AnyRank_WithSameWeapon_Continue);
                    }
                    break;
                case Achievement.GamePlayEvent_Rank3_Lv1_Continue:
                    if ((bool)_AchievementMap["Rank3_Lv1_Continue"])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.GamePlayEvent_Rank3_Lv1_Continue);
                    }
                    break;
                case Achievement.GamePlayEvent_Rank3_Lv2_Continue:
                    if ((bool)_AchievementMap["Rank3_Lv2_Continue"])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.GamePlayEvent_Rank3_Lv2_Continue);
                    }
                    break;
                case Achievement.GamePlayEvent_FirstTimeEagleEye:
                    if ((bool)_AchievementMap["FirstTimeEagleEye"])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.GamePlayEvent_FirstTimeEagleEye);
                    }
                    break;
                case Achievement.GamePlayEvent_Revolver_Accumulate:
                    if ((int)_AchievementMap["Revolver_Accumulate"] >= _Rule[Achievement.GamePlayEvent_Revolver_Accumulate])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.GamePlayEvent_Revolver_Accumulate);
                    }
                    break;
                case Achievement.GamePlayEvent_RevolverX2_Continue:
                    if ((bool)_AchievementMap["RevolverX2_Continue"])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.GamePlayEvent_RevolverX2_Continue);
                    }
                    break;
                case Achievement.GamePlayEvent_Shotgun_Continue:
                    if ((bool)_AchievementMap["Shotgun_Continue"])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.GamePlayEvent_Shotgun_Continue);
                    }
                    break;
                case Achievement.GamePlayEvent_Rifle_Continue:
                    if ((bool)_AchievementMap["Rifle_Continue"])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.GamePlayEvent_Rifle_Continue);
                    }
                    break;
                case Achievement.GamePlayEvent_SniperRifle_Continue:
                    if ((bool)_AchievementMap["SniperRifle_Continue"])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.GamePlayEvent_SniperRifle_Continue);
                    }
                    break;
                case Achievement.GamePlayEvent_MachineGun_Continue:
                    if ((bool)_AchievementMap["MachineGun_Continue"])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.GamePlayEvent_MachineGun_Continue);
                    }
                    break;
                case Achievement.GamePlayEvent_EagleEye_Continue:
                    if ((bool)_AchievementMap["EagleEye_Continue"])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.GamePlayEvent_EagleEye_Continue);
                    }
                    break;
                case Achievement.GamePlayEvent_FirstKill:
                    // Any saved kill at all counts as the first kill.
                    if ((int)_AchievementMap["TotalKill"] > 0)
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.GamePlayEvent_FirstKill);
                    }
                    break;
                case Achievement.GamePlayEvent_TotalKilled:
                    if ((int)_AchievementMap["TotalKill"] >= _Rule[Achievement.GamePlayEvent_TotalKilled])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.GamePlayEvent_TotalKilled);
                    }
                    break;
                case Achievement.GamePlayEvent_First_Forest:
                    if ((bool)_AchievementMap["First_Forest"])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.GamePlayEvent_First_Forest);
                    }
                    break;
                case Achievement.GamePlayEvent_First_Plain:
                    if ((bool)_AchievementMap["First_Plain"])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.GamePlayEvent_First_Plain);
                    }
                    break;
                case Achievement.GamePlayEvent_First_Bridge:
                    if ((bool)_AchievementMap["First_Bridge"])
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.GamePlayEvent_First_Bridge);
                    }
                    break;
                case Achievement.GamePlayEvent_HighScore:
                    // Any positive saved best score counts as having set a high score.
                    if ((int)_AchievementMap["Score"] > 0)
                    {
                        _AchievementList_ForWholeGame.Add(Achievement.GamePlayEvent_HighScore);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Combines the table row with live completion state. IsFinished is only set when the row
    /// exists, so unknown IDs keep the default false.
    /// </summary>
    private AchievementInfo _GetLocalizedAchievementInfo(Achievement Value)
    {
        AchievementInfo Info = _TableLoaderInstance[Value];
        if (Info.ID != (Achievement)(-1))
        {
            Info.IsFinished = _AchievementList_ForWholeGame.Contains(Value);
        }

        return Info;
    }

    // Tracks gameplay and determines whether if any achievement is met.
    private void _GameStateChanged(System.Collections.Generic.Dictionary<string, object> Info)
    {
        // Info["Type"] must hold a boxed InfoType; any other type makes this unboxing cast throw.
        switch ((InfoType)Info["Type"])
        {
            case InfoType.GainEquipment:
                _OnGameStateChanged_GainEquipment(Info);
                break;
            case InfoType.Purchase:
                _OnGameStateChanged_Purchase(Info);
                break;
            case InfoType.LoginFacebook:
                _OnGameStateChanged_LoginFacebook(Info);
                break;
            case InfoType.ShareGame:
                _OnGameStateChanged_ShareGame(Info);
                break;
            case InfoType.GamePlay:
                _OnGameStateChanged_GamePlay(Info);
                break;
        }
    }

    private void _OnGameStateChanged_GainEquipment(System.Collections.Generic.Dictionary<string, object> Info)
    {
        System.Collections.Generic.HashSet<XGun.Type> Own = (System.Collections.Generic.HashSet<XGun.Type>)_AchievementMap["Own"];
        // The count before the change lets Own_All fire only on the step that reaches five
        // entries.
        int PrevOwnedWaponCount = Own.Count;

        XGun.Type WeaponType = (XGun.Type)Info["WeaponType"];
        // An already-owned type is a no-op, so repeated gains never complete anything twice.
        if (Own.Contains(WeaponType) == false)
        {
            // Only these four types are added to Own. Any other type leaves the set and the count
            // unchanged.
            switch (WeaponType)
            {
                case XGun.Type.Shotgun:
                    Own.Add(WeaponType);
                    _AchievementComplete(Achievement.Own_Shotgun);
                    break;
                case XGun.Type.Rifle:
                    Own.Add(WeaponType);
                    _AchievementComplete(Achievement.Own_Rifle);
                    break;
                case XGun.Type.SniperRifle:
                    Own.Add(WeaponType);
                    _AchievementComplete(Achievement.Own_SniperRifle);
                    break;
                case XGun.Type.MachineGun:
                    Own.Add(WeaponType);
                    _AchievementComplete(Achievement.Own_MachineGun);
                    break;
            }

            // For example, going from four owned entries to five fires Own_All once. Later gains
            // of owned types stop at the check above.
            if (PrevOwnedWaponCount != 5 && Own.Count == 5)
            {
                _AchievementComplete(Achievement.Own_All);
            }
        }
    }

    private void _OnGameStateChanged_Purchase(System.Collections.Generic.Dictionary<string, object> Info)
    {
        int TotalPurchased = (int)_AchievementMap["TotalPurchased"];
        // The old total is kept separately so each level can be tested for a crossing.
        int TotalPurchased_Updated = TotalPurchased + (int)Info["Purchased"];
        // Thresholds are read from _Rule on every purchase.
        int[] LevelPivots = new int[]
        {
            _Rule[Achievement.Customer_Level1],
			_Rule[Achievement.Customer_Level2],
			_Rule[Achievement.Customer_Level3],
			_Rule[Achievement.Customer_Level4]
        };

        foreach (int Pivot in LevelPivots)
        {
            // A level completes only when this purchase crosses it. With level values 10 and 50, a
            // total going from 8 to 60 completes both in one call, while going from 12 to 40
            // completes neither.
            if (TotalPurchased < Pivot &&
                TotalPurchased_Updated >= Pivot)
            {
                // Maps the pivot value back to its level by comparing against each rule value in
                // turn. If two levels share a value, the lower level is chosen.
                Achievement achievement = Achievement.Customer_Level1;
                if (Pivot == _Rule[Achievement.Customer_Level2])
                {
                    achievement = Achievement.Customer_Level2;
                }
                else if (Pivot == _Rule[Achievement.Customer_Level3])
                {
                    achievement = Achievement.Customer_Level3;
                }
                else if (Pivot == _Rule[Achievement.Customer_Level4])
                {
                    achievement = Achievement.Customer_Level4;
                }

                _AchievementComplete(achievement);
            }
        }

        // The total is written back only after the loop, so every comparison above uses the total
        // from before this purchase.
        _AchievementMap["TotalPurchased"] = TotalPurchased_Updated;
    }

    private void _OnGameStateChanged_LoginFacebook(System.Collections.Generic.Dictionary<string, object> Info)
    {
        // The flag is set before the completion call, so a second login never completes it again.
        if ((bool)_AchievementMap["LoginFacebook"] == false)
        {
            _AchievementMap["LoginFacebook"] = true;
            _AchievementComplete(Achievement.LoginFacebook);
        }
    }

    private void _OnGameStateChanged_ShareGame(System.Collections.Generic.Dictionary<string, object> Info)
    {
        if ((bool)_AchievementMap["ShareGame"] == false)
        {
            _AchievementMap["ShareGame"] = true;
            _AchievementComplete(Achievement.ShareGame);
        }
    }

    private void _OnGameStateChanged_GamePlay(System.Collections.Generic.Dictionary<string, object> Info)
    {
        switch ((GamePlayType)Info["GamePlayType"])
        {
            // ========== For TechAchieve ==========
            case GamePlayType.TutorialFinished:
                // Guarded by the saved flag, so a replayed tutorial does not complete the
                // achievement again.
                if ((bool)_AchievementMap["TutorialFinished"] == false)
                {
                    // This code will be executed ONLY ONCE
                    // when the player finished the tutorial the first time.
                    _AchievementMap["TutorialFinished"] = true;
                    _AchievementComplete(Achievement.TutorialFinished);
                }
                break;
            // ========== For GamePlayEvent ==========
            case GamePlayType.EnemyKilled:
                _OnEnemyKilled(Info);
                break;
            case GamePlayType.EagleEyeSystemUsed:
                // The flag is set on every use, not only the first, so any eagle-eye use arms the
                // next kill check.
                _bEagleEye = true;
                if ((bool)_AchievementMap["FirstTimeEagleEye"] == false)
                {
                    _AchievementMap["FirstTimeEagleEye"] = true;
                    _AchievementComplete(Achievement.GamePlayEvent_FirstTimeEagleEye);
                }
                break;
            case GamePlayType.FieldChanged:
                {
                    XTerrainGroup.Type TerrainType = (XTerrainGroup.Type)Info["NewField"];
                    // These stay null for terrain types without a case.
                    System.Nullable<Achievement> targetAchievement = default(System.Nullable<Achievement>);
                    string name = null;

                    switch (TerrainType)
                    {
                        case XTerrainGroup.Type.FOREST:
                            targetAchievement = Achievement.GamePlayEvent_First_Forest;
                            name = "First_Forest";
                            break;
                        case XTerrainGroup.Type.GRASSLAND:
                            targetAchievement = Achievement.GamePlayEvent_First_Plain;
                            name = "First_Plain";
                            break;
                        case XTerrainGroup.Type.VALLEY:
                            targetAchievement = Achievement.GamePlayEvent_First_Bridge;
                            name = "First_Bridge";
                            break;
                    }

                    // Testing targetAchievement first keeps the map from being looked up with a
                    // null name, since Dictionary rejects null keys.
                    if (targetAchievement != null && (bool)_AchievementMap[name] == false)
                    {
                        _AchievementMap[name] = true;
                        _AchievementComplete(targetAchievement.Value);
                    }
                }
                break;
            case GamePlayType.Score:
                // The comparison is strictly greater, so matching the best score does nothing.
                // Each new best updates the map and reports the achievement again.
                int NewScore = (int)Info["Score"];
                if (NewScore > (int)_AchievementMap["Score"])
                {
                    _AchievementMap["Score"] = NewScore;
                    _AchievementComplete(Achievement.GamePlayEvent_HighScore);
                }
                break;
        }
    }

    // Called when enemies died.
    private void _OnEnemyKilled(System.Collections.Generic.Dictionary<string, object> Info)
    {
        // Runs the total-kill checks once per event, then either the eagle-eye check or the
        // per-enemy streak loop, and always clears _bEagleEye at the end.
        XGun.Type WeaponType = (XGun.Type)Info["WeaponType"];
        int[] RankList = (int[])Info["EnemyKilledRankList"];

        int TotalKill = (int)_AchievementMap["TotalKill"];
        int EnemyKilled = RankList.Length;

        // For TotalKilled
        if (EnemyKilled > 0)
        {
            // When this is the very first kill, the total-kill threshold is not checked in the
            // same call, because of the else-if.
            if (TotalKill == 0)
            {
                _AchievementComplete(Achievement.GamePlayEvent_FirstKill);
            }
            else if (TotalKill < _Rule[Achievement.GamePlayEvent_TotalKilled] &&
                     TotalKill + EnemyKilled >= _Rule[Achievement.GamePlayEvent_TotalKilled])
            {
                _AchievementComplete(Achievement.GamePlayEvent_TotalKilled);
            }
        }
        // Stored after the checks, so they compare against the total from before this event.
        _AchievementMap["TotalKill"] = TotalKill + EnemyKilled;

        // For EnemyKilled,
        if ((bool)_AchievementMap["EagleEye_Continue"] == false && _bEagleEye == true)
        {
            // Compares the number of enemies in this single event with the rule value.
            if (EnemyKilled >= _Rule[Achievement.GamePlayEvent_EagleEye_Continue])
            {
                _AchievementMap["EagleEye_Continue"] = true;
                _AchievementComplete(Achievement.GamePlayEvent_EagleEye_Continue);
            }
        }
        else
        {
            foreach (int rank in RankList)
            {
                // For any rank
                if (rank == _LastRank)
                {
                    // Counts consecutive kills of the same rank across events. For example, with
                    // _LastRank at 0, ranks [3,3,3] set this to 1, then 2, then 3.
                    ++_EnemyKilledWithSameRankCount;
                }
                else
                {
                    // A rank of 0 clears both streaks. The weapon step below can then raise the
                    // rank streak back to 1 if the weapon is unchanged.
                    if (rank == 0)
                    {
                        _EnemyKilledWithRankCount = 0;
                        _EnemyKilledWithSameRankCount = 0;
                    }
                    else
                    {
                        _EnemyKilledWithSameRankCount = 1;
                    }
                }
                _LastRank = rank;

                // Revolver accumulate
                if (WeaponType == XGun.Type.Revolver)
                {
                    // Counts one per enemy killed with Revolver. The equality test fires once,
                    // when the count hits the threshold exactly.
                    int Revolver_Accumulate = (int)_AchievementMap["Revolver_Accumulate"] + 1;
                    _AchievementMap["Revolver_Accumulate"] = Revolver_Accumulate;
                    if (Revolver_Accumulate == _Rule[Achievement.GamePlayEvent_Revolver_Accumulate])
                    {
                        _AchievementComplete(Achievement.GamePlayEvent_Revolver_Accumulate);
                    }
                }

                // For the weapon type
                if (WeaponType == _LastUsedWeaponType)
                {
                    ++_EnemyKilledWithRankCount;
                    ++_EnemyKilledWithWeaponCount;
                }
                else
                {
                    // A weapon change sets a running rank streak back to 1 but leaves a zero
                    // streak at 0. From a fresh start, kills with one weapon give rank streak 0,
                    // 1, 2… while the weapon streak goes 1, 2, 3…
                    _EnemyKilledWithRankCount = _EnemyKilledWithRankCount == 0 ? 0 : 1;
                    _EnemyKilledWithWeaponCount = 1;
                }
                _LastUsedWeaponType = WeaponType;

                // Similar results below are intended.

                if ((bool)_AchievementMap["AnyRank_WithSameWeapon_Continue"] == false &&
                    _EnemyKilledWithRankCount == _Rule[Achievement.GamePlayEvent_AnyRank_WithSameWeapon_Continue])
                {
                    _AchievementMap["AnyRank_WithSameWeapon_Continue"] = true;
                    _AchievementComplete(Achievement.GamePlayEvent_AnyRank_WithSameWeapon_Continue);
                }

                // Only a current rank of 3 is checked. Both levels use >=, so one kill can
                // complete both when the streak reaches both rule values.
                if (_LastRank == 3)
                {
                    if ((bool)_AchievementMap["Rank3_Lv1_Continue"] == false &&
                        _EnemyKilledWithSameRankCount >= _Rule[Achievement.GamePlayEvent_Rank3_Lv1_Continue])
                    {
                        _AchievementMap["Rank3_Lv1_Continue"] = true;
                        _AchievementComplete(Achievement.GamePlayEvent_Rank3_Lv1_Continue);
                    }

                    if ((bool)_AchievementMap["Rank3_Lv2_Continue"] == false &&
                        _EnemyKilledWithSameRankCount >= _Rule[Achievement.GamePlayEvent_Rank3_Lv2_Continue])
                    {
                        _AchievementMap["Rank3_Lv2_Continue"] = true;
                        _AchievementComplete(Achievement.GamePlayEvent_Rank3_Lv2_Continue);
                    }
                }

                string name = null;
                System.Nullable<Achievement> targetAchievement = default(System.Nullable<Achievement>);
                // Revolver and any other unlisted type leave name null, so the weapon-streak check
                // below is skipped for them.
                switch (WeaponType)
                {
                    case XGun.Type.Shotgun:
                        name = "Shotgun_Continue";
                        targetAchievement = Achievement.GamePlayEvent_Shotgun_Continue;
                        break;
                    case XGun.Type.Rifle:
                        name = "Rifle_Continue";
                        targetAchievement = Achievement.GamePlayEvent_Rifle_Continue;
                        break;
                    case XGun.Type.SniperRifle:
                        name = "SniperRifle_Continue";
                        targetAchievement = Achievement.GamePlayEvent_SniperRifle_Continue;
                        break;
                    case XGun.Type.MachineGun:
                        name = "MachineGun_Continue";
                        targetAchievement = Achievement.GamePlayEvent_MachineGun_Continue;
                        break;
                }
                // The null test on name short-circuits before targetAchievement.Value is read,
                // since reading Value on a null nullable would throw.
                if (name != null &&
                    _EnemyKilledWithWeaponCount == _Rule[targetAchievement.Value] &&
                    (bool)_AchievementMap[name] == false)
                {
                    _AchievementMap[name] = true;
                    _AchievementComplete(targetAchievement.Value);
                }
            }
        }

        // Clearing the flag here means an eagle-eye use only counts toward the kill event that
        // directly follows it.
        _bEagleEye = false;
    }
}
