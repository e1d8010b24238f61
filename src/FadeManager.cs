/*
 * Fades the screen to black, loads a scene, then fades back in, drawing a full-screen black
 * texture through OnGUI while isFading is set. SingletonMonoBehaviour finds and caches the single
 * FadeManager in the scene on the first access to Instance. Awake keeps that object alive across
 * scene loads, so the coroutine started by LoadLevel survives the scene change.
 */
using UnityEngine;
using System.Collections;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	// スタティックなフィールド。
	private static T instance;

	// インスタンスを返すプロパティ。
	public static T Instance
	{
		get
		{
			// fieldにインスタンスが格納されていなかったら。
			if (instance == null)
			{
				// MainSceneからTのインスタンスを探す。
				instance = (T)FindObjectOfType(typeof(T));

				// もし見つからなかったら。
				if (instance == null)
				{
					// エラーの表示。
					Debug.LogError(typeof(T) + "is nothing");
				}
			}
			return instance;
		}
	}
}
public class FadeManager : SingletonMonoBehaviour<FadeManager> {
	private Texture2D blackTexture;
	private float fadeAlpha;
	public bool isFading = false;

	void Awake()
	{
		// シーンをまたいでフェードを続ける
		DontDestroyOnLoad(gameObject);
	}

	public void OnGUI()
	{
		if(isFading == false)return;
		GUI.color = new Color(0, 0, 0, fadeAlpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
	}
	
	public void LoadLevel(string scene, float interval)
	{
		StartCoroutine(TransScene(scene, interval));
	}
	private IEnumerator TransScene(string scene, float interval)
	{
		isFading = true;
		// だんだん暗く
		float time = 0;
		while (time <= interval)
		{
			// Alpha rises with elapsed time; for example, an interval of 1 at time 0.5 gives alpha
			// 0.5, and the loop ends once time passes the interval.
			fadeAlpha = Mathf.Lerp(0f, 1f, time / interval);
			time += Time.deltaTime;
			yield return 0;
		}
		Application.LoadLevel(scene);

		// だんだん明るく
		time = 0;
		while (time <= interval)
		{
			fadeAlpha = Mathf.Lerp(1f, 0f, time / interval);
			time += Time.deltaTime;
			yield return 0;
		}
		isFading = false;
	}
}
