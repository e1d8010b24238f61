/*
 * Reports a build click: Update returns true while the mouse is down above the bottom fifth of the
 * screen, for example at y 120 or higher on a 600-pixel screen.
 */
using UnityEngine;

public class MapeditOpBuild {
	public MapeditOpBuild() {
	}

	/*
	 * 更新
	 * 
	 * 
	 */
	public bool Update() {
		if(InputLib.GetMouseDown()) {
			//マウス下側送信パネルを上回る場合
			Vector3 vTmp = InputLib.GetMousePos();
			if(vTmp.y >= Screen.height / 5f) {
				return true;
			}
		}
		return false;
	}

	/*
	 * 位置取得
	 */
	public Vector3 GetPosition() {
		return InputLib.GetMousePos();
	}
}
