/*
 * Places a marker at the map's goal position on its first frame, then bobs it up and down by 0.5
 * units per frame, about ten frames each way.
 */
using UnityEngine;

public class ActionGoalPoint : MonoBehaviour {
	const float SPEED = 0.5f;
	const int COUNT_MAX = 20;

	private ActionManager manager;
	private Vector3 basePos;
	private bool initFlag;
	private int count;

	// Use this for initialization
	void Start () {
		manager = GameObject.Find("Manager").GetComponent<ActionManager>();
		count = 0;
		initFlag = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(initFlag){
			Init ();
		}
		count ++;
		if(count % COUNT_MAX < COUNT_MAX / 2){
			transform.Translate(0,SPEED,0);
		}else{
			transform.Translate(0,-SPEED,0);
		}
	}

	/// <summary>
	/// Runs from the first Update instead of Start, so ActionManager.Start has already loaded the
	/// map for objects in the loaded scene.
	/// </summary>
	void Init(){
		initFlag = false;
		basePos = manager.GetMapGoal();
		transform.position = basePos;
		GetComponent<SpriteRenderer>().sortingOrder = Include.ORDER_GOALPT;
	}
}
