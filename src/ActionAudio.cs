/*
 * Owns the action scene's sounds. Start points AudioManager at this component, adds one
 * AudioSource per sound group to this object, loads the clips from Resources and starts the
 * looping background music. The static AudioManager methods forward to the public methods here,
 * which play one-shot clips on the matching source. Fadeout starts a per-frame volume ramp in
 * Update that stops the music when it reaches zero.
 */
using UnityEngine;

public class ActionAudio : MonoBehaviour {
	// 背景音楽
	AudioSource		bgm;

	// 攻撃
	AudioSource		attack;
	// ダメージ
	AudioSource		damage;
	// ガード
	AudioSource		guard;
	// 地上
	AudioSource		ground;
	// ジャンプ台
	AudioSource		spring;
	// 開始、終了、失敗、ボタン
	AudioSource		state;

	// 攻撃音
	AudioClip		attackClip;
	// ダメージ音
	AudioClip		damageClip;
	// ガード音
	AudioClip		guardClip;
	// ジャンプ音
	AudioClip		jumpClip;
	// ジャンプ台
	AudioClip		springClip;
	// 着地音
	AudioClip		groundClip;

	// 開始
	AudioClip		startClip;
	// 終了
	AudioClip		endClip;
	// 失敗
	AudioClip		failClip;
	// 決定
	AudioClip		okClip;
	// キャンセル
	AudioClip		cancelClip;
	// ロード
	AudioClip		loadClip;

	// フェードアウトしているか
	bool			isFadeout;
	// フェードアウトしている時の割合
	float			fadeRate;

	// Use this for initialization
	void Start ()
	{
		// マネージャの初期化
		AudioManager.Init();

		// Audioコンポーネント作る
		bgm = gameObject.AddComponent<AudioSource>();
		// Separate sources let each sound group play independently of the others and of the music.
		attack = gameObject.AddComponent<AudioSource>();
		damage = gameObject.AddComponent<AudioSource>();
		guard = gameObject.AddComponent<AudioSource>();
		ground = gameObject.AddComponent<AudioSource>();
		spring = gameObject.AddComponent<AudioSource>();
		state = gameObject.AddComponent<AudioSource>();

		// SEを見つける
		attackClip = Resources.Load<AudioClip>("Sounds/attack");
		damageClip = Resources.Load<AudioClip>("Sounds/damage");
		guardClip = Resources.Load<AudioClip>("Sounds/guard");
		jumpClip = Resources.Load<AudioClip>("Sounds/jump");
		springClip = Resources.Load<AudioClip>("Sounds/spring");
		groundClip = Resources.Load<AudioClip>("Sounds/ground");
		
		startClip = Resources.Load<AudioClip>("Sounds/start");
		endClip = Resources.Load<AudioClip>("Sounds/end");
		failClip = Resources.Load<AudioClip>("Sounds/fail");
		okClip = Resources.Load<AudioClip>("Sounds/button_ok");
		cancelClip = Resources.Load<AudioClip>("Sounds/button_cancel");
		loadClip = Resources.Load<AudioClip>("Sounds/button_load");

		// サウンドを紐づける
		bgm.loop = true;
		// The clip and loop flag must be set before Play so that the music repeats.
		bgm.clip = Resources.Load<AudioClip>("Sounds/bgm_action");

		// ループ再生
		bgm.Play();

		// fadeoutしていない
		isFadeout = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Example: 0.008333334 is 1/120, so the volume falls from 1.0 to zero in about 120 frames.
		if(isFadeout == true)
		{
			// フレーム加算する
			fadeRate -= 0.008333334f;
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
		// This stops the music at once but leaves a running fade active, so Update keeps lowering
		// the volume and calls Stop again when the ramp ends.
		bgm.Stop();
	}

	// 背景音楽をフェードアウトさせる
	public void Fadeout()
	{
		isFadeout = true;
		// Each call restarts the ramp from full volume, even if a fade is already under way.
		fadeRate = 1.0f;
	}

	// 決定音を鳴らす
	public void Ok()
	{
		state.PlayOneShot(okClip);
	}

	// キャンセル音を鳴らす
	public void Cancel()
	{
		state.PlayOneShot(cancelClip);
	}

	// ロード音を鳴らす
	public void Load()
	{
		state.PlayOneShot(loadClip);
	}

	// ジャンプ音
	public void Jump()
	{
		// The jump sound shares the ground source with the landing sound.
		ground.PlayOneShot(jumpClip);
	}
	// ジャンプ台音
	public void Spring()
	{
		spring.PlayOneShot(springClip);
	}
	// 着地音
	public void Ground()
	{
		ground.PlayOneShot(groundClip);
	}
	// 攻撃音
	public void Attack()
	{
		attack.PlayOneShot(attackClip);
	}
	// ダメージ音
	public void Damage()
	{
		damage.PlayOneShot(damageClip);
	}
	// ガード音
	public void Guard()
	{
		guard.PlayOneShot(guardClip);
	}
	// 開始音
	public void StartAudio()
	{
		state.PlayOneShot(startClip);
	}
	// 終了音
	public void EndAudio()
	{
		state.PlayOneShot(endClip);
	}
	// ゲームオーバー音
	public void FailAudio()
	{
		state.PlayOneShot(failClip);
	}
} 
