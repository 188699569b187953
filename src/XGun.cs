/*
 * Base class for the player's guns: a touch-driven state machine (Normal, Reload, Empty) that
 * matches typed input against Enemy-tagged units. Awake caches the XAudio, lets the subclass set
 * its type in Init, then fills ammo. IssuseAttack is the entry point for typed input and passes it
 * to the overridable AttackProcess unless the gun is reloading or empty. Finishing an enemy spends
 * a clip through the clip setter, which also decrements ammo. Running out of ammo (only in scenes
 * S101/S102) or holding a touch still for 0.6 s moves the gun to Reload. In Reload, a horizontal
 * swipe arms the reload; after m_reloadTime more seconds Update restores Normal, refills ammo and
 * fires the reload delegate.
 */
using UnityEngine;

[RequireComponent(typeof(XAudio))]
public abstract class XGun : MonoBehaviour
{
    public delegate void CountClipDel(int clip);
    public delegate void OnReloadDel();

    [System.Serializable]
    public class XLevelAdditionData
    {
        public string m_name = string.Empty;
        public int m_maxClip = 2;
        public float m_eagleEyeEnergyAddition = 0f;
    }

    public enum Type
    {
        Revolver,
        Rifle,
        Shotgun,
        MachineGun,
        SniperRifle,
        EagleEye,

        Num
    }

    public enum RateOfFire
    {
        Low,
        Moderate,
        High,
        Super
    }

    public enum State
    {
        Normal,
        Reload,
        Empty
    }

    public enum GesturePhase
    {
        LEFT,
        RIGHT,
        UP,
        DOWN,
        NON
    }

    public enum Sound
    {
        Fire1,
        Fire2,
        Empty,
        Loaded,
        Jam,
        Reload,
        SlowMotionIn,
        SlowMotionOut
    }

    public XLevelAdditionData[] m_levelAdditionData
           = null;

    /// <summary>
    /// Value ammo is set to on Awake, after a completed reload, and when clip is raised while the
    /// gun is Empty.
    /// </summary>
    public int m_ammoCapacity = 3;
    public float m_reloadTime = 3f;
    public float m_onHitEffectTime = 0.5f;
    public float m_attackRange = 50f;
    public RateOfFire m_rateOffire = RateOfFire.Moderate;
    public float m_gestureSensitive = 100f;

    // need set
    protected Type _m_type;
    /// <summary>
    /// Set by each subclass's Init, which Awake calls, so it is meaningful only after Awake.
    /// </summary>
    public Type type
    {
        get { return _m_type; }
    }

    protected int _m_level = 1;
    public int level
    {
        get { return _m_level; }
        set
        {
            // The cap is 3 with no level data, otherwise the number of entries. There is no lower
            // bound, yet the clip setter indexes m_levelAdditionData[level - 1], so level must
            // stay at least 1.
            int maxLevel = 3;
            if (m_levelAdditionData.Length > 0)
            {
                maxLevel = m_levelAdditionData.Length;
            }
            _m_level = Mathf.Min(maxLevel, value);
        }
    }

    protected int _m_clip = 0;
    public virtual int clip
    {
        get
        {
            return _m_clip;
        }
        set
        {
            // Default cap of 10 applies only when there is no level data.
            int maxClip = 10;
            if (m_levelAdditionData.Length > 0)
            {
                maxClip = m_levelAdditionData[level - 1].m_maxClip;
            }

            // True when the new value is lower, i.e. a clip is being spent.
            bool isSpending = value - _m_clip < 0;
            // Only the upper bound is clamped. The revolver ignores the value and is pinned at 20,
            // so it never reaches the empty branch below and its GUI clip counter is never synced.
            if (type != Type.Revolver)
            {
                _m_clip = Mathf.Min(maxClip, value);
                XGameRuleManager.instance.gui.keyboard.gunGroup.SyncNumOfClip(type, _m_clip, maxClip);
            }
            else
            {
                _m_clip = 20;
            }

            XMain.instance.commonData.SyncGunData(type, _m_clip, level);

            // Example: clip 1 → 0 marks the gun Empty, and if it is the held gun the player is
            // switched to the revolver. Clip 3 → 2 takes the spending branch instead and
            // decrements ammo, which may start Reload through the ammo setter.
            if (_m_clip <= 0)
            {
                _m_state = State.Empty;
                if (XGameRuleManager.instance.player.curWeapon != null
                    && XGameRuleManager.instance.player.curWeapon.type == type)
                {
                    XGameRuleManager.instance.gui.keyboard.hideAllTxt = true;
                    XGameRuleManager.instance.gui.ShowReloadMsg(true);
                    // currently, not allow shot gun sustain. so switch to revolver.
                    XGameRuleManager.instance.player.SwitchWeapon(Type.Revolver);
                }
            }
            else if (isSpending)
            {
                ammo--;
            }
            else if (_m_state == State.Empty)
            {
                // Raising clip while Empty refills ammo; the state itself changes only through the
                // ammo setter's scene-gated branch.
                ammo = m_ammoCapacity;
            }
        }
    }

