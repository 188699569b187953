/*
 * Drives the same five-state approach toward the player, but the attack loops. When an attack
 * completes, the unit plays its death animation and backs away for m_rebackTime seconds at twice
 * GetSpeed in reverse. It then returns to Run with a half-second random sideways drift. Within
 * this class, Death is entered only from the unit's death callbacks. State objects are one per AI
 * and hold the AI only between Enter and Exit.
 */
using UnityEngine;

public class XLoopShotAI : XBaseAI 
{
	public float m_slowDownRangeMax = 40f;
	public float m_slowDownRangeMin = 30f;
	
	public float m_slowDownRangeMaxSpeedMul = 2f;
	public float m_slowDownRangeMinSpeedMul = 1f;
	
	public float m_goAttackTime = 3f;
	/// <summary>
	/// Seconds spent reversing after an attack completes, before returning to Run.
	/// </summary>
	public float m_rebackTime = 1f;
	/// <summary>
	/// Bound for the random sideways speed drawn after each attack; with the default it is a value
	/// in [-15, 15].
	/// </summary>
	public float m_changeXDir = 15f;
	/// <summary>
	/// Seconds of sideways drift left. Attack sets it to 0.5 and Run counts it down.
	/// </summary>
	float _m_changeXTimeCount = 0f;
	/// <summary>
	/// Sideways speed for the current drift, handed from Attack to Run through the AI.
	/// </summary>
	float _m_randomChangeX;

	internal XRunState _m_runState = new XRunState();
	
	internal XReadyAttackState _m_readyAttackState = new XReadyAttackState();
	
	internal XAttackState _m_attackState = new XAttackState();
	
	internal XHitState _m_hitState = new XHitState();
	
	internal XDeathState _m_deathState = new XDeathState();

