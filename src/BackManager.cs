/*
 * Scrolls a two-tile background parented to the main camera: the constructor places two copies of
 * one prefab one tile width apart, and each Update shifts both, then moves whichever tile has
 * passed the camera to the other side.
 */
using UnityEngine;

/// <summary>
/// 背景管理.
/// </summary>
public class BackManager
{
	private	const float	MOVE = -0.1f;
	private	const float	SCROLL = 0.2f;
	
	/// <summary>
	/// 幅.
	/// </summary>
	private	float							width = 0f;
	
	/// <summary>
	/// 背景オブジェクト.
	/// </summary>
	private	GameObject[]					obj = new GameObject[2];
	
//------------------------------
//公開
//------------------------------
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public BackManager()
	{
		GameObject	prefab = Resources.Load<GameObject>( "Prefabs/action/Back" );
		
		obj[0]		= GameObject.Instantiate( prefab );
		obj[0].GetComponent<Renderer>().sortingOrder = Include.ORDER_BACK;
		width		= (obj[0].GetComponent<Renderer>() as SpriteRenderer).sprite.rect.width - 1f;
		
		obj[1]		= GameObject.Instantiate( prefab );
		obj[1].GetComponent<Renderer>().sortingOrder = Include.ORDER_BACK;
		
		obj[0].transform.parent	= Camera.main.gameObject.transform;
		obj[1].transform.parent	= Camera.main.gameObject.transform;
		obj[1].transform.Translate( width, 0f, 0f );
	}
	
	/// <summary>
	/// 更新.
	/// </summary>
	/// <param name="aMove">移動量.</param>
	public void Update( Vector2 aMove )
	{
		// Both tiles get the same shift, a constant drift of MOVE plus a fifth of the movement
		// reversed; aMove.x = 1 gives -0.2 - 0.1 = -0.3.
		obj[0].transform.Translate( -aMove.x * SCROLL + MOVE, 0f, 0f );
		obj[1].transform.Translate( -aMove.x * SCROLL + MOVE, 0f, 0f );
		
		GameObject	right;
		GameObject	left;
		right	= ( obj[0].transform.position.x > obj[1].transform.position.x )	? obj[0] : obj[1];
		left	= ( right == obj[0] )												? obj[1] : obj[0];
		
		// Positions are camera-local: once even the right tile is left of the camera, the left
		// tile jumps two widths to the far right; the mirror case moves the right tile to the far
		// left.
		if( right.transform.localPosition.x < 0 )
		{
			left.transform.Translate( width*2f, 0f, 0f );
		}
		else if( left.transform.localPosition.x > 0 )
		{
			right.transform.Translate( -width*2f, 0f, 0f );
		}
	}
}
