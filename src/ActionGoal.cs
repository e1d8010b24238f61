/*
 * Shows the Canvas child GoalText when constructed and reports completion by asking that object's
 * ActionGoalManager component.
 */
using UnityEngine;

public class ActionGoal
{
	GameObject obj;
	ActionGoalManager goal;

	public ActionGoal(){
		obj = GameObject.Find("Canvas").transform.FindChild("GoalText").gameObject;
		obj.transform.SetParent(GameObject.Find("Canvas").transform);
		obj.SetActive(true);
		goal = obj.GetComponent<ActionGoalManager>();
	}

	public bool IsComplete(){
		return goal.IsComplete ();
	}
}
