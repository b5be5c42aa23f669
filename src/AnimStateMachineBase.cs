/*
 * Base class for a state that also owns child states. It keeps the children in a dictionary keyed
 * by StateName and links each child back to itself when the child is registered. The enter,
 * update, exit and SetState hooks are left empty for subclasses to fill in.
 */
using System.Collections.Generic;
public class AnimStateMachineBase : IState, IStateMachine
{
    protected StateName stateName;

    protected PlayerAnimation animController;

    protected AnimStateMachineBase superState;

    public Dictionary<StateName, IState> states;

    protected AnimStateMachineBase(PlayerAnimation anim, StateName name)
    {
        this.animController = anim;
        this.stateName = name;
        this.states = new Dictionary<StateName, IState>();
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
    #endregion

    public void RegisterState(IState state)
    {
        // A state whose name is already registered is ignored, and that duplicate's SuperState is
        // left untouched.
        if (!states.ContainsKey(state.Name))
        {
            states.Add(state.Name, state);
            state.SuperState = this;
        }
    }

    public virtual void SetState(StateName stateName) { }

    public virtual IState GetState(StateName stateName)
    {
        // Throws KeyNotFoundException for a name that was never registered; callers cast the
        // result to the concrete state type.
        return states[stateName];
    }
    public virtual void OnEnterState() { }

    public virtual void StateUpdate() { }

    public virtual void OnExitState() { }
    

}
