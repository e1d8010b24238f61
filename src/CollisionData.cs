using UnityEngine;

/// <summary>
/// 当たり判定データ.
/// </summary>
public class CollisionData
{
	/// <summary>
	/// チップオブジェクト情報.
	/// </summary>
	public	MapChipInfo							info;
	
	/// <summary>
	/// Rectとしてではなくバラのフィールドで保持する.
	/// </summary>
	public	float								x;
	public	float								y;
	public	float								width;
	public	float								height;

	/// <summary>
	/// 当たり判定座標情報取得.
	/// </summary>
	public float								left
	{
		get { return x; }
	}
	public float								right
	{
		get { return x + width; }
	}
	/// <summary>
	/// top is y + height, so y is the bottom edge and y grows upward.
	/// </summary>
	public float								top
	{
		get { return y + height; }
	}
	public float								bottom
	{
		get { return y; }
	}
}
