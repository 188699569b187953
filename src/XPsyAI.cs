/*
 * Drives one enemy through a run, ready, attack, hit and death cycle, with one reused state object
 * per phase handed out by GetState. The run state closes in and, after time spent inside its
 * attack range, hands over to the ready state, which counts down to an attack. A finished or
 * cancelled attack backs the unit off, adds a short sideways drift and returns it to running. Hits
 * pause the cycle for the weapon's hit time and then resume the earlier phase, and a world-change
 * event during a hit turns into the cancelled-attack retreat. The outer class's switch timer,
 * drift values and cancel flag are shared state that the nested states read and write.
 */
using UnityEngine;

public class XPsyAI : XBaseAI
{
    /// <summary>
    /// Played when the run state first starts sprinting inside attack range; if left null, no sound
    /// plays.
    /// </summary>
    public AudioClip            m_switchSound;

    /// <summary>
    /// GetSpeed clamps the player distance between m_slowDownRangeMin and m_slowDownRangeMax and
    /// maps it to 0..1 for the multiplier lerp; equal bounds skip the mapping.
    /// </summary>
    public float                m_slowDownRangeMax = 40;
    public float                m_slowDownRangeMin = 30;
    public float                m_slowDownRangeMaxSpeedMul = 2;
    public float                m_slowDownRangeMinSpeedMul = 1;
    /// <summary>
    /// Seconds the ready state waits before attacking, before any global delay is added.
    /// </summary>
    public float                m_goAttackTime = 3;
    /// <summary>
    /// Seconds the attack state spends backing off after an attack ends or is cancelled.
    /// </summary>
    public float                m_rebackTime = 1;
    /// <summary>
    /// Bound of the random sideways speed picked on retreat, drawn from -m_changeXDir to
    /// m_changeXDir.
    /// </summary>
    public float                m_changeXDir = 15;
    /// <summary>
    /// Seconds the run state counts inside attack range before switching to ReadyAttack.
    /// </summary>
    public float                m_switchTime = 2;
    /// <summary>
    /// Grows only while the run state is in range and is cleared only on the switch to ReadyAttack,
    /// so in-range time from earlier visits adds up.
    /// </summary>
    float                       _m_switchTimeCount;
    /// <summary>
    /// True once the sprint animation and sound have started for the current approach; cleared on
    /// the switch to ReadyAttack and by a world change during a hit, so both start again next time.
    /// </summary>
    bool                        _m_isSwitch;
    /// <summary>
    /// Remaining seconds of sideways drift, set to 0.5 by the attack state's retreat and counted
    /// down by the run state.
    /// </summary>
    float                       _m_changeXTimeCount;
    float                       _m_randomChangeX;
    /// <summary>
    /// Set by the hit state's world-change handler so the next Attack entry retreats instead of
    /// attacking; Attack's Exit clears it.
    /// </summary>
    bool                        _m_cancelAttack;

    internal XRunState          _m_runState     = new XRunState();
    internal XReadyAttackState  _m_readyAttackState = new XReadyAttackState();
    internal XAttackState       _m_attackState  = new XAttackState();
    internal XHitState          _m_hitState     = new XHitState();
    internal XDeathState        _m_deathState   = new XDeathState();

