/*
 * Title screen. It creates a FadeManager if none exists, shows the version text and blinks the
 * prompt text. On the first click it plays the confirm sound, fades the music and asks FadeManager
 * to load the "menu" scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleManager : MonoBehaviour
{

	// Textを表示
	private const int		COUNT_MAX = 30;
	/// <summary>
	/// Example: the prompt is visible for 25 of every 30 frames and hidden for the other 5.
	/// </summary>
	private const int		SHOW_COUNT = COUNT_MAX - 5;

	// Textオブジェクト
	GameObject		text;

	// カウンタ
	private int		count = 0;

	// 画面が触られているかどうか
	private bool	touched;

	// 初期化
	void Start ()
	{
		// NendのCanvasを見えなくするやつ
		NendAdManager.InitNendAd();

		// unity adsの初期化
		UnityAdsManager.InitAds();

		// フェードが作られていなかったら作る
		if(GameObject.Find("FadeManager") == null)
		{
			GameObject obj = Instantiate(
				Resources.Load<GameObject>("Prefabs/FadeManager"));
			// The name set here is what the Find check looks for, so returning to this scene does
			// not create a second FadeManager.
			obj.name = "FadeManager";
		}

		// テキスト見つける
		text = GameObject.Find("Canvas").transform.FindChild("Text").gameObject;
		// バージョン番号をテキスト見つける
		GameObject.Find("Canvas").transform.FindChild("VerText").GetComponent<Text>().text = Include.APL_VERSION;

		// カウントを最初にもどす
		count = 0;

		// 画面タッチしていない
		touched = false;
	}
	
	// 更新
	void Update ()
	{
		// カウントを足す
		count++;

		// テキストを表示
		if(count % COUNT_MAX < SHOW_COUNT)
		{
			text.SetActive(true);
		} else
		{
			text.SetActive(false);
		}

		// 画面が押されたら
		if((touched == false) && (InputLib.GetMouseDown()== true))
		{
			TitleAudioManager.Ok();
			TitleAudioManager.BgmFadeout();

			// Without this flag, every later click during the fade would request the scene load
			// and the sounds again.
			touched = true;	// もういちど押されないように
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("menu",1.0f);
		}
	}
}
