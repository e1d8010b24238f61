using UnityEngine;

/// <summary>
/// マップチップ情報.
/// </summary>
public struct MapChipInfo
{
	/// <summary>
	/// チップオブジェクト.
	/// </summary>
	public	MapChip		chip;
	
	/// <summary>
	/// 座標(x,y).
	/// </summary>
	public	float		x;
	public	float		y;
	
	/// <summary>
	/// オプション.
	/// </summary>
	public	ushort		option;
	
	/// <summary>
	/// 名称.
	/// </summary>
	public	string		name;
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="aChip">チップ.</param>
	/// <param name="aX">座標X.</param>
	/// <param name="aY">座標Y.</param>
	/// <param name="aOption">オプション.</param>
	/// <param name="aName">名称.</param>
	public MapChipInfo( MapChip aChip, float aX, float  aY, ushort aOption, string aName )
	{
		// MapChipInfo is a struct, so assigning it copies these fields.
		chip = aChip;
		x = aX;
		y = aY;
		option = aOption;
		name = aName;
	}
	
	/// <summary>
	/// 壁ブロック.
	/// </summary>
	public bool block
	{
		// option is a bit field, so several flags can be set at once. Walls use 0x0001, springs
		// 0x0002 to 0x0010, ice 0x0020, needles 0x0040, and left and right movement 0x0080 and
		// 0x0100. Changing a mask changes how existing option values read.
		get	{ return ( ( option & 0x0001 ) != 0 ); }
	}
	/// <summary>
	/// 左移動.
	/// </summary>
	public bool leftMv
	{
		get	{ return ( ( option & 0x0080 ) != 0 ); }
	}
	/// <summary>
	/// 右移動.
	/// </summary>
	public bool rightMv
	{
		get	{ return ( ( option & 0x0100 ) != 0 ); }
	}
	/// <summary>
	/// 氷床.
	/// </summary>
	public bool ice
	{
		get	{ return ( ( option & 0x0020 ) != 0 ); }
	}
	/// <summary>
	/// 針.
	/// </summary>
	public bool needle
	{
		get	{ return ( ( option & 0x0040 ) != 0 ); }
	}
	/// <summary>
	/// バネ上.
	/// </summary>
	public bool springUp
	{
		get	{ return ( ( option & 0x0002 ) != 0 ); }
	}
	/// <summary>
	/// バネ下.
	/// </summary>
	public bool springDown
	{
		get	{ return ( ( option & 0x0004 ) != 0 ); }
	}
	/// <summary>
	/// バネ左.
	/// </summary>
	public bool springLeft
	{
		get	{ return ( ( option & 0x0008 ) != 0 ); }
	}
	/// <summary>
	/// バネ右.
	/// </summary>
	public bool springRight
	{
		get	{ return ( ( option & 0x0010 ) != 0 ); }
	}
}
