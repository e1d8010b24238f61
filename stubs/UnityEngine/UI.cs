// Stand-in for the Unity engine, written for this project: the UI, events, event-system, ads and
// scene-management namespaces, with the members the game's scripts use.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
	}

	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke() { foreach (var c in calls.ToArray()) c(); }
	}

	public abstract class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent
		{
		}
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Behaviour
	{
		public bool isOn;
	}
}

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType
	{
		PointerEnter,
		PointerExit,
		PointerDown,
		PointerUp,
		PointerClick,
	}

	public class BaseEventData
	{
	}

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : Events.UnityEvent<BaseEventData>
		{
		}
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> delegates = new List<Entry>();

		/// <summary>
		/// Unlike Unity's EventTrigger, this one has no OnPointerClick, so an entry set to
		/// PointerClick, the default eventID, is never run by these methods.
		/// </summary>
		public void OnPointerEnter(BaseEventData data) { Execute(EventTriggerType.PointerEnter, data); }
		public void OnPointerExit(BaseEventData data) { Execute(EventTriggerType.PointerExit, data); }
		public void OnPointerDown(BaseEventData data) { Execute(EventTriggerType.PointerDown, data); }
		public void OnPointerUp(BaseEventData data) { Execute(EventTriggerType.PointerUp, data); }

		void Execute(EventTriggerType id, BaseEventData data)
		{
			foreach (var e in delegates.ToArray()) if (e.eventID == id) e.callback.Invoke(data);
		}
	}
}

namespace UnityEngine.Advertisements
{
	/// <summary>Plain stand-in for the ad service: no ad is ever shown; the calls are recorded and logged.</summary>
	public static class Advertisement
	{
		public static List<string> Calls = new List<string>();
		static bool initialized;
		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
			Calls.Add("Initialize," + gameId + "," + testMode);
			Debug.Log("Advertisement.Initialize " + gameId);
		}
		public static bool isReady() { return initialized; }
		public static void Show()
		{
			Calls.Add("Show");
			Debug.Log("Advertisement.Show");
		}
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Named by the scripts' using lines only.</summary>
	public static class SceneManager
	{
	}
}
