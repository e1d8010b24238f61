using UnityEngine;

public class Include {

	/// <summary>
	/// アプリバージョン
	/// </summary>
	public const string APL_VERSION = "v1.0.0";
	/// <summary>
	/// バージョン
	/// </summary>
	public const string VERSION = "1";
	/// <summary>
	/// ブロックの大きさ
	/// </summary>
	public const float BLOCK_SIZE = 16;

	/// <summary>
	/// ORDER処理 背景
	/// </summary>
	public const int ORDER_BACK = 0;
	/// <summary>
	/// ORDER処理 マップ
	/// </summary>
	public const int ORDER_MAP = 10;
	/// <summary>
	/// ORDER処理 ゴール
	/// </summary>
	public const int ORDER_GOALPT = 15;
	/// <summary>
	/// ORDER処理 敵
	/// </summary>
	public const int ORDER_ENEMY = 20;
	/// <summary>
	/// ORDER処理 プレイヤー
	/// </summary>
	public const int ORDER_PLAYER = 30;
	/// <summary>
	/// ORDER処理 攻撃
	/// </summary>
	public const int ORDER_ATTACK = 40;
	/// <summary>
	/// ORDER処理 攻撃アニメ
	/// </summary>
	public const int ORDER_ATKEFFECT = 41;
	/// <summary>
	/// ORDER処理 GUIリスト
	/// </summary>
	public const int ORDER_GUILIST = 100;
	/// <summary>
	/// ORDER処理 GUIリスト
	/// </summary>
	public const int ORDER_GUILISTIMG = 101;
	/// <summary>
	/// ORDER処理 GUIフロー ライン
	/// </summary>
	public const int ORDER_FLOWLINE = 200;
	/// <summary>
	/// ORDER処理 GUIフロー ボタン
	/// </summary>
	public const int ORDER_FLOWBTN = 201;
	/// <summary>
	/// ORDER処理 GUIメッセージ
	/// </summary>
	public const int ORDER_GUIMSG = 1000;
}
