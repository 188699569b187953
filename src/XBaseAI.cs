/*
 * Runs a state machine for one unit. A subclass maps each State value to a state object in
 * GetState. SwitchState calls Exit on the old object and then Enter on the new one. Update runs
 * the current object's Execute each frame unless m_globalPause is set.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(XUnit))]
public abstract class XBaseAI : MonoBehaviour
{
	public static float m_globalDelayTime = 1.25f;
	public static bool m_globalPause = false;
	
	XUnit _m_unit;

	XAIState _m_curState;

	bool _m_isExecutingState;

	public XUnit unit{
		get{
			return _m_unit;
		}
	}

	public XAIState curState{
		get{
			return _m_curState;
		}
	}

	public virtual float GetSpeed()
	{
		return unit.speed;
	}

	public void SwitchState(XAIState.State s)
	{
		XAIState newState = GetState(s);
		if(newState != null)
		{
			if(_m_curState != null)
			{
				_m_curState.Exit();
			}
			if(newState != null)
			{
				// Enter runs before _m_curState is replaced, so inside Enter curState still names
				// the state being left; the Hit and Death states rely on this.
				newState.Enter(this);
			}
			_m_curState = newState;
		}
	}

	public void RecycleMe()
	{
		Destroy(gameObject);
	}

	protected void Awake()
	{
		_m_unit = GetComponent<XUnit>();
	}

	protected virtual XAIState GetState(XAIState.State s){return null;}

	protected void Update()
	{
		if(!_m_isExecutingState)
		{
			_m_isExecutingState = true;
			StartCoroutine("__Coroutine_ExecuteState");
		}
	}
	
	IEnumerator __Coroutine_ExecuteState()
	{
		if(_m_curState!=null && !m_globalPause)
		{
            _m_curState.Execute();
        }
        _m_isExecutingState = false;

		yield break;
	}
}
