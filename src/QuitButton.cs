/*
 * On click, opens the Quit panel under Canvas and pauses ActionManager; clicks during the
 * countdown or after the run has ended are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitButton : MonoBehaviour {

	GameObject quitPrefab;
	ActionManager manager;

	// Use this for initialization
	void Start () {
		GetComponent<Button>().onClick.AddListener(OnClick);
		quitPrefab = Resources.Load<GameObject>("Prefabs/action/Quit");
		manager = GameObject.Find("Manager").GetComponent<ActionManager>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnClick(){
		if (manager.IsFinish () ||
		    manager.IsStart ()) {
			return;
		}
		GameObject quitObj = Instantiate(quitPrefab);
		quitObj.transform.SetParent(GameObject.Find("Canvas").transform);
		quitObj.transform.localPosition = Vector3.zero;
		quitObj.transform.localScale = Vector3.one;
		quitObj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
		// GameStop freezes ActionManager.Update until GameRestart, which QuitCancelButton calls,
		// clears it.
		manager.GameStop();
		AudioManager.Cancel ();
	}
}
