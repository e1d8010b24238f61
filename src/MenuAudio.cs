using UnityEngine;

public class MenuAudio : MonoBehaviour {
	// 背景音楽
	AudioSource		bgm;
	// ボタン音
	AudioSource		button;

	// 決定音
	AudioClip		okClip;
	// キャンセル音
	AudioClip		cancelClip;
	// ロード音
	AudioClip		loadClip;

	// フェードアウトしているか
	bool			isFadeout;
	// フェードアウトしている時の割合
	float			fadeRate;

	// Use this for initialization
	void Start ()
	{
		// マネージャの初期化
		MenuAudioManager.Init();

		// Audioコンポーネント作る
		bgm = gameObject.AddComponent<AudioSource>();
		button = gameObject.AddComponent<AudioSource>();

		// SEを見つける
		okClip = Resources.Load<AudioClip>("Sounds/button_ok");
		cancelClip = Resources.Load<AudioClip>("Sounds/button_cancel");
		loadClip = Resources.Load<AudioClip>("Sounds/button_load");

		// サウンドを紐づける
		bgm.loop = true;
		bgm.clip = Resources.Load<AudioClip>("Sounds/bgm_menu");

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

	// キャンセル音を鳴らす
	public void Cancel()
	{
		button.PlayOneShot(cancelClip);
	}

	// ロード音を鳴らす
	public void Load()
	{
		button.PlayOneShot(loadClip);
	}
}
