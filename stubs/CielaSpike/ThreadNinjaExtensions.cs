// Stand-in for Thread Ninja (CielaSpike): coroutines that start on a worker thread, built on
// MonoBehaviour.StartCoroutine only. The coroutine it starts polls each frame until the worker's
// part is done, so stopping the behaviour's coroutines stops the routine from going on.
using System;
using System.Collections;
using System.Threading;
using UnityEngine;

namespace CielaSpike
{
	public static class ThreadNinjaExtensions
	{
		public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine)
		{
			return behaviour.StartCoroutine(new AsyncRoutine(routine).Run());
		}
	}

	class AsyncRoutine
	{
		readonly IEnumerator routine;
		volatile TaskState state;
		volatile bool workerDone;
		Exception error;

		public AsyncRoutine(IEnumerator routine)
		{
			this.routine = routine;
		}

		public IEnumerator Run()
		{
			state = TaskState.Running;
			bool onWorker = true;
			while (true)
			{
				if (onWorker)
				{
					workerDone = false;
					ThreadPool.QueueUserWorkItem(_ => RunOnWorker());
					// The frame loop takes the routine back at its next step at the earliest,
					// never inside the call that started or resumed the worker.
					do
					{
						yield return null;
					}
					while (!workerDone);
					if (state == TaskState.Error)
					{
						Debug.LogError("Exception in a worker routine: " + error);
					}
					if (state != TaskState.Running)
					{
						yield break;
					}
					onWorker = false;
				}
				// In the frame: an exception here goes to the engine's coroutine runner.
				if (!routine.MoveNext())
				{
					state = TaskState.Done;
					yield break;
				}
				object current = routine.Current;
				if (current == Ninja.JumpBack)
				{
					onWorker = true;
				}
				else if (current != Ninja.JumpToUnity)
				{
					yield return current;
				}
			}
		}

		/// <summary>Runs the routine until it asks for the frame loop or ends; other yields just go on.</summary>
		void RunOnWorker()
		{
			try
			{
				while (true)
				{
					if (!routine.MoveNext())
					{
						state = TaskState.Done;
						break;
					}
					if (routine.Current == Ninja.JumpToUnity)
					{
						break;
					}
				}
			}
			catch (Exception e)
			{
				error = e;
				state = TaskState.Error;
			}
			finally
			{
				workerDone = true;
			}
		}
	}
}
