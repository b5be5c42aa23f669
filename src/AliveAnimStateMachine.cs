/// <summary>
/// 活着状态机，移动，射击，等待
//  它自带动作 
/// </summary>
public class AliveAnimStateMachine : AnimStateMachineBase
{
    /// <summary>
    /// Registers Move and Shoot as children of this machine; unlike a one-active-state machine,
    /// both run side by side for the whole alive period.
    /// </summary>
    public AliveAnimStateMachine(PlayerAnimation anim)
        : base(anim, StateName.Alive)
    {
        RegisterState(new MoveAnimState(anim));
        RegisterState(new ShootAnimState(anim));
    }

    public override void OnEnterState()
    {
        // Each hook forwards to both children, Move first. So during an update, Move reads the
        // Shoot state's Active flag as it was left by the previous frame.
        states[StateName.Move].OnEnterState();
        states[StateName.Shoot].OnEnterState();
    }


    public override void StateUpdate()
    {
        states[StateName.Move].StateUpdate();
        states[StateName.Shoot].StateUpdate();
    }

    public override void OnExitState()
    {
        states[StateName.Move].OnExitState();
        states[StateName.Shoot].OnExitState();
    }


}