    /// <summary>
    /// Returns a signed forward speed: a distance-scaled positive value when enemySlowDown is above
    /// zero, otherwise a negative value capped at 5 that moves the unit backward.
    /// </summary>
    public override float GetSpeed()
    {
        // Equal range bounds would divide by zero in the mapping, so that case uses the
        // unmultiplied speed.
        if (m_slowDownRangeMax - m_slowDownRangeMin != 0)
        {
            float distance = XGameRuleManager.instance.player.GetDistanceWithPlayer(unit);
            distance = Mathf.Clamp(distance, m_slowDownRangeMin, m_slowDownRangeMax);
            float distance01 = (distance - m_slowDownRangeMin) / (m_slowDownRangeMax - m_slowDownRangeMin);
            if (XGameRuleManager.instance.enemySlowDown > 0)
            {
                // With the default multipliers 1 and 2, distance01 0.5 gives 1.5 times unit.speed.
                return unit.speed * Mathf.Lerp(m_slowDownRangeMinSpeedMul, m_slowDownRangeMaxSpeedMul, distance01);
            }
            else
            {
                // Example: unit.speed 10 and distance01 0 give lerp 1, so 0.1 * 1 * 30 = 3 and the
                // result is -3; speed 5 at distance01 1 gives 0.2 * 2 * 30 = 12, capped to -5.
                return -1 * Mathf.Min(5, (1.0f / unit.speed) * Mathf.Lerp(m_slowDownRangeMinSpeedMul, m_slowDownRangeMaxSpeedMul, distance01) * 30); 
            }
        }
        else
        {
            if (XGameRuleManager.instance.enemySlowDown > 0)
            {
                return unit.speed;
            }
            else
            {
                // A unit.speed of 0 gives an infinite float quotient, which Mathf.Min caps at 5.
                return -1 * Mathf.Min(5, (1.0f / unit.speed) * 30); 
            }
        }
    }

    protected void Start()
    {
        // Every enemy starts in Run; SwitchState looks the state up through GetState.
        SwitchState(XAIState.State.Run);
    }

    /// <summary>
    /// Maps each state enum to this AI's single instance, so a state's fields persist across
    /// entries; unknown values yield null.
    /// </summary>
    protected override XAIState GetState(XAIState.State s)
    {
        switch (s)
        {
            case XAIState.State.Attack:         return _m_attackState;
            case XAIState.State.Death:          return _m_deathState;
            case XAIState.State.Hit:            return _m_hitState;
            case XAIState.State.ReadyAttack:    return _m_readyAttackState;
            case XAIState.State.Run:            return _m_runState;
            default:                            return null;
        }
    }

    #region State

    internal class XRunState : XAIState
    {
        XPsyAI _m_ai;

       	public XRunState()
		{
			_m_state	= XAIState.State.Run;
		}

		/// <summary>
		/// Subscribes hit and death callbacks that Exit removes; each Enter needs its Exit because
		/// the instance is reused. The Run animation is skipped when already in range, since
		/// Execute handles animation there.
		/// </summary>
		public override void Enter(XBaseAI ai)
		{
            _m_ai       = ai as XPsyAI;
            _m_ai.unit.AddOnHitByPlayerDelegate(OnHitByPlayer);
            _m_ai.unit.AddOnDeathDel(OnDeathDelegate);
            
            if (!_m_ai.unit.IsInAttackRange(XGameRuleManager.instance.player))
            {
                _m_ai.unit.PlayAnim(XAnimController.Anim.Run);
            }
		}

        public override void Execute()
		{					
            // In range the unit keeps advancing for m_switchTime seconds before ReadyAttack; with
            // the default 2, the switch happens on the first frame after more than 2 seconds have
            // counted.
            if (_m_ai.unit.IsInAttackRange(XGameRuleManager.instance.player))
            {
                if (_m_ai._m_switchTimeCount > _m_ai.m_switchTime)
                {
                    _m_ai._m_isSwitch = false;
                    _m_ai._m_switchTimeCount = 0f;
                    _m_ai.SwitchState(XAIState.State.ReadyAttack);
                }
                else
                {
                    _m_ai._m_switchTimeCount += Time.deltaTime;
                    _m_ai.unit.Translate(new Vector3(0, 0, _m_ai.GetSpeed() * Time.deltaTime));

                    // Runs once per approach: makes the unit hittable, starts Sprint and plays the
                    // switch sound.
                    if (!_m_ai._m_isSwitch)
                    {
                        _m_ai.unit.invincible = false;
                        _m_ai.unit.PlayAnim(XAnimController.Anim.Sprint);
                        _m_ai._m_isSwitch = true;
                        if (_m_ai.m_switchSound != null)
                        {
                            XMain.instance.soundEffect.PlayWithClip(_m_ai.m_switchSound);
                        }
                    }
                }
            }
            else
            {
                // Drift left by an attack retreat: an m_randomChangeX of 10 for 0.5 seconds moves
                // the unit about 5 units sideways while it still moves forward.
                if (_m_ai._m_changeXTimeCount > 0)
                {
                    _m_ai.unit.Translate(new Vector3(_m_ai._m_randomChangeX * Time.deltaTime, 0, _m_ai.GetSpeed() * Time.deltaTime));
                    _m_ai._m_changeXTimeCount -= Time.deltaTime;
                }
                else
                {
                    _m_ai.unit.Translate(new Vector3(0, 0, _m_ai.GetSpeed() * Time.deltaTime));
                }
            }
		}

