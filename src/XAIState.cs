/// <summary>
/// Base for one AI state: each subclass sets _m_state in its constructor and overrides Enter,
/// Execute and Exit.
/// </summary>
public abstract class XAIState
{
	public enum State
	{
		Run,ReadyAttack,Attack,Hit,Death
	}

	protected State _m_state;

	protected XAIState(){}

	public State state{
		get{
			return _m_state;
		}
	}

	public virtual void Enter(XBaseAI ai){}
	public virtual void Execute(){}
	public virtual void Exit(){}
}