    // count ups for reload after fire
    private int _m_ammo = 3;
    public int ammo
    {
        get
        {
            return _m_ammo;
        }
        set
        {
            // The value is stored in every scene, but the subscriber call and the Reload/Normal
            // transition run only when the loaded scene is S101 or S102.
            _m_ammo = value;

            if (Application.loadedLevelName == "S101"
                || Application.loadedLevelName == "S102")
            {
                // Subscribers receive the new value as is, including zero or negative counts.
                if (_m_countClipDel != null) _m_countClipDel(_m_ammo);
                if (_m_ammo <= 0)
                {
                    _m_state = State.Reload;
                    if (XGameRuleManager.instance.player.curWeapon != null
                        && XGameRuleManager.instance.player.curWeapon.type == type)
                    {
                        XGameRuleManager.instance.gui.keyboard.hideAllTxt = true;
                        XGameRuleManager.instance.gui.ShowReloadMsg(true);
                        sound.PlayWithIndex((int)Sound.Reload);
                    }
                }
                else
                {
                    // Any positive ammo sets Normal, which also clears an Empty or Reload state.
                    _m_state = State.Normal;
                    if (XGameRuleManager.instance.player.curWeapon != null
                        && XGameRuleManager.instance.player.curWeapon.type == type)
                    {
                        XGameRuleManager.instance.gui.keyboard.hideAllTxt = false;
                        XGameRuleManager.instance.gui.ShowReloadMsg(false);
                    }
                }
            }
        }
    }    

    protected State _m_state = State.Normal;
    public State state
    {
        get { return _m_state; }
    }

    /// <summary>
    /// Set by a horizontal swipe during Reload; only then does Update start counting reload time.
    /// </summary>
    private bool _m_isReloaded = false;

    private XAudio _m_sound;
    public XAudio sound
    {
        get { return _m_sound; }
    }

    public float onHitEffectTime
    {
        get { return m_onHitEffectTime; }
    }

    public float attackRange
    {
        get { return m_attackRange; }
    }

    /// <summary>
    /// The square of the range, for comparing against squared distances
    /// without a root.
    /// </summary>
    public float sqrAttackRange
    {
        get { return m_attackRange * m_attackRange; }
    }

    /// <summary>
    /// Seconds counted since the swipe, compared against m_reloadTime.
    /// </summary>
    private float _m_reloadTimeCount = 0;
    private XUnit _m_focusEnemy = null;
    public XUnit focusEnemy
    {
        get { return _m_focusEnemy; }
        set
        {
            // LockSelected fires only on the change from null to an enemy; switching directly from
            // one enemy to another only calls OnFocus on the new one.
            if (_m_focusEnemy == null && value != null)
            {
                // _m_focusEnemy（注视的对象）是由Null转变为注视某个对象的时候触发
                XGameRuleManager.instance.gui.keyboard.gunGroup.LockSelected();
            }

            _m_focusEnemy = value;

            // Runs on every null assignment, even when the focus was already null. Every
            // Enemy-tagged object must carry an XUnit, and each gets TransQuestion(1f), the
            // counterpart of the 0.35f that AttackProcess gives to non-focused units.
            if (_m_focusEnemy == null)
            {
                // _m_focusEnemy（注视的对象）是由对象转变为Null的时候触发
                XGameRuleManager.instance.gui.keyboard.gunGroup.UnLockSelected();
                XGameRuleManager.instance.gui.keyboard.ClearButtonFireLoop();

                GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
                for (int i = 0; i < enemies.Length; ++i)
                {
                    XUnit unit = enemies[i].GetComponent<XUnit>();
                    unit.TransQuestion(1f);
                }
            }
            else
            {
                _m_focusEnemy.OnFocus();
            }
        }
    }

    private CountClipDel _m_countClipDel = null;
    /// <summary>
    /// Set replaces all subscribers, while Add and Remove combine with the existing list.
    /// </summary>
    public void SetCountClipDel(CountClipDel del)
    {
        _m_countClipDel = del;
    }

    public void AddCountClipDel(CountClipDel del)
    {
        _m_countClipDel += del;
    }

