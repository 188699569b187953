/*
 * An enemy AI built as a state machine of five nested state objects, each created once per AI and
 * handed out by GetState. Run moves the unit each frame at the speed GetSpeed derives from player
 * distance and a global slow-down value, and makes it hittable only inside the player's attack
 * range. A player miss while this unit is the weapon's focus starts a short sprint. Reaching
 * attack range leads to ReadyAttack, which counts down to Attack; hits lead to Hit, which returns
 * to the earlier state, and death or a finished attack leads to Death, which recycles the unit.
 * States keep the AI from Enter until Exit, and most add unit callbacks in Enter and remove them
 * in Exit.
 */
using UnityEngine;
public class XMissSprintAI : XBaseAI 
{
    /// <summary>
    /// Distance band over which GetSpeed blends between the two multipliers below; equal bounds
    /// switch the blend off.
    /// </summary>
    public float       m_slowDownRangeMax        = 40f;
    public float       m_slowDownRangeMin        = 30f;
    /// <summary>
    /// Used at or beyond m_slowDownRangeMax, while m_slowDownRangeMinSpeedMul is used at or inside
    /// m_slowDownRangeMin.
    /// </summary>
    public float       m_slowDownRangeMaxSpeedMul= 2f;  
    public float       m_slowDownRangeMinSpeedMul= 1f;
    /// <summary>
    /// Seconds ReadyAttack waits before attacking, plus m_globalDelayTime when the difficulty index
    /// is below 6.
    /// </summary>
    public float       m_goAttackTime            = 3;
    /// <summary>
    /// Multiplies Run's step for m_sprintTime seconds after a qualifying miss.
    /// </summary>
    public float       m_sprintSpeedMul          = 1;
    public float       m_sprintTime              = 0.5f;

    /// <summary>
    /// Hit plays its hit animation only when this is true and the weapon is not EagleEye.
    /// </summary>
    public bool        m_playHitAnim             = true;

    /// <summary>
    /// Sprint flag and elapsed time shared by Run's Execute and its miss callback; Run's Enter
    /// clears both.
    /// </summary>
    internal bool      _m_isSprint;
    internal float     _m_sprintTimeCount;

    /// <summary>
    /// One instance per state for the life of this AI, so a state's private counters carry over
    /// between entries unless its Enter or Exit resets them.
    /// </summary>
    internal XRunState        _m_runState        = new XRunState();
    internal XReadyAttackState _m_readyAttackState = new XReadyAttackState();
    internal XAttackState     _m_attackState     = new XAttackState();
    internal XHitState        _m_hitState        = new XHitState();
    internal XDeathState      _m_deathState      = new XDeathState();
    public XMissSprintAI():
    base()
    {
    }
    
    /// <summary>
    /// The sign of the result follows the global slow-down value: above zero gives unit.speed times
    /// the blended multiplier, otherwise a negative value built from 30 divided by unit.speed and
    /// capped in size at 5, which Run applies as a step the other way along z.
    /// </summary>
    public override float GetSpeed()
    {
        // Guards the division below against equal range bounds.
        if(m_slowDownRangeMax - m_slowDownRangeMin != 0)
        {
            float distance = XGameRuleManager.instance.player.GetDistanceWithPlayer(unit);
            // Clamping keeps distance01 within 0 to 1, so the multiplier never leaves the
            // configured pair.
            distance = Mathf.Clamp(distance,m_slowDownRangeMin,m_slowDownRangeMax);
            // distance01 runs from 0 at m_slowDownRangeMin to 1 at m_slowDownRangeMax. With the
            // defaults, 35 units away gives 0.5, a multiplier of 1.5.
            float distance01 = (distance - m_slowDownRangeMin) / (m_slowDownRangeMax - m_slowDownRangeMin);
            if(XGameRuleManager.instance.enemySlowDown > 0)
            {
                // With speed 10 at 35 units and the default band, this returns 10 × 1.5 = 15.
                return unit.speed * Mathf.Lerp(m_slowDownRangeMinSpeedMul,m_slowDownRangeMaxSpeedMul,distance01);
            }
            else
            {
                return -1 * Mathf.Min(5,((1 / (unit.speed)) * Mathf.Lerp(m_slowDownRangeMinSpeedMul,m_slowDownRangeMaxSpeedMul,distance01) * 30));
            }
        }
        else
        {
            if(XGameRuleManager.instance.enemySlowDown > 0)
            {
                
                return unit.speed;
            }
            else
            {
                
                return -1 * Mathf.Min(5, ((1 / (unit.speed)) * 30));
            }
        }
    }

    /// <summary>
    /// Begins in Run so its Enter registers the unit callbacks.
    /// </summary>
    protected  void Start()
    {
        SwitchState(XAIState.State.Run);   
    }
    /// <summary>
    /// Any state this AI does not provide yields null.
    /// </summary>
    protected override XAIState GetState(XAIState.State s)
    {
        switch(s)
        {
        case XAIState.State.Attack:
            return _m_attackState;
        case XAIState.State.Death:
            return _m_deathState;
        case XAIState.State.Hit:
            return _m_hitState;
        case XAIState.State.ReadyAttack:
            return _m_readyAttackState;
        case XAIState.State.Run:
            return _m_runState;
        default:
            return null;
        }
    }

