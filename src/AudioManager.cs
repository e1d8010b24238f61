/*
 * Static front for ActionAudio. Init finds the component on the "Audio" object, and every other
 * method forwards to it. ActionAudio.Start calls Init, so any call made before then dereferences a
 * null field.
 */
using UnityEngine;

public class AudioManager
{
	// Audioマネージャ
	static ActionAudio audio;

	// コンストラクタ
	public AudioManager()
	{
	}

	// 初期化
	public static void Init()
	{
		// マネージャのオブジェクトを持ってくる
		audio = GameObject.Find("Audio").GetComponent<ActionAudio>();
	}

	// 背景音楽を停止する
	public static void BgmStop()
	{
		audio.BgmStop();
	}
	// 背景音楽をフェードアウトさせる
	public static void BgmFadeout()
	{
		audio.Fadeout();
	}
	// 決定音を鳴らす
	public static void Ok()
	{
		audio.Ok();
	}
	// キャンセル音を鳴らす
	public static void Cancel()
	{
		audio.Cancel();
	}
	// ロード音を鳴らす
	public static void Load()
	{
		audio.Load();
	}
	// ジャンプ音
	public static void Jump()
	{
		audio.Jump();
	}
	// ジャンプ台音
	public static void Spring()
	{
		audio.Spring();
	}
	// 着地音
	public static void Ground()
	{
		audio.Ground();
	}
	// 攻撃音
	public static void Attack()
	{
		audio.Attack();
	}
	// ダメージ音
	public static void Damage()
	{
		audio.Damage();
	}
	// ガード音
	public static void Guard()
	{
		audio.Guard();
	}
	// 開始音
	public static void Start()
	{
		// Although it is named Start, this is a static method on a plain class, so Unity never
		// calls it; it only forwards to StartAudio.
		audio.StartAudio();
	}
	// 終了音
	public static void End()
	{
		audio.EndAudio();
	}
	// ゲームオーバー音
	public static void Fail()
	{
		audio.FailAudio();
	}
}
