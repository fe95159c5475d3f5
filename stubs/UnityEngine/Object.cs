// Stand-in for the Unity engine (UnityEngine): Object (find, instantiate, destroy, == null once
// destroyed), GameObject, Component, Behaviour and Transform (rotation about z only).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine.Events;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class Object
	{
		static int lastId;
		readonly int id = Interlocked.Increment(ref lastId);
		string m_Name = "";
		internal bool destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return id; }
		public override bool Equals(object other)
		{
			Object o = other as Object;
			if ((object)o == null && other != null) return false;
			return this == o;
		}

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		/// <summary>Destroyed at the end of the frame (OnDestroy is sent then).</summary>
		public static void Destroy(Object obj) { EngineHost.QueueDestroy(obj); }
		/// <summary>
		/// The body is empty, so this call changes nothing here; in Unity it keeps the target's
		/// root object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		/// <summary>Objects and components on active GameObjects only, in creation order.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost.AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.Components())
				{
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
				}
			}
			return found.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false); }

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		const BindingFlags AllFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static Object Clone(Object original, Transform parent, bool worldPositionStays)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if ((object)src == null && original is Component) src = ((Component)original).gameObject;
			// An Object that is neither a GameObject nor a Component gets a shallow member copy
			// that keeps the original's name here, whereas Unity's Instantiate gives the copy the
			// original's name with a (Clone) suffix.
			if ((object)src == null) return (Object)memberwiseClone.Invoke(original, null);

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			Transform t = root.transform, st = src.transform;
			if (parent != null)
			{
				t.SetParentRaw(parent);
				if (worldPositionStays)
				{
					t.position = st.position;
					t.eulerAngles = st.eulerAngles;
				}
			}
			else
			{
				t.localPosition = st.position;
				t.eulerAngles = st.eulerAngles;
			}
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, 0);
			}
			root.SetActive(src.activeSelf);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			go.m_Active = (object)parent != null && src.m_Active;
			if ((object)parent != null) go.transform.SetParentRaw(parent);
			map[src] = go;
			Transform t = go.transform, st = src.transform;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localScale = st.localScale;
			t.localAngle = st.localAngle;
			foreach (Component c in src.Components())
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.Children()) CloneTree(child.gameObject, t, map);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(AllFields))
				{
					// Every instance field declared below MonoBehaviour is copied, including
					// private and [NonSerialized] ones, whereas Unity's Instantiate copies only
					// serialized fields and leaves the rest at their defaults.
					f.SetValue(to, MapValue(f.GetValue(from), map, depth));
				}
			}
		}

		// References into the copied hierarchy point at the copies; events and delegates whose target
		// (or a closure's captured value) is inside it are rebound; arrays, lists and [Serializable]
		// classes are copied; anything else is shared.
		static object MapValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Object) return v;
			if (v is UnityEventBase) return ((UnityEventBase)v).Remapped(d => MapDelegate(d, map));
			if (v is Delegate) return MapDelegate((Delegate)v, map);
			if (depth > 8) return v;
			if (v is Array && t.GetArrayRank() == 1)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(MapValue(a.GetValue(i), map, depth + 1), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) list.Add(MapValue(item, map, depth + 1));
				return list;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !(v is IEnumerable))
			{
				object copy = memberwiseClone.Invoke(v, null);
				map[v] = copy;
				CopyFields(v, copy, map, depth + 1);
				return copy;
			}
			return v;
		}

		internal static Delegate MapDelegate(Delegate d, Dictionary<object, object> map)
		{
			Delegate[] list = d.GetInvocationList();
			if (list.Length > 1)
			{
				Delegate all = null;
				foreach (Delegate one in list) all = Delegate.Combine(all, MapDelegate(one, map));
				return all;
			}
			object target = d.Target, newTarget;
			if (target == null) return d;
			if (map.TryGetValue(target, out newTarget)) return Delegate.CreateDelegate(d.GetType(), newTarget, d.Method);
			if (!(target is Object) && target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
			{
				object closure = memberwiseClone.Invoke(target, null);
				bool changed = false;
				foreach (FieldInfo f in target.GetType().GetFields(AllFields))
				{
					object val = f.GetValue(target);
					if (val == null) continue;
					object mapped = val is Delegate ? MapDelegate((Delegate)val, map) : (map.TryGetValue(val, out newTarget) ? newTarget : val);
					if (!ReferenceEquals(mapped, val))
					{
						f.SetValue(closure, mapped);
						changed = true;
					}
				}
				if (changed) return Delegate.CreateDelegate(d.GetType(), closure, d.Method);
			}
			return d;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool m_Active = true;
		readonly Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			Attach(m_Transform);
			EngineHost.Register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!m_Active || destroyed) return false;
				Transform p = m_Transform.m_Parent;
				return (object)p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (value == m_Active) return;
			bool was = activeInHierarchy;
			m_Active = value;
			EngineHost.ActiveChanged(this, was);
		}

		internal Component[] Components()
		{
			lock (components) return components.ToArray();
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			lock (components) components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		/// <summary>On an active object Awake runs before this returns, else when it is first activated.</summary>
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null && activeInHierarchy) EngineHost.Awaken(mb);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in Components())
			{
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return (object)m_GameObject == null ? null : m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
	}

	/// <summary>
	/// Setting enabled here only stores the flag; in Unity, changing it on an active object also
	/// sends OnEnable or OnDisable.
	/// </summary>
	public class Behaviour : Component
	{
		/// <summary>A disabled script gets no Start, Update or mouse messages.</summary>
		public bool enabled { get; set; } = true;
	}

	/// <summary>
	/// Position, scale and a rotation about z. World = parent's position + parent's rotation applied
	/// to (parent's lossyScale * local).
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 m_LocalPosition;
		Vector3 m_LocalScale = Vector3.one;
		internal float localAngle;

		internal Transform() { }

		internal Transform[] Children()
		{
			lock (children) return children.ToArray();
		}

		public Transform parent { get { return m_Parent; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return Children().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			float angle = worldAngle;
			bool was = gameObject.activeInHierarchy;
			SetParentRaw(p);
			if (worldPositionStays)
			{
				position = pos;
				localAngle = angle - ((object)p == null ? 0f : p.worldAngle);
				Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
				m_LocalScale = new Vector3(Div(scale.x, ps.x, m_LocalScale.x), Div(scale.y, ps.y, m_LocalScale.y), Div(scale.z, ps.z, m_LocalScale.z));
			}
			EngineHost.ActiveChanged(gameObject, was);
		}

		internal void SetParentRaw(Transform p)
		{
			if ((object)m_Parent != null) lock (m_Parent.children) EngineHost.RemoveRef(m_Parent.children, this);
			m_Parent = p;
			if ((object)p != null) lock (p.children) p.children.Add(this);
		}

		static float Div(float a, float b, float fallback) { return b == 0f ? fallback : a / b; }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 lossyScale
		{
			get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}
		public Vector3 position
		{
			get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		internal float worldAngle { get { return localAngle + ((object)m_Parent == null ? 0f : m_Parent.worldAngle); } }
		static float Norm(float a) { a %= 360f; return a < 0f ? a + 360f : a; }
		/// <summary>
		/// x and y always read as 0 and a set ignores them, unlike Unity's full three-axis
		/// rotation; z reads back wrapped into the range 0 to under 360.
		/// </summary>
		public Vector3 eulerAngles
		{
			get { return new Vector3(0f, 0f, Norm(worldAngle)); }
			set { localAngle = value.z - ((object)m_Parent == null ? 0f : m_Parent.worldAngle); }
		}
		/// <summary>Only the z part turns the transform.</summary>
		public void Rotate(Vector3 eulers) { localAngle += eulers.z; }

		static Vector3 Turn(Vector3 v, float degrees)
		{
			float a = Norm(degrees);
			double c, s;
			if (a == 0f) { c = 1; s = 0; }
			else if (a == 90f) { c = 0; s = 1; }
			else if (a == 180f) { c = -1; s = 0; }
			else if (a == 270f) { c = 0; s = -1; }
			else { double r = a * Math.PI / 180.0; c = Math.Cos(r); s = Math.Sin(r); }
			return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
		}

		public Vector3 TransformPoint(Vector3 local)
		{
			return position + Turn(Vector3.Scale(lossyScale, local), worldAngle);
		}
		public Vector3 InverseTransformPoint(Vector3 world)
		{
			Vector3 d = Turn(world - position, -worldAngle), s = lossyScale;
			return new Vector3(Div(d.x, s.x, 0f), Div(d.y, s.y, 0f), Div(d.z, s.z, 0f));
		}
	}
}
