/*
 * Splash scene. It creates and names a FadeManager if none exists, then after 180 frames asks
 * FadeManager to load the "title" scene with a 0.2 fade argument.
 */
using UnityEngine;

public class OpenManager : MonoBehaviour {
	// 表示されるカウント
	private const int		COUNT_MAX = 180;
	// カウンタ
	private int				count = 0;

	// 初期化
	void Start () {
		// フェードが作られていなかったら作る
		if(GameObject.Find("FadeManager") == null)
		{
			GameObject obj = Instantiate(
				Resources.Load<GameObject>("Prefabs/FadeManager"));
			obj.name = "FadeManager";
		}

		// カウントを最初にもどす
		count = 0;
	}
	
	// 更新
	void Update () {
		// カウントを足す
		count++;

		// The equality test fires only once, even though count keeps growing afterwards.
		if(count == COUNT_MAX)
		{
			// 画面から消える
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("title",0.2f);
		}
	}
}
