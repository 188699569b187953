/*
 * Drives one enemy through Run, ReadyAttack, Attack, Hit and Death, with one state object per
 * state held by each AI instance. Each state's Enter casts the AI and registers the unit callbacks
 * that state reacts to, and Exit removes them. Hits and death therefore switch states through
 * delegates, while Execute handles timed moves. Speed follows the distance to the player through
 * GetSpeed. When a hit leaves the unit at one world, it turns to sprint: FirstOnly questions, the
 * sprint animation, and movement scaled by m_sprintSpeed.
 */
using UnityEngine;
using System;

public class XSprintAI : XBaseAI
{
    public AudioClip m_toSprintSound;
    /// <summary>
    /// Set by XHitState when the world count drops to 1; Run and ReadyAttack read it to pick the
    /// animation, and Run also reads it for the move speed.
    /// </summary>
    internal bool _m_sprint;

    /// <summary>
    /// Distance band over which the speed multiplier runs from m_slowDownRangeMinSpeedMul to
    /// m_slowDownRangeMaxSpeedMul.
    /// </summary>
    public float m_slowDownRangeMax = 40f;
    public float m_slowDownRangeMin = 30f;
    public float m_slowDownRangeMaxSpeedMul = 2f;
    public float m_slowDownRangeMinSpeedMul = 1f;
    public float m_goAttackTime = 3f;
    public bool m_playHitAnim = true;
    public float m_sprintSpeed = 3f;

    internal XRunState _m_runState = new XRunState();
    internal XReadyAttackState _m_readyAttackState = new XReadyAttackState();
    internal XAttackState _m_attackState = new XAttackState();
    internal XHitState _m_hitState = new XHitState();
    internal XDeathState _m_deathState = new XDeathState();

