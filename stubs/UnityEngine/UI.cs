// Stand-in for the Unity engine's UI (UnityEngine.UI, with UnityEngine.Events and
// UnityEngine.EventSystems): UnityEvent listeners, Text, Image, Button with onClick and InputField
// with onEndEdit. Nothing is drawn; the host reads and presses them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>
	/// Listeners in the order added. An exception in one is logged and the next still runs.
	/// Object.Instantiate rebinds the listeners of a copied event whose target is in the copy.
	/// </summary>
	public abstract class UnityEventBase
	{
		internal List<Delegate> calls = new List<Delegate>();

		protected void Add(Delegate call)
		{
			if (call != null) calls.Add(call);
		}

		protected void InvokeAll(Action<Delegate> invoke)
		{
			foreach (Delegate d in calls.ToArray())
			{
				try { invoke(d); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		internal UnityEventBase Remapped(Func<Delegate, Delegate> map)
		{
			UnityEventBase copy = (UnityEventBase)MemberwiseClone();
			copy.calls = calls.ConvertAll(d => map(d));
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void Invoke() { InvokeAll(d => ((UnityAction)d)()); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void Invoke(T0 arg0) { InvokeAll(d => ((UnityAction<T0>)d)(arg0)); }
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		public virtual string text { get; set; } = "";
	}

	public class Image : Graphic
	{
		float m_FillAmount = 1f;

		public Sprite sprite { get; set; }
		/// <summary>0..1, clamped.</summary>
		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Math.Max(0f, Math.Min(1f, value)); }
		}
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	/// <summary>The host presses it with onClick.Invoke().</summary>
	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	/// <summary>The host types into it: text = value, then onEndEdit.Invoke(text).</summary>
	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }

		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public string text { get; set; } = "";
	}
}
