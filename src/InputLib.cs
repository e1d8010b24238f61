/*
 * Maps game actions to Unity input: the left mouse button (a click on its first frame, or down
 * while held), the arrow keys to move, S held to jump, and A on press to attack.
 */
using UnityEngine;
public static class InputLib {

	public static bool GetMouseClick(){
		return Input.GetMouseButtonDown (0);//左クリック
	}
	public static bool GetMouseDown(){
		return Input.GetMouseButton (0);//左クリック
	}
	public static Vector3 GetMousePos(){
		return Input.mousePosition;
	}
	public static bool GetLeft(){
		return Input.GetKey(KeyCode.LeftArrow);
	}
	public static bool GetRight(){
		return Input.GetKey(KeyCode.RightArrow);
	}
	public static bool GetJump(){
		return Input.GetKey(KeyCode.S);
	}
	public static bool GetAttack(){
		return Input.GetKeyDown(KeyCode.A);
	}

}
