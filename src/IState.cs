/// <summary>
/// One state of a state machine: it is entered, updated every frame while current, and exited.
/// </summary>
public interface IState
{
	StateName Name { get; }

	IStateMachine SuperState { get; set; }

	void OnEnterState();

	void StateUpdate();

	void OnExitState();
}