        /// <summary>
        /// Removes the callbacks added in Enter and drops the owner reference.
        /// </summary>
        public override void Exit()
		{
            _m_ai.unit.RemoveOnHitByPlayerDelegate(OnHitByPlayer);
            _m_ai.unit.RemoveOnDeathDel(OnDeathDelegate);
            _m_ai = null;
		}

        private void OnHitByPlayer()
        {
            _m_ai.SwitchState(XAIState.State.Hit);
        }

        void OnDeathDelegate(XUnit unit)
        {
            _m_ai.SwitchState(XAIState.State.Death);
        }
    }

    internal class XReadyAttackState : XAIState
    {
        XPsyAI                  _m_ai;
        /// <summary>
        /// Counts waiting seconds; it is reset only when Attack is entered from here, so time
        /// carries over when the state is left for Run or Hit.
        /// </summary>
        private float           _m_goAttackCountDown;

        public XReadyAttackState()
        {
            _m_state                    = XAIState.State.ReadyAttack;
        }

        public override void Enter(XBaseAI ai)
        {
            _m_ai                       = ai as XPsyAI;
            _m_ai.unit.AddOnHitByPlayerDelegate(OnHitByPlayer);
            _m_ai.unit.AddOnDeathDel(OnDeathDelegate);
        }

        public override void Execute()
        {
            // While the player holds the EagleEye weapon the whole countdown is frozen.
            if (XGameRuleManager.instance.player.curWeapon.type != XGun.Type.EagleEye)
            {
                float delayTime = 0;
                // Difficulty indexes below 6 add the shared m_globalDelayTime to the wait;
                // m_goAttackTime 3 with a delay of 1 attacks after 4 seconds.
                if (XGameRuleManager.instance.difficulyIndex < 6)
                {
                    delayTime = m_globalDelayTime;
                }
                if (_m_goAttackCountDown >= _m_ai.m_goAttackTime + delayTime)
                {
                    _m_ai.SwitchState(XAIState.State.Attack);
                    _m_goAttackCountDown = 0;
                }
                else
                {
                    // The countdown only advances while enemySlowDown equals 1; any other value
                    // sends the unit back to running.
                    if (XGameRuleManager.instance.enemySlowDown != 1)
                    {
                        _m_ai.SwitchState(XAIState.State.Run);
                    }
                    else
                    {
                        _m_goAttackCountDown += Time.deltaTime;
                    }
                }
            }
        }

        public override void Exit()
        {
            _m_ai.unit.RemoveOnHitByPlayerDelegate(OnHitByPlayer);
            _m_ai.unit.RemoveOnDeathDel(OnDeathDelegate);
            _m_ai = null;
        }

        private void OnHitByPlayer()
        {
            _m_ai.SwitchState(XAIState.State.Hit);
        }

        void OnDeathDelegate(XUnit unit)
        {
            _m_ai.SwitchState(XAIState.State.Death);
        }
    }

    internal class XAttackState : XAIState
    {
        XPsyAI                  _m_ai;
        private float           _m_timeCount;
        /// <summary>
        /// False once the attack completes or when entry was cancelled; Execute then backs the unit
        /// off.
        /// </summary>
        private bool            _m_runForward = true;

