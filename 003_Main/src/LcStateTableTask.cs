using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A table-driven state machine. Each state may have an enter action, a task (run once, on the
/// first Update in the state), an update action (given the elapsed time, every Update) and an
/// exit action. TransitionState looks up (current state, event) in the registered transitions: a
/// transition to the "ignore" state, or an event with no transition registered, leaves the state
/// as it is (the latter is logged); a transition runs the current state's exit, then the next
/// state's enter. The two states given to the constructor are the table's exception and ignore
/// markers.
/// </summary>
public class LcStateTableTask<TState, TEvent> : LcDisposable
{
	private class StateTask
	{
		public Action onEnter;
		public Action task;
		public Action<float> onUpdate;
		public Action onExit;
	}

	private readonly TState m_exceptionState;
	private readonly TState m_ignoreState;
	private readonly Dictionary<TState, StateTask> m_tasks = new Dictionary<TState, StateTask>();
	private readonly Dictionary<TState, Dictionary<TEvent, TState>> m_transitions = new Dictionary<TState, Dictionary<TEvent, TState>>();
	private TState m_currentState;
	private Action m_pendingTask = null;
	private bool m_isStarted = false;

	public LcStateTableTask(TState aExceptionState, TState aIgnoreState)
	{
		m_exceptionState = aExceptionState;
		m_ignoreState = aIgnoreState;
		m_currentState = aExceptionState;
	}

	public void RegistStateTask(TState aState, Action aOnEnter = null, Action aTask = null, Action<float> aOnUpdate = null, Action aOnExit = null)
	{
		m_tasks[aState] = new StateTask { onEnter = aOnEnter, task = aTask, onUpdate = aOnUpdate, onExit = aOnExit };
	}

	/// <summary>
	/// Registers the transitions out of aFrom: pairs of (event, next state), e.g.
	/// (EEvent.Start, EState.Running, EEvent.Stop, EState.Waiting).
	/// </summary>
	public void RegistStateTransition(TState aFrom, params object[] aEventStatePairs)
	{
		Dictionary<TEvent, TState> transitions;
		if (!m_transitions.TryGetValue(aFrom, out transitions))
		{
			transitions = new Dictionary<TEvent, TState>();
			m_transitions.Add(aFrom, transitions);
		}
		for (int i = 0; i + 1 < aEventStatePairs.Length; i += 2)
		{
			transitions[(TEvent)aEventStatePairs[i]] = (TState)aEventStatePairs[i + 1];
		}
	}

	/// <summary>Enters the first state (its enter action runs).</summary>
	public void SetInitialState(TState aState)
	{
		m_isStarted = true;
		_enter(aState);
	}

	public TState GetCurrentState()
	{
		return m_currentState;
	}

	/// <summary>Sends aEvent (aArg is the event's argument; the states here take none).</summary>
	public void TransitionState(TEvent aEvent, object aArg = null)
	{
		Dictionary<TEvent, TState> transitions;
		TState next;
		if (!m_transitions.TryGetValue(m_currentState, out transitions) || !transitions.TryGetValue(aEvent, out next))
		{
			Debug.LogWarning("LcStateTableTask: no transition from " + m_currentState + " on " + aEvent + ".");
			return;
		}
		if (EqualityComparer<TState>.Default.Equals(next, m_ignoreState))
		{
			return;
		}
		StateTask current;
		if (m_tasks.TryGetValue(m_currentState, out current) && current.onExit != null)
		{
			current.onExit();
		}
		_enter(next);
	}

	/// <summary>Runs the current state's task if it has not run yet, then its update action.</summary>
	public void Update(float aDeltaTime)
	{
		if (!m_isStarted)
		{
			return;
		}
		TState state = m_currentState;
		if (m_pendingTask != null)
		{
			Action task = m_pendingTask;
			m_pendingTask = null;
			task();
		}
		StateTask current;
		if (EqualityComparer<TState>.Default.Equals(state, m_currentState) && m_tasks.TryGetValue(m_currentState, out current) && current.onUpdate != null)
		{
			current.onUpdate(aDeltaTime);
		}
	}

	private void _enter(TState aState)
	{
		m_currentState = aState;
		StateTask task;
		m_pendingTask = null;
		if (m_tasks.TryGetValue(aState, out task))
		{
			m_pendingTask = task.task;
			if (task.onEnter != null)
			{
				task.onEnter();
			}
		}
	}

	protected override void _onDisposeManaged()
	{
		m_tasks.Clear();
		m_transitions.Clear();
		m_pendingTask = null;
		m_isStarted = false;
		base._onDisposeManaged();
	}
}
