/*
 * Runs one round of play. Play shows a ready-go or warning banner through the shared aside GUI,
 * and the callbacks registered in Start then start the GenEnemy or GenBoss coroutine. An enemy
 * round ends when an outside caller pushes mile up to m_mile: spawning stops and, after a delay,
 * every object tagged Enemy is killed. A boss round ends when as many bosses have died as were
 * configured. Either ending places a checkpoint, then either switches terrain into a bonus chicken
 * phase or plays a head cut and an optional gift, and only after that does the finished delegate
 * fire and get cleared. Stop and OnDestroy tear down coroutines, enemies, camera shake, fog and
 * the aside callbacks.
 */
using System.Collections;
using UnityEngine;

public class XGameRound : MonoBehaviour
{
    #region Classes
    /// <summary>
    /// Boss phase settings. GenBoss spawns m_num units picked at random from m_boss, m_checkTime
    /// seconds apart. Play and KillAllEnemyProcess also read m_num to decide whether a boss phase
    /// exists at all.
    /// </summary>
    [System.Serializable]
    public class XBossData
    {
        public XUnit[] m_boss;
        public int m_num;
        public float m_checkTime = 1f;
        public bool m_randomPos = true;
        /// <summary>
        /// Read by TransitionWarningCompelet, which plays the Lose head cut when this is set.
        /// </summary>
        public bool m_showShockFace = false;
    }

    /// <summary>
    /// Invoked when a round's closing path completes (GenGoldChicken, ClaerChicken or a kill
    /// process); the stored delegate is set to null right after the call.
    /// </summary>
    public delegate void OnFinished(XGameRound round);

    /// <summary>
    /// Switched to Bonus by the kill processes when the terrain switches; nothing in this class
    /// sets it back to Normal.
    /// </summary>
    public enum Mode
    {
        Normal,
        Bonus,
    }

    /// <summary>
    /// Awake sets Normal; the backing field is protected, so a subclass can choose Toturial.
    /// </summary>
    public enum Type
    {
        Normal,
        Toturial,
    }
    #endregion

    #region properties
    public XGameRound.Type type
    {
        get { return _m_type; }
    }

    public XGameRound.Mode mode
    {
        get { return _m_mode; }
    }

    /// <summary>
    /// Round progress in the same units as m_mile, written from outside this class. Writes are
    /// ignored until TransitionReadyGoComplete sets _m_startCountMile, and values above m_mile are
    /// clamped.
    /// </summary>
    public float mile
    {
        get
        {
            return _m_countMile;
        }
        set
        {
            if (_m_startCountMile)
            {
                value = Mathf.Min(m_mile, value);
                // Only a change of value does any work, so once the count sits at m_mile, later
                // writes that clamp to the same value do not start KillAllEnemy again. Example
                // with m_mile 100: writing 120 clamps to 100 and triggers the ending; writing 130
                // next also clamps to 100 and is skipped.
                if (_m_countMile != value)
                {
                    _m_countMile = value;
                    if (_m_countMile == m_mile)
                    {
                        // Only enemy rounds end here; a boss-only round never sets _m_isReadyGo
                        // and ends through OnBossDeathDel instead.
                        if (_m_isReadyGo)
                        {
                            // Stopping by name works because TransitionReadyGoComplete started
                            // GenEnemy by name; Unity's string overload stops only coroutines that
                            // were started with a string.
                            StopCoroutine("GenEnemy");
                            StartCoroutine("KillAllEnemy");
                        }
                    }
                    XGameRuleManager.instance.gui.roundProgress.Value = mile01;
                }
            }
        }
    }

    /// <summary>
    /// Fraction of the round done, 0 to 1 while the setter keeps the count within m_mile; GenEnemy
    /// uses it to pace spawning and to gate the in-round treasure.
    /// </summary>
    public float mile01
    {
        get { return _m_countMile / m_mile; }
    }
    #endregion

    #region variables
    /// <summary>
    /// Distance that ends an enemy round. Start gives it to the progress GUI as the full length,
    /// and it is the divisor of mile01.
    /// </summary>
    public float m_mile = 1f;
    /// <summary>
    /// When positive, each transition sets the camera's XShake magnitudes to this value, and the
    /// checkpoint and OnDestroy cut them back to at most 0.05.
    /// </summary>
    public float m_shakeCameraMul;
    /// <summary>
    /// Passed to SpeedUp when the round starts; any value other than 1 is undone with SpeedUp(1,
    /// false) by the kill processes.
    /// </summary>
    public float m_speedUpMul = 1f;
    public bool m_genGift = false;
    /// <summary>
    /// Cap on live spawns counted by _m_countEnemy; puzzle units from the second loop in GenEnemy
    /// do not count against it.
    /// </summary>
    public int m_maxEnemysOnScene = 8;
    /// <summary>
    /// Base wait in seconds between spawn checks; GenEnemy shortens it as mile01 grows.
    /// </summary>
    public float m_checkTime = 0.5f;
    public XUnit[] m_enemys;
    public XGameRound.XBossData m_bossData;
    public Color m_fogColor = Color.blue;
    /// <summary>
    /// Calls BringFogInOrOut with a first argument of false when a transition completes, and with
    /// true at the no-boss checkpoint and in OnDestroy.
    /// </summary>
    public bool m_bringInFog;
    public bool m_fadeOutMusicWhenBringInFog;
    public AudioClip m_soundForfadeInFog;

