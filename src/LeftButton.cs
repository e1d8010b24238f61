/*
 * Moves the player left on every frame that the mouse button is down and the pointer is over this
 * UI object. Hover is tracked with PointerEnter and PointerExit events, and nothing happens during
 * the countdown.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LeftButton : MonoBehaviour {

	private ActionManager manager;
	/// <summary>
	/// Starts false by field default until the pointer first enters.
	/// </summary>
	bool enter;

	// Use this for initialization
	void Start () {
		manager = GameObject.Find("Manager").GetComponent<ActionManager>();
		EventTrigger trigger = gameObject.AddComponent<EventTrigger> ();
		trigger.delegates = new System.Collections.Generic.List<EventTrigger.Entry> ();
		EventTrigger.Entry entryEnter = new EventTrigger.Entry();
		entryEnter.eventID = EventTriggerType.PointerEnter;
		entryEnter.callback.AddListener(OnEnter);
		EventTrigger.Entry entryExit = new EventTrigger.Entry();
		entryExit.eventID = EventTriggerType.PointerExit;
		entryExit.callback.AddListener(OnExit);
		trigger.delegates.Add(entryEnter);
		trigger.delegates.Add(entryExit);
	}
	
	// Update is called once per frame
	void Update () {
		if (manager.IsStart ()) {
			return;
		}
		// Both conditions are needed: hovering without pressing, or pressing elsewhere, does
		// nothing.
		if (InputLib.GetMouseDown () && enter) {
			manager.InputLeft ();
		}
	}
	
	public void OnEnter(BaseEventData e) {
		enter = true;
	}
	public void OnExit(BaseEventData e) {
		enter = false;
	}
}
