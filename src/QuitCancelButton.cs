using UnityEngine;
using UnityEngine.UI;

public class QuitCancelButton : MonoBehaviour {
	
	ActionManager manager;
	
	// Use this for initialization
	void Start () {
		GetComponent<Button>().onClick.AddListener(OnClick);
		manager = GameObject.Find("Manager").GetComponent<ActionManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// This button sits inside the quit dialog, so destroying the parent closes that dialog before
	/// play resumes.
	/// </summary>
	public void OnClick(){
		Destroy (transform.parent.gameObject);
		manager.GameRestart ();
		AudioManager.Cancel ();
	}
}
