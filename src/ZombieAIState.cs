using UnityEngine;

/// <summary>
/// One state of a zombie's AI, a component of its own. Only the current state is enabled:
/// ZombieAIStateController enables a state to enter it (OnEnable) and disables it to leave it
/// (OnDisable), and the state decides in its Update where to go next.
/// </summary>
public abstract class ZombieAIState : MonoBehaviour
{
	protected ZombieAIStateController aiController;
	private EnemyController controller;
	private ZombieState stateType;

	public ZombieState StateType
	{
		get { return stateType; }
	}

	protected EnemyController Controller
	{
		get
		{
			if (controller == null)
			{
				controller = GetComponent<EnemyController>();
			}
			return controller;
		}
	}

	/// <summary>
	/// Registers this component as the given state with the zombie's state controller; called from
	/// Awake. The state stays off until the controller enters it.
	/// </summary>
	protected void Init(ZombieState state)
	{
		stateType = state;
		aiController = GetComponent<ZombieAIStateController>();
		if (aiController == null)
		{
			aiController = gameObject.AddComponent<ZombieAIStateController>();
		}
		aiController.RegisterState(this);
	}

	protected abstract void OnStateDecision();
}