	public override float GetSpeed()
	{
		// With bounds 30 and 40, a distance of 40 or more gives factor 2, so a unit of speed 5
		// moves at 10. With enemySlowDown at 0 or below this gives -min(5, 1/5*2*30 = 12) = -5.
		if(m_slowDownRangeMax - m_slowDownRangeMin != 0)
		{
			float curDistance = XGameRuleManager.instance.player.GetDistanceWithPlayer(unit);
			curDistance = Mathf.Clamp(curDistance,m_slowDownRangeMin,m_slowDownRangeMax);
			float distance01 = (curDistance - m_slowDownRangeMin)/(m_slowDownRangeMax - m_slowDownRangeMin);
			if(XGameRuleManager.instance.enemySlowDown > 0)
			{
				return base.unit.speed * Mathf.Lerp(m_slowDownRangeMinSpeedMul,m_slowDownRangeMaxSpeedMul,distance01);
			}
			else
			{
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

	internal class XRunState : XAIState
	{
		XLoopShotAI _m_ai;

		public XRunState()
		{
			_m_state = State.Run;
		}

		public override void Enter (XBaseAI ai)
		{
			_m_ai = ai as XLoopShotAI;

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

			// While drift time remains, x moves by _m_randomChangeX per second alongside the
			// forward motion; a value of 8 over 0.5 s shifts the unit about 4 units.
			if(_m_ai._m_changeXTimeCount > 0)
			{
				_m_ai.unit.Translate (new Vector3 (_m_ai._m_randomChangeX * Time.deltaTime, 0, _m_ai.GetSpeed () * Time.deltaTime));
				_m_ai._m_changeXTimeCount -= Time.deltaTime;
			}
			else
			{
				_m_ai.unit.Translate (new Vector3 (0, 0, _m_ai.GetSpeed () * Time.deltaTime));
			}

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
		XLoopShotAI _m_ai;

		float _m_goAttackCountDown;
		public XReadyAttackState()
		{
			_m_state = State.ReadyAttack;
		}
		
		public override void Enter (XBaseAI ai)
		{
			_m_ai = ai as XLoopShotAI;

			_m_ai.unit.AddOnHitByPlayerDelegate(OnHitByPlayer);
			_m_ai.unit.AddOnDeathDel(OnDeathDelegate);
		}
		
		public override void Execute ()
		{
			if(XGameRuleManager.instance.player.curWeapon.type != XGun.Type.EagleEye)
			{
				float additionDelayTime = 0f;
				if(XGameRuleManager.instance.difficulyIndex < 6)
				{
					additionDelayTime = m_globalDelayTime;
				}

				// The wait is m_goAttackTime plus m_globalDelayTime below difficulty index 6. An
				// EagleEye weapon freezes it, and any enemySlowDown other than 1 aborts to Run.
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
				}
			}
		}
		
		public override void Exit()
		{
			_m_ai.unit.RemoveOnHitByPlayerDelegate(OnHitByPlayer);
			_m_ai.unit.RemoveOnDeathDel(OnDeathDelegate);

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
		XLoopShotAI _m_ai;

		float _m_timeCount;

		bool _m_runForward = true;
		
		public XAttackState()
		{
			_m_state = State.Attack;
		}
		
		public override void Enter (XBaseAI ai)
		{
			_m_ai = ai as XLoopShotAI;
			
			_m_ai.unit.PlayAnim(XAnimController.Anim.Attack);

			_m_ai.unit.OnAttack(OnAttackCompleteDelegate);
			
			_m_ai.unit.AddOnDeathDel(OnDeathDelegate);

			// Reset because the same object serves every attack in the loop; without this, a
			// second attack would start already reversing.
			_m_runForward = true;
			_m_timeCount = 0;
		}
		
		public override void Execute ()
		{
			// Advances one unit per second on z until the completion callback clears
			// _m_runForward.
			if(_m_runForward)
			{
				_m_ai.unit.Translate (new Vector3 (0, 0, Time.deltaTime));
			}
			else
			{
				if(_m_timeCount >= _m_ai.m_rebackTime)
				{
					// Drift is set up before SwitchState, because Exit then clears _m_ai.
					_m_ai._m_changeXTimeCount = 0.5f;
					_m_ai._m_randomChangeX = Random.Range(-_m_ai.m_changeXDir,_m_ai.m_changeXDir);
					_m_ai.unit.PlayAnim(XAnimController.Anim.Run);
					_m_ai.SwitchState(State.Run);
				}
				else
				{
					// Reverses at twice GetSpeed, so speed 10 moves -20 per second. When GetSpeed
					// is negative, the back-off runs the other way.
					_m_ai.unit.Translate (new Vector3 (0, 0, _m_ai.GetSpeed() * -2 * Time.deltaTime));
					_m_timeCount += Time.deltaTime;
				}
			}
		}
		
		public override void Exit()
		{
			_m_ai.unit.RemoveOnDeathDel(OnDeathDelegate);

			_m_ai = null;
		}
		
		void OnAttackCompleteDelegate()
		{
			// No state change here: clearing _m_runForward makes Execute start backing off, and
			// the unit stays in Attack, ignoring player hits, until Run is re-entered.
			_m_ai.unit.ReflashVoc();
			_m_ai.unit.PlayAnim(XAnimController.Anim.Death);
			_m_runForward = false;
		}
		
		void OnDeathDelegate(XUnit unit)
		{
			_m_ai.SwitchState(State.Death);
		}
	}

	internal class XHitState : XAIState
	{
		XLoopShotAI _m_ai;
		
		float _m_onHitTimeCountDown;
		
		State _m_preState;
		
		public XHitState()
		{
			_m_state = State.Hit;
		}
		
		public override void Enter (XBaseAI ai)
		{
			_m_ai = ai as XLoopShotAI;

			// curState still names the interrupted state. Re-entering from Hit keeps the original
			// and removes a quarter of the elapsed time, so 1.0 s drops to 0.75 s.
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

			// Ends once the current weapon's onHitEffectTime has elapsed. The counter resets here,
			// not on Exit.
			if(_m_onHitTimeCountDown >= player.curWeapon.onHitEffectTime)
			{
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
				if(XGameRuleManager.instance.player.curWeapon.type != XGun.Type.EagleEye)
				{
					_m_ai.unit.PlayAnim(XAnimController.Anim.Hit);
				}

				player.curWeapon.OnHitEffect(_m_ai,_m_preState);
				
                // Leaving the unit's attack range during the hit makes it resume Run rather than
                // ReadyAttack.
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
		XLoopShotAI _m_ai;
		
		float _m_recycleCountDown;
		
		float _m_recycleTime = 3f;
		
		bool _m_stopExe;
		
		public XDeathState()
		{
			_m_state = State.Death;
		}
		
		public override void Enter (XBaseAI ai)
		{
			_m_ai = ai as XLoopShotAI;

			// OnSuicide applies only when Death follows Attack with deathType Alife; the animation
			// is chosen by deathType.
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
			// _m_stopExe limits RecycleMe to one call. The three-second count advances only on
			// frames where Execute runs.
			if(!_m_stopExe)
			{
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
