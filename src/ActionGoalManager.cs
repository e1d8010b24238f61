/*
 * Animates the goal text: over 60 frames it shrinks from three times its size to normal while
 * fading in, then holds, and reports complete after 150 frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionGoalManager : MonoBehaviour {
	const int COUNT = 60;
	const int COMPLETE = 150;
	const float SCALE = 2.0f;

	int count;
	CanvasRenderer rend;

	// Use this for initialization
	void Start () {
		count = 0;
		rend = GetComponent<CanvasRenderer>();

		transform.localScale = Vector3.one * (1 + SCALE);
		rend.SetAlpha (0.0f);
	}
	
	// Update is called once per frame
	void Update () {
		// Update Count
		count++;
		if (count <= COUNT) {
			if(count >= COUNT) {
				transform.localScale = Vector3.one;
				rend.SetAlpha(1.0f);
			} else {
				// For example, at count 30 the scale is 1 + 2 × 0.5 = 2 and the alpha is 0.5.
				transform.localScale = Vector3.one * (1 + SCALE * ((COUNT - count) / (float)COUNT));
				rend.SetAlpha(count / (float)COUNT);
			}
		}
	}

	public bool IsComplete(){
		return count >= COMPLETE;
	}
}
