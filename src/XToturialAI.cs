/*
 * Drives one enemy through Run, ReadyAttack, Attack, Hit and Death, using the same distance-scaled
 * GetSpeed and delegate wiring as the sprint enemy but without sprint mode or a world-count
 * callback. Its ReadyAttack has no timer. The unit waits there and goes back to Run only when
 * enemySlowDown is not 1 and the player is not holding the eagle eye. None of the states in this
 * class switches to Attack.
 */
using UnityEngine;
using System;

public class XToturialAI : XBaseAI
{
    /// <summary>
    /// Distance band for GetSpeed's multiplier, bounded by the two multipliers below.
    /// </summary>
    public float m_slowDownRangeMax = 40f;
    public float m_slowDownRangeMin = 30f;
    public float m_slowDownRangeMaxSpeedMul = 2f;
    public float m_slowDownRangeMinSpeedMul = 1f;
    public float m_goAttackTime = 3f;
    public bool m_playHitAnim = true;

    /// <summary>
    /// One state object per state per AI; each keeps its own fields between entries.
    /// </summary>
    internal XRunState _m_runState = new XRunState();
    internal XReadyAttackState _m_readyAttackState = new XReadyAttackState();
    internal XAttackState _m_attackState = new XAttackState();
    internal XHitState _m_hitState = new XHitState();
    internal XDeathState _m_deathState = new XDeathState();

    /// <summary>
    /// With a band of 30 to 40, distance 32 gives distance01 0.2 and a multiplier of 1.2, so speed
    /// 5 moves at 6.
    /// </summary>
    public override float GetSpeed()
    {
        if (m_slowDownRangeMax - m_slowDownRangeMin != 0)
        {
            float distance = (XGameRuleManager.instance.player.GetDistanceWithPlayer(unit));
            distance = Mathf.Clamp(distance, m_slowDownRangeMin, m_slowDownRangeMax);
            float distance01 = ((distance - m_slowDownRangeMin) / (m_slowDownRangeMax - m_slowDownRangeMin));
            if (XGameRuleManager.instance.enemySlowDown <= 0)
            {
                return -1f * Mathf.Min(5f, (1f / unit.speed) * Mathf.Lerp(m_slowDownRangeMinSpeedMul, m_slowDownRangeMaxSpeedMul, distance01) * 30);
            }
            else
            {
                return unit.speed * Mathf.Lerp(m_slowDownRangeMinSpeedMul, m_slowDownRangeMaxSpeedMul, distance01);
            }
        }
        else
        {
            // With a zero-width band the speed is the unit's own; when slowed it backs away at
            // 30/speed capped at 5, so speed 4 gives -5.
            if (XGameRuleManager.instance.enemySlowDown <= 0)
            {
                return -1f * Mathf.Min(5f, (1f / unit.speed) * 30);
            }
            else
            {
                return unit.speed;
            }
        }
    }

    protected void Start()
    {
        // Begins in Run.
        this.SwitchState(XAIState.State.Run);
    }
    protected override XAIState GetState(XAIState.State s)
    {
        switch (s)
        {
            case XAIState.State.Attack: return _m_attackState;
            case XAIState.State.Death: return _m_deathState;
            case XAIState.State.Hit: return _m_hitState;
            case XAIState.State.ReadyAttack: return _m_readyAttackState;
            case XAIState.State.Run: return _m_runState;
        }
        return null;
    }

    internal class XRunState : XAIState
    {
        private XToturialAI _m_ai;

        public XRunState()
        {
            _m_state = XAIState.State.Run;
        }

