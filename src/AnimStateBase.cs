/// <summary>
/// Base class for a leaf animation state. It holds its StateName, the PlayerAnimation it drives and
/// the machine that owns it. The SuperState setter keeps the value only if it is an
/// AnimStateMachineBase; any other value is stored as null. The enter, update and exit hooks do
/// nothing until a subclass overrides them.
/// </summary>
public class AnimStateBase : IState
{
    protected StateName stateName;

    protected PlayerAnimation animController;

    protected AnimStateMachineBase superState;

    protected AnimStateBase(PlayerAnimation anim, StateName stateName)
    {
        this.animController = anim;
        this.stateName = stateName;
    }

    #region IState

    public new StateName Name
    {
        get
        {
            return stateName;
        }
    }

    public new IStateMachine SuperState 
    {
        get
        {
            return superState;
        }
        set
        {
            superState = value as AnimStateMachineBase;
        }
    }

    public virtual void OnEnterState()
    { }
    public virtual void StateUpdate()
    { }
    public virtual void OnExitState()
    { }
    #endregion
}
