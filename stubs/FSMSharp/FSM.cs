// Stand-in for FSMSharp: a named finite-state machine whose states run their OnEnter action when
// they become current.
using System;
using System.Collections.Generic;

namespace FSMSharp
{
	public class FSM<T>
	{
		private readonly Dictionary<T, FSMStateBehaviour<T>> states = new Dictionary<T, FSMStateBehaviour<T>>();
		private T current;

		public FSM(string name)
		{
		}

		public FSMStateBehaviour<T> Add(T state)
		{
			FSMStateBehaviour<T> behaviour = new FSMStateBehaviour<T>();
			states[state] = behaviour;
			return behaviour;
		}

		public T CurrentState
		{
			get { return current; }
			set
			{
				current = value;
				FSMStateBehaviour<T> behaviour;
				if (states.TryGetValue(value, out behaviour) && behaviour.onEnter != null)
					behaviour.onEnter();
			}
		}
	}

	public class FSMStateBehaviour<T>
	{
		internal Action onEnter;

		public FSMStateBehaviour<T> OnEnter(Action action)
		{
			onEnter = action;
			return this;
		}
	}
}
