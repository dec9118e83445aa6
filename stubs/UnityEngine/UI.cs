// Stand-in for UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems and UnityEngine.Analytics (which sends nothing: it logs).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T>(T arg);

	public class UnityEvent {
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}

	public class UnityEvent<T> {
		readonly List<UnityAction<T>> listeners = new List<UnityAction<T>>();
		public void AddListener(UnityAction<T> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T> call) { listeners.Remove(call); }
		public void Invoke(T arg) { foreach (UnityAction<T> call in listeners.ToArray()) call(arg); }
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData { }

	public interface IPointerClickHandler {
		void OnPointerClick(PointerEventData eventData);
	}
}

namespace UnityEngine.UI {
	public class Image : MonoBehaviour {
		public Color color = Color.white;
	}

	public class Button : MonoBehaviour, IPointerClickHandler {
		public UnityEvent onClick = new UnityEvent();
		/// <summary>
		/// This stub invokes onClick on every call, while Unity's Button first checks for a left
		/// click and that the button is active and interactable.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData) { onClick.Invoke(); }
	}
}

namespace UnityEngine.Analytics {
	public static class Analytics {
		public static void CustomEvent(string name, IDictionary<string, object> data = null) {
			Debug.Log("Analytics " + name + (data == null ? "" : " " + string.Join(", ", data.Select(p => p.Key + "=" + p.Value))));
		}
	}
}
