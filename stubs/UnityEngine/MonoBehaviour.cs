// Stand-in for the Unity engine (UnityEngine): MonoBehaviour (messages by name, coroutines) and the
// yield instructions Coroutine, WaitForSeconds and WaitForEndOfFrame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Scripts. Awake, Start, Update, OnDestroy, the OnMouse* and OnApplication* messages are found
	/// by name (private too, one or no parameter) and sent by EngineHost; one that returns an
	/// IEnumerator runs as a coroutine.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		/// <summary>Runs the routine up to its first yield now; null (and an error) on an inactive object.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) routine.done = true;
		}
		public void StopAllCoroutines() { EngineHost.StopCoroutines(this); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Resumes after every Update and coroutine of the frame.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal volatile bool done;
		internal int resumeFrame;
		internal float resumeTime;
		internal Coroutine waitFor;
		internal bool endOfFrame;
		internal int endFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}
	}
}
