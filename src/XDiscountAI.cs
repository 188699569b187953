/*
 * Moves a unit toward the player through five nested states, one object each per AI, reused on
 * every entry. Run advances at a distance-scaled speed until the unit's attack range reaches the
 * player. ReadyAttack waits, then Attack plays out and ends in Death. A player hit during Run or
 * ReadyAttack goes to Hit, which returns after the weapon's effect time. Death destroys the object
 * after three seconds. Each state holds the AI only from Enter to Exit, and Exit clears it, so no
 * state code may use _m_ai after calling SwitchState.
 */
using UnityEngine;

public class XDiscountAI : XBaseAI
{
	/// <summary>
	/// Distance band for speed scaling: at m_slowDownRangeMin or closer the speed uses
	/// m_slowDownRangeMinSpeedMul, and at m_slowDownRangeMax or farther it uses
	/// m_slowDownRangeMaxSpeedMul.
	/// </summary>
	public float m_slowDownRangeMax = 40f;
	public float m_slowDownRangeMin = 30f;
	
	public float m_slowDownRangeMaxSpeedMul = 2.0f;
	public float m_slowDownRangeMinSpeedMul = 1f;
	
	/// <summary>
	/// Seconds ReadyAttack waits before Attack, plus m_globalDelayTime when difficulyIndex is below
	/// 6.
	/// </summary>
	public float m_goAttackTime = 3f;

	public bool m_playHitAnim = true;

	public float m_far = 30f;
	public float m_near = 10f;

	internal XRunState _m_runState = new XRunState();
	
	internal XReadyAttackState _m_readyAttackState = new XReadyAttackState();
	
	internal XAttackState _m_attackState = new XAttackState();
	
	internal XHitState _m_hitState = new XHitState();
	
	internal XDeathState _m_deathState = new XDeathState();

	public override float GetSpeed()
	{
		// Equal bounds would divide by zero below, so that case falls through to the unscaled
		// speed.
		if(m_slowDownRangeMax - m_slowDownRangeMin != 0)
		{
			float curDistance = XGameRuleManager.instance.player.GetDistanceWithPlayer(unit);
			curDistance = Mathf.Clamp(curDistance,m_slowDownRangeMin,m_slowDownRangeMax);
			// Example: bounds 30 and 40 with a distance of 35 give 0.5, so Lerp(1, 2, 0.5) scales
			// the speed by 1.5.
			float distance01 = (curDistance - m_slowDownRangeMin)/(m_slowDownRangeMax - m_slowDownRangeMin);
			if(XGameRuleManager.instance.enemySlowDown > 0)
			{
				return base.unit.speed * Mathf.Lerp(m_slowDownRangeMinSpeedMul,m_slowDownRangeMaxSpeedMul,distance01);
			}
			else
			{
				// With slowdown off the result is negative, inversely proportional to unit speed
				// and capped at 5. Speed 10 with multiplier 1.5 gives 1/10*1.5*30 = 4.5, returned
				// as -4.5. Speed 0 divides to infinity and yields -5.
				return -1 * Mathf.Min(5,1 / base.unit.speed * Mathf.Lerp(m_slowDownRangeMinSpeedMul,m_slowDownRangeMaxSpeedMul,distance01) * 30) ;
			}

		}
		if(XGameRuleManager.instance.enemySlowDown > 0)
		{
			return base.unit.speed;
		}
		else
		{
			return -1 * Mathf.Min(5,1 / base.unit.speed * 30);
		}
	}

	protected void Start()
	{
		SwitchState(XAIState.State.Run);
	}

