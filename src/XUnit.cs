/*
 * Drives one enemy built around a typing question in a child XQuestion: player input is pushed
 * into the question, and each time it reaches checkmate the unit's world count drops and the
 * vocabulary is refreshed, until the count hits zero and the unit dies. The death paths report
 * ranking, score, typing speed and energy to XGameRuleManager, fire and clear the death delegates,
 * and reparent the unit under the terrain. A stack of question modes lets several sources set the
 * question's mode and later remove their own push. Animation callbacks fire the unit's weapon on
 * attack key frames and play step sounds while running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public delegate void OnAttackCompleteDelegate();
public delegate void OnHitByPlayer();
public delegate void OnMissByPlayer();
public delegate void OnDeathDel(XUnit unit);
public delegate void OnNumOfWorldChanged(int numOfWorld);

public class XUnit : MonoBehaviour
{
    /// <summary>
    /// Alife holds until OnDeath, OnBombDeath or OnSuicide records how the unit went.
    /// </summary>
    public enum DeathType
    {
        Death,
        BombDeath,
        Suicide,
        Alife,
    }

    public enum SuicideMode 
    {
        Normal,
        Bomb,
    }
		
    /// <summary>
    /// Number of questions still to clear; isCheckmate decrements it and GetCurrentVocColor tints
    /// the question by it.
    /// </summary>
    public int m_numOfWorld = 1;
    public int m_maxVocLength = 6;
		public int m_minVocLength = 6;
    public float m_speed = 1f;
    public float m_jumpHeight = 5f;
    public int m_score = 300;
    public float m_eagleEyeEnergy = 2.5f;
    /// <summary>
    /// Move places this at the full distance, and on-hit effects are parented to it.
    /// </summary>
    public Transform m_ref;
    /// <summary>
    /// Prefab only; Awake instantiates it into _m_weapon under this unit, and the rest of the class
    /// uses that copy.
    /// </summary>
    public XWeapon m_weapon;
    public AudioClip m_stepSound;
    public XSFX m_onHitSFXLeft;
    public XSFX m_onHitSFXRight;
    protected Transform _m_trans;
    protected XQuestion _m_question;
		protected OnDeathDel _m_onDeathDel = null;

    private float _m_speed = 1f;
    private XAnimController _m_animController;
    /// <summary>
    /// Holds XQuestion.Mode values, newest on top.
    /// </summary>
    private Stack _m_questionModeStack = new Stack();
    private bool _m_invincible;
    private XWeapon _m_weapon;
    private OnHitByPlayer _m_onHitByPlayerDel;
    private OnMissByPlayer _m_onMisssByPlayerDel;
		private OnAttackCompleteDelegate _m_onAttackCompleteDelegate = null;
		private OnNumOfWorldChanged _m_onNumOfWorldDelegate = null;

    private DeathType _m_deathType = DeathType.Alife;
    private SuicideMode _m_suicideMode;
    /// <summary>
    /// Flips on every PlayOnHitSFX call so the side effects alternate right, left, right.
    /// </summary>
    private bool _m_isPlayRightOnHitSFX = true;

    /// <summary>
    /// Set while the update coroutine runs, so Update never starts a second one.
    /// </summary>
    private bool _m_bDoUpdate = false;

    public int score
    {
        get
        {
            return m_score;
        }
    }

    public float speed
    {
        get
        {
            return _m_speed;
        }
        set
        {
            _m_speed = value;
        }
    }

    /// <summary>
    /// Reading this has side effects: when the question is checkmate it decrements m_numOfWorld,
    /// notifies the world-count delegate and, while worlds remain, refreshes the vocabulary, drops
    /// weapon focus and returns false; only at zero does it return true. E.g. with 2 worlds the
    /// first checkmate leaves 1 and gives false, the second leaves 0 and gives true. With no
    /// question it is always true.
    /// </summary>
    public bool isCheckmate
    {
        get
        {
            if (_m_question != null)
            {
                if (_m_question.IsCheckmate())
                {
                    --m_numOfWorld;
                    if (m_numOfWorld > 0)
                    {
                        ReflashVoc();
                        XGameRuleManager.instance.player.curWeapon.ClearFocusEnemy(this);
                        if (_m_onNumOfWorldDelegate != null)
                        {
                            _m_onNumOfWorldDelegate(m_numOfWorld);
                        }
                    }
                    else
                    {
                        if (_m_onNumOfWorldDelegate != null)
                        {
                            _m_onNumOfWorldDelegate(m_numOfWorld);
                        }
                        
                        return true;
                    }
                }
                return false;
            }
            return true;
        }
    }
    public DeathType deathType
    {
        get
        {
            return _m_deathType;
        }
    }
    /// <summary>
    /// Shows or hides the question only when the value changes; the setter needs a question to
    /// exist.
    /// </summary>
    public bool invincible
    {
        get
        {
            return _m_invincible;
        }
        set
        {
            if (_m_invincible != value)
            {
                _m_invincible = value;
                if (_m_invincible)
                {
                    _m_question.Show(false);
                }
                else
                {
                    _m_question.Show(true);
                }
            }
        }
    }
    public XWeapon weapon
    {
        get
        {
            return _m_weapon;
        }
    }
    public string qString
    {
        get
        {
            return _m_question.qString;
        }
    }
    public string ansUIString
    {
        get
        {
            return _m_question.ansUIString;
        }
    }
    public Transform refPos
    {
        get
        {
            return m_ref;
        }
    }
    public Transform refQPos
    {
        get
        {
            return _m_question.transform;
        }
    }
    public bool isEquipQuestion(XQuestion q)
    {
        if (_m_question == q)
        {
            return true;
        }
        return false;
    }
    public void TransQuestion(float alpha)
    {
        if (_m_question != null)
        {
            Color c = _m_question.Color;
            c.a = alpha;
            _m_question.Color = c;
        }
    }
    public string GetNextAnsChar()
    {
        if (_m_question != null)
        {
            return _m_question.GetNextAnsChar();
        }
        return string.Empty;
    }
    public void Flashing(Color c, float time)
    {
        if (_m_animController != null)
        {
            _m_animController.Flashing(c, time);
        }
    }
	/// <summary>
	/// The current weapon's effect is reparented to refPos, its former world position becoming its
	/// local offset. A side effect is then cloned from the right or left prefab in turn; the side
	/// flips even when that prefab is missing, so the next call uses the other one.
	/// </summary>
	public void PlayOnHitSFX()
    {
        XSFX sfx = XGameRuleManager.instance.player.curWeapon.GetHitSFX();
        if (sfx != null)
        {
            Vector3 p = sfx.transform.position;
            sfx.transform.parent = refPos;
            sfx.transform.localPosition = p;
            sfx.Play(null);
        }

        XSFX sideSfx = null;
        if (_m_isPlayRightOnHitSFX && m_onHitSFXRight != null)
        {
            sideSfx = Instantiate(m_onHitSFXRight) as XSFX;
        }
        else if (!_m_isPlayRightOnHitSFX && m_onHitSFXLeft != null)
        {
            sideSfx = Instantiate(m_onHitSFXLeft) as XSFX;
        }
        _m_isPlayRightOnHitSFX = !_m_isPlayRightOnHitSFX;
        if (sideSfx != null)
        {
            Vector3 p = sideSfx.transform.position;
            sideSfx.transform.parent = refPos;
            sideSfx.transform.localPosition = p;
            sideSfx.Play(null);
        }
    }

    /// <summary>
    /// Takes effect on the question at once; PopQuestionMode later removes this push.
    /// </summary>
    public void PushQuestionMode(XQuestion.Mode mode)
    {
        _m_questionModeStack.Push(mode);
        if (_m_question != null)
        {
            _m_question.mode = mode;
        }
    }
    /// <summary>
    /// Takes the newest push of mode out, wherever it lies, so that a mode pushed after it (a
    /// sprinter's FirstOnly over a gun's mode) stays. The question then takes the mode now on top;
    /// if the stack is empty it keeps its mode.
    /// </summary>
    public XQuestion.Mode PopQuestionMode(XQuestion.Mode mode)
    {
        // ToArray lists the stack top first, so Remove drops the first match, which is the newest
        // push.
        ArrayList modes = new ArrayList(_m_questionModeStack.ToArray());
        modes.Remove(mode);
        // Stack's constructor pushes items in list order, so reversing first puts the old top back
        // on top. E.g. pushes A, B, A give [A, B, A]; removing A leaves [B, A], reversed to [A,
        // B], rebuilt with B on top.
        modes.Reverse();
        _m_questionModeStack = new Stack(modes);
        if (_m_question != null && _m_questionModeStack.Count > 0)
        {
            _m_question.mode = (XQuestion.Mode)_m_questionModeStack.Peek();
        }
        // Returns the argument whether or not it was found.
        return mode;
    }

    /// <summary>
    /// Add and Remove combine into the multicast delegate, while the Set methods replace every
    /// subscriber; the same pattern repeats for the other three events.
    /// </summary>
    public void AddOnHitByPlayerDelegate(OnHitByPlayer del)
    {
        _m_onHitByPlayerDel += del;
    }
    public void SetOnHitByPlayerDelegate(OnHitByPlayer del)
    {
        _m_onHitByPlayerDel = del;
    }
    public void RemoveOnHitByPlayerDelegate(OnHitByPlayer del)
    {
        _m_onHitByPlayerDel -= del;
    }

    public void AddOnNumOfWorldChangedDelegate(OnNumOfWorldChanged del)
    {
        _m_onNumOfWorldDelegate += del;
    }
    public void SetOnNumOfWorldChangedDelegate(OnNumOfWorldChanged del)
    {
        _m_onNumOfWorldDelegate = del;
    }
    public void RemoveOnNumOfWorldChangedDelegate(OnNumOfWorldChanged del)
    {
        _m_onNumOfWorldDelegate -= del;
    }

    public void AddOnMissByPlayerDelegate(OnMissByPlayer del)
    {
        _m_onMisssByPlayerDel += del;
    }
    public void SetOnMissByPlayerDelegate(OnMissByPlayer del)
    {
        _m_onMisssByPlayerDel = del;
    }
    public void RemoveOnMissByPlayerDelegate(OnMissByPlayer del)
    {
        _m_onMisssByPlayerDel -= del;
    }
    public void AddOnDeathDel(OnDeathDel del)
    {
        _m_onDeathDel += del;
    }
    public void SetOnDeathDel(OnDeathDel del)
    {
        _m_onDeathDel = del;
    }
    public void RemoveOnDeathDel(OnDeathDel del)
    {
        _m_onDeathDel -= del;
    }
    /// <summary>
    /// move.z is used as a rotation angle about X; x and y then move the unit along its own,
    /// already rotated, axes.
    /// </summary>
    public void Translate(Vector3 move)
    {
        _m_trans.Rotate(new Vector3(move.z, 0, 0));
        _m_trans.Translate(new Vector3(move.x, move.y, 0));
    }
    /// <summary>
    /// Stands the unit at x on the X axis and tilts it about X toward (y, z), negated for negative
    /// z; e.g. pos (2, 0, 5) gives a 90° angle and puts m_ref about 5.39 up, the whole vector's
    /// length including x.
    /// </summary>
    public void Move(Vector3 pos)
    {
        _m_trans.position = new Vector3(pos.x, 0, 0);
        _m_trans.rotation = Quaternion.identity;
        float angle = Vector3.Angle(new Vector3(0, pos.y, pos.z), new Vector3(0, 1, 0));
        if (pos.z < 0)
        {
            angle = -angle;
        }
        _m_trans.Rotate(new Vector3(angle, 0, 0));

        if (m_ref != null)
        {
            float dis = pos.magnitude;
            m_ref.localPosition = new Vector3(0, dis, 0);
        }
    }
    /// <summary>
    /// False whenever the unit has no weapon.
    /// </summary>
    public bool IsInAttackRange(XPlayer player)
    {
        if ((_m_weapon != null) && (player.GetDistanceWithPlayer(this) <= _m_weapon.range))
        {
            return true;
        }
        return false;
    }
    public void ReflashVoc()
    {
        if (_m_question != null)
        {
            _m_question.ReflashVoc();
            _m_question.Color = GetCurrentVocColor(m_numOfWorld);
        }
    }
    /// <summary>
    /// Each successful hit removes one answer character; unlike OnHit it fires no miss delegate and
    /// records no kill achievement.
    /// </summary>
    public bool OnShotgunHit()
    {
        if (invincible == false && _m_question != null)
        {
            if (_m_question.RemoveLastOne())
            {
                if (_m_onHitByPlayerDel != null)
                {
                    _m_onHitByPlayerDel();
                }

                Flashing(Color.red, 0.1f);
                // Plays the weapon's hit effect too.
                PlayOnHitSFX();
                // isCheckmate is read once here, so a hit that clears the last world leads
                // straight to OnDeath.
                if (isCheckmate)
                {
                    OnDeath();
                }
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Pushes the answer and forces checkmate but does not call OnDeath; the death is left to the
    /// next read of isCheckmate.
    /// </summary>
    public bool OnEagleEyeHit(string s)
    {
        if (invincible == false && _m_question != null)
        {
            if (_m_question.PushTheAns(s))
            {
                _m_question.ForceCheckmate();
                return true;
            }
        }
        return false;
    }
    public bool OnHit(string s)
    {
        // isCheckmate is read here and again after the push, and each read can consume a
        // checkmate, such as one left by OnEagleEyeHit.
        if (invincible == false && isCheckmate == false && _m_question != null)
        {
            if (_m_question.PushTheAns(s))
            {
                if (_m_onHitByPlayerDel != null)
                {
                    _m_onHitByPlayerDel();
                }

                Flashing(Color.red, 0.1f);
                PlayOnHitSFX();

                if (isCheckmate)
                {
                    OnDeath();
                    
                    // The kill achievement uses the question's rank as it stands after OnDeath has
                    // run.
                    XMain.instance.commonData.achievementSystem.EnemyKilled(XGameRuleManager.instance.player.curWeapon.type, new int[] { (int)_m_question.rank });
                }
                return true;
            }
            // Reached only when a vulnerable unit rejects the character.
            if (_m_onMisssByPlayerDel != null)
            {
                _m_onMisssByPlayerDel();
            }
        }

        return false;
    }
    public void OnMiss(string s)
    {
        _m_question.PushWrongAns(s);
    }
    /// <summary>
    /// Completion delegates accumulate until the Attack animation completes, where they run once
    /// and are cleared. Attacking makes the unit invincible, which hides its question, and drops it
    /// from the weapon's focus.
    /// </summary>
    public void OnAttack(OnAttackCompleteDelegate del)
    {
        if (del != null)
        {
            _m_onAttackCompleteDelegate += del;
        }
        invincible = true;
        XGameRuleManager.instance.player.curWeapon.ClearFocusEnemy(this);
    }

    /// <summary>
    /// Death delegates are cleared after running so they fire once. Reparenting under the terrain
    /// keeps the body in the world, and TurnOffQuestion hides the question 0.07 s later. Score,
    /// typing speed and eagle-eye energy are credited only on this path.
    /// </summary>
    public virtual void OnDeath()
    {
        _m_deathType = DeathType.Death;
        _m_question.PlayTextToSpeach();
        if (_m_onDeathDel != null)
        {
            _m_onDeathDel(this);
        }
        _m_onDeathDel = null;
        XGameRuleManager.instance.ProcessRanking(_m_question.CheckRankingTime(), this);
        _m_trans.parent = XGameRuleManager.instance.terrainGenerate.transform;
        StartCoroutine("TurnOffQuestion");
        XGameRuleManager.instance.result.score += score;
        XGameRuleManager.instance.result.SetTypingSpeed(_m_question.speed,qString.Length, qString.Length);
        XGameRuleManager.instance.player.AddEgaleEyeEnargy(m_eagleEyeEnergy);
        XGameRuleManager.instance.player.curWeapon.ClearFocusEnemy(this);
    }
    /// <summary>
    /// Forces rank D, hides the question through invincible and the explicit Show, and records a
    /// typing speed of 0 for the full question length; no score or energy is awarded.
    /// </summary>
    public void OnBombDeath()
    {
        _m_deathType = DeathType.BombDeath;
        if (_m_onDeathDel != null)
        {
            _m_onDeathDel(this);
        }
        _m_onDeathDel = null;
        XGameRuleManager.instance.ForceRanking(XQuestion.Rank.RankD, this);
        invincible = true;
        _m_trans.parent = XGameRuleManager.instance.terrainGenerate.transform;
        _m_question.Show(false);
        XGameRuleManager.instance.result.SetTypingSpeed(0, 0, qString.Length);
        XGameRuleManager.instance.player.curWeapon.ClearFocusEnemy(this);
    }
		
		/// <summary>
		/// Same bookkeeping as OnBombDeath, differing only in the recorded death type.
		/// </summary>
		public void OnSuicide()
    {
        _m_deathType = DeathType.Suicide;
        if (_m_onDeathDel != null)
        {
            _m_onDeathDel(this);
        }
        _m_onDeathDel = null;
        XGameRuleManager.instance.ForceRanking(XQuestion.Rank.RankD, this);
        invincible = true;
        _m_trans.parent = XGameRuleManager.instance.terrainGenerate.transform;
        _m_question.Show(false);
        XGameRuleManager.instance.result.SetTypingSpeed(0, 0, qString.Length);
        XGameRuleManager.instance.player.curWeapon.ClearFocusEnemy(this);
    }

    public void OnFocus()
    {
        _m_question.OnFocus();
        _m_question.Color = Color.yellow;
    }
    /// <summary>
    /// Restores the colour for the current world count.
    /// </summary>
    public void ClearFocus()
    {
        _m_question.ClearFocus();
        _m_question.Color = GetCurrentVocColor(m_numOfWorld);
    }
    public void PlayAnim(XAnimController.Anim anim)
    {
        _m_animController.PlayAnim(anim);
    }
    /// <summary>
    /// Passes the player distance and the two range bounds through to the question.
    /// </summary>
    public void ProcessDiscountMode(float far, float near)
    {
        _m_question.ProcessDiscountMode(XGameRuleManager.instance.player.GetDistanceWithPlayer(this), far, near);
    }
    //************protected**************
    protected void Awake()
    {
        _m_trans = transform;
        _m_question = GetComponentInChildren<XQuestion>();
        if (_m_question != null)
        {
            // The question's lengths are the Inspector bounds plus the difficulty's additive
            // length, e.g. 6 and 6 plus 2 give 8 to 8.
            _m_question.Init(m_minVocLength + XGameRuleManager.instance.difficulyVocAdditiveLength, 
															  m_maxVocLength + XGameRuleManager.instance.difficulyVocAdditiveLength);
            _m_question.Color = GetCurrentVocColor(m_numOfWorld);
        }

        _m_animController = GetComponentInChildren<XAnimController>();
        if (_m_animController != null)
        {
            // These callbacks are this class's only path to firing the weapon and playing step
            // sounds.
            _m_animController.AddAnimCompleteDelegate(OnAnimCompleteDelegate);
            _m_animController.AddAnimFrameDelegate(OnAnimFrameDelegate);
            _m_animController.jumpHeight = m_jumpHeight;
        }
        if (m_weapon != null)
        {
            // Each unit gets its own copy of the weapon prefab, parented under it.
            _m_weapon = Instantiate(m_weapon) as XWeapon;
            _m_weapon.transform.parent = transform;
        }

        speed = m_speed;
    }
    protected void OnEnable()
    {
        // The question starts hidden each time the unit is enabled.
        if (_m_question != null)
        {
            _m_question.Show(false);
        }
    }
    protected void Update()
    {
        // The coroutine has no yield before its end, so StartCoroutine runs it to completion at
        // once and the flag is clear again before Update returns; the body effectively runs every
        // frame.
        if (_m_bDoUpdate == false)
        {
            _m_bDoUpdate = true;
            StartCoroutine("__Coroutine_DoUpdate");
        }
    }

    private IEnumerator __Coroutine_DoUpdate()
    {
        // Character size is not rescaled while the unit is invincible.
        if (_m_invincible == false)
        {
            AutoAdjectCharSize();
        }
        // In Discount mode, a sniper rifle rescales the question for every enemy it is not focused
        // on, using the rifle's far and near bounds.
        if (_m_question.mode == XQuestion.Mode.Discount)
        {
            XGun weapon = XGameRuleManager.instance.player.curWeapon;
            if (weapon.type == XGun.Type.SniperRifle)
            {
                if (weapon.focusEnemy != this)
                {
                    XSniperRifle sr = weapon as XSniperRifle;
                    ProcessDiscountMode(sr.m_far, sr.m_near);
                }
            }
        }
        _m_bDoUpdate = false;
        yield break;
    }
    /// <summary>
    /// Size follows player distance over 0 to 50 units: e.g. 25 gives 0.5 and a size of 1.275, and
    /// 50 or more gives 1.9.
    /// </summary>
    private void AutoAdjectCharSize()
    {
        XPlayer player = XGameRuleManager.instance.player;
        if (player != null)
        {
            float dis = XGameRuleManager.instance.player.GetDistanceWithPlayer(this);
            float clampValue = Mathf.Clamp01(dis / 50);
            float size = Mathf.Lerp(0.65f, 1.9f, clampValue);
            _m_question.ScaleCharacterSize(size);
        }
    }

    /// <summary>
    /// Only Attack completion does anything: pending attack-complete delegates run once and are
    /// cleared.
    /// </summary>
    private void OnAnimCompleteDelegate(XAnimController.Anim anim)
    {
        switch (anim)
        {
            case XAnimController.Anim.Attack:
                {
								if (_m_onAttackCompleteDelegate != null)
                    {
									_m_onAttackCompleteDelegate();
                    }
                    _m_onAttackCompleteDelegate = null;
                }
                break;
            case XAnimController.Anim.Death:
                break;
            case XAnimController.Anim.Hit:
                break;
            case XAnimController.Anim.Run:
                break;
        }
    }
    private void OnAnimFrameDelegate(XAnimController.Anim anim, int frame)
    {
        switch (anim)
        {
            case XAnimController.Anim.Attack:
                {
                    // The break stops after the first matching key frame, so the weapon fires at
                    // most once per frame event, aimed at the player from refPos.
                    if (_m_animController.m_onAttackKeyFrame.Length > 0)
                    {
                        foreach (int f in _m_animController.m_onAttackKeyFrame)
                        {
                            if (f == frame)
                            {
                                if (_m_weapon != null)
                                {
                                    _m_weapon.OnAttack(XGameRuleManager.instance.player, refPos.position);
                                }
                                break;
                            }
                        }
                    }
                }
                break;
            case XAnimController.Anim.Death:
                break;
            case XAnimController.Anim.Hit:
                break;
            case XAnimController.Anim.Run:
                {
                    // No break here, so a frame listed twice plays the step sound twice.
                    if (_m_animController.m_onStepKeyFrame.Length > 0)
                    {
                        foreach (int f in _m_animController.m_onStepKeyFrame)
                        {
                            if ((f == frame) && (m_stepSound != null))
                            {
                                XMain.instance.soundEffect.PlayWithClip(m_stepSound);
                            }
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The 0.07 s delay keeps the question briefly visible after a kill before hiding it.
    /// </summary>
    private IEnumerator TurnOffQuestion()
    {
        yield return new WaitForSeconds(0.07f);
        _m_question.Show(false);
    }
		
		/// <summary>
		/// Three or more worlds get one tint, exactly two another, and one, zero or fewer plain
		/// white.
		/// </summary>
		private Color GetCurrentVocColor(int numOfWorld)
		{
			if(numOfWorld >= 3)
			{
				return new Color32(0xe0,0x70,0xff,0xff);
			}
			
			if(numOfWorld == 2)
			{
				return new Color32(0xf0,0xca,0xff,0xff);
			}
			
			return Color.white;
		}
}
