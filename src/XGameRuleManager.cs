/*
 * Runs one play session of the game as a scene singleton. It builds rounds from prefab levels
 * chosen by a running difficulty index, ramps the player's speed with coroutines, and turns each
 * answered question's rank into coins, proficiency and puzzle experience. It also drives ranking
 * sounds, combos, gifts and fog transitions. Awake caches the GUI, terrain, audio and player;
 * Start loads the word table, subscribes to store events, equips the player, prepares the first
 * round and starts one puzzle poll per puzzle type. Play is normally reached through
 * PlayWithCutScene and its end callback, while Pause, Stop, Continue and Reset move the session
 * between states guarded by _m_isPlaying.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class XGameRuleManager : MonoBehaviour
{
    /// <summary>
    /// Backing field of the singleton; Awake sets it to the running component and the instance
    /// getter fills it lazily.
    /// </summary>
    static XGameRuleManager _m_instance = null;

    /// <summary>
    /// Time scale saved by Pause and restored by Play and Continue; an in-game Reset sets it back
    /// to 1.
    /// </summary>
    float _m_preTimeScale = 1;
    /// <summary>
    /// True between Play or Continue and the next Pause or Stop. Those four methods check it, so a
    /// repeated call does nothing, and OnGameRoundFinished ignores rounds that end while it is
    /// false.
    /// </summary>
    bool _m_isPlaying;
    XGameGUI _m_gui;
    XPlayer _m_player;
    XGameRound _m_curRound;
    /// <summary>
    /// Counts rounds in the current run; GenRound uses it to pick a level, and the difficulty
    /// properties and IsSwitchTerrain derive their values from it.
    /// </summary>
    int _m_difficultyIndex;
    XTerrainGenerate _m_terrainGenerate;
    /// <summary>
    /// Base speed target: Start and Reset copy it into _m_toSpeed, which Play and Continue then
    /// assign to the player directly without a ramp.
    /// </summary>
    [Header("The rule of speed up when player enter in to the passage")]
    public float m_speed_mile_per_30sec = 1;
    XAudio _m_bgmAudio;
    XAudio _m_rankingAudio;
    /// <summary>
    /// Effect prefabs indexed by the integer value of XQuestion.Rank in ShowRankSFX, so their order
    /// must follow that enum.
    /// </summary>
    [Header("Ranking effect on body")]
    public XSFX[] m_rankSFXs;
    [HideInInspector]
    public float m_rankRefTime = 0.65f;
    /// <summary>
    /// Timing thresholds for ProcessRanking, checked from the top down: a time in (m_rankSsec, 1]
    /// is S, (m_rankAsec, m_rankSsec] is A, (m_rankBsec, m_rankAsec] is B, and anything else,
    /// including values above 1, is D.
    /// </summary>
    [HideInInspector]
    public float m_rankSsec = 0.8f;
    [HideInInspector]
    public float m_rankAsec = 0.6f;
    [HideInInspector]
    public float m_rankBsec = 0.4f;
    /// <summary>
    /// Score and coin totals of the current run. Both setters raise their change event after
    /// storing, so a listener reads the new value. They raise it on every assignment, including the
    /// zeroing in Reset.
    /// </summary>
    [Serializable]
    public class XResult
    {
        float _m_score;
        public float score
        {
            get
            {
                return _m_score;
            }
            set
            {
                _m_score = value;
                // The null check covers the case where no listener has subscribed yet.
                if (OnScoreChange != null)
                    OnScoreChange(_m_score);
            }
        }

        int _m_earnCoin;
        public int earnCoin
        {
            get
            {
                return _m_earnCoin;
            }
            set
            {
                _m_earnCoin = value;
                if (OnEarnCoinChange != null)
                    OnEarnCoinChange(_m_earnCoin);
            }
        }

        //case typing speed
        float _m_typingSpeed;
        /// <summary>
        /// The three typing counters grow only through SetTypingSpeed and are zeroed only by Reset.
        /// </summary>
        int _m_typedCharsCount;
        int _m_totalCharCount;
        public delegate void OnScoreChangeDel(float val);
        public event OnScoreChangeDel OnScoreChange;
        public delegate void OnEarnCoinChangeDel(int val);
        public event OnEarnCoinChangeDel OnEarnCoinChange;

        /// <summary>
        /// Adds to the running totals rather than replacing them, so repeated calls accumulate
        /// across the whole run.
        /// </summary>
        public void SetTypingSpeed(float sec, int typedChars, int chars)
        {
            _m_typingSpeed += sec;
            _m_typedCharsCount += typedChars;
            _m_totalCharCount += chars;
        }
        /// <summary>
        /// Score and coins go through their properties, so both change events fire with 0; the
        /// typing counters are cleared silently.
        /// </summary>
        public void Reset()
        {
            score = 0;
            earnCoin = 0;
            _m_typingSpeed = 0;
            _m_typedCharsCount = 0;
            _m_totalCharCount = 0;
        }
    }
    public XResult m_result = new XResult();

    //scene object
    public Camera m_gameCam;
    /// <summary>
    /// Filled by Init in Start, with the selected level's table or, in standalone mode, the Default
    /// table.
    /// </summary>
    XWordsFile _m_WordsFile = new XWordsFile();

    //cut scene
    public XCutScene m_cutScene;

    //enemy spwan point
    public Transform[] m_entryPoints;
    public Transform m_entryPointF;
    public Transform m_entryPointB;

    /// <summary>
    /// Chance rolls for treasure and the mapping from a treasure type to its unit prefab.
    /// </summary>
    [Serializable]
    public class XTreasureUnitSet
    {
        public XUnit m_GoldChecken;
        public XUnit m_CheckPoint;
        public XUnit m_cureBox;
        public XUnit m_ammoBox;

        /// <summary>
        /// Both chances act as percentage cuts. Random.Range(1, 101) yields 1 to 100 and the test
        /// is strictly less than, so the default 60 passes for rolls 1 to 59 (59 of 100) and 15
        /// passes for 14 of 100.
        /// </summary>
        [HideInInspector]
        public int m_showTreasureAtRoundBegin = 60;
        [HideInInspector]
        public int m_showTreasureInRound = 15;
        public bool IsShowTreasureAtRoundBegin()
        {
            int randNum = UnityEngine.Random.Range(1, 101);
            if (randNum < m_showTreasureAtRoundBegin)
            {
                return true;
            }
            return false;
        }
        public bool IsShowTreasureInRound()
        {
            int randNum = UnityEngine.Random.Range(1, 101);
            if (randNum < m_showTreasureInRound)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Splits the roll into two halves. Rolls 1 to 49 give Health only when the player has 30
        /// HP or less, and rolls 50 to 100 give ammo only when the player holds fewer than 6 clips
        /// in total. Every other outcome is Money. The player is read through the singleton, so a
        /// live manager with a player is needed.
        /// </summary>
        public XTreasureUnit.TreasureType GetRandomTreasure()
        {
            int randNum = UnityEngine.Random.Range(1, 101);
            if (randNum < 50)
            {
                if (XGameRuleManager.instance.player.hp <= 30)
                {
                    return XTreasureUnit.TreasureType.Health;
                }
            }
            else
            {
                if (XGameRuleManager.instance.player.GetTotalClip() < 6)
                {
                    return XTreasureUnit.TreasureType.Ammon;
                }
            }
            return XTreasureUnit.TreasureType.Money;
        }
        /// <summary>
        /// Returns null for any other type; m_CheckPoint is not reachable through this mapping.
        /// </summary>
        public XUnit GetTreasure(XTreasureUnit.TreasureType type)
        {
            switch (type)
            {
                case XTreasureUnit.TreasureType.Ammon:
                    return m_ammoBox;
                case XTreasureUnit.TreasureType.Health:
                    return m_cureBox;
                case XTreasureUnit.TreasureType.Money:
                    return m_GoldChecken;
            }
            return null;
        }
    }
    public XTreasureUnitSet m_treasureUnitSet = new XTreasureUnitSet();

    //For Puzzle Achievement
    [Serializable]
    public class XPuzzleAchieveDataSet
    {
        /// <summary>
        /// Per-puzzle tuning: GenPuzzleUnit polls with it and isGenPuzzleUnit consumes its flag.
        /// </summary>
        [Serializable]
        public class AchieveData
        {
            public string m_name = string.Empty;
            /// <summary>
            /// Seconds between polls in GenPuzzleUnit; the wait runs on scaled time, so polling
            /// halts while the game is paused.
            /// </summary>
            public float m_checkingTime = 10.0f;
            /// <summary>
            /// Percent chance per poll, compared against Random.Range(0, 100), which yields 0 to
            /// 99. The default 30 sets the flag on 30 of 100 rolls.
            /// </summary>
            public float m_probability = 30.0f;
            public XUnit m_unit;

            /// <summary>
            /// Set by a successful poll and cleared when isGenPuzzleUnit hands it out, so each
            /// success is reported once.
            /// </summary>
            private bool m_gen;
            public bool isGen
            {
                get { return m_gen; }
                set { m_gen = value; }
            }
        }
        /// <summary>
        /// One entry per PuzzleType value, indexed by (int)type in every lookup, so the enum values
        /// must run from 0 without gaps.
        /// </summary>
        public AchieveData[] m_AchieveData = new AchieveData[Enum.GetValues(typeof(XPuzzleAchievement.PuzzleType)).Length];
    }
    public XPuzzleAchieveDataSet m_puzzleAchieveDataSet = new XPuzzleAchieveDataSet();

    /// <summary>
    /// A group of round prefabs; GenRound picks a group from the difficulty index and then a round
    /// inside it.
    /// </summary>
    [Serializable]
    public class XRoundLevel
    {
        [Serializable]
        public class XRoundData
        {
            public XGameRound m_round;
            [HideInInspector]
            public float m_probabilit = 1.0f;
        }
        public XRoundData[] m_roundData;
        public string m_name = string.Empty;
    }
    /// <summary>
    /// Number of difficulty steps spent on each round level. GenRound divides by it, and
    /// IsSwitchTerrain and isSwitchDifficultToHighLevel compare with it, so it must stay above 0.
    /// </summary>
    [HideInInspector]
    public int m_switchTerrainFactor = 4;
    public XRoundLevel[] m_roundLevel;
    /// <summary>
    /// Prefab used by GenToturialRound in Start; when it is not set, Start falls back to GenRound.
    /// </summary>
    public XGameToturialRound m_toturialRound;

    //For Combo gift
    [Serializable]
    public class XComboGiftData
    {
        /// <summary>
        /// GetGift returns the chosen member as an int, so the member order is part of its result.
        /// </summary>
        public enum ComboGift
        {
            Coins50,
            Coins75,
            Coins100,
            Coins125,
            Coins150,
            Coins250,
            SlowDown,
            Grenade,
        }

        /// <summary>
        /// Last rolled gift. GetGift writes it and OnAnimSlotBarFinishedCallback applies it, so
        /// GetGift must run first.
        /// </summary>
        ComboGift _m_gift;

        /// <summary>
        /// Weights laid end to end as cumulative bands, tested against a roll of 1 to 100. With the
        /// defaults the bands are Coins50 for 1 to 19, Coins75 for 20 to 39, Coins100 for 40 to 59,
        /// Coins125 for 60 to 84, Coins150 for 85 to 94, Coins250 for 95 to 99 and SlowDown for
        /// 100. A roll past the SlowDown band gives Grenade.
        /// </summary>
        [HideInInspector]
        public float m_50Coins = 20.0f;
        [HideInInspector]
        public float m_75Coins = 20.0f;
        [HideInInspector]
        public float m_100Coins = 20.0f;
        [HideInInspector]
        public float m_125Coins = 25.0f;
        [HideInInspector]
        public float m_150Coins = 10.0f;
        [HideInInspector]
        public float m_250Coins = 5.0f;
        [HideInInspector]
        public float m_SlowDown = 10.0f;
        [HideInInspector]
        public float m_Grenade = 10.0f;

        /// <summary>
        /// Rolls and stores the gift and reports it to statistics before returning; the reward
        /// itself is granted later by OnAnimSlotBarFinishedCallback. For example, a roll of 37 is
        /// at least 20 and below 40, so the gift is Coins75.
        /// </summary>
        public int GetGift()
        {
            int randNum = UnityEngine.Random.Range(1, 101);
            if (randNum >= 0 && randNum < m_50Coins)
            {
                _m_gift = ComboGift.Coins50;
            }
            else if (randNum >= m_50Coins && randNum < m_75Coins + m_50Coins)
            {
                _m_gift = ComboGift.Coins75;
            }
            else if (randNum >= m_75Coins + m_50Coins && randNum < m_75Coins + m_50Coins + m_100Coins)
            {
                _m_gift = ComboGift.Coins100;
            }
            else if (randNum >= m_75Coins + m_50Coins + m_100Coins && randNum < m_75Coins + m_50Coins + m_100Coins + m_125Coins)
            {
                _m_gift = ComboGift.Coins125;
            }
            else if (randNum >= m_75Coins + m_50Coins + m_100Coins + m_125Coins && randNum < m_75Coins + m_50Coins + m_100Coins + m_125Coins + m_150Coins)
            {
                _m_gift = ComboGift.Coins150;
            }
            else if (randNum >= m_75Coins + m_50Coins + m_100Coins + m_125Coins + m_150Coins && randNum < m_75Coins + m_50Coins + m_100Coins + m_125Coins + m_150Coins + m_250Coins)
            {
                _m_gift = ComboGift.Coins250;
            }
            else if (randNum >= m_75Coins + m_50Coins + m_100Coins + m_125Coins + m_150Coins + m_250Coins && randNum < m_75Coins + m_50Coins + m_100Coins + m_125Coins + m_150Coins + m_250Coins + m_SlowDown)
            {
                _m_gift = ComboGift.SlowDown;
            }
            else
            {
                _m_gift = ComboGift.Grenade;
            }

            XMain.instance.statistics.StatGiftSlotBar(_m_gift);

            return (int)_m_gift;
        }

        /// <summary>
        /// Applies the stored gift. Coin gifts add to the run's coins through the earnCoin setter,
        /// SlowDown sets the carriage's horsePower to 1, and Grenade adds one to the shared grenade
        /// count.
        /// </summary>
        public void OnAnimSlotBarFinishedCallback()
        {
            switch (_m_gift)
            {
                case XComboGiftData.ComboGift.Coins50:
                    XGameRuleManager.instance.result.earnCoin += 50;
                    break;
                case XComboGiftData.ComboGift.Coins75:
                    XGameRuleManager.instance.result.earnCoin += 75;
                    break;
                case XComboGiftData.ComboGift.Coins100:
                    XGameRuleManager.instance.result.earnCoin += 100;
                    break;
                case XComboGiftData.ComboGift.Coins125:
                    XGameRuleManager.instance.result.earnCoin += 125;
                    break;
                case XComboGiftData.ComboGift.Coins150:
                    XGameRuleManager.instance.result.earnCoin += 150;
                    break;
                case XComboGiftData.ComboGift.Coins250:
                    XGameRuleManager.instance.result.earnCoin += 250;
                    break;
                case XComboGiftData.ComboGift.SlowDown:
                    XGameRuleManager.instance.gui.carriage.horsePower = 1.0f;
                    break;
                case XComboGiftData.ComboGift.Grenade:
                    XMain.instance.commonData.grenade++;
                    break;
            }
        }
    };
    public XComboGiftData m_comboGiftData = new XComboGiftData();


    public AudioClip m_treasureSound = null;

    public AudioClip m_speedUpHorse = null;
    public AudioClip m_speedUpSound = null;
    /// <summary>
    /// How long SpeedUpPlayerMoment holds the raised speed before ramping back.
    /// </summary>
    float _m_speedUpMomentTime = 0.0f;
    /// <summary>
    /// Set while a SpeedUp ramp runs and cleared at its end or by Stop and Reset. While it is set,
    /// both SpeedUp and SpeedUpMoment return without doing anything.
    /// </summary>
    bool _m_isInSpeedUp = false;
    /// <summary>
    /// Remembered from SpeedUp so the ramp's end sound plays only for a ramp that asked for the
    /// horse sound.
    /// </summary>
    bool _m_isPlayHorseSound = false;

    /// <summary>
    /// Clip indices that PlayRankingSoundReMix passes to the ranking audio in order, wrapping to
    /// the start after the last one.
    /// </summary>
    int[] _m_notation = new int[]
    {
        0, 1, 2, 0, 0, 1, 2, 0, 2, 3, 4, 2, 3, 4, 4,
        5, 4, 3, 2, 0, 4, 5, 4, 3, 2, 0, 0, 8, 0, 0, 8, 0
    };
    /// <summary>
    /// Shared by both ranking sound paths. In Normal rounds it steps up to the ranking clip count
    /// minus 3 and stays there; in other modes it indexes _m_notation.
    /// </summary>
    int _m_rankingSoundIndex;
    /// <summary>
    /// Counts rankings made at the top sound index; PlayRankingSound compares it with the combo
    /// threshold.
    /// </summary>
    int _m_comboCount;
    /// <summary>
    /// Grows by one each time a combo completes, which raises the next threshold; Reset sets it
    /// back to 1.
    /// </summary>
    int _m_comboCondition = 1;

    /// <summary>
    /// Mode applied to enemies through globalQMode; Org means none is applied.
    /// </summary>
    XQuestion.Mode _m_globalQMode;

    /// <summary>
    /// Fog settings stored by BringFogInOrOut and read by StartBringFogInOrOut while it runs.
    /// </summary>
    bool _m_fadeOutSoundVolume;
    AudioClip _m_soundForBringInFog;
    Color _m_fogBringInColor = Color.black;

    //Start speed up player used this
    float _m_fromSpeed = 1.0f;
    /// <summary>
    /// Lerp endpoints shared by SpeedUpPlayer and SpeedUpPlayerMoment. _m_toSpeed is also the speed
    /// Play and Continue assign directly, which is why SpeedUp cancels a running moment and
    /// SpeedUpMoment refuses to start during a SpeedUp ramp.
    /// </summary>
    float _m_toSpeed = 1.0f;
    /// <summary>
    /// Multiplier of the current speed moment. It is set by SpeedUpMoment and put back to 1 when
    /// the moment ends, by SpeedUp or by Reset; enemySlowDown reports whether it is above 1.
    /// </summary>
    float _m_speedUpMoment = 1.0f;

    /// <summary>
    /// Set back to 1 by each Reset.
    /// </summary>
    int _m_reviveNum = 1;

    /// <summary>
    /// Lazy lookup. A component already in the scene has Awake called on it here, so its cached
    /// references are filled before first use. With none in the scene, a new GameObject carrying
    /// the component is created.
    /// </summary>
    public static XGameRuleManager instance
    {
        get
        {
            if (_m_instance == null)
            {
                XGameRuleManager existing = FindObjectOfType(typeof(XGameRuleManager)) as XGameRuleManager;
                if (existing != null)
                {
                    existing.Awake();
                    _m_instance = existing;
                }
                else
                {
                    GameObject gameRule = new GameObject("XGameRuleManager");
                    _m_instance = gameRule.AddComponent(typeof(XGameRuleManager)) as XGameRuleManager;
                }
            }
            return _m_instance;
        }
    }

    /// <summary>
    /// Returns the stored instance without searching or creating, so it is null until Awake or the
    /// instance getter has run.
    /// </summary>
    public static XGameRuleManager instanceRef
    {
        get
        {
            return _m_instance;
        }
    }

    public int reviveNum
    {
        get
        {
            return _m_reviveNum;
        }
        set
        {
            _m_reviveNum = value;
        }
    }

    public XGameRound curRound
    {
        get
        {
            return _m_curRound;
        }
        set
        {
            _m_curRound = value;
        }
    }
    public int difficulyIndex
    {
        get
        {
            return _m_difficultyIndex;
        }
    }

    /// <summary>
    /// Extra vocabulary length from the difficulty index d: d*d is an integer product, then
    /// /80*1.5-1, rounded up and kept between 0 and 4. For example, d=7 gives about -0.08, so 0;
    /// d=8 gives 0.2, so 1; d=14 gives 2.675, so 3; from d=15 (3.22) on it is 4.
    /// </summary>
    public int difficulyVocAdditiveLength
    {
        get
        {
            float addLength = _m_difficultyIndex * _m_difficultyIndex / 80.0f * 1.5f - 1.0f;
            addLength = Mathf.Max(0, Mathf.Ceil(addLength));
            addLength = Mathf.Min(4, addLength);//max is 4
            return (int)addLength;
        }
    }
    /// <summary>
    /// Treasure count from d: the factor 2d/(15+d) is clamped to [0.25, 1], multiplied by 50 and
    /// truncated. d=0 gives the floor 0.25, so 12; d=5 gives 0.5, so 25; from d=15 on the factor is
    /// 1, so 50.
    /// </summary>
    public int difficulyTreasureCount
    {
        get
        {
            float factor = Mathf.Max(0.25f, Mathf.Min(1.0f, 2.0f * _m_difficultyIndex / (15.0f + _m_difficultyIndex)));

            float count = factor * 50;

            return (int)count;
        }
    }
    /// <summary>
    /// True once the index exceeds m_switchTerrainFactor times the level count, the same boundary
    /// past which GenRound draws levels at random. With the default factor 4 and five levels, it is
    /// true from index 21.
    /// </summary>
    public bool isSwitchDifficultToHighLevel
    {
        get
        {
            if (_m_difficultyIndex <= m_switchTerrainFactor * m_roundLevel.Length)
            {
                return false;
            }
            return true;
        }
    }
    public bool isPlaying
    {
        get
        {
            return _m_isPlaying;
        }
    }
    public Camera gameCamera
    {
        get
        {
            return m_gameCam;
        }
    }
    public XWordsFile worldFile
    {
        get
        {
            return _m_WordsFile;
        }
    }
    public XResult result
    {
        get
        {
            return m_result;
        }
    }
    public XAudio soundBGM
    {
        get
        {
            return _m_bgmAudio;
        }
    }
    /// <summary>
    /// The question mode the held gun puts on every enemy; Org (the default) is none. Setting a
    /// mode pushes it on each enemy, setting Org pops it again.
    /// </summary>
    public XQuestion.Mode globalQMode
    {
        get
        {
            return _m_globalQMode;
        }
        set
        {
            // The old mode is kept because setting Org pops the mode being replaced.
            XQuestion.Mode old = _m_globalQMode;
            _m_globalQMode = value;
            // Tagged enemies are found afresh on each set, and each one's XUnit is used without a
            // null check, so every object tagged Enemy must carry one.
            GameObject[] enemyArr = GameObject.FindGameObjectsWithTag("Enemy");
            foreach (GameObject item in enemyArr)
            {
                XUnit unit = item.GetComponent<XUnit>();

                if (_m_globalQMode != XQuestion.Mode.Org)
                {
                    unit.PushQuestionMode(_m_globalQMode);
                }
                else
                {
                    unit.PopQuestionMode(old);
                }
            }
        }
    }

    public XGameGUI gui
    {
        get
        {
            return _m_gui;
        }
    }
    public XPlayer player
    {
        get
        {
            return _m_player;
        }
    }
    public XTerrainGenerate terrainGenerate
    {
        get
        {
            return _m_terrainGenerate;
        }
    }

    public void PlayWithCutScene()
    {
        if (m_cutScene != null)
        {
            // The cut scene calls CutSceneTheEndCallback when it ends, and that callback calls
            // Play. Without a cut scene Play runs at once, and the callback's best-score display,
            // revolver switch and head animation do not happen.
            m_cutScene.Play(CutSceneTheEndCallback);
        }
        else
        {
            Play();
        }
    }

    public void StopCutScene()
    {
        if (m_cutScene != null)
        {
            m_cutScene.Stop();
        }
    }

    public void BackToLobby()
    {
        // Only raises a paused or slowed time scale; XMain's start page is set before the scene
        // change.
        if (Time.timeScale < 1.0f)
        {
            Time.timeScale = 1.0f;
        }
        XMain.instance.m_startPage = 2;
        XMain.instance.ChangeToLobbyScene();
    }

    //Style
    public float enemySlowDown
    {
        // Returns -1 while the moment multiplier is above 1, otherwise 1.
        get
        {
            if (_m_speedUpMoment > 1.0f)
            {
                return -1.0f;
            }
            return 1.0f;
        }
    }

    //Game Rule Functions
    public void Play()
    {
        // The guard keeps a second call from restarting the round. Speed jumps straight to
        // _m_toSpeed and the time scale saved by Pause comes back; with no round, only the flag,
        // music and time scale change.
        if (!_m_isPlaying)
        {
            if (curRound != null)
            {
                player.speed = _m_toSpeed;
                curRound.Play();
            }
            _m_isPlaying = true;
            soundBGM.Play();
            Time.timeScale = _m_preTimeScale;
        }
    }
    public void Stop()
    {
        if (_m_isPlaying)
        {
            // Also ends the puzzle polls and any fog transition; Continue and Reset start the
            // polls again.
            StopAllCoroutines();
            // A speed ramp stopped here never clears its own flag.
            _m_isInSpeedUp = false;
            _m_isPlaying = false;
            // The result window's completion callback stops and destroys the current round, so the
            // round lives until the window has shown.
            gui.resultWindow.Show(true, OnResultWindwBringInCompleteCallback);
        }
    }

    public void Continue()
    {
        if (!_m_isPlaying)
        {
            if (curRound != null)
            {
                player.speed = _m_toSpeed;
                curRound.Play();
            }
            _m_isPlaying = true;
            soundBGM.Play();
            Time.timeScale = _m_preTimeScale;
            // Beyond what Play does, a revived run gets a 1.5x burst for 1.75 s: with a base speed
            // of 2, the player ramps to 3, holds, then returns to 2.
            player.Continue();

            instance.SpeedUpMoment(1.5f, 1.75f);

            instance.gui.carriage.horsePower = 1;

            for (int i = 0; i < Enum.GetValues(typeof(XPuzzleAchievement.PuzzleType)).Length; ++i )
            {
                // Starts one poll per puzzle type again after Stop ended them.
                StartCoroutine("GenPuzzleUnit", (XPuzzleAchievement.PuzzleType)i);
            }
        }
    }

    public void Pause(bool showPauseWindow)
    {
        if (_m_isPlaying)
        {
            _m_isPlaying = false;
            if (showPauseWindow)
            {
                gui.pauseWindow.show = true;
            }
            // Saving the current scale keeps a slow-motion value across the pause. Scale 0 also
            // halts every WaitForSeconds coroutine here, since those wait on scaled time.
            _m_preTimeScale = Time.timeScale;
            Time.timeScale = 0;
        }
    }
    public void Reset(bool isInGameReset)
    {
        // Stops every coroutine, including speed ramps and puzzle polls, before the polls are
        // restarted just below; a stopped ramp never clears its own flag.
        StopAllCoroutines();
        _m_isInSpeedUp = false;

        //Bring Fog In or Out
        if (RenderSettings.fog)
        {
            // Fog is switched off at once, not faded.
            RenderSettings.fog = false;
        }

        reviveNum = 1;

        for ( int i = 0 ; i < Enum.GetValues(typeof(XPuzzleAchievement.PuzzleType)).Length ; ++i )
        {
            StartCoroutine("GenPuzzleUnit", (XPuzzleAchievement.PuzzleType)i);
        }

        // An in-game reset also stops and discards the running round, sets the player's speed to
        // 0, and sets both the live and the saved time scale to 1.
        if (isInGameReset)
        {
            if (curRound != null)
            {
                curRound.Stop();
                Destroy(curRound.gameObject);
                curRound = null;
            }
            player.speed = 0;
            Time.timeScale = _m_preTimeScale = 1;
        }

        // The stopped moment coroutine can no longer restore the multiplier, so it is lowered here
        // and enemySlowDown reports 1 again.
        if (_m_speedUpMoment > 1.0f)
        {
            _m_speedUpMoment = 1.0f;
        }
        player.Reset();//reset player status
        result.Reset();
        terrainGenerate.Reset();
        gui.aside.Stop();
        _m_comboCondition = 1;
        ResetRankingSound();
        // Any special keyboard mode left from the previous run is dropped before the new one
        // starts.
        if (gui.keyboard.mode != XKeyboard.Mode.Normal)
        {
            gui.keyboard.SetMode(XKeyboard.Mode.Normal, string.Empty);
        }

        XMain.instance.commonData.achievementSystem.NewRound();

        //NEW GAME
        if (curRound != null)
        {
            Destroy(curRound.gameObject);
        }
        _m_toSpeed = m_speed_mile_per_30sec;
        _m_difficultyIndex = 0;
        // GenRound(0) computes the level as (0-1)/factor = -0.25, truncated to 0, and the round as
        // max(0,-1) mod count = 0, so the run restarts on the first round of level 0. The index
        // then moves to 1.
        curRound = GenRound(_m_difficultyIndex);
        _m_difficultyIndex++;

        terrainGenerate.SwitchTerrain(XTerrainGroup.Type.DESERT, false);
        //Enter game else
        instance.gui.carriage.horsePower = 1;
        gui.keyboard.hideAllTxt = false;

        // Stopping first lets a cut scene already in progress start over.
        StopCutScene();
        PlayWithCutScene();
    }
    /// <summary>
    /// Applies a rank decided elsewhere instead of one computed from timing. Units carrying
    /// XTreasureUnit earn coins and effects but no puzzle experience.
    /// </summary>
    public void ForceRanking(XQuestion.Rank rank, XUnit unit)
    {
        Ranking(rank);
        // Kept on the question, where the kill's achievement event reads it.
        unit.GetComponentInChildren<XQuestion>().rank = rank;
        ShowRankSFX(rank, unit);
        //store result
        XTreasureUnit treasureUnit = unit.GetComponent<XTreasureUnit>();
        if (treasureUnit == null)
        {
            if (unit.qString != string.Empty)
                SetExpToPuzzleAchievement(rank, unit.qString[0]);
        }
    }
    /// <summary>
    /// An EagleEye weapon gives RankX whatever the time. With the default thresholds, 0.9 gives S,
    /// 0.7 gives A, 0.5 gives B, and 0.3 or 1.2 give D; RankC and RankNO are never produced here.
    /// </summary>
    public void ProcessRanking(float perTime, XUnit unit)
    {
        XQuestion.Rank rank = XQuestion.Rank.RankNO;
        //X
        if (player.curWeapon.type == XGun.Type.EagleEye)
        {
            rank = XQuestion.Rank.RankX;
        }
        else if (perTime <= 1f && perTime > m_rankSsec)
        {
            rank = XQuestion.Rank.RankS;
        }
        else if (perTime <= m_rankSsec && perTime > m_rankAsec)
        {
            rank = XQuestion.Rank.RankA;
        }
        else if (perTime <= m_rankAsec && perTime > m_rankBsec)
        {
            rank = XQuestion.Rank.RankB;
        }
        else
        {
            rank = XQuestion.Rank.RankD;
        }
        Ranking(rank);
        // Kept on the question, where the kill's achievement event reads it.
        unit.GetComponentInChildren<XQuestion>().rank = rank;
        ShowRankSFX(rank, unit);
        //store result
        if (unit.qString != string.Empty)
            SetExpToPuzzleAchievement(rank, unit.qString[0]);
    }

    /// <summary>
    /// Base experience by rank is 15, 10, 5 and 1 for X, S, A and B; C, D and RankNO give 0. The
    /// base is then multiplied by the selected level's bonus for the letter group of the question's
    /// first character. For example, RankS on 'e' gives 10 times the E-to-H bonus.
    /// </summary>
    void SetExpToPuzzleAchievement(XQuestion.Rank rank, char c)
    {
        float gainExp = 0;
        switch (rank)
        {
            case XQuestion.Rank.RankX:
                {
                    gainExp += 15;
                }
                break;
            case XQuestion.Rank.RankS:
                {
                    gainExp += 10;
                }
                break;
            case XQuestion.Rank.RankA:
                {
                    gainExp += 5;
                }
                break;
            case XQuestion.Rank.RankB:
                {
                    ++gainExp;
                }
                break;
            case XQuestion.Rank.RankC:
                {
                    gainExp += gainExp;
                }
                break;
            default:
                break;
        }

        //Proficiency
        if (XMain.instance.selectedLevel != null)
        {
            // Upper-casing only picks the letter group; PushExp still receives the original
            // character. Characters outside A to Z match no case and keep the base value.
            char up = c.ToString().ToUpper()[0];
            switch (up)
            {
                case 'A':
                case 'B':
                case 'C':
                case 'D':
                    {
                        gainExp *= XMain.instance.selectedLevel.m_AtoDBonusVal;
                    }
                    break;
                case 'E':
                case 'F':
                case 'G':
                case 'H':
                    {
                        gainExp *= XMain.instance.selectedLevel.m_EtoHBonusVal;
                    }
                    break;
                case 'I':
                case 'J':
                case 'K':
                case 'L':
                    {
                        gainExp *= XMain.instance.selectedLevel.m_ItoLBonusVal;
                    }
                    break;
                case 'M':
                case 'N':
                case 'O':
                case 'P':
                    {
                        gainExp *= XMain.instance.selectedLevel.m_MtoPBonusVal;
                    }
                    break;
                case 'Q':
                case 'R':
                case 'S':
                case 'T':
                    {
                        gainExp *= XMain.instance.selectedLevel.m_QtoTBonusVal;
                    }
                    break;
                case 'U':
                case 'V':
                case 'W':
                case 'X':
                case 'Y':
                case 'Z':
                    {
                        gainExp *= XMain.instance.selectedLevel.m_UtoZBonusVal;
                    }
                    break;
            }
        }
        // Without a puzzle achievement object, the computed experience is dropped.
        if (XMain.instance.commonData.puzzleAchieve != null)
        {
            XMain.instance.commonData.puzzleAchieve.PushExp(c, gainExp);
        }
    }

    /// <summary>
    /// Also clears the combo display.
    /// </summary>
    public void ResetRankingSound()
    {
        _m_rankingSoundIndex = 0;
        _m_comboCount = 0;
        instance.gui.comboCount.Clear();
    }
    /// <summary>
    /// True at every multiple of the factor, including 0: with the default 4, at 0, 4, 8 and so on.
    /// </summary>
    public bool IsSwitchTerrain()
    {
        if (_m_difficultyIndex % m_switchTerrainFactor == 0)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// The slot bar calls GenGiftCallback to choose and equip the gun.
    /// </summary>
    public void GenGift()
    {
        gui.gunSlotBar.ShowSlot(GenGiftCallback);
    }

    /// <summary>
    /// Works on the player passed in, not the cached one, and reapplies each stored gun's clip and
    /// level.
    /// </summary>
    public void ReflashPlayerWeapon(XPlayer player)
    {
        //Player
        XGunData[] dataArr = XMain.instance.commonData.GetGunArray();
        foreach (XGunData data in dataArr)
        {
            player.ReflashWeapon(data.m_type, data.m_clip, data.m_level);
        }
    }

    /// <summary>
    /// Ignored while another SpeedUp ramp runs. A running moment is cancelled and its multiplier
    /// reset, and the new ramp starts from whatever speed the player has at that point.
    /// </summary>
    public void SpeedUp(float toSpeed, bool playHourseSound)
    {
        if (_m_isInSpeedUp)
            return;

        _m_fromSpeed = player.speed;
        _m_toSpeed = toSpeed;

        StopCoroutine("SpeedUpPlayerMoment");
        _m_speedUpMoment = 1.0f;

        StartCoroutine("SpeedUpPlayer");
        _m_isInSpeedUp = true;
        _m_isPlayHorseSound = playHourseSound;
        if (_m_isPlayHorseSound)
        {
            gui.speed.Show();
            if (m_speedUpHorse != null)
            {
                XMain.instance.soundEffect.PlayWithClip(m_speedUpHorse);
            }
        }
    }
    /// <summary>
    /// Returns false and does nothing during a SpeedUp ramp. Otherwise it clears the weapon's
    /// focused enemy and starts a ramp to speed times mul, a hold of sec seconds, and a ramp back.
    /// At speed 4, mul 2 and sec 2, the player goes from 4 to 8, holds for 2 s, then returns to 4.
    /// </summary>
    public bool SpeedUpMoment(float mul, float sec)
    {
        if (_m_isInSpeedUp)
            return false;

        player.curWeapon.ForceClearFocusEnemy();

        _m_speedUpMoment = mul;
        _m_speedUpMomentTime = sec;

        _m_fromSpeed = player.speed;
        _m_toSpeed = player.speed * _m_speedUpMoment;

        StartCoroutine("SpeedUpPlayerMoment");
        return true;
    }
    /// <summary>
    /// Indexes the puzzle data by the enum's integer value.
    /// </summary>
    public XUnit GetPuzzleUnit(XPuzzleAchievement.PuzzleType type)
    {
        int index = (int)type;
        return m_puzzleAchieveDataSet.m_AchieveData[index].m_unit;
    }
    /// <summary>
    /// For ZombirChickenPuzlle while it is not completed and the player has 25 HP or less, each
    /// call returns true on 20 of the 100 rolls 0 to 99, ignoring the poll flag. Completed puzzles
    /// return the poll flag and clear it; every other case returns false.
    /// </summary>
    public bool isGenPuzzleUnit(XPuzzleAchievement.PuzzleType type)
    {
        int index = (int)type;
        if ( type == XPuzzleAchievement.PuzzleType.ZombirChickenPuzlle &&
            !XPuzzleAchievement.XPuzzleAchievementData.m_AchieveCompleted[index] &&
            player.hp <= 25 )
        {
            //20% probability
            int prob = UnityEngine.Random.Range(0, 100);
            if (prob < 20)
            {
                return true;
            }
        }
        else if (XPuzzleAchievement.XPuzzleAchievementData.m_AchieveCompleted[index])
        {
            bool gen = m_puzzleAchieveDataSet.m_AchieveData[index].isGen;
            if (gen)
            {
                m_puzzleAchieveDataSet.m_AchieveData[index].isGen = false;
            }
            return gen;
        }
        return false;
    }

    /// <summary>
    /// The settings go into fields the coroutine reads, so a second call while a transition runs
    /// changes the volume fading and the closing sound the first one uses. bringOut true clears the
    /// fog; false closes it in.
    /// </summary>
    public void BringFogInOrOut(bool bringOut, Color color, bool fadeOutSoundVolume, AudioClip sound)
    {
        _m_fogBringInColor = color;
        _m_fadeOutSoundVolume = fadeOutSoundVolume;
        _m_soundForBringInFog = sound;
        StartCoroutine("StartBringFogInOrOut", bringOut);
    }
    //monobehavior
    protected void Awake()
    {
        // Awake can run twice, once from the instance getter and once from Unity, and only repeats
        // these lookups. Audio components are told apart by their m_name, BGM or Ranking, and the
        // player is found by the Player tag.
        _m_terrainGenerate = GetComponentInChildren<XTerrainGenerate>();
        _m_gui = GetComponentInChildren<XGameGUI>();
        XAudio[] audioArr = GetComponents<XAudio>();
        foreach (XAudio item in audioArr)
        {
            if (item.m_name == "BGM")
            {
                _m_bgmAudio = item;
            }
            else if (item.m_name == "Ranking")
            {
                _m_rankingAudio = item;
            }

        }
        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
        if (playerObj != null)
        {
            _m_player = playerObj.GetComponent<XPlayer>();
        }
        _m_instance = this;
    }

    /// <summary>
    /// Only standalone mode loads the Default word table and starts play here. Otherwise the
    /// selected level's table is loaded and Start does not begin play.
    /// </summary>
    protected void Start()
    {
        if (XMain.instance.m_standAlone)
        {
            worldFile.Init("Default");
        }
        else
        {
            worldFile.Init(XMain.instance.selectedLevel.m_tableName);
        }

        //For Buy Gun
        XMain.instance.commonData.store.m_onBuyGunEvent += OnBuyGunCallback;
        // Both store subscriptions are removed again in OnDestroy.
        XMain.instance.commonData.store.m_onBuyCarriageEvent += OnBuyCarriageCallback;

        XMain.instance.commonData.achievementSystem.NewRound();

        GameObject gameGUI1Cam = GameObject.FindGameObjectWithTag("GameGUI1Camera");
        if (gameGUI1Cam != null)
        {
            XMain.instance.SwitchMainGUICamera(gameGUI1Cam.GetComponent<Camera>(), XCommonData.GUI1);
        }
        // The death callback ends the session; weapons are equipped before the player's Reset so
        // the reset player holds them.
        if (_m_player != null)
        {
            //bind event
            _m_player.AddOnPlayerIsDeathDel(OnPlayerIsDeathDel);
            //Ready for enter game
            EquipPlayerWeapon(ref _m_player);
            _m_player.Reset();
        }

        //Prepare Round
        if (!XMain.instance.commonData.isTutorial)
        {
            // When isTutorial is false, the m_toturialRound prefab comes first and the difficulty
            // index stays at 0; only the GenRound path advances it.
            curRound = GenToturialRound();
            if (curRound == null)
            {
                curRound = GenRound(_m_difficultyIndex);
                ++_m_difficultyIndex;
            }
        }
        else
        {
            curRound = GenRound(_m_difficultyIndex);
            ++_m_difficultyIndex;
        }

        terrainGenerate.SwitchTerrain(XTerrainGroup.Type.DESERT, false);

        _m_toSpeed = m_speed_mile_per_30sec;
        if (XMain.instance.m_standAlone)
        {
            PlayWithCutScene();
        }

        //puzzle achievement
        for (int i = 0; i < Enum.GetValues(typeof(XPuzzleAchievement.PuzzleType)).Length; ++i)
        {
            // One endless poll per puzzle type, running until StopAllCoroutines in Stop or Reset.
            StartCoroutine("GenPuzzleUnit", (XPuzzleAchievement.PuzzleType)i);
        }
    }
    //For Puzzle Achievement
    IEnumerator GenPuzzleUnit(XPuzzleAchievement.PuzzleType type)
    {
        int index = (int)type;
        while (true)
        {
            // The wait comes before the first roll, so no puzzle can be flagged in the first
            // m_checkingTime seconds.
            yield return new WaitForSeconds(m_puzzleAchieveDataSet.m_AchieveData[index].m_checkingTime);
            // Polls roll only while the flag is clear, so an unclaimed success is kept rather than
            // rolled again.
            if (!m_puzzleAchieveDataSet.m_AchieveData[index].isGen)
            {
                int prob = UnityEngine.Random.Range(0, 100);
                float probToAppear = m_puzzleAchieveDataSet.m_AchieveData[index].m_probability;
                // Low health raises the ZombirChickenPuzlle chance to 50 percent.
                if (type == XPuzzleAchievement.PuzzleType.ZombirChickenPuzlle && player.hp <= 25)
                {
                    probToAppear = 50;
                }
                if (prob < probToAppear)
                {
                    m_puzzleAchieveDataSet.m_AchieveData[index].isGen = true;
                }
            }
        }
    }
    /// <summary>
    /// Steps t by 0.075 every 0.05 s of scaled time, about 14 steps or 0.7 s. It then snaps to the
    /// exact target, because the last lerp stops at about 0.975, and clears _m_isInSpeedUp.
    /// </summary>
    IEnumerator SpeedUpPlayer()
    {
        float deltaT = 0;
        while (deltaT < 1.0f)
        {
            player.speed = Mathf.Lerp(_m_fromSpeed, _m_toSpeed, deltaT);
            deltaT += 0.075f;
            yield return new WaitForSeconds(0.05f);
        }
        player.speed = _m_toSpeed;
        _m_isInSpeedUp = false;
        if (_m_isPlayHorseSound && m_speedUpSound != null)
        {
            XMain.instance.soundEffect.PlayWithClip(m_speedUpSound);
        }
    }
    /// <summary>
    /// Ramps up in about ten steps of 0.1, holds for _m_speedUpMomentTime, ramps back down, and
    /// finally restores the multiplier to 1. Unlike SpeedUp, it always shows the speed display and
    /// plays both clips when they are set.
    /// </summary>
    IEnumerator SpeedUpPlayerMoment()
    {
        if (m_speedUpHorse != null)
        {
            XMain.instance.soundEffect.PlayWithClip(m_speedUpHorse);
        }

        gui.speed.Show();

        float deltaT = 0;
        while (deltaT < 1.0f)
        {
            player.speed = Mathf.Lerp(_m_fromSpeed, _m_toSpeed, deltaT);
            deltaT += 0.1f;
            yield return new WaitForSeconds(0.05f);
        }
        player.speed = _m_toSpeed;
        if (m_speedUpSound != null)
        {
            XMain.instance.soundEffect.PlayWithClip(m_speedUpSound);
        }

        yield return new WaitForSeconds(_m_speedUpMomentTime);

        //restore from
        float temp = _m_toSpeed;
        _m_toSpeed = _m_fromSpeed;
        _m_fromSpeed = temp;

        deltaT = 0;
        while (deltaT < 1.0f)
        {
            player.speed = Mathf.Lerp(_m_fromSpeed, _m_toSpeed, deltaT);
            deltaT += 0.1f;
            yield return new WaitForSeconds(0.05f);
        }
        player.speed = _m_toSpeed;
        _m_speedUpMoment = 1.0f;

    }

    protected void Update()
    {
        // Pause ignores this when the session is not playing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            instance.Pause(true);
        }
    }

    protected void OnDestroy()
    {
        //Bring Fog In or Out
        if (RenderSettings.fog)
        {
            // Clears fog left on by a transition that closed the fog in or was cut short.
            RenderSettings.fog = false;
        }

        XMain.instance.commonData.store.m_onBuyGunEvent -= OnBuyGunCallback;
        XMain.instance.commonData.store.m_onBuyCarriageEvent -= OnBuyCarriageCallback;
    }
    IEnumerator StartBringFogInOrOut(bool bringOut)
    {
        // Both directions last 0.85 s counted in 0.01 steps, each followed by a 0.01 s scaled
        // wait, so the real duration also depends on frame time.
        float sec = 0.85f;
        if (!bringOut)
        {
            //fog on
            RenderSettings.fog = true;
            RenderSettings.fogMode = FogMode.Linear;
            RenderSettings.fogStartDistance = 0f;
            RenderSettings.fogEndDistance = 2500f;
            RenderSettings.fogColor = _m_fogBringInColor;
            //Fog EndDistance from 2500 to 65
            float t = 0f;
            float timeCount = 0;
            while (timeCount <= sec)
            {
                // The lerp runs before the step, so the last pass uses t close to 1 and ends near
                // 65. When fading is on, the BGM volume falls from 0.6 toward 0.
                RenderSettings.fogEndDistance = Mathf.Lerp(2500f, 65f, t);
                timeCount += 0.01f;
                t = timeCount / sec;
                if (_m_fadeOutSoundVolume)
                {
                    soundBGM.m_backgroundSourceVolume = (1.0f - t) * 0.6f;
                }
                yield return new WaitForSeconds(0.01f);
            }
            if (_m_soundForBringInFog != null)
            {
                XMain.instance.soundEffect.PlayWithClip(_m_soundForBringInFog);
            }
            // The closing sound is cleared after playing, so it plays once per call.
            _m_soundForBringInFog = null;
        }
        else
        {
            //pre on
            RenderSettings.fog = true;
            RenderSettings.fogMode = FogMode.Linear;
            RenderSettings.fogStartDistance = 0f;
            RenderSettings.fogEndDistance = 65f;
            RenderSettings.fogColor = _m_fogBringInColor;
            //Fog EndDistance from 50 to 2500
            float t = 0f;
            float timeCount = 0;
            while (timeCount <= sec)
            {
                RenderSettings.fogEndDistance = Mathf.Lerp(50f, 2500f, t);
                timeCount += 0.01f;
                t = timeCount / sec;
                if (_m_fadeOutSoundVolume)
                {
                    soundBGM.m_backgroundSourceVolume = t * 0.6f;
                }
                yield return new WaitForSeconds(0.01f);
            }
            // Fog is disabled only after the end distance has opened to about 2500.
            RenderSettings.fog = false;
        }
    }

    /// <summary>
    /// With no stored gun data, a default set of six guns is equipped at level 1; otherwise each
    /// stored gun is equipped with its clip and level. The ref parameter is only used, never
    /// reassigned.
    /// </summary>
    void EquipPlayerWeapon(ref XPlayer player)
    {
        //Player
        XGunData[] dataArr = XMain.instance.commonData.GetGunArray();
        if (dataArr.Length == 0)
        {
            player.EquipWeapon(XGun.Type.Revolver, 999, 1);
            player.EquipWeapon(XGun.Type.Shotgun, 0, 1);
            player.EquipWeapon(XGun.Type.Rifle, 0, 1);
            player.EquipWeapon(XGun.Type.SniperRifle, 0, 1);
            player.EquipWeapon(XGun.Type.MachineGun, 0, 1);
            player.EquipWeapon(XGun.Type.EagleEye, 2, 1);
        }
        else
        {
            foreach (XGunData data in dataArr)
            {
                player.EquipWeapon(data.m_type, data.m_clip, data.m_level);
            }
        }
        // Assigning the property to itself runs its setter with the current value.
        XMain.instance.commonData.grenade = XMain.instance.commonData.grenade;//equip XCommonData data
    }

    /// <summary>
    /// Returns null when no tutorial prefab is set. The instance is parented to the manager and
    /// reports its end to OnGameRoundFinished.
    /// </summary>
    XGameRound GenToturialRound()
    {
        XGameRound round = null;
        if (m_toturialRound != null)
        {
            round = Instantiate(m_toturialRound) as XGameRound;
            round.transform.parent = transform;
            round.AddOnFinishedDel(OnGameRoundFinished);
        }
        return round;
    }
    /// <summary>
    /// Up to m_switchTerrainFactor times the level count, the level is (d-1)/factor truncated
    /// toward zero and capped at the last level: with factor 4, d 0 to 4 give level 0 and 5 to 8
    /// give level 1. An empty level array or a null level gives null.
    /// </summary>
    XGameRound GenRound(int difficultyIndex)
    {
        if (m_roundLevel.Length > 0)
        {
            int index = 0;
            if (difficultyIndex <= m_switchTerrainFactor * m_roundLevel.Length)
            {
                index = (int)((difficultyIndex - 1) / (float)m_switchTerrainFactor);
                index = Mathf.Min(index, m_roundLevel.Length - 1);
            }
            else
            {
                // Beyond the boundary, the integer Random.Range draws from index 3 up to, but not
                // including, the level count.
                index = UnityEngine.Random.Range(3, m_roundLevel.Length);
            }

            if (index != 0)//not tutorial
            {
                XGameRuleManager.XRoundLevel roundLevel = m_roundLevel[index];
                if (roundLevel != null)
                {
                    // Non-zero levels pick any of their rounds at random.
                    int roundIndex = UnityEngine.Random.Range(0, roundLevel.m_roundData.Length);
                    XGameRuleManager.XRoundLevel.XRoundData data = roundLevel.m_roundData[roundIndex];

                    XGameRound round = Instantiate(data.m_round) as XGameRound;
                    round.transform.parent = transform;
                    round.AddOnFinishedDel(OnGameRoundFinished);
                    return round;
                }
            }
            else
            {
                XGameRuleManager.XRoundLevel roundLevel = m_roundLevel[index];

                if (roundLevel != null)
                {
                    // Level 0 walks its rounds in order: d 0 and 1 both give round 0, d 2 gives
                    // round 1, wrapping by the round count.
                    int roundIndex = Mathf.Max(0, difficultyIndex - 1) % roundLevel.m_roundData.Length;

                    XGameRuleManager.XRoundLevel.XRoundData data = roundLevel.m_roundData[roundIndex];

                    XGameRound round = Instantiate(data.m_round) as XGameRound;
                    round.transform.parent = transform;
                    round.AddOnFinishedDel(OnGameRoundFinished);
                    return round;
                }
            }
        }

        return null;
    }

    void OnPlayerIsDeathDel()
    {
        // Any player death ends the session through Stop.
        Stop();
    }
    void OnGameRoundFinished(XGameRound round)
    {
        // Rounds finishing after Stop or during a pause are ignored.
        if (_m_isPlaying)
        {
            // A Normal round raises difficulty. Any other round type restarts the progression
            // from level 0.
            if (round.type == XGameRound.Type.Normal)
            {
                _m_difficultyIndex++;

                Debug.Log("difficultyIndex: " + _m_difficultyIndex);

                if (curRound != null)
                {
                    Destroy(curRound.gameObject);
                }
                curRound = GenRound(_m_difficultyIndex);
                if (curRound != null)
                {
                    curRound.Play();
                }
            }
            else
            {
                if (curRound != null)
                {
                    Destroy(curRound.gameObject);
                }
                _m_difficultyIndex = 0;//reset
                curRound = GenRound(_m_difficultyIndex);
                ++_m_difficultyIndex;
                if (curRound != null)
                {
                    curRound.Play();
                }
            }
        }
    }

    void CutSceneTheEndCallback()
    {
        //start
        gui.bestScore.Show();

        // Play runs before the revolver is selected.
        Play();

        player.SwitchWeapon(XGun.Type.Revolver);

        // A revolver caught reloading gets a full magazine straight away.
        if (player.curWeapon.state == XGun.State.Reload)
        {
            player.curWeapon.ammo = player.curWeapon.m_ammoCapacity;
        }

        // The head animation's completion applies the current buff.
        instance.gui.brosHead.Play(XBrosHead.AnimCut.Begin, BrosHeadAnimatinoCompleteCallback);
    }

    void BrosHeadAnimatinoCompleteCallback()
    {
        AddBuffEffect(XMain.instance.commonData.currentBuff);
    }

    /// <summary>
    /// Only the first active buff kind in the chain acts; for the m_c2m buff, only its description
    /// is shown here.
    /// </summary>
    void AddBuffEffect(XBuff buff)
    {
        if (buff != null)
        {
            gui.additionalEffect.Show(buff.m_data.m_desc);

            if (buff.m_bonusMile.On)
            {
                StartCoroutine("StartMileAnim");
            }
            else if (buff.m_c2m.On)
            {
            }
            else if (buff.m_weaponMaxClip.On)
            {
                gui.gunSlotBar.ShowSlot(GenBuffGiftCallback);
            }
        }
    }

    /// <summary>
    /// Pairs a 2x, 2 s speed moment with twenty 0.1 s steps, each adding a twentieth of the bonus
    /// to the round's mile and to the score. A bonus of 100 adds 5 per step, and miles are still
    /// added if SpeedUpMoment refused to start.
    /// </summary>
    IEnumerator StartMileAnim()
    {
        SpeedUpMoment(2.0f, 2.0f);

        int index = 0;
        while (index < 20)
        {
            float deltaMile = XMain.instance.commonData.currentBuff.m_bonusMile.m_bonusMile / 20;
            curRound.mile += deltaMile;
            result.score += deltaMile;//add score
            index++;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Gives 99 clips of the buff's weapon type and returns the type for the slot bar.
    /// </summary>
    XGun.Type GenBuffGiftCallback(out int num)
    {
        num = 99;
        XGun.Type type = XMain.instance.commonData.currentBuff.m_weaponMaxClip.type;
        player.EquipWeapon(type, num);
        return type;
    }

    void OnResultWindwBringInCompleteCallback()
    {
        // The round is destroyed only after the result window has been shown.
        if (curRound != null)
        {
            curRound.Stop();
            Destroy(curRound.gameObject);
            curRound = null;
        }
    }

    XGun.Type GenGiftCallback(out int num)
    {
        // Range(1, 3) yields 1 or 2 clips, and the gun type is one of the enum's integer values 1
        // to 4.
        num = UnityEngine.Random.Range(1, 3);
        XGun.Type type = (XGun.Type)UnityEngine.Random.Range(1, 5);
        player.EquipWeapon(type, num);
        XMain.instance.commonData.achievementSystem.GetEquipment(type);
        //For statistics
        XMain.instance.statistics.StatGiftGun(type);
        return type;
    }
    XGun.Type GenGiftCallbackWithPlayerSwitch(out int num)
    {
        // Same gift as GenGiftCallback, after which the player switches to that gun.
        XGun.Type type = GenGiftCallback(out num);
        player.SwitchWeapon(type);
        return type;
    }

    /// <summary>
    /// A combo step counts only at the top sound index, outside gift-generating rounds and without
    /// a refresh. The threshold is ceil(c*c/10)+2 for combo condition c: 3 for c=1, 4 for c=4, 6
    /// for c=6. Reaching a multiple shows the combo, raises c and, after the clip plays, restarts
    /// the sound index and count.
    /// </summary>
    void PlayRankingSound(bool reflash)
    {
        bool bLastOne = false;
        if (!curRound.m_genGift && !reflash && _m_rankingSoundIndex == _m_rankingAudio.m_audioClips.Count - 3)
        {
            _m_comboCount++;
            int threshold = (int)(Mathf.Ceil(_m_comboCondition * _m_comboCondition / 10.0f) + 2);
            if (_m_comboCount % threshold == 0)
            {
                instance.gui.comboCount.CountCombo(_m_comboCount, threshold, null);
                _m_comboCondition++;

                bLastOne = true;
            }
            else
            {
                instance.gui.comboCount.CountCombo(_m_comboCount, threshold, null);
            }
        }
        if (reflash)
        {
            _m_rankingSoundIndex = 0;
            _m_comboCount = 0;
            instance.gui.comboCount.Clear();
        }
        //play
        if (_m_rankingAudio != null)
        {
            _m_rankingAudio.PlayWithIndex(_m_rankingSoundIndex);
        }
        // Increments, then clamps to [0, clip count - 3]: with 10 clips the index climbs from 0 to
        // 7 and stays at 7.
        _m_rankingSoundIndex = Mathf.Clamp(_m_rankingSoundIndex += 1, 0, _m_rankingAudio.m_audioClips.Count - 3);

        if (bLastOne == true)
        {
            _m_rankingSoundIndex = 0;
            _m_comboCount = 0;
        }
    }

    void PlayRankingSoundReMix()
    {
        // Cycles through _m_notation regardless of rank.
        _m_rankingAudio.PlayWithIndex(_m_notation[_m_rankingSoundIndex]);
        _m_rankingSoundIndex++;
        if (_m_rankingSoundIndex >= _m_notation.Length)
        {
            _m_rankingSoundIndex = 0;
        }
    }

    void Ranking(XQuestion.Rank rank)
    {
        // PlayRankingSound is always called with this flag false from here.
        bool bReflushRankingSound = false;
        bool bRefreshCombo = false;

        // Coins per rank are 20, 15, 10, 5 and 1 for X, S, A, B and C. With a selected level, X to
        // B also add proficiency of 1.5, 1, 0.5 and 0.25.
        if (XMain.instance.selectedLevel != null)
        {
            switch (rank)
            {
                case XQuestion.Rank.RankX:
                    {
                        result.earnCoin += 20;
                        XMain.instance.selectedLevel.AddProficiencyScore(1.5f);
                    }
                    break;
                case XQuestion.Rank.RankS:
                    {
                        result.earnCoin += 15;
                        XMain.instance.selectedLevel.AddProficiencyScore(1f);
                    }
                    break;
                case XQuestion.Rank.RankA:
                    {
                        result.earnCoin += 10;
                        XMain.instance.selectedLevel.AddProficiencyScore(0.5f);
                    }
                    break;
                case XQuestion.Rank.RankB:
                    {
                        result.earnCoin += 5;
                        XMain.instance.selectedLevel.AddProficiencyScore(0.25f);
                    }
                    break;
                case XQuestion.Rank.RankC:
                    {
                        result.earnCoin += 1;
                        bRefreshCombo = true;
                    }
                    break;
                case XQuestion.Rank.RankD:
                    {
                        bRefreshCombo = true;
                    }
                    break;
            }
        }
        else
        {
            switch (rank)
            {
                case XQuestion.Rank.RankX:
                    {
                        result.earnCoin += 20;
                    }
                    break;
                case XQuestion.Rank.RankS:
                    {
                        result.earnCoin += 15;
                    }
                    break;
                case XQuestion.Rank.RankA:
                    {
                        result.earnCoin += 10;
                    }
                    break;
                case XQuestion.Rank.RankB:
                    {
                        result.earnCoin += 5;
                    }
                    break;
                case XQuestion.Rank.RankC:
                    {
                        result.earnCoin += 1;
                        bRefreshCombo = true;
                    }
                    break;
                case XQuestion.Rank.RankD:
                    {
                        bRefreshCombo = true;
                    }
                    break;
            }
        }


        // In Normal rounds, C and D reset the ranking sound and combo; other round modes play the
        // remix sound for every rank.
        if (curRound.mode == XGameRound.Mode.Normal)
        {
            if (!bRefreshCombo)//ranking, play music
            {
                PlayRankingSound(bReflushRankingSound);
            }
            else//reset music
            {
                ResetRankingSound();
            }
        }
        else
        {
            PlayRankingSoundReMix();
        }
    }

    void ShowRankSFX(XQuestion.Rank rank, XUnit unit)
    {
        if (rank == XQuestion.Rank.RankNO)
            return;

        // The length check skips ranks without a prefab; the effect is parented at the unit's
        // question position at local origin.
        if (m_rankSFXs != null && m_rankSFXs.Length >= ((int)rank + 1))
        {
            //generate effect
            XSFX sfx = Instantiate(m_rankSFXs[(int)rank]) as XSFX;
            if (sfx != null)
            {
                sfx.transform.parent = unit.refQPos;
                sfx.transform.localPosition = Vector3.zero;
                sfx.Play(null);
            }
        }
    }

    void OnBuyGunCallback(XGun.Type type, int clip)
    {
        // A bought gun is equipped at once with the bought clip count.
        if (player != null)
        {
            player.EquipWeapon(type, clip);
        }
    }
    void OnBuyCarriageCallback(string level)
    {
        // A bought carriage is equipped, and the player's HP display is refreshed through
        // FlashHPValue.
        if (gui.carriage != null)
        {
            gui.carriage.EquipCarriage(level);
            if (player != null)
            {
                player.FlashHPValue();
            }
        }
    }
}
