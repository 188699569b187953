/*
 * Drives an enemy that runs forward, cannot be hit while outside the player's attack range, and
 * switches to Death once farther than m_suicideDistance from the player. A hit stuns it for the
 * weapon's hit time and returns it to running, and a death signal during the stun goes to the
 * death state, which recycles the unit after one second. The ReadyAttack and Attack states only
 * set their enum, and no transition in this class switches to them.
 */
using UnityEngine;

public class XRunerAI : XBaseAI
{
    /// <summary>
    /// Multiplier on unit.speed while outside the player's attack range; with speed 5 the defaults
    /// give 10 outside and 5 inside.
    /// </summary>
    public float                m_outRangeSpeedUp = 2;
    public float                m_inRangeSpeedUp = 1;
    public float                m_goAttackTime = 3;
    /// <summary>
    /// Distance from the player beyond which the run state switches to Death.
    /// </summary>
    public float                m_suicideDistance = 100;

    internal XRunState          _m_runState = new XRunState();
    internal XReadyAttackState  _m_readyAttackState = new XReadyAttackState();
    internal XAttackState       _m_attackState = new XAttackState();
    internal XHitState          _m_hitState = new XHitState();
    internal XDeathState        _m_deathState = new XDeathState();


    public override float GetSpeed()
    {
        // Checks the player's attack range, not the unit's own.
        if (XGameRuleManager.instance.player.IsInAttackRange(unit))
        {
            return unit.speed * m_inRangeSpeedUp;
        }
        else
        {
            return unit.speed * m_outRangeSpeedUp;
        }
    }

    protected void Start()
    {
        SwitchState(XAIState.State.Run);
    }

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
        XRunerAI _m_ai;

       	public XRunState()
		{
			_m_state = XAIState.State.Run;
		}

		public override void Enter(XBaseAI ai)
		{
            _m_ai = ai as XRunerAI;
            _m_ai.unit.AddOnHitByPlayerDelegate(OnHitByPlayer);
		}

        public override void Execute()
		{
            // Outside the player's range the unit cannot be hit and the weapon drops its focus on
            // it.
            if (XGameRuleManager.instance.player.IsInAttackRange(_m_ai.unit))
            {
                _m_ai.unit.invincible = false;
            }
            else
            {
                _m_ai.unit.invincible = true;
                XGameRuleManager.instance.player.curWeapon.ClearFocusEnemy(_m_ai.unit);
            }

            _m_ai.unit.Translate(new Vector3(0, 0, _m_ai.GetSpeed() * Time.deltaTime));
            // Checked after moving, so the frame that crosses the distance ends in Death.
            if (XGameRuleManager.instance.player.GetDistanceWithPlayer(_m_ai.unit) > _m_ai.m_suicideDistance)
            {
                _m_ai.SwitchState(XAIState.State.Death);
            }
		}

        public override void Exit()
		{
            _m_ai.unit.RemoveOnHitByPlayerDelegate(OnHitByPlayer);
            _m_ai = null;
		}

        private void OnHitByPlayer()
        {
            _m_ai.SwitchState(XAIState.State.Hit);
        }
    }

    internal class XReadyAttackState : XAIState
    {
        public XReadyAttackState()
        {
            _m_state                    = XAIState.State.ReadyAttack;
        }
    }

    internal class XAttackState : XAIState
    {
        public XAttackState()
		{
			_m_state	= XAIState.State.Attack;
		}
    }

    internal class XHitState : XAIState
    {
        XRunerAI              _m_ai;
        float                _m_onHitTimeCountDown;
        XAIState.State      _m_preState;

        public XHitState()
		{
			_m_state	= XAIState.State.Hit;
		}

		public override void Enter(XBaseAI ai)
		{
            _m_ai = ai as XRunerAI;
            // A first hit records the state to resume; a repeat keeps it and trims the elapsed
            // stun time by 25%, lengthening the stun.
            if (_m_ai.curState.state != XAIState.State.Hit)
            {
                _m_preState = _m_ai.curState.state;
            }
            else
            {
                _m_onHitTimeCountDown -= _m_onHitTimeCountDown * 0.25f;
            }
            _m_ai.unit.AddOnDeathDel(OnDeathDelegate);

            XGameRuleManager.instance.player.curWeapon.OnHitPreEffect(_m_ai);
        }

        public override void Execute()
		{
            XPlayer player = XGameRuleManager.instance.player;
            if (_m_onHitTimeCountDown >= player.curWeapon.onHitEffectTime)
            {
                _m_onHitTimeCountDown = 0;
                if (XGameRuleManager.instance.player.curWeapon.type != XGun.Type.EagleEye)
                {
                    _m_ai.unit.PlayAnim(XAnimController.Anim.Run);
                }
                // Only a Run previous state resumes; otherwise the unit stays in Hit.
                if (_m_preState == XAIState.State.Run)
                {
                    _m_ai.SwitchState(XAIState.State.Run);
                }
            }
            else
            {
                if (XGameRuleManager.instance.player.curWeapon.type != XGun.Type.EagleEye)
                {
                    _m_ai.unit.PlayAnim(XAnimController.Anim.Hit);
                }
                player.curWeapon.OnHitEffect(_m_ai, _m_preState);
                _m_onHitTimeCountDown += Time.deltaTime;
            }
		}

        public override void Exit()
		{
            _m_ai.unit.RemoveOnDeathDel(OnDeathDelegate);
            _m_ai = null;
		}

        /// <summary>
        /// Plays Death itself because the death state here picks no animation.
        /// </summary>
        void OnDeathDelegate(XUnit unti)
        {
            _m_ai.unit.PlayAnim(XAnimController.Anim.Death);
            _m_ai.SwitchState(XAIState.State.Death);
        }
    }

    internal class XDeathState : XAIState
    {
        XRunerAI      _m_ai;
        float       _m_recycleCountDown = 0;
        float       _m_recycleTime = 1;
        bool        _m_stopExe;

        public XDeathState()
        {
            _m_state                    = XAIState.State.Death;
        }

        public override void Enter(XBaseAI ai)
        {
            _m_ai                       = ai as XRunerAI;
            // OnSuicide only follows a death entered while curState is still Attack.
            if (_m_ai.curState.state == XAIState.State.Attack)
            {
                _m_ai.unit.OnSuicide();
            }
        }

        public override void Execute()
        {
            if (!_m_stopExe)
            {
                if (_m_recycleCountDown >= _m_recycleTime)
                {
                    // While EagleEye is the player's weapon, recycling waits and is retried every
                    // frame.
                    if (XGameRuleManager.instance.player.curWeapon.type != XGun.Type.EagleEye)
                    {
                        _m_ai.RecycleMe();
                        _m_stopExe = true;
                    }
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
