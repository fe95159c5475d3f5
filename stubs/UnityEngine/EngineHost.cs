// Stand-in for the Unity engine (UnityEngine): EngineHost, the player loop the host drives in place
// of Unity's player: frames, messages, coroutines, destroys, pointer and keys.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly object sync = new object();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<KeyValuePair<int, Vector3>> pointer = new List<KeyValuePair<int, Vector3>>();
		static readonly List<KeyCode> keys = new List<KeyCode>();
		static bool inFrame, inEndOfFrame;

		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		internal static Vector3 mousePosition;
		internal static bool mouseHeld, mouseDown, mouseUp;
		static Collider2D mouseTarget;
		static Vector3 lastDragPosition;

		/// <summary>The thread that runs Frame; set by the first Frame unless the host set it before.</summary>
		public static int mainThreadId;
		/// <summary>Set by Application.Quit().</summary>
		public static bool quitRequested { get; internal set; }

		/// <summary>
		/// One frame: keys, pending Start, Update, pointer messages, coroutines, WaitForEndOfFrame
		/// coroutines, then the Destroy calls of the frame. Sets Time.*.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			if (mainThreadId == 0) mainThreadId = Environment.CurrentManagedThreadId;
			inFrame = true;
			try
			{
				Time.NextFrame(deltaTime);

				keysUp.Clear();
				keysUp.UnionWith(keysDown);
				keysDown.Clear();
				lock (sync)
				{
					keysDown.UnionWith(keys);
					keys.Clear();
				}

				for (int round = 0; round < 100; round++)
				{
					bool any = false;
					foreach (MonoBehaviour b in Behaviours())
					{
						if (b.started || !Live(b)) continue;
						b.started = true;
						any = true;
						Send(b, "Start", null);
					}
					if (!any) break;
				}
				// Only Start and Update are sent each frame; unlike Unity's player there is no
				// FixedUpdate or LateUpdate, so such methods on the game's scripts never run.
				foreach (MonoBehaviour b in Behaviours())
				{
					if (b.started && Live(b)) Send(b, "Update", null);
				}
				Mouse();
				RunCoroutines(false);
				inEndOfFrame = true;
				RunCoroutines(true);
				inEndOfFrame = false;
				DestroyPending();
			}
			finally
			{
				inFrame = false;
				inEndOfFrame = false;
			}
		}

		/// <summary>Next Frame: OnMouseDown on the collider hit (one press or release per frame).</summary>
		public static void PointerDown(Vector3 world) { AddPointer(0, world); }
		/// <summary>Moves Input.mousePosition; OnMouseDrag each frame while held.</summary>
		public static void PointerMove(Vector3 world) { AddPointer(1, world); }
		/// <summary>Next Frame: OnMouseUp, and OnMouseUpAsButton when still over the collider pressed.</summary>
		public static void PointerUp(Vector3 world) { AddPointer(2, world); }
		static void AddPointer(int kind, Vector3 world)
		{
			lock (sync) pointer.Add(new KeyValuePair<int, Vector3>(kind, world));
		}

		/// <summary>GetKeyUp true the frame after next.</summary>
		public static void PressKey(KeyCode key)
		{
			lock (sync) keys.Add(key);
		}

		/// <summary>Sends a message by name to every script on an active object, e.g. OnApplicationQuit.</summary>
		public static void SendMessageToAll(string name, object arg)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.destroyed && b.gameObject.activeInHierarchy) Send(b, name, arg);
			}
		}

		/// <summary>
		/// The enabled BoxCollider2D on an active object whose world rect holds the point; the one
		/// with the smallest world z wins (the first made on a tie). Null if none.
		/// </summary>
		public static Collider2D HitTest(Vector3 world)
		{
			Collider2D best = null;
			float bestZ = 0f;
			foreach (GameObject go in AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.Components())
				{
					Collider2D col = c as Collider2D;
					if ((object)col == null || col.destroyed || !col.enabled || !col.OverlapPoint(world)) continue;
					float z = go.transform.position.z;
					if ((object)best == null || z < bestZ)
					{
						best = col;
						bestZ = z;
					}
				}
			}
			return best;
		}

		internal static void Print(string line) { Console.Out.WriteLine(line); }

		// By reference: a destroyed Object equals any other destroyed one, as in Unity.
		internal static void RemoveRef<T>(List<T> list, T item) where T : class
		{
			int i = list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0) list.RemoveAt(i);
		}

		internal static void Register(GameObject go)
		{
			lock (sync) objects.Add(go);
		}

		internal static GameObject[] AllObjects()
		{
			lock (sync) return objects.ToArray();
		}

		static MonoBehaviour[] Behaviours()
		{
			lock (sync) return behaviours.ToArray();
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		// ---- messages ----

		sealed class Message
		{
			public MethodInfo method;
			public bool takesArg;
		}
		static readonly ConcurrentDictionary<KeyValuePair<Type, string>, Message> messages = new ConcurrentDictionary<KeyValuePair<Type, string>, Message>();

		static Message FindMessage(Type type, string name)
		{
			return messages.GetOrAdd(new KeyValuePair<Type, string>(type, name), k =>
			{
				for (Type t = k.Key; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != k.Value || m.IsAbstract || m.IsGenericMethodDefinition) continue;
						int n = m.GetParameters().Length;
						if (n <= 1) return new Message { method = m, takesArg = n == 1 };
					}
				}
				return null;
			});
		}

		/// <summary>Calls the script's method of that name if it has one; an exception is logged.</summary>
		internal static void Send(MonoBehaviour b, string name, object arg)
		{
			Message m = FindMessage(b.GetType(), name);
			if (m == null) return;
			object result;
			try
			{
				result = m.method.Invoke(b, m.takesArg ? new object[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null) StartCoroutine(b, routine);
		}

		internal static void Awaken(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			lock (sync) behaviours.Add(b);
			Send(b, "Awake", null);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now) return;
			if (now) Activate(go);
			else Deactivate(go);
		}

		/// <summary>
		/// Only Awake is sent on activation; Unity also sends OnEnable to each enabled script when
		/// its object becomes active, which never happens here.
		/// </summary>
		static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.Components())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if ((object)b != null && !b.destroyed) Awaken(b);
			}
			foreach (Transform t in go.transform.Children())
			{
				if (t.gameObject.m_Active) Activate(t.gameObject);
			}
		}

		/// <summary>
		/// Stops the coroutines as Unity does, but sends no OnDisable, which Unity would.
		/// </summary>
		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.Components())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if ((object)b != null) StopCoroutines(b);
			}
			foreach (Transform t in go.transform.Children())
			{
				if (t.gameObject.m_Active) Deactivate(t.gameObject);
			}
		}

		// ---- pointer ----

		static void Mouse()
		{
			// Unity also sends OnMouseEnter, OnMouseOver and OnMouseExit; this stub sends only
			// OnMouseDown, OnMouseDrag, OnMouseUp and OnMouseUpAsButton.
			mouseDown = mouseUp = false;
			List<KeyValuePair<int, Vector3>> events;
			lock (sync)
			{
				events = new List<KeyValuePair<int, Vector3>>(pointer);
				pointer.Clear();
			}
			int i = 0;
			for (; i < events.Count && !mouseDown && !mouseUp; i++)
			{
				int kind = events[i].Key;
				Vector3 p = events[i].Value;
				// Holds the world point itself, whereas Unity's Input.mousePosition is in screen
				// pixels.
				mousePosition = p;
				if (kind == 0)
				{
					mouseHeld = mouseDown = true;
					lastDragPosition = p;
					mouseTarget = HitTest(p);
					if (mouseTarget != null) SendMouse(mouseTarget, "OnMouseDown");
				}
				else if (kind == 2 && mouseHeld)
				{
					mouseHeld = false;
					mouseUp = true;
					Collider2D target = mouseTarget;
					mouseTarget = null;
					if (target == null) continue;
					if (p != lastDragPosition) SendMouse(target, "OnMouseDrag");
					SendMouse(target, "OnMouseUp");
					if (HitTest(p) == target) SendMouse(target, "OnMouseUpAsButton");
				}
			}
			if (i < events.Count)
			{
				lock (sync) pointer.InsertRange(0, events.GetRange(i, events.Count - i));
			}
			if (mouseHeld && !mouseDown && mouseTarget != null)
			{
				lastDragPosition = mousePosition;
				SendMouse(mouseTarget, "OnMouseDrag");
			}
		}

		static void SendMouse(Collider2D col, string name)
		{
			foreach (Component c in col.gameObject.Components())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if ((object)b != null && b.awoken && !b.destroyed && b.enabled) Send(b, name, null);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: the routine is null");
				return null;
			}
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine);
			lock (sync) coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			lock (sync)
			{
				foreach (Coroutine co in coroutines)
				{
					if (ReferenceEquals(co.owner, owner)) co.done = true;
				}
			}
		}

		// Runs the routine until it yields: null or any other value waits a frame, WaitForSeconds
		// scaled time, WaitForEndOfFrame the end of this frame, a Coroutine its end, and an
		// IEnumerator runs nested at once.
		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.done = true;
					return;
				}
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
					{
						co.done = true;
						ResumeWaiters(co);
					}
					continue;
				}
				object y = top.Current;
				co.resumeFrame = Time.frameCount + 1;
				co.resumeTime = 0f;
				co.waitFor = null;
				if (y is IEnumerator)
				{
					co.stack.Push((IEnumerator)y);
					continue;
				}
				Coroutine other = y as Coroutine;
				if (other != null)
				{
					if (other.done) continue;
					co.waitFor = other;
					return;
				}
				WaitForSeconds wait = y as WaitForSeconds;
				if (wait != null) co.resumeTime = Time.time + wait.seconds;
				if (y is WaitForEndOfFrame)
				{
					co.endOfFrame = true;
					co.endFrame = inFrame && !inEndOfFrame ? Time.frameCount : Time.frameCount + 1;
				}
				return;
			}
		}

		// A coroutine that yielded this one goes on as soon as it ends.
		static void ResumeWaiters(Coroutine finished)
		{
			List<Coroutine> waiting;
			lock (sync) waiting = coroutines.FindAll(c => c.waitFor == finished && !c.done);
			foreach (Coroutine c in waiting)
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) continue;
				c.waitFor = null;
				Step(c);
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			Coroutine[] list;
			lock (sync) list = coroutines.ToArray();
			foreach (Coroutine co in list)
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				{
					co.done = true;
					continue;
				}
				if (endOfFrame)
				{
					if (!co.endOfFrame || co.endFrame > Time.frameCount) continue;
					co.endOfFrame = false;
				}
				else if (co.endOfFrame) continue;
				else if (co.waitFor != null)
				{
					if (!co.waitFor.done) continue;
				}
				else if (co.resumeFrame > Time.frameCount || Time.time < co.resumeTime) continue;
				Step(co);
			}
			lock (sync) coroutines.RemoveAll(c => c.done);
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object o)
		{
			if ((object)o == null) return;
			lock (sync) toDestroy.Add(o);
		}

		static void DestroyPending()
		{
			for (int round = 0; round < 100; round++)
			{
				Object[] list;
				lock (sync)
				{
					if (toDestroy.Count == 0) return;
					list = toDestroy.ToArray();
					toDestroy.Clear();
				}
				foreach (Object o in list) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			if (o is GameObject)
			{
				DestroyTree((GameObject)o);
			}
			else if (o is Transform)
			{
				Debug.LogError("Can't destroy the Transform of '" + o.name + "'; destroy the GameObject instead.");
			}
			else if (o is Component)
			{
				Component c = (Component)o;
				DestroyComponent(c);
			}
			else
			{
				o.destroyed = true;
			}
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform t in go.transform.Children()) DestroyTree(t.gameObject);
			Component[] comps = go.Components();
			for (int i = comps.Length - 1; i >= 1; i--) DestroyComponent(comps[i]);
			go.transform.SetParentRaw(null);
			go.transform.destroyed = true;
			go.destroyed = true;
			lock (sync) RemoveRef(objects, go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b != null && b.awoken)
			{
				StopCoroutines(b);
				// Unity sends OnDisable before OnDestroy when an enabled script is destroyed; here
				// OnDestroy is the only message.
				Send(b, "OnDestroy", null);
				lock (sync) RemoveRef(behaviours, b);
			}
			c.destroyed = true;
			lock (c.gameObject.components) RemoveRef(c.gameObject.components, c);
		}
	}
}
