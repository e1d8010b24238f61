using UnityEngine;

public class TitleAudio : MonoBehaviour {
	// 背景音楽
	AudioSource		bgm;
	// ボタン音
	AudioSource		button;

	// 決定音
	AudioClip		okClip;

	// フェードアウトしているか
	bool			isFadeout;
	// フェードアウトしている時の割合
	float			fadeRate;

	// Use this for initialization
	void Start ()
	{
		// マネージャの初期化
		TitleAudioManager.Init();

		// Audioコンポーネント作る
		bgm = gameObject.AddComponent<AudioSource>();
		button = gameObject.AddComponent<AudioSource>();

		// SEを見つける
		okClip = Resources.Load<AudioClip>("Sounds/button_load");

		// サウンドを紐づける
		bgm.loop = true;
		bgm.clip = Resources.Load<AudioClip>("Sounds/bgm_title");

		// ループ再生
		bgm.Play();

		// fadeoutしていない
		isFadeout = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isFadeout == true)
		{
			// フレーム加算する
			fadeRate -= 0.025f;
			// fadeoutしていたか
			if(fadeRate <= 0)
			{
				// 音楽止める
				bgm.Stop();
				// fadeoutしていない
				isFadeout = false;
			} else
			{
				// 再生中なら音を下げていく
				bgm.volume = fadeRate;
			}
		}
	}

	// 背景音楽を停止する
	public void BgmStop()
	{
		bgm.Stop();
	}

	// 背景音楽をフェードアウトさせる
	public void Fadeout()
	{
		isFadeout = true;
		fadeRate = 1.0f;
	}

	// 決定音を鳴らす
	public void Ok()
	{
		button.PlayOneShot(okClip);
	}
}