    /// <summary>
    /// Clamps the player distance into the band and lerps the multiplier. With a band of 30 to 40,
    /// distance 35 gives 0.5 and a multiplier of 1.5, so speed 3 moves at 4.5; any distance past 40
    /// gives 2 and a speed of 6.
    /// </summary>
    public override float GetSpeed()
    {
        if (m_slowDownRangeMax - m_slowDownRangeMin != 0)
        {
            float distance = (XGameRuleManager.instance.player.GetDistanceWithPlayer(unit));
            distance = Mathf.Clamp(distance, m_slowDownRangeMin, m_slowDownRangeMax);
            float distance01 = ((distance - m_slowDownRangeMin) / (m_slowDownRangeMax - m_slowDownRangeMin));
            // When enemySlowDown is zero or less the result is negative, so the unit backs away;
            // 30/unit.speed times the multiplier is capped at 5: speed 3 at distance01 1 gives -5.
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
            // A zero-width band ignores distance and uses the unit's own speed; backing away uses
            // 30/speed capped at 5, so speed 10 gives -3.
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
        // Every enemy of this kind begins in Run.
        this.SwitchState(XAIState.State.Run);
    }
    /// <summary>
    /// Maps each state to this AI's own state object; any other value gives null.
    /// </summary>
    protected override XAIState GetState(XAIState.State s)
    {
        switch(s)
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
        private XSprintAI _m_ai;

        public XRunState()
        {
            _m_state = XAIState.State.Run;
        }

        public override void Enter(XBaseAI ai)
        {
            _m_ai = (XSprintAI)ai;

            _m_ai.unit.AddOnHitByPlayerDelegate(OnHitByPlayer);
            _m_ai.unit.AddOnDeathDel(OnDeathDelegate);

            if (_m_ai._m_sprint == false)
            {
                _m_ai.unit.PlayAnim(XAnimController.Anim.Run);
            }
            else
            {
                _m_ai.unit.PlayAnim(XAnimController.Anim.Sprint);
            }
        }
        public override void Execute()
        {
            // The unit can be damaged only while inside the player's attack range, checked from
            // the player's side; the switch to ReadyAttack below checks the unit's range to the
            // player instead.
            if (XGameRuleManager.instance.player.IsInAttackRange(_m_ai.unit))
            {
                _m_ai.unit.invincible = false;
            }
            else
            {
                _m_ai.unit.invincible = true;
            }

            if (_m_ai._m_sprint == false)
            {
                _m_ai.unit.Translate(_m_ai.GetSpeed() * Time.deltaTime * Vector3.forward);
            }
            else
            {
                // Sprinting multiplies the distance-based speed, so the default of 3 triples it; a
                // negative speed from GetSpeed is tripled too.
                _m_ai.unit.Translate(_m_ai.GetSpeed() * Time.deltaTime * _m_ai.m_sprintSpeed * Vector3.forward);
            }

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
        private XSprintAI _m_ai;
        private float _m_goAttackCountDown;

        public XReadyAttackState()
        {
            _m_state = XAIState.State.ReadyAttack;
        }

        public override void Enter(XBaseAI ai)
        {
            _m_ai = (XSprintAI)ai;
            _m_ai.unit.AddOnHitByPlayerDelegate(OnHitByPlayer);
            _m_ai.unit.AddOnDeathDel(OnDeathDelegate);


            if (_m_ai._m_sprint == false)
            {
                _m_ai.unit.PlayAnim(XAnimController.Anim.Run);
            }
            else
            {
                _m_ai.unit.PlayAnim(XAnimController.Anim.Sprint);
            }
        }
        public override void Execute()
        {       
            // While the player holds the eagle eye, the countdown stops and the unit waits in
            // place.
            if (XGameRuleManager.instance.player.curWeapon.type != XGun.Type.EagleEye)
            {
                float delay = 0f;
                // Below difficulty index 6 the shared global delay is added, so 3 s with a 1 s
                // delay means attacking after 4 s of counting.
                if (XGameRuleManager.instance.difficulyIndex < 6)
                {
                    delay = XBaseAI.m_globalDelayTime ;
                }

                if (_m_goAttackCountDown >= _m_ai.m_goAttackTime + delay)
                {
                    _m_ai.SwitchState(XAIState.State.Attack);
                }
                else
                {
                    // Any enemySlowDown other than 1 sends the unit back to Run, where GetSpeed
                    // may move it away; the countdown only advances while the value is exactly 1.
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
            // Reset here so each new ready phase counts from zero.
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
        private XSprintAI _m_ai;

        public XAttackState()
        {
            _m_state = XAIState.State.Attack;
        }
        public override void Enter(XBaseAI ai)
        {
            // No hit callback is registered, so player hits do not interrupt the attack; the
            // completion callback passed to OnAttack sends the unit to Death.
            _m_ai = (XSprintAI)ai;
            _m_ai.unit.PlayAnim(XAnimController.Anim.Attack);
            _m_ai.unit.OnAttack(OnAttackCompleteDelegate);
            _m_ai.unit.AddOnDeathDel(OnDeathDelegate);           
        }
        public override void Execute()
        {
            // Creeps forward at one unit per second while attacking.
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
        private XSprintAI _m_ai;
        private float _m_onHitTimeCountDown = 0f;
        private XAIState.State _m_preState = XAIState.State.Run;

        public XHitState()
        {
            _m_state = XAIState.State.Hit;
        }
        public override void Enter(XBaseAI ai)
        {
            _m_ai = (XSprintAI)ai;
            // Stores the state to return to unless the unit is already in Hit. A repeat hit
            // instead cuts the elapsed time by a quarter, so 0.4 s becomes 0.3 s and the stun
            // lasts longer.
            if (_m_ai.curState.state != XAIState.State.Hit)
            {
                _m_preState = _m_ai.curState.state;
            }
            else
            {
                _m_onHitTimeCountDown -= (_m_onHitTimeCountDown * 0.25f);
            }
            
            _m_ai.unit.AddOnDeathDel(OnDeathDelegate);
            _m_ai.unit.AddOnNumOfWorldChangedDelegate(OnNumOfWorldChanged);

            //击中前效果
            XGameRuleManager.instance.player.curWeapon.OnHitPreEffect(_m_ai);
        }
        public override void Execute()
        {
            XPlayer player = XGameRuleManager.instance.player;

            // The stun length comes from whichever weapon the player holds now, read each frame.
            // When it is reached, the unit returns to Run or ReadyAttack; any other stored state
            // keeps it in Hit with the timer restarted.
            if (_m_onHitTimeCountDown >= player.curWeapon.onHitEffectTime)
            {
                _m_onHitTimeCountDown = 0;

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

                // Leaving the unit's attack range while stunned changes the return state to Run.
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
            _m_ai.unit.RemoveOnNumOfWorldChangedDelegate(OnNumOfWorldChanged);
            _m_ai = null;
        }
        private void OnDeathDelegate(XUnit unti)
        {
            _m_ai.SwitchState(XAIState.State.Death);
        }
        private void OnNumOfWorldChanged(int numHP)
        {
            // At exactly one world the unit's questions become FirstOnly and it starts sprinting;
            // the sound plays only if one is set.
            if (numHP == 1)
            {
                //简化模式
                _m_ai.unit.PushQuestionMode(XQuestion.Mode.FirstOnly);
                _m_ai._m_sprint = true;
                if (_m_ai.m_toSprintSound != null)
                {
                    XMain.instance.soundEffect.PlayWithClip(_m_ai.m_toSprintSound);
                }
                
            }
        }
    }

    internal class XDeathState : XAIState
    {
        private XSprintAI _m_ai;
        private float _m_recycleCountDown;
        private float _m_recycleTime = 3f;
        private bool _m_stopExe = false;

        public XDeathState()
        {
            _m_state = XAIState.State.Death;
        }
        public override void Enter(XBaseAI ai)
        {
            _m_ai = (XSprintAI)ai;
            // A unit that dies during its attack while its death type is Alife calls OnSuicide
            // before its death animation.
            if (_m_ai.curState.state == XAIState.State.Attack && _m_ai.unit.deathType == XUnit.DeathType.Alife)
            {
                _m_ai.unit.OnSuicide();
            }
            // BombDeath has its own animation; every other death type uses the plain death
            // animation.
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
            // After 3 s the AI is recycled, and _m_stopExe keeps later frames from recycling it
            // again.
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