    protected XGameRound.Type _m_type;
    /// <summary>
    /// Set by TransitionReadyGoComplete; until then the mile setter discards every write.
    /// </summary>
    protected bool _m_startCountMile;
    /// <summary>
    /// Set by Play and cleared first in Stop, so deaths caused by Stop's forced suicides do not
    /// start KillBoss.
    /// </summary>
    protected bool _m_isPlaying;

    protected XGameRound.OnFinished _m_onFinfishedDel;

    /// <summary>
    /// Set once Play shows the ready-go banner. This keeps repeated Play calls from showing it
    /// again and marks the round as an enemy round for the mile setter.
    /// </summary>
    protected bool _m_isReadyGo;
    private XGameRound.Mode _m_mode;
    private float _m_countMile;
    /// <summary>
    /// Live enemies from the main spawn branch: raised on each spawn and lowered by
    /// OnEnemyDeathDel.
    /// </summary>
    private int _m_countEnemy;
    /// <summary>
    /// Bosses killed so far, compared with m_bossData.m_num in OnBossDeathDel.
    /// </summary>
    private int _m_countDeathBoss;
    /// <summary>
    /// Set only when Play shows the warning banner for a boss-only round. TransitionWarningCompelet
    /// applies m_speedUpMul only when this is set, so a warning reached after an enemy phase does
    /// not call SpeedUp again.
    /// </summary>
    private bool _m_isWarning;
    /// <summary>
    /// Limits the mid-round treasure to one per round.
    /// </summary>
    private int _m_showTreasureInRoundCount;
    /// <summary>
    /// X of the last random spawn, starting at 0; GetBirthedPos places the next spawn relative to
    /// it.
    /// </summary>
    private float _m_preXPos;
    /// <summary>
    /// Reset when a zombie chicken wave starts and counted up by OnZombieChickenDeathDel.
    /// </summary>
    private int _m_zombieChickenDeathCount;
    #endregion

    #region public methods
    /// <summary>
    /// Chains another handler; SetOnFinishedDel replaces every handler chained so far.
    /// </summary>
    public void AddOnFinishedDel(XGameRound.OnFinished del)
    {
        _m_onFinfishedDel += del;
    }

    public void SetOnFinishedDel(XGameRound.OnFinished del)
    {
        _m_onFinfishedDel = del;
    }

    public void RemoveOnFinishedDel(XGameRound.OnFinished del)
    {
        _m_onFinfishedDel -= del;
    }

    /// <summary>
    /// Enemies take priority: a round with a non-empty m_enemys shows ready-go even if it also has
    /// bosses, and its bosses come later through KillAllEnemyProcess. A round with neither shows no
    /// banner, so no transition fires and no spawning starts, though _m_isPlaying is still set.
    /// </summary>
    public virtual void Play()
    {
        if (m_enemys != null && m_enemys.Length > 0)
        {
            if (!_m_isReadyGo)
            {
                XGameRuleManager.instance.gui.aside.Play(XAside.Mode.ReadyGo, 2f);
                _m_isReadyGo = true;
            }
        }
        else if (m_bossData.m_num != 0)
        {
            if (!_m_isWarning)
            {
                XGameRuleManager.instance.gui.aside.Play(XAside.Mode.Warning, 2f);
                _m_isWarning = true;
            }
        }
        _m_isPlaying = true;
    }

    /// <summary>
    /// Clears _m_isPlaying before the forced suicides, so the death handlers they trigger cannot
    /// start KillBoss or ClaerChicken. Every object tagged Enemy must carry an XBaseAI component
    /// for this loop to work.
    /// </summary>
    public void Stop()
    {
        _m_isPlaying = false;
        // Stops every coroutine on this component, including a pending kill or finishing
        // coroutine, so the finished delegate will not fire from any of them.
        StopAllCoroutines();
        GameObject[] AIGos = GameObject.FindGameObjectsWithTag("Enemy");
        if (AIGos != null)
        {
            foreach (GameObject AIGo in AIGos)
            {
                XBaseAI ai = AIGo.GetComponent<XBaseAI>();
                ai.SwitchState(XAIState.State.Hit);
                ai.unit.OnSuicide();
            }
        }
    }