    public void RemoveCountClipDel(CountClipDel del)
    {
        _m_countClipDel -= del;
    }

    public virtual XSFX GetHitSFX()
    {
        return null;
    }

    /// <summary>
    /// Enabling the gun lets Update run, which OnEquiped turns off. Empty and Reload both show the
    /// reload message.
    /// </summary>
    public virtual void OnLoaded()
    {
        enabled = true;
        
        if (state == State.Empty)
        {
            XGameRuleManager.instance.gui.keyboard.hideAllTxt = true;
            XGameRuleManager.instance.gui.ShowReloadMsg(true);
        }
        else if (state == State.Reload)
        {
            XGameRuleManager.instance.gui.keyboard.hideAllTxt = true;
            XGameRuleManager.instance.gui.ShowReloadMsg(true);
        }
        else if (state == State.Normal)
        {
            XGameRuleManager.instance.gui.keyboard.hideAllTxt = false;
            XGameRuleManager.instance.gui.ShowReloadMsg(false);
        }
    }

    public virtual void OnUnLoaded()
    {
        // Clearing through the property rather than the field makes the GUI unlock and the
        // TransQuestion reset run.
        focusEnemy = null;
        enabled = false;
    }

    public virtual void OnHitPreEffect(XBaseAI ai)
    {
    }

    private OnReloadDel _m_onReloadDel = null;
    /// <summary>
    /// Same Set/Add/Remove pattern; the delegate is invoked once each time Update completes a
    /// reload.
    /// </summary>
    public void SetOnReloadDel(OnReloadDel del)
    {
        _m_onReloadDel = del;
    }

    public void AddOnReloadDel(OnReloadDel del)
    {
        _m_onReloadDel += del;
    }

    public void RemoveOnReloadDel(OnReloadDel del)
    {
        _m_onReloadDel -= del;
    }

    /// <summary>
    /// Acts only if the AI was running before the hit. A unit still outside its attack range of the
    /// player is translated on z by one frame of its speed.
    /// </summary>
    public virtual void OnHitEffect(XBaseAI ai, XAIState.State preState)
    {
        if (preState != XAIState.State.Run)
        {
            return;
        }

        if (!ai.unit.IsInAttackRange(XGameRuleManager.instance.player))
        {
            ai.unit.Translate(new Vector3(0f, 0f, ai.GetSpeed() * Time.deltaTime));
        }
    }

    public void OnEquiped()
    {
        enabled = false;
    }

    public void OnUnEquiped()
    {
    }

    /// <summary>
    /// Clears the focus only when the given unit is the current focus, so clean-up for any other
    /// unit leaves it alone.
    /// </summary>
    public void ClearFocusEnemy(XUnit unit)
    {
        if (focusEnemy == unit)
        {
            focusEnemy = null;
        }
    }

    // for take revolver
    public void ForceClearFocusEnemy()
    {
        // ClearFocus is called on the unit before the setter runs its null branch.
        if (focusEnemy != null)
        {
            focusEnemy.ClearFocus();
        }
        focusEnemy = null;
    }

    /// <summary>
    /// Seconds a single finger must stay stationary before Update enters Reload.
    /// </summary>
    private float _m_checkTimeToReload = 0.6f;
    private float _m_countTimeToReload = 0f;
    /// <summary>
    /// -1 means no finger is being tracked.
    /// </summary>
    private int _m_tempFingerID = -1;

    // issuse shot process
    public void IssuseAttack(ref string[] inputArray)
    {
        // Reload and Empty both reject the attack with the Empty sound; only Normal reaches
        // AttackProcess.
        if (state == State.Reload)
        {
            sound.PlayWithIndex((int)Sound.Empty);
            return;
        }
        else if (state == State.Empty)
        {
            sound.PlayWithIndex((int)Sound.Empty);
            return;
        }

        AttackProcess(ref inputArray);
    }

    #region other

    private Vector2 _m_beginPos = Vector2.zero;
    private Vector2 _m_endPos = Vector2.zero;

    private GesturePhase _m_curGesture = GesturePhase.NON;