	protected override XAIState GetState (XAIState.State s)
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
		}
		return null;
	}

	internal void ProcessDiscountMode()
	{
		var curWeapon = XGameRuleManager.instance.player.curWeapon;
		// Skipped while the player holds a SniperRifle or while the current weapon is focused on
		// this unit.
		if (curWeapon.type != XGun.Type.SniperRifle && curWeapon.focusEnemy != unit)
			unit.ProcessDiscountMode(m_far, m_near);
	}

	internal class XRunState : XAIState
	{
		XDiscountAI _m_ai;

		public XRunState()
		{
			_m_state = State.Run;
		}

		public override void Enter (XBaseAI ai)
		{
			_m_ai = ai as XDiscountAI;

			_m_ai.unit.AddOnHitByPlayerDelegate(OnHitByPlayer);
			_m_ai.unit.AddOnDeathDel(OnDeathDelegate);
		}

		public override void Execute ()
		{
			if (XGameRuleManager.instance.player.IsInAttackRange(_m_ai.unit))
			{
				_m_ai.unit.invincible = false;
			}
			else
			{
				_m_ai.unit.invincible = true;
			}

			_m_ai.ProcessDiscountMode();
			_m_ai.unit.Translate (new Vector3 (0, 0, _m_ai.GetSpeed () * Time.deltaTime));

			// This tests the unit's own range toward the player, not the player's range used for
			// invincibility above.
			if (_m_ai.unit.IsInAttackRange (XGameRuleManager.instance.player)) 
			{
				_m_ai.SwitchState(State.ReadyAttack);
			}
		}
		
		public override void Exit()
		{
			_m_ai.unit.RemoveOnHitByPlayerDelegate(OnHitByPlayer);
			_m_ai.unit.RemoveOnDeathDel(OnDeathDelegate);

			_m_ai = null;
		}

		void OnHitByPlayer()
		{
			_m_ai.SwitchState(State.Hit);
		}

		void OnDeathDelegate(XUnit unit)
		{
			_m_ai.SwitchState(State.Death);
		}
	}

	internal class XReadyAttackState : XAIState
	{
		XDiscountAI _m_ai;

		float _m_goAttackCountDown;
		
		public XReadyAttackState()
		{
			_m_state = State.ReadyAttack;
		}
		
		public override void Enter (XBaseAI ai)
		{
			_m_ai = ai as XDiscountAI;

			_m_ai.unit.AddOnHitByPlayerDelegate(OnHitByPlayer);
			_m_ai.unit.AddOnDeathDel(OnDeathDelegate);
		}
		
		public override void Execute ()
		{
			// While the player holds EagleEye, the countdown is frozen and no transition happens.
			if(XGameRuleManager.instance.player.curWeapon.type != XGun.Type.EagleEye)
			{
				float additionDelayTime = 0f;
				// Below difficulty index 6 the wait grows by m_globalDelayTime; with defaults that
				// is 3 + 1.25 = 4.25 seconds.
				if(XGameRuleManager.instance.difficulyIndex < 6)
				{
					additionDelayTime = m_globalDelayTime;
				}

				if(_m_goAttackCountDown >= _m_ai.m_goAttackTime + additionDelayTime)
				{
					_m_ai.SwitchState(State.Attack);
				}
				else if(XGameRuleManager.instance.enemySlowDown != 1)
				{
					_m_ai.SwitchState(State.Run);
				}
				else
				{
					_m_goAttackCountDown += Time.deltaTime;
					_m_ai.ProcessDiscountMode();
				}
			}
		}
		
		public override void Exit()
		{
			_m_ai.unit.RemoveOnHitByPlayerDelegate(OnHitByPlayer);
			_m_ai.unit.RemoveOnDeathDel(OnDeathDelegate);

			// Reset on every exit, so a hit during the wait means the full wait starts over when
			// Hit returns here.
			_m_goAttackCountDown = 0f;
			_m_ai = null;
		}
		
		void OnHitByPlayer()
		{
			_m_ai.SwitchState(State.Hit);
		}
		
		void OnDeathDelegate(XUnit unit)
		{
			_m_ai.SwitchState(State.Death);
		}
	}

	internal class XAttackState : XAIState
	{
		XDiscountAI _m_ai;
		
		public XAttackState()
		{
			_m_state = State.Attack;
		}
		
		public override void Enter (XBaseAI ai)
		{
			_m_ai = ai as XDiscountAI;
			
			_m_ai.unit.PlayAnim(XAnimController.Anim.Attack);

			// The completion callback sends the unit to Death, where Enter sees Attack as the
			// state being left.
			_m_ai.unit.OnAttack(OnAttackCompleteDelegate);
			
			_m_ai.unit.AddOnDeathDel(OnDeathDelegate);
		}
		
		public override void Execute ()
		{
			
			_m_ai.unit.Translate (new Vector3 (0, 0, Time.deltaTime));
		}
		
		public override void Exit()
		{
			_m_ai.unit.RemoveOnDeathDel(OnDeathDelegate);

			_m_ai = null;
		}
		
		void OnAttackCompleteDelegate()
		{
			_m_ai.SwitchState(State.Death);
		}
		
		void OnDeathDelegate(XUnit unit)
		{
			_m_ai.SwitchState(State.Death);
		}
	}

	internal class XHitState : XAIState
	{
		XDiscountAI _m_ai;
		
		float _m_onHitTimeCountDown;
		
		State _m_preState;
		
		public XHitState()
		{
			_m_state = State.Hit;
		}
		
		public override void Enter (XBaseAI ai)
		{
			_m_ai = ai as XDiscountAI;

			// curState is still the interrupted state here. On a repeat entry from Hit, the
			// original state is kept and the elapsed time is cut by a quarter, so 0.8 s becomes
			// 0.6 s.
			if(_m_ai.curState.state != State.Hit)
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
		
		public override void Execute ()
		{
			XPlayer player = XGameRuleManager.instance.player;

			if(_m_onHitTimeCountDown >= player.curWeapon.onHitEffectTime)
			{
				// Reset before switching so the next hit starts from zero; Exit leaves this
				// counter untouched.
				_m_onHitTimeCountDown = 0f;
				
				if(XGameRuleManager.instance.player.curWeapon.type != XGun.Type.EagleEye)
				{
					_m_ai.unit.PlayAnim(XAnimController.Anim.Run);
				}

				if(_m_preState == State.Run)
				{
					_m_ai.SwitchState(State.Run);
				}
				else if(_m_preState == State.ReadyAttack)
				{
					_m_ai.SwitchState(State.ReadyAttack);
				}
			}
			else
			{
				if(XGameRuleManager.instance.player.curWeapon.type != XGun.Type.EagleEye && _m_ai.m_playHitAnim)
				{
					_m_ai.unit.PlayAnim(XAnimController.Anim.Hit);
				}

				player.curWeapon.OnHitEffect(_m_ai,_m_preState);
				
                // If the unit drifted out of its own attack range while hit, it resumes Run
                // instead of ReadyAttack.
                if (!_m_ai.unit.IsInAttackRange(XGameRuleManager.instance.player))
                {
                    _m_preState = State.Run;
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
			_m_ai.SwitchState(State.Death);
		}
	}

	internal class XDeathState : XAIState
	{
		XDiscountAI _m_ai;
		
		float _m_recycleCountDown;
		
		float _m_recycleTime = 3f;
		
		bool _m_stopExe;
		
		public XDeathState()
		{
			_m_state = State.Death;
		}
		
		public override void Enter (XBaseAI ai)
		{
			_m_ai = ai as XDiscountAI;

			// OnSuicide is called only when the state being left is Attack and deathType is Alife.
			// The animation then follows deathType.
			if(_m_ai.curState.state == State.Attack && _m_ai.unit.deathType == XUnit.DeathType.Alife)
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
				// Counts only frames where Execute runs, so paused time does not count. _m_stopExe
				// stops both the countdown and any further RecycleMe call.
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
		
		public override void Exit()
		{
			_m_ai = null;
		}
	}	
}