    /// <summary>
    /// Removes the three callbacks that Start registered on the shared aside, so the aside no
    /// longer calls into this round. OnDestroy calls this, and subclasses can extend it.
    /// </summary>
    public virtual void ManualClear()
    {
        XGameRuleManager.instance.gui.aside.RemoveTransitionReadyGoComplete(TransitionReadyGoComplete);
        XGameRuleManager.instance.gui.aside.RemoveTransitionBonusReadyGoComplete(TransitionBonusReadyGoComplete);
        XGameRuleManager.instance.gui.aside.RemoveTransitionWarningComplete(TransitionWarningCompelet);
    }
    #endregion

    #region unity methods
    protected void Awake()
    {
        _m_type = Type.Normal;
    }

    protected void Start()
    {
        XGameRuleManager.instance.gui.roundProgress.mile = m_mile;
        // Registers the handlers that the aside calls when its ready-go, bonus ready-go and
        // warning banners finish; these handlers are what start the spawn coroutines.
        XGameRuleManager.instance.gui.aside.SetTransitionReadyGoComplete(TransitionReadyGoComplete);
        XGameRuleManager.instance.gui.aside.SetTransitionBonusReadyGoComplete(TransitionBonusReadyGoComplete);
        XGameRuleManager.instance.gui.aside.SetTransitionWarningComplete(TransitionWarningCompelet);
    }

    /// <summary>
    /// Puts fog and camera shake back the same way the checkpoint does, so this also holds when the
    /// round is destroyed before reaching a checkpoint, and then unregisters from the aside.
    /// </summary>
    protected void OnDestroy()
    {
        if (m_bringInFog)
        {
            XGameRuleManager.instance.BringFogInOrOut(true, m_fogColor, m_fadeOutMusicWhenBringInFog, null);
        }
        if (m_shakeCameraMul > 0f)
        {
            XShake shake = XGameRuleManager.instance.gameCamera.GetComponent<XShake>();
            if (shake != null)
            {
                // Only lowers the magnitudes; a shake already at or below 0.05 is left unchanged.
                if (shake.m_xMagnitude > 0.05f)
                {
                    shake.m_xMagnitude = 0.05f;
                }
                if (shake.m_yMagnitude > 0.05f)
                {
                    shake.m_yMagnitude = 0.05f;
                }
            }
        }
        ManualClear();
    }
    #endregion

    #region functions
    /// <summary>
    /// Only x changes; y and z come from the entry point. With isRandom, the new x lands 7 to 12
    /// units from the previous spawn, on the side picked by the sign of factor.x. If that leaves
    /// the range -12.5 to 12.5, it goes 4 to 9 units the other way instead. Example: previous x 8
    /// and factor.x 0.4 give 8 + 9 = 17, which is out of range, so x becomes 8 - 6 = 2.
    /// </summary>
    protected Vector3 GetBirthedPos(Transform tran, bool isRandom)
    {
        Vector3 pos = tran.transform.position;
        if (isRandom)
        {
            Vector2 factor = Random.insideUnitCircle;
            float side = factor.x >= 0 ? 1 : -1;
            pos.x = _m_preXPos + (7f + Mathf.Abs(factor.x) * 5f) * side;
            if (pos.x < -12.5f || pos.x > 12.5f)
            {
                pos.x = _m_preXPos - (4f + Mathf.Abs(factor.x) * 5f) * side;
            }
            // Enemies, bosses, treasures and puzzle units all share this one field, so they all
            // follow one alternating sequence.
            _m_preXPos = pos.x;
        }
        return pos;
    }