    private void CheckGesture()
    {
        // A zero begin position means no Began was recorded, so the release is ignored; a touch
        // that began exactly at (0,0) is treated the same way.
        if (_m_beginPos == Vector2.zero)
        {
            return;
        }

        float disX = Mathf.Abs(_m_endPos.x - _m_beginPos.x);
        float disY = Mathf.Abs(_m_endPos.y - _m_beginPos.y);

        // The dominant axis picks the direction, and its distance must exceed m_gestureSensitive
        // in pixels. Example: begin (100,200), end (250,230) gives disX 150 > disY 30 and 150 >
        // 100, so RIGHT.
        if (disX > disY)
        {
            if (_m_endPos.x - _m_beginPos.x > 0f && disX > m_gestureSensitive)
            {
                _m_curGesture = GesturePhase.RIGHT;
            }
            else if (_m_endPos.x - _m_beginPos.x < 0f && disX > m_gestureSensitive)
            {
                _m_curGesture = GesturePhase.LEFT;
            }
            else
            {
                _m_curGesture = GesturePhase.NON;
            }
        }
        else
        {
            if (_m_endPos.y - _m_beginPos.y > 0f && disY > m_gestureSensitive)
            {
                _m_curGesture = GesturePhase.UP;
            }
            else if (_m_endPos.y - _m_beginPos.y < 0f && disY > m_gestureSensitive)
            {
                _m_curGesture = GesturePhase.DOWN;
            }
            else
            {
                _m_curGesture = GesturePhase.NON;
            }
        }

        // Positions are reset so each swipe is judged once.
        _m_beginPos = _m_endPos = Vector2.zero;

        // Only horizontal swipes arm the reload; vertical or too-short swipes leave it unarmed.
        if (_m_curGesture == GesturePhase.LEFT || _m_curGesture == GesturePhase.RIGHT)
        {
            _m_curGesture = GesturePhase.NON;
            _m_isReloaded = true;
            XGameRuleManager.instance.gui.ShowReloadMsg(false);

            sound.PlayWithIndex((int)Sound.Loaded);
        }
    }

    #endregion

    /// <summary>
    /// Each string in inputArray is an alternative input, and the first one OnHit accepts is used.
    /// </summary>
    protected virtual void AttackProcess(ref string[] inputArray)
    {
        // Without a focus, enemies are scanned in FindGameObjectsWithTag order, and the first one
        // that accepts an input ends the attack.
        if (focusEnemy == null)
        {
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            foreach (GameObject enemy in enemies)
            {
                XUnit it = enemy.GetComponent<XUnit>();
                for (int i = 0; i < inputArray.Length; ++i)
                {
                    string input = inputArray[i];
                    if (it.OnHit(input))
                    {
                        // If the unit is not checkmated, it becomes the focus, its next answer
                        // character is shown, and every other enemy gets TransQuestion(0.35f). If
                        // this one hit checkmated it, a clip is spent unless the round is Bonus.
                        if (!it.isCheckmate)
                        {
                            focusEnemy = it;
                            XGameRuleManager.instance.gui.keyboard.ShowButtonFireLoop(it.GetNextAnsChar());
                            foreach (GameObject other in enemies)
                            {
                                XUnit unit = other.GetComponent<XUnit>();
                                if (unit != focusEnemy)
                                {
                                    unit.TransQuestion(0.35f);
                                }
                            }
                        }
                        else
                        {
                            if (XGameRuleManager.instance.curRound.mode != XGameRound.Mode.Bonus)
                            {
                                --clip;
                            }
                        }

                        // NOTE: not loop anymore in Android but to random play fire1/2!
                        sound.PlayWithIndex(Random.Range((int)Sound.Fire1, (int)Sound.Fire2 + 1));

                        XGameRuleManager.instance.gui.keyboard.gunGroup.curGun.Fire();
                        XGameRuleManager.instance.gui.keyboard.ShowButtonFire(input);
                        
                        // Returning ends the scan, so one attack affects at most one enemy.
                        return;
                    }
                    else if (i == 0)
                    {
                        // OnMiss is reported only for the first input, so the alternative inputs
                        // add no extra misses per enemy.
                        it.OnMiss(input);
                    }
                }
            }
        }
        else
        {
            bool isHited = false;
            for (int i = 0; i < inputArray.Length; ++i)
            {
                string input = inputArray[i];
                if (focusEnemy.OnHit(input))
                {
                    // A null focusEnemy after OnHit is treated as the enemy being finished, so a
                    // clip is spent outside Bonus rounds.
                    if (focusEnemy != null)
                    {
                        XGameRuleManager.instance.gui.keyboard.ShowButtonFireLoop(focusEnemy.GetNextAnsChar());
                    }
                    else
                    {
                        if (XGameRuleManager.instance.curRound.mode != XGameRound.Mode.Bonus)
                        {
                            --clip;
                        }
                    }

                    // NOTE: not loop anymore in Android!
                    sound.PlayWithIndex(Random.Range((int)Sound.Fire1, (int)Sound.Fire2 + 1));

                    XGameRuleManager.instance.gui.keyboard.gunGroup.curGun.Fire();
                    XGameRuleManager.instance.gui.keyboard.ShowButtonFire(input);
                    isHited = true;
                    break;
                }
                else if (i == 0)
                {
                    focusEnemy.OnMiss(input);
                }
            }

            // Only the focused path plays Jam when no input matches; the unfocused path stays
            // silent.
            if (!isHited)
            {
                sound.PlayWithIndex((int)Sound.Jam);
            }
        }
    }

