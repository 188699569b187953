/*
 * Drives an enemy that advances, waits in range, attacks and waits again in a loop. The run state
 * moves it until the player is inside the unit's attack range, the ready state counts down the
 * attack delay, and the attack state fires through unit.OnAttack and returns to ready when the
 * attack completes. Hits pause the loop for the weapon's hit time and then resume Run or
 * ReadyAttack. Death plays its animation and recycles the unit after three seconds.
 */
using UnityEngine;

public class XShotShotAI : XBaseAI
{
    public float                m_outRangeSpeedUp = 2;
    /// <summary>
    /// With speed 4, the defaults move the unit at 8 outside the player's range and 4 inside.
    /// </summary>
    public float                m_inRangeSpeedUp = 1;
    /// <summary>
    /// Seconds of waiting in ReadyAttack before each attack, before any global delay.
    /// </summary>
    public float                m_goAttackTime = 3;

    internal XRunState          _m_runState = new XRunState();
    internal XReadyAttackState  _m_readyAttackState = new XReadyAttackState();
    internal XAttackState       _m_attackState = new XAttackState();
    internal XHitState          _m_hitState = new XHitState();
    internal XDeathState        _m_deathState = new XDeathState();


    public override float GetSpeed()
    {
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

    /// <summary>
    /// Maps each state enum to this AI's single reused instance; unknown values yield null.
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
        XShotShotAI _m_ai;

       	public XRunState()
		{
			_m_state = XAIState.State.Run;
		}

		public override void Enter(XBaseAI ai)
		{
            _m_ai = ai as XShotShotAI;
            _m_ai.unit.AddOnHitByPlayerDelegate(OnHitByPlayer);
		}

        public override void Execute()
		{
            // Invulnerable outside the player's range; this checks the player's range, while the
            // switch below checks the unit's own.
            if (XGameRuleManager.instance.player.IsInAttackRange(_m_ai.unit))
            {
                _m_ai.unit.invincible = false;
            }
            else
            {
                _m_ai.unit.invincible = true;
            }

            // Moves first, then tests range, so the switch to ReadyAttack happens on the frame the
            // unit reaches range.
            _m_ai.unit.Translate(new Vector3(0, 0, _m_ai.GetSpeed() * Time.deltaTime));
            if (_m_ai.unit.IsInAttackRange(XGameRuleManager.instance.player))
            {
                _m_ai.SwitchState(XAIState.State.ReadyAttack);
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
        XShotShotAI                  _m_ai;
        private float           _m_goAttackCountDown;

        public XReadyAttackState()
        {
            _m_state                    = XAIState.State.ReadyAttack;
        }

        public override void Enter(XBaseAI ai)
        {
            _m_ai = ai as XShotShotAI;
            _m_ai.unit.AddOnHitByPlayerDelegate(OnHitByPlayer);
            _m_ai.unit.AddOnDeathDel(OnDeathDelegate);
        }

        public override void Execute()
        {
            if (XGameRuleManager.instance.player.curWeapon.type != XGun.Type.EagleEye)
            {
                float delayTime = 0;
                if (XGameRuleManager.instance.difficulyIndex < 6)
                {
                    delayTime = m_globalDelayTime;
                }
                // With m_goAttackTime 3 the attack comes after 3 seconds at difficulty 6 or above;
                // below 6, m_globalDelayTime is added.
                if (_m_goAttackCountDown >= _m_ai.m_goAttackTime + delayTime)
                {
                    _m_ai.SwitchState(XAIState.State.Attack);
                }
                else
                {
                    // Any enemySlowDown other than 1 sends the unit back to Run before the
                    // countdown can finish.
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
            // Clearing here means every entry, whether after an attack, a hit or a return from
            // Run, waits the full time again.
            _m_goAttackCountDown = 0;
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
        XShotShotAI                  _m_ai;

        public XAttackState()
		{
			_m_state	= XAIState.State.Attack;
		}

		public override void Enter(XBaseAI ai)
		{
            _m_ai       = ai as XShotShotAI;
            _m_ai.unit.PlayAnim(XAnimController.Anim.Attack);
            _m_ai.unit.OnAttack(OnAttackCompleteDelegate);
            _m_ai.unit.AddOnDeathDel(OnDeathDelegate);
        }

        /// <summary>
        /// Nothing per frame; the state waits for OnAttackCompleteDelegate.
        /// </summary>
        public override void Execute()
		{
		}

        public override void Exit()
		{
            _m_ai.unit.RemoveOnDeathDel(OnDeathDelegate);
            _m_ai = null;
		}

        /// <summary>
        /// Completes the loop: the Run animation plays and ReadyAttack restarts the countdown from
        /// zero.
        /// </summary>
        void OnAttackCompleteDelegate()
        {
            _m_ai.unit.PlayAnim(XAnimController.Anim.Run);
            _m_ai.SwitchState(XAIState.State.ReadyAttack);
        }

        void OnDeathDelegate(XUnit unit)
        {
            _m_ai.SwitchState(XAIState.State.Death);
        }
    }

    internal class XHitState : XAIState
    {
        XShotShotAI              _m_ai;
        float                _m_onHitTimeCountDown;
        XAIState.State      _m_preState;

        public XHitState()
		{
			_m_state	= XAIState.State.Hit;
		}

		public override void Enter(XBaseAI ai)
		{
            _m_ai = ai as XShotShotAI;
            // A first hit records the state to resume; a repeat keeps it and trims the elapsed
            // stun time by 25%, so 0.8 becomes 0.6.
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
                // Other recorded states leave the unit in Hit.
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
            _m_ai = null;
		}

        void OnDeathDelegate(XUnit unti)
        {
            _m_ai.SwitchState(XAIState.State.Death);
        }
    }

    internal class XDeathState : XAIState
    {
        XShotShotAI      _m_ai;
        float       _m_recycleCountDown = 0;
        float       _m_recycleTime = 3;
        bool        _m_stopExe;

        public XDeathState()
        {
            _m_state                    = XAIState.State.Death;
        }

        public override void Enter(XBaseAI ai)
        {
            _m_ai                       = ai as XShotShotAI;
            // curState is still the state being left when Enter runs; a death from Attack with
            // deathType Alife calls OnSuicide.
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
                // RecycleMe runs after 3 seconds, and _m_stopExe keeps it from running again.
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