        public XAttackState()
		{
			_m_state	= XAIState.State.Attack;
		}

		public override void Enter(XBaseAI ai)
		{
            _m_ai                       = ai as XPsyAI;
            // A cancelled entry skips the attack, plays the Death animation and starts the retreat
            // at once.
            if (!_m_ai._m_cancelAttack)
            {
                _m_ai.unit.PlayAnim(XAnimController.Anim.Attack);
                _m_ai.unit.OnAttack(OnAttackCompleteDelegate);
                _m_ai.unit.AddOnDeathDel(OnDeathDelegate);
                _m_runForward = true;
            }
            else
            {
                _m_ai.unit.PlayAnim(XAnimController.Anim.Death);
                _m_runForward = false;
            }
            _m_timeCount = 0;
        }

        public override void Execute()
		{
            // Nothing happens while the attack runs; OnAttackCompleteDelegate ends this phase.
            if (_m_runForward)
            {
            }
            else
            {
                if (_m_timeCount >= _m_ai.m_rebackTime)
                {
                    // Sets up the 0.5-second sideways drift that the run state plays out, with a
                    // random speed between -m_changeXDir and m_changeXDir.
                    _m_ai._m_changeXTimeCount = 0.5f;
                    _m_ai._m_randomChangeX = Random.Range(-_m_ai.m_changeXDir, _m_ai.m_changeXDir);
                    _m_ai.SwitchState(XAIState.State.Run);
                }
                else
                {
                    // Moves at twice GetSpeed in the opposite direction; a speed of 4 over the
                    // default 1 second of m_rebackTime covers about 8 units.
                    _m_ai.unit.Translate(new Vector3(0, 0, _m_ai.GetSpeed() * -2 * Time.deltaTime));
                    _m_timeCount += Time.deltaTime;
                }
            }
		}

        public override void Exit()
		{
            _m_ai.unit.RemoveOnDeathDel(OnDeathDelegate);
            // Clearing the flag here makes the next Attack entry a real attack.
            _m_ai._m_cancelAttack = false;
            _m_ai = null;
		}

        /// <summary>
        /// Callback handed to unit.OnAttack; it refreshes the unit and lets Execute start the
        /// retreat.
        /// </summary>
        void OnAttackCompleteDelegate()
        {
            _m_ai.unit.ReflashVoc();
            _m_runForward = false;
        }

        void OnDeathDelegate(XUnit unit)
        {
            _m_ai.SwitchState(XAIState.State.Death);
        }
    }

    internal class XHitState : XAIState
    {
        XPsyAI              _m_ai;
        float                _m_onHitTimeCountDown;
        XAIState.State      _m_preState;

        public XHitState()
		{
			_m_state	= XAIState.State.Hit;
		}

		public override void Enter(XBaseAI ai)
		{
            _m_ai       = ai as XPsyAI;
            // A repeat hit keeps the original previous state and cuts 25% off the elapsed hit
            // time, so 0.8 seconds becomes 0.6 and the stun lasts longer. A new hit starts the
            // whole hit time, even after a hit left early by a world change.
            if (_m_ai.curState.state != XAIState.State.Hit)
            {
                _m_preState = _m_ai.curState.state;
                _m_onHitTimeCountDown = 0;
            }
            else
            {
                _m_onHitTimeCountDown -= _m_onHitTimeCountDown * 0.25f;
            }
            // Both callbacks are removed in Exit.
            _m_ai.unit.AddOnDeathDel(OnDeathDelegate);
            _m_ai.unit.AddOnNumOfWorldChangedDelegate(OnNumOfWorldChanged);

            // Lets the current weapon act at the moment of the hit, before the per-frame
            // OnHitEffect calls.
            XGameRuleManager.instance.player.curWeapon.OnHitPreEffect(_m_ai);
        }