    protected virtual void Init()
    {
    }

    protected virtual void Run()
    {
    }

    protected void Awake()
    {
        // Order matters: the sound must be cached, and Init must set the type, before the ammo
        // setter compares this gun's type with the current weapon.
        _m_sound = GetComponent<XAudio>();

        Init();

        ammo = m_ammoCapacity;
    }

    protected void Update()
    {
        if (_m_state == State.Normal)
        {
            #region reload process
            // The hold-to-reload check tests the player's current weapon, not this gun. It is
            // skipped for EagleEye and MachineGun, when there is no round, and in Bonus rounds.
            if (XGameRuleManager.instance.player.curWeapon != null
                && XGameRuleManager.instance.player.curWeapon.type != Type.EagleEye
                && XGameRuleManager.instance.player.curWeapon.type != Type.MachineGun
                && XGameRuleManager.instance.curRound != null
                && XGameRuleManager.instance.curRound.mode != XGameRound.Mode.Bonus)
            {
                // Only single-touch frames count; with any other touch count, the timer and the
                // tracked finger are left as they are.
                if (Input.touchCount == 1)
                {
                    Touch it = Input.touches[0];

                    if (it.phase == TouchPhase.Stationary)
                    {
                        if (_m_tempFingerID == -1)
                        {
                            _m_tempFingerID = it.fingerId;
                        }

                        if (_m_tempFingerID == it.fingerId)
                        {
                            // Example: at 60 fps, the counter needs about 36 frames of stationary
                            // touch to reach 0.6 s, and Reload starts on the following frame; the
                            // counter and finger are then reset.
                            if (_m_countTimeToReload >= _m_checkTimeToReload)
                            {
                                _m_state = State.Reload;
                                
                                // The reload message and sound appear only if this gun is the one
                                // held.
                                if (XGameRuleManager.instance.player.curWeapon.type == this.type)
                                {
                                    XGameRuleManager.instance.gui.keyboard.hideAllTxt = true;
                                    XGameRuleManager.instance.gui.ShowReloadMsg(true);
                                    sound.PlayWithIndex((int)Sound.Reload);
                                }
                                _m_countTimeToReload = 0f;
                                _m_tempFingerID = -1;
                            }
                            else
                            {
                                _m_countTimeToReload += Time.deltaTime;
                            }
                        }
                        else
                        {
                            _m_countTimeToReload = 0;
                            _m_tempFingerID = -1;
                        }
                    }
                    else
                    {
                        // A moved, began or ended phase restarts the hold.
                        _m_countTimeToReload = 0f;
                        _m_tempFingerID = -1;
                    }
                }
            }
                    #endregion
        }
        else if (state == State.Reload)
        {
            #region gesture process
            // Began stores the start position; Ended stores the end position and classifies the
            // swipe.
            if (Input.touchCount == 1)
            {
                Touch it = Input.touches[0];

                if (it.phase == TouchPhase.Began)
                {
                    _m_beginPos = it.position;
                }
                else if (it.phase == TouchPhase.Ended)
                {
                    _m_endPos = it.position;
                    CheckGesture();
                }
            }
            #endregion

            #region check reload
            if (_m_isReloaded)
            {
                // The reload completes only after the swipe plus strictly more than m_reloadTime
                // seconds (3 by default). Refilling ammo here also runs the ammo setter's Normal
                // branch in S101/S102.
                if (_m_reloadTimeCount > m_reloadTime)
                {
                    _m_state = State.Normal;
                    XGameRuleManager.instance.gui.ShowReloadMsg(false);
                    XGameRuleManager.instance.gui.keyboard.hideAllTxt = false;
                    _m_isReloaded = false;
                    _m_reloadTimeCount = 0;
                    ammo = m_ammoCapacity;

                    if (_m_onReloadDel != null)
                    {
                        _m_onReloadDel();
                    }
                }
                else
                {
                    _m_reloadTimeCount += Time.deltaTime;
                }
            }
            #endregion
        }

        // Per-frame hook for subclasses, called in every state.
        Run();
    }
}
