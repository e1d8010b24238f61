/*
 * Tracks whether this UI object is held down, using an EventTrigger for pointer down and up. While
 * it is held, calls ActionManager.InputJump on every frame after the countdown.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class JumpButton : MonoBehaviour {
	
	private ActionManager manager;
	bool down;

	// Use this for initialization
	void Start () {
		manager = GameObject.Find("Manager").GetComponent<ActionManager>();
		EventTrigger trigger = gameObject.AddComponent<EventTrigger> ();
		trigger.delegates = new System.Collections.Generic.List<EventTrigger.Entry> ();
		EventTrigger.Entry entryDown = new EventTrigger.Entry();
		entryDown.eventID = EventTriggerType.PointerDown;
		entryDown.callback.AddListener(OnDown);
		EventTrigger.Entry entryUp = new EventTrigger.Entry();
		entryUp.eventID = EventTriggerType.PointerUp;
		entryUp.callback.AddListener(OnUp);
		trigger.delegates.Add(entryDown);
		trigger.delegates.Add(entryUp);

		down = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (manager.IsStart ()) {
			return;
		}
		// The jump request repeats each frame until PointerUp clears the flag.
		if (down) {
			manager.InputJump ();
		}
	}
	
	public void OnDown(BaseEventData e) {
		down = true;
	}

	public void OnUp(BaseEventData e) {
		down = false;
	}
}
