using UnityEngine;

public class MapeditCamera : CameraManager {

	// ドラッグ量（画面のピクセル）だけ表示を動かす
	public void Move(Vector3 aMove)
	{
		// Screen pixels to world units: the visible height (2 × orthographicSize) over Screen.height.
		// The view follows the drag, so the camera goes the other way.
		float wScale = Camera.main.orthographicSize * 2f / Screen.height;
		transform.position = new Vector3(transform.position.x - aMove.x * wScale, transform.position.y - aMove.y * wScale, transform.position.z);
	}

	// 位置のセット
	public void SetPosition(Vector3 aPos)
	{
		transform.position = new Vector3(aPos.x, aPos.y, transform.position.z);
	}
}
