// Stand-in for Behavior Designer (behaviour-tree add-on): shared variables. A task field holding a
// shared variable with a Name (IsShared) is bound to the tree's variable of that name when the tree
// starts, so tasks and BehaviorTree.SetVariableValue read and write the same value.
using System;

namespace BehaviorDesigner.Runtime
{
	public abstract class SharedVariable
	{
		private string m_name;
		private bool m_isShared;

		/// <summary>The tree variable this one stands for.</summary>
		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		/// <summary>True when the value lives in the tree's variable of this Name.</summary>
		public bool IsShared
		{
			get { return m_isShared; }
			set { m_isShared = value; }
		}

		/// <summary>A shared reference that names no variable ("None").</summary>
		public bool IsNone
		{
			get { return m_isShared && string.IsNullOrEmpty(m_name); }
		}

		public abstract object GetValue();
		public abstract void SetValue(object value);

		internal SharedVariable Copy()
		{
			return (SharedVariable)MemberwiseClone();
		}
	}

	public abstract class SharedVariable<T> : SharedVariable
	{
		protected T mValue;

		public T Value
		{
			get { return mValue; }
			set { mValue = value; }
		}

		public override object GetValue()
		{
			return mValue;
		}

		public override void SetValue(object value)
		{
			if (value == null)
			{
				mValue = default(T);
			}
			else if (value is T)
			{
				mValue = (T)value;
			}
			else
			{
				mValue = (T)Convert.ChangeType(value, typeof(T));
			}
		}

		public override string ToString()
		{
			return mValue == null ? "null" : mValue.ToString();
		}
	}

	[Serializable]
	public class SharedFloat : SharedVariable<float>
	{
		public static implicit operator SharedFloat(float value) { SharedFloat v = new SharedFloat(); v.mValue = value; return v; }
	}

	[Serializable]
	public class SharedInt : SharedVariable<int>
	{
	}

	[Serializable]
	public class SharedBool : SharedVariable<bool>
	{
	}
}
