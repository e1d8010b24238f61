using UnityEngine;
using UnityEngine.UI;

public class ActionFailManager : MonoBehaviour {
	// カウンタ
	private const int COUNT = 120;
	// 終わった
	private const int COMPLETE = COUNT * 2;
	// 移動量
	private float move;

	// カウント
	int				count;

	// 描画
	CanvasRenderer	rend;

	// 初期化
	void Start ()
	{
		// カウントを最初に
		count = 0;

		// コンポーネント置いておく
		rend = GetComponent<CanvasRenderer>();

		// 移動量作る
		move = Camera.main.orthographicSize / 100f;

		// 画面の下にもっていく
		transform.Translate(0,-move * COUNT,0);
		rend.SetAlpha(0);
	}
	
	// 更新
	void Update ()
	{
		count++;

		// Rises by move per frame from 120 steps below; the 120th step reaches its layout spot fully
		// shown.
		if(count <= COUNT)
		{
			if(count >= COUNT)
			{
				transform.Translate(0,move,0);
				rend.SetAlpha(1);
			} else
			{
				// 画面内に上げる
				transform.Translate(0,move,0);

				// だんだん表示する
				rend.SetAlpha((float)count / COUNT);
			}
		}
	}

	// 終わったかどうか
	public bool IsComplete()
	{
		// Completion comes at frame 240, about 120 frames after the slide stops.
		return count >= COMPLETE;
	}
}