    internal class XRunState : XAIState
    {
        private XMissSprintAI _m_ai;
        public XRunState()
        {
            _m_state = XAIState.State.Run;
        }

        public override void Enter (XBaseAI ai)
        {
            // Assumes the AI is an XMissSprintAI; the cast throws for any other.
            _m_ai = (XMissSprintAI)ai;
         
            _m_ai.unit.AddOnHitByPlayerDelegate(OnHitByPlayer);
            _m_ai.unit.AddOnMissByPlayerDelegate(OnMissByPlayer);
            _m_ai.unit.AddOnDeathDel(OnDeathDelegate);

            // Clears any sprint left from an earlier stay in Run.
            _m_ai._m_sprintTimeCount = 0;
            _m_ai._m_isSprint = false;
        }
        public override void Execute ()
        {
            // Recomputed every frame, so the unit can only be damaged while inside the player's
            // attack range.
            if(XGameRuleManager.instance.player.IsInAttackRange(_m_ai.unit))
            {
                _m_ai.unit.invincible = false;
            }
            else
            {
                _m_ai.unit.invincible = true;
            }
            if(_m_ai._m_isSprint)
            {
                // The sprint ends on the first frame its time exceeds m_sprintTime, and that frame
                // does not move the unit at all.
                if(_m_ai._m_sprintTimeCount > _m_ai.m_sprintTime)
                {
                    _m_ai._m_sprintTimeCount = 0;
                    _m_ai._m_isSprint = false;
                }  
                else
                {
                     _m_ai.unit.Translate(new Vector3(0, 0, _m_ai.GetSpeed() * Time.deltaTime * _m_ai.m_sprintSpeedMul));
                    _m_ai._m_sprintTimeCount += Time.deltaTime;
                }
            }
            else
            {
                // GetSpeed can be negative here, so a normal step may move the unit either way
                // along z.
                _m_ai.unit.Translate(new Vector3(0, 0, _m_ai.GetSpeed() * Time.deltaTime));
            }
           
            // Checked after moving, so the switch takes effect in the same frame. Note this is the
            // unit's range test, not the player's one used above.
            if(_m_ai.unit.IsInAttackRange(XGameRuleManager.instance.player))
                _m_ai.SwitchState(XAIState.State.ReadyAttack);

        }
        public override void Exit ()
        {
            _m_ai.unit.RemoveOnHitByPlayerDelegate(OnHitByPlayer);    
            _m_ai.unit.RemoveOnMissByPlayerDelegate(OnMissByPlayer);    
            _m_ai.unit.RemoveOnDeathDel(OnDeathDelegate);
            _m_ai = null;
        }
        void OnHitByPlayer()
        {
            _m_ai.SwitchState(XAIState.State.Hit);
        }
        void OnMissByPlayer()
        {
            // Only the enemy the current weapon is focused on sprints; a further miss mid-sprint
            // restarts the timer.
            if(_m_ai!= null && _m_ai.unit == XGameRuleManager.instance.player.curWeapon.focusEnemy)
            {
                _m_ai._m_isSprint = true;
                _m_ai._m_sprintTimeCount = 0;
            }
        }
        void OnDeathDelegate(XUnit unit)
        {
            _m_ai.SwitchState(XAIState.State.Death);
        }
    }

