/*
 * Static front for the MenuAudio component on the scene object named Audio; MenuAudio.Start calls
 * Init, which the other methods need first.
 */
using UnityEngine;

public class MenuAudioManager
{
	// Audioマネージャ
	static MenuAudio audio;

	// 初期化
	public static void Init()
	{
		// マネージャのオブジェクトを持ってくる
		audio = GameObject.Find("Audio").GetComponent<MenuAudio>();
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
}
