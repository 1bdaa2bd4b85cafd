/*
 * Generic finite state machine holding an owner plus global, current and previous states. Each
 * tick runs the global state before the current one. A transition records the old state as
 * previous, calls its Exit, then calls Enter on the new one.
 */
using UnityEngine;

public class LB_StateMachine<EntityType> where EntityType : class
{     
		
	private EntityType owner;
	private LB_IState<EntityType> globalState;
	private LB_IState<EntityType> currentState;
	private LB_IState<EntityType> previousState;

	/// <summary>
	/// Both constructors put this do-nothing state in every slot, so Execute, Enter and Exit can be
	/// called before any real state is set.
	/// </summary>
	private NullState nullState = new NullState();

	public LB_StateMachine()
	{
		globalState = nullState;
		currentState = nullState;
		previousState = nullState;
	}

	public LB_StateMachine(EntityType owner)
	{
		this.owner = owner;
		globalState = nullState;
		currentState = nullState;
		previousState = nullState;
	}
	
	private LB_IState<EntityType> GetGlobalState()
	{
		return this.globalState;
	}
	
	private LB_IState<EntityType> GetCurrentState()
	{
		return this.currentState;
	}
	
	private LB_IState<EntityType> GetPreviousState()
	{
		return this.previousState;
	}
	
	private void SetGlobalState(LB_IState<EntityType> state)
	{
		this.globalState = state;
	}

	private void Update()
	{
		this.globalState.Execute(this.owner);
		this.currentState.Execute(this.owner);
	}

	/// <summary>
	/// previousState is saved before the switch, so RevertToPreviousState returns to it; reverting
	/// twice in a row swaps back and forth between the same two states.
	/// </summary>
	private void TransitionState(LB_IState<EntityType> newState)
	{
		this.previousState = this.currentState;
		this.currentState.Exit(this.owner);
		this.currentState = newState;
		this.currentState.Enter(this.owner);
	}

	private void RevertToPreviousState()
	{
		TransitionState(previousState);
	}

	private class NullState : LB_IState<EntityType>
	{
		public NullState()
		{
			
		}

		public void Enter(EntityType affectee)
		{
		}

		public void Execute(EntityType affectee)
		{
		}

		public void Exit(EntityType affectee)
		{
		}
	}

}
