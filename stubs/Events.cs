// Stand-in for UnityEngine.Events: listeners kept in order and called on Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events {

	public delegate void UnityAction();
	public delegate void UnityAction<T>(T arg);

	/// <summary>Instantiate gives every copy fresh events of this kind.</summary>
	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase {
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() {
			foreach (UnityAction call in listeners.ToArray()) call();
		}
	}

	public class UnityEvent<T> : UnityEventBase {
		List<UnityAction<T>> listeners = new List<UnityAction<T>>();
		public void AddListener(UnityAction<T> call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke(T arg) {
			foreach (UnityAction<T> call in listeners.ToArray()) call(arg);
		}
	}
}
