/*
 * Keeps the camera inside the map. Each frame, and right after SetPosition, AdjustPosition clamps
 * the centre so that half of the inherited view width and height stays within zero and the map
 * size on each axis.
 */
using UnityEngine;

public class ActionCamera : CameraManager {
	// マネージャ
	ActionManager	actManager;

	// 初期化
	void Start ()
	{
		InitCamera();

		// マネージャを見つける
		actManager = GameObject.Find("Manager").GetComponent<ActionManager>();
	}
	
	// 更新
	void Update ()
	{
		AdjustPosition();
	}

	// 位置のセット
	public void SetPosition(Vector3 aPos)
	{
		transform.position = new Vector3(aPos.x,aPos.y,transform.position.z);
		AdjustPosition();
	}

	// 外からはみ出さないように位置を調整する
	void AdjustPosition()
	{
		// マップのサイズを取ってくる
		Vector2 mSize = actManager.GetMapSize();

		// 現在の位置を取ってくる
		float x = transform.position.x;
		float y = transform.position.y;

		// If the map is narrower than the view, the right-edge check runs last and wins. Example:
		// a view width of 200 and a map width of 100 gives x = 100, then x = 0.
		if(x < width / 2)
		{
			// 左端
			x = width / 2;
		}
		if(x > mSize.x - width / 2)
		{
			// 右端
			x = mSize.x - width / 2;
		}
		if(y < height / 2)
		{
			// 下端
			y = height / 2;
		}
		if(y > mSize.y - height / 2)
		{
			// 上端
			y = mSize.y - height / 2;
		}

		// 位置調整する
		transform.position = new Vector3(x,y,transform.position.z);
	}
}
