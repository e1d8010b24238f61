/*
 * Turns a pointer press on this UI object into one attack through ActionManager, using an
 * EventTrigger added at runtime; presses during the countdown are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AttackButton : MonoBehaviour {

	private ActionManager manager;

	// Use this for initialization
	void Start () {
		manager = GameObject.Find("Manager").GetComponent<ActionManager>();
		EventTrigger trigger = gameObject.AddComponent<EventTrigger> ();
		trigger.delegates = new System.Collections.Generic.List<EventTrigger.Entry> ();
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerDown;
		entry.callback.AddListener(OnDown);
		trigger.delegates.Add(entry);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Fires once per press, unlike JumpButton, which repeats while held.
	/// </summary>
	public void OnDown(BaseEventData e) {
		if (manager.IsStart ()) {
			return;
		}
		manager.InputAttack ();
	}
}