    internal class XReadyAttackState : XAIState
    {
        private XMissSprintAI _m_ai;
        private float _m_goAttackCountDown;
        public XReadyAttackState()
        {
            _m_state = XAIState.State.ReadyAttack;
        }
        public override void Enter (XBaseAI ai)
        {
            _m_ai = (XMissSprintAI)ai;
            _m_ai.unit.AddOnHitByPlayerDelegate( OnHitByPlayer);
            _m_ai.unit.AddOnDeathDel(OnDeathDelegate);
        }
        public override void Execute ()
        {
            // With EagleEye the countdown stops and only the hit or death callbacks can move this
            // state on.
            if(XGameRuleManager.instance.player.curWeapon.type != XGun.Type.EagleEye)
            {
                float delayTime = 0;
                if(XGameRuleManager.instance.difficulyIndex < 6) delayTime = m_globalDelayTime;
                if(_m_goAttackCountDown >= _m_ai.m_goAttackTime + delayTime)
                {
                    _m_ai.SwitchState(XAIState.State.Attack);
                }
                else
                {
                    // The wait advances only while enemySlowDown is exactly 1; any other value
                    // sends the unit back to Run, which restarts its approach.
                    if(XGameRuleManager.instance.enemySlowDown != 1)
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
        public override void Exit ()
        {
            _m_ai.unit.RemoveOnHitByPlayerDelegate( OnHitByPlayer);
            _m_ai.unit.RemoveOnDeathDel(OnDeathDelegate);
            // Resetting here makes each entry wait the full time again.
            _m_goAttackCountDown = 0;
            _m_ai = null;
        }
        void OnHitByPlayer()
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
        private XMissSprintAI _m_ai;
        public XAttackState()
        {
            _m_state = XAIState.State.Attack;
        }
        public override void Enter (XBaseAI ai)
        {
            _m_ai = (XMissSprintAI)ai;
            _m_ai.unit.PlayAnim(XAnimController.Anim.Attack);
            // The completion callback is never removed in Exit; when it fires the unit goes to
            // Death, whose Enter then sees Attack as the current state.
            _m_ai.unit.OnAttack(OnAttackCompleteDelegate);
            _m_ai.unit.AddOnDeathDel(OnDeathDelegate);
        }
        public override void Execute ()
        {
            // Moves one unit per second along z regardless of GetSpeed.
            _m_ai.unit.Translate(new Vector3(0,0,Time.deltaTime));
        }
        public override void Exit ()
        {
            _m_ai.unit.RemoveOnDeathDel(OnDeathDelegate);
            _m_ai = null;
        }
        void OnAttackCompleteDelegate()
        {
            _m_ai.SwitchState(XAIState.State.Death);
        }
        void OnDeathDelegate(XUnit unit)
        {
            _m_ai.SwitchState(XAIState.State.Death);
        }

    }
    internal class XHitState : XAIState
    {
        private XMissSprintAI _m_ai;
        private float         _m_onHitTimeCountDown;
        private XAIState.State     _m_preState;
        public XHitState()
        {
            _m_state = XAIState.State.Hit;
        }
        public override void Enter (XBaseAI ai)
        {
            _m_ai = (XMissSprintAI)ai;
            // curState is read as the state being left; only a non-Hit state is saved as the place
            // to return to.
            if(_m_ai.curState.state != XAIState.State.Hit) 
            {
                _m_preState = _m_ai.curState.state;
            }
            else 
            {
                // Re-entering Hit from Hit shortens the elapsed time by a quarter, e.g. 0.8 s
                // becomes 0.6 s, lengthening the remaining hit effect.
                _m_onHitTimeCountDown = _m_onHitTimeCountDown - (_m_onHitTimeCountDown * 0.25f);
            }
            _m_ai.unit.AddOnDeathDel(OnDeathDelegate);
            XGameRuleManager.instance.player.curWeapon.OnHitPreEffect(_m_ai);
        }
        public override void Execute ()
        {
            XPlayer player = XGameRuleManager.instance.player;
            // The count is reset only here when the weapon's effect time runs out, not in Exit.
            if(_m_onHitTimeCountDown >= player.curWeapon.onHitEffectTime)
            {
                _m_onHitTimeCountDown = 0;
                if(XGameRuleManager.instance.player.curWeapon.type != XGun.Type.EagleEye)
                {
                    _m_ai.unit.PlayAnim(XAnimController.Anim.Run);
                }
                // Any other saved state causes no switch, so the unit stays in Hit and the count
                // starts again.
                if( _m_preState == XAIState.State.Run)
                {
                    _m_ai.SwitchState(XAIState.State.Run);
                }
                else if( _m_preState == XAIState.State.ReadyAttack)
                {
                    _m_ai.SwitchState(XAIState.State.ReadyAttack);
                }
            }
            else
            {
                if(XGameRuleManager.instance.player.curWeapon.type != XGun.Type.EagleEye)
                {
                    if(_m_ai.m_playHitAnim)
                    {
                        _m_ai.unit.PlayAnim(XAnimController.Anim.Hit);
                    }
                }
                player.curWeapon.OnHitEffect(_m_ai,_m_preState);

                // Leaving attack range while hit makes the unit return to Run instead of
                // ReadyAttack.
                if(!_m_ai.unit.IsInAttackRange(XGameRuleManager.instance.player))
                {
                    _m_preState = XAIState.State.Run;
                }
                _m_onHitTimeCountDown += Time.deltaTime;
            }
            
        }
        public override void Exit ()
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
        private XMissSprintAI _m_ai;
        private float _m_recycleCountDown;
        private float _m_recycleTime = 3;
        private bool _m_stopExe;
        public XDeathState()
        {
            _m_state = XAIState.State.Death;
        }
        public override void Enter (XBaseAI ai)
        {
            _m_ai = (XMissSprintAI)ai;
            // Dying during Attack while the death type is still Alife counts as a suicide.
            if(_m_ai.curState.state == XAIState.State.Attack && _m_ai.unit.deathType == XUnit.DeathType.Alife)
            {
                _m_ai.unit.OnSuicide();
            }
                
            if(_m_ai.unit.deathType == XUnit.DeathType.BombDeath)
            {
                _m_ai.unit.PlayAnim(XAnimController.Anim.BombDeath);
            }
            else
            {
                _m_ai.unit.PlayAnim(XAnimController.Anim.Death);
            }
        }
        public override void Execute ()
        {
            if(!_m_stopExe)
            {
                // RecycleMe runs once after three seconds; _m_stopExe stops later frames from
                // repeating it, and neither field is reset in Enter or Exit.
                if(_m_recycleCountDown >= _m_recycleTime)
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
        public override void Exit ()
        {
            _m_ai = null;
        }
    }
}
