/*
 * Static front for TitleAudio. Init, called from TitleAudio.Start, must run before Ok, BgmStop or
 * BgmFadeout, since these dereference the stored component.
 */
using UnityEngine;

public class TitleAudioManager
{
	// Audioマネージャ
	static TitleAudio audio;

	// コンストラクタ
	public TitleAudioManager()
	{
	}

	// 初期化
	public static void Init()
	{
		// マネージャのオブジェクトを持ってくる
		audio = GameObject.Find("Audio").GetComponent<TitleAudio>();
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
}