        public override void Enter(XBaseAI ai)
        {
            // Plays no animation on entry; after a hit, Hit plays the Run animation itself before
            // switching back.
            _m_ai = (XToturialAI)ai;
            _m_ai.unit.AddOnHitByPlayerDelegate(OnHitByPlayer);
            _m_ai.unit.AddOnDeathDel(OnDeathDelegate);
        }
        public override void Execute()
        {
            // Damageable only inside the player's attack range; the move below may go backward
            // when enemySlowDown is zero or less.
            if (XGameRuleManager.instance.player.IsInAttackRange(_m_ai.unit))
            {
                _m_ai.unit.invincible = false;
            }
            else
            {
                _m_ai.unit.invincible = true;
            }

            _m_ai.unit.Translate(_m_ai.GetSpeed() * Time.deltaTime * Vector3.forward);
            if (_m_ai.unit.IsInAttackRange(XGameRuleManager.instance.player))
            {
                _m_ai.SwitchState(XAIState.State.ReadyAttack);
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
        private void OnDeathDelegate(XUnit unit)
        {
            _m_ai.SwitchState(XAIState.State.Death);
        }
    }

    internal class XReadyAttackState : XAIState
    {
        private XToturialAI _m_ai;
        private float _m_goAttackCountDown;

        public XReadyAttackState()
        {
            _m_state = XAIState.State.ReadyAttack;
        }

        public override void Enter(XBaseAI ai)
        {
            // Plays no animation on entry, so the unit keeps whatever animation it had.
            _m_ai = (XToturialAI)ai;
            _m_ai.unit.AddOnHitByPlayerDelegate(OnHitByPlayer);
            _m_ai.unit.AddOnDeathDel(OnDeathDelegate);
        }
        public override void Execute()
        {
            // Leaves for Run only when the player holds another weapon and enemySlowDown is not 1;
            // otherwise the unit stays until it is hit or killed.
            if (XGameRuleManager.instance.player.curWeapon.type != XGun.Type.EagleEye && XGameRuleManager.instance.enemySlowDown != 1)
            {
                _m_ai.SwitchState(XAIState.State.Run);
            }
        }
        public override void Exit()
        {
            _m_ai.unit.RemoveOnHitByPlayerDelegate(OnHitByPlayer);
            _m_ai.unit.RemoveOnDeathDel(OnDeathDelegate);

            _m_goAttackCountDown = 0f;
            _m_ai = null;
        }
        private void OnHitByPlayer()
        {
            _m_ai.SwitchState(XAIState.State.Hit);
        }
        private void OnDeathDelegate(XUnit unit)
        {
            _m_ai.SwitchState(XAIState.State.Death);
        }
    }

    internal class XAttackState : XAIState
    {
        private XToturialAI _m_ai;

        public XAttackState()
        {
            _m_state = XAIState.State.Attack;
        }
        public override void Enter(XBaseAI ai)
        {
            // Player hits are not registered here; the attack's completion callback ends in Death.
            _m_ai = (XToturialAI)ai;
            _m_ai.unit.PlayAnim(XAnimController.Anim.Attack);
            _m_ai.unit.OnAttack(OnAttackCompleteDelegate);
            _m_ai.unit.AddOnDeathDel(OnDeathDelegate);
        }
        public override void Execute()
        {
            // Moves forward at one unit per second during the attack.
            _m_ai.unit.Translate(Vector3.forward * Time.deltaTime);
        }
        public override void Exit()
        {           
            _m_ai.unit.RemoveOnDeathDel(OnDeathDelegate);
           
            _m_ai = null;
        }
        private void OnAttackCompleteDelegate()
        {
            _m_ai.SwitchState(XAIState.State.Death);            
        }
        private void OnDeathDelegate(XUnit unit)
        {
            _m_ai.SwitchState(XAIState.State.Death);
        }
    }

    internal class XHitState : XAIState
    {
        private XToturialAI _m_ai;
        private float _m_onHitTimeCountDown = 0f;
        private XAIState.State _m_preState = XAIState.State.Run;

        public XHitState()
        {
            _m_state = XAIState.State.Hit;
        }
        public override void Enter(XBaseAI ai)
        {
            _m_ai = (XToturialAI)ai;
            // A repeat hit keeps the stored return state and trims the elapsed time by 25%,
            // lengthening the stun; any other entry stores the current state.
            if (_m_ai.curState.state != XAIState.State.Hit)
            {
                _m_preState = _m_ai.curState.state;
            }
            else
            {
                _m_onHitTimeCountDown -= (_m_onHitTimeCountDown * 0.25f);
            }

            _m_ai.unit.AddOnDeathDel(OnDeathDelegate);
           //击中前效果
            XGameRuleManager.instance.player.curWeapon.OnHitPreEffect(_m_ai);
        }
        public override void Execute()
        {
            XPlayer player = XGameRuleManager.instance.player;

            // When the current weapon's effect time is reached, the Run animation is restored
            // unless the eagle eye is held, and the unit returns to Run or ReadyAttack.
            if (_m_onHitTimeCountDown >= player.curWeapon.onHitEffectTime)
            {
                _m_onHitTimeCountDown = 0;
                if (XGameRuleManager.instance.player.curWeapon.type != XGun.Type.EagleEye)
                {
                    _m_ai.unit.PlayAnim(XAnimController.Anim.Run);
                }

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
                // The hit animation is skipped while the eagle eye is held and when m_playHitAnim
                // is off.
                if (XGameRuleManager.instance.player.curWeapon.type != XGun.Type.EagleEye && _m_ai.m_playHitAnim == true)
                {
                    _m_ai.unit.PlayAnim(XAnimController.Anim.Hit);
                }              

                //击中效果
                player.curWeapon.OnHitEffect(_m_ai, _m_preState);

                // Falling out of attack range while stunned makes Run the return state.
                if (_m_ai.unit.IsInAttackRange(XGameRuleManager.instance.player) == false)
                {
                    _m_preState = XAIState.State.Run;
                }

                _m_onHitTimeCountDown += Time.deltaTime;
            }
        }
        public override void Exit()
        {
            _m_ai.unit.RemoveOnDeathDel(OnDeathDelegate);
            _m_ai = null;
        }
        private void OnDeathDelegate(XUnit unti)
        {
            _m_ai.SwitchState(XAIState.State.Death);
        }
    }

    internal class XDeathState : XAIState
    {
        private XToturialAI _m_ai;
        private float _m_recycleCountDown;
        private float _m_recycleTime = 3f;
        private bool _m_stopExe = false;

        public XDeathState()
        {
            _m_state = XAIState.State.Death;
        }
        public override void Enter(XBaseAI ai)
        {
            _m_ai = (XToturialAI)ai;
            // Death during an attack with death type Alife triggers OnSuicide before the death
            // animation; BombDeath picks its own animation.
            if (_m_ai.curState.state == XAIState.State.Attack && _m_ai.unit.deathType ==  XUnit.DeathType.Alife)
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
            // Recycles the AI after 3 s, and later frames do nothing.
            if (!_m_stopExe)
            {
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
}