    /// <summary>
    /// Spawns until stopped. The loop never exits on its own and ends only through StopCoroutine in
    /// the mile setter, StopAllCoroutines in Stop, or destruction of the object.
    /// </summary>
    protected virtual IEnumerator GenEnemy()
    {
        // The round-start treasure goes at entry point B with x shifted up to 12.5 either way;
        // unlike GetBirthedPos, this does not update _m_preXPos.
        if (XGameRuleManager.instance.m_treasureUnitSet.IsShowTreasureAtRoundBegin())
        {
            Transform tranT = XGameRuleManager.instance.m_entryPointB;
            Vector2 factorT = Random.insideUnitCircle * 12.5f;
            Vector3 posT = tranT.transform.position;
            posT.x += factorT.x;
            InstantiateTreasure(ref posT, XGameRuleManager.instance.m_treasureUnitSet.GetRandomTreasure());
        }
        // Picking from m_enemys needs at least one entry; Play shows the ready-go banner, which
        // leads here, only when the array is non-null and non-empty.
        if (m_enemys.Length > 0)
        {
            // With fog the first spawn waits 3 seconds, while the fog comes in.
            if (m_bringInFog)
            {
                yield return new WaitForSeconds(3f);
            }
            while (true)
            {
                // At the cap no enemy spawns on this pass. The treasure branch is tried only then,
                // only past half the round, and only once.
                if (_m_countEnemy < m_maxEnemysOnScene)
                {
                    XUnit unit = null;
                    // At normal difficulty, zombie boy and girl puzzle units take an ordinary
                    // enemy's slot when the rule manager says to generate them, with the boy
                    // checked first. They get OnEnemyDeathDel, so they count toward the cap.
                    if (XGameRuleManager.instance.isSwitchDifficultToHighLevel == false)
                    {
                        if (XGameRuleManager.instance.isGenPuzzleUnit(XPuzzleAchievement.PuzzleType.ZombieBoyPuzzle))
                        {
                            unit = XGameRuleManager.instance.GetPuzzleUnit(XPuzzleAchievement.PuzzleType.ZombieBoyPuzzle);
                        }
                        else if (XGameRuleManager.instance.isGenPuzzleUnit(XPuzzleAchievement.PuzzleType.ZombieGirlPuzzle))
                        {
                            unit = XGameRuleManager.instance.GetPuzzleUnit(XPuzzleAchievement.PuzzleType.ZombieGirlPuzzle);
                        }
                    }
                    if (unit == null)
                    {
                        unit = m_enemys[Random.Range(0, m_enemys.Length)];
                    }
                    Vector3 pos = GetBirthedPos(XGameRuleManager.instance.m_entryPointF, true);
                    InstantiateEnemy(unit, new OnDeathDel(OnEnemyDeathDel), ref pos);
                    _m_countEnemy++;
                }
                else if (mile01 > 0.5f && _m_showTreasureInRoundCount < 1 && XGameRuleManager.instance.m_treasureUnitSet.IsShowTreasureInRound())
                {
                    Vector3 pos = GetBirthedPos(XGameRuleManager.instance.m_entryPointB, true);
                    InstantiateTreasure(ref pos, XGameRuleManager.instance.m_treasureUnitSet.GetRandomTreasure());
                    _m_showTreasureInRoundCount++;
                }
                // Shortens the wait as the round advances: factor = 1 - 0.5 * r / (1 + r), with r
                // = 10 * mile01. At mile01 0 the wait is the full m_checkTime. At 0.5, r is 5 and
                // the factor is about 0.58. At 1, r is 10 and the factor is about 0.55, so with
                // m_checkTime 0.5 the wait drops from 0.5 to about 0.27 seconds.
                float roundPercent = mile01 * 10;
                float factor = roundPercent / (1 + roundPercent);
                factor = Mathf.Min(1f, 1 - 0.5f * factor);
                yield return new WaitForSeconds(m_checkTime * factor);

                // Casts each index 0..count-1 to PuzzleType, so this relies on the enum's values
                // running consecutively from zero.
                int count = System.Enum.GetValues(typeof(XPuzzleAchievement.PuzzleType)).Length;
                for (int i = 0; i < count; i++)
                {
                    XPuzzleAchievement.PuzzleType type = (XPuzzleAchievement.PuzzleType)i;
                    // At normal difficulty this loop can produce only the oil and Santa puzzles;
                    // at high difficulty it checks every type. Units from here get no death
                    // handler and do not count toward m_maxEnemysOnScene.
                    if (XGameRuleManager.instance.isSwitchDifficultToHighLevel == false)
                    {
                        if (type == XPuzzleAchievement.PuzzleType.OilPuzzle ||
                            type == XPuzzleAchievement.PuzzleType.SantaPuzzle)
                        {
                            if (XGameRuleManager.instance.isGenPuzzleUnit(type))
                            {
                                XUnit unit = XGameRuleManager.instance.GetPuzzleUnit(type);
                                if (unit != null)
                                {
                                    Vector3 pos = Vector3.zero;
                                    // Oil units enter from point B and every other type from point
                                    // F; the high-difficulty branch below uses the same rule.
                                    if (type == XPuzzleAchievement.PuzzleType.OilPuzzle)
                                    {
                                        pos = GetBirthedPos(XGameRuleManager.instance.m_entryPointB, true);
                                    }
                                    else
                                    {
                                        pos = GetBirthedPos(XGameRuleManager.instance.m_entryPointF, true);
                                    }
                                    InstantiateEnemy(unit, null, ref pos);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (XGameRuleManager.instance.isGenPuzzleUnit(type))
                        {
                            XUnit unit = XGameRuleManager.instance.GetPuzzleUnit(type);
                            if (unit != null)
                            {
                                Vector3 pos = Vector3.zero;
                                if (type == XPuzzleAchievement.PuzzleType.OilPuzzle)
                                {
                                    pos = GetBirthedPos(XGameRuleManager.instance.m_entryPointB, true);
                                }
                                else
                                {
                                    pos = GetBirthedPos(XGameRuleManager.instance.m_entryPointF, true);
                                }
                                InstantiateEnemy(unit, null, ref pos);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns up to m_num bosses, each picked at random from m_boss, and then ends. OnBossDeathDel
    /// finishes the round, and KillBossProcess stops this coroutine by name, which works because
    /// TransitionWarningCompelet started it with a string.
    /// </summary>
    protected virtual IEnumerator GenBoss()
    {
        if (m_bossData.m_num > 0)
        {
            if (m_bringInFog)
            {
                yield return new WaitForSeconds(3f);
            }
            int count = 0;
            while (count < m_bossData.m_num)
            {
                // With m_randomPos false, every boss appears exactly at the entry point F
                // position.
                Vector3 pos = GetBirthedPos(XGameRuleManager.instance.m_entryPointF, m_bossData.m_randomPos);
                InstantiateEnemy(m_bossData.m_boss[Random.Range(0, m_bossData.m_boss.Length)], new OnDeathDel(OnBossDeathDel), ref pos);
                count++;
                yield return new WaitForSeconds(m_bossData.m_checkTime);
            }
        }
    }

    /// <summary>
    /// Bonus phase, started when the bonus ready-go banner finishes. It uses zombie chickens when
    /// the rule manager offers a unit for them and gold chickens otherwise.
    /// </summary>
    protected virtual IEnumerator GenGoldChicken()
    {
        if (XGameRuleManager.instance.m_treasureSound != null)
        {
            XMain.instance.soundEffect.PlayWithClip(XGameRuleManager.instance.m_treasureSound);
        }
        XUnit unit = null;
        Transform tran = XGameRuleManager.instance.m_entryPointB;
        bool isZombieChicken = XGameRuleManager.instance.isGenPuzzleUnit(XPuzzleAchievement.PuzzleType.ZombirChickenPuzlle);
        int maxChicken = 0;
        if (isZombieChicken && XGameRuleManager.instance.GetPuzzleUnit(XPuzzleAchievement.PuzzleType.ZombirChickenPuzlle) != null)
        {
            unit = XGameRuleManager.instance.GetPuzzleUnit(XPuzzleAchievement.PuzzleType.ZombirChickenPuzlle);
            tran = XGameRuleManager.instance.m_entryPointF;
            _m_zombieChickenDeathCount = 0;
            // Truncated: a difficulty treasure count of 5 gives 7 zombie chickens, the same number
            // that OnZombieChickenDeathDel waits for.
            maxChicken = (int)(XGameRuleManager.instance.difficulyTreasureCount * 1.5f);
        }
        else
        {
            // Without a zombie chicken unit the round is an ordinary gold chicken one.
            isZombieChicken = false;
            unit = XGameRuleManager.instance.m_treasureUnitSet.m_GoldChecken;
            tran = XGameRuleManager.instance.m_entryPointB;
            maxChicken = XGameRuleManager.instance.difficulyTreasureCount;
        }
        // With no unit available nothing spawns, and a gold chicken round still finishes after the
        // wait below.
        if (unit != null)
        {
            for (int i = 0; i < maxChicken; i++)
            {
                Vector3 pos = tran.transform.position;
                // The int overload of Random.Range excludes its upper bound, so the offset is a
                // whole number from -12 to 11.
                pos.x += Random.Range(-12, 12);
                if (isZombieChicken)
                {
                    InstantiateEnemy(unit, new OnDeathDel(OnZombieChickenDeathDel), ref pos);
                }
                else
                {
                    InstantiateEnemy(unit, null, ref pos);
                }
                yield return new WaitForSeconds(0.1f);
            }
        }
        // Gold chickens get no death handler, so this round finishes on a timer here; a zombie
        // chicken round finishes instead in ClaerChicken once enough chickens have died.
        if (isZombieChicken == false)
        {
            yield return new WaitForSeconds(3f);
            XGameRuleManager.instance.gui.keyboard.SetMode(XKeyboard.Mode.Normal);
            if (_m_onFinfishedDel != null)
            {
                _m_onFinfishedDel(this);
            }
            // Cleared after the call so that no later finishing path fires the same handlers
            // again.
            _m_onFinfishedDel = null;
        }
    }

    /// <summary>
    /// Closes the combat part of a round. It trims camera shake as OnDestroy does and puts an
    /// invincible checkpoint unit at entry point B, parented to the terrain, with the same question
    /// modes as other spawns.
    /// </summary>
    protected void GenCheckPoint()
    {
        if (m_shakeCameraMul > 0f)
        {
            XShake shake = XGameRuleManager.instance.gameCamera.GetComponent<XShake>();
            if (shake != null)
            {
                if (shake.m_xMagnitude > 0.05f)
                {
                    shake.m_xMagnitude = 0.05f;
                }
                if (shake.m_yMagnitude > 0.05f)
                {
                    shake.m_yMagnitude = 0.05f;
                }
            }
        }
        if (XGameRuleManager.instance.m_treasureUnitSet.m_CheckPoint != null)
        {
            Transform tran = XGameRuleManager.instance.m_entryPointB;
            Vector3 pos = tran.transform.position;
            XUnit unit = Instantiate(XGameRuleManager.instance.m_treasureUnitSet.m_CheckPoint) as XUnit;
            if (unit != null)
            {
                // Tagged Enemy like spawned units, so Stop and KillAllEnemyProcess find it too.
                unit.tag = "Enemy";
                unit.invincible = true;
                XDiscountAI disCountAI = unit.GetComponent<XDiscountAI>();
                if (disCountAI == null)
                {
                    unit.PushQuestionMode(XQuestion.Mode.Normal);
                }
                else
                {
                    unit.PushQuestionMode(XQuestion.Mode.Discount);
                }
                if (XGameRuleManager.instance.globalQMode != XQuestion.Mode.Org)
                {
                    unit.PushQuestionMode(XGameRuleManager.instance.globalQMode);
                }
                unit.Move(pos);
                unit.transform.parent = XGameRuleManager.instance.terrainGenerate.transform;
            }
        }
    }
    #endregion

    #region event delegate
    protected virtual void OnZombieChickenDeathDel(XUnit unit)
    {
        _m_zombieChickenDeathCount++;
        // Equality, not at least, so extra deaths past the threshold do not start ClaerChicken a
        // second time. Deaths during Stop's forced suicides do not end the round, since Stop
        // clears _m_isPlaying first.
        if (_m_isPlaying && _m_zombieChickenDeathCount == (int)(XGameRuleManager.instance.difficulyTreasureCount * 1.5f))
        {
            StartCoroutine("ClaerChicken");
        }
    }

    /// <summary>
    /// Pairs with the increment in GenEnemy; only units spawned with this handler change the count.
    /// </summary>
    protected virtual void OnEnemyDeathDel(XUnit unit)
    {
        _m_countEnemy--;
    }

    /// <summary>
    /// Compares with at least, not equality, so every death from the m_num-th one on starts
    /// KillBoss while the round is playing.
    /// </summary>
    protected void OnBossDeathDel(XUnit unit)
    {
        _m_countDeathBoss++;
        if (_m_isPlaying)
        {
            if (_m_countDeathBoss >= m_bossData.m_num)
            {
                StartCoroutine("KillBoss");
            }
        }
    }

    /// <summary>
    /// Waits 5 seconds after the distance is reached, then polls every 0.1 seconds until the
    /// player's hp is above zero. The clear never runs while the player is down; the first hp check
    /// only skips the polling.
    /// </summary>
    protected IEnumerator KillAllEnemy()
    {
        yield return new WaitForSeconds(5f);
        if (XGameRuleManager.instance.player.hp > 0f)
        {
            StartCoroutine("KillAllEnemyProcess");
        }
        else
        {
            while (XGameRuleManager.instance.player.hp <= 0f)
            {
                yield return new WaitForSeconds(0.1f);
            }
            StartCoroutine("KillAllEnemyProcess");
        }
    }

    /// <summary>
    /// Same shape as KillAllEnemy, but with a 1 second delay before the hp check.
    /// </summary>
    protected IEnumerator KillBoss()
    {
        yield return new WaitForSeconds(1f);
        if (XGameRuleManager.instance.player.hp > 0f)
        {
            StartCoroutine("KillBossProcess");
        }
        else
        {
            while (XGameRuleManager.instance.player.hp <= 0f)
            {
                yield return new WaitForSeconds(0.1f);
            }
            StartCoroutine("KillBossProcess");
        }
    }

    /// <summary>
    /// Shared setup for spawned units. Each one is tagged Enemy so Stop and the kill processes find
    /// it, gets a Normal or Discount question mode depending on whether it has an XDiscountAI
    /// component, and then gets the global mode on top unless that is Org. It is parented to the
    /// rule manager rather than the round, so destroying the round does not destroy it.
    /// </summary>
    protected XUnit InstantiateEnemy(XUnit unit, OnDeathDel del,ref Vector3 pos)
    {
        XUnit enemy = Instantiate(unit) as XUnit;
        if (enemy != null)
        {
            enemy.tag = "Enemy";
            XDiscountAI disCountAI = enemy.GetComponent<XDiscountAI>();
            if (disCountAI == null)
            {
                enemy.PushQuestionMode(XQuestion.Mode.Normal);
            }
            else
            {
                enemy.PushQuestionMode(XQuestion.Mode.Discount);
            }
            if (XGameRuleManager.instance.globalQMode != XQuestion.Mode.Org)
            {
                enemy.PushQuestionMode(XGameRuleManager.instance.globalQMode);
            }
            // While the player's weapon has a focused enemy, the new unit's question is passed to
            // TransQuestion with 0.35.
            if (XGameRuleManager.instance.player.curWeapon != null && XGameRuleManager.instance.player.curWeapon.focusEnemy != null)
            {
                enemy.TransQuestion(0.35f);
            }
            enemy.Move(pos);
            enemy.transform.parent = XGameRuleManager.instance.transform;
            enemy.invincible = true;
            enemy.PlayAnim(XAnimController.Anim.Run);
            if (del != null)
            {
                // Only the given handler is attached; puzzle units spawned with null are tracked
                // by no counter in this class.
                enemy.AddOnDeathDel(del);
            }
        }
        return enemy;
    }

    /// <summary>
    /// Same setup as InstantiateEnemy, minus the run animation and death handler. Treasures are
    /// parented to this round's transform, so Unity destroys them along with the round.
    /// </summary>
    protected XUnit InstantiateTreasure(ref Vector3 pos, XTreasureUnit.TreasureType type)
    {
        XUnit treasure = Instantiate(XGameRuleManager.instance.m_treasureUnitSet.GetTreasure(type)) as XUnit;
        if (treasure != null)
        {
            treasure.tag = "Enemy";
            XDiscountAI disCountAI = treasure.GetComponent<XDiscountAI>();
            if (disCountAI == null)
            {
                treasure.PushQuestionMode(XQuestion.Mode.Normal);
            }
            else
            {
                treasure.PushQuestionMode(XQuestion.Mode.Discount);
            }
            if (XGameRuleManager.instance.globalQMode != XQuestion.Mode.Org)
            {
                treasure.PushQuestionMode(XGameRuleManager.instance.globalQMode);
            }
            if (XGameRuleManager.instance.player.curWeapon != null && XGameRuleManager.instance.player.curWeapon.focusEnemy != null)
            {
                treasure.TransQuestion(0.35f);
            }
            treasure.Move(pos);
            treasure.transform.parent = transform;
            treasure.invincible = true;
        }
        return treasure;
    }

    /// <summary>
    /// Runs when the ready-go banner ends. It starts mile counting, applies shake, fog and
    /// speed-up, and starts GenEnemy by name so the mile setter can stop it by name.
    /// </summary>
    protected virtual void TransitionReadyGoComplete()
    {
        if (!_m_startCountMile)
        {
            _m_startCountMile = true;
        }
        if (m_shakeCameraMul > 0f)
        {
            XShake shake = XGameRuleManager.instance.gameCamera.GetComponent<XShake>();
            if (shake != null)
            {
                shake.m_xMagnitude = m_shakeCameraMul;
                shake.m_yMagnitude = m_shakeCameraMul;
            }
        }
        if (m_bringInFog)
        {
            XGameRuleManager.instance.BringFogInOrOut(false, m_fogColor, m_fadeOutMusicWhenBringInFog, m_soundForfadeInFog);
        }
        StartCoroutine("GenEnemy");
        if (m_speedUpMul != 1f)
        {
            XGameRuleManager.instance.SpeedUp(m_speedUpMul, true);
        }
    }

    /// <summary>
    /// Runs when the bonus ready-go banner that a kill process plays comes to an end.
    /// </summary>
    protected void TransitionBonusReadyGoComplete()
    {
        StartCoroutine("GenGoldChicken");
    }

    /// <summary>
    /// Runs when a warning banner ends, whether it came from Play in a boss-only round or from
    /// KillAllEnemyProcess after an enemy phase; either way it starts GenBoss by name.
    /// </summary>
    protected void TransitionWarningCompelet()
    {
        if (m_bossData.m_showShockFace)
        {
            XGameRuleManager.instance.gui.brosHead.Play(XBrosHead.AnimCut.Lose, null);
        }
        if (m_shakeCameraMul > 0f)
        {
            XShake shake = XGameRuleManager.instance.gameCamera.GetComponent<XShake>();
            if (shake != null)
            {
                shake.m_xMagnitude = m_shakeCameraMul;
                shake.m_yMagnitude = m_shakeCameraMul;
            }
        }
        if (m_bringInFog)
        {
            XGameRuleManager.instance.BringFogInOrOut(false, m_fogColor, m_fadeOutMusicWhenBringInFog, m_soundForfadeInFog);
        }
        StartCoroutine("GenBoss");
        if (_m_isWarning && m_speedUpMul != 1f)
        {
            XGameRuleManager.instance.SpeedUp(m_speedUpMul, true);
        }
    }
    #endregion

    #region coroutine
    /// <summary>
    /// Ends a zombie chicken round 3 seconds after the last required death, first waiting until the
    /// player's hp is above zero. It then returns the keyboard from bonus mode and fires the
    /// finished delegate once.
    /// </summary>
    private IEnumerator ClaerChicken()
    {
        yield return new WaitForSeconds(3f);
        if (XGameRuleManager.instance.player.hp > 0f)
        {
            XGameRuleManager.instance.gui.keyboard.SetMode(XKeyboard.Mode.Normal);
            if (_m_onFinfishedDel != null)
            {
                _m_onFinfishedDel(this);
            }
            _m_onFinfishedDel = null;
            yield break;
        }
        while (XGameRuleManager.instance.player.hp <= 0f)
        {
            yield return new WaitForSeconds(0.1f);
        }
        XGameRuleManager.instance.gui.keyboard.SetMode(XKeyboard.Mode.Normal);
        if (_m_onFinfishedDel != null)
        {
            _m_onFinfishedDel(this);
        }
        _m_onFinfishedDel = null;
    }

    /// <summary>
    /// Kills every object tagged Enemy, treasures included, by forcing the Hit state and a suicide.
    /// With no bosses configured, the round goes to its checkpoint; otherwise only the warning
    /// banner plays, and the boss phase starts when that banner completes.
    /// </summary>
    private IEnumerator KillAllEnemyProcess()
    {
        GameObject[] GOs = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject GO in GOs)
        {
            XBaseAI ai = GO.GetComponent<XBaseAI>();
            ai.SwitchState(XAIState.State.Hit);
            ai.unit.OnSuicide();
        }
        if (m_bossData.m_num == 0)
        {
            GenCheckPoint();
            XGameRuleManager.instance.gui.aside.Play(XAside.Mode.CheckPoint);
            if (m_bringInFog)
            {
                XGameRuleManager.instance.BringFogInOrOut(true, m_fogColor, m_fadeOutMusicWhenBringInFog, null);
            }
            if (m_speedUpMul != 1f)
            {
                XGameRuleManager.instance.SpeedUp(1f, false);
            }
            // A terrain switch leads to the bonus phase with mode Bonus, the bonus banner and a
            // bonus keyboard; the finished delegate then fires from GenGoldChicken or ClaerChicken
            // rather than here.
            if (XGameRuleManager.instance.IsSwitchTerrain())
            {
                XGameRuleManager.instance.terrainGenerate.SwitchTerrain();
                yield return new WaitForSeconds(1.75f);
                _m_mode = XGameRound.Mode.Bonus;
                XGameRuleManager.instance.gui.aside.Play(XAside.Mode.BonusReadyGo);
                XGameRuleManager.instance.gui.keyboard.SetMode(XKeyboard.Mode.Bonus, "G");
                XGameRuleManager.instance.ResetRankingSound();
            }
            else
            {
                yield return new WaitForSeconds(1.75f);
                // Picks one of the two head cuts with even odds, since the int Random.Range(0, 2)
                // returns only 0 or 1.
                if (Random.Range(0, 2) == 0)
                {
                    XGameRuleManager.instance.gui.brosHead.Play(XBrosHead.AnimCut.Gavin, null);
                }
                else
                {
                    XGameRuleManager.instance.gui.brosHead.Play(XBrosHead.AnimCut.Albert, null);
                }
                yield return new WaitForSeconds(0.25f);
                if (m_genGift)
                {
                    XGameRuleManager.instance.GenGift();
                }
                if (_m_onFinfishedDel != null)
                {
                    _m_onFinfishedDel(this);
                }
                _m_onFinfishedDel = null;
            }
        }
        else
        {
            // Speed, fog and checkpoint are left as they are here. The later KillBossProcess
            // places the checkpoint and resets speed but has no fog step, so in this case only
            // OnDestroy reverses the fog.
            XGameRuleManager.instance.gui.aside.Play(XAside.Mode.Warning);
            yield break;
        }
    }

    /// <summary>
    /// Boss ending, with the same steps as the no-boss branch of KillAllEnemyProcess minus the
    /// enemy sweep and the fog step; it stops GenBoss so no further bosses spawn.
    /// </summary>
    private IEnumerator KillBossProcess()
    {
        GenCheckPoint();
        XGameRuleManager.instance.gui.aside.Play(XAside.Mode.CheckPoint);
        if (m_speedUpMul != 1f)
        {
            XGameRuleManager.instance.SpeedUp(1f, false);
        }
        StopCoroutine("GenBoss");
        if (XGameRuleManager.instance.IsSwitchTerrain())
        {
            XGameRuleManager.instance.terrainGenerate.SwitchTerrain();
            yield return new WaitForSeconds(1.75f);
            _m_mode = XGameRound.Mode.Bonus;
            XGameRuleManager.instance.gui.aside.Play(XAside.Mode.BonusReadyGo);
            XGameRuleManager.instance.gui.keyboard.SetMode(XKeyboard.Mode.Bonus, "G");
            XGameRuleManager.instance.ResetRankingSound();
        }
        else
        {
            yield return new WaitForSeconds(1.75f);
            if (Random.Range(0, 2) == 0)
            {
                XGameRuleManager.instance.gui.brosHead.Play(XBrosHead.AnimCut.Gavin, null);
            }
            else
            {
                XGameRuleManager.instance.gui.brosHead.Play(XBrosHead.AnimCut.Albert, null);
            }
            yield return new WaitForSeconds(0.25f);
            if (m_genGift)
            {
                XGameRuleManager.instance.GenGift();
            }
            if (_m_onFinfishedDel != null)
            {
                _m_onFinfishedDel(this);
            }
            _m_onFinfishedDel = null;
        }
    }
    #endregion
}