        public override void Execute()
		{
            XPlayer player = XGameRuleManager.instance.player;
            // The stun lasts the weapon's onHitEffectTime; a value of 1 returns the unit after
            // about 1 second of frames, longer with repeat hits.
            if (_m_onHitTimeCountDown >= player.curWeapon.onHitEffectTime)
            {
                _m_onHitTimeCountDown = 0;
                _m_ai.unit.PlayAnim(XAnimController.Anim.Sprint);
                // Only Run and ReadyAttack are resumed; any other recorded state leaves the unit
                // in Hit.
                if (_m_preState == XAIState.State.Run)
                {
                    _m_ai.SwitchState(XAIState.State.Run);
                }
                else if (_m_preState == XAIState.State.ReadyAttack)
                {
                    _m_ai.SwitchState(XAIState.State.ReadyAttack);
                }
            }
            else
            {
                if (XGameRuleManager.instance.player.curWeapon.type != XGun.Type.EagleEye)
                {
                    _m_ai.unit.PlayAnim(XAnimController.Anim.Hit);
                }
                // Called every frame of the stun with the recorded state.
                player.curWeapon.OnHitEffect(_m_ai, _m_preState);

                if (!(_m_ai.unit.IsInAttackRange(XGameRuleManager.instance.player)))
                {
                    _m_preState = XAIState.State.Run;   // 被击打停止移动后，再准备冲刺时，敌人会停在原地，这样修正可以让敌人再冲刺一小段后再进入攻击状态
                }

                _m_onHitTimeCountDown += Time.deltaTime;
            }
		}

        public override void Exit()
		{
            _m_ai.unit.RemoveOnDeathDel(OnDeathDelegate);
            _m_ai.unit.RemoveOnNumOfWorldChangedDelegate(OnNumOfWorldChanged);
            _m_ai = null;
		}

        void OnDeathDelegate(XUnit unti)
        {
            _m_ai.SwitchState(XAIState.State.Death);
        }

        /// <summary>
        /// Only a positive numHP acts: the unit becomes invincible, the sprint flag is cleared so
        /// the next approach replays it, and the cancel flag turns the Attack entry into the
        /// retreat.
        /// </summary>
        void OnNumOfWorldChanged(int numHP)
        {
            if (numHP > 0)
            {
                _m_ai.unit.invincible = true;
                _m_ai._m_isSwitch = false;
                _m_ai._m_cancelAttack = true;
                _m_ai.SwitchState(XAIState.State.Attack);
            }
        }
    }

    internal class XDeathState : XAIState
    {
        XPsyAI      _m_ai;
        float       _m_recycleCountDown = 0;
        /// <summary>
        /// Seconds before the unit is recycled.
        /// </summary>
        float       _m_recycleTime = 3;
        /// <summary>
        /// Set after RecycleMe so later frames do not call it again.
        /// </summary>
        bool        _m_stopExe;

        public XDeathState()
        {
            _m_state                    = XAIState.State.Death;
        }

        public override void Enter(XBaseAI ai)
        {
            _m_ai                       = ai as XPsyAI;
            // curState is still the state being left when Enter runs, so a death during Attack
            // while deathType is Alife triggers OnSuicide.
            if (_m_ai.curState.state == XAIState.State.Attack && _m_ai.unit.deathType == XUnit.DeathType.Alife)
            {
                _m_ai.unit.OnSuicide();
            }
            if (_m_ai.unit.deathType == XUnit.DeathType.BombDeath)
            {
                _m_ai.unit.PlayAnim(XAnimController.Anim.BombDeath);
            }
            else
            {
                _m_ai.unit.PlayAnim(XAnimController.Anim.Death);
            }
        }

        public override void Execute()
        {
            if (!_m_stopExe)
            {
                // At 60 frames per second the 3-second wait lasts about 180 frames.
                if (_m_recycleCountDown >= _m_recycleTime)
                {
                    _m_ai.RecycleMe();
                    _m_stopExe = true;
                }
                else
                {
                    _m_recycleCountDown += Time.deltaTime;
                }
            }
        }

        public override void Exit()
        {
            _m_ai = null;
        }
    }

    #endregion
}
