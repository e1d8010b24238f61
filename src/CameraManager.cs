using UnityEngine;

public class CameraManager : MonoBehaviour {

	/// <summary>
	/// カメラの横幅
	/// </summary>
	protected float width;
	/// <summary>
	/// カメラの横幅
	/// </summary>
	public float Width {
		get{ return width;}
	}
	/// <summary>
	/// カメラの縦幅
	/// </summary>
	protected float height;
	/// <summary>
	/// カメラの縦幅
	/// </summary>
	public float Height {
		get{ return height;}
	}
	void Start () {
		InitCamera ();
	}

	void Update () {
	
	}
	// コンテンツの領域を表示するカメラの設定
	protected void InitCamera() {
		// Scales the view so its width stays about 320 units; a 320x480 screen gives size 240 and
		// height 480.
		Camera.main.orthographicSize = Mathf.Round( (320.0f / Screen.width * Screen.height)) / 2.0f;
		this.width = 320.0f;
		this.height = Camera.main.orthographicSize * 2.0f;

	}
	
}
