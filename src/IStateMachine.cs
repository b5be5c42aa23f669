/// <summary>
/// A state that owns child states and can switch between them.
/// </summary>
public interface IStateMachine
{
	void SetState(StateName stateName);

	IState GetState(StateName stateName);
}
