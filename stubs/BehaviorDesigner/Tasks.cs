// Stand-in for Behavior Designer (behaviour-tree add-on): the task classes. A task tree is built in
// code (no tree assets): Action and Conditional leaves under Sequence/Selector composites, run by
// BehaviorTree (Behavior.cs) once per frame.
using System;
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime.Tasks
{
	public enum TaskStatus
	{
		Inactive,
		Failure,
		Success,
		Running,
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class TaskCategoryAttribute : Attribute
	{
		public readonly string category;
		public TaskCategoryAttribute(string category) { this.category = category; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class TaskNameAttribute : Attribute
	{
		public readonly string name;
		public TaskNameAttribute(string name) { this.name = name; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class TaskDescriptionAttribute : Attribute
	{
		public readonly string description;
		public TaskDescriptionAttribute(string description) { this.description = description; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class TaskIconAttribute : Attribute
	{
		public readonly string iconPath;
		public TaskIconAttribute(string iconPath) { this.iconPath = iconPath; }
	}

	/// <summary>
	/// A node of the tree. OnAwake runs once when the tree is initialised, OnStart each time the task
	/// is entered, OnUpdate once per tick while it runs, OnEnd when it stops running, OnReset when
	/// the task is reset to its defaults.
	/// </summary>
	public abstract class Task
	{
		internal TaskStatus m_status = TaskStatus.Inactive;

		public virtual void OnAwake() { }
		public virtual void OnStart() { }
		public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }
		public virtual void OnEnd() { }
		public virtual void OnReset() { }

		/// <summary>Runs one tick of this task: enters it if it is not running, updates it, ends it when done.</summary>
		internal TaskStatus Tick()
		{
			if (m_status != TaskStatus.Running)
			{
				OnStart();
			}
			TaskStatus status = Execute();
			m_status = status;
			if (status != TaskStatus.Running)
			{
				OnEnd();
			}
			return status;
		}

		internal virtual TaskStatus Execute()
		{
			return OnUpdate();
		}

		/// <summary>Ends the task if it is running (the tree was stopped).</summary>
		internal virtual void Stop()
		{
			if (m_status == TaskStatus.Running)
			{
				OnEnd();
			}
			m_status = TaskStatus.Inactive;
		}

		internal virtual void Awake()
		{
			OnAwake();
		}

		/// <summary>Every task of the subtree, this one first.</summary>
		internal virtual void Collect(List<Task> into)
		{
			into.Add(this);
		}

		internal Task ShallowCopy()
		{
			Task copy = (Task)MemberwiseClone();
			copy.m_status = TaskStatus.Inactive;
			return copy;
		}
	}

	public abstract class Action : Task
	{
	}

	public abstract class Conditional : Task
	{
	}

	/// <summary>A task with children, run by the composite's rule.</summary>
	public abstract class ParentTask : Task
	{
		public List<Task> Children = new List<Task>();

		public void AddChild(Task child)
		{
			Children.Add(child);
		}

		internal override void Awake()
		{
			OnAwake();
			foreach (Task child in Children)
			{
				child.Awake();
			}
		}

		internal override void Stop()
		{
			foreach (Task child in Children)
			{
				child.Stop();
			}
			base.Stop();
		}

		internal override void Collect(List<Task> into)
		{
			into.Add(this);
			foreach (Task child in Children)
			{
				child.Collect(into);
			}
		}
	}

	public abstract class Composite : ParentTask
	{
		protected int m_current;

		public override void OnStart()
		{
			m_current = 0;
		}

		/// <summary>
		/// Runs the children in order from the current one, within one tick, until one is Running
		/// or one gives the status that ends the composite.
		/// </summary>
		protected TaskStatus RunChildren(TaskStatus endsOn)
		{
			while (m_current < Children.Count)
			{
				TaskStatus status = Children[m_current].Tick();
				if (status == TaskStatus.Running)
				{
					return TaskStatus.Running;
				}
				if (status == endsOn)
				{
					return endsOn;
				}
				m_current++;
			}
			return endsOn == TaskStatus.Failure ? TaskStatus.Success : TaskStatus.Failure;
		}
	}

	/// <summary>Runs its children in order; fails on the first failure, succeeds when all succeed.</summary>
	public class Sequence : Composite
	{
		internal override TaskStatus Execute()
		{
			return RunChildren(TaskStatus.Failure);
		}
	}

	/// <summary>Runs its children in order; succeeds on the first success, fails when all fail.</summary>
	public class Selector : Composite
	{
		internal override TaskStatus Execute()
		{
			return RunChildren(TaskStatus.Success);
		}
	}

	/// <summary>Runs the tree of another asset in its place (its root and variables are taken in when the tree is built).</summary>
	public class BehaviorTreeReference : Action
	{
		public ExternalBehavior[] externalBehaviors;
	}

	/// <summary>Runs its one child again each tick after it ends, for ever (the tree keeps running).</summary>
	public class Repeater : ParentTask
	{
		internal override TaskStatus Execute()
		{
			if (Children.Count > 0)
			{
				Children[0].Tick();
			}
			return TaskStatus.Running;
		}
	}
}

namespace BehaviorDesigner.Runtime.Tasks.Unity.UnityGameObject
{
	// Imported by a game file that uses none of its tasks.
	internal static class NamespaceMarker { }
}

namespace BehaviorDesigner.Runtime.Tasks.Unity.UnityTransform
{
	// Imported by a game file that uses none of its tasks.
	internal static class NamespaceMarker { }
}
